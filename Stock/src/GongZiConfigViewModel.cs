using System.Windows.Input;
using Frame;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// Wage settings (GongZiConfigView): a search key (a button's ClassId) and the search text, which
    /// is cleared only while 保存次数ing.
    /// </summary>
    public class GongZiConfigViewModel : ViewModelBase
    {
        private string _搜索类别;
        private string _搜索文字;
        private bool _保存次数ing;

        public string 搜索类别 { get { return _搜索类别; } set { _搜索类别 = value; OnPropertyChanged("搜索类别"); } }
        public string 搜索文字 { get { return _搜索文字; } set { _搜索文字 = value; OnPropertyChanged("搜索文字"); } }
        public bool 保存次数ing { get { return _保存次数ing; } set { _保存次数ing = value; OnPropertyChanged("保存次数ing"); } }

        public ICommand Command_SearchTe => new Command<string>(类别 => 搜索类别 = 类别);
        public ICommand Command_DeleteSearchTxt => new Command(() => 搜索文字 = "");
    }
}
