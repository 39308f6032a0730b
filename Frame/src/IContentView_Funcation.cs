/*
 * A contract for dialog views that receive untyped data when they open.
 */
namespace Frame
{
    /// <summary>
    /// 自定义小窗口弹出后的初始化
    /// </summary>
    public interface IContentView_Funcation
    {
        void View_InitializeAsync(object navigationData);
    }
}
