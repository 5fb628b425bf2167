/*
 * A titled and named observable collection of ListViewItem entries forming one group; a static
 * property holds a collection of groups shared by all instances.
 */
using System.Collections.ObjectModel;

namespace Business
{
    public class ListViewGroup : ObservableCollection<ListViewItem>
    {
        /// <summary>
        /// 组名
        /// </summary>
        public string GroupTitle { get; set; }
        /// <summary>
        /// 分组名 
        /// </summary>
        public string GroupName { get; set; }

        /// <summary>
        /// 最终的数据
        /// </summary>
        public static ObservableCollection<ListViewGroup> ListViewItem { get; set; }
    }
}
