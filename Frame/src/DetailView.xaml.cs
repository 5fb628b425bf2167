/*
 * Shows one title/content item: the view model receives a DetailContent as navigation data in
 * InitializeAsync, exposes it through Data for binding, and offers a command that copies its
 * content to the clipboard.
 */
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Frame
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetailView : ContentView
    {
        public DetailView()
        {
            InitializeComponent();
        }
    }
    
    public class DetailViewModel : ViewModelBase
    {
        public ICommand CopyContent_Command => new Command<string>(info => 
       { 
           // Empty content shows a different toast and skips the copy.
           if(Data.content != "")
           { 
            Clipboard.SetTextAsync(Data.content); 
            Toast("复制成功!"); 
           }else
                {
            Toast("内容为空");
           }
       });


        DetailContent _Data;
        public DetailContent Data
        {
            get => _Data;
            // Notifying on every set lets bindings refresh when a new item is assigned.
            set { _Data = value; OnPropertyChanged(nameof(Data)); }
        }


        public override void InitializeAsync(object navigationData)
        {
            // The exact type test rejects subclasses of DetailContent; null or any other data
            // leaves Data unchanged.
            if (navigationData != null && navigationData.GetType() == typeof(DetailContent))
            {
                Data = (DetailContent)navigationData;
            }
        }

    }


    public class DetailContent
    {
        /// <summary>
        /// 标题
        /// </summary>
        public string title { get; set; }
        /// <summary>
        /// 内容
        /// </summary>
        public string content { get; set; }

        public DetailContent() { }

        public DetailContent(string title,string content)
        {
            this.title = title;
            this.content = content;
        }
        
    }
}
