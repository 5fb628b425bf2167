/*
 * Takes one advance receipt from a customer but does not record it itself. ShouKuan_Command checks
 * the inputs, asks for confirmation, builds a 审核收付款, sends it with GuKeYuShouShenHe and closes.
 * InitializeAsync sets the date and whether it may be edited, then the customer and the receiving
 * accounts. OnEvent_关闭页 clears the busy state of type 会员 for this machine and reports failure in
 * two ways.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Business;
using Frame;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// 顾客预收收款（YuShou_ShouKuanView）：一笔预收款收入一个账户。它只检查并确认，由 "GuKeYuShouShenHe" 交给
    /// 预收管理的顾客列表审核（顾客预收_审核），列表随后清除顾客的忙状态。预付的 YuFu_ShouKuanViewModel 是它的孪生。
    /// </summary>
    public class YuShou_ShouKuanViewModel : ViewModelBase
    {
        private ObservableCollection<FinanceZiChan> _收款方式s;
        private FinanceZiChan _收款方式_Now;
        private DateTime _日期;
        private bool _IsEnabled日期;
        private decimal _收款金额;
        private string _收款人;
        private string _付款人;
        private string _备注;
        private CustomerQuery _customer;

        public ICommand ShouKuan_Command => new Command(async () =>
        {
            if (customer == null)
            {
                Toast("顾客为空，不能审核");
                return;
            }
            if (this.收款方式_Now == null)
            {
                Toast("请选择收款方式");
                return;
            }
            // Only exactly zero is rejected here; any nonzero 收款金额 goes on to the confirmation.
            if (this.收款金额 == 0)
            {
                Toast("收款金额不能为零");
                return;
            }
            if (!await ShowConfirmAsync("确定收款吗?", "提示", "确定", "取消"))
            {
                return;
            }
            // The object carries a discount of 0 and 使用预付款 false. Its date is the page's 日期, which
            // the user can change only while IsEnabled日期 is true.
            审核收付款 审核对象 = new 审核收付款
            {
                顾客或供应商ID = customer.顾客ID,
                资产分类ID = 收款方式_Now.资产分类ID,
                付款方式 = 收款方式_Now.名称,
                使用预付款 = false,
                顾客或供应商 = customer.顾客名称,
                金额 = this.收款金额,
                优惠额 = 0,
                付款人 = this.付款人,
                收款人 = this.收款人,
                备注 = 备注,
                日期 = this.日期,
            };
            // MessagingCenter.Send runs the subscribers' callbacks before it returns, so the
            // receiver has handled 审核对象 before this window closes.
            MessagingCenter.Send(this, MessageKeys.GuKeYuShouShenHe, 审核对象);
            await Service_界面跳转.CloseWindows();
        });

        public ObservableCollection<FinanceZiChan> 收款方式s
        {
            get { return _收款方式s; }
            set { _收款方式s = value; OnPropertyChanged("收款方式s"); }
        }

        public FinanceZiChan 收款方式_Now
        {
            get { return _收款方式_Now; }
            set { _收款方式_Now = value; OnPropertyChanged("收款方式_Now"); }
        }

        public DateTime 日期
        {
            get { return _日期; }
            set { _日期 = value; OnPropertyChanged("日期"); }
        }

        public bool IsEnabled日期
        {
            get { return _IsEnabled日期; }
            set { _IsEnabled日期 = value; OnPropertyChanged("IsEnabled日期"); }
        }

        public decimal 收款金额
        {
            get { return _收款金额; }
            set { _收款金额 = value; OnPropertyChanged("收款金额"); }
        }

        public string 收款人
        {
            get { return _收款人; }
            set { _收款人 = value; OnPropertyChanged("收款人"); }
        }

        public string 付款人
        {
            get { return _付款人; }
            set { _付款人 = value; OnPropertyChanged("付款人"); }
        }

        public string 备注
        {
            get { return _备注; }
            set { _备注 = value; OnPropertyChanged("备注"); }
        }

        public CustomerQuery customer
        {
            get { return _customer; }
            set { _customer = value; OnPropertyChanged("customer"); }
        }

        /// <summary>
        /// 参数是列表中选中的顾客；收款方式是在用的账户，默认第一个。
        /// </summary>
        public override void InitializeAsync(object navigationData)
        {
            // The date defaults to today with no time of day, and the operator's right decides
            // whether the date can be edited.
            日期 = DateTime.Now.Date;
            IsEnabled日期 = Biz_所有业务.sys_操作员.isHaveRight_业务_日期修改权();
            customer = navigationData as CustomerQuery;
            // With no customer the method stops here and leaves 收款方式s null; ShouKuan_Command then
            // stops at its customer check.
            if (customer == null)
                return;
            BizResult<IList<FinanceZiChan>> result = Biz_所有业务.finance_资金管理.Query_收款方式(ShouKuanType.资产分类, customer.顾客ID);
            if (!string.IsNullOrEmpty(result.ErrorMessage))
            {
                // On an error 收款方式s stays null, so ShouKuan_Command stops at 请选择收款方式.
                Toast(result.ErrorMessage);
                return;
            }
            this.收款方式s = new ObservableCollection<FinanceZiChan>(result.Result_Data);
            if (this.收款方式s.Count > 0)
            {
                this.收款方式_Now = this.收款方式s[0];
            }
        }

        /// <summary>
        /// 返回时清除本机的顾客忙状态（顾客列表选中时设的）。
        /// </summary>
        public override bool OnEvent_关闭页()
        {
            // Two cases fail here: an error message, or a Result_Data of false. Each shows a toast
            // and returns false without calling the base method.
            BizResult<bool> result = Biz_所有业务.sys_忙状态.Clear_顾客忙状态(BusyStateCustomerSupplierType.会员, global_Set.Instance.benJiHao);
            if (!string.IsNullOrEmpty(result.ErrorMessage))
            {
                Toast(result.ErrorMessage);
                return false;
            }
            if (!result.Result_Data)
            {
                Toast("取消忙状态 失败");
                return false;
            }
            return base.OnEvent_关闭页();
        }
    }
}
