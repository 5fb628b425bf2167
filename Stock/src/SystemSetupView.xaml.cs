/*
 * Code-behind for a settings page whose four menu buttons act as tabs. Each Click_ handler gives
 * the chosen button AlreadySelectBtnStyle and the other three UnSelectBtnStyle, then shows only
 * the matching Layout_ panel; the constructor starts on 基本设置. Four numeric entries are driven two
 * ways: steppers copy their new value into the entry, and 加/减 buttons parse the entry text and
 * move it by 10. The 减 buttons never leave a negative result. Tap handlers focus a Picker so it
 * opens, and OnAppearing hands the title view to the SystemSetupViewModel binding context.
 */
using System;
using Acr.UserDialogs;
using Frame;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SystemSetupView : BaseContentPage
    {
        // 构造函数
        public SystemSetupView()
        {
            // Must run first, because it creates every named control used below; touching them
            // earlier would hit null fields.
            InitializeComponent();

            // The panel fills the screen minus 60 units, so on an 800-unit screen it requests 740.
            BackLayout.HeightRequest = App.ScreenHeight - 60;

            // Each button's own "SelectBtnStyle" entry is replaced with a page-level style, so the
            // button restyles itself without changing any other control's lookup.
            MenuButton_基本设置.Resources["SelectBtnStyle"] = Resources["AlreadySelectBtnStyle"];
            MenuButton_销售设置.Resources["SelectBtnStyle"] = Resources["UnSelectBtnStyle"];
            MenuButton_积分设置.Resources["SelectBtnStyle"] = Resources["UnSelectBtnStyle"];
            MenuButton_高级设置.Resources["SelectBtnStyle"] = Resources["UnSelectBtnStyle"];

            // Gives the same state that Click_基本设置 sets, so the page opens with exactly one tab
            // marked and one panel shown.
            Layout_基本设置.IsVisible = true;
            Layout_销售设置.IsVisible = false;
            Layout_积分设置.IsVisible = false;
            Layout_高级设置.IsVisible = false;
        }

        // 界面进入
        protected override void OnAppearing()
        {
            ((SystemSetupViewModel)BindingContext).TitleView = TopTitleBtnView;
        }

        /// <summary>
        /// Tapping the surrounding area flips the checkbox, so a tap on the label toggles it just
        /// as a tap on the box does.
        /// </summary>
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            Check_historyPrice.Checked = !Check_historyPrice.Checked;
        }

        /// <summary>
        /// Calling Focus on a Picker opens its selection list; the Picker_ tap handlers below all
        /// rely on this.
        /// </summary>
        private void Picker_入库价格输入方式Tapped(object sender, EventArgs e)
        {
            Picker_入库价格输入方式.Focus();
        }

        private void 积分折现金Stepper_ValueChanged(object sender, ValueChangedEventArgs e)
        {
            // NewValue is a double and is written as text using the current culture, so a stepper
            // at 3 shows "3"; it overwrites whatever the user typed.
            entry_积分折现金.Text = e.NewValue.ToString();
        }

        private void 不能退货天数Stepper_ValueChanged(object sender, ValueChangedEventArgs e)
        {
            entry_不能退货天数.Text = e.NewValue.ToString();
        }

        private void 删除库存天数Stepper_ValueChanged(object sender, ValueChangedEventArgs e)
        {
            entry_删除库存天数.Text = e.NewValue.ToString();
        }

        private void 消费金额Stepper_ValueChanged(object sender, ValueChangedEventArgs e)
        {
            entry_消费金额.Text = e.NewValue.ToString();
        }

        private void Picker_积分小数位数Tapped(object sender, EventArgs e)
        {
            Picker_积分小数位数.Focus();
        }

        private void Picker_售价方案Tapped(object sender, EventArgs e)
        {
            Picker_售价方案.Focus();
        }

        /// <summary>
        /// The handler's name and the picker it focuses differ; this one opens Picker_单品折扣与会员折扣.
        /// </summary>
        private void Picker_折扣计算Tapped(object sender, EventArgs e)
        {
            Picker_单品折扣与会员折扣.Focus();
        }

        private void Picker_成本核算方式Tapped(object sender, EventArgs e)
        {
            Picker_成本核算方式.Focus();
        }

        private void Picker_本机使用仓库Tapped(object sender, EventArgs e)
        {
            Picker_本机使用仓库.Focus();
        }


        // 消费金额减
        private void 消费金额减_Clicked(object sender, EventArgs e)
        {
            // Null and empty text both become "0" before parsing, so an empty field steps as if it
            // held zero. Any other text that cannot be read as a number, such as letters or a stray
            // sign, also steps as if it held zero.
            if (entry_消费金额.Text == null || entry_消费金额.Text.Equals(""))
            {
                // Any entry typed by the user is reread from Text on every click, so edits between
                // clicks are kept.
                entry_消费金额.Text = "0";
            }
            decimal.TryParse(entry_消费金额.Text, out decimal currentValue);
            // Values under 10, including negatives, clamp to "0" instead of going below zero: 7
            // gives "0" and -5 gives "0", while 10 gives "0" through the subtraction.
            if (currentValue < 10)
            {
                entry_消费金额.Text = "0";
                return;
            }

            // Decimal keeps the scale of the parsed text, so "12.5" becomes "2.5" and "15.50"
            // becomes "5.50".
            entry_消费金额.Text = (currentValue - 10).ToString();
        }

        // 消费金额加
        private void 消费金额加_Clicked(object sender, EventArgs e)
        {
            if (entry_消费金额.Text == null || entry_消费金额.Text.Equals(""))
            {
                entry_消费金额.Text = "0";
            }
            // A failed parse leaves currentValue at 0, so text such as "abc" becomes "10" after
            // one click.
            decimal.TryParse(entry_消费金额.Text, out decimal currentValue);
            // There is no upper bound here; only the 减 handler clamps, so a negative entry such as
            // "-25" steps up to "-15".
            entry_消费金额.Text = (currentValue + 10).ToString();
        }

        // 删除库存天数减
        private void 删除库存天数减_Clicked(object sender, EventArgs e)
        {
            if (entry_删除库存天数.Text == null || entry_删除库存天数.Text.Equals(""))
            {
                entry_删除库存天数.Text = "0";
            }
            // Same rule as 消费金额减: null, empty or unreadable text counts as 0, 25 steps to 15, and
            // anything under 10 becomes "0".
            decimal.TryParse(entry_删除库存天数.Text, out decimal currentValue);
            if (currentValue < 10)
            {
                entry_删除库存天数.Text = "0";
                return;
            }
            entry_删除库存天数.Text = (currentValue - 10).ToString();
        }

        // 删除库存天数加
        private void 删除库存天数加_Clicked(object sender, EventArgs e)
        {
            if (entry_删除库存天数.Text == null || entry_删除库存天数.Text.Equals(""))
            {
                entry_删除库存天数.Text = "0";
            }
            // Unreadable text restarts from 0, so the first click shows "10".
            decimal.TryParse(entry_删除库存天数.Text, out decimal currentValue);
            entry_删除库存天数.Text = (currentValue + 10).ToString();
        }

        // 不能退货天数减
        private void 不能退货天数减_Clicked(object sender, EventArgs e)
        {
            if (entry_不能退货天数.Text == null || entry_不能退货天数.Text.Equals(""))
            {
                entry_不能退货天数.Text = "0";
            }
            // Values below 10 clamp to "0"; for example, 9 clicks down to "0" rather than "-1".
            decimal.TryParse(entry_不能退货天数.Text, out decimal currentValue);
            if (currentValue < 10)
            {
                entry_不能退货天数.Text = "0";
                return;
            }
            entry_不能退货天数.Text = (currentValue - 10).ToString();
        }

        // 不能退货天数加
        private void 不能退货天数加_Clicked(object sender, EventArgs e)
        {
            if (entry_不能退货天数.Text == null || entry_不能退货天数.Text.Equals(""))
            {
                entry_不能退货天数.Text = "0";
            }

            // As with the other 加 handlers, the result is the parsed value plus 10 and has no
            // upper limit.
            decimal.TryParse(entry_不能退货天数.Text, out decimal currentValue);
            entry_不能退货天数.Text = (currentValue + 10).ToString();
        }

        // 积分折现金减
        private void 积分折现金减_Clicked(object sender, EventArgs e)
        {
            if (entry_积分折现金.Text == null || entry_积分折现金.Text.Equals(""))
            {
                entry_积分折现金.Text = "0";
            }
            // Text that does not parse counts as 0, and from there the check below sets "0".
            decimal.TryParse(entry_积分折现金.Text, out decimal currentValue);
            if (currentValue < 10)
            {
                entry_积分折现金.Text = "0";
                return;
            }
            entry_积分折现金.Text = (currentValue - 10).ToString();
        }

        // 积分折现金加
        private void 积分折现金加_Clicked(object sender, EventArgs e)
        {
            if (entry_积分折现金.Text == null || entry_积分折现金.Text.Equals(""))
            {
                entry_积分折现金.Text = "0";
            }
            // The step is the same fixed 10 used by every 加/减 pair, whatever the stepper increment
            // is.
            decimal.TryParse(entry_积分折现金.Text, out decimal currentValue);
            entry_积分折现金.Text = (currentValue + 10).ToString();
        }


        // 基本设置
        private void Click_基本设置(object sender, EventArgs e)
        {
            // Every tab handler sets all four buttons and all four panels, so a fifth tab would
            // mean editing these four handlers and the constructor to keep only one selected.
            MenuButton_基本设置.Resources["SelectBtnStyle"] = Resources["AlreadySelectBtnStyle"];
            MenuButton_销售设置.Resources["SelectBtnStyle"] = Resources["UnSelectBtnStyle"];
            MenuButton_积分设置.Resources["SelectBtnStyle"] = Resources["UnSelectBtnStyle"];
            MenuButton_高级设置.Resources["SelectBtnStyle"] = Resources["UnSelectBtnStyle"];

            Layout_基本设置.IsVisible = true;
            Layout_销售设置.IsVisible = false;
            Layout_积分设置.IsVisible = false;
            Layout_高级设置.IsVisible = false;
        }

        // 销售设置
        private void Click_销售设置(object sender, EventArgs e)
        {
            // Only 销售设置 gets the selected style here; the other three revert even if they were
            // already unselected.
            MenuButton_基本设置.Resources["SelectBtnStyle"] = Resources["UnSelectBtnStyle"];
            MenuButton_销售设置.Resources["SelectBtnStyle"] = Resources["AlreadySelectBtnStyle"];
            MenuButton_积分设置.Resources["SelectBtnStyle"] = Resources["UnSelectBtnStyle"];
            MenuButton_高级设置.Resources["SelectBtnStyle"] = Resources["UnSelectBtnStyle"];

            Layout_基本设置.IsVisible = false;
            Layout_销售设置.IsVisible = true;
            Layout_积分设置.IsVisible = false;
            Layout_高级设置.IsVisible = false;
        }

        // 积分设置
        private void Click_积分设置(object sender, EventArgs e)
        {
            // Switching to 积分设置 hides the other panels but leaves the values in their entries as
            // they were.
            MenuButton_基本设置.Resources["SelectBtnStyle"] = Resources["UnSelectBtnStyle"];
            MenuButton_销售设置.Resources["SelectBtnStyle"] = Resources["UnSelectBtnStyle"];
            MenuButton_积分设置.Resources["SelectBtnStyle"] = Resources["AlreadySelectBtnStyle"];
            MenuButton_高级设置.Resources["SelectBtnStyle"] = Resources["UnSelectBtnStyle"];

            Layout_基本设置.IsVisible = false;
            Layout_销售设置.IsVisible = false;
            Layout_积分设置.IsVisible = true;
            Layout_高级设置.IsVisible = false;
        }

        // 高级设置
        private void Click_高级设置(object sender, EventArgs e)
        {
            // The 高级设置 tab follows the same pattern, with its button marked and only its layout
            // visible.
            MenuButton_基本设置.Resources["SelectBtnStyle"] = Resources["UnSelectBtnStyle"];
            MenuButton_销售设置.Resources["SelectBtnStyle"] = Resources["UnSelectBtnStyle"];
            MenuButton_积分设置.Resources["SelectBtnStyle"] = Resources["UnSelectBtnStyle"];
            MenuButton_高级设置.Resources["SelectBtnStyle"] = Resources["AlreadySelectBtnStyle"];

            Layout_基本设置.IsVisible = false;
            Layout_销售设置.IsVisible = false;
            Layout_积分设置.IsVisible = false;
            Layout_高级设置.IsVisible = true;
        }
    }
}
