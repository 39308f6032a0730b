/*
 * Builds a list cell that shows four bound fields of each item in a two-by-two grid.
 */
using Acr.UserDialogs;
using Frame.Contrls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    /// <summary>
    /// 表示所有列表统一查看界面
    /// </summary>
    public partial class QueryAllView : ContentView
    {
        private sealed class ProductCellTemplate
        {
            /// <summary>
            /// Each call creates a new ViewCell with its own grid and labels, so no cell shares
            /// views with another row.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var view = new ViewCell();
                // Two star rows and two star columns split the cell into four equal quarters, with
                // 8 units of padding on every side.
                var layout = new Grid()
                {
                    RowDefinitions = { new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) }, new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) } },
                    ColumnDefinitions = { new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) }, new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) } },
                    Padding = new Thickness(8)
                };

                var label1 = new Label() { FontSize = 12, FontAttributes = FontAttributes.Bold };
                // The path is resolved against the cell's binding context. The format puts a fixed
                // caption before the value, so a value of A shows as 品名:A.
                label1.SetBinding(Label.TextProperty, new Binding("品名", stringFormat: "品名:{0}"));
                // Children.Add takes column then row, so this goes top-left and label4 goes
                // bottom-right.
                layout.Children.Add(label1, 0, 0);

                var label2 = new Label() { FontSize = 12 };
                label2.SetBinding(Label.TextProperty, new Binding("规格", stringFormat: "规格:{0}"));
                layout.Children.Add(label2, 1, 0);

                var label3 = new Label() { FontSize = 12 };
                label3.SetBinding(Label.TextProperty, new Binding("分类", stringFormat: "分类:{0}"));
                layout.Children.Add(label3, 0, 1);

                var label4 = new Label() { FontSize = 12 };
                label4.SetBinding(Label.TextProperty, new Binding("品牌", stringFormat: "品牌:{0}"));
                layout.Children.Add(label4, 1, 1);

                view.View = layout;
                return view;
            }
        }

    }
}
