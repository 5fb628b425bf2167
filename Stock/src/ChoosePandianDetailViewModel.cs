/*
 * Lists the detail rows handed in at initialisation and turns a chosen row into an edit dialog.
 * InitializeAsync copies the incoming list into PanDianDeails and then sends "testselectgoods",
 * while a null argument leaves the list unset. SelectedLibDetail_Command closes this dialog and
 * opens EditPandianGoodsViewModel in 新增 mode with the chosen QueryPanDianDetail.
 */
using Business;
using Xamarin.Forms;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Frame;
using static Frame.ToolHepler;

namespace Stock
{
    public class ChoosePanDianDetailViewModel : ViewModelBase
    {
        #region 属性

        ObservableCollection<QueryPanDianDetail> _PanDianDeails;

        #endregion

        #region 命令

        public ICommand SelectedLibDetail_Command
        {
            get
            {
                // Null selections are ignored, and any other obj must be a QueryPanDianDetail.
                return new Command<object>(async (obj) =>
                {
                    if (obj == null)
                    {
                        return;
                    }
                    var modelquery = (QueryPanDianDetail)obj;
                    // This dialog is closed first, then the edit dialog is shown over TitleView.
                    await Service_界面跳转.CloseDialog();
                    Service_界面跳转.ShowDialog(TitleView, typeof(EditPandianGoodsViewModel), new EditPandianGoodsViewModel.EditGoodsTypeData(modelquery, EditPandianGoodsViewModel.EditGoodsType.新增), "", false);

                });
            }
        }

        #endregion

        #region 方法
 
        #endregion
        public ObservableCollection<QueryPanDianDetail> PanDianDeails {
            get => _PanDianDeails;
            set
            {
                _PanDianDeails = value;
                this.OnPropertyChanged(nameof(PanDianDeails));
            }
        }
        public override void InitializeAsync(object obj)
        {
            try
            {
                if (obj==null)
                {
                    return;
                }
                {
                    PanDianDeails = new ObservableCollection<QueryPanDianDetail>();
                    // obj must implement IList<QueryPanDianDetail>, and a fresh collection is
                    // built each call, so earlier rows are replaced rather than appended.
                    PanDianDeails.AddRange((IList<QueryPanDianDetail>)obj);

                    // Sent only after the rows are loaded and without an argument, so listeners
                    // can rely on PanDianDeails being set.
                    MessagingCenter.Send(this, "testselectgoods");
                }
            }
                    
            
            finally
            {
                // Clears the busy flag on every path, including the null return.
                IsBusy = false;
            }
        }
    }

}
