/*
 * Bindable income or expense item that raises a change notice on every set.
 */
using Xamarin.Forms;

namespace Business
{
    /// <summary>
    /// 经营分类：收入或支出的项目（记收入、记支出时选择）；是否统计为费用是 1/0 标志（boolTo12Converter）
    /// </summary>
    public class JingYingFenLei : BindableObject
    {
        private int _经营分类ID;
        public int 经营分类ID { get { return _经营分类ID; } set { _经营分类ID = value; OnPropertyChanged(nameof(经营分类ID)); } }

        private string _名称;
        public string 名称 { get { return _名称; } set { _名称 = value; OnPropertyChanged(nameof(名称)); } }

        private string _备注;
        public string 备注 { get { return _备注; } set { _备注 = value; OnPropertyChanged(nameof(备注)); } }

        /// <summary>
        /// 收入或支出 is a string here, while JingYingFenLeiType carries the same choice as the int
        /// values 1 and 2.
        /// </summary>
        private string _收入或支出;
        public string 收入或支出 { get { return _收入或支出; } set { _收入或支出 = value; OnPropertyChanged(nameof(收入或支出)); } }

        private int _是否统计为费用;
        public int 是否统计为费用 { get { return _是否统计为费用; } set { _是否统计为费用 = value; OnPropertyChanged(nameof(是否统计为费用)); } }
    }
}
