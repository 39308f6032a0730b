/*
 * Shows or hides a search panel for the library list by moving SearchLayout between grid row 0
 * (shown) and row 1 (hidden), with isShow tracking which row it is in. A "LibSearch" message from
 * LibManagerViewModel toggles the panel. Completing the entry or pressing query runs the view
 * model's RefreshLib_Command with false, and the query button also closes the panel. Choosing a
 * list item runs QueryLibDetail_Command and then clears the selection.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LibManagerView : ContentView
    {
        /// <summary>
        /// Must change together with SearchLayout's row, or the next toggle moves the panel the
        /// wrong way.
        /// </summary>
        bool isShow = false;
        public LibManagerView()
        {
            InitializeComponent();

            // Clearing any earlier LibSearch subscription for this view first leaves one handler,
            // so each message toggles once.
            MessagingCenter.Unsubscribe<LibManagerViewModel>(this, "LibSearch");
            //订阅搜索消息
            MessagingCenter.Subscribe<LibManagerViewModel>(this, "LibSearch", async (sender) =>
            {
                OpenOrCloseSearchLayout();
            });
        }

        private void CloseSearchLayout_Click(object sender, EventArgs e)
        {
            // Resetting isShow makes the next LibSearch message open the panel again.
            Grid.SetRow(SearchLayout, 1);
            isShow = false;
        }
        private void DeleteEntryText_Click(object sender, EventArgs e)
        {
            SearchEntry.Text = "";
        }

        /// <summary>
        /// 打开或者关闭搜索框
        /// </summary>
        private void OpenOrCloseSearchLayout()
        {
            // Example: isShow false moves the panel to row 0; the next call finds true and moves
            // it back to row 1.
            if (isShow)
            {
                Grid.SetRow(SearchLayout, 1);
                isShow = false;
                return;
            }
            else
            {
                Grid.SetRow(SearchLayout, 0);
                isShow = true;
            }
        }
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {

        }
        private void SearCh_Completed(object sender, EventArgs e)
        {
            ((LibManagerViewModel)this.BindingContext).RefreshLib_Command.Execute(false);
        }

        private void SearchEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Null and empty text both hide the delete button; any other text shows it.
            if (SearchEntry.Text != null)
            {
                if (SearchEntry.Text.Equals("") || SearchEntry.Text.Count() == 0)
                {
                    btn_dele.IsVisible = false;
                }
                else
                {
                    btn_dele.IsVisible = true;
                }
            }
            else
            {
                btn_dele.IsVisible = false;
            }
        }

        private void QueryButton_Clicked(object sender, EventArgs e)
        {
            ((LibManagerViewModel)this.BindingContext).RefreshLib_Command.Execute(false);
            // The close handler ignores its arguments, so passing nulls works.
            CloseSearchLayout_Click(null, null);
        }

        private void Picker_是否停用Tapped(object sender, EventArgs e)
        {
            Picker_是否停用.Focus();
        }

        private void ListView_Libs_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Setting SelectedItem to null below raises this event again; this check ends that
            // second call.
            if (ListView_Libs.SelectedItem == null)
            {
                return;
            }
            ((LibManagerViewModel)this.BindingContext).QueryLibDetail_Command.Execute(e.SelectedItem);
            ListView_Libs.SelectedItem = null;
        }
    }
}
