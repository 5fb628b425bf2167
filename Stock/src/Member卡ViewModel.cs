using System.Windows.Input;
using Frame;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// Member card (Member卡View): shows the image a button names in its ClassId.
    /// </summary>
    public class Member卡ViewModel : ViewModelBase
    {
        private string _图片;

        public string 图片 { get { return _图片; } set { _图片 = value; OnPropertyChanged("图片"); } }

        public ICommand ShowCommand_WZSV => new Command<string>(名称 => 图片 = 名称);
    }
}
