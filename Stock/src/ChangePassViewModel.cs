/*
 * Checks that the two new entries match, sends the old and new passwords MD5-hashed to the
 * operator service, and on success updates the remembered credentials before closing the window.
 */
using Business;
using Frame;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// Changes the signed-in operator's password; a remembered password is updated too so the
    /// next automatic login still works.
    /// </summary>
    public class ChangePassViewModel : ViewModelBase
    {
        private string _原密码, _新密码, _确认密码;
        public string 原密码 { get => _原密码; set { _原密码 = value; OnPropertyChanged(); } }
        public string 新密码 { get => _新密码; set { _新密码 = value; OnPropertyChanged(); } }
        public string 确认密码 { get => _确认密码; set { _确认密码 = value; OnPropertyChanged(); } }

        public ICommand SavePass_Command => new Command<object>(async obj =>
        {
            // Null entries count as empty, so two blank fields match.
            if ((新密码 ?? "") != (确认密码 ?? ""))
            {
                Toast("两次输入的新密码不一致");
                return;
            }
            Operator nowOperator = global_Set.Instance.nowOperator;
            // The service reports failure either as an error message or as a false result; both
            // are checked, in that order, before anything local changes.
            var rs = Biz_所有业务.sys_操作员.Set_操作员密码(nowOperator.操作员ID, (原密码 ?? "").MD5_Encrypt(), (新密码 ?? "").MD5_Encrypt());
            if (!string.IsNullOrEmpty(rs.ErrorMessage))
            {
                Toast(rs.ErrorMessage);
                return;
            }
            if (!rs.Result_Data)
            {
                Toast("修改密码失败");
                return;
            }
            if (global_Set.Instance.IsRemenberPass)
            {
                global_Set.Instance.LastPassWord = 新密码 ?? "";
                ObservableCollection<OperatorPass> operatorPasses = global_Set.Instance.OperatorPasses;
                if (operatorPasses != null)
                {
                    foreach (OperatorPass operatorPass in operatorPasses)
                    {
                        // Every remembered entry whose name equals the operator's 姓名 is updated,
                        // not just the first.
                        if (operatorPass.操作员名称.Equals(nowOperator.姓名))
                        {
                            operatorPass.操作员密码 = 新密码 ?? "";
                        }
                    }
                    // Written back through the setter after the entries were changed in place.
                    global_Set.Instance.OperatorPasses = operatorPasses;
                }
            }
            Toast("修改成功");
            await Service_导航.CloseWindows();
        });
    }
}
