/*
 * Pages customers from Query_顾客查询, filtered by 搜索关键字 and the chosen condition, appending pages as
 * the list scrolls. 页号 always holds the next page to fetch. Selecting a customer sets the 应收票据
 * busy state for this machine before the slip page opens. InitializeAsync fills the two
 * conditions, subscribes to the receipt page's "RefreshCustomer" message and loads page 1; closing
 * unsubscribes.
 */
using System.Collections.ObjectModel;
using Business;
using Frame;
using System.Windows.Input;
using Xamarin.Forms;

namespace Stock
{
	/// <summary>
	/// 应收管理: customers with what they owe (应收额), at first only those who owe something. A customer is held busy
	/// while their owed sales slips are open; a receipt there reloads this list.
	/// </summary>
	public class YingShou_GuKeManagerViewModel : ViewModelBase
	{
		#region 属性

		private int _页号;
		public int 页号
		{
			get { return _页号; }
			set { _页号 = value; OnPropertyChanged("页号"); }
		}

		private ObservableCollection<CustomerQuery> _customers;
		public ObservableCollection<CustomerQuery> customers
		{
			get { return _customers; }
			set { _customers = value; OnPropertyChanged("customers"); }
		}

		private string _搜索关键字;
		public string 搜索关键字
		{
			get { return _搜索关键字; }
			set { _搜索关键字 = value; OnPropertyChanged("搜索关键字"); }
		}

		private string _应收款查询条件_Now;
		public string 应收款查询条件_Now
		{
			get { return _应收款查询条件_Now; }
			set { _应收款查询条件_Now = value; OnPropertyChanged("应收款查询条件_Now"); }
		}

		private ObservableCollection<string> _应收款查询条件;
		public ObservableCollection<string> 应收款查询条件
		{
			get { return _应收款查询条件; }
			set { _应收款查询条件 = value; OnPropertyChanged("应收款查询条件"); }
		}

		#endregion

		#region 命令

		/// <summary>
		/// false reloads from page 1, true appends the next page.
		/// </summary>
		public ICommand RefreshCustomer_Command => new Command<bool>(is追加页 =>
		{
			// Before the first load customers is null, so even an append request starts over at
			// page 1.
			if (customers == null || !is追加页)
			{
				页号 = 1;
				customers = new ObservableCollection<CustomerQuery>();
			}
			// Only the first display string maps to "显示有应收额"; any other choice sends an empty
			// condition.
			string 条件 = 应收款查询条件_Now == "显示有应收款的顾客" ? "显示有应收额" : "";
			var rs = Biz_所有业务.doc_顾客.Query_顾客查询(搜索关键字, 页号, global_Set.Instance.页长, false, 条件);
			if (!string.IsNullOrEmpty(rs.ErrorMessage))
			{
				Toast(rs.ErrorMessage);
				return;
			}
			if (rs.Result_Data != null && rs.Result_Data.Count != 0)
			{
				ToolHepler.AddRange(customers, rs.Result_Data);
				// Example: after page 1, 页号 is 2; an empty page 2 leaves it at 2 for the next try.
				页号++;
			}
			// The toast fires only when the whole list is empty.
			if (customers.Count == 0)
			{
				Toast("没有更多数据");
			}
		});

		public ICommand SelectCustomer_Command => new Command<object>(async obj =>
		{
			if (!(obj is CustomerQuery customer))
			{
				return;
			}
			// The busy type here is 应收票据; the lock is cleared by the slip page.
			var bs = Biz_所有业务.sys_忙状态.Set_顾客忙状态(BusyStateCustomerSupplierType.应收票据, global_Set.Instance.benJiHao, customer.顾客ID);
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
			await Service_导航.ShowWindows(typeof(YingShou_PiaoManagerViewModel), customer, false, "应收票据");
		});

		#endregion

		public override void InitializeAsync(object navigationData)
		{
			IsShowQuery = true;
			应收款查询条件 = new ObservableCollection<string> { "显示有应收款的顾客", "显示所有的顾客" };
			应收款查询条件_Now = 应收款查询条件[0];
			// A receipt elsewhere reloads the list from page 1.
			MessagingCenter.Subscribe<YingShou_ShouKuanViewModel>(this, "RefreshCustomer", sender => RefreshCustomer_Command.Execute(false));
			RefreshCustomer_Command.Execute(false);
		}

		public override bool OnEvent_关闭页()
		{
			MessagingCenter.Unsubscribe<YingShou_ShouKuanViewModel>(this, "RefreshCustomer");
			return base.OnEvent_关闭页();
		}

		/// <summary>
		/// The title bar's query icon asks the view for the search condition.
		/// </summary>
		public override void OnEvent_执行查询命令()
		{
			MessagingCenter.Send(this, "SearchCond");
		}
	}
}
