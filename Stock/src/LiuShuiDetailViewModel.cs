/*
 * Shows one ZiJinLiuShui, passed as navigation data, in a dialog. Any other argument leaves
 * LiuShuiData null, and CloseWindow_Command only closes the dialog.
 */
using System.Windows.Input;
using Business;
using Frame;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// 流水详情弹窗（LiuShuiDetailView）：资金管理的流水列表中点到的一条流水。
    /// </summary>
    public class LiuShuiDetailViewModel : ViewModelBase
    {
        public ICommand CloseWindow_Command => new Command(async () => await Service_界面跳转.CloseDialog());

        private ZiJinLiuShui _LiuShuiData;
        public ZiJinLiuShui LiuShuiData
        {
            get { return _LiuShuiData; }
            set { _LiuShuiData = value; OnPropertyChanged("LiuShuiData"); }
        }

        public override void InitializeAsync(object navigationData)
        {
            LiuShuiData = navigationData as ZiJinLiuShui;
        }
    }
}
