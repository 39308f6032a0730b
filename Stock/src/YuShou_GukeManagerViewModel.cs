/*
 * Pages customer query results into an observable list that is filtered by a keyword and a
 * prepayment condition. Initialization fills the condition choices, subscribes to the audit
 * message and loads page one, then sends "InitEvent" two seconds later. Selecting a customer marks
 * it busy for this machine before opening the collection screen. When that screen sends its audit
 * message, a prepayment is posted, the busy state is cleared and the list reloads from page one.
 * Closing the page removes the subscriptions.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Business;
using Frame;
using System.Windows.Input;
using Xamarin.Forms;

namespace Stock
{
	public class YuShou_GukeManagerViewModel : ViewModelBase
	{
		#region 【2 属性区】

		/// <summary>
		/// Holds the next page to request. It is reset to 1 by a full refresh and incremented only
		/// after a request returns rows.
		/// </summary>
		private int _页号;
		/// <summary>
		/// 默认为1，
		/// 从 搜索条件、刷新按钮 进的页号=1，
		/// 从拉动列表 进的页号=2++，拉动是增补数据
		/// </summary>
		public int 页号
		{
			get { return _页号; }
			set
			{
				_页号 = value;
				OnPropertyChanged("页号");
			}
		}

		private ObservableCollection<CustomerQuery> _customers;
		/// <summary>
		/// 集合，给listview用的。
		/// </summary>
		public ObservableCollection<CustomerQuery> customers
		{
			get { return _customers; }
			set
			{
				_customers = value;
				OnPropertyChanged("customers");
			}
		}

		private string _搜索关键字;
		/// <summary>
		/// 搜索关键字，搜索条件的编号／名称
		/// </summary>
		public string 搜索关键字
		{
			get { return _搜索关键字; }
			set
			{
				_搜索关键字 = value;
				OnPropertyChanged("搜索关键字");
			}
		}

		private string _预收款查询条件_Now;
		/// <summary>
		/// 当前的预收款查询条件
		/// </summary>
		public string 预收款查询条件_Now
		{
			get { return _预收款查询条件_Now; }
			set
			{
				_预收款查询条件_Now = value;
				OnPropertyChanged("预收款查询条件_Now");
			}
		}

		private ObservableCollection<string> _预收款查询条件;
		/// <summary>
		/// 预收款查询条件.items
		/// </summary>
		public ObservableCollection<string> 预收款查询条件
		{
			get { return _预收款查询条件; }
			set
			{
				_预收款查询条件 = value;
				OnPropertyChanged("预收款查询条件");
			}
		}


		#endregion 【2 属性区】

		#region 【3 命令区】

		/// <summary>
		/// 刷新 顾客
		/// </summary>
		public ICommand RefreshCustomer_Command
		{
			get
			{
				// When is追加页 is false, the list is cleared and restarts at page 1; when true, the
				// next page is appended to the existing rows.
				return new Command<bool>(async (is追加页) =>
				{

					if (customers == null)
					{
						customers = new ObservableCollection<Business.CustomerQuery>();
					}

					if (is追加页 == false)
					{
						页号 = 1;
						customers.Clear();
					}

					//拉动第一页时，customers的数据不等于一整页时，则无需再执行方法；
					if (页号 == 2 && customers != null && customers.Count < global_Set.Instance.页长)
					{
						// When 页号 is 2, exactly one page has loaded. If it held fewer rows than 页长
						// (for example 7 of 20), no further page exists.
						return;
					}

					#region 【预收款查询条件_Now --> str_预收款查询条件】

					// Only the first choice maps to a filter value; any other choice leaves it
					// empty.
					string str_预收款查询条件 = "";
					if (预收款查询条件_Now == "显示有预收款的顾客")
					{
						str_预收款查询条件 = "显示有预收额";
					}
					#endregion

					// Queries the current page with the global page length. Any error message ends
					// the run after a toast, and the list keeps its rows.
					var xx = Biz_所有业务.doc_顾客.Query_顾客查询(搜索关键字, 页号, global_Set.Instance.页长, false, str_预收款查询条件);
					if (!string.IsNullOrEmpty(xx.ErrorMessage))
					{
						Toast(xx.ErrorMessage);
						return;
					}
					if (xx.Result_Data != null && xx.Result_Data.Count != 0)
					{
						ToolHepler.AddRange(customers, xx.Result_Data);
						// The page number advances only when rows arrive, so an empty page is
						// requested again on the next pull.
						页号++;
					}

					// The message appears only when the whole list is empty, not when an appended
					// page returns nothing.
					if (customers.Count == 0)
					{
						Toast("没有更多数据");
					}
				});
			}
		}

		/// <summary>
		/// 查看 详情
		/// </summary>
		public ICommand SelectCustomer_Command
		{
			get
			{
				return new Command<object>(async (obj) =>
				 {
					 if (obj == null)
					 {
						 return;
					 }
					 // The check is an exact type comparison, so subclasses of CustomerQuery are
					 // ignored.
					 if (obj.GetType() != typeof(CustomerQuery))
					 {
						 return;
					 }

					 CustomerQuery customer = (CustomerQuery)obj;

					 //设置顾客忙
					 var bs = Biz_所有业务.sys_忙状态.Set_顾客忙状态(BusyStateCustomerSupplierType.Customer, Frame.global_Set.Instance.benJiHao, customer.顾客ID);
					 if (!string.IsNullOrEmpty(bs.ErrorMessage))
					 {
						 Toast(bs.ErrorMessage);
						 return;
					 }

					 if (!bs.Result_Data)
					 {
						 Toast("设置忙状态失败");
						 return;
					 }

					 await Service_导航.ShowWindows(typeof(YuShou_ShouKuanViewModel), customer, false, "顾客预收收款");

				 });
			}
		}


		#endregion 【3 命令区】


		#region 【4 初始化参数、设置权限】

		public override void InitializeAsync(object navigationData)
		{
			页号 = 1;
			IsShowQuery = true;
			{
				预收款查询条件 = new ObservableCollection<string>();
				预收款查询条件.Add("显示有预收款的顾客");
				预收款查询条件.Add("显示所有的顾客");

				预收款查询条件_Now = 预收款查询条件[0];
			}
			注册订阅消息();
			// Runs a full reload from page 1 without waiting for it to finish.
			RefreshCustomer_Command.Execute(false);
			#region << 2000ms 再执行面板赋值 >>
			// Sleeps on a background thread for 2000 ms, then publishes "InitEvent" from this view
			// model.
			Task.Run(() =>
			{
				System.Threading.Thread.Sleep(2000);
				MessagingCenter.Send(this, "InitEvent");
				return;
			});
			#endregion
		}

		#endregion 【4 初始化参数、设置权限】

		#region 【5 ToolBar事件响应】
		/// <summary>
		/// 关闭时：注销消息通知
		/// </summary>
		/// <returns></returns>
		public override bool OnEvent_关闭页()
		{
			注销订阅消息();
			return base.OnEvent_关闭页();
		}

		/// <summary>
		/// spinner 搜索条件 响应的事件
		/// </summary>
		public override void OnEvent_执行查询命令()
		{
			MessagingCenter.Send<YuShou_GukeManagerViewModel>(this, "SearchCond");
		}

		#endregion

		#region 【6 消息通知】

		private void 注册订阅消息()
		{
			#region << 收款单据审核 >>
			// Builds a prepayment whose single detail line carries the whole amount and discount,
			// with prepayment use set to false.
			MessagingCenter.Subscribe<YuShou_ShouKuanViewModel, Business.审核收付款>(this, "GuKeYuShouShenHe", async (sender, arg) =>
			{
				if (arg != null)
				{
					if (arg.GetType() == typeof(Business.审核收付款))
					{
						var 收付款数据 = (Business.审核收付款)arg;
						Business.YuShouFuKuan sfk = new YuShouFuKuan
						{
							总金额 = 收付款数据.金额,
							优惠额 = 收付款数据.优惠额,
							备注 = 收付款数据.备注,
							日期 = 收付款数据.日期,
							收款人 = 收付款数据.收款人,
							付款人 = 收付款数据.付款人,
						};
						sfk.Add_收付款明细(new ShouFuKuan_MingXi()
						{
							付款方式 = 收付款数据.付款方式,
							资产分类ID = 收付款数据.资产分类ID,
							金额 = 收付款数据.金额,
							优惠额 = 收付款数据.优惠额,
							使用预付款 = false,
						});

						var rs = Biz_所有业务.finance_预收预付.顾客预收_审核(Frame.global_Set.Instance.nowOperator.操作员ID, 收付款数据.顾客或供应商ID, sfk);
						if (!string.IsNullOrEmpty(rs.ErrorMessage))
						{
							Toast(rs.ErrorMessage);
							return;
						}
						if (!rs.Result_Data)
						{
							Toast("收款失败");
							return;
						}

						//处理忙状态
						var bzt = Biz_所有业务.sys_忙状态.Clear_顾客忙状态(BusyStateCustomerSupplierType.Customer, Frame.global_Set.Instance.benJiHao);
						if (!string.IsNullOrEmpty(bzt.ErrorMessage))
						{
							Toast(bzt.ErrorMessage);
							return;
						}
						if (!bzt.Result_Data)
						{
							Toast("取消忙状态 失败");
							return;
						}

						// A full reload: page 1, with the list cleared first.
						RefreshCustomer_Command.Execute(false);
					}
				}
			});
			#endregion
		}

		/// <summary>
		/// 注销订阅消息
		/// </summary>
		private void 注销订阅消息()
		{
			// Runs on page close so the audit handler stops running for this instance.
			MessagingCenter.Unsubscribe<YuShou_ShouKuanViewModel, Business.审核收付款>(this, "GuKeYuShouShenHe");
			MessagingCenter.Unsubscribe<YuShou_GukeManagerViewModel>(this, "SearchCond");
		}

		#endregion
	}
}
