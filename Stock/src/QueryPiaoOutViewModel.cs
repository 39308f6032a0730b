/*
 * Drives a paged list of outgoing slips (PiaoOutQuery) filtered by date range, slip state, sale
 * mode, warehouse and customer name, and lets the user open a slip's detail, view totals and
 * choose visible columns. InitializeAsync sets defaults, applies warehouse restrictions, loads the
 * first page and subscribes to column-selection messages. RefreshPiaoAsync either restarts at page
 * one or appends the page held in 页号, then advances it. The column choice goes through the
 * SelectedColumn dialog and comes back as a "SelectDgvColumn" message, which persists it and
 * reloads. OnEvent_关闭页 removes that subscription.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using Business;
using Frame;
using Xamarin.Forms;

namespace Stock
{
	/// <summary>
	/// Column settings and list row height come from ListViewModelBase through BaseAllColumnNames,
	/// BaseSelectedColumnNames and SetListViewRowHeight.
	/// </summary>
	internal class QueryPiaoOutViewModel : ListViewModelBase
	{
		private string _customerName;

		private DateTime _开始日期;

		private DateTime _结束日期;

		private ObservableCollection<PiaoOutQuery> _piaoOutQueries;

		private ObservableCollection<Lib> _Libs;

		private Lib _Now_Lib;

		private ObservableCollection<string> _PiaoStates;

		private string _Now_PiaoState;

		private ObservableCollection<string> _XiaoShouFangShis;

		private string _Now_XiaoShouFangShi;

		private int _页号;

		private bool _IsEnabled仓库;

		private bool _IsLoadAll;

		/// <summary>
		/// Static, so every instance of this view model shares the comma-separated column lists.
		/// </summary>
		public static string AllColumnNames { get; set; } = "";


		public static string SelectedColumnNames { get; set; } = "";


		/// <summary>
		/// Each read of a command property builds a new Command instance.
		/// </summary>
		public ICommand QueryDetial_Command => new Command<object>(delegate(object info)
		{
			QueryDetial(info);
		});

		public ICommand RefreshPiao_Command => new Command<bool>(async delegate(bool obj)
		{
			await RefreshPiaoAsync(obj);
		});

		public ICommand RefreshCustomColumn_Command => new Command<object>(async delegate(object info)
		{
			await RefreshCustomColumn(info);
		});

		/// <summary>
		/// The handler is synchronous: the totals query runs on the caller's thread.
		/// </summary>
		public ICommand RefreshPiaoHeJi_Command => new Command<object>(delegate(object info)
		{
			RefreshPiaoHeJiAsync(info);
		});

		public string CustOmerName
		{
			get
			{
				return _customerName;
			}
			set
			{
				_customerName = value;
				OnPropertyChanged("CustOmerName");
			}
		}

		public DateTime 开始日期
		{
			get
			{
				return _开始日期;
			}
			set
			{
				_开始日期 = value;
				OnPropertyChanged("开始日期");
			}
		}

		public DateTime 结束日期
		{
			get
			{
				return _结束日期;
			}
			set
			{
				_结束日期 = value;
				OnPropertyChanged("结束日期");
			}
		}

		public ObservableCollection<PiaoOutQuery> PiaoOutQueries
		{
			get
			{
				return _piaoOutQueries;
			}
			set
			{
				_piaoOutQueries = value;
				OnPropertyChanged("PiaoOutQueries");
			}
		}

		public ObservableCollection<Lib> Libs
		{
			get
			{
				return _Libs;
			}
			set
			{
				_Libs = value;
				OnPropertyChanged("Libs");
			}
		}

		public Lib Now_Lib
		{
			get
			{
				return _Now_Lib;
			}
			set
			{
				_Now_Lib = value;
				OnPropertyChanged("Now_Lib");
			}
		}

		public ObservableCollection<string> PiaoStates
		{
			get
			{
				return _PiaoStates;
			}
			set
			{
				_PiaoStates = value;
				OnPropertyChanged("PiaoStates");
			}
		}

		public string Now_PiaoState
		{
			get
			{
				return _Now_PiaoState;
			}
			set
			{
				_Now_PiaoState = value;
				OnPropertyChanged("Now_PiaoState");
			}
		}

		public ObservableCollection<string> XiaoShouFangShis
		{
			get
			{
				return _XiaoShouFangShis;
			}
			set
			{
				_XiaoShouFangShis = value;
				OnPropertyChanged("XiaoShouFangShis");
			}
		}

		public string Now_XiaoShouFangShi
		{
			get
			{
				return _Now_XiaoShouFangShi;
			}
			set
			{
				_Now_XiaoShouFangShi = value;
				OnPropertyChanged("Now_XiaoShouFangShi");
			}
		}

		public int 页号
		{
			get
			{
				return _页号;
			}
			set
			{
				_页号 = value;
				OnPropertyChanged("页号");
			}
		}

		public bool IsEnabled仓库
		{
			get
			{
				return _IsEnabled仓库;
			}
			set
			{
				_IsEnabled仓库 = value;
				OnPropertyChanged("IsEnabled仓库");
			}
		}

		public bool IsLoadAll
		{
			get
			{
				return _IsLoadAll;
			}
			set
			{
				_IsLoadAll = value;
				OnPropertyChanged("IsLoadAll");
			}
		}

		/// <summary>
		/// Order matters: the column lists are handed to the base before base.InitializeAsync and
		/// read back after it, so any change the base makes is kept in the static properties.
		/// </summary>
		public override void InitializeAsync(object navigationData)
		{
			AllColumnNames = "日期,票号,顾客地址,顾客分类,销售额,品种数,利润,操作员,成本,优惠后利润,业务员,收款额,欠款额,优惠额,付款方式,销售方式,仓库,本次积分,时间,收款员";
			IsEnabled仓库 = true;
			// On the first open only, a default column set is stored under this type's name; later
			// opens read whatever was saved there, falling back to every column.
			if (!global_Set.Instance.NoFirstOpenPiaoOut)
			{
				Base_GlobalSet._instant.AddOrUpdateValue(GetType().ToString(), "日期,票号,销售金额,收款额,欠款额,品种数,付款方式");
			}
			SelectedColumnNames = Base_GlobalSet._instant.GetValueOrDefault(GetType().ToString(), AllColumnNames);
			BaseAllColumnNames = AllColumnNames;
			BaseSelectedColumnNames = SelectedColumnNames;
			base.InitializeAsync(navigationData);
			AllColumnNames = BaseAllColumnNames;
			SelectedColumnNames = BaseSelectedColumnNames;
			SetListViewRowHeight();
			global_Set.Instance.NoFirstOpenPiaoOut = true;
			base.IsShowMenu = true;
			PiaoStates = new ObservableCollection<string>(ToolHepler.GetListFromEnum(typeof(PiaoOut_ZhuangTai)));
			Now_PiaoState = PiaoOut_ZhuangTai.已审核.ToString();
			XiaoShouFangShis = new ObservableCollection<string>(ToolHepler.GetListFromEnum(typeof(PiaoOut_XiaoShouFangShi)));
			Now_XiaoShouFangShi = XiaoShouFangShis[0];
			Libs = new ObservableCollection<Lib>();
			// Entry index 0 is a synthetic "全部" warehouse with 仓库ID 0, selected by default and
			// sent to the query like any other ID.
			Libs.Add(new Lib
			{
				仓库名称 = "全部",
				仓库ID = 0
			});
			ToolHepler.AddRange(Libs, global_Set.Instance.libList);
			Now_Lib = Libs[0];
			CustOmerName = null;
			// The default range is yesterday through today, both at midnight.
			开始日期 = DateTime.Now.Date.AddDays(-1.0);
			结束日期 = DateTime.Now.Date;
			PiaoOutQueries = null;
			页号 = 1;
			// Without the all-warehouse query right, or when ChainModeLibID is non-zero, the
			// picker is disabled and pinned to the warehouse found by ChainModeLibID.
			if (!Biz_所有业务.sys_操作员.isHaveRight_业务_全仓库查询权() || global_Set.Instance.ChainModeLibID != 0)
			{
				IsEnabled仓库 = false;
				Now_Lib = Biz_所有业务.doc_仓库.Query_仓库_By仓库ID(Libs, global_Set.Instance.ChainModeLibID);
			}
			// Called without await, so initialization continues while the first page loads.
			RefreshPiaoAsync(true);
			SetListViewRowHeight();
			// Only messages whose sender was opened for this view model's type are handled; the
			// new selection is saved, the list scrolls to the top and reloads from page one.
			MessagingCenter.Subscribe<SelectedColumn, string>(this, "SelectDgvColumn", delegate(SelectedColumn sender, string arg)
			{
				if (!(sender.parentWindowType != GetType()))
				{
					SelectedColumnNames = arg;
					BaseAllColumnNames = AllColumnNames;
					BaseSelectedColumnNames = SelectedColumnNames;
					SetListViewRowHeight();
					Base_GlobalSet._instant.AddOrUpdateValue(GetType().ToString(), arg);
					MessagingCenter.Send(this, "ScrollTop");
					RefreshPiao_Command.Execute(false);
				}
			});
			// The task sleeps two seconds on a background thread, then sends "InitEvent".
			new Task(delegate
			{
				Thread.Sleep(2000);
				MessagingCenter.Send(this, "InitEvent");
			}).Start();
		}

		/// <summary>
		/// With is追加 false the list is cleared and paging restarts; with true the page in 页号 is
		/// appended.
		/// </summary>
		private async Task RefreshPiaoAsync(bool is追加)
		{
			if (!is追加)
			{
				页号 = 1;
				PiaoOutQueries = null;
			}
			// After the first load 页号 is 2; a first page shorter than the page size means there is
			// nothing more. Example: page size 20, first page 15 rows, so 页号 2 with 15 < 20
			// returns. Later pages rely on an empty result instead.
			if (页号 == 2 && PiaoOutQueries != null && PiaoOutQueries.Count < global_Set.Instance.页长)
			{
				return;
			}
			PiaoOut_ZhuangTai e = ToolHepler.GetEnum<PiaoOut_ZhuangTai>(Now_PiaoState);
			PiaoOut_XiaoShouFangShi s = ToolHepler.GetEnum<PiaoOut_XiaoShouFangShi>(Now_XiaoShouFangShi);
			// The page size is global_Set.Instance.页长, the same value the check above compares
			// against.
			BizResult<IList<PiaoOutQuery>> @as = Biz_所有业务.libOut_查询.Query_销售单(开始日期, 结束日期, e, Now_Lib.仓库ID, CustOmerName, s, 页号, global_Set.Instance.页长);
			// On error the list is left as it was, which is null if it was just reset.
			if (!string.IsNullOrEmpty(@as.ErrorMessage))
			{
				Toast(@as.ErrorMessage);
				return;
			}
			if (PiaoOutQueries == null)
			{
				PiaoOutQueries = new ObservableCollection<PiaoOutQuery>();
			}
			// A non-empty page is appended and 页号 advanced; an empty or null page sets IsLoadAll
			// and leaves 页号 unchanged.
			if (@as.Result_Data != null && @as.Result_Data.Count > 0)
			{
				ToolHepler.AddRange(PiaoOutQueries, @as.Result_Data);
				页号++;
				IsLoadAll = false;
			}
			else
			{
				IsLoadAll = true;
			}
			// The message shows only when the whole list is still empty, not when an appended page
			// is empty.
			if (PiaoOutQueries.Count == 0)
			{
				Toast("没有更多数据");
			}
		}

		private void QueryDetial(object obj)
		{
			// Only an object of exactly type PiaoOutQuery opens the detail page; a subclass or any
			// other type is ignored.
			if (obj != null && !(obj.GetType() != typeof(PiaoOutQuery)))
			{
				PiaoOutQuery s = (PiaoOutQuery)obj;
				Service_导航.ShowWindows(typeof(QueryPiaoOutDetialViewModel), s, false, "销售单详情");
			}
		}

		/// <summary>
		/// Queries totals with the same filters as the list but no paging, and shows them as
		/// action-sheet rows.
		/// </summary>
		private void RefreshPiaoHeJiAsync(object obj)
		{
			PiaoOut_ZhuangTai e = ToolHepler.GetEnum<PiaoOut_ZhuangTai>(Now_PiaoState);
			PiaoOut_XiaoShouFangShi s = ToolHepler.GetEnum<PiaoOut_XiaoShouFangShi>(Now_XiaoShouFangShi);
			BizResult<PiaoOutQuery_HeJi> @as = Biz_所有业务.libOut_查询.Query_销售单_合计(开始日期, 结束日期, e, Now_Lib.仓库ID, CustOmerName, s);
			if (!string.IsNullOrEmpty(@as.ErrorMessage))
			{
				Toast(@as.ErrorMessage);
				return;
			}
			// "0.##" drops trailing zeros: 12.345 shows as "12.35" and 12.0 as "12".
			string s2 = "总品种数：" + @as.Result_Data.品种数.ToString("0.##");
			string s3 = "销售总金额：" + @as.Result_Data.销售总金额.ToString("0.##");
			string s4 = "收款总额：" + @as.Result_Data.收款总额.ToString("0.##");
			string s5 = "总欠款额：" + @as.Result_Data.总欠款额.ToString("0.##");
			string s6 = "利润：" + @as.Result_Data.利润.ToString("0.##");
			string s7 = "优惠总金额：" + @as.Result_Data.优惠总金额.ToString("0.##");
			string s8 = "成本总金额：" + @as.Result_Data.成本总金额.ToString("0.##");
			string s9 = "优惠后利润：" + @as.Result_Data.优惠后利润.ToString("0.##");
			// The empty string adds a blank final row to the sheet.
			string s10 = "";
			ActionSheetOption item;
			ActionSheetOption item2;
			ActionSheetOption item3;
			ActionSheetOption item4;
			ActionSheetOption item5;
			ActionSheetOption item6;
			ActionSheetOption item7;
			ActionSheetOption item8;
			ActionSheetOption item9;
			// With the purchase-price/profit right all nine rows are shown; otherwise six, leaving
			// out profit, cost total and post-discount profit while keeping the discount total.
			if (Biz_所有业务.sys_操作员.isHaveRight_业务_进价利润查看权())
			{
				item = new ActionSheetOption(s2);
				item2 = new ActionSheetOption(s3);
				item3 = new ActionSheetOption(s4);
				item4 = new ActionSheetOption(s5);
				item5 = new ActionSheetOption(s6);
				item6 = new ActionSheetOption(s7);
				item7 = new ActionSheetOption(s8);
				item8 = new ActionSheetOption(s9);
				item9 = new ActionSheetOption(s10);
				ActionSheet("合计信息", new ActionSheetOption[] { item, item2, item3, item4, item5, item6, item7, item8, item9 });
				return;
			}
			item = new ActionSheetOption(s2);
			item2 = new ActionSheetOption(s3);
			item3 = new ActionSheetOption(s4);
			item4 = new ActionSheetOption(s5);
			item5 = new ActionSheetOption(s7);
			item6 = new ActionSheetOption(s10);
			ActionSheet("合计信息", new ActionSheetOption[] { item, item2, item3, item4, item5, item6 });
		}

		private async Task RefreshCustomColumn(object obj)
		{
			Base_GlobalSet._instant.GetValueOrDefault(GetType().ToString(), AllColumnNames);
			// The dialog does not return the choice here; it arrives through the "SelectDgvColumn"
			// message handled in InitializeAsync.
			await Service_导航.ShowDialog(new SelectedColumn(AllColumnNames, SelectedColumnNames, GetType()));
		}

		public override void OnEvent_请求弹出菜单列表()
		{
			// The menu has two entries, totals and custom columns, each running its command.
			Service_对话框.ActionSheet(GetType(), "", new ActionSheetOption[]
			{
				new ActionSheetOption("合计信息", delegate
				{
					RefreshPiaoHeJi_Command.Execute(null);
				}),
				new ActionSheetOption("自定义列", delegate
				{
					RefreshCustomColumn_Command.Execute(SelectedColumnNames);
				})
			});
		}

		public override bool OnEvent_关闭页()
		{
			// Removes the subscription added in InitializeAsync before the base closes the page.
			MessagingCenter.Unsubscribe<SelectedColumn, string>(this, "SelectDgvColumn");
			return base.OnEvent_关闭页();
		}
	}
}
