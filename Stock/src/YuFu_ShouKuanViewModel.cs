/*
 * Runs the supplier payment form. InitializeAsync takes a SupplierChoose, sets 日期 to today, loads
 * 收款方式s through Query_付款方式 with FuKuanType.预付款, and preselects the first entry. ShouKuan_Command
 * checks the input and asks for confirmation. It then packs the form into a 审核收付款 and sends it
 * through MessagingCenter under "SupplierYuShouShenHe" instead of submitting it itself, and closes
 * the window. The approval is done by the subscriber in YuFu_SupplierManagerViewModel. OnEvent_关闭页
 * clears the supplier busy state for this device before letting the base close run.
 */
using System;
using System.Collections.Generic;
using Business;
using Frame;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;
namespace Stock
{
    public class YuFu_ShouKuanViewModel : ViewModelBase
    {
        private ObservableCollection<FinanceZiChan> _收款方式s;
        private FinanceZiChan _收款方式_Now;
        private DateTime _日期;
        /// <summary>
        /// These public fields back the properties below, and writing them directly skips
        /// OnPropertyChanged, so the UI is not told of the change.
        /// </summary>
        public decimal _收款金额;
        public string _收款人;
        public string _付款人;
        public string _备注;
        public SupplierChoose _supplier;

        public ICommand ShouKuan_Command
        {

            get
            {
                // The getter builds a new Command on every read, so each binding that reads the
                // property gets its own instance.
                return new Command(async (obj) =>
                {
                    // The checks run in order, and the first one that fails shows a Toast and
                    // returns, so no message is sent and the window stays open.
                    if (supplier == null)
                    {
                        Toast("供应商为空，不能审核");
                        return;
                    }
                    if (this.收款方式_Now == null)
                    {
                        Toast("请选择收款方式");
                        return;
                    }
                    // Only an amount of exactly zero is rejected here, and the sign is not
                    // checked.
                    if (this.收款金额 == 0)
                    {
                        Toast("收款金额不能为零");
                        return;
                    }

                    // Any false result from the confirmation stops the command before anything is
                    // built or sent.
                    if (!await ShowConfirmAsync("确定收款吗?", "提示", "确定", "取消"))
                    {
                        return;
                    }

                    Business.审核收付款 审核对象 = new 审核收付款();
                    审核对象.顾客或供应商ID = supplier.供应商ID;
                    审核对象.资产分类ID = 收款方式_Now.资产分类ID;
                    审核对象.付款方式 = 收款方式_Now.名称;
                    // 使用预付款 is fixed to false and 优惠额 to 0, so the whole 收款金额 goes through the
                    // chosen 收款方式 with no discount.
                    审核对象.使用预付款 = false;
                    审核对象.顾客或供应商 = supplier.名称;
                    审核对象.金额 = this.收款金额;
                    审核对象.优惠额 = 0;
                    审核对象.付款人 = this.付款人;
                    审核对象.收款人 = this.收款人;
                    审核对象.备注 = 备注;
                    审核对象.日期 = this.日期;



                    //发送消息 直接审核
                    MessagingCenter.Send(this, "SupplierYuShouShenHe", 审核对象);

                    // The window closes right after sending, and the approval result is reported
                    // by the subscriber in the manager view model, not here.
                    await Service_界面跳转.CloseWindows();
                });
            }
        }
        public ObservableCollection<FinanceZiChan> 收款方式s
        {
            get { return _收款方式s; }
            set
            {
                _收款方式s = value;
                OnPropertyChanged("收款方式s");
            }
        }

        public FinanceZiChan 收款方式_Now
        {
            get { return _收款方式_Now; }
            set
            {
                _收款方式_Now = value;
                OnPropertyChanged("收款方式_Now");
            }
        }

        public DateTime 日期
        {
            get { return _日期; }
            set
            {
                _日期 = value;
                OnPropertyChanged("日期");
            }
        }

        public decimal 收款金额
        {
            get { return _收款金额; }
            set
            {
                _收款金额 = value;
                OnPropertyChanged("收款金额");
            }
        }

        public string 收款人
        {
            get { return _收款人; }
            set
            {
                _收款人 = value;
                OnPropertyChanged("收款人");
            }
        }

        public string 付款人
        {
            get { return _付款人; }
            set
            {
                _付款人 = value;
                OnPropertyChanged("付款人");
            }
        }

        public string 备注
        {
            get { return _备注; }
            set
            {
                _备注 = value;
                OnPropertyChanged("备注");
            }
        }

        public SupplierChoose supplier
        {
            get { return _supplier; }
            set
            {
                _supplier = value;
                OnPropertyChanged("supplier");
            }
        }


        public override void InitializeAsync(object navigationData)
        {
            // Date strips the time, so the default is today at midnight.
            日期 = DateTime.Now.Date;

            // This is an exact type match, so a subclass of SupplierChoose leaves supplier null
            // and ShouKuan_Command then refuses with its empty-supplier toast.
            if (navigationData != null && navigationData.GetType() == typeof(SupplierChoose))
            {
                //设置参数
                supplier = (SupplierChoose)navigationData;


                //查询付款方式
            BizResult<IList<FinanceZiChan>> resultFukuan = Biz_所有业务.finance_资金管理.Query_付款方式(FuKuanType.预付款, supplier.供应商ID);
                // On error, 收款方式_Now stays null, so ShouKuan_Command stops at its payment-method
                // check.
                if (!string.IsNullOrEmpty(resultFukuan.ErrorMessage))
                {
                    Toast(resultFukuan.ErrorMessage);
                    return;
                }
                this.收款方式s = new ObservableCollection<FinanceZiChan>(resultFukuan.Result_Data);
                // The first method is preselected so the user can submit without choosing, and an
                // empty list leaves 收款方式_Now null.
                if (this.收款方式s != null && this.收款方式s.Count > 0)
                {
                    this.收款方式_Now = this.收款方式s[0];
                }

            }
        }

        /// <summary>
        /// 返回时 清空忙状态
        /// </summary>
        /// <returns></returns>
        public override bool OnEvent_关闭页()
        {
            // This clears the 供应商资金管理 busy state keyed by this device's benJiHao, the one
            // SelectCustomer_Command set before opening this page.
            Business.BizResult<bool> result = Business.Biz_所有业务.sys_忙状态.Clear_供应商忙状态(BusyStateCustomerSupplierType.供应商资金管理, global_Set.Instance.benJiHao);
            if (!string.IsNullOrEmpty(result.ErrorMessage))
            {
                Toast(result.ErrorMessage);
                // On either failure this returns false without calling the base handler.
                return false;
            }
            if (!result.Result_Data)
            {
                Toast("取消忙状态 失败");
                return false;
            }


            return base.OnEvent_关闭页();
        }

        /// <summary>
        /// Nothing is added here, and the call only defers to the base menu behaviour.
        /// </summary>
        public override void OnEvent_请求弹出菜单列表()
        {
            base.OnEvent_请求弹出菜单列表();
        }
    }
}
