/*
 * Shows a list of JiFenDuiXian_Query points settings and opens an edit dialog for adding or
 * changing one. The refresh command clears the bound collection, loads every setting through
 * Query_JiFen with an empty argument, and reports any error as a toast. On initialization the view
 * model subscribes to the "RefreshSetJiFen" message from EditSetJiFenDuiXianViewModel, so the list
 * reloads whenever the dialog sends it. Closing the page removes that subscription.
 */
using Business;
using Frame;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;

namespace Stock
{
    public class SetJiFenDuiXianViewModel : ViewModelBase
    {
        /// <summary>
        /// 积分设置列表
        /// </summary>
        private ObservableCollection<JiFenDuiXian_Query> _SetJiFens;

        /// <summary>
        /// 刷新积分设置
        /// </summary>
        public ICommand RefreshJifen_Command
        {
            get
            { 
                // Each read of the property builds a new Command, so InitializeAsync and the
                // message handler can execute it directly.
                return new Command(async (obj) =>
                {
                    if (SetJiFens == null)
                        SetJiFens = new ObservableCollection<JiFenDuiXian_Query>();

                    // The list is cleared before querying, so after a failed query it stays empty
                    // instead of showing stale rows.
                    SetJiFens.Clear();

                    BizResult<IList<JiFenDuiXian_Query>> jifens = Biz_所有业务.libOut_查询.Query_JiFen("");
                        if (!string.IsNullOrEmpty(jifens.ErrorMessage))
                        {
                            Toast(jifens.ErrorMessage);
                            return;
                        }
                        // A null or empty result leaves the list empty and shows no toast.
                        if (jifens.Result_Data != null && jifens.Result_Data.Count > 0)
                        {
                            ToolHepler.AddRange(SetJiFens, jifens.Result_Data);
                        }
                });
            }
        }


        public ICommand QueryJiFenDetail_Command
        {
            get
            {
                return new Command(async (obj) =>
                {
                    if (obj==null)
                    {
                        return;
                    }
                    // A non-null parameter of any other type throws InvalidCastException here.
                    JiFenDuiXian_Query jifen = (JiFenDuiXian_Query)obj;
                    await Service_导航.ShowDialog(typeof(EditSetJiFenDuiXianViewModel), jifen, "修改积分设置");
                });
            }
        }


        public ICommand CreateJiFen_Command {
            get
            {
                return new Xamarin.Forms.Command(async (obj) =>
                {
                    // Passes no item, unlike QueryJiFenDetail_Command, which passes the selected
                    // setting to the same dialog.
                    await Service_导航.ShowDialog(typeof(EditSetJiFenDuiXianViewModel), null, "新增积分设置");
                });
            }
        }


        /// <summary>
        /// 获取/设置 积分设置列表
        /// </summary>
        public ObservableCollection<JiFenDuiXian_Query> SetJiFens
        {
            set
            {
                _SetJiFens = value;
                OnPropertyChanged("SetJiFens"); ;
            }
            get
            {
                return _SetJiFens;
            }
        }
        
        

        public override void InitializeAsync(object navigationData)
        {
            // The subscription is registered before the first load, so later messages from the
            // edit dialog trigger reloads.
            do_注册消息();
            RefreshJifen_Command.Execute(null);
        }

        public void do_注销消息()
        {
            // The sender type and message key must match do_注册消息, or the subscription is left in
            // place.
            MessagingCenter.Unsubscribe<EditSetJiFenDuiXianViewModel>(this, "RefreshSetJiFen");
        }

        public void do_注册消息()
        {
            MessagingCenter.Subscribe<EditSetJiFenDuiXianViewModel>(this, "RefreshSetJiFen", async (sender) =>
            {
                RefreshJifen_Command.Execute(null);
            }, null);
        }
        
        public override bool OnEvent_关闭页()
        {
            do_注销消息();
            return base.OnEvent_关闭页();
        }
    }
}
