/*
 * Drives a two-level goods category picker. It loads all categories through
 * Biz_所有业务.doc_商品.Query_商品分类 and treats three-character codes as parents. Six-character codes go
 * under the parent whose code matches their first three characters. Items_上级分类 holds the parents
 * and Items_下级分类 holds the selected parent's children. The edit and confirm commands act on the
 * selected child when there is one and otherwise on the selected parent. Confirming sends the
 * choice over MessagingCenter under messagekey, which comes from the navigation data, and then
 * closes the view.
 */
using Business;
using Frame;
using System;
using System.Collections.Generic;
using System.Windows.Input;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Acr.UserDialogs;

namespace Stock
{
    public class SelectGoodsClassViewModel : ViewModelBase
    {
        private ObservableCollection<ObservableCollection<GoodsTypeQuery>> _GoodsTypeDatas;

        public ObservableCollection<ObservableCollection<GoodsTypeQuery>> GoodsTypeDatas
        {
            get { return _GoodsTypeDatas; }
            set { _GoodsTypeDatas = value; OnPropertyChanged("GoodsTypeDatas"); }
        }

        /// <summary>
        /// Each entry pairs a parent category (父级分类) with its own child list (子级分类), which
        /// RefreshGoodsClass_Command fills.
        /// </summary>
        private ObservableCollection<GoodsType上级> _Items_上级分类;
        public ObservableCollection<GoodsType上级> Items_上级分类
        {
            get { return _Items_上级分类; }
            set { _Items_上级分类 = value; OnPropertyChanged("Items_上级分类"); }
        }
        /// <summary>
        /// Holds a copy of the selected parent's 子级分类, refilled by SelectedSuperior_Command, rather
        /// than the list itself.
        /// </summary>
        private ObservableCollection<GoodsTypeQuery> _Items_下级分类;
        public ObservableCollection<GoodsTypeQuery> Items_下级分类
        {
            get { return _Items_下级分类; }
            set { _Items_下级分类 = value; OnPropertyChanged("Items_下级分类"); }
        }
        /// <summary>
        /// With a parent selected, the editor receives that parent's 分类ID so a new category can be
        /// created under it; with none it receives null.
        /// </summary>
        public ICommand AddGoodsClass_Command
        {
            get
            {
                return new Command(async obj =>
                {
                    if (SelectNow_上级分类 == null)
                    {
                        await Service_导航.ShowDialog(typeof(EditGoodsClassViewModel), null, "新增商品分类");
                    }
                    else
                    {
                        await Service_导航.ShowDialog(typeof(EditGoodsClassViewModel), SelectNow_上级分类.父级分类.分类ID, "新增商品分类");
                    }
                });
            }
        }

        /// <summary>
        /// The selected child takes precedence over the selected parent. The editor receives the
        /// selected GoodsTypeQuery or GoodsType上级 object itself, not an ID.
        /// </summary>
        public ICommand EditGoodsClass_Command
        {
            get
            {
                return new Command(async obj =>
                {
                    if (SelectNow_下级分类!=null)
                    {
                        await Service_导航.ShowDialog(typeof(EditGoodsClassViewModel), SelectNow_下级分类, "编辑商品分类");
                    }
                    else
                    {
                        if (SelectNow_上级分类 == null)
                        {
                            Toast("请选择要编辑的商品分类！");
                            return;
                        }

                        await Service_导航.ShowDialog(typeof(EditGoodsClassViewModel), SelectNow_上级分类, "编辑商品分类");
                    }
                });
            }
        }

        public ICommand RefreshGoodsClass_Command
        {
            get
            {
                return new Command(async obj =>
                {
                    // Clears the child list and empties the parent list in place, so the view
                    // shows nothing stale while the reload runs or if it fails.
                    Items_下级分类 = null;
                    if (Items_上级分类 == null)
                    {
                        Items_上级分类 = new ObservableCollection<GoodsType上级>();
                    }
                    Items_上级分类.Clear();

                    // Queries with an empty string. If there is an error message or no rows, a
                    // toast is shown and the lists stay empty.
                    var result = Biz_所有业务.doc_商品.Query_商品分类("");
                    if (!string.IsNullOrEmpty(result.ErrorMessage))
                    {
                        Toast(result.ErrorMessage);
                        return;
                    }
                    if (result.Result_Data == null || result.Result_Data.Count < 1)
                    {
                        Toast("未能搜索到该商品分类。");
                        return;
                    }

                    var query = new ObservableCollection<GoodsTypeQuery>();
                    ToolHepler.AddRange(query, result.Result_Data);

                    // Builds all parents in a first pass so that the second pass can attach
                    // children whatever order the query returned them in.
                    foreach (var item in query)
                    {
                        // Codes of any length other than 3 or 6 are ignored by both passes.
                        if (item.分类编号.Length == 3)
                        {
                            var goodsType上级 = new GoodsType上级();
                            goodsType上级.父级分类 = item;
                            goodsType上级.子级分类 = new ObservableCollection<GoodsTypeQuery>();
                            Items_上级分类.Add(goodsType上级);
                        }
                    }
                    foreach (var item in query)
                    {
                        // For example, child "001004" is compared by its prefix "001" with each
                        // parent's code. A child whose prefix matches no parent is dropped, and
                        // one matching several parents is added to each.
                        if (item.分类编号.Length == 6)
                        {
                            foreach (var items in Items_上级分类)
                            {
                                string parentCode = item.分类编号.Substring(0, 3);
                                if (items.父级分类.分类编号.Equals(parentCode))
                                {
                                    items.子级分类.Add(item);
                                }
                            }
                        }
                    }
                });
            }
        }
        private GoodsType上级 _SelectNow_上级分类;
        public GoodsType上级 SelectNow_上级分类
        {
            get { return _SelectNow_上级分类; }
            set { _SelectNow_上级分类 = value; OnPropertyChanged("SelectNow_上级分类"); }
        }
        private GoodsTypeQuery _SelectNow_下级分类;
        public GoodsTypeQuery SelectNow_下级分类
        {
            get { return _SelectNow_下级分类; }
            set { _SelectNow_下级分类 = value; OnPropertyChanged("SelectNow_下级分类"); }
        }
        public ICommand SelectedSuperior_Command
        {
            get
            {
                // Expects obj to be a GoodsType上级. The child selection is cleared before the new
                // parent is set, so later commands cannot act on a child from the previous parent.
                return new Command(async obj =>
                {
                    if (Items_下级分类 == null)
                    {
                        Items_下级分类 = new ObservableCollection<GoodsTypeQuery>();
                    }
                    Items_下级分类.Clear();
                    SelectNow_下级分类 = null;
                    SelectNow_上级分类 = (GoodsType上级)obj;

                    ToolHepler.AddRange(Items_下级分类, SelectNow_上级分类.子级分类);
                });
            }
        }

        public ICommand SelectedChildren_Command
        {
            get
            {
                return new Command(async obj =>
                {
                    SelectNow_下级分类 = (GoodsTypeQuery)obj;
                });
            }
        }

        /// <summary>
        /// A selected child is sent as is; otherwise the selected parent's 父级分类 is sent, so
        /// receivers always get a GoodsTypeQuery.
        /// </summary>
        public ICommand Determine_Command
        {
            get
            {
                return new Command(async obj =>
                {
                    if (SelectNow_下级分类!=null)
                    {
                        // The message is sent before the view closes. For a messagekey other than
                        // the two checked here, the message is still sent but nothing is closed.
                        Xamarin.Forms.MessagingCenter.Send(this, this.messagekey, SelectNow_下级分类);
                        if (messagekey == "SelectGoodsClassInManage")
                        {
                            await Service_导航.CloseDialog();
                        }
                        else if (messagekey == "SelectGoodsClassInEdit")
                        {
                            await Service_导航.CloseWindows();
                        }
                    }
                    else
                    {
                        if (SelectNow_上级分类 == null)
                        {
                            Toast("请选择商品分类！");
                            return;
                        }

                        Xamarin.Forms.MessagingCenter.Send(this, this.messagekey, SelectNow_上级分类.父级分类);
                        if (messagekey == "SelectGoodsClassInManage")
                        {
                            await Service_导航.CloseDialog();
                        }
                        else if (messagekey == "SelectGoodsClassInEdit")
                        {
                            await Service_导航.CloseWindows();
                        }
                    }
                });
            }
        }

        private string _messagekey;
        public string messagekey { get { return _messagekey; } set { _messagekey = value; OnPropertyChanged("messagekey"); } }

        /// <summary>
        /// Calls ToString on navigationData, so the caller must pass a non-null key. That key then
        /// tags every result message sent by Determine_Command.
        /// </summary>
        public override void InitializeAsync(object navigationData)
        {
            base.InitializeAsync(navigationData);
            messagekey = navigationData.ToString();

            IsShowCreate = true;
            IsShowEdit = true;
            Items_上级分类 = new ObservableCollection<GoodsType上级>();
            Items_下级分类 = new ObservableCollection<GoodsTypeQuery>();

            // The initial load runs before the subscription is registered, so it does not depend
            // on any RefreshGoodsType message.
            RefreshGoodsClass_Command.Execute(null);
            do_注册消息订阅();
        }

        private void do_注销消息订阅()
        {
            MessagingCenter.Unsubscribe<EditGoodsClassViewModel>(this, "RefreshGoodsType");
        }

        private void do_注册消息订阅()
        {
            // Any RefreshGoodsType message from an EditGoodsClassViewModel rebuilds both lists,
            // which also empties the child list until a parent is chosen again.
            MessagingCenter.Subscribe<EditGoodsClassViewModel>(this, "RefreshGoodsType", (sender) =>
            {
                RefreshGoodsClass_Command.Execute(null);
            });
        }

        /// <summary>
        /// Base-class hooks for new and edit simply run the matching commands with a null
        /// parameter.
        /// </summary>
        public override void OnEvent_执行新增命令()
        {
            AddGoodsClass_Command.Execute(null);
        }

        public override void OnEvent_执行编辑命令()
        {
            EditGoodsClass_Command.Execute(null);
        }
    }
}
