/*
 * Renders one parent category label above a hidden stack of child labels built from ItemSource.
 * Selection state lives in IsChecked, ItemChecked and each child's IsCheck. Every change goes
 * through Refresh, which recolors the labels and shows the children when either the parent or a
 * child is selected. Tapping the parent only raises click, so the owner decides whether to set
 * IsChecked. Tapping a child toggles it as a single choice and raises itemClick.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Business;
using Xamarin.Forms;

namespace Frame
{
    /// <summary>
    /// 商品分类树的一个上级分类：点上级分类发出 click，点下级分类(单选，再点取消)发出 itemClick；
    /// 上级或其下级被选中时展开下级分类。
    /// </summary>
    public class NewTreeView : StackLayout
    {
        public event Action<object> click;
        public event EventHandler<SelectedItemChangedEventArgs> itemClick;

        readonly Label label_上级 = new Label { FontSize = 14, Padding = new Thickness(10, 12) };
        readonly StackLayout layout_下级 = new StackLayout { Spacing = 0, IsVisible = false };
        GoodsType上级 _ItemSource;
        bool _IsChecked, _ItemChecked;

        public NewTreeView()
        {
            Spacing = 0;
            var tap = new TapGestureRecognizer();
            tap.Tapped += (sender, e) => click?.Invoke(this);
            label_上级.GestureRecognizers.Add(tap);
            Children.Add(label_上级);
            Children.Add(layout_下级);
        }

        public GoodsType上级 ItemSource
        {
            get { return _ItemSource; }
            set
            {
                _ItemSource = value;
                label_上级.Text = value?.父级分类?.名称;
                layout_下级.Children.Clear();
                // A null ItemSource or a null 子级分类 gives no child labels.
                List<GoodsTypeQuery> items = value?.子级分类?.ToList() ?? new List<GoodsTypeQuery>();
                for (int i = 0; i < items.Count; i++)
                {
                    GoodsTypeQuery item = items[i];
                    // The loop variable of a for loop is shared across iterations, so it is copied
                    // here to give each tap handler its own position.
                    int index = i;
                    var label = new Label { Text = item.名称, FontSize = 13, Padding = new Thickness(25, 10, 10, 10) };
                    var tap = new TapGestureRecognizer();
                    tap.Tapped += (sender, e) => Item_Tapped(item, index);
                    label.GestureRecognizers.Add(tap);
                    layout_下级.Children.Add(label);
                }
                Refresh();
            }
        }

        /// <summary>上级分类是否选中</summary>
        public bool IsChecked
        {
            get { return _IsChecked; }
            set { _IsChecked = value; Refresh(); }
        }

        /// <summary>是否有下级分类选中；设为 false 时清除下级分类的选中</summary>
        public bool ItemChecked
        {
            get { return _ItemChecked; }
            set
            {
                _ItemChecked = value;
                // Only false clears the children. Setting true changes no child's IsCheck.
                if (!value && _ItemSource?.子级分类 != null)
                {
                    foreach (GoodsTypeQuery item in _ItemSource.子级分类)
                        item.IsCheck = false;
                }
                Refresh();
            }
        }

        void Item_Tapped(GoodsTypeQuery item, int index)
        {
            // The new state is read before all the children are cleared. Tapping the selected
            // child therefore unselects it, and tapping another child moves the selection: with
            // child 1 selected, tapping child 2 clears 1 and checks 2.
            bool check = !item.IsCheck;
            foreach (GoodsTypeQuery other in _ItemSource.子级分类)
                other.IsCheck = false;
            item.IsCheck = check;
            // This writes the field and skips the setter. Unselecting the only selected child
            // leaves it false, so the children collapse unless the parent is checked.
            _ItemChecked = check;
            Refresh();
            itemClick?.Invoke(this, new SelectedItemChangedEventArgs(item, index));
        }

        void Refresh()
        {
            label_上级.TextColor = _IsChecked ? Color.FromHex("#FF8C00") : Color.Black;
            label_上级.BackgroundColor = _IsChecked ? Color.White : Color.Transparent;
            // Children stay visible while a child is selected, even when the parent is not
            // checked.
            layout_下级.IsVisible = _IsChecked || _ItemChecked;
            List<GoodsTypeQuery> items = _ItemSource?.子级分类?.ToList() ?? new List<GoodsTypeQuery>();
            // Colors are matched by position, relying on the labels having been built from the
            // same 子级分类 sequence. The bound stops at the shorter list if 子级分类 has changed since
            // then.
            for (int i = 0; i < items.Count && i < layout_下级.Children.Count; i++)
                ((Label)layout_下级.Children[i]).TextColor = items[i].IsCheck ? Color.FromHex("#FF8C00") : Color.Black;
        }
    }
}
