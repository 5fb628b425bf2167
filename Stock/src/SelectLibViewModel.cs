/*
 * Lists Lib records for a selection dialog and reports the one chosen. InitializeAsync and
 * RefreshLib_Command both rebuild Libs from doc_仓库.Query_仓库, filtered by Lib_State.Valid and the
 * pinYiMa text. SelectedLib_Command closes the dialog, then sends the item on MessagingCenter
 * under "SelectLib" to any subscriber.
 */
using Business;
using Frame;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
//===========================================
using static Business.Biz_所有业务;

namespace Stock
{
    public class SelectLibViewModel : ViewModelBase
    {
        private ObservableCollection<Lib> _Libs;

        /// <summary>
        /// Each read of this property builds a new Command instance.
        /// </summary>
        public ICommand RefreshLib_Command => new Command<object>(async info => { await RefreshLibAsync(info); });
        public ICommand SelectedLib_Command => new Command<object>(async info => { await SelectedLibAsync(info); });


        public ObservableCollection<Lib> Libs { get => _Libs; set { _Libs = value; OnPropertyChanged("Libs"); } }

        private string _pinYiMa;
        public string pinYiMa { get => _pinYiMa; set { _pinYiMa = value; OnPropertyChanged("pinYiMa"); } }

        public override void InitializeAsync(object navigationData)
        {
            RefreshLibAsync();
        }

        private async Task RefreshLibAsync(object obj = null)
        {
            // Libs is replaced before the query runs, so the list is left empty when the query
            // returns an error.
            Libs = new ObservableCollection<Lib>();
            // A null filter becomes an empty string before it is passed to the query.
            if (pinYiMa == null)
            {
                pinYiMa = "";
            }
            var result = doc_仓库.Query_仓库(Lib_State.Valid, pinYiMa);
            if (!string.IsNullOrEmpty(result.ErrorMessage)) { Toast(result.ErrorMessage); return; }
            var dataList = result.Result_Data;
            if (dataList != null)
            {
                Libs.AddRange(dataList);
            }
        }

        private async Task SelectedLibAsync(object obj)
        {
            // The cast throws unless the command parameter is a Lib.
            var item = (Lib)obj;
            await Service_界面跳转.CloseDialog();
            // The message goes out only after CloseDialog has completed.
            MessagingCenter.Send<SelectLibViewModel, Lib>(this, "SelectLib", item);
        }
    }
}
