/*
 * Hosts one ContentView as a page and can overlay a single small dialog view on top of it inside
 * grid_Dialog. The navigation methods pass straight through to the Xamarin.Forms Navigation
 * object. grid_Dialog.IsVisible is the shared state: ShowSmallDialog sets it, CloseSmallDialog
 * clears it, and IsVisibleDialog reports it. ShowSmallDialog adds a view without clearing the old
 * one, and CloseSmallDialog removes only the first child, so each show should be matched by one
 * close. The hardware back button is routed to commands on the ViewModelBase binding context.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Frame
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ModalPage : ContentPage,INavigationModal,INavigationSmallDialog
    {
        public ModalPage(ContentView contentView)
        {
            InitializeComponent();
            // On iOS only, the navigation bar is hidden for this page.
            if (Device.RuntimePlatform=="iOS")
            {
                NavigationPage.SetHasNavigationBar(this, false);
            }

            // Anything already in the container is cleared so that contentView ends up as its only
            // child.
            if (MyWindowsContainer.Children.Count > 0)
            {
                MyWindowsContainer.Children.Clear();   //清空前面的页面
            }
            MyWindowsContainer.Children.Add(contentView); //添加新的    
        }

        /// <summary>
        /// Does nothing unless the BindingContext is a ViewModelBase; a null context or any other
        /// type is ignored.
        /// </summary>
        private void ContentPage_Appearing(object sender, EventArgs e)
        {
            if (this.BindingContext != null)
            {
                ViewModelBase viewModelBase = this.BindingContext as ViewModelBase;
                if (viewModelBase!=null)
                {
                    viewModelBase.OnAppearing();
                }
            }
        }

        //弹出一个页
        public async Task PushModalAsync(ContentPage page, bool is_执行页面动画 = true)
        {
            await Navigation.PushModalAsync(page, is_执行页面动画);
        }

        //弹出一个页
        public async Task PushAsync(ContentPage page, bool is_执行页面动画=true)
        {
            await Navigation.PushAsync(page, is_执行页面动画);
        }

        //关闭当前页，返回上一页
        public async Task PopModalAsync(bool is_执行页面动画=true)
        {
            await Navigation.PopModalAsync(is_执行页面动画);
        }

        //关闭当前页，返回上一页
        public async Task PopAsync(bool is_执行页面动画=true)
        {
            await Navigation.PopAsync(is_执行页面动画);
        }

        //弹出对话框
        public void ShowSmallDialog(ContentView contentView)
        {
            grid_Dialog.IsVisible = true;
            MyWindowsContainer_sub.Children.Add(contentView); //添加新的    

            // A positive HeightRequest sets the middle row to that exact height, for example 300,
            // with equal star rows above and below so the dialog is centred. Otherwise the rows
            // split 1:3:1, so the dialog gets 3/5 of the height.
            if (contentView.HeightRequest > 0)
            {
                grid_Dialog.RowDefinitions.Clear();
                grid_Dialog.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1,GridUnitType.Star) });
                grid_Dialog.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(contentView.HeightRequest, GridUnitType.Absolute) });
                grid_Dialog.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });
            }
            else
            {
                grid_Dialog.RowDefinitions.Clear();
                grid_Dialog.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });
                grid_Dialog.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(3, GridUnitType.Star) });
                grid_Dialog.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });
            }

            // Columns follow the same rule. With no positive WidthRequest they split 1:10:1, so
            // the dialog gets 10/12 of the width.
            if (contentView.WidthRequest> 0)
            {
                grid_Dialog.ColumnDefinitions.Clear();
                grid_Dialog.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
                grid_Dialog.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(contentView.WidthRequest, GridUnitType.Absolute) });
                grid_Dialog.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
            }
            else
            {
                grid_Dialog.ColumnDefinitions.Clear();
                grid_Dialog.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
                grid_Dialog.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(10, GridUnitType.Star) });
                grid_Dialog.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
            }
        }

        //关闭弹出的小窗口
        public void CloseSmallDialog()
        {
            grid_Dialog.IsVisible = false;
            if (this.MyWindowsContainer_sub.Children.Count > 0)
            {
                try
                {
                    // Only the first child is removed, and its BindingContext is cleared before
                    // removal to detach it from its view model.
                    View view = this.MyWindowsContainer_sub.Children[0];
                    view.BindingContext = null;
                    MyWindowsContainer_sub.Children.Remove(view);
                }
                catch (Exception ex)
                {
                    // A failure is shown as a red toast for 3000 ms instead of being thrown.
                    Service_对话框.Toast("关闭弹框出错:" + ex.Message, 3000, Xamarin.Forms.Color.Red);
                    Task.Delay(3000);
                }
            }
        }

        //判断当前是否已经打开了小窗口
        public bool IsVisibleDialog()
        {
            return grid_Dialog.IsVisible;
        }

        /// <summary>
        /// If Service_导航 reports an open small dialog, the back press runs ClosingDialog_Command;
        /// otherwise it runs ClosingWindows_Command. The cast assumes the BindingContext is a
        /// ViewModelBase.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            //如果已经弹框了，返回键优先隐藏弹框
            if (Service_导航.is_已弹出小窗口())
            {
                ((ViewModelBase)this.BindingContext).ClosingDialog_Command.Execute(null);
            }
            else
            {
                ((ViewModelBase)this.BindingContext).ClosingWindows_Command.Execute(null);
            }
            // Returning true stops Xamarin.Forms from running its own back navigation, so the
            // commands decide what happens.
            return true;
        }
    }
}
