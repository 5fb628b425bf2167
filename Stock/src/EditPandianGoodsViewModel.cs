/*
 * Dialog for the counted quantity of one stocktake item. InitializeAsync unpacks an
 * EditGoodsTypeData into the goods, the mode and a starting quantity, then sends "SelectAll盘点数量"
 * from this view model. AddGoods_Command puts the entered quantity on a clone of the goods, closes
 * the dialog and sends that clone under a key chosen by the mode.
 */
using System.Windows.Input;
using Business;
using Frame;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// 一个商品的盘点数量（EditPandianGoodsView）。新增：数量加到盘点单上这个商品已盘的数量（"ChoosePanDianDetail"）；
    /// 修改：数量就是这个商品的盘点数量（"EditPanDianDetail"）。发出的是商品的副本，带着输入的数量。
    /// </summary>
    public class EditPandianGoodsViewModel : ViewModelBase
    {
        public enum EditGoodsType
        {
            新增,
            修改,
        }

        public class EditGoodsTypeData
        {
            public QueryPanDianDetail GoodsData { get; set; }
            public EditGoodsType EditType { get; set; }

            public EditGoodsTypeData(QueryPanDianDetail goodsData, EditGoodsType editType)
            {
                GoodsData = goodsData;
                EditType = editType;
            }
        }

        EditGoodsType editType;

        QueryPanDianDetail _GoodsData;
        public QueryPanDianDetail GoodsData
        {
            get { return _GoodsData; }
            set { _GoodsData = value; OnPropertyChanged("GoodsData"); }
        }

        decimal _盘点数量;
        public decimal 盘点数量
        {
            get { return _盘点数量; }
            set { _盘点数量 = value; OnPropertyChanged("盘点数量"); }
        }

        string _新增或修改;
        public string 新增或修改
        {
            get { return _新增或修改; }
            set { _新增或修改 = value; OnPropertyChanged("新增或修改"); }
        }

        public ICommand AddGoods_Command => new Command(async () =>
        {
            // The quantity is set on the Clone() result, never on GoodsData itself.
            var goods = (QueryPanDianDetail)GoodsData.Clone();
            goods.盘点数量 = 盘点数量;
            await Service_界面跳转.CloseDialog();
            // Sent after the dialog has closed, with the clone as the message argument.
            MessagingCenter.Send(this, editType == EditGoodsType.新增 ? "ChoosePanDianDetail" : "EditPanDianDetail", goods);
        });

        public override void InitializeAsync(object navigationData)
        {
            // navigationData must be an EditGoodsTypeData; any other type makes this cast throw.
            var data = (EditGoodsTypeData)navigationData;
            GoodsData = data.GoodsData;
            editType = data.EditType;
            // Shows the enum member's name, "新增" or "修改".
            新增或修改 = editType.ToString();
            // 新增一次数一个（扫一下是一个）；修改从已盘的数量改起。
            盘点数量 = editType == EditGoodsType.新增 ? 1 : GoodsData.盘点数量 ?? 0;
            MessagingCenter.Send(this, "SelectAll盘点数量");
        }
    }
}
