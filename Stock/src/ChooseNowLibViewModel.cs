/*
 * Lets the user pick one stock item from a list handed over at navigation, then replaces itself
 * with the edit dialog that matches the caller's purpose. InitializeAsync stores the InitParameter
 * and copies its item list into the bound collection. The selection command later reads that same
 * stored parameter to decide which dialog to open and which fields to pass on. InitializeAsync
 * must therefore run first, since a selection does nothing while initParameter is null.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Business;
using Frame;
using Xamarin.Forms;

namespace Stock
{
	public class ChooseNowLibViewModel : ViewModelBase
	{
		#region 视图模型属性
		private ObservableCollection<NowLib_Query> _chooseNowLibs;
		private InitParameter _initParameter;
		private double _backgroudWidth;
		#endregion
		#region 视图属性
		public ObservableCollection<NowLib_Query> chooseNowLibs
		{
			get
			{
				return _chooseNowLibs;
			}
			set
			{
				_chooseNowLibs = value;
				OnPropertyChanged(nameof(chooseNowLibs));
			}
		}
		#endregion
		#region 视图命令
		//选择库存商品
		public ICommand SelectedNowLib_Command
		{
			// A new Command is created on every read of this property; the argument is whatever
			// the view passes, and its type is checked in SelectedNowLib.
			get { return new Command<object>(async (info) => await SelectedNowLib(info)); }
		}
		#endregion
		#region 视图方法
		public ChooseNowLibViewModel()
		{
		}
		#endregion
		public InitParameter initParameter
		{
			get
			{
				return _initParameter;
			}
			set
			{
				_initParameter = value;
				OnPropertyChanged(nameof(initParameter));
			}
		}
		public double BackGroudWidth
		{
			get
			{
				return _backgroudWidth;
			}
			set
			{
				_backgroudWidth = value;
				OnPropertyChanged(nameof(BackGroudWidth));
			}
		}

		public override void InitializeAsync(object navigationData)
		{
			// The exact type comparison means null, a different type or a subclass of
			// InitParameter leaves the stored parameter and the list as they were.
			if (navigationData != null && navigationData.GetType() == typeof(InitParameter))
			{
				initParameter = ((InitParameter)navigationData);
				// The items are copied into a new ObservableCollection for binding; a null
				// chooseNowLibs makes this constructor throw ArgumentNullException.
				chooseNowLibs = new ObservableCollection<NowLib_Query>(initParameter.chooseNowLibs);
			}
		}
		async Task SelectedNowLib(object obj = null)
		{
			// Only an exact NowLib_Query is accepted; any other tap argument is silently ignored.
			if (obj == null || obj.GetType() != typeof(NowLib_Query))
			{
				return;
			}
			if (initParameter == null)
			{
				return;
			}
			// The chooser dialog is closed before the edit dialog opens, and each call is awaited
			// in that order. The two sales types pass zhang and 顾客ID, 采购退货 passes zhangIn and 供应商,
			// and 报损 and 报溢 pass only zhangIn.
			if (initParameter.chooseNowLibType == ChooseNowLibType.销售出库)
			{
				var addInitParameter = new EditZhangOutViewModel.AddInitParameter();
				addInitParameter.zhang = initParameter.zhang;
				addInitParameter.nowLib = ((NowLib_Query)obj);
				addInitParameter.顾客ID = initParameter.顾客ID;
				await Service_导航.CloseDialog();
				await Service_导航.ShowDialog(typeof(EditZhangOutViewModel), addInitParameter);
			}
			else if (initParameter.chooseNowLibType == ChooseNowLibType.销售退货)
			{
				var addInitParameter = new EditZhangOutTuiHuoViewModel.AddInitParameter();
				addInitParameter.zhang = initParameter.zhang;
				addInitParameter.nowLib = ((NowLib_Query)obj);
				addInitParameter.顾客ID = initParameter.顾客ID;
				await Service_导航.CloseDialog();
				await Service_导航.ShowDialog(typeof(EditZhangOutTuiHuoViewModel), addInitParameter);
			}
			else if (initParameter.chooseNowLibType == ChooseNowLibType.采购退货)
			{
				var addInitParameter = new EditZhangInTuiHuoViewModel.AddZhangInInitParameter();
				addInitParameter.zhangIn = initParameter.zhangIn;
				addInitParameter.nowLib = ((NowLib_Query)obj);
				addInitParameter.supplier = initParameter.供应商;
				await Service_导航.CloseDialog();
				await Service_导航.ShowDialog(typeof(EditZhangInTuiHuoViewModel), addInitParameter);
			}
			else if (initParameter.chooseNowLibType == ChooseNowLibType.报损)
			{
				var addInitParameter = new EditZhangLossViewModel.AddZhangLossInitParameter();
				addInitParameter.zhangIn = initParameter.zhangIn;
				addInitParameter.nowLib = ((NowLib_Query)obj);
				await Service_导航.CloseDialog();
				await Service_导航.ShowDialog(typeof(EditZhangLossViewModel), addInitParameter);
			}
			else if (initParameter.chooseNowLibType == ChooseNowLibType.报溢)
			{
				var addInitParameter = new EditZhangSpilloverViewModel.AddZhangSpilloverInitParameter();
				addInitParameter.zhangIn = initParameter.zhangIn;
				if (obj != null)
				{
					addInitParameter.nowLib = ((NowLib_Query)obj);
				}
				await Service_导航.CloseDialog();
				await Service_导航.ShowDialog(typeof(EditZhangSpilloverViewModel), addInitParameter);
			}
		}
		public enum ChooseNowLibType
		{
			销售出库,
			销售退货,
			采购退货,
			报损,
			报溢
		}
		public class InitParameter
		{
			public ZhangOutQuery zhang { get; set; }
			public Query_ZhangIn zhangIn { get; set; }
			public System.Collections.Generic.IList<NowLib_Query> chooseNowLibs { get; set; }
			public int 顾客ID { get; set; }
			public SupplierQuery 供应商 { get; set; }
			public ChooseNowLibType chooseNowLibType { get; set; }
			public InitParameter()
			{
				// A caller that never sets chooseNowLibType gets the 销售出库 branch, which opens
				// EditZhangOutViewModel.
				chooseNowLibType = ChooseNowLibType.销售出库;
			}
		}
	}
}
