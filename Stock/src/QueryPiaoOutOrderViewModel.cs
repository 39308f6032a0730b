/*
 * Pages through sales orders filtered by date range, order state and warehouse, and opens one
 * order's lines when a row is tapped. InitializeAsync sets the column choice and the default
 * filters (yesterday to today, state 已审核, warehouse 全部 unless restricted), loads page 1 and
 * subscribes to column replies; two seconds later it sends InitEvent. RefreshPiaoAsync either
 * restarts at page 1 or appends the next page, keeping 页号 and IsLoadAll in step with what came
 * back. QueryDetial hands the tapped PiaoOutOrder to QueryPiaoOutOrderDetailViewModel.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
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
	/// 销售订单查询：按日期、状态、仓库分页查询订单，点击查看订单明细
	/// </summary>
	internal class QueryPiaoOutOrderViewModel : ListViewModelBase
	{
		private DateTime _开始日期;

		private DateTime _结束日期;

		/// <summary>
		/// Null before the first query and after every reload request; RefreshPiaoAsync creates it
		/// again before adding rows.
		/// </summary>
		private ObservableCollection<PiaoOutOrder> _piaoOutQueries;

		private ObservableCollection<Lib> _Libs;

		/// <summary>
		/// Its 仓库ID goes straight into the order query; the 全部 entry carries 仓库ID 0.
		/// </summary>
		private Lib _Now_Lib;

		private ObservableCollection<string> _PiaoStates;

		private string _Now_PiaoState;

		/// <summary>
		/// The page the next query asks for: 1 after a reload, raised by one for each page that
		/// returned rows.
		/// </summary>
		private int _页号;

		private bool _IsEnabled仓库;

		/// <summary>
		/// True after a query came back with no rows, false after one that added rows.
		/// </summary>
		private bool _IsLoadAll;

		public static string AllColumnNames { get; set; } = "";


		public static string SelectedColumnNames { get; set; } = "";


		/// <summary>
		/// Only PiaoOutOrder items lead anywhere; QueryDetial ignores any other argument.
		/// </summary>
		public ICommand QueryDetial_Command => new Command<object>(async delegate(object info)
		{
			await QueryDetial(info);
		});

		public ICommand RefreshPiao_Command => new Command<bool>(async delegate(bool obj)
		{
			await RefreshPiaoAsync(obj);
		});

		public ICommand RefreshCustomColumn_Command => new Command<object>(async delegate(object info)
		{
			await Service_导航.ShowDialog(new SelectedColumn(AllColumnNames, SelectedColumnNames, GetType()));
		});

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

		public ObservableCollection<PiaoOutOrder> PiaoOutQueries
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

		public override void InitializeAsync(object navigationData)
		{
			AllColumnNames = "票号,交货日期,经办人,状态,品种数,订单金额,备注";
			IsEnabled仓库 = true;
			// The first open stores a shorter default column set under this type's name.
			if (!global_Set.Instance.NoFirstOpenPiaoOutOrder)
			{
				Base_GlobalSet._instant.AddOrUpdateValue(GetType().ToString(), "票号,交货日期,品种数,订单金额");
			}
			SelectedColumnNames = Base_GlobalSet._instant.GetValueOrDefault(GetType().ToString(), AllColumnNames);
			BaseAllColumnNames = AllColumnNames;
			BaseSelectedColumnNames = SelectedColumnNames;
			base.InitializeAsync(navigationData);
			AllColumnNames = BaseAllColumnNames;
			SelectedColumnNames = BaseSelectedColumnNames;
			SetListViewRowHeight();
			global_Set.Instance.NoFirstOpenPiaoOutOrder = true;
			base.IsShowMenu = true;
			// The states are enum member names, and RefreshPiaoAsync turns Now_PiaoState back into
			// the enum with GetEnum, so the selection must remain one of these strings.
			PiaoStates = new ObservableCollection<string>(ToolHepler.GetListFromEnum(typeof(PiaoOutOrderState)));
			Now_PiaoState = PiaoOutOrderState.已审核.ToString();
			Libs = new ObservableCollection<Lib>();
			// The 全部 entry is placed first so that Libs[0] is the unfiltered choice.
			Libs.Add(new Lib
			{
				仓库名称 = "全部",
				仓库ID = 0
			});
			ToolHepler.AddRange(Libs, global_Set.Instance.libList);
			Now_Lib = Libs[0];
			// Opening on a day D gives a range from midnight of D-1 to midnight of D.
			开始日期 = DateTime.Now.Date.AddDays(-1.0);
			结束日期 = DateTime.Now.Date;
			PiaoOutQueries = null;
			页号 = 1;
			// Without the all-warehouse right, or in chain mode, the warehouse is fixed.
			if (!Biz_所有业务.sys_操作员.isHaveRight_业务_全仓库查询权() || global_Set.Instance.ChainModeLibID != 0)
			{
				IsEnabled仓库 = false;
				Now_Lib = Biz_所有业务.doc_仓库.Query_仓库_By仓库ID(Libs, global_Set.Instance.ChainModeLibID);
			}
			// An append request works as a first load here because 页号 is 1 and PiaoOutQueries was
			// just set to null, so page 1 is fetched.
			RefreshPiaoAsync(true);
			// Replies from column dialogs opened by other screens are ignored.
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
			// The view attaches its paging handler when InitEvent arrives.
			new Task(delegate
			{
				// The started task sleeps on its own thread for about two seconds before InitEvent
				// goes out.
				Thread.Sleep(2000);
				MessagingCenter.Send(this, "InitEvent");
			}).Start();
		}

		/// <summary>
		/// false reloads from page 1; true appends the next page. 页号 advances only when a page
		/// returns rows.
		/// </summary>
		private async Task RefreshPiaoAsync(bool is追加)
		{
			if (!is追加)
			{
				页号 = 1;
				PiaoOutQueries = null;
			}
			// Example with 页长 20: if page 1 returned 15 rows, 页号 is now 2 and 15 < 20, so no
			// second query is made; had page 1 returned 20 rows, page 2 would be requested. Past
			// page 2, the stop comes from an empty page setting IsLoadAll.
			if (页号 == 2 && PiaoOutQueries != null && PiaoOutQueries.Count < global_Set.Instance.页长)
			{
				return;
			}
			PiaoOutOrderState e = ToolHepler.GetEnum<PiaoOutOrderState>(Now_PiaoState);
			// The warehouse, page number and page length are sent with every request, so each page
			// is filtered the same way.
			BizResult<IList<PiaoOutOrder>> @as = Biz_所有业务.libOut_订单.Query_销售订单(开始日期, 结束日期, Now_Lib.仓库ID, 页号, global_Set.Instance.页长, e);
			if (!string.IsNullOrEmpty(@as.ErrorMessage))
			{
				Toast(@as.ErrorMessage);
				return;
			}
			// Created even when the query finds nothing, so the view gets an empty list rather
			// than null after a successful query.
			if (PiaoOutQueries == null)
			{
				PiaoOutQueries = new ObservableCollection<PiaoOutOrder>();
			}
			if (@as.Result_Data != null && @as.Result_Data.Count > 0)
			{
				ToolHepler.AddRange(PiaoOutQueries, @as.Result_Data);
				// Raised only here, so an empty page leaves 页号 as it is and a later append asks
				// for the same page again.
				页号++;
				IsLoadAll = false;
			}
			else
			{
				IsLoadAll = true;
			}
			// True only when no rows have been loaded at all, since appended pages only ever add
			// rows.
			if (PiaoOutQueries.Count == 0)
			{
				Toast("没有更多数据");
			}
		}

		private async Task QueryDetial(object obj)
		{
			// Accepts only an exact PiaoOutOrder; a null or other item is ignored.
			if (obj != null && !(obj.GetType() != typeof(PiaoOutOrder)))
			{
				// QueryPiaoOutOrderDetailViewModel reads 订单票ID from this order to load its lines.
				await Service_导航.ShowWindows(typeof(QueryPiaoOutOrderDetailViewModel), (PiaoOutOrder)obj, false, "销售订单详情");
			}
		}

		public override void OnEvent_请求弹出菜单列表()
		{
			Service_对话框.ActionSheet(GetType(), "", new ActionSheetOption[]
			{
				new ActionSheetOption("自定义列", delegate
				{
					RefreshCustomColumn_Command.Execute(SelectedColumnNames);
				})
			});
		}

		public override bool OnEvent_关闭页()
		{
			MessagingCenter.Unsubscribe<SelectedColumn, string>(this, "SelectDgvColumn");
			return base.OnEvent_关闭页();
		}
	}
}
