/*
 * Shows an enlarged goods picture in a dialog: PictureViewModel builds the image from the cached
 * file path of the goods passed on navigation, and tapping the view closes the dialog through the
 * view model.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Frame;
using Business;
namespace Stock
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PictureView : ContentView
	{
		public PictureView()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Requires the binding context to be a PictureViewModel.
		/// </summary>
		private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
		{
			(this.BindingContext as PictureViewModel).CloseView_Command.Execute(null);
		}
	}
    public class PictureViewModel:ViewModelBase
    {
        public override void InitializeAsync(object navigationData)
        {
            if (navigationData != null)
            {
                // Exact type match: only GoodsQuery and GoodsChoose set a picture; any other
                // non-null type leaves it empty without a message.
                if (navigationData.GetType() == typeof(Business.GoodsQuery))
                {
                    GoodsQuery query = (GoodsQuery)navigationData;
                    PictureSource = ImageSource.FromFile(Business.Biz_缓存资料.Get_商品图片保存路径(query.商品ID, query.图片ID, query.图片长度, false));
                }
                else if (navigationData.GetType() == typeof(Business.GoodsChoose))
                {
                    GoodsChoose query = (GoodsChoose)navigationData;
                    PictureSource = ImageSource.FromFile(Business.Biz_缓存资料.Get_商品图片保存路径(query.商品ID, query.图片ID,query.图片长度, false));
                }
            }
            else
            {
                Toast("未获取到商品信息");
            }
        }

        public System.Windows.Input.ICommand CloseView_Command
        {
            get
            {
                return new Command(async (obj) =>
                {
                    // Closes the currently shown dialog.
                    await Frame.Service_界面跳转.CloseDialog();
                });
            }
        }
        private ImageSource _PictureSource;
        public ImageSource PictureSource
        {
            set
            {
                _PictureSource = value;
                OnPropertyChanged("PictureSource");
            }
            get { return _PictureSource; }
        }

    }
}
