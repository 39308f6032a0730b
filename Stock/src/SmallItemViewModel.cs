/*
 * Shows and manages the small items of one SmallItemsType, which navigation data supplies.
 * Initialization subscribes to save and delete messages from EditSmallItemViewModel, stores the
 * type, and then loads the list. Each later message, and each successful delete, runs the refresh
 * command again, which replaces the whole collection. The create and detail commands open the edit
 * dialog, and closing the page removes the message subscriptions.
 */
using Business;
using Frame;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;

namespace Stock
{
    public class SmallItemViewModel : ViewModelBase
    {
        #region  *******************************  属性  *******************************

        private SmallItemsType _DataType;

        private ObservableCollection<SmallItems> _ItemData;

        #region  *******************************  命令  *******************************
        /// <summary>
        /// 刷新数据
        /// </summary>
        public ICommand RefreshData_Command
        {
            get
            {
                // Each read of this property builds a new Command. Running it swaps in an empty
                // collection before the query, so a failed query leaves the list empty rather than
                // showing the old items.
                return new Command(async obj =>
                {
                    ItemData = new ObservableCollection<SmallItems>();
                    BizResult<IList<SmallItems>> _QueryResult = Biz_所有业务.doc_小资料.Query_小资料(DataType, "");
                    if (!string.IsNullOrEmpty(_QueryResult.ErrorMessage))
                    {
                        this.Toast(_QueryResult.ErrorMessage);
                        return;
                    }
                    // When the result is null or has no rows, the fresh empty collection stays
                    // bound.
                    if (_QueryResult.Result_Data != null && _QueryResult.Result_Data.Count > 0)
                    {
                        ItemData.AddRange(_QueryResult.Result_Data);
                    }
                });
            }
        }
        /// <summary>
        /// 新建小资料
        /// </summary>
        public ICommand CreateNewSmallItem_Command
        {
            get
            {
                return new Command(async obj =>
                {
                    // The dialog gets a new SmallItems built from an empty first argument and the
                    // type's enum name. Its title is "新建" followed by that same enum name.
                    await Service_导航.ShowDialog(typeof(EditSmallItemViewModel), new SmallItems("", DataType.ToString()), "新建" + DataType.ToString());

                });
            }
        }
        /// <summary>
        /// 查看小资料详情
        /// </summary>
        public ICommand QuerySmallItemDetail_Command
        {
            get
            {
                return new Command(async obj =>
                {
                    // The parameter is cast directly, so anything other than a SmallItems throws
                    // here. The delete command instead uses a soft cast.
                    BizResult<SmallItems> _QueryResult = Biz_所有业务.doc_小资料.Query_小资料detail(((SmallItems)obj).MainID);
                    if (!string.IsNullOrEmpty(_QueryResult.ErrorMessage))
                    {
                        this.Toast(_QueryResult.ErrorMessage);
                        return;
                    }

                    if (_QueryResult.Result_Data != null)
                    {
                        // The edit dialog opens only when the detail query returns an item. A null
                        // result does nothing, with no message shown.
                        await Service_导航.ShowDialog(typeof(EditSmallItemViewModel), _QueryResult.Result_Data, "修改" + DataType.ToString());
                    }
                });
            }
        }
        /// <summary>
        /// 删除小资料
        /// </summary>
        public ICommand DeleteSmallItem_Command
        {
            get
            {
                return new Command(async obj =>
                {
                    // A null parameter, or one that is not a SmallItems, ends the command
                    // silently.
                    SmallItems deleteSmall = obj as SmallItems;
                    if (deleteSmall == null)
                    {
                        return;
                    }
                    // Nothing is deleted unless the user picks the confirm button.
                    if (!await this.ShowConfirmAsync("确认删除吗?", "提示", "确认", "取消"))
                    {
                        return;
                    }
                    BizResult<Boolean> _Result = Biz_所有业务.doc_小资料.Delete_小资料(deleteSmall.MainID);
                    if (!string.IsNullOrEmpty(_Result.ErrorMessage))
                    {
                        this.Toast(_Result.ErrorMessage);
                        return;
                    }
                    // After a successful delete, the list is reloaded from the business layer. The
                    // deleted row is not removed locally.
                    RefreshData_Command.Execute(null);

                });
            }
        }
        #endregion
       /// <summary>
       /// 小资料类型
       /// </summary>
        public SmallItemsType DataType
        {
            get => _DataType;
            set
            {
                _DataType = value;
                this.OnPropertyChanged(nameof(DataType));
            }
        }
        /// <summary>
        /// 小资料数据
        /// </summary>
        public ObservableCollection<SmallItems> ItemData
        {
            get => _ItemData;
            set
            {
                _ItemData = value;
                this.OnPropertyChanged(nameof(ItemData));
            }
        }
        #endregion

        #region  *******************************  初始化方法  *******************************
        /// <summary>
        /// 初始化方法
        /// </summary>
        public override void InitializeAsync(object navigationData)
        {
            do_注册消息();
            // navigationData must be a boxed SmallItemsType, or the cast throws. The type is set
            // before the refresh so the query uses it.
            DataType = (SmallItemsType)navigationData;
            RefreshData_Command.Execute(null);
        }
        #endregion
        #region  *******************************  方法  *******************************
        public void do_注册消息()
        {
            // Both messages only trigger a reload, and the sender is ignored. They are keyed to
            // this instance, so the matching unsubscribe in do_注销消息 must run.
            MessagingCenter.Subscribe(this, "DeleteSmallItem", async (EditSmallItemViewModel sender) =>
            {
                RefreshData_Command.Execute(null);
            });
            MessagingCenter.Subscribe(this, "SaveSmallItem", async (EditSmallItemViewModel sender) =>
            {
                RefreshData_Command.Execute(null);
            });
        }
        public void do_注销消息()
        {
            MessagingCenter.Unsubscribe<EditSmallItemViewModel>(this, "DeleteSmallItem");
            MessagingCenter.Unsubscribe<EditSmallItemViewModel>(this, "SaveSmallItem");
        }

        public override bool OnEvent_关闭页()
        {
            // Unsubscribing before the base close keeps a closed page from reloading when an edit
            // dialog later saves or deletes.
            this.do_注销消息();
            return base.OnEvent_关闭页();
        }
        #endregion
    }
}
