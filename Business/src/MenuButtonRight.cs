/*
 * Bindable description of a menu button: its ID, its right type, title, image source, view-model
 * name, two button-type enums, a menu-or-business kind and a shown-on-main flag. Each setter
 * stores the value and then raises OnPropertyChanged with the property's own name, so bound views
 * refresh.
 */
using Xamarin.Forms;

namespace Business
{
    public class MenuButtonRight : BindableObject
    {
        #region 绑定值
        /// <summary>
        /// base 的属性, 这个是作用与 按钮的Id属性
        /// </summary>
        private int _MenubuttonRightID;

        /// <summary>
        /// 权限类型（扩展属性）
        /// </summary>
        private int _ServiceRightID;

        private string _Title;

        private string _ImageSource;

        /// <summary>
        /// The view model is held as a string, not as an object.
        /// </summary>
        private string _ViewModel;

        private MenuButtonType2 _ButtonType2;

        private MenuButtonType _ButtonType;

        private MenuButton_菜单或业务 _MenuButton_菜单或业务;

        private bool _IsShowMain;

        /// <summary>
        /// base 的属性, 这个是作用与 按钮的Id属性
        /// </summary>
        public int MenubuttonRightID
        {
            get { return _MenubuttonRightID; }
            set
            {
                _MenubuttonRightID = value;
                // The notification string must equal the property name exactly, or bindings will
                // not see the change. No equality check is made, so assigning the same value again
                // still raises a notification.
                OnPropertyChanged("MenubuttonRightID");
            }
        }

        /// <summary>
        /// 权限类型（扩展属性）
        /// </summary>
        public int ServiceRightID
        {
            get { return _ServiceRightID; }
            set
            {
                _ServiceRightID = value;
                OnPropertyChanged("ServiceRightID");
            }
        }

        public string Title
        {
            get { return _Title; }
            set
            {
                _Title = value;
                OnPropertyChanged("Title");
            }
        }

        public string ImageSource
        {
            get { return _ImageSource; }
            set
            {
                _ImageSource = value;
                OnPropertyChanged("ImageSource");
            }
        }

        public string ViewModel
        {
            get { return _ViewModel; }
            set
            {
                _ViewModel = value;
                OnPropertyChanged("ViewModel");
            }
        }

        public MenuButtonType2 ButtonType2
        {
            get { return _ButtonType2; }
            set
            {
                _ButtonType2 = value;
                OnPropertyChanged("ButtonType2");
            }
        }

        public MenuButtonType ButtonType
        {
            get { return _ButtonType; }
            set
            {
                _ButtonType = value;
                OnPropertyChanged("ButtonType");
            }
        }

        public MenuButton_菜单或业务 MenuButton_菜单或业务
        {
            get { return _MenuButton_菜单或业务; }
            set
            {
                _MenuButton_菜单或业务 = value;
                OnPropertyChanged("MenuButton_菜单或业务");
            }
        }

        /// <summary>
        /// Defaults to false until set.
        /// </summary>
        public bool IsShowMain
        {
            get { return _IsShowMain; }
            set
            {
                _IsShowMain = value;
                OnPropertyChanged("IsShowMain");
            }
        }
        #endregion
    }
}
