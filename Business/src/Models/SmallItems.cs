/*
 * Bindable item for a small named list entry, whose 类型 string groups entries of the same kind;
 * setters notify on every assignment.
 */
using Xamarin.Forms;

namespace Business
{
    /// <summary>
    /// 小资料（商品单位、商品品牌、所属区域）；类型是 SmallItemsType 的名字
    /// </summary>
    public class SmallItems : BindableObject
    {
        /// <summary>
        /// The parameterless constructor leaves every property at its default (strings null, 序号 0)
        /// and is needed for creation without arguments.
        /// </summary>
        public SmallItems()
        {
        }

        /// <summary>
        /// Only 名称 and 类型 are set here; Guid stays null and 序号 stays 0 until assigned.
        /// </summary>
        public SmallItems(string 名称, string 类型)
        {
            // Assigns through the properties, so PropertyChanged is raised, though nothing can be
            // subscribed yet.
            this.名称 = 名称;
            this.类型 = 类型;
        }

        private string _Guid;
        public string Guid { get { return _Guid; } set { _Guid = value; OnPropertyChanged(nameof(Guid)); } }

        private string _名称;
        public string 名称 { get { return _名称; } set { _名称 = value; OnPropertyChanged(nameof(名称)); } }

        private int _序号;
        public int 序号 { get { return _序号; } set { _序号 = value; OnPropertyChanged(nameof(序号)); } }

        private string _类型;
        public string 类型 { get { return _类型; } set { _类型 = value; OnPropertyChanged(nameof(类型)); } }
    }
}
