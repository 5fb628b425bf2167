/*
 * Saves a new password for the current operator from the bound PassWord property. The command
 * sends the current operator's ID to Save_操作员密码. On an error it shows the message and stops.
 * Otherwise it updates the stored password when remembering is on, shows a toast and closes the
 * window.
 */
using Business;
using Frame;
using System.Windows.Input;
using Xamarin.Forms;

namespace Stock
{
    public class SetPassViewModel : ViewModelBase
    {
        /// <summary>
        /// 修改密码：the signed-in operator's password is changed on the server, for the next sign-in.
        /// </summary>
        public ICommand SavePassWord_Command => new Command<object>(async obj =>
        {
            var r = Biz_所有业务.sys_操作员.Save_操作员密码(Biz_操作员和权限.Instance.nowOperator.操作员ID, PassWord);
            if (!string.IsNullOrEmpty(r.ErrorMessage))
            {
                Toast(r.ErrorMessage);
                return;
            }
            // LastPassWord is overwritten only when IsRemenberPass is set; otherwise the earlier
            // value is left as it was.
            if (global_Set.Instance.IsRemenberPass)
                global_Set.Instance.LastPassWord = PassWord;
            Toast("保存成功");
            await Service_界面跳转.CloseWindows();
        });
        private string _PassWord;
        public string PassWord
        {
            get => _PassWord; set
            {
                _PassWord = value;
                OnPropertyChanged("PassWord");
            }
        }

        public override void InitializeAsync(object navigationData)
        {
        }
    }
}
