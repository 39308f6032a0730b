/*
 * Lists employees of the chosen kind and lets the user open the editor or pick the visible
 * columns. InitializeAsync sets up the column names, subscribes to messages and loads the list.
 * RefreshEmployee_Command queries the business layer for EmployeeType_Now and fills Employees.
 * Saves in the employee editor and choices in the column selector arrive as messages; each one
 * scrolls to the top and reloads. Closing the page removes both subscriptions.
 */
using Acr.UserDialogs;
using Business;
using Frame;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// Employee list filtered by kind (all, buyers, sales staff, storekeepers), with a column
    /// chooser and the employee editor.
    /// </summary>
    public class EmployeeManagerViewModel : ListViewModelBase
    {
        #region 属性
        /// <summary>
        /// Static, so every instance shares these comma-separated column lists; InitializeAsync and
        /// the column message rewrite them.
        /// </summary>
        public static string AllColumnNames { get; set; } = "";
        public static string SelectedColumnNames { get; set; } = "";

        private ObservableCollection<Employee> _Employees;
        public ObservableCollection<Employee> Employees
        {
            get => _Employees;
            set { _Employees = value; OnPropertyChanged(nameof(Employees)); }
        }

        private ObservableCollection<EmployeeType> _EmployeeTypes;
        public ObservableCollection<EmployeeType> EmployeeTypes
        {
            get => _EmployeeTypes;
            set { _EmployeeTypes = value; OnPropertyChanged(nameof(EmployeeTypes)); }
        }

        private EmployeeType _EmployeeType_Now;
        public EmployeeType EmployeeType_Now
        {
            get => _EmployeeType_Now;
            set { _EmployeeType_Now = value; OnPropertyChanged(nameof(EmployeeType_Now)); }
        }
        #endregion

        #region 命令
        public ICommand RefreshEmployee_Command => new Command<object>(obj =>
        {
            // A fresh collection is assigned before the query, so a failed query leaves the list
            // empty rather than stale.
            Employees = new ObservableCollection<Employee>();
            BizResult<IList<Employee>> rs = Biz_所有业务.doc_员工.Query_员工(EmployeeType_Now);
            if (!string.IsNullOrEmpty(rs.ErrorMessage))
            {
                Toast(rs.ErrorMessage);
                return;
            }
            if (rs.Result_Data != null && rs.Result_Data.Count > 0)
            {
                ToolHepler.AddRange(Employees, rs.Result_Data);
            }
        });

        public ICommand QueryEmployeeDetail_Command => new Command<object>(async obj =>
        {
            // A null item opens nothing; otherwise the selected employee becomes the editor's
            // navigation data.
            if (obj == null) return;
            await Service_导航.ShowWindows(typeof(EditEmployeeViewModel), obj, false, "编辑员工");
        });

        public ICommand CreateEmployee_Command => new Command<object>(async obj =>
        {
            await Service_导航.ShowWindows(typeof(EditEmployeeViewModel), null, false, "新增员工");
        });

        public ICommand RefreshCustomColumn_Command => new Command<object>(async obj =>
        {
            await Service_导航.ShowDialog(new SelectedColumn(AllColumnNames, SelectedColumnNames, this.GetType()));
        });
        #endregion

        public override void InitializeAsync(object navigationData)
        {
            // Every optional column the chooser can offer, as a comma-separated list.
            AllColumnNames = "性别,职务,住址,备注,提成比例,联系电话,身份证号,出生日期,是否为采购员,是否为业务员,是否为库管员";
            // The first open stores a narrower default column set.
            if (!global_Set.Instance.NoFirstOpenEmployeeManager)
            {
                Base_GlobalSet._instant.AddOrUpdateValue(this.GetType().ToString(), "职务,联系电话,是否为采购员,是否为业务员");
            }
            // The stored choice is keyed by this type's full name; with nothing stored, all
            // columns show.
            SelectedColumnNames = Base_GlobalSet._instant.GetValueOrDefault(this.GetType().ToString(), AllColumnNames);
            // The lists are handed to the base class before its InitializeAsync and read back
            // after it, so any change the base class makes is kept here.
            BaseAllColumnNames = AllColumnNames;
            BaseSelectedColumnNames = SelectedColumnNames;
            base.InitializeAsync(navigationData);
            AllColumnNames = BaseAllColumnNames;
            SelectedColumnNames = BaseSelectedColumnNames;
            this.SetListViewRowHeight();
            // Set after the first opening so that the default above is written only once.
            global_Set.Instance.NoFirstOpenEmployeeManager = true;

            IsShowMenu = true;
            EmployeeTypes = new ObservableCollection<EmployeeType>() { EmployeeType.全部员工, EmployeeType.采购员, EmployeeType.业务员, EmployeeType.库管员 };
            // Starts with all employees. RefreshEmployee_Command reads EmployeeType_Now when it
            // runs, so changing it and refreshing filters the list.
            EmployeeType_Now = EmployeeTypes[0];
            // These subscriptions are paired with do_注销消息, which OnEvent_关闭页 calls.
            do_注册消息();
            RefreshEmployee_Command.Execute(null);
        }

        public override void OnEvent_请求弹出菜单列表()
        {
            // The current selection is passed as the parameter, but the command ignores it and
            // hands both static lists to the chooser.
            Service_对话框.ActionSheet(this.GetType(), "",
                new ActionSheetOption("自定义列", () => { RefreshCustomColumn_Command.Execute(SelectedColumnNames); }));
        }

        public override bool OnEvent_关闭页()
        {
            do_注销消息();
            return base.OnEvent_关闭页();
        }

        #region 消息
        private void do_注册消息()
        {
            MessagingCenter.Subscribe<EditEmployeeViewModel>(this, "RefreshEmployee", sender =>
            {
                MessagingCenter.Send(this, "ScrollTop");
                RefreshEmployee_Command.Execute(null);
            });
            MessagingCenter.Subscribe<SelectedColumn, string>(this, "SelectDgvColumn", (sender, arg) =>
            {
                // Column selectors opened by other pages send the same message; only one whose
                // parent type is this page applies here.
                if (sender.parentWindowType != this.GetType()) return;
                SelectedColumnNames = arg;
                BaseAllColumnNames = AllColumnNames;
                BaseSelectedColumnNames = SelectedColumnNames;
                this.SetListViewRowHeight();
                // The choice is stored under the same key that InitializeAsync reads.
                Base_GlobalSet._instant.AddOrUpdateValue(this.GetType().ToString(), arg);
                MessagingCenter.Send(this, "ScrollTop");
                RefreshEmployee_Command.Execute(null);
            });
        }

        private void do_注销消息()
        {
            MessagingCenter.Unsubscribe<EditEmployeeViewModel>(this, "RefreshEmployee");
            MessagingCenter.Unsubscribe<SelectedColumn, string>(this, "SelectDgvColumn");
        }
        #endregion
    }
}
