/*
 * Wraps the server calls for loss and overflow stock slips: list queries, a query by ID, approval,
 * deletion and saving. Each method hands myNetwork.request_BizResult an endpoint name, a
 * comma-separated list of parameter names and a value array in the same order. A zero ID is
 * rejected locally with an error result, so no request is sent. Save_票 sends the slip header and
 * its SaveLossOverflowZhang rows. When the save succeeds, it sets or clears busy state through
 * Biz_所有业务.sys_忙状态, depending on the save type and on whether the slip is new.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Business
{
    public class Biz_库存_报损报溢
    {
        /// <summary>
        /// 查询报损报溢单
        /// </summary>
        /// <returns></returns>
        public BizResult<IList<Query_LossOverflow_Piao>> Query_报损报溢单(DateTime 开始日期, DateTime 结束日期,
            Enum_PiaoInState type, Enum_PiaoIn入库方式 ruKuFangShi, int 仓库ID,int 页号,int 页长)
        {
            // Values pair with names by position: 开始日期→startTime through 页长→ps. A 全部 enum value is
            // sent as "" and any other as its enum name, so type 全部 sends "" while a specific
            // state sends its name text.
            return myNetwork.request_BizResult<IList<Query_LossOverflow_Piao>>("query_lossOverflow",
                "startTime,endTime,type,ruKuFangShi,libID,pn,ps",
                new object[] { 开始日期, 结束日期, type == Enum_PiaoInState.全部 ? "" : type.ToString(), ruKuFangShi == Enum_PiaoIn入库方式.全部 ? "" : ruKuFangShi.ToString(), 仓库ID , 页号,页长 });
        }
        /// <summary>
        /// 报损报溢单，按ID查询
        /// </summary>
        /// <returns></returns>
        public BizResult<Query_LossOverflow_ByID> Query_报损报溢单(int 票ID)
        {
            // An ID of 0 counts as missing and returns an error result without calling the server.
            if (票ID == 0)
            {
                return new BizResult<Query_LossOverflow_ByID>("票ID为空");
            }
            return myNetwork.request_BizResult<Query_LossOverflow_ByID>("query_lossOverflow_ByID",
                "piaoInID", new object[] { 票ID });
        }

        /// <summary>
        /// 审核订单：出现"至少有一种商品报损或者报溢数量超过库存数量"的消息，需要重新查明库存数量
        /// </summary>
        public BizResult<bool> ShenHe_票(int 票ID, int 本机号) 
        {
            if (票ID == 0)
            {
                return new BizResult<bool>("票ID为空");
            }
            // 本机号 travels as bjh next to the slip ID.
            return myNetwork.request_BizResult<bool>("shenHe_lossOverflow",
                "piaoInID,bjh", new object[] { 票ID, 本机号 });        
        }

        /// <summary>
        /// 删除订单
        /// </summary>
        public BizResult<bool> Delete_票(int 票ID)
        {
            if (票ID == 0)
            {
                return new BizResult<bool>("票ID为空");
            }
            return myNetwork.request_BizResult<bool>("delete_LossOverflow",
                "piaoInID", new object[] { 票ID });
        }

        /// <summary>
        /// 保存订单 [ 这个 网络端口是 保存订单加 库存或者报损的网络端口 ]
        /// </summary>
        /// <param name="piaoIn"></param>
        public BizResult<int> Save_票(SaveLossOverflowPiao piaoIn, IList<SaveLossOverflowZhang> zhangIns, Enum_SaveType savetype, bool is是否新增,
            int 本机号)
        {
            // Unlike the other methods, a missing slip or an empty detail list throws instead of
            // returning an error result.
            if (piaoIn == null)
            {
                throw new Exception("票为空");
            }
            if (zhangIns == null|| zhangIns.Count==0)
            {
                throw new Exception("明细为空");
            }
            // The int payload must be non-zero to count as saved; it is also the value passed to
            // the busy-state calls below.
            BizResult<int> bResult = myNetwork.request_BizResult<int>("save_LossOverflow",
                "piao,zhangs,bjh", new object[] { piaoIn, zhangIns, 本机号 });
            // Either a server message or a zero payload is failure; the server text is appended to
            // the local prefix.
            if (!string.IsNullOrEmpty(bResult.ErrorMessage) || bResult.Result_Data == 0)
            {
                return new BizResult<int>("保存订单失败!" + bResult.ErrorMessage);
            }
            // Starts as 报损 and is matched against the 入库方式 string by enum name, so a value
            // matching neither name keeps 报损.
            BusyStatePiaoType piao = BusyStatePiaoType.报损;
            if (piaoIn.入库方式.Equals(Enum_PiaoIn入库方式.报损.ToString()))
            {
                piao = BusyStatePiaoType.报损;
            }
            else if (piaoIn.入库方式.Equals(Enum_PiaoIn入库方式.报溢.ToString()))
            {
                piao = BusyStatePiaoType.报溢;
            }
            //暂存
            if (savetype == Enum_SaveType.暂存)
            {
                //如果是新单（仅暂存时设置忙，退出保存时清除忙状态）
                if (is是否新增)
                {
                    // Busy state is set only for a new slip saved as 暂存; existing slips and other
                    // save types skip this step.
                    BizResult<bool> bsResult2 = Biz_所有业务.sys_忙状态.Set_票(piao, 本机号, bResult.Result_Data);
                    if (!string.IsNullOrEmpty(bsResult2.ErrorMessage) || !bsResult2.Result_Data)
                    {
                        return new BizResult<int>("设置忙状态失败");
                    }
                }
            }

            //退出保存
            if ((savetype == Enum_SaveType.退出保存 && !is是否新增))
            {
                // Clearing happens only on 退出保存 of an existing slip, so a new slip saved with 退出保存
                // neither sets nor clears busy state. On failure, only the message is returned and
                // the saved payload is dropped.
                BizResult<bool> bsResult2 = Biz_所有业务.sys_忙状态.Clear_票(piao, 本机号, bResult.Result_Data);
                if (!string.IsNullOrEmpty(bsResult2.ErrorMessage) || !bsResult2.Result_Data) 
                {
                    return new BizResult<int>("清除忙状态失败");                
                }
            }
            // Success returns the server result unchanged, including its payload.
            return bResult;
        }
    }


    /// <summary>
    /// 保存报溢报损的 账 信息
    /// </summary>
    public class SaveLossOverflowZhang : BindableObject
    {
        /// <summary>
        /// Backing fields for the bindable properties; each setter below stores the value and then
        /// raises OnPropertyChanged with the property's own name.
        /// </summary>
        private int _入库帐ID; 
        private int _商品ID;
        private decimal _数量;
        private decimal _进价;
        private decimal _金额;
        private string _批号;
        private DateTime? _有效期;
        private string _帐备注;
        private int _帐供应商ID;

        public int 入库帐ID
        {
            get { return _入库帐ID; }
            set { 
                _入库帐ID = value;
                OnPropertyChanged("入库帐ID");
            }
        }

        public int 商品ID
        {
            get { return _商品ID; }
            set { 
                _商品ID = value;
                OnPropertyChanged("商品ID");
            }
        }

        public decimal 数量
        {
            get { return _数量; }
            set { 
                _数量 = value;
                OnPropertyChanged("数量");
            }
        }

        public decimal 进价
        {
            get { return _进价; }
            set { 
                _进价 = value;
                OnPropertyChanged("进价");
            }
        }

        /// <summary>
        /// 金额 is stored as given; nothing in this class derives it from 数量 and 进价.
        /// </summary>
        public decimal 金额
        {
            get { return _金额; }
            set { 
                _金额 = value;
                OnPropertyChanged("金额");
            }
        }

        public string 批号
        {
            get { return _批号; }
            set { 
                _批号 = value;
                OnPropertyChanged("批号");
            }
        }

        /// <summary>
        /// Nullable, so a row may carry no 有效期 at all.
        /// </summary>
        public DateTime? 有效期
        {
            get { return _有效期; }
            set { 
                _有效期 = value;
                OnPropertyChanged("有效期");
            }
        }

        public string 帐备注
        {
            get { return _帐备注; }
            set { 
                _帐备注 = value;
                OnPropertyChanged("帐备注");
            }
        }

        public int 帐供应商ID
        {
            get { return _帐供应商ID; }
            set {
                _帐供应商ID = value; 
                OnPropertyChanged("帐供应商ID");
            }
        }
    
    
    }

}
