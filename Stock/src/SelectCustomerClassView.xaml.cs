/*
 * Shows a list of customer tree entries in a dialog and hands the chosen one back to the rest of
 * the app. The refresh command queries entries filtered by pinYiMa and loads them into
 * CustomerClasses, or shows a toast on error or an empty result. Tapping a row forwards it to the
 * selection command, which broadcasts it through MessagingCenter and then closes the dialog.
 */
using Business;
using Frame;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SelectCustomerClassView : ContentView
	{
		public SelectCustomerClassView ()
		{
			InitializeComponent ();
		}

        void lv_CustomerClass_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Setting SelectedItem to null below raises ItemSelected again with a null item, and
            // this return stops that second pass.
            if (e.SelectedItem == null)
            {
                return;
            }

            CustomerTree treeView = (CustomerTree)this.lv_CustomerClass.SelectedItem;
            // The BindingContext must be a SelectCustomerClassViewModel, or this cast throws.
            SelectCustomerClassViewModel vm = (SelectCustomerClassViewModel)this.BindingContext;
            vm.SelectedCustomerClass_Command.Execute(treeView);
            // Clearing the selection lets the same row be tapped again.
            this.lv_CustomerClass.SelectedItem = null;
        }
	}

    public class SelectCustomerClassViewModel : ViewModelBase
    {
        #region cmd
        public ICommand RefreshCustomerClass_Command
        {
            get
            {
                // Each read of this property builds a new Command, and the lambda awaits nothing,
                // so the query finishes before Execute returns.
                return new Command<object>(async obj =>
                {
                    BizResult<IList<CustomerTree>> bz = Biz_所有业务.doc_顾客.Query_CustomerTree(this.pinYiMa);
                    if (!string.IsNullOrEmpty(bz.ErrorMessage))
                    {
                        this.Toast(bz.ErrorMessage);
                        return;
                    }
                    // A null or empty result leaves the current list unchanged.
                    if (bz.Result_Data == null || bz.Result_Data.Count < 1)
                    {
                        this.Toast("未能搜索到该商品分类。");
                        return;
                    }

                    // The collection is created once and then refilled in place, so the bound list
                    // keeps the same instance.
                    if (this.CustomerClasses == null)
                    {
                        this.CustomerClasses = new ObservableCollection<CustomerTree>();
                    }
                    this.CustomerClasses.Clear();
                    ToolHepler.AddRange(this.CustomerClasses, bz.Result_Data);
                });
            }
        }


        public ICommand SelectedCustomerClass_Command
        {
            get
            {
                return new Command<object>(async obj =>
                {
                    CustomerTree treeView = (CustomerTree)obj;
                    // Subscribers listening for this view model type and "SelectCustomerClass"
                    // receive the tree before the dialog closes.
                    MessagingCenter.Send(this, "SelectCustomerClass", treeView);
                    await Service_界面跳转.CloseDialog();
                });
            }
        }
        #endregion
        private ObservableCollection<CustomerTree> _CustomerClasses;
        public ObservableCollection<CustomerTree> CustomerClasses
        {
            get { return this._CustomerClasses; }
            set
            {
                this._CustomerClasses = value;
                this.OnPropertyChanged("CustomerClasses");
            }
        }

        /// <summary>
        /// This is the filter passed to the query, and changing it does not refresh the list.
        /// </summary>
        private string _pinYiMa;
        public string pinYiMa
        {
            get { return this._pinYiMa; }
            set
            {
                this._pinYiMa = value;
                this.OnPropertyChanged("pinYiMa");
            }
        }

    }
}
