using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Business;
using Frame;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// 选择库存记录：a goods item has several stock records (warehouse, supplier, batch, expiry);
    /// the user picks the one the line takes from, and the line editor of the business that asked
    /// opens on it.
    /// </summary>
    public class ChooseNowLibViewModel : ViewModelBase
    {
        public enum ChooseNowLibType
        {
            采购退货,
            销售出库,
            销售退货,
            报损,
            报溢,
        }

        public class InitParameter
        {
            /// <summary>The stock records to choose from (a nowLib_查询.Choose_库存_* result).</summary>
            public IList<NowLib_Query> chooseNowLibs { get; set; }
            public ChooseNowLibType chooseNowLibType { get; set; }
            /// <summary>The line being made: a stock-in line (采购退货, 报损, 报溢) ...</summary>
            public Query_ZhangIn zhangIn { get; set; }
            /// <summary>... or a sales line (销售出库, 销售退货).</summary>
            public ZhangOutQuery zhang { get; set; }
            public SupplierQuery 供应商 { get; set; }
            public int 顾客ID { get; set; }
        }

        public ICommand SelectedNowLib_Command => new Command<object>(async (obj) => await SelectedNowLibAsync(obj));

        private InitParameter _initparameter;
        private IList<NowLib_Query> _chooseNowLibs;
        private object _goods;

        public IList<NowLib_Query> chooseNowLibs { get { return _chooseNowLibs; } set { _chooseNowLibs = value; OnPropertyChanged("chooseNowLibs"); } }
        /// <summary>The line being made; the dialog shows its 品名.</summary>
        public object goods { get { return _goods; } set { _goods = value; OnPropertyChanged("goods"); } }

        public override void InitializeAsync(object navigationData)
        {
            _initparameter = navigationData as InitParameter;
            if (_initparameter == null)
            {
                return;
            }
            chooseNowLibs = _initparameter.chooseNowLibs;
            goods = (object)_initparameter.zhangIn ?? _initparameter.zhang;
        }

        private async Task SelectedNowLibAsync(object obj)
        {
            // The list re-raises its selection with null after clearing it.
            NowLib_Query nowLib = obj as NowLib_Query;
            if (nowLib == null || _initparameter == null)
            {
                return;
            }
            await Service_界面跳转.CloseDialog();
            switch (_initparameter.chooseNowLibType)
            {
                case ChooseNowLibType.采购退货:
                    EditZhangInTuiHuoViewModel.AddZhangInInitParameter para = new EditZhangInTuiHuoViewModel.AddZhangInInitParameter();
                    para.zhangIn = _initparameter.zhangIn;
                    para.nowLib = nowLib;
                    para.supplier = _initparameter.供应商;
                    Service_界面跳转.ShowDialog(TitleView, typeof(EditZhangInTuiHuoViewModel), para, "", true);
                    break;
                case ChooseNowLibType.报损:
                    var loss = new EditZhangLossViewModel.AddZhangLossInitParameter { zhangIn = _initparameter.zhangIn, nowLib = nowLib };
                    Service_界面跳转.ShowDialog(TitleView, typeof(EditZhangLossViewModel), loss, "", true);
                    break;
                case ChooseNowLibType.报溢:
                    var overflow = new EditZhangSpilloverViewModel.AddZhangSpilloverInitParameter { zhangIn = _initparameter.zhangIn, nowLib = nowLib };
                    Service_界面跳转.ShowDialog(TitleView, typeof(EditZhangSpilloverViewModel), overflow, "", true);
                    break;
                case ChooseNowLibType.销售出库:
                    Service_界面跳转.ShowDialog(TitleView, typeof(EditZhangOutViewModel), new EditZhangOutViewModel.AddInitParameter { zhang = _initparameter.zhang, nowLib = nowLib, 顾客ID = _initparameter.顾客ID }, "", true);
                    break;
                case ChooseNowLibType.销售退货:
                    Service_界面跳转.ShowDialog(TitleView, typeof(EditZhangOutTuiHuoViewModel), new EditZhangOutTuiHuoViewModel.AddInitParameter { zhang = _initparameter.zhang, nowLib = nowLib, 顾客ID = _initparameter.顾客ID }, "", true);
                    break;
            }
        }
    }
}
