/*
 * Describes one title-bar image button by its image path, its visibility and the command it runs.
 * Every setter stores the value and then raises PropertyChanged with the property's name, so views
 * bound to an instance update when a value changes after construction.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace Frame
{
    /// <summary>
    /// 标题栏右侧的图片按钮（TopTitleButtonView 的 ItemsSource 项）。
    /// </summary>
    public class Menubtn : BindableObject
    {
        public Menubtn(string 图片路径, bool Is_是否显示, ICommand 选中事件)
        {
            this.图片路径 = 图片路径;
            this.Is_是否显示 = Is_是否显示;
            this.选中事件 = 选中事件;
        }

        private string _图片路径;
        public string 图片路径
        {
            get { return _图片路径; }
            set { _图片路径 = value; OnPropertyChanged("图片路径"); }
        }

        private bool _Is_是否显示;
        public bool Is_是否显示
        {
            get { return _Is_是否显示; }
            set { _Is_是否显示 = value; OnPropertyChanged("Is_是否显示"); }
        }

        private ICommand _选中事件;
        public ICommand 选中事件
        {
            get { return _选中事件; }
            set { _选中事件 = value; OnPropertyChanged("选中事件"); }
        }
    }
}
