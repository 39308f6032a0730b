/*
 * Code-behind for a goods edit view: it sets its layout height to the screen height minus 60,
 * focuses the name entry when an EditGoodsViewModel sends "focusGoodsName", opens pickers on tap,
 * toggles an extra-info section and forwards button clicks to view model commands.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class EditGoodsView : ContentView
	{
		public EditGoodsView ()
		{
			InitializeComponent ();

			this.thislayout.HeightRequest = App.ScreenHeight-60;
			// Only messages sent by an EditGoodsViewModel with this key move focus to the name
			// entry.
			MessagingCenter.Subscribe<EditGoodsViewModel>(this, "focusGoodsName", async (sender) => {

				this.entry_品名.Focus();

			});
		}

        private void 单位Picker_Click(object sender, EventArgs e)
        {
			// Focusing a Picker opens its choice list, so tapping here opens the unit picker.
			this.Pikcer_单位.Focus();
        }

        private void 品牌Picker_Click(object sender, EventArgs e)
        {
			this.Pikcer_品牌.Focus();
        }

        /// <summary>
        /// These handlers cast BindingContext, so an EditGoodsViewModel must be bound or they
        /// throw.
        /// </summary>
        void EditGoods品牌_Clicked(object sender, System.EventArgs e)
        {
			((EditGoodsViewModel)this.BindingContext).EditGoods品牌_Command.Execute(null);


		}
 		void EditGoods单位_Clicked(object sender, System.EventArgs e)
		{
			((EditGoodsViewModel)this.BindingContext).EditGoods单位_Command.Execute(null);


		}

        private void 显示更多_Click(object sender, EventArgs e)
        {
			// Visibility and label text flip together, so the label always names what the next tap
			// will do.
			if(!this.layout_更多信息.IsVisible)
            {
				this.layout_更多信息.IsVisible = true;
				this.txt_显示更多.Text = "收起更多信息";
            }
            else
            {
				this.layout_更多信息.IsVisible = false;
				this.txt_显示更多.Text = "显示更多信息";
			}
		}

        void InputScan_Clicked(object sender, System.EventArgs e)
        {
            ((EditGoodsViewModel)this.BindingContext).InputScan_Command.Execute(null);
        }

    }
}
