/*
 * Lets the user choose which right-hand menu buttons show on the home page. InitializeAsync copies
 * the stored buttons from global_Set into MenuButtonList, the view edits each IsShowMain flag, and
 * the save command writes the ticked subset back before closing the window.
 */
using Business;
using Frame;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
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
                // Each read builds a fresh Command. The ticked buttons are saved in list order as
                // the home page's buttons.
                return new Command<string>(async msg =>
                {
                    // Unticked buttons are left out, so ticking two of five stores just those two.
                    global_Set.Instance.Set_ShouYe_MenubuttonRight(MenuButtonList.Where(m => m.IsShowMain).ToList());
                    Toast("保存成功");
                    await Service_导航.CloseWindows();
                });
            }
        }

        public ObservableCollection<MenuButtonRight> MenuButtonList
        {
            get { return _MenuButtonList; }
            set
            {
                _MenuButtonList = value;
                // Without this notice a bound list would keep showing the old collection.
                OnPropertyChanged("MenuButtonList");
            }
        }


        public override void InitializeAsync(object navigationData)
        {
            base.InitializeAsync(navigationData);

            var list_right = global_Set.Instance.Get_ShouYe_MenuButtonRight();
            MenuButtonList = new ObservableCollection<MenuButtonRight>();
            ToolHepler.AddRange<MenuButtonRight>(MenuButtonList, list_right);
        }
    }
}
