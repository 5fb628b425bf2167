/*
 * Redeems a customer's points against a chosen redemption setting. InitializeAsync takes the
 * customer, or an empty CustomerQuery when the data is not one, shows its points and loads every
 * setting through Query_JiFen with an empty filter. JiFenChanged_Command keeps 使用积分 up to date for
 * display only. Saving sends just the setting ID, quantity, note and operator name to ShenHe_积分兑现,
 * and on success sends RefreshJiFenGuanLi and closes.
 */
using System.Collections.Generic;
using System.Windows.Input;
using Business;
using Frame;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// 积分兑换弹窗（JiFenDuiXianView）：导航参数是顾客（CustomerQuery）；选一条兑现设置和兑现数量，
    /// 使用积分 = 消耗积分 × 兑现数量。确认后审核兑现，发送 MessageKeys.RefreshJiFenGuanLi 并关闭弹窗。
    /// </summary>
    public class JiFenDuiXianViewModel : ViewModelBase
    {
        CustomerQuery 顾客;

        private decimal _顾客积分;
        public decimal 顾客积分
        {
            get { return _顾客积分; }
            set { _顾客积分 = value; OnPropertyChanged("顾客积分"); }
        }

        private IList<JiFenDuiXian_Query> _JiFenDuiXians;
        public IList<JiFenDuiXian_Query> JiFenDuiXians
        {
            get { return _JiFenDuiXians; }
            set { _JiFenDuiXians = value; OnPropertyChanged("JiFenDuiXians"); }
        }

        private JiFenDuiXian_Query _JiFenDuiXian_Now;
        public JiFenDuiXian_Query JiFenDuiXian_Now
        {
            get { return _JiFenDuiXian_Now; }
            set { _JiFenDuiXian_Now = value; OnPropertyChanged("JiFenDuiXian_Now"); }
        }

        private decimal _兑现数量;
        public decimal 兑现数量
        {
            get { return _兑现数量; }
            set { _兑现数量 = value; OnPropertyChanged("兑现数量"); }
        }

        private decimal _使用积分;
        public decimal 使用积分
        {
            get { return _使用积分; }
            set { _使用积分 = value; OnPropertyChanged("使用积分"); }
        }

        private string _备注;
        public string 备注
        {
            get { return _备注; }
            set { _备注 = value; OnPropertyChanged("备注"); }
        }

        /// <summary>
        /// 兑现商品或数量变化：重算使用积分。
        /// </summary>
        public ICommand JiFenChanged_Command => new Command(() =>
        {
            // Example: 消耗积分 50 and 兑现数量 3 give 使用积分 150; with no setting selected the result is 0.
            // The setters do not recompute, so the view must invoke this command whenever either
            // value changes.
            使用积分 = JiFenDuiXian_Now == null ? 0 : JiFenDuiXian_Now.消耗积分 * 兑现数量;
        });

        public ICommand SaveJiFenDuiXian_Command => new Command(async () =>
        {
            // 使用积分 is not sent. With no setting selected the ID passed is 0, and any refusal comes
            // back as ErrorMessage, which keeps the dialog open.
            BizResult<bool> result = Biz_所有业务.libOut_编辑.ShenHe_积分兑现(顾客.顾客ID, JiFenDuiXian_Now == null ? 0 : JiFenDuiXian_Now.设置ID,
                兑现数量, 备注, Biz_操作员和权限.Instance.nowOperator.姓名);
            if (!string.IsNullOrEmpty(result.ErrorMessage))
            {
                Toast(result.ErrorMessage);
                return;
            }
            MessagingCenter.Send(this, MessageKeys.RefreshJiFenGuanLi);
            await Service_界面跳转.CloseDialog();
        });

        public ICommand CancelJiFenDuiXian_Command => new Command(async () => await Service_界面跳转.CloseDialog());

        public override void InitializeAsync(object navigationData)
        {
            // An argument that is not a customer yields a default CustomerQuery, so saving still
            // runs with that object's default 顾客ID.
            顾客 = navigationData as CustomerQuery ?? new CustomerQuery();
            顾客积分 = 顾客.积分;
            BizResult<IList<JiFenDuiXian_Query>> result = Biz_所有业务.libOut_查询.Query_JiFen("");
            if (!string.IsNullOrEmpty(result.ErrorMessage))
            {
                Toast(result.ErrorMessage);
                return;
            }
            JiFenDuiXians = result.Result_Data;
        }
    }
}
