using Business;
using Frame;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Stock
{
    public class TestPageViewModel : ViewModelBase
    {

        ObservableCollection<MenuButtonRight> _MenuButtonList;

        public ICommand SaveMenuButton_Command
        {
            get
            {
                // Each read builds a fresh Command; its body is empty, so tapping save currently
                // does nothing.
                return new Command<string>(async msg =>
                {
                });
            }
        }

        public ObservableCollection<MenuButtonRight> MenuButtonList
        {
            get { return _MenuButtonList; }
            set
            {
                _MenuButtonList = value;
                // Raises the change notice so the list rebinds when a whole new collection is
                // assigned.
                OnPropertyChanged("MenuButtonList");
            }
        }


        public override void InitializeAsync(object navigationData)
        {
            base.InitializeAsync(navigationData);

            var list_right = global_Set.Instance.Get_ShouYe_MenuButtonRight();
            // A new empty collection is assigned first so the bound list picks it up, then it is
            // filled with the home screen's right-hand buttons.
            MenuButtonList = new ObservableCollection<MenuButtonRight>();
            ToolHepler.AddRange<MenuButtonRight>(MenuButtonList, list_right);
        }
    }
}
