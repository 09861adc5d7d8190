/*
 * View model for one menu entry: its label, target, access restriction, indent, text colour,
 * optional icon and heart marker. Text, NavigationTarget, IsEnabled, Heart, HeartColor and
 * IconVisible are computed from other fields, so each setter also raises notifications for the
 * computed properties that depend on it. While IsDownloading is set, the label gains a loading
 * suffix and the entry reports itself disabled. GetNavigationData packs the target, the
 * restriction and the current label into a NavigationData for NavigationService.NavigateTo.
 */
using Xamarin.Forms;

namespace MiveLio.ViewModel
{
    /// <summary>
    /// View model to display a single link item in the menu
    /// </summary>
    public class MenuLink : BaseViewModel
    {
        /// <summary>
        /// Appended to the label while the entry is downloading.
        /// </summary>
        private const string loadingText = " (lädt)";

        public MenuLink() { }

        /// <summary>
        /// isEnabled only chooses the text colour, black or separator grey; the IsEnabled property
        /// depends on the download flag instead. Child entries get a separator offset of 20.
        /// </summary>
        public MenuLink(string name, AccountStatus restriction = AccountStatus.Anonym, string navigationTarget = null, bool isEnabled = true, bool isChild = false,
            bool pbShowHeart=false, bool pbEnableHeart = false)
        {
            Text = name;
            SeparatorOffset = isChild ? 20 : 0;
            IsChild = isChild;
            bShowHeart = pbShowHeart;
            bEnableHeart = pbEnableHeart;

            MenuItemTextColor = isEnabled ? (Color)Xamarin.Forms.Application.Current.Resources["HLBlack"] : (Color)Xamarin.Forms.Application.Current.Resources["HLSeparatorGrey"];
            Restriction = restriction;
            _navigationTarget = navigationTarget;
        }
        private bool _isChild;

        public bool IsChild
        {
            get { return _isChild; }
            set
            {
                _isChild = value;
                OnPropertyChanged("IsChild");
            }
        }

        /// <summary>
        /// True only when an icon is set; the Icon setter raises a notification for it.
        /// </summary>
        public bool IconVisible
        {
            get { return !string.IsNullOrEmpty(_icon); }
        }

        private bool _bEnableHeart=false;

        public bool bEnableHeart
        {
            get {
                return this._bEnableHeart;
            }
            set {
                // Raises notifications for the properties derived from the enable flag, including
                // Heart and HeartColor.
                this._bEnableHeart = value;
                OnPropertyChanged("bEnableHeart");
                OnPropertyChanged("HeartEnable");
                OnPropertyChanged("Heart");
                OnPropertyChanged("HeartColor");
            }
        }

        private bool _bShowHeart = false;

        public bool bShowHeart
        {
            get
            {
                return this._bShowHeart;
            }
            set
            {
                this._bShowHeart = value;
                OnPropertyChanged("bShowHeart");
                OnPropertyChanged("HeartVisible");
                OnPropertyChanged("Heart");
            }
        }

        /// <summary>
        /// Three states: a hidden heart uses the transparent icon, a shown and enabled heart the
        /// green one, and a shown but disabled heart the gray one.
        /// </summary>
        public string Heart
        {
            get
            {
                if (this._bShowHeart)
                {
                    if (this._bEnableHeart)
                    {
                        return IconSource.Heart_green;
                    }
                    else
                    {
                        return IconSource.Heart_gray;
                    }
                }
                else
                {
                    return IconSource.Heart_transparent;
                }
            }
        }

        /// <summary>
        /// Depends only on the enable flag, not on whether the heart is shown.
        /// </summary>
        public Color HeartColor
        {
            get
            {
                if (this._bEnableHeart)
                {
                    return (Color)Xamarin.Forms.Application.Current.Resources["HLGreen"];
                }
                else
                {
                    return (Color)Xamarin.Forms.Application.Current.Resources["HLMiddleGrey"];
                }
            }
        }
        
        private string _icon;

        public string Icon
        {
            get { return _icon; }
            set
            {
                _icon = value;
                OnPropertyChanged("Icon");
                OnPropertyChanged("IconVisible");
            }
        }

        private string _navigationTarget;

        public string NavigationTarget
        {
            get
            {
                // Without an explicit target, the raw label is used, without the loading suffix.
                if (_navigationTarget != null)
                    return _navigationTarget;
                return _text;
            }
            set
            {
                _navigationTarget = value;
                OnPropertyChanged("NavigationTarget");
            }
        }

        private AccountStatus _restriction;

        public AccountStatus Restriction
        {
            get { return _restriction; }
            set
            {
                _restriction = value;
                OnPropertyChanged("Restriction");
            }
        }

        private string _text;

        public string Text
        {
            get
            {
                if (!isDownloading)
                    return _text;
                return _text + loadingText;
            }
            set
            {
                _text = value;
                OnPropertyChanged("Text");
                // NavigationTarget is notified only when no explicit target is set, because only
                // then does the target follow the label.
                if (string.IsNullOrEmpty(_navigationTarget))
                    OnPropertyChanged("NavigationTarget");
            }
        }

        private Color _color;

        public Color MenuItemTextColor
        {
            get
            {
                return this._color;
            }
            set
            {
                this._color = value;                
                OnPropertyChanged("MenuItemTextColor");
            }
        }

        private int _seperatorOffset = 0;

        public int SeparatorOffset
        {
            get { return _seperatorOffset; }
            set
            {
                _seperatorOffset = value;
                OnPropertyChanged("SeparatorOffset");
            }
        }

        private bool isDownloading = false;

        public bool IsDownloading
        {
            get
            {
                return isDownloading;
            }
            set
            {
                // IsEnabled and Text are both derived from this flag, so both are notified along
                // with it.
                isDownloading = value;
                OnPropertyChanged("IsDownloading");
                OnPropertyChanged("IsEnabled");
                OnPropertyChanged("Text");
            }
        }

        public bool IsEnabled
        {
            get
            {
                return !isDownloading;
            }
        }

        public NavigationData GetNavigationData()
        {
            // While the entry is downloading, the title passed on includes the loading suffix,
            // because it comes from Text rather than from the raw label.
            return new NavigationData(NavigationTarget, Restriction, this.Text);
        }
    }
}
