/*
 * Shows, for one warehouse of one stocktake slip, the items whose counted and stock quantities
 * differ, with their totals, and approves the count. InitializeAsync casts navigationData to
 * InitParameter, queries the differing details, and sums the three quantities. ShenHe_Command
 * checks the approval right and asks for confirmation. After a successful approval it closes this
 * window and then the window beneath it. Closing this page always sends "CancelDianDetailEditor",
 * whether or not an approval happened.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Business;
using Frame;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// 有差异的商品（PanDianShenHeView）：一个仓库盘点后数量不同的商品，修正库存（审核盘点单）。
    /// 不修正就返回时发 "CancelDianDetailEditor"，盘点页可以接着盘；修正后盘点页也关上。
    /// </summary>
    public class PanDianShenHeViewModel : ViewModelBase
    {
        /// <summary>
        /// The caller fills this in. 仓库名称 is used only for display and in the confirmation text;
        /// the two ids select the slip and warehouse.
        /// </summary>
        public class InitParameter
        {
            public int 盘点单ID { get; set; }
            public int 仓库ID { get; set; }
            public string 仓库名称 { get; set; }
        }

        InitParameter parameter;

        ObservableCollection<QueryPanDianDetail> _PanDianDeails;
        public ObservableCollection<QueryPanDianDetail> PanDianDeails
        {
            get { return _PanDianDeails; }
            set { _PanDianDeails = value; OnPropertyChanged("PanDianDeails"); }
        }

        string _仓库名称;
        public string 仓库名称
        {
            get { return _仓库名称; }
            set { _仓库名称 = value; OnPropertyChanged("仓库名称"); }
        }

        decimal _dec库存数量;
        public decimal dec库存数量
        {
            get { return _dec库存数量; }
            set { _dec库存数量 = value; OnPropertyChanged("dec库存数量"); }
        }

        decimal _dec盘点数量;
        public decimal dec盘点数量
        {
            get { return _dec盘点数量; }
            set { _dec盘点数量 = value; OnPropertyChanged("dec盘点数量"); }
        }

        decimal _dec差异数量;
        public decimal dec差异数量
        {
            get { return _dec差异数量; }
            set { _dec差异数量 = value; OnPropertyChanged("dec差异数量"); }
        }

        /// <summary>
        /// 修正库存：盘过的商品的库存改成盘点数量。
        /// </summary>
        public ICommand ShenHe_Command => new Command(async () =>
        {
            if (!Biz_所有业务.sys_操作员.isHaveRight_业务_单据审核权())
            {
                Toast("没有单据审核权，不能审核");
                return;
            }
            if (!await ShowConfirmAsync("确定修正" + 仓库名称 + "的库存吗?", "提示", "确定", "取消"))
            {
                return;
            }
            var r = Biz_所有业务.nowLib_盘点.ShenHe_盘点单(parameter.盘点单ID, parameter.仓库ID);
            if (!string.IsNullOrEmpty(r.ErrorMessage))
            {
                Toast(r.ErrorMessage);
                return;
            }
            // A call can return no error message and still report false. That case is treated as a
            // failure, and the window stays open.
            if (!r.Result_Data)
            {
                Toast("审核失败");
                return;
            }
            Toast("修正库存成功");
            // The order matters. Once this window is closed, ModalStack.Last() is the page beneath
            // it, whose closing command then runs. Running that before CloseWindows would target
            // this page instead.
            await Service_界面跳转.CloseWindows();
            //盘点页也经它自己的关闭（不再保存，刷新盘点单列表）关上，回到库存盘点
            ((ViewModelBase)Application.Current.MainPage.Navigation.ModalStack.Last().BindingContext).ClosingWindows_Command.Execute(null);
        });

        public override void InitializeAsync(object navigationData)
        {
            // Any navigationData other than an InitParameter makes this cast throw.
            parameter = (InitParameter)navigationData;
            仓库名称 = parameter.仓库名称;
            var r = Biz_所有业务.nowLib_盘点.Query_盘点明细(parameter.盘点单ID, parameter.仓库ID, true);
            if (!string.IsNullOrEmpty(r.ErrorMessage))
            {
                Toast(r.ErrorMessage);
                return;
            }
            PanDianDeails = new ObservableCollection<QueryPanDianDetail>(r.Result_Data ?? new QueryPanDianDetail[0]);
            dec库存数量 = PanDianDeails.Sum(o => o.库存数量);
            // A null 盘点数量 (not counted) adds 0. For example, rows with 库存 10 and 5 and 盘点 8 and
            // null give 库存 15 and 盘点 8.
            dec盘点数量 = PanDianDeails.Sum(o => o.盘点数量 ?? 0);
            dec差异数量 = PanDianDeails.Sum(o => o.差异数量);
        }

        public override bool OnEvent_关闭页()
        {
            // This message is also sent after a successful approval, because CloseWindows comes
            // through here too.
            MessagingCenter.Send(this, "CancelDianDetailEditor");
            return base.OnEvent_关闭页();
        }
    }
}
