/*
 * Backs the operator list page: the refresh command queries operators by the name text and the
 * selected stop-status filter, and fills the bound collection. It assigns each operator an avatar
 * image name, moves stopped operators to the end, and then broadcasts the list to subscribers.
 * Initialization subscribes to the edit page's "RefreshOperatorList" message before the first
 * query, so saving an edit re-runs the same query. Closing the page removes that subscription. The
 * detail and add commands both open EditOperatorViewModel, with the chosen operator for detail or
 * null for add.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using System.Windows.Input;
using Frame;
using Business;
using System.Linq;

namespace Stock
{
    /// <summary>
    /// 操作员
    /// </summary>
    public class OperatorViewModel : ViewModelBase
    {
        #region 查询区域

        private ObservableCollection<Operator> _Operators;
        /// <summary>
        /// 操作员
        /// </summary>
        public ObservableCollection<Operator> Operators
        {
            get { return _Operators; }
            set
            {
                _Operators = value;
                OnPropertyChanged(nameof(Operators));
            }
        }

        private ObservableCollection<Operator_停用> _OperatorTypes;
        public ObservableCollection<Operator_停用> OperatorTypes
        {
            get { return _OperatorTypes; }
            set
            {
                _OperatorTypes = value;
                OnPropertyChanged(nameof(OperatorTypes));
            }
        }

        private Operator_停用 _OperatorTypes_Now;
        public Operator_停用 OperatorTypes_Now
        {
            get { return _OperatorTypes_Now; }
            set
            {
                _OperatorTypes_Now = value;
                OnPropertyChanged(nameof(OperatorTypes_Now));
            }
        }

        private string _OperatorName;
        /// <summary>
        /// 用于查询时的字段
        /// </summary>
        public string OperatorName
        {
            get { return _OperatorName; }
            set
            {
                _OperatorName = value;
                OnPropertyChanged(nameof(OperatorName));
            }
        }

        /// <summary>
        /// 刷新操作命令
        /// </summary>
        public ICommand RefreshOperator_Command
        {
            get
            {
                // Each read of this property builds a new Command, but every instance runs the
                // same query using the current OperatorName and OperatorTypes_Now.
                return new Command((msg) =>
                {
                    BizResult<IList<Operator>> result = Biz_所有业务.sys_操作员.Query_操作员(OperatorName, OperatorTypes_Now);

                    // Any non-empty error message stops the refresh here, so the list keeps its
                    // previous contents.
                    if (!string.IsNullOrEmpty(result.ErrorMessage))
                    {
                        Toast(result.ErrorMessage);
                        return;
                    }

                    // The collection is created only once; later refreshes clear and refill the
                    // same instance instead of replacing it, so no Operators property change is
                    // raised after the first.
                    if (Operators == null)
                        Operators = new ObservableCollection<Operator>();

                    Operators.Clear();
                    if (result.Result_Data != null)
                    {
                        ToolHepler.AddRange(Operators, result.Result_Data);
                    }
                    foreach (var item in Operators)
                    {
                        // Picks one of four image names from two flags: stopped ("是") or not, and
                        // female ("女") or any other value. For example, a stopped male gets
                        // "mandisuse".
                        if (item.是否停用.Equals("是"))
                        {
                            if (item.性别.Equals("女"))
                            {
                                item.头像图片 = "womandisuse";
                            }
                            else
                            {
                                item.头像图片 = "mandisuse";
                            }
                        }
                        else
                        {
                            if (item.性别.Equals("女"))
                            {
                                item.头像图片 = "womanuse";
                            }
                            else
                            {
                                item.头像图片 = "manuse";
                            }
                        }
                    }

                    // Loops over a snapshot, because the collection is changed inside the loop.
                    // Removing and re-adding each stopped operator moves it to the end and keeps
                    // the stopped ones in their original order. For example, [A stopped, B, C
                    // stopped] becomes [B, C, A] and then [B, A, C].
                    foreach (Operator UserItem in Operators.ToList())
                    {
                        if (UserItem.是否停用.Equals("是"))
                        {
                            Operators.Remove(UserItem);
                            Operators.Add(UserItem);
                        }
                    }
                    // Sends the refreshed collection itself, not a copy, to subscribers of
                    // "RefreshOperatorActivity".
                    MessagingCenter.Send<OperatorViewModel, ObservableCollection<Operator>>(this, "RefreshOperatorActivity", Operators);
                });
            }
        }
        #endregion

        /// <summary>
        /// 查看详细命令
        /// </summary>
        public ICommand QueryOperatorDetail_Command
        {
            get
            {
                return new Xamarin.Forms.Command(async (obj) =>
                {
                    // A null parameter means no operator was chosen, so nothing is opened.
                    if (obj == null)
                    {
                        return;
                    }

                    await Service_导航.ShowWindows(typeof(EditOperatorViewModel), (Operator)obj, false, "操作员编辑");
                });
            }
        }

        /// <summary>
        /// 添加命令
        /// </summary>
        public ICommand CreateOperator_Command
        {
            get
            {
                return new Xamarin.Forms.Command(async (obj) =>
                {
                    // Null navigation data opens the edit page with no existing operator.
                    await Service_导航.ShowWindows(typeof(EditOperatorViewModel), null, false, "操作员编辑");
                });
            }
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="navigationData"></param>
        public override void InitializeAsync(object navigationData)
        {
            IsShowQuery = true;
            // The subscription is made before the first refresh, so later edit-page messages reach
            // this instance.
            do_注册消息();
            OperatorTypes = new ObservableCollection<Operator_停用>() { Operator_停用.全部, Operator_停用.否, Operator_停用.是 };
            // The first entry, 全部, is the default filter.
            OperatorTypes_Now = OperatorTypes[0];

            // Runs the initial query right away using the default filter and an unset name.
            RefreshOperator_Command.Execute(null);
        }

        public override void OnEvent_执行查询命令()
        {
            // Only sends a message with no payload; the query itself runs in whatever handles
            // "Operatorsearch".
            MessagingCenter.Send<OperatorViewModel>(this, "Operatorsearch");
        }

        /// <summary>
        /// 关闭页面
        /// </summary>
        /// <returns></returns>
        public override bool OnEvent_关闭页()
        {
            // The subscription is removed before the base close logic, so edits made after closing
            // no longer refresh this instance.
            do_注销消息();
            return base.OnEvent_关闭页();
        }

        /// <summary>
        /// 注销消息
        /// </summary>
        public void do_注销消息()
        {
            MessagingCenter.Unsubscribe<EditOperatorViewModel>(this, "RefreshOperatorList");
        }

        /// <summary>
        /// 注册消息
        /// </summary>
        public void do_注册消息()
        {
            //刷新栈底页面列表
            MessagingCenter.Subscribe<EditOperatorViewModel>(this, "RefreshOperatorList", (sender) =>
            {
                // Re-runs the query with whatever name and filter are currently set.
                RefreshOperator_Command.Execute(null);
            });
        }
    }
}
