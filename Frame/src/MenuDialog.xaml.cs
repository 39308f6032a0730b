/*
 * Builds a popup menu view from a MenuDialogParameter: an optional centred title with a thin
 * separator, then one transparent button per action sheet option, all added to StackLayout_Item,
 * with the view's HeightRequest summed from those children. A button click looks up the matching
 * option by its text, awaits Service_导航.CloseDialog, then runs that option's Action. The stored
 * parameter is the state shared between construction and click handling.
 */
using System;
using System.Collections.Generic;
using Acr.UserDialogs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Frame
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuDialog : ContentView
    {
        public Type _parentWindowType;

        public MenuDialog.MenuDialogParameter _menuDialogParameter;

        public Type parentWindowType
        {
            get => this._parentWindowType;
            set => this._parentWindowType = value;
        }

        public MenuDialog.MenuDialogParameter menuDialogParameter
        {
            get => this._menuDialogParameter;
            set => this._menuDialogParameter = value;
        }

        /// <summary>
        /// The parent type is stored even when the parameter is null. A null parameter returns
        /// early, leaving no items, no stored parameter and HeightRequest unchanged.
        /// </summary>
        public MenuDialog(MenuDialog.MenuDialogParameter menuDialogParameter, Type t)
        {
            this.InitializeComponent();
            this.parentWindowType = t;
            if (menuDialogParameter == null)
                return;
            // num sums the requested heights of the added children so the dialog can size itself
            // to its content.
            double num = 0.0;
            this.menuDialogParameter = menuDialogParameter;
            // A null or empty title adds neither the label nor the separator.
            if (!string.IsNullOrEmpty(this.menuDialogParameter.title))
            {
                Label element = new Label();
                element.FontSize = 13.0;
                element.Text = this.menuDialogParameter.title;
                element.VerticalTextAlignment = TextAlignment.Center;
                element.HorizontalTextAlignment = TextAlignment.Center;
                element.HeightRequest = 40.0;
                ((Layout<View>) this.StackLayout_Item).Children.Add((View) element);
                BoxView boxView = new BoxView();
                boxView.Color = Color.LightGray;
                ((View) boxView).HorizontalOptions = LayoutOptions.FillAndExpand;
                boxView.HeightRequest = 0.5;
                ((Layout<View>) this.StackLayout_Item).Children.Add((View) boxView);
                // The title row adds 40 plus the 0.5 separator, that is 40.5.
                num = num + element.HeightRequest + boxView.HeightRequest;
            }
            if (this.menuDialogParameter.actionSheetOptions != null && this.menuDialogParameter.actionSheetOptions.Count != 0)
            {
                foreach (ActionSheetOption actionSheetOption in (IEnumerable<ActionSheetOption>) this.menuDialogParameter.actionSheetOptions)
                {
                    Button button = new Button();
                    button.Text = actionSheetOption.Text;
                    button.Clicked += new EventHandler(this.Button_Clicked);
                    button.BackgroundColor = Color.Transparent;
                    button.HeightRequest = 40.0;
                    // Copies the dialog's WidthRequest as it is during construction, so a width
                    // set later does not reach the buttons.
                    button.WidthRequest = this.WidthRequest;
                    button.FontSize = 15.0;
                    ((View) button).HorizontalOptions = LayoutOptions.StartAndExpand;
                    num += button.HeightRequest;
                    ((Layout<View>) this.StackLayout_Item).Children.Add((View) button);
                }
            }
            // Adds 10 to the total. For example, a title and three options give 40.5 + 3 × 40 + 10
            // = 170.5.
            this.HeightRequest = num + 10.0;
        }

        /// <summary>
        /// Matches the option by the clicked button's Text. The loop does not stop at a match, so
        /// options with equal text each close the dialog again and run their own Action.
        /// </summary>
        private async void Button_Clicked(object sender, EventArgs e)
        {
            Button button1 = (Button) sender;
            if (this.menuDialogParameter.actionSheetOptions != null && this.menuDialogParameter.actionSheetOptions.Count != 0)
            {
                foreach (ActionSheetOption actionSheetOption in (IEnumerable<ActionSheetOption>) this.menuDialogParameter.actionSheetOptions)
                {
                    if (actionSheetOption.Text == button1.Text)
                    {
                        // CloseDialog is awaited before the Action, so the action starts only
                        // after the close task completes. A null Action just closes the dialog.
                        await Service_导航.CloseDialog();
                        if (actionSheetOption.Action != null)
                            actionSheetOption.Action();
                    }
                }
            }
        }

        /// <summary>
        /// Holds the dialog's input. Each option's Text serves as both the button label and the key
        /// matched on click.
        /// </summary>
        public class MenuDialogParameter
        {
            public IList<ActionSheetOption> actionSheetOptions { get; set; }

            public string title { get; set; }
        }
    }
}
