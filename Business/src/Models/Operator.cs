/*
 * An operator record whose setters raise change notifications, an ID holder for one granted right,
 * and the empty OperatorPass type. OperatorRight uses an auto-property, so changing ServiceRightID
 * raises no notification, unlike Operator's setters.
 */
using Xamarin.Forms;

namespace Business
{
    /// <summary>
    /// 操作员
    /// </summary>
    public class Operator : BindableObject
    {
        private int _操作员ID;
        public int 操作员ID { get { return _操作员ID; } set { _操作员ID = value; OnPropertyChanged(nameof(操作员ID)); } }

        private string _姓名;
        public string 姓名 { get { return _姓名; } set { _姓名 = value; OnPropertyChanged(nameof(姓名)); } }

        private string _性别;
        public string 性别 { get { return _性别; } set { _性别 = value; OnPropertyChanged(nameof(性别)); } }

        private string _备注;
        public string 备注 { get { return _备注; } set { _备注 = value; OnPropertyChanged(nameof(备注)); } }

        private string _头像图片;
        public string 头像图片 { get { return _头像图片; } set { _头像图片 = value; OnPropertyChanged(nameof(头像图片)); } }

        /// <summary>
        /// 是否停用 is a string, not a bool, so callers compare its text instead of testing it as a
        /// flag.
        /// </summary>
        private string _是否停用;
        public string 是否停用 { get { return _是否停用; } set { _是否停用 = value; OnPropertyChanged(nameof(是否停用)); } }
    }

    /// <summary>
    /// 当前操作员拥有的一项权限（对应 MenuButtonRight.ServiceRightID）
    /// </summary>
    public class OperatorRight
    {
        public int ServiceRightID { get; set; }
    }

    /// <summary>
    /// 记住的操作员密码（存在全局设置里）
    /// </summary>
    public class OperatorPass { }
}
