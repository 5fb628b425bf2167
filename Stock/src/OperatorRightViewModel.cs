using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Business;
using Frame;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// 权限 of a new operator (EditOperatorViewModel.Switch_RightManager_Command): the rights of the
    /// operator chosen here (SelectOperatorView) are ticked, grouped as AllMenuButtonRight groups them
    /// (menus by ButtonType2, then the business rights); 保存 hands the ticked ServiceRightIDs back.
    /// Each row is a copy, so a tick never touches the menu list itself.
    /// </summary>
    public class OperatorRightViewModel : ViewModelBase
    {
        const double 行高 = 30;
        private Operator _ChooseOperator;

        public ICommand ChooseOperator_Command => new Command(() =>
        {
            Service_界面跳转.ShowDialog(TitleView, typeof(SelectOperatorViewModel), null, "选择操作员").Event_CloseWindow += obj => 读取权限((Operator)obj);
        });

        public ICommand SaveOperatorRight_Command => new Command(async () =>
        {
            if (!IsChooseOperator)
            {
                Toast("请选择操作员");
                return;
            }
            SetReturnValue(已选权限());
            await Service_界面跳转.CloseDialog();
        });

        /// <summary>
        /// The operator whose rights are shown; the lists stay hidden until there is one.
        /// </summary>
        public Operator ChooseOperator
        {
            get { return _ChooseOperator; }
            set { _ChooseOperator = value; OnPropertyChanged("ChooseOperator"); OnPropertyChanged("IsChooseOperator"); }
        }

        public bool IsChooseOperator => ChooseOperator != null;

        public ObservableCollection<MenuButtonRight> List_资料 { get; } = 菜单(MenuButtonType2.资料);
        public ObservableCollection<MenuButtonRight> List_采购 { get; } = 菜单(MenuButtonType2.采购);
        public ObservableCollection<MenuButtonRight> List_销售 { get; } = 菜单(MenuButtonType2.销售);
        public ObservableCollection<MenuButtonRight> List_财务 { get; } = 菜单(MenuButtonType2.财务);
        public ObservableCollection<MenuButtonRight> List_库存 { get; } = 菜单(MenuButtonType2.库存);
        public ObservableCollection<MenuButtonRight> List_其他 { get; } = 菜单(MenuButtonType2.其他);
        public ObservableCollection<MenuButtonRight> List_业务 { get; } = 复制(Biz_操作员和权限.Instance.AllMenuButtonRight.Where(m => m.MenuButton_菜单或业务 == MenuButton_菜单或业务.业务));

        public double Height_资料List => List_资料.Count * 行高;
        public double Height_采购List => List_采购.Count * 行高;
        public double Height_销售List => List_销售.Count * 行高;
        public double Height_财务List => List_财务.Count * 行高;
        public double Height_库存List => List_库存.Count * 行高;
        public double Height_其他List => List_其他.Count * 行高;

        /// <summary>
        /// A group's menu buttons that need a right (ServiceRightID 0 is open to everyone).
        /// </summary>
        static ObservableCollection<MenuButtonRight> 菜单(MenuButtonType2 组)
        {
            return 复制(Biz_操作员和权限.Instance.AllMenuButtonRight.Where(m => m.MenuButton_菜单或业务 == MenuButton_菜单或业务.导航菜单 && m.ButtonType2 == 组 && m.ServiceRightID != 0));
        }

        static ObservableCollection<MenuButtonRight> 复制(IEnumerable<MenuButtonRight> list)
        {
            return new ObservableCollection<MenuButtonRight>(list.Select(m => new MenuButtonRight { MenubuttonRightID = m.MenubuttonRightID, ServiceRightID = m.ServiceRightID, Title = m.Title }));
        }

        IEnumerable<MenuButtonRight> 所有行 => List_资料.Concat(List_采购).Concat(List_销售).Concat(List_财务).Concat(List_库存).Concat(List_其他).Concat(List_业务);

        protected IList<int> 已选权限()
        {
            return 所有行.Where(m => m.IsShowMain).Select(m => m.ServiceRightID).Distinct().ToList();
        }

        protected void 勾选(IList<int> 权限)
        {
            foreach (var m in 所有行)
                m.IsShowMain = 权限.Contains(m.ServiceRightID);
        }

        /// <summary>
        /// Shows the operator's rights as the server keeps them.
        /// </summary>
        protected void 读取权限(Operator 操作员)
        {
            var r = Biz_所有业务.sys_操作员.Query_操作员权限(操作员.操作员ID);
            if (!string.IsNullOrEmpty(r.ErrorMessage))
            {
                Toast(r.ErrorMessage);
                return;
            }
            勾选(r.Result_Data.Select(o => o.ServiceRightID).ToList());
            ChooseOperator = 操作员;
        }
    }
}
