/*
 * Builds the row template for ListView_资料, where each row is a horizontal stack holding a checkbox
 * bound to the item's IsShowMain and a label showing its Title.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Frame;

namespace Stock
{
    public partial class EditOperatorView : ContentView
    {
        private void Set_资料ItemTemplate()
        {
            // The lambda runs for each cell the list creates, so every row gets its own controls
            // instead of sharing one instance.
            ListView_资料.ItemTemplate = new DataTemplate(() =>
            {
                Frame.CheckBox SelectButton = new Frame.CheckBox
                {
                    HeightRequest = 35,
                    WidthRequest = 35,
                    Margin = new Thickness(5, 0, 5, 0),
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                };
                // TwoWay makes ticking the box write back to the row item's IsShowMain, not just
                // display it.
                SelectButton.SetBinding(Frame.CheckBox.CheckedProperty, new Binding("IsShowMain", BindingMode.TwoWay));

                Label Cell_Name = new Label
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    FontSize = 12,
                };
                Cell_Name.SetBinding(Label.TextProperty, new Binding("Title"));

                return new ViewCell
                {
                    View = new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        Children =
                        {
                            SelectButton,
                            Cell_Name,
                        }
                    }
                };
            });
        }
    }
}
