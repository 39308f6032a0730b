/*
 * Rebuilds the base class's menu list so the buttons already shown come first and ticked, followed
 * by every other known button unticked; the combined list then passes through Get_操作员权限 before
 * display.
 */
using Business;
using Frame;
using System.Collections.ObjectModel;
using System.Linq;

namespace Stock
{
    /// <summary>
    /// 更多功能：首页显示的功能。首页已有的排在前面并勾选，其余有权限的功能排在后面；
    /// 勾选决定显示哪些，长按上移/下移决定顺序，保存后首页按此显示
    /// </summary>
    public class CustomerMenuViewModel : TestPageViewModel
    {
        public override void InitializeAsync(object navigationData)
        {
            base.InitializeAsync(navigationData);
            // Copied to a list so the base list can be replaced below.
            var shown = MenuButtonList.ToList();
            // ID 0 carries only a right
            var rest = global_Set.Instance.AllMenuButtonRight.Where(m => m.MenubuttonRightID != 0 && !shown.Any(s => s.MenubuttonRightID == m.MenubuttonRightID)).ToList();
            shown.ForEach(m => m.IsShowMain = true);
            rest.ForEach(m => m.IsShowMain = false);
            MenuButtonList = new ObservableCollection<MenuButtonRight>(Biz_所有业务.sys_操作员.Get_操作员权限(shown.Concat(rest).ToList()));
        }
    }
}
