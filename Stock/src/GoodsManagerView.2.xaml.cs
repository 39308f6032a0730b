/*
 * Builds, in code, the list-cell layout used to show goods records, and hands it out as a template
 * factory. The first constructor creates a view model from the given objects, sets ItemTemplate to
 * a factory that calls LoadDataTemplate, and binds the view to that view model. The second
 * constructor stores a report-template model and gives its ItemDataTemplate the same factory. Each
 * cell is a two-row grid: a title row of name and spec labels, an image on the left, and a wrap
 * layout of formatted field labels. Styles and converters are looked up in the view's own
 * resources first, then in the application's.
 */
using Acr.UserDialogs;
using Business;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GoodsManagerView : ContentView
    {
        public DG_报表模板 Model;
        public DG_报表模板_列头 Column;
        public int Type { get; set; }
        GoodsManagerViewModel ViewModel;
        public GoodsManagerView(Object[] parent)
        {
            InitializeComponent();
            ViewModel = new GoodsManagerViewModel(parent);
            // The factory runs each time a cell is made, so each cell gets fresh controls and its
            // own name scope rather than sharing one instance.
            ItemTemplate=new DataTemplate(() =>
            {
                return this.LoadDataTemplate();
            });
            BindingContext = ViewModel;

        }

        public GoodsManagerView(DG_报表模板 model)
        {
            this.InitGoodsList(model);
        }

        private void InitGoodsList(DG_报表模板 model)
        {
            this.Model = model;
            // The model receives the same factory as the first constructor uses, so both paths
            // produce identical cells.
            this.Model.ItemDataTemplate=new DataTemplate(() =>
            {
                return this.LoadDataTemplate();
            });
        }

        private object LoadDataTemplate()
        {
            var cell = new ViewCell();
            // Each cell has its own scope, so every cell can register the same names (品名, 规格 and
            // so on) without clashing with another cell's registrations.
            INameScope nameScope = new NameScope();
            NameScope.SetNameScope(cell, nameScope);

            var grid = new Grid
            {
                Padding = new Thickness(5),
                RowSpacing = 0
            };
            // Row 0 is a fixed 32-unit title strip and row 1 takes the remaining height. Column 0
            // is 124 wide, which fits the 100-wide image plus its 15 left margin (115).
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(32) });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(124) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var titleLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 0
            };
            Grid.SetRow(titleLayout, 0);
            // Spanning both columns lets the name and spec run across the full cell width above
            // the image and the fields.
            Grid.SetColumnSpan(titleLayout, 2);

            var nameLabel = new Label
            {
                VerticalOptions = LayoutOptions.EndAndExpand,
                LineBreakMode = LineBreakMode.TailTruncation,
                Style = (Style)FindResource("TitleStyle"),
                Margin = new Thickness(10, 0, 0, 0)
            };
            nameLabel.SetBinding(Label.TextProperty, "品名");
            RegisterName(nameScope, "品名", nameLabel);
            titleLayout.Children.Add(nameLabel);

            var specLabel = new Label
            {
                VerticalOptions = LayoutOptions.EndAndExpand,
                LineBreakMode = LineBreakMode.TailTruncation
            };
            // The spec text passes through the converter_规格斜杠 resource with parameter "规格". A
            // missing key fails in FindResource before the binding exists.
            specLabel.SetBinding(Label.TextProperty, new Binding("规格",
                converter: (IValueConverter)FindResource("converter_规格斜杠"),
                converterParameter: "规格"));
            specLabel.Style = (Style)FindResource("TitleStyle");
            RegisterName(nameScope, "规格", specLabel);
            titleLayout.Children.Add(specLabel);
            grid.Children.Add(titleLayout);

            var imageLayout = new StackLayout();
            Grid.SetColumn(imageLayout, 0);
            Grid.SetRow(imageLayout, 1);

            var image = new Image
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HeightRequest = 100,
                WidthRequest = 100,
                Margin = new Thickness(15, 0, 0, 0)
            };
            image.SetBinding(Image.SourceProperty, "图片");
            RegisterName(nameScope, "图片", image);
            imageLayout.Children.Add(image);
            grid.Children.Add(imageLayout);

            var fieldLayout = new Frame.WrapLayout();
            Grid.SetColumn(fieldLayout, 1);
            Grid.SetRow(fieldLayout, 1);

            // SelectedColumnNames is read from the view model type, not from an instance, so every
            // cell's behavior receives the same value.
            var columnSetBehavior = new Frame.GoodsDgvColumnSetBehavior();
            columnSetBehavior.SetValue(Frame.GoodsDgvColumnSetBehavior.SelectedColumnNamesProperty, GoodsManagerViewModel.SelectedColumnNames);
            fieldLayout.Behaviors.Add(columnSetBehavior);

            // The order of these calls is the order the fields appear in the wrap layout. The
            // first string is the registered name and the second is the bound property, so 售价
            // binds 零售价 and 库存数量 binds 数量. With "{0:0.##}", 12.5 shows as 12.5, 3 as 3, and 2.346
            // as 2.35.
            fieldLayout.Children.Add(CreateFieldLabel(nameScope, "品牌", "品牌", "品牌：{0}", true));
            fieldLayout.Children.Add(CreateFieldLabel(nameScope, "分类", "分类", "分类：{0}", true));
            fieldLayout.Children.Add(CreateFieldLabel(nameScope, "单位", "单位", "单位：{0}", true));
            fieldLayout.Children.Add(CreateFieldLabel(nameScope, "售价", "零售价", "售价：{0:0.##}", false));
            fieldLayout.Children.Add(CreateFieldLabel(nameScope, "特价", "特价", "特价：{0:0.##}", false));
            fieldLayout.Children.Add(CreateFieldLabel(nameScope, "备注", "商品备注", "备注：{0}", true));
            fieldLayout.Children.Add(CreateFieldLabel(nameScope, "拼音码", "拼音码", "拼音码：{0}", true));
            fieldLayout.Children.Add(CreateFieldLabel(nameScope, "分类编号", "分类编号", "分类编号：{0}", false));
            fieldLayout.Children.Add(CreateFieldLabel(nameScope, "商家编码", "商家编码", "商家编码：{0}", false));
            fieldLayout.Children.Add(CreateFieldLabel(nameScope, "商品折扣", "商品折扣", "商品折扣：{0:0.##}", false));
            fieldLayout.Children.Add(CreateFieldLabel(nameScope, "积分金额", "积分金额", "积分金额：{0:0.##}", false));
            fieldLayout.Children.Add(CreateFieldLabel(nameScope, "预警下限", "预警下限", "预警下限：{0:0.##}", false));
            fieldLayout.Children.Add(CreateFieldLabel(nameScope, "库存数量", "数量", "库存数量：{0:0.##}", false));
            fieldLayout.Children.Add(CreateFieldLabel(nameScope, "最低限价", "最低限价", "最低限价：{0:0.##}", false));
            fieldLayout.Children.Add(CreateFieldLabel(nameScope, "普通限价", "普通限价", "普通限价1：{0:0.##}", false));
            fieldLayout.Children.Add(CreateFieldLabel(nameScope, "默认进价", "默认进价", "默认进价2：{0:0.##}", false));
            fieldLayout.Children.Add(CreateFieldLabel(nameScope, "是否已停用", "是否已停用", "是否已停用：{0}", false));
            fieldLayout.Children.Add(CreateFieldLabel(nameScope, "是否特价商品", "是否特价商品", "是否特价商品：{0}", false));
            fieldLayout.Children.Add(CreateFieldLabel(nameScope, "是否计算库存", "是否计算库存", "是否计算库存：{0}", false));
            fieldLayout.Children.Add(CreateFieldLabel(nameScope, "是否启用序列号", "是否启用序列号", "是否启用序列号：{0}", false));
            grid.Children.Add(fieldLayout);

            cell.View = grid;
            return cell;
        }

        private Label CreateFieldLabel(INameScope nameScope, string name, string path, string stringFormat, bool labelEndStyle)
        {
            var label = new Label
            {
                FontSize = 13,
                Margin = new Thickness(10, 3, 0, 3)
            };
            // The LabelEnd style is applied only when requested. FontSize and Margin are set
            // locally, so they override any matching setters in that style.
            if (labelEndStyle)
                label.Style = (Style)FindResource("LabelEnd");
            label.SetBinding(Label.TextProperty, new Binding(path, stringFormat: stringFormat));
            RegisterName(nameScope, name, label);
            return label;
        }

        /// <summary>
        /// StyleId is filled in only when it is still null, so an id that was already assigned is
        /// kept. Newly built elements therefore take their registered name.
        /// </summary>
        private static void RegisterName(INameScope nameScope, string name, Element element)
        {
            nameScope.RegisterName(name, element);
            if (element.StyleId == null)
                element.StyleId = name;
        }

        /// <summary>
        /// A key found in neither dictionary makes the application dictionary's indexer throw.
        /// Callers cast the result, so a resource of the wrong type also throws.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }
    }
}
