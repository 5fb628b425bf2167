/*
 * Edits one operator, taking the rights list from OperatorRightViewModel. InitializeAsync either
 * starts a blank Operator or copies the passed operator's fields into the bound properties, adds a
 * delete menu button and loads its rights with 读取权限. Save builds a fresh Operator from the bound
 * fields and hands it, with 密码 and 已选权限(), to Save_操作员. On success, save and delete both toast,
 * send RefreshOperatorList through MessagingCenter and close the window; on an error they only
 * toast.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Business;
using Frame;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// 操作员编辑: an operator's name, password, 性别, 是否停用 and 备注 (the 资料 tab) and its rights (the 权限
    /// tab, the rows of OperatorRightViewModel), saved together. A new operator (IsCreateNew) takes its
    /// rights from another operator through OperatorRightView instead of the tab.
    /// </summary>
    public class EditOperatorViewModel : OperatorRightViewModel
    {
        /// <summary>
        /// Set in InitializeAsync and never null afterwards. Its 操作员ID and 头像图片 are reused on save,
        /// so a new operator saves with the ID of a fresh Operator.
        /// </summary>
        private Operator 操作员;
        private string _姓名;
        private string _密码;
        private ObservableCollection<string> _性别s;
        private string _性别_Now;
        private bool _is停用;
        private string _备注;
        private bool _IsCreateNew;

        public ICommand Switch_RightManager_Command => new Command(() =>
        {
            // Opens OperatorRightView as a dialog with no data. When it closes, the returned
            // object is cast to IList<int> and passed to 勾选, so that dialog must close with a
            // value of that type.
            Service_界面跳转.ShowDialog(TitleView, typeof(OperatorRightViewModel), null, "权限").Event_CloseWindow += obj => 勾选((IList<int>)obj);
        });

        public ICommand SaveOperator_Command => new Command(async () =>
        {
            // Null 性别_Now, 备注 and 头像图片 become empty strings. is停用 becomes "是" or "否", the same
            // text InitializeAsync compares against.
            var model = new Operator { 操作员ID = 操作员.操作员ID, 姓名 = 姓名, 性别 = 性别_Now ?? "", 备注 = 备注 ?? "", 头像图片 = 操作员.头像图片 ?? "", 是否停用 = is停用 ? "是" : "否" };
            var r = Biz_所有业务.sys_操作员.Save_操作员(model, 密码, 已选权限());
            if (!string.IsNullOrEmpty(r.ErrorMessage))
            {
                Toast(r.ErrorMessage);
                return;
            }
            Toast("保存成功");
            // Sent only after a successful save, so the operator list refreshes only when
            // something changed.
            MessagingCenter.Send(this, MessageKeys.RefreshOperatorList);
            await Service_界面跳转.CloseWindows();
        });

        public ICommand DeleteOperator_Command => new Command(async () =>
        {
            if (!await ShowConfirmAsync("确认删除吗?", "提示", "确认", "取消"))
                return;
            var r = Biz_所有业务.sys_操作员.Delete_操作员(操作员.操作员ID);
            if (!string.IsNullOrEmpty(r.ErrorMessage))
            {
                Toast(r.ErrorMessage);
                return;
            }
            Toast("删除成功");
            MessagingCenter.Send(this, MessageKeys.RefreshOperatorList);
            await Service_界面跳转.CloseWindows();
        });

        public string 姓名
        {
            get { return _姓名; }
            set { _姓名 = value; OnPropertyChanged("姓名"); }
        }

        /// <summary>
        /// Left empty, an existing operator keeps its password.
        /// </summary>
        public string 密码
        {
            get { return _密码; }
            set { _密码 = value; OnPropertyChanged("密码"); }
        }

        public ObservableCollection<string> 性别s
        {
            get { return _性别s; }
            set { _性别s = value; OnPropertyChanged("性别s"); }
        }

        public string 性别_Now
        {
            get { return _性别_Now; }
            set { _性别_Now = value; OnPropertyChanged("性别_Now"); }
        }

        public bool is停用
        {
            get { return _is停用; }
            set { _is停用 = value; OnPropertyChanged("is停用"); }
        }

        public string 备注
        {
            get { return _备注; }
            set { _备注 = value; OnPropertyChanged("备注"); }
        }

        public bool IsCreateNew
        {
            get { return _IsCreateNew; }
            set { _IsCreateNew = value; OnPropertyChanged("IsCreateNew"); }
        }

        /// <summary>
        /// navigationData: the operator's tile (an Operator), or null for a new one.
        /// </summary>
        public override void InitializeAsync(object navigationData)
        {
            性别s = new ObservableCollection<string> { "男", "女" };
            操作员 = navigationData as Operator;
            IsCreateNew = 操作员 == null;
            if (IsCreateNew)
            {
                操作员 = new Operator();
                return;
            }
            // Only existing operators get the delete button in the title bar.
            MenubtnLists.Add(new Menubtn("whitedelete.png", true, DeleteOperator_Command));
            姓名 = 操作员.姓名;
            性别_Now = 操作员.性别;
            // Only the exact text "是" counts as stopped; any other value reads as active.
            is停用 = 操作员.是否停用 == "是";
            备注 = 操作员.备注;
            // Loads the rights after the 资料 fields, from the same operator object.
            读取权限(操作员);
        }
    }
}
