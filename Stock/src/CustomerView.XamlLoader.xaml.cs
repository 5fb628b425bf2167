/*
 * Builds the CustomerView page at runtime by loading its XAML markup, then binding each named
 * element in that markup to a field of the partial class.
 */
using Frame;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    public partial class CustomerView : BaseContentPage
    {
        void __InitComponentRuntime()
        {
            // Loading must come first, because the named elements only exist once the markup has
            // been parsed.
            this.LoadFromXaml(typeof(CustomerView));
            // Each string must match an x:Name in the XAML, and the generic type must match that
            // element's type.
            thisPage = this.FindByName<Frame.BaseContentPage>("thisPage");
            SearchEntry = this.FindByName<Xamarin.Forms.Entry>("SearchEntry");
            btn_dele = this.FindByName<Xamarin.Forms.Image>("btn_dele");
            Customer_listView = this.FindByName<Xamarin.Forms.ListView>("Customer_listView");
            SearchLayout = this.FindByName<Xamarin.Forms.RelativeLayout>("SearchLayout");
            SearchGrid = this.FindByName<Xamarin.Forms.StackLayout>("SearchGrid");
            picker_顾客类型 = this.FindByName<Xamarin.Forms.Picker>("picker_顾客类型");
            picker_所属区域 = this.FindByName<Xamarin.Forms.Picker>("picker_所属区域");
            TopTitleBtnView = this.FindByName<Frame.TopTitleButtonView>("TopTitleBtnView");
        }
    }
}
