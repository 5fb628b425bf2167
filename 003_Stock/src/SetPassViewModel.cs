using Frame;
using System.Windows.Input;
using Xamarin.Forms;

namespace Stock
{
    public class SetPassViewModel : ViewModelBase
    {
        public ICommand SavePassWord_Command => new Command<object>(async obj => { });
        private string _PassWord;
        /// <summary>
        /// The Entry in SetPassView binds two-way by default. The change notification keeps the
        /// field and the screen in step.
        /// </summary>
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
