/*
 * Drives the employee editor. InitializeAsync either starts a blank Employee with the first gender
 * and today's birth date, or edits a JSON copy of the row it is given. The save and delete
 * commands call the employee business layer, send RefreshEmployee on success and close the window;
 * a business error is shown as a toast and leaves the window open.
 */
using Acr.UserDialogs;
using Business;
using Frame;
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// Window to add (null parameter) or edit/delete (an Employee row) one employee. A copy is
    /// edited, so the list row changes only after the list reloads.
    /// </summary>
    public class EditEmployeeViewModel : ViewModelBase
    {
        private Employee _Employee;
        public Employee Employee
        {
            get { return _Employee; }
            set { _Employee = value; OnPropertyChanged("Employee"); }
        }

        private ObservableCollection<string> _性别s;
        public ObservableCollection<string> 性别s
        {
            get { return _性别s; }
            set { _性别s = value; OnPropertyChanged("性别s"); }
        }

        private bool _IsCreateNew;
        public bool IsCreateNew
        {
            get { return _IsCreateNew; }
            set { _IsCreateNew = value; OnPropertyChanged("IsCreateNew"); }
        }

        public ICommand SaveEmployee_Command => new Command<object>(async obj =>
        {
            // The same call serves both a new and an existing employee; the business layer decides
            // from the Employee it receives.
            BizResult<bool> result = Biz_所有业务.doc_员工.Save_员工(Employee);
            if (!string.IsNullOrEmpty(result.ErrorMessage))
            {
                Toast(result.ErrorMessage);
                return;
            }
            // RefreshEmployee is sent before closing so the list reloads and picks up the edited
            // copy.
            MessagingCenter.Send(this, "RefreshEmployee");
            await Service_导航.CloseWindows();
        });

        public ICommand DeleteEmployee_Command => new Command<object>(async obj =>
        {
            // Nothing is deleted unless the user confirms.
            if (!await ShowConfirmAsync("确认删除此员工吗?", "提示", "确认", "取消"))
            {
                return;
            }
            BizResult<bool> result = Biz_所有业务.doc_员工.Delete_员工(Employee.员工ID);
            if (!string.IsNullOrEmpty(result.ErrorMessage))
            {
                Toast(result.ErrorMessage);
                return;
            }
            MessagingCenter.Send(this, "RefreshEmployee");
            await Service_导航.CloseWindows();
        });

        public override void InitializeAsync(object obj)
        {
            // The gender choices are fixed to these two values, and a new employee starts with the
            // first one.
            性别s = new ObservableCollection<string>() { "男", "女" };
            if (obj == null)
            {
                IsCreateNew = true;
                Employee = new Employee();
                Employee.性别 = 性别s[0];
                Employee.出生日期 = DateTime.Now.Date;
                // A new employee returns here, so IsShowMenu stays unset and no delete menu is
                // offered.
                return;
            }
            IsCreateNew = false;
            Employee = JsonUtil.Copy<Employee>(obj);
            // Delete is offered from the menu for an existing employee only.
            IsShowMenu = true;
        }

        public override void OnEvent_请求弹出菜单列表()
        {
            // New employees get no action sheet.
            if (!IsCreateNew)
            {
                Service_对话框.ActionSheet(this.GetType(), "",
                    new ActionSheetOption("删除员工", () =>
                    {
                        DeleteEmployee_Command.Execute(null);
                    }));
            }
        }
    }
}
