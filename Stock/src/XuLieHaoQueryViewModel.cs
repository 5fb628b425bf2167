/*
 * Backs a lookup screen. The refresh command passes the current 序列号 to Query_序列号流通 and publishes
 * the returned records as SerialLiuTongs. Both setters raise change notifications so bound views
 * update.
 */
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;
using System.Collections.ObjectModel;
using Business;
using Acr.UserDialogs;
using Frame;

namespace Stock
{
    public class XuLieHaoQueryViewModel : ViewModelBase
    {
       
        /// <summary>
        /// Each read of this property builds a new Command. The handler contains no await, so the
        /// query runs synchronously on the invoking thread.
        /// </summary>
        public ICommand RefreshData_Command
        {
            get
            {
                return new Command(
                    async (obj) =>
                    {
                        var bizOut =Biz_所有业务.libOut_查询.Query_序列号流通(序列号);
                        // A non-empty ErrorMessage shows a toast and returns, leaving the previous
                        // SerialLiuTongs in place.
                        if (!string.IsNullOrEmpty(bizOut.ErrorMessage))
                        {
                            Toast(bizOut.ErrorMessage);
                            return;
                        }
                        // An empty collection is assigned first, so bindings are told about the
                        // swap, and AddRange then fills it.
                        SerialLiuTongs = new ObservableCollection<SerialLiuTong>();
                        SerialLiuTongs.AddRange(bizOut.Result_Data);
                    });
            }
        }
        #region  属性

        private ObservableCollection<SerialLiuTong> _SerialLiuTongs ;
        public ObservableCollection<SerialLiuTong> SerialLiuTongs
        {
            get { return _SerialLiuTongs; }
            set
            {
                _SerialLiuTongs = value;
                OnPropertyChanged("SerialLiuTongs");
            }
        }

        private string _序列号 ;
        /// <summary>
        /// RefreshData_Command reads this value when it executes, not when the command is created.
        /// </summary>
        public string 序列号
        {
            get
            {
                return _序列号;
            }

            set
            {
                _序列号 = value;
                OnPropertyChanged("序列号");
            }
        }
        #endregion
    }
}
