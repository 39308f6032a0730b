/*
 * Code-behind for a XAML view that holds several ListViews of MenuButtonRight items, each with a
 * header whose handler shows or hides its list. Selecting an item flips that item's IsShowMain
 * flag and then clears the selection, so each tap acts as a toggle rather than a lasting
 * selection. The operator-choosing button passes its work to the command on the bound
 * OperatorRightViewModel.
 */
using System;

using Business;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OperatorRightView : ContentView
    {
        public OperatorRightView()
        {
            // Builds the elements declared in XAML, including the ListView_ fields the handlers
            // below use; those fields are null until this runs.
            InitializeComponent();
        }

        /// <summary>
        /// Precondition: BindingContext must be an OperatorRightViewModel, because for any other
        /// type the cast yields null and the call throws; the command gets no parameter.
        /// </summary>
        private void ChooseOperator_Clicked(object sender, EventArgs e)
        {
            (this.BindingContext as OperatorRightViewModel).ChooseOperator_Command.Execute(null);
        }

        /// <summary>
        /// Flips IsShowMain on the tapped item, then sets SelectedItem back to null so the same row
        /// can be tapped again to flip it back; the other ListView_ selection handlers repeat this
        /// for their own lists.
        /// </summary>
        private void ListView_资料_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing the selection raises this event a second time with a null item, which this
            // guard ignores.
            if (e.SelectedItem == null)
            {
                return;
            }
            (e.SelectedItem as MenuButtonRight).IsShowMain = !(e.SelectedItem as MenuButtonRight).IsShowMain;
            (sender as ListView).SelectedItem = null;
        }

        private void ListView_采购_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
            {
                return;
            }
            (e.SelectedItem as MenuButtonRight).IsShowMain = !(e.SelectedItem as MenuButtonRight).IsShowMain;
            (sender as ListView).SelectedItem = null;
        }

        private void ListView_销售_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
            {
                return;
            }
            (e.SelectedItem as MenuButtonRight).IsShowMain = !(e.SelectedItem as MenuButtonRight).IsShowMain;
            (sender as ListView).SelectedItem = null;
        }

        private void ListView_财务_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
            {
                return;
            }
            (e.SelectedItem as MenuButtonRight).IsShowMain = !(e.SelectedItem as MenuButtonRight).IsShowMain;
            (sender as ListView).SelectedItem = null;
        }

        private void ListView_库存_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
            {
                return;
            }
            (e.SelectedItem as MenuButtonRight).IsShowMain = !(e.SelectedItem as MenuButtonRight).IsShowMain;
            (sender as ListView).SelectedItem = null;
        }

        private void ListView_其他_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
            {
                return;
            }
            (e.SelectedItem as MenuButtonRight).IsShowMain = !(e.SelectedItem as MenuButtonRight).IsShowMain;
            (sender as ListView).SelectedItem = null;
        }

        private void ListView_业务_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
            {
                return;
            }
            (e.SelectedItem as MenuButtonRight).IsShowMain = !(e.SelectedItem as MenuButtonRight).IsShowMain;
            (sender as ListView).SelectedItem = null;
        }

        /// <summary>
        /// Shows the list if it is hidden and hides it if it is shown; the other Layout_ handlers
        /// do the same for their own lists.
        /// </summary>
        private void Layout_资料(object sender, EventArgs e)
        {
            ListView_资料.IsVisible = !ListView_资料.IsVisible;
        }

        private void Layout_采购(object sender, EventArgs e)
        {
            ListView_采购.IsVisible = !ListView_采购.IsVisible;
        }

        private void Layout_销售(object sender, EventArgs e)
        {
            ListView_销售.IsVisible = !ListView_销售.IsVisible;
        }

        private void Layout_财务(object sender, EventArgs e)
        {
            ListView_财务.IsVisible = !ListView_财务.IsVisible;
        }

        private void Layout_库存(object sender, EventArgs e)
        {
            ListView_库存.IsVisible = !ListView_库存.IsVisible;
        }

        private void Layout_其他(object sender, EventArgs e)
        {
            ListView_其他.IsVisible = !ListView_其他.IsVisible;
        }
    }
}
