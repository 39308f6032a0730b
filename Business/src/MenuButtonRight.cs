/*
 * Bindable menu-button model for Xamarin.Forms. Each setter stores the value in its backing field,
 * then raises OnPropertyChanged with the property's own name. Bound views therefore refresh after
 * every assignment, even when the value has not changed.
 */
using Xamarin.Forms;

namespace Business
{
    /// <summary>
    /// 菜单 按钮
    /// </summary>
    public class MenuButtonRight : BindableObject
    {
        int _MenubuttonRightID;
        public int MenubuttonRightID
        {
            get { return _MenubuttonRightID; }
            set
            {
                _MenubuttonRightID = value;
                // The string passed must match the property name exactly, or bindings to
                // MenubuttonRightID will not update.
                this.OnPropertyChanged("MenubuttonRightID");
            }
        }

        int _ServiceRightID;
        public int ServiceRightID
        {
            get { return _ServiceRightID; }
            set
            {
                _ServiceRightID = value;
                this.OnPropertyChanged("ServiceRightID");
            }
        }

        string _Title;
        /// <summary>
        /// 菜单或业务名称
        /// </summary>
        public string Title
        {
            set
            {
                _Title = value;
                OnPropertyChanged("Title");
            }
            get
            {
                return _Title;
            }
        }
        /// <summary>
        /// Held as a plain string, not a Xamarin ImageSource; turning it into an image is left to
        /// whatever binds it.
        /// </summary>
        string _ImageSource;
        public string ImageSource
        {
            set
            {
                _ImageSource = value;
                OnPropertyChanged("ImageSource");
            }
            get
            {
                return _ImageSource;
            }
        }

        /// <summary>
        /// Stored only as a string; this class never interprets or resolves it.
        /// </summary>
        string _ViewModel;
        public string ViewModel
        {
            get { return _ViewModel; }
            set
            {
                _ViewModel = value;
                OnPropertyChanged("ViewModel");
            }
        }

        /// <summary>
        /// ButtonType2 and ButtonType are independent enums, and setting one never changes the
        /// other.
        /// </summary>
        MenuButtonType2 _ButtonType2;
        public MenuButtonType2 ButtonType2
        {
            get { return _ButtonType2; }
            set
            {
                _ButtonType2 = value;
                this.OnPropertyChanged("ButtonType2");
            }
        }

        MenuButtonType _ButtonType;
        public MenuButtonType ButtonType
        {
            set
            {
                _ButtonType = value;
                OnPropertyChanged("ButtonType");
            }
            get
            {
                return _ButtonType;
            }
        }

        /// <summary>
        /// Property and type share the name MenuButton_菜单或业务, so inside this class the bare name
        /// refers to the property.
        /// </summary>
        MenuButton_菜单或业务 _MenuButton_菜单或业务;
        public MenuButton_菜单或业务 MenuButton_菜单或业务
        {
            set
            {
                _MenuButton_菜单或业务 = value;
                OnPropertyChanged("MenuButton_菜单或业务");
            }
            get
            {
                return _MenuButton_菜单或业务;
            }
        }

        /// <summary>
        /// Defaults to false, like every other unset field here.
        /// </summary>
        bool _IsShowMain;
        public bool IsShowMain
        {
            get { return _IsShowMain; }
            set
            {
                _IsShowMain = value;
                this.OnPropertyChanged("IsShowMain");
            }
        }
    }
}
