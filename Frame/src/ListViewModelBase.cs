using System;
using System.Linq;

namespace Frame
{
    /// <summary>
    /// 列表页的视图模型：可自定义显示的列（逗号分隔的列名），行高随选中的列数变化。
    /// </summary>
    public abstract class ListViewModelBase : ViewModelBase
    {
        /// <summary>
        /// 全部列名
        /// </summary>
        public string BaseAllColumnNames { get; set; }
        /// <summary>
        /// 选中的列名
        /// </summary>
        public string BaseSelectedColumnNames { get; set; }

        private double _rowHeight;
        public double rowHeight
        {
            get { return _rowHeight; }
            set { _rowHeight = value; OnPropertyChanged("rowHeight"); }
        }

        /// <summary>
        /// DgvColumnSetBehavior shows two columns a line, each 30 high; a row adds 50 for its
        /// padding, title line and margin. Blank names from ",," are not counted.
        /// </summary>
        public override void SetListViewRowHeight()
        {
            int count = (BaseSelectedColumnNames ?? "").Split(',').Count(name => name.Trim() != "");
            rowHeight = Math.Ceiling(count / 2.0) * 30 + 50;
        }
    }
}
