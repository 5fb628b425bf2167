/*
 * Constructs a page derived from BaseContentPage and sets up its title bar under a fixed heading.
 * Only the buy button, the print button and the date selector are switched on, and every other
 * flag set here is switched off.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Frame.StockDataBase.Table;
using Frame;
using Frame.StockDataBase;
using Acr.UserDialogs;
using Business;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ZiJinGuanLiView : BaseContentPage
    {
        public ZiJinGuanLiView()
        {
            // InitializeComponent builds the page's compiled XAML content, and the title bar
            // settings follow it.
            InitializeComponent();
            TopTitleBtnView.HeadTitle = "L资金管理";
            TopTitleBtnView.IsShowAdd = false;
            // Of the flags set in this constructor, only this one, IsShowPrint and
            // IsShowSelectDate are true. Any flag not assigned here keeps the control's own
            // default.
            TopTitleBtnView.IsShowBuy = true;
            TopTitleBtnView.IsShowCollection = false;
            TopTitleBtnView.IsShowCopy = false;
            TopTitleBtnView.IsShowCustomer = false;
            TopTitleBtnView.IsShowDelete = false;
            TopTitleBtnView.IsShowDown = false;
            TopTitleBtnView.IsShowH = false;
            TopTitleBtnView.IsShowI = false;
            TopTitleBtnView.IsShowCheckStock = false;
            TopTitleBtnView.IsShowMore = false;
            TopTitleBtnView.IsShowP = false;
            TopTitleBtnView.IsShowQuotation = false;
            TopTitleBtnView.IsShowShare = false;
            TopTitleBtnView.IsShowWarn = false;
            TopTitleBtnView.IsShowOut = false;
            TopTitleBtnView.IsShowWarn = false;
            TopTitleBtnView.IsShowSearch = false;
            TopTitleBtnView.IsShowQuery = false;
            TopTitleBtnView.ISShowZuofei = false;
            TopTitleBtnView.IsShowPrint = true;
            TopTitleBtnView.IsShowBack = false;
            TopTitleBtnView.IsShowReplace = false;
            TopTitleBtnView.IsShowLocation = false;
            TopTitleBtnView.IsShowLogin= false;
            TopTitleBtnView.IsShowComeUp = false;
            // The title bar offers a date selector, which is the last of the three visible
            // controls.
            TopTitleBtnView.IsShowSelectDate = true;
            TopTitleBtnView.IsShowRevise = false;
            TopTitleBtnView.IsShowEdit = false;
        }
    }
}
