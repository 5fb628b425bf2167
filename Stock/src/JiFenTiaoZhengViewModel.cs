/*
 * Adjusts a customer's points by a signed amount. The customer comes from the navigation data,
 * defaulting to an empty CustomerQuery, and only its current points are shown. Saving passes the
 * 顾客ID, TrimJiFen, the note and the current operator's name to ShenHe_积分调整, so the new total is
 * computed there and not here.
 */
using System.Windows.Input;
using Business;
using Frame;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// 积分调整弹窗（JiFenTiaoZhengView）：导航参数是顾客（CustomerQuery）；调整积分为正加、为负减。
    /// 确认后审核调整，发送 MessageKeys.RefreshJiFenGuanLi 并关闭弹窗。
    /// </summary>
    public class JiFenTiaoZhengViewModel : ViewModelBase
    {
        CustomerQuery 顾客;

        private decimal _顾客积分;
        public decimal 顾客积分
        {
            get { return _顾客积分; }
            set { _顾客积分 = value; OnPropertyChanged("顾客积分"); }
        }

        private decimal _TrimJiFen;
        public decimal TrimJiFen
        {
            get { return _TrimJiFen; }
            set { _TrimJiFen = value; OnPropertyChanged("TrimJiFen"); }
        }

        private string _备注;
        public string 备注
        {
            get { return _备注; }
            set { _备注 = value; OnPropertyChanged("备注"); }
        }

        public ICommand SaveTrimJiFen_Command => new Command(async () =>
        {
            // A TrimJiFen of 0 is sent as is. Any rejection comes back as ErrorMessage, which
            // keeps the dialog open.
            BizResult<bool> result = Biz_所有业务.libOut_编辑.ShenHe_积分调整(顾客.顾客ID, TrimJiFen, 备注, Biz_操作员和权限.Instance.nowOperator.姓名);
            if (!string.IsNullOrEmpty(result.ErrorMessage))
            {
                Toast(result.ErrorMessage);
                return;
            }
            MessagingCenter.Send(this, MessageKeys.RefreshJiFenGuanLi);
            await Service_界面跳转.CloseDialog();
        });

        public ICommand CancelTrimJiFen_Command => new Command(async () => await Service_界面跳转.CloseDialog());

        public override void InitializeAsync(object navigationData)
        {
            顾客 = navigationData as CustomerQuery ?? new CustomerQuery();
            顾客积分 = 顾客.积分;
        }
    }
}
