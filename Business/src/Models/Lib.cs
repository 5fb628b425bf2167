/*
 * Bindable warehouse record. Each set raises a change notice.
 */
using Xamarin.Forms;

namespace Business
{
    /// <summary>
    /// 仓库
    /// </summary>
    public class Lib : BindableObject
    {
        private int _仓库ID;
        public int 仓库ID { get { return _仓库ID; } set { _仓库ID = value; OnPropertyChanged(nameof(仓库ID)); } }

        private string _仓库名称;
        public string 仓库名称 { get { return _仓库名称; } set { _仓库名称 = value; OnPropertyChanged(nameof(仓库名称)); } }

        private string _备注;
        public string 备注 { get { return _备注; } set { _备注 = value; OnPropertyChanged(nameof(备注)); } }

        /// <summary>
        /// 已停用 is an int flag. Lib_State's values 0, 1 and 2 for All, Valid and Disable are a
        /// separate set of values from this flag.
        /// </summary>
        private int _已停用;
        public int 已停用 { get { return _已停用; } set { _已停用 = value; OnPropertyChanged(nameof(已停用)); } }
    }
}
