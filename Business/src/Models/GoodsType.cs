/*
 * Goods class models: a class row whose code grows by three digits per level, a query row that
 * adds a selection mark, and a parent with its child rows for grouped lists. All properties raise
 * change notices on each set.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace Business
{
    /// <summary>
    /// 商品分类：分类编号每级3位（上级 001，下级 001001）
    /// </summary>
    public class GoodsType : BindableObject
    {
        private int _分类ID;
        public int 分类ID { get { return _分类ID; } set { _分类ID = value; OnPropertyChanged(nameof(分类ID)); } }

        /// <summary>
        /// 上级ID names the parent directly, and the code also holds the parent as a prefix. For
        /// example, 001001 has parent 001 and depth 6 / 3 = 2.
        /// </summary>
        private int _上级ID;
        public int 上级ID { get { return _上级ID; } set { _上级ID = value; OnPropertyChanged(nameof(上级ID)); } }

        private string _分类编号;
        public string 分类编号 { get { return _分类编号; } set { _分类编号 = value; OnPropertyChanged(nameof(分类编号)); } }

        private string _名称;
        public string 名称 { get { return _名称; } set { _名称 = value; OnPropertyChanged(nameof(名称)); } }

        private int _序号;
        public int 序号 { get { return _序号; } set { _序号 = value; OnPropertyChanged(nameof(序号)); } }
    }

    /// <summary>
    /// 商品分类查询结果；IsCheck 是选择列表中的选中标记
    /// </summary>
    public class GoodsTypeQuery : GoodsType
    {
        public GoodsTypeQuery()
        {
        }

        /// <summary>
        /// Only 名称 and 分类编号 are set. 分类ID, 上级ID and 序号 stay 0, and IsCheck stays false.
        /// </summary>
        public GoodsTypeQuery(string 名称, string 分类编号)
        {
            this.名称 = 名称;
            this.分类编号 = 分类编号;
        }

        private bool _IsCheck;
        public bool IsCheck { get { return _IsCheck; } set { _IsCheck = value; OnPropertyChanged(nameof(IsCheck)); } }
    }

    /// <summary>
    /// 一个上级分类和它的下级分类
    /// </summary>
    public class GoodsType上级 : BindableObject
    {
        /// <summary>
        /// The parameterless form leaves both properties null.
        /// </summary>
        public GoodsType上级()
        {
        }

        public GoodsType上级(GoodsTypeQuery 父级分类, IEnumerable<GoodsTypeQuery> 子级分类)
        {
            this.父级分类 = 父级分类;
            // The children are copied into a new ObservableCollection, so later changes to the
            // passed sequence don't show here. A null sequence throws ArgumentNullException.
            this.子级分类 = new ObservableCollection<GoodsTypeQuery>(子级分类);
        }

        private GoodsTypeQuery _父级分类;
        public GoodsTypeQuery 父级分类 { get { return _父级分类; } set { _父级分类 = value; OnPropertyChanged(nameof(父级分类)); } }

        private ObservableCollection<GoodsTypeQuery> _子级分类;
        public ObservableCollection<GoodsTypeQuery> 子级分类 { get { return _子级分类; } set { _子级分类 = value; OnPropertyChanged(nameof(子级分类)); } }
    }
}
