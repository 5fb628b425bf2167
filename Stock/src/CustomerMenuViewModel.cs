/*
 * Prepares the home-page menu chooser and saves the choice. InitializeAsync first marks every
 * navigation button's IsShowMain by whether the button is on the saved home list. It then splits
 * the buttons this operator holds into the four tab groups. SaveMenuBtn_Command writes back a new
 * home list built from the marked buttons.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Business;
using Frame;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// 更多功能: the menu buttons the operator holds, per tab (资料, 开单, 查询, 设置), ticked when they are
    /// on the home page; each tick saves the choice (Biz_操作员和权限.Set_ShouYe_MenubuttonRight). Buttons
    /// this operator does not see keep their place, and 更多功能 itself (其他) always stays.
    /// </summary>
    public class CustomerMenuViewModel : ViewModelBase
    {
        private ObservableCollection<MenuButtonRight> _ZiLiaoGroup;
        private ObservableCollection<MenuButtonRight> _KaidanGroup;
        private ObservableCollection<MenuButtonRight> _ChaxunGroup;
        private ObservableCollection<MenuButtonRight> _SheZhiGroup;
        private bool _is允许保存;

        public ICommand SaveMenuBtn_Command => new Command(() =>
        {
            // Nothing is saved while is允许保存 is false, which is its default.
            if (!is允许保存)
                return;
            var 权限 = Biz_操作员和权限.Instance;
            // The list is built from AllMenuButtonRight rather than the four groups, so buttons
            // outside this operator's rights keep their IsShowMain from the saved list; buttons of
            // type 其他 are kept even when unmarked.
            权限.Set_ShouYe_MenubuttonRight(权限.AllMenuButtonRight
                .Where(m => m.MenuButton_菜单或业务 == MenuButton_菜单或业务.导航菜单 && (m.IsShowMain || m.ButtonType == MenuButtonType.其他)).ToList());
        });

        public ObservableCollection<MenuButtonRight> ZiLiaoGroup
        {
            get { return _ZiLiaoGroup; }
            set { _ZiLiaoGroup = value; OnPropertyChanged("ZiLiaoGroup"); }
        }

        public ObservableCollection<MenuButtonRight> KaidanGroup
        {
            get { return _KaidanGroup; }
            set { _KaidanGroup = value; OnPropertyChanged("KaidanGroup"); }
        }

        public ObservableCollection<MenuButtonRight> ChaxunGroup
        {
            get { return _ChaxunGroup; }
            set { _ChaxunGroup = value; OnPropertyChanged("ChaxunGroup"); }
        }

        public ObservableCollection<MenuButtonRight> SheZhiGroup
        {
            get { return _SheZhiGroup; }
            set { _SheZhiGroup = value; OnPropertyChanged("SheZhiGroup"); }
        }

        public bool is允许保存
        {
            get { return _is允许保存; }
            set { _is允许保存 = value; OnPropertyChanged("is允许保存"); }
        }

        public override void InitializeAsync(object navigationData)
        {
            var 权限 = Biz_操作员和权限.Instance;
            var 首页 = 权限.Get_ShouYe_MenuButtonRight();
            // Membership is decided by Contains on the saved list, so every button, whether or not
            // this operator holds it, has its flag reset here before any tick.
            foreach (var m in 权限.AllMenuButtonRight)
                m.IsShowMain = 首页.Contains(m);
            // Only buttons this operator holds reach the groups, each group filtered by
            // ButtonType, so buttons of any other type appear in no tab.
            var 可用 = Biz_所有业务.sys_操作员.Get_操作员已有权限(MenuButton_菜单或业务.导航菜单);
            ZiLiaoGroup = new ObservableCollection<MenuButtonRight>(可用.Where(m => m.ButtonType == MenuButtonType.资料));
            KaidanGroup = new ObservableCollection<MenuButtonRight>(可用.Where(m => m.ButtonType == MenuButtonType.开单));
            ChaxunGroup = new ObservableCollection<MenuButtonRight>(可用.Where(m => m.ButtonType == MenuButtonType.查询));
            SheZhiGroup = new ObservableCollection<MenuButtonRight>(可用.Where(m => m.ButtonType == MenuButtonType.设置));
        }
    }
}
