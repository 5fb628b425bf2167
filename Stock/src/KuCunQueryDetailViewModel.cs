using System.Collections.ObjectModel;
using Business;
using Frame;

namespace Stock
{
    /// <summary>
    /// 库存详情: one goods item's stock records (warehouse, supplier, batch), opened from a row of
    /// 库存查询. Cost columns need 进价利润查看权; without 全仓库查询权 in chain mode only the
    /// terminal's warehouse is shown, as on the stock query.
    /// </summary>
    public class KuCunQueryDetailViewModel : ListViewModelBase
    {
        public class QueryParameter
        {
            public int 商品ID { get; set; }
        }

        public static string SelectedColumnNames { get; set; } = "";

        private ObservableCollection<NowLib_Query> _NowLibDetails;
        public ObservableCollection<NowLib_Query> NowLibDetails
        {
            get { return _NowLibDetails; }
            set { _NowLibDetails = value; OnPropertyChanged("NowLibDetails"); }
        }

        public override void InitializeAsync(object navigationData)
        {
            base.InitializeAsync(navigationData);
            SelectedColumnNames = Biz_所有业务.sys_操作员.isHaveRight_业务_进价利润查看权() ? "数量,进价,金额,批号,供应商" : "数量,批号,供应商";
            BaseSelectedColumnNames = SelectedColumnNames;
            SetListViewRowHeight();
            int 仓库ID = !Biz_所有业务.sys_操作员.isHaveRight_业务_全仓库查询权() ? global_Set.Instance.ChainModeLibID : 0;
            var result = Biz_所有业务.nowLib_查询.Choose_库存_有库存数量(仓库ID, ((QueryParameter)navigationData).商品ID);
            if (!string.IsNullOrEmpty(result.ErrorMessage))
            {
                Toast(result.ErrorMessage);
                return;
            }
            NowLibDetails = new ObservableCollection<NowLib_Query>(result.Result_Data);
        }
    }
}
