/*
 * Builds one tappable row with a CheckBox for each name in allColumnNames, checked in advance when
 * the name appears in selectedColumnNames. 确定 joins the checked names in allColumnNames order,
 * sends them under "SelectDgvColumn" with this view as the sender, and closes through
 * Service_导航.CloseDialog. parentWindowType is only stored here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace Frame
{
    /// <summary>
    /// 列表显示列设置小窗口：逐列勾选，确定时以 "SelectDgvColumn" 发出选中的列(逗号分隔，按全部列的顺序)
    /// </summary>
    public class SelectedColumn : ContentView
    {
        public Type parentWindowType { get; set; }

        public SelectedColumn(string allColumnNames, string selectedColumnNames, Type parentWindowType)
        {
            this.parentWindowType = parentWindowType;
            string[] selected = (selectedColumnNames ?? "").Split(',');
            var checks = new List<KeyValuePair<string, CheckBox>>();
            var list = new StackLayout { Spacing = 0 };
            foreach (string name in (allColumnNames ?? "").Split(',').Where(s => s != ""))
            {
                // Matching is exact and names are not trimmed. For example, all "a,b" with
                // selected "a, b" checks only "a", because " b" does not equal "b".
                var check = new CheckBox { Checked = selected.Contains(name), WidthRequest = 30, HeightRequest = 30, VerticalOptions = LayoutOptions.Center };
                checks.Add(new KeyValuePair<string, CheckBox>(name, check));
                var row = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HeightRequest = 40,
                    Padding = new Thickness(20, 0),
                    Children = { check, new Label { Text = name, FontSize = 14, VerticalOptions = LayoutOptions.Center } }
                };
                var tap = new TapGestureRecognizer();
                // Tapping anywhere on the row flips the same Checked value that tapping the box
                // flips.
                tap.Tapped += (sender, e) => check.Checked = !check.Checked;
                row.GestureRecognizers.Add(tap);
                list.Children.Add(row);
            }
            var btn_确定 = new Button { Text = "确定", Margin = new Thickness(20, 5) };
            btn_确定.Clicked += async (sender, e) =>
            {
                // For example, all "名称,数量,单价" with 单价 and 名称 checked gives "名称,单价". With nothing
                // checked, the result is "".
                string ret = string.Join(",", checks.Where(c => c.Value.Checked).Select(c => c.Key));
                MessagingCenter.Send(this, "SelectDgvColumn", ret);
                await Service_导航.CloseDialog();
            };
            // Each row is 40 high, plus 60 for the button. Five columns, for example, give 5 × 40
            // + 60 = 260.
            HeightRequest = checks.Count * 40 + 60;
            Content = new StackLayout { Children = { new ScrollView { Content = list, VerticalOptions = LayoutOptions.FillAndExpand }, btn_确定 } };
        }
    }
}
