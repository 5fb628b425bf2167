using Business;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Stock
{
	/// <summary>
	/// The customer picker dialog of the slips: customers by name, pinyin, barcode or phone (the
	/// default customer included); the one picked goes back through SetReturnValue.
	/// </summary>
	public class SelectCustomerViewModel : Frame.ViewModelBase
	{
		public ICommand RefreshCustomer_Command { get { return new Command<object>(async (object info) => { await RefreshCustomerAsync(info); }); } }
		public ICommand SelectedCustomer_Command { get { return new Command<object>(async (object info) => { await SelectedCustomerAsync(info); }); } }

		private ObservableCollection<CustomerQuery> _customers;
		public ObservableCollection<CustomerQuery> Customers { get { return this._customers; } set { this._customers = value; OnPropertyChanged("Customers"); } }
		private string _pinYiMa;
		public string pinYiMa { get { return this._pinYiMa; } set { this._pinYiMa = value; OnPropertyChanged("pinYiMa"); } }
		public override void InitializeAsync(object navigationData)
		{
			Customers = null;
			pinYiMa = "";
		}
		async Task RefreshCustomerAsync(object obj = null)
		{
			Customers = new ObservableCollection<CustomerQuery>();
			// Page 0 of length 0 is the whole list; stopped customers stay out, the default one is in.
			var result = Biz_所有业务.doc_顾客.Query_顾客查询(pinYiMa, 0, 0, false, "", true, 0, "", 0, 0);
			if (!string.IsNullOrEmpty(result.ErrorMessage))
			{ Toast(result.ErrorMessage); return; }
			if (result.Result_Data == null || result.Result_Data.Count <= 0)
				return;
			Customers = new ObservableCollection<CustomerQuery>(result.Result_Data);
		}
		async Task SelectedCustomerAsync(object obj)
		{
			CustomerQuery item = (CustomerQuery)obj;
			this.SetReturnValue(item);
			await Frame.Service_界面跳转.CloseDialog();
		}
	}
}
