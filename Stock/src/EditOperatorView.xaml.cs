/*
 * Code-behind for an operator editing view with two panels, one for data and one for rights,
 * chosen by two menu buttons. The constructor builds the view, sizes it to the screen and opens on
 * the data panel. Data_click and Right_click swap the button styles and the visibility of the two
 * layouts, but Right_click first checks the bound EditOperatorViewModel and, while it is creating
 * a new record, runs its command instead. The seven ListView handlers flip IsShowMain on the
 * tapped MenuButtonRight and clear the selection, and the six Layout_ handlers show or hide their
 * matching ListView.
 */
using Business;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditOperatorView : ContentView
    {
        public EditOperatorView()
        {
            // InitializeComponent must run first, because the named elements used below are only
            // created by it.
            InitializeComponent();
            // Example: with App.ScreenHeight at 800, the layout's requested height becomes 740.
            Set_资料ItemTemplate();
            // 设置高度为窗口的高度 
            ThisLayout.HeightRequest = App.ScreenHeight - 60.0;
            //隐藏或显示内容  
            MenuButton_Data.Resources["SelectBtnStyle"] = this.Resources["Selected_Style"];
            // Each button looks up its style under the key SelectBtnStyle in its own resources, so
            // swapping that entry marks the active panel. Data_click repeats these steps to return
            // to the same starting state.
            MenuButton_Right.Resources["SelectBtnStyle"] = this.Resources["UnSelected_Style"];
            Layout_data.IsVisible = true;
            Layout_right.IsVisible = false;
        }

        #region 窗口事件
        // 性别
        private void Picker_性别_Onclick(object sender, EventArgs e)
        {
            // Moving focus to the picker opens its choices, so a tap on the surrounding element
            // acts like a tap on the picker.
            Picker_性别.Focus();
        }
        // 资料
        private void Data_click(object sender, EventArgs e)
        {
            MenuButton_Data.Resources["SelectBtnStyle"] = this.Resources["Selected_Style"];
            MenuButton_Right.Resources["SelectBtnStyle"] = this.Resources["UnSelected_Style"];
            Layout_data.IsVisible = true;
            Layout_right.IsVisible = false;
        }
        // 权限
        private void Right_click(object sender, EventArgs e)
        {
            if (this.BindingContext != null)
            {
                var data = (EditOperatorViewModel)this.BindingContext;
                // When a new record is being created, the command runs and the method returns
                // early. The panels and styles then stay as they were, and the command decides
                // what happens.
                if (data.IsCreateNew)
                {
                    data.Switch_RightManager_Command.Execute(null);
                    return;
                }
            }
            // This is reached when there is no binding context or the record is not new. It
            // mirrors Data_click with the two styles and visibilities swapped.
            MenuButton_Data.Resources["SelectBtnStyle"] = this.Resources["UnSelected_Style"];
            MenuButton_Right.Resources["SelectBtnStyle"] = this.Resources["Selected_Style"];
            Layout_data.IsVisible = false;
            Layout_right.IsVisible = true;
        }
        #endregion

        #region 权限列表事件【资料】
        /// <summary>
        /// Each rights list uses the same pattern, so a tap works as a toggle on that row rather
        /// than as a lasting selection.
        /// </summary>
        private void ListView_资料_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing SelectedItem below raises this event again with a null item, and this check
            // stops that second call.
            if (e.SelectedItem == null)
            {
                return;
            }
            // 选中或去除选中操作
            var item = (MenuButtonRight)e.SelectedItem;
            // Flipping the flag means a second tap on the same row switches IsShowMain back.
            item.IsShowMain = !(item.IsShowMain);

            // 复位
            ListView_资料.SelectedItem = null;
        }

        #endregion

        #region 权限列表事件【采购】
        /// <summary>
        /// Same toggle and reset as ListView_资料_ItemSelected, applied to ListView_采购.
        /// </summary>
        private void ListView_采购_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
            {
                return;
            }
            // 选中或去除选中操作
            var item = (MenuButtonRight)e.SelectedItem;
            item.IsShowMain = !(item.IsShowMain);

            // 复位
            ListView_采购.SelectedItem = null;
        }
        #endregion

        #region 权限列表事件【销售】
        private void ListView_销售_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
            {
                return;
            }
            // 选中或去除选中操作
            var item = (MenuButtonRight)e.SelectedItem;
            item.IsShowMain = !(item.IsShowMain);

            // 复位
            ListView_销售.SelectedItem = null;
        }
        #endregion

        #region 权限列表事件【财务】
        private void ListView_财务_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
            {
                return;
            }
            // 选中或去除选中操作
            var item = (MenuButtonRight)e.SelectedItem;
            item.IsShowMain = !(item.IsShowMain);

            // 复位
            ListView_财务.SelectedItem = null;
        }
        #endregion

        #region 权限列表事件【库存】
        private void ListView_库存_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
            {
                return;
            }
            // 选中或去除选中操作
            var item = (MenuButtonRight)e.SelectedItem;
            item.IsShowMain = !(item.IsShowMain);

            // 复位
            ListView_库存.SelectedItem = null;
        }
        #endregion

        #region 权限列表事件【其他】
        private void ListView_其他_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
            {
                return;
            }
            // 选中或去除选中操作
            var item = (MenuButtonRight)e.SelectedItem;
            item.IsShowMain = !(item.IsShowMain);

            // 复位
            ListView_其他.SelectedItem = null;
        }
        #endregion

        #region 权限列表事件【业务】
        private void ListView_业务_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
            {
                return;
            }
            // 选中或去除选中操作
            var item = (MenuButtonRight)e.SelectedItem;
            item.IsShowMain = !(item.IsShowMain);

            // 复位
            ListView_业务.SelectedItem = null;
        }
        #endregion

        #region 权限菜单翻转
        /// <summary>
        /// Each Layout_ handler inverts only its own ListView, so a repeated tap folds or unfolds
        /// that section without touching the others.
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
        #endregion
    }
}
