/*
 * Shows the warehouses (Lib items) returned for the 盘点单ID passed in, and reports the one picked.
 * InitializeAsync stores that id, loads Libs from Query_盘点单未盘仓库, and closes the dialog if the
 * query returns an error message. When a Lib is chosen, QueryLibDetail_Command closes the dialog
 * and broadcasts a Result with the stored 盘点单ID and that Lib's 仓库ID through MessagingCenter.
 */
using Business;
using Xamarin.Forms;
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Frame;
using static Frame.ViewModelBase;

namespace Stock
{
    public class ChoosePanDianLibViewModel : ViewModelBase
    {
 
        #region 属性
        int _盘点单ID;
        ObservableCollection<Lib> _Libs;


        #endregion

        #region 命令




        public ICommand QueryLibDetail_Command
        {
            get
            {
                // A new Command is built on every get, and any non-null obj must be a Lib or the
                // cast below throws.
                return new Command<object>(async (obj) =>
                {
                    if (obj == null)
                    {
                        return;
                    }
                    var modelquery = (Lib)obj;
                    Result result = new Result();
                    result.盘点单ID = 盘点单ID;
                    result.仓库ID = modelquery.仓库ID;
                    // The dialog is closed before the message is sent, and subscribers must
                    // register for sender type ChoosePanDianLibViewModel, message
                    // "ChoosePanDianLib" and argument Result to receive it.
                    await Service_界面跳转.CloseDialog();
                    MessagingCenter.Send(this, "ChoosePanDianLib", result);

                });
            }
        }
        #endregion
        /// <summary>
        /// Payload of the "ChoosePanDianLib" message, pairing the 盘点单ID with the chosen 仓库ID.
        /// </summary>
        public class Result
        {
            public int 盘点单ID { get; set; }
            public int 仓库ID { get; set; }
        }
        #region 方法
        public int 盘点单ID { get => _盘点单ID; set
            {
                _盘点单ID = value;
                this.OnPropertyChanged(nameof(盘点单ID));
            }
        }
        public ObservableCollection<Lib> Libs { get => _Libs; set
            {
               _Libs = value;
                this.OnPropertyChanged(nameof(Libs));
            }
        }
        public override async void InitializeAsync(object obj)
        {
            try
            {
                if (obj==null)
                {
                    Toast("传入参数错误");
                    return;
                }
                 // obj must be a boxed int, and the setter raises PropertyChanged for bindings.
                 盘点单ID = (int)obj;
                var r = Biz_所有业务.doc_仓库.Query_盘点单未盘仓库(盘点单ID);
                // A non-empty ErrorMessage shows the message and closes the dialog without filling
                // Libs.
                if (!string.IsNullOrEmpty(r.ErrorMessage))
                {
                    Toast(r.ErrorMessage);
                    await Service_界面跳转.CloseDialog();
                    return;
                }
                Libs = new ObservableCollection<Lib>(r.Result_Data);

            }
            finally
            {
                // Runs on every exit, including both early returns, so the busy flag is cleared.
                IsBusy = false;
            }
        }
        #endregion
    }

}
