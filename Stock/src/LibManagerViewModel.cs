/*
 * Manages a warehouse list page: it holds a state filter, a name filter and the loaded list of Lib
 * records, and reloads that list through Biz_所有业务.doc_仓库.Query_仓库 whenever the refresh command
 * runs. InitializeAsync subscribes to the "RefreshLibs" message from EditLibViewModel, fills the
 * three states, selects the first one and starts the first load. The create and detail commands
 * open the EditLibViewModel dialog. Closing the page unsubscribes and stores the in-stock
 * warehouses in global_Set.Instance.libList.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Business;
using Frame;
using Xamarin.Forms;

namespace Stock
{
    public class LibManagerViewModel : ViewModelBase
    {
        ObservableCollection<Lib> _Libs;

        public ObservableCollection<Lib> Libs
        {
            get => _Libs;
            set
            {
                _Libs = value; OnPropertyChanged();
            }
        }

        ObservableCollection<Lib_State> _libStates;

        public ObservableCollection<Lib_State> libStates
        {
            get => _libStates;
            set
            {
                _libStates = value; OnPropertyChanged();
            }
        }

        Lib_State _libState_Now;
        public Lib_State libState_Now
        {
            get => _libState_Now;
            set
            {
                _libState_Now = value; OnPropertyChanged();
            }
        }

        string _仓库名称;

        public string 仓库名称
        {
            get => _仓库名称;
            set
            {
                _仓库名称 = value; OnPropertyChanged();
            }
        }




        /// <summary>
        /// Each get builds a new Command, which only sends the "LibSearch" message; any search UI
        /// is left to whoever subscribes.
        /// </summary>
        public ICommand SearchLib_Command
        {
            get
            {
                return new Command(async (info) =>
                {
                    MessagingCenter.Send(this, "LibSearch");
                });
            }
        }


        public ICommand RefreshLib_Command
        {
            get
            {
                return new Command(async (obj) =>
                {
                   // Libs is created lazily and then cleared in place, so bound views keep the
                   // same collection. On a query error the list stays empty and a toast shows the
                   // message.
                   if (Libs == null) Libs = new ObservableCollection<Lib>();
                    Libs.Clear();
                    
                    var orders = Biz_所有业务.doc_仓库.Query_仓库(libState_Now,仓库名称);
                    if (!string.IsNullOrEmpty(orders.ErrorMessage)) { Toast(orders.ErrorMessage); return; }
                    if (orders.Result_Data != null && orders.Result_Data.Count > 0)
                    {
                        Libs.AddRange(orders.Result_Data);
                    }
                });
            }
        }

        public ICommand QueryLibDetail_Command
        {
            get
            {
                return new Command(async (obj) =>
                {
                    // A null parameter does nothing; any other value must be a Lib and is passed
                    // as the dialog data.
                    if (obj == null) return;
                    var d = (Lib)obj;



                        await Service_导航.ShowDialog(typeof(EditLibViewModel), d, "修改仓库资料");




                });
            }
        }



        public ICommand CreateLib_Command
        {
            get
            {
                return new Command(async (obj) =>
               {
                   // Passing null as the data opens the same dialog as the detail command, but
                   // with the add title.
                   await Service_导航.ShowDialog(typeof(EditLibViewModel), null, "新增仓库资料");
               });
            }
        }




        public override void InitializeAsync(object navigationData)
        {
            IsShowCreate = true; IsShowQuery = true;
            do_注册消息();
            // libState_Now is set before the refresh, so the first query filters by the first
            // state, 仓库中, and the current 仓库名称.
            libStates = new ObservableCollection<Lib_State>() { Lib_State.仓库中,Lib_State.出店中,Lib_State.报废 };
            libState_Now = libStates[0];
            RefreshLib_Command.Execute(null);

        }

        public void do_注销消息()
        {
            // 注销消息
            MessagingCenter.Unsubscribe<EditLibViewModel>(this, "RefreshLibs");
        }
        public void do_注册消息()
        {
            MessagingCenter.Subscribe<EditLibViewModel>(
                this,
                "RefreshLibs",
                async (sender) =>
                {
                    // When EditLibViewModel sends "RefreshLibs", the list is reloaded with the
                    // current filters.
                    RefreshLib_Command.Execute(null);
                });
        }


        public override bool OnEvent_关闭页()
        {
            // If the query fails, a toast shows the error and false is returned without calling
            // the base method, leaving libList unchanged.
            do_注销消息();
            // This query ignores the page filters and uses the in-stock state with an empty name.
            var orders = Biz_所有业务.doc_仓库.Query_仓库(Lib_State.仓库中, "");
            if (!string.IsNullOrEmpty(orders.ErrorMessage)) { Toast(orders.ErrorMessage); return false; }
            global_Set.Instance.libList = orders.Result_Data;
            return base.OnEvent_关闭页();
        }

        public override void OnEvent_执行新增命令()
        {
            CreateLib_Command.Execute(null);
        }
        public override void OnEvent_执行查询命令()
        {
            MessagingCenter.Send(this, "LibSearch");
        }
    }
}
