/*
 * Shows a dialog where the user sets two yes/no options, 是否区分供应商 and 是否区分批号, bound to the view
 * model. Confirming copies both flags into a Result, closes the dialog, then broadcasts the Result
 * through MessagingCenter under "CreatePanDianType" for any subscriber.
 */
using Frame;
using System;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using static Stock.ChoosePanDianCreateTypeModel;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChoosePanDianCreateType : ContentView
    {
        public ChoosePanDianCreateType()
        {
            InitializeComponent();
        }
    }

    

    public class ChoosePanDianCreateTypeModel : ViewModelBase
    {
        public class Result {
            public bool 是否区分供应商 { get; set; }
            public bool 是否区分批号 { get; set; }
        
        }
        public ICommand Confirm_Command
        {
            get
            {
                // Every read of this property builds a new Command, and the string parameter msg
                // is ignored.
                return new Command<string>(async (msg) =>
                {
                    // Result captures the flag values as they are at confirm time.
                    Result result = new Result();
                    result.是否区分供应商 = 是否区分供应商;
                    result.是否区分批号 = 是否区分批号;
                    // The dialog is awaited closed before the message is sent, so subscribers
                    // receive it afterwards.
                    await Service_界面跳转.CloseDialog();
                    MessagingCenter.Send(this, "CreatePanDianType", result);
                  
                });
            }
        }
        private bool _是否区分供应商;
        public bool 是否区分供应商
        {
            get { return _是否区分供应商; }
            // Raising the change notification updates any control bound to this flag.
            set { _是否区分供应商 = value; OnPropertyChanged("是否区分供应商"); }
        }
        private bool _是否区分批号;
        public bool 是否区分批号
        {
            get { return _是否区分批号; }
            set { _是否区分批号 = value; OnPropertyChanged("是否区分批号"); }
        }
        public override void InitializeAsync(object obj)
        {
            try
            {
            }
            finally
            {
                // No loading is done here; initialization only clears IsBusy.
                IsBusy = false;
            }
        }
    }
}
