/*
 * Shows the 经营分类 entries for one JingYingFenLeiType, filtered by the str名称 text, and opens a
 * dialog to edit or add an entry. InitializeAsync sets the IsShouRu/IsZhiChu flags from its
 * argument, subscribes to refresh messages from EditJingYingFenLeiViewModel, then runs
 * Refresh收入_Command, which fills JYFLitemlist from Query_经营分类. Closing the page unsubscribes both
 * messages, so do_注册消息 and do_注销消息 must stay paired.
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
	public class JingYingFenLeiViewModel : ViewModelBase
	{
		private ObservableCollection<JingYingFenLei> _JYFLitemlist;
		public ICommand Refresh收入_Command
		{
			get
			{
				// Each read of this property builds a new Command; the argument must be a
				// JingYingFenLeiType.
				return new Command<object>(async (object obj) =>
				{
					JYFLType = (JingYingFenLeiType)obj;

					// 所有经营 is queried as 收入, so when both flags are on, the first list shows
					// income entries.
					if (JYFLType == JingYingFenLeiType.所有经营)
					{
						JYFLType = JingYingFenLeiType.收入;
					}

					if (JYFLitemlist == null)
					{
						JYFLitemlist = new ObservableCollection<JingYingFenLei>();
					}

					// The list is cleared before the query, so an error leaves it empty rather
					// than stale.
					JYFLitemlist.Clear();

					var result = Biz_所有业务.finance_资金管理.Query_经营分类(JYFLType, str名称);

					if (!string.IsNullOrEmpty(result.ErrorMessage))
					{
						Toast(result.ErrorMessage);
						return;
					}

					if (result.Result_Data != null && result.Result_Data.Count > 0)
					{
						ToolHepler.AddRange(JYFLitemlist, result.Result_Data);
					}
					
				});
			}
		}

		public ICommand Edit经营分类_Command
		{
			get
			{
				return new Command<object>(async (object obj) =>
				{
					await Service_导航.ShowDialog(typeof(EditJingYingFenLeiViewModel), (JingYingFenLei)obj, "修改经营分类资料");
				});
			}
		}

		public ICommand Create经营分类_Command
		{
			get
			{
				return new Command<object>(async (object obj) =>
				{
					// Passes the current JYFLType, which after any refresh is 收入 or 支出 rather than
					// 所有经营.
					await Service_导航.ShowDialog(typeof(EditJingYingFenLeiViewModel), JYFLType, "新增经营分类资料");
				});
			}
		}

		public ObservableCollection<JingYingFenLei> JYFLitemlist
		{
			get
			{
				return _JYFLitemlist;
			}
			set
			{
				_JYFLitemlist = value;
				OnPropertyChanged(nameof(JYFLitemlist));
			}
		}

		private JingYingFenLeiType _JYFLType;
		public JingYingFenLeiType JYFLType
		{
			get
			{
				return _JYFLType;
			}
			set
			{
				_JYFLType = value;
				OnPropertyChanged(nameof(JYFLType));
			}		
		}

		private bool _IsShouRu;
		public bool IsShouRu
		{
			get
			{
				return _IsShouRu;
			}
			set
			{
				_IsShouRu = value;
				OnPropertyChanged(nameof(IsShouRu));
			}
		}

		private bool _IsZhiChu;
		public bool IsZhiChu
		{
			get
			{
				return _IsZhiChu;
			}
			set
			{
				_IsZhiChu = value;
				OnPropertyChanged(nameof(IsZhiChu));
			}
		}

		private string _str名称;
		public string str名称
		{
			get
			{
				return _str名称;
			}
			set
			{
				_str名称 = value;
				OnPropertyChanged(nameof(str名称));
			}
		}


		public override void InitializeAsync(object obj)
		{
			if (obj == null)
			{
				// A null argument is treated as 所有经营, which turns both flags on.
				obj = JingYingFenLeiType.所有经营;
			}

			if ((JingYingFenLeiType)obj == JingYingFenLeiType.所有经营)
			{
				IsShouRu = IsZhiChu = true;
			}
			else
			{
				IsShouRu = (JingYingFenLeiType)obj == JingYingFenLeiType.收入 ? true : false;
				IsZhiChu = (JingYingFenLeiType)obj == JingYingFenLeiType.支出 ? true : false;

				if (IsZhiChu)
				{
					// Sent only for 支出, so the view can switch to that side; 收入 needs no message.
					MessagingCenter.Send<JingYingFenLeiViewModel>(this, "ShowZhiChu");
				}
			}

			do_注册消息();

			// Runs after subscribing, so an edit saved later still triggers a refresh of the
			// matching type.
			Refresh收入_Command.Execute((JingYingFenLeiType)obj);

			IsShowMenu = true;
		}

		public override void OnEvent_请求弹出菜单列表()
		{
			Service_对话框.ActionSheet(this.GetType(), "",
				new Acr.UserDialogs.ActionSheetOption("新建经营分类", () => 
				{	 
					Create经营分类_Command.Execute(null);
				}));
		}

		public void do_注销消息()
		{
			MessagingCenter.Unsubscribe<EditJingYingFenLeiViewModel>(this, "RrefrshShouRu");
			MessagingCenter.Unsubscribe<EditJingYingFenLeiViewModel>(this, "RrefrshZhiChu");
		}

		public void do_注册消息()
		{
			MessagingCenter.Subscribe<EditJingYingFenLeiViewModel>(this, "RrefrshZhiChu", async (sender) =>
			{
				Refresh收入_Command.Execute(JingYingFenLeiType.支出);
			});

			MessagingCenter.Subscribe<EditJingYingFenLeiViewModel>(this, "RrefrshShouRu", async (sender) =>
			{
				Refresh收入_Command.Execute(JingYingFenLeiType.收入);				
			});
		}

		public override bool OnEvent_关闭页()
		{
			// Unsubscribes before the base close so this instance gets no refresh messages after
			// the page is gone.
			do_注销消息();
			return base.OnEvent_关闭页();
		}
	}
}
