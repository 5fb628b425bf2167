/*
 * Loads the page's XAML at runtime, then fetches each named control by its XAML name into the
 * matching field of this partial page class.
 */
using Acr.UserDialogs;
using Frame;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

//库存查询
namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class QueryNowLibView : BaseContentPage
    {
        private void __InitComponentRuntime()
        {
            // Must run before the lookups below, because FindByName can only find elements once
            // the XAML tree has been built.
            Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(QueryNowLibView));
            btn_搜索 = this.FindByName<TapGestureRecognizer>("btn_搜索");
            SearchEntry = this.FindByName<Entry>("SearchEntry");
            btn_dele = this.FindByName<Image>("btn_dele");
            ListView_库存列表 = this.FindByName<ListView>("ListView_库存列表");
            SearchLayout = this.FindByName<RelativeLayout>("SearchLayout");
            SearchGrid = this.FindByName<StackLayout>("SearchGrid");
            Picker_仓库选择 = this.FindByName<Picker>("Picker_仓库选择");
            Picker_运算符 = this.FindByName<Picker>("Picker_运算符");
            TopTitleBtnView = this.FindByName<TopTitleButtonView>("TopTitleBtnView");
        }
    }
}
