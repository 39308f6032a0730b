/*
 * Shows operators as a grid of square image buttons, split into active and disabled layouts, and
 * toggles a search panel. Messages from OperatorViewModel drive it: "RefreshOperatorActivity"
 * carries the operator collection that RefreshButton turns into buttons, and "Operatorsearch"
 * shows or hides the panel by moving it between grid rows. Tapping a button opens the edit window
 * for its operator.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Business;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class OperatorView : ContentView
	{
		/// <summary>
		/// True while the search panel sits in row 1 spanning three rows.
		/// </summary>
		bool isShow = false;

		public OperatorView()
		{
			this.InitializeComponent();
			thisLayout.HeightRequest = App.ScreenHeight - 40;
			thisLayout.WidthRequest = OperatorLayout.WidthRequest = UnuseOperatorLayout.WidthRequest = App.ScreenWidth - 40;
			// Unsubscribing before subscribing keeps this instance at one handler per message.
			do_注销消息();
			do_注册消息();
		}

		/// <summary>
		/// 更新开单员按鈕
		/// </summary>
		/// <param name="operators">开单员列表</param>
		void RefreshButton(ObservableCollection<Operator> operators)
		{
			IList<Frame.Menubutton> AddList = new List<Frame.Menubutton>();

			var width = OperatorLayout.WidthRequest;
			//这里添加Menubutton
			for (var i = 0; i < operators.Count; i++)
			{
				var Btn = new Frame.Menubutton();
				Btn.ImageSource = operators[i].头像图片;
				// Three buttons per row, with 10 units kept for spacing; a width of 320 gives
				// buttons of about 103.3 units.
				Btn.WidthRequest = (width - 10) / 3;
				Btn.HeightRequest = (width - 10) / 3;
				Btn.Title = operators[i].姓名;
				Btn.Tag = operators[i];
				Btn.click += Btn_click;
				AddList.Add(Btn);
			}

			// Buttons are built first, and the layouts are then cleared and refilled on the main
			// thread.
			MainThread.BeginInvokeOnMainThread(() =>
			{
				OperatorLayout.Children.Clear();
				UnuseOperatorLayout.Children.Clear();
				foreach (var btn in AddList)
				{
					// Only the exact value "是" sends an operator to the disabled layout; any other
					// value goes to the active layout.
					if (((Operator)btn.Tag).是否停用.Equals("是"))
					{
						UnuseOperatorLayout.Children.Add(btn);
					}
					else
					{
						OperatorLayout.Children.Add(btn);
					}
				}
			});
		}

		async void Btn_click(object Sender)
		{
			if (Sender is null) return;
			// Exact type check, so a subclass of Menubutton is ignored.
			if (Sender.GetType() != typeof(Frame.Menubutton)) return;
			Frame.Menubutton btn = (Frame.Menubutton)Sender;
			if (btn.Tag is null) return;
			Operator item = (Operator)btn.Tag;
			await Frame.Service_导航.ShowWindows(typeof(EditOperatorViewModel), item, false, "操作员编辑");
		}

		//关闭弹出界面
		void CloseSearchLayout(object sender, EventArgs e)
		{
			Grid.SetRow(this.SearchLayout, 2);
			Grid.SetRowSpan(this.SearchLayout, 2);
			isShow = false;
		}

		/// <summary>
		/// 弹出菜单
		/// </summary>
		void OpenOrCloseSearchLayout()
		{
			if (isShow)
			{
				// Unlike CloseSearchLayout, this close path leaves the row span at 3.
				Grid.SetRow(this.SearchLayout, 2);
				isShow = false;
				return;
			}
			Grid.SetRow(this.SearchLayout, 1);
			Grid.SetRowSpan(this.SearchLayout, 3);
			isShow = true;

		}

		//避免点击范围包含里层布局点击事件
		void TapGestureRecognizer_Tapped(object sender, EventArgs e)
		{
		}

		//搜索条件确认
		void Button_Clicked(object sender, EventArgs e)
		{
			((OperatorViewModel)this.BindingContext).RefreshOperator_Command.Execute(null);
			//关闭筛选窗口
			CloseSearchLayout(null, null);
		}

		//是否停用选择框点击事件，模拟下拉窗口显示
		void Picker_是否停用Tapped(object sender, EventArgs e)
		{
			//focus激活
			Picker_是否停用.Focus();
		}


		public void do_注销消息()
		{
			MessagingCenter.Unsubscribe<OperatorViewModel>(this, "Operatorsearch");
			MessagingCenter.Unsubscribe<OperatorViewModel, ObservableCollection<Operator>>(this, "RefreshOperatorActivity");
		}

		public void do_注册消息()
		{

			//处理刷新开单员消息
			MessagingCenter.Subscribe<OperatorViewModel, ObservableCollection<Operator>>(this, "RefreshOperatorActivity", async (sender, arg) =>
			{
				RefreshButton(arg);
			});

			//处理搜索消息
			MessagingCenter.Subscribe<OperatorViewModel>(this, "Operatorsearch", async (sender) =>
			{
				OpenOrCloseSearchLayout();
			});
		}
	}
}
