/*
 * Code-behind for a settings panel with four tabs; each tab is a menu button plus a layout.
 * Tapping a menu button restyles all four buttons and shows only that tab's layout. The
 * constructor opens on the first tab. Stepper handlers copy their value into a paired entry. Minus
 * and plus buttons change those same entries by 10 and never go below 0. Tap handlers on picker
 * rows focus the picker, and the checkbox row toggles its checkbox.
 */
using System;
using Business;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    /// <summary>
    /// 系统设置菜单
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SystemSetupView : ContentView
    {
        public SystemSetupView()
        {
            // InitializeComponent must run first, because the named elements used on the following
            // lines are only assigned by it.
            InitializeComponent();
            Set_零售绑定();
            // The back layout is sized from the app's screen height, so a screen height of 800
            // gives a requested height of 740.
            BackLayout.HeightRequest = App.ScreenHeight - 60;
            
            //初始化按钮样式
            MenuButton_基本设置.Resources["SelectBtnStyle"] = Resources["AlreadySelectBtnStyle"];
            // Each menu button holds its own "SelectBtnStyle" entry, which is pointed at one of
            // the view's two styles. Only the active tab's button gets AlreadySelectBtnStyle.
            MenuButton_销售设置.Resources["SelectBtnStyle"] = Resources["UnSelectBtnStyle"];
            MenuButton_积分设置.Resources["SelectBtnStyle"] = Resources["UnSelectBtnStyle"];
            MenuButton_高级设置.Resources["SelectBtnStyle"] = Resources["UnSelectBtnStyle"];
            
            // This starting state is the same one Click_基本设置 sets, so the view opens on the first
            // tab.
            Layout_基本设置.IsVisible = true;
            Layout_销售设置.IsVisible = false;
            Layout_积分设置.IsVisible = false;
            Layout_高级设置.IsVisible = false;
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Each tap flips the current state, so two taps bring the checkbox back to where it
            // started.
            Check_historyPrice.Checked = !Check_historyPrice.Checked;
        }

        private void Picker_入库价格输入方式Tapped(object sender, EventArgs e)
        {
            // On a Xamarin.Forms Picker, Focus opens its selection list, so tapping the
            // surrounding row works like tapping the picker itself.
            Picker_入库价格输入方式.Focus();
        }
        /// <summary>
        /// 积分折现金设置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void 积分折现金Stepper_ValueChanged(object sender, ValueChangedEventArgs e)
        {
            // NewValue is a double formatted with the current culture, so 20 shows as "20" and 2.5
            // as "2.5", or "2,5" in comma-decimal cultures.
            entry_积分折现金.Text = e.NewValue.ToString();
        }
        /// <summary>
        /// 不能退货天数设置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void 不能退货天数Stepper_ValueChanged(object sender, ValueChangedEventArgs e)
        {
            // Same mirroring as the other steppers: only the entry text is set here.
            entry_不能退货天数.Text = e.NewValue.ToString();
        }
        /// <summary>
        /// 删除库存商品天数设置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void 删除库存天数Stepper_ValueChanged(object sender, ValueChangedEventArgs e)
        {
            // The stepper's value replaces whatever was typed in the entry.
            entry_删除库存天数.Text = e.NewValue.ToString();
        }
        /// <summary>
        /// 获得积分消费金额设置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void 消费金额Stepper_ValueChanged(object sender, ValueChangedEventArgs e)
        {
            // This entry is also changed by the 消费金额减 and 消费金额加 buttons below, so the stepper and
            // the buttons can both set it.
            entry_消费金额.Text = e.NewValue.ToString();
        }

        private void Picker_积分小数位数Tapped(object sender, EventArgs e)
        {
            Picker_积分小数位数.Focus();
        }

        private void Picker_售价方案Tapped(object sender, EventArgs e)
        {
            Picker_售价方案.Focus();
        }

        private void Picker_折扣计算Tapped(object sender, EventArgs e)
        {
            // The 折扣计算 row handler focuses Picker_单品折扣与会员折扣, which does not share the handler's
            // name.
            Picker_单品折扣与会员折扣.Focus();
        }

        private void Picker_成本核算方式Tapped(object sender, EventArgs e)
        {
            Picker_成本核算方式.Focus();
        }

        /// <summary>
        /// The same tap-to-open pattern is used for the other picker rows.
        /// </summary>
        private void Picker_本机使用仓库Tapped(object sender, EventArgs e)
        {
            Picker_本机使用仓库.Focus();
        }

        private void 消费金额减_Clicked(object sender, EventArgs e)
        {
            // Empty or null text is first written back as "0". This lets decimal.TryParse succeed,
            // and the field shows 0 afterwards.
            if (entry_消费金额.Text == null || entry_消费金额.Text.Equals(""))
            {
                entry_消费金额.Text = "0";
            }
            // decimal.TryParse uses the current culture; text that is not a number, such as
            // letters typed into the entry, counts as 0.
            if (!decimal.TryParse(entry_消费金额.Text, out decimal value)) value = 0;
            // Values below 10 are set to 0 instead of subtracted, so the field never goes
            // negative. For example, 25 becomes 15, 7 becomes 0 and -3 becomes 0.
            if (value < 10)
            {
                entry_消费金额.Text = "0";
            }
            else
            {
                // The decimal subtraction keeps any fractional part, so 12.5 becomes 2.5.
                entry_消费金额.Text = (value - 10).ToString();
            }
        }

        private void 消费金额加_Clicked(object sender, EventArgs e)
        {
            if (entry_消费金额.Text == null || entry_消费金额.Text.Equals(""))
            {
                entry_消费金额.Text = "0";
            }
            if (!decimal.TryParse(entry_消费金额.Text, out decimal value)) value = 0;
            // No upper limit is applied, so 95 becomes 105. Unparseable text counts as 0 and
            // becomes 10.
            entry_消费金额.Text = (value + 10).ToString();
        }

        /// <summary>
        /// The same decrement rule as 消费金额减_Clicked, applied to the 删除库存天数 entry: empty becomes
        /// "0", and the value drops by 10 or is clamped to 0.
        /// </summary>
        private void 删除库存天数减_Clicked(object sender, EventArgs e)
        {
            if (entry_删除库存天数.Text == null || entry_删除库存天数.Text.Equals(""))
            {
                entry_删除库存天数.Text = "0";
            }
            if (!decimal.TryParse(entry_删除库存天数.Text, out decimal value)) value = 0;
            // For example, 30 becomes 20 and 9 becomes 0.
            if (value < 10)
            {
                entry_删除库存天数.Text = "0";
            }
            else
            {
                entry_删除库存天数.Text = (value - 10).ToString();
            }
        }

        private void 删除库存天数加_Clicked(object sender, EventArgs e)
        {
            if (entry_删除库存天数.Text == null || entry_删除库存天数.Text.Equals(""))
            {
                entry_删除库存天数.Text = "0";
            }
            if (!decimal.TryParse(entry_删除库存天数.Text, out decimal value)) value = 0;
            // For example, 0 becomes 10; there is no upper limit.
            entry_删除库存天数.Text = (value + 10).ToString();
        }

        /// <summary>
        /// The same clamped decrement, applied to the 不能退货天数 entry.
        /// </summary>
        private void 不能退货天数减_Clicked(object sender, EventArgs e)
        {
            if (entry_不能退货天数.Text == null || entry_不能退货天数.Text.Equals(""))
            {
                entry_不能退货天数.Text = "0";
            }
            if (!decimal.TryParse(entry_不能退货天数.Text, out decimal value)) value = 0;
            // For example, 14 becomes 4 and 4 becomes 0.
            if (value < 10)
            {
                entry_不能退货天数.Text = "0";
            }
            else
            {
                entry_不能退货天数.Text = (value - 10).ToString();
            }
        }

        private void 不能退货天数加_Clicked(object sender, EventArgs e)
        {
            if (entry_不能退货天数.Text == null || entry_不能退货天数.Text.Equals(""))
            {
                entry_不能退货天数.Text = "0";
            }
            if (!decimal.TryParse(entry_不能退货天数.Text, out decimal value)) value = 0;
            // For example, an empty entry is first set to "0" and then becomes "10".
            entry_不能退货天数.Text = (value + 10).ToString();
        }

        /// <summary>
        /// The same clamped decrement, applied to the 积分折现金 entry, which its stepper handler also
        /// writes.
        /// </summary>
        private void 积分折现金减_Clicked(object sender, EventArgs e)
        {
            if (entry_积分折现金.Text == null || entry_积分折现金.Text.Equals(""))
            {
                entry_积分折现金.Text = "0";
            }
            if (!decimal.TryParse(entry_积分折现金.Text, out decimal value)) value = 0;
            // For example, 10 becomes 0 and 5 becomes 0.
            if (value < 10)
            {
                entry_积分折现金.Text = "0";
            }
            else
            {
                entry_积分折现金.Text = (value - 10).ToString();
            }
        }

        private void 积分折现金加_Clicked(object sender, EventArgs e)
        {
            if (entry_积分折现金.Text == null || entry_积分折现金.Text.Equals(""))
            {
                entry_积分折现金.Text = "0";
            }
            if (!decimal.TryParse(entry_积分折现金.Text, out decimal value)) value = 0;
            // For example, 40 becomes 50.
            entry_积分折现金.Text = (value + 10).ToString();
        }

        /// <summary>
        /// Each tab handler sets all four button styles and all four layouts, so exactly one tab is
        /// styled as selected and visible whatever was shown before. A new tab would have to be
        /// added to every handler and to the constructor.
        /// </summary>
        private void Click_基本设置(object sender, EventArgs e)
        {
            MenuButton_基本设置.Resources["SelectBtnStyle"] = Resources["AlreadySelectBtnStyle"];
            MenuButton_销售设置.Resources["SelectBtnStyle"] = Resources["UnSelectBtnStyle"];
            MenuButton_积分设置.Resources["SelectBtnStyle"] = Resources["UnSelectBtnStyle"];
            MenuButton_高级设置.Resources["SelectBtnStyle"] = Resources["UnSelectBtnStyle"];
            Layout_基本设置.IsVisible = true;
            Layout_销售设置.IsVisible = false;
            Layout_积分设置.IsVisible = false;
            Layout_高级设置.IsVisible = false;
        }
        /// <summary>
        /// Selects the second tab: only its button gets AlreadySelectBtnStyle and only Layout_销售设置
        /// is visible.
        /// </summary>
        private void Click_销售设置(object sender, EventArgs e)
        {
            MenuButton_基本设置.Resources["SelectBtnStyle"] = Resources["UnSelectBtnStyle"];
            MenuButton_销售设置.Resources["SelectBtnStyle"] = Resources["AlreadySelectBtnStyle"];
            MenuButton_积分设置.Resources["SelectBtnStyle"] = Resources["UnSelectBtnStyle"];
            MenuButton_高级设置.Resources["SelectBtnStyle"] = Resources["UnSelectBtnStyle"];
            Layout_基本设置.IsVisible = false;
            Layout_销售设置.IsVisible = true;
            Layout_积分设置.IsVisible = false;
            Layout_高级设置.IsVisible = false;
        }
        /// <summary>
        /// Selects the third tab with the same four-way reset.
        /// </summary>
        private void Click_积分设置(object sender, EventArgs e)
        {
            MenuButton_基本设置.Resources["SelectBtnStyle"] = Resources["UnSelectBtnStyle"];
            MenuButton_销售设置.Resources["SelectBtnStyle"] = Resources["UnSelectBtnStyle"];
            MenuButton_积分设置.Resources["SelectBtnStyle"] = Resources["AlreadySelectBtnStyle"];
            MenuButton_高级设置.Resources["SelectBtnStyle"] = Resources["UnSelectBtnStyle"];
            Layout_基本设置.IsVisible = false;
            Layout_销售设置.IsVisible = false;
            Layout_积分设置.IsVisible = true;
            Layout_高级设置.IsVisible = false;
        }
        /// <summary>
        /// Selects the fourth tab; the other three layouts are hidden and their buttons unstyled.
        /// </summary>
        private void Click_高级设置(object sender, EventArgs e)
        {
            MenuButton_基本设置.Resources["SelectBtnStyle"] = Resources["UnSelectBtnStyle"];
            MenuButton_销售设置.Resources["SelectBtnStyle"] = Resources["UnSelectBtnStyle"];
            MenuButton_积分设置.Resources["SelectBtnStyle"] = Resources["UnSelectBtnStyle"];
            MenuButton_高级设置.Resources["SelectBtnStyle"] = Resources["AlreadySelectBtnStyle"];
            Layout_基本设置.IsVisible = false;
            Layout_销售设置.IsVisible = false;
            Layout_积分设置.IsVisible = false;
            Layout_高级设置.IsVisible = true;
        }
    }
}
