/*
 * Shows a supplier picker as a dialog. Tapping a list row passes that supplier to the view model's
 * select command, which stores it as the return value and closes the dialog. The refresh command
 * loads suppliers matching the pinYiMa filter text. If the query reports an error, a toast shows
 * it and the list stays empty.
 */
using Business;
using Plugin.Media;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SelectSupplierView : ContentView
	{
		public SelectSupplierView()
		{
			InitializeComponent();
		}

		private void lv_Supplier_ItemSelected(object sender, SelectedItemChangedEventArgs e)
		{
			if (e.SelectedItem == null)
				return;
			SupplierChoose item = (SupplierChoose)this.lv_Supplier.SelectedItem;
			((SelectSupplierViewModel)this.BindingContext).SelectedSupplier_Command.Execute(item);
			// Clearing the selection lets the same row be picked again. The selection-changed
			// event this raises carries a null item, so the check above skips it.
			this.lv_Supplier.SelectedItem = null;
		}

	}

	public class SelectSupplierViewModel : Frame.ViewModelBase
	{
		/// <summary>
		/// Each read of these properties builds a new Command instance.
		/// </summary>
		public ICommand RefreshSupplier_Command { get { return new Command<object>(async (object info) => { await RefreshSupplierAsync(info); }); } }
		public ICommand SelectedSupplier_Command { get { return new Command<object>(async (object info) => { await SelectedSupplierAsync(info); }); } }

		private ObservableCollection<SupplierChoose> _suppliers;
		public ObservableCollection<SupplierChoose> Suppliers { get { return this._suppliers; } set { this._suppliers = value; OnPropertyChanged("Suppliers"); } }
		private string _pinYiMa;
		public string pinYiMa { get { return this._pinYiMa; } set { this._pinYiMa = value; OnPropertyChanged("pinYiMa"); } }
		public override void InitializeAsync(object navigationData)
		{
			Suppliers = null;
			pinYiMa = "";
		}
		async Task RefreshSupplierAsync(object obj = null)
		{
			// Resetting to an empty list first means stale results vanish even when the query then
			// fails or returns no rows.
			Suppliers = new ObservableCollection<SupplierChoose>();
			var result = Biz_所有业务.doc_供应商.Query_开单选择供应商(pinYiMa);
			if (!string.IsNullOrEmpty(result.ErrorMessage))
			{ Toast(result.ErrorMessage); return; }
			if (result.Result_Data == null || result.Result_Data.Count <= 0)
				return;
			Suppliers = new ObservableCollection<SupplierChoose>(result.Result_Data);
		}
		async Task SelectedSupplierAsync(object obj)
		{
			SupplierChoose item = (SupplierChoose)obj;
			// The return value is stored before the dialog is closed.
			this.SetReturnValue(item);
			await Frame.Service_界面跳转.CloseDialog();
		}
	}

}
