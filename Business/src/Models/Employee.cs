/*
 * Bindable employee record. Every property stores to a backing field and raises a change notice on
 * each set, so edits show at once in bound views.
 */
using System;
using Xamarin.Forms;

namespace Business
{
    /// <summary>
    /// 员工；三种管理权是 1/2 标志（boolTo12Converter）
    /// </summary>
    public class Employee : BindableObject
    {
        private int _员工ID;
        public int 员工ID { get { return _员工ID; } set { _员工ID = value; OnPropertyChanged(nameof(员工ID)); } }

        private string _姓名;
        public string 姓名 { get { return _姓名; } set { _姓名 = value; OnPropertyChanged(nameof(姓名)); } }

        private string _性别;
        public string 性别 { get { return _性别; } set { _性别 = value; OnPropertyChanged(nameof(性别)); } }

        private string _职务;
        public string 职务 { get { return _职务; } set { _职务 = value; OnPropertyChanged(nameof(职务)); } }

        private DateTime _出生日期;
        /// <summary>
        /// Left unset, 出生日期 is DateTime.MinValue.
        /// </summary>
        public DateTime 出生日期 { get { return _出生日期; } set { _出生日期 = value; OnPropertyChanged(nameof(出生日期)); } }

        private string _身份证号;
        public string 身份证号 { get { return _身份证号; } set { _身份证号 = value; OnPropertyChanged(nameof(身份证号)); } }

        /// <summary>
        /// 提成比例 is decimal, and this class stores it as given without limiting its range.
        /// </summary>
        private decimal _提成比例;
        public decimal 提成比例 { get { return _提成比例; } set { _提成比例 = value; OnPropertyChanged(nameof(提成比例)); } }

        private string _联系电话;
        public string 联系电话 { get { return _联系电话; } set { _联系电话 = value; OnPropertyChanged(nameof(联系电话)); } }

        private string _住址;
        public string 住址 { get { return _住址; } set { _住址 = value; OnPropertyChanged(nameof(住址)); } }

        private string _备注;
        public string 备注 { get { return _备注; } set { _备注 = value; OnPropertyChanged(nameof(备注)); } }

        /// <summary>
        /// The three rights are int, not bool. Any int value is stored unchanged, including values
        /// other than the two flag values.
        /// </summary>
        private int _采购管理权;
        public int 采购管理权 { get { return _采购管理权; } set { _采购管理权 = value; OnPropertyChanged(nameof(采购管理权)); } }

        private int _销售管理权;
        public int 销售管理权 { get { return _销售管理权; } set { _销售管理权 = value; OnPropertyChanged(nameof(销售管理权)); } }

        private int _库存管理权;
        public int 库存管理权 { get { return _库存管理权; } set { _库存管理权 = value; OnPropertyChanged(nameof(库存管理权)); } }
    }
}
