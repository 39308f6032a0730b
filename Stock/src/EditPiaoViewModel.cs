/*
 * Edits one PiaoIn ticket and its list of Query_ZhangIn lines, keeping the selected supplier,
 * employee, warehouse and date alongside. InitializeAsync first loads the lookup lists and may
 * load an existing ticket. It then subscribes to MessagingCenter messages, which carry the results
 * of the child windows it opens: supplier picker, goods picker, line editor and payment window.
 * Is草稿票 is the shared flag that every editing command, the save routine and the delete menu check
 * before acting. Auditing is split into two steps: AuditPiao_Command saves and opens the payment
 * window, and the "AuditPiaoIn" message performs the audit. Every path that closes the window
 * removes the subscriptions first.
 */
using Business;
using Frame;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Essentials;
using Acr.UserDialogs;

namespace Stock
{
	public class EditPiaoViewModel : Frame.ViewModelBase
	{
		private Business.SupplierQuery _supplier;
		public Business.SupplierQuery Supplier
		{
			get { return _supplier; }
			set { _supplier = value; OnPropertyChanged("Supplier"); }
		}

		/// <summary>
		/// A new Command is built on each get. It only opens the picker; the chosen supplier comes
		/// back through the "SelectSupplier" subscription, not as a return value.
		/// </summary>
		public System.Windows.Input.ICommand ChooseSupplier_Command
		{
			get
			{
				return new Command(async (object obj) =>
				{
					if (!Is草稿票)
					{
						Toast("只有草稿才允许编辑");
						return;
					}

					await Service_导航.ShowDialog(typeof(Stock.SelectSupplierViewModel), null, "选择供应商");
				});
			}
		}

		private Business.Employee _employeNow;
		public Business.Employee EmployeNow
		{
			get { return _employeNow; }
			set { _employeNow = value; OnPropertyChanged("EmployeNow"); }
		}

		private ObservableCollection<Business.Employee> _employes;
		public ObservableCollection<Business.Employee> Employes
		{
			get { return _employes; }
			set { _employes = value; OnPropertyChanged("Employes"); }
		}

		private Business.Lib _lib;
		public Business.Lib Lib
		{
			get { return _lib; }
			set { _lib = value; OnPropertyChanged("Lib"); }
		}

		private ObservableCollection<Business.Lib> _libs;
		public ObservableCollection<Business.Lib> Libs
		{
			get { return _libs; }
			set { _libs = value; OnPropertyChanged("Libs"); }
		}

		private DateTime _piaoDate;
		public DateTime PiaoDate
		{
			get { return _piaoDate; }
			set { _piaoDate = value; OnPropertyChanged("PiaoDate"); }
		}

		private ObservableCollection<Query_ZhangIn> _inZhangInfos;
		public ObservableCollection<Query_ZhangIn> InZhangInfos
		{
			get { return _inZhangInfos; }
			set { _inZhangInfos = value; OnPropertyChanged("InZhangInfos"); }
		}

		/// <summary>
		/// Lib and Supplier must both be set because they are packed into InLibInitparameter.
		/// Picked lines come back as a batch on the SelectGoodsViewModel "SaveZhangIn" message.
		/// </summary>
		public System.Windows.Input.ICommand AddGoods_Command
		{
			get
			{
				return new Command(async (object obj) =>
				{
					if (!Is草稿票)
					{
						Toast("只有草稿才允许编辑");
						return;
					}

					if (Lib == null)
					{
						Toast("请选择仓库");
						return;
					}

					if (Supplier == null)
					{
						Toast("请选择供应商");
						return;
					}

					SelectGoodsViewModel.InLibInitparameter inLibInitparameter = new SelectGoodsViewModel.InLibInitparameter();
					inLibInitparameter.仓库ID = Lib.仓库ID;
					inLibInitparameter.供应商 = Supplier;

					await Service_导航.ShowWindows(typeof(SelectGoodsViewModel), inLibInitparameter, false, "选择商品");
				});
			}
		}

		/// <summary>
		/// This is a decimal, but do_刷新下方合计信息 fills it from InZhangInfos.Count, so it holds the
		/// number of lines rather than a quantity sum.
		/// </summary>
		private decimal _品种数;
		public decimal 品种数
		{
			get { return _品种数; }
			set { _品种数 = value; OnPropertyChanged("品种数"); }
		}

		private decimal _入库金额;
		public decimal 入库金额
		{
			get { return _入库金额; }
			set { _入库金额 = value; OnPropertyChanged("入库金额"); }
		}

		private Business.PiaoIn _inPiaoInfo;
		public Business.PiaoIn inPiaoInfo
		{
			get { return _inPiaoInfo; }
			set { _inPiaoInfo = value; OnPropertyChanged("inPiaoInfo"); }
		}

		/// <summary>
		/// Defaults to false. It becomes true only for a new ticket (navigationData null) or a
		/// loaded ticket whose 票状态 equals "草稿", and it is set false after a successful audit.
		/// </summary>
		private bool _Is草稿票;
		public bool Is草稿票
		{
			get { return _Is草稿票; }
			set { _Is草稿票 = value; OnPropertyChanged("Is草稿票"); }
		}

		private bool _IsEnabled日期;
		public bool IsEnabled日期
		{
			get { return _IsEnabled日期; }
			set { _IsEnabled日期 = value; OnPropertyChanged("IsEnabled日期"); }
		}

		private bool _IsEnabled仓库;
		public bool IsEnabled仓库
		{
			get { return _IsEnabled仓库; }
			set { _IsEnabled仓库 = value; OnPropertyChanged("IsEnabled仓库"); }
		}

		/// <summary>
		/// Passed to Save_票 as is是否新增 on every save.
		/// </summary>
		private bool _Is_新增票;
		public bool Is_新增票
		{
			get { return _Is_新增票; }
			set { _Is_新增票 = value; OnPropertyChanged("Is_新增票"); }
		}

		/// <summary>
		/// Order matters: Employes and Libs must be filled before Do_更新界面_公共属性, which looks
		/// EmployeNow and Lib up inside those lists. Any error toast returns early, which also
		/// skips the subscription at the end, so picker results would not arrive.
		/// </summary>
		public override void InitializeAsync(object navigationData)
		{
			IsEnabled日期 = Biz_所有业务.sys_操作员.isHaveRight_业务_日期修改权();
			IsEnabled仓库 = true;

			BizResult<SupplierChoose> 显示默认供应商结果 = Biz_所有业务.doc_供应商.Query_默认供应商();
			if (!string.IsNullOrEmpty(显示默认供应商结果.ErrorMessage))
			{
				Toast(显示默认供应商结果.ErrorMessage);
				return;
			}

			if (显示默认供应商结果.Result_Data != null)
			{
				Supplier = Biz_所有业务.doc_供应商.ConvertToSupplierQuery(显示默认供应商结果.Result_Data);
			}

			BizResult<IList<Business.Employee>> employeesResult = Biz_所有业务.doc_员工.Query_员工(EmployeeType.采购员);
			if (!string.IsNullOrEmpty(employeesResult.ErrorMessage))
			{
				Toast(employeesResult.ErrorMessage);
				return;
			}

			Employes = new ObservableCollection<Business.Employee>(employeesResult.Result_Data);
			if (Employes != null && Employes.Count != 0)
			{
				EmployeNow = Employes[0];
			}

			Libs = new ObservableCollection<Business.Lib>(Biz_所有业务.doc_仓库.Query_非停用(global_Set.Instance.libList));
			if (Libs != null && Libs.Count != 0)
			{
				Lib = Libs[0];
			}

			// In chain mode the warehouse is locked and replaced by the one matching
			// ChainModeLibID, overriding the Libs[0] default.
			if (global_Set.Instance.ChainModeLibID != 0)//连锁模式下
			{
				IsEnabled仓库 = false;
				Lib = Biz_所有业务.doc_仓库.Query_仓库_By仓库ID(Libs, global_Set.Instance.ChainModeLibID);
			}

			// Today's date with the time stripped; a loaded ticket overwrites it with its own 日期.
			PiaoDate = DateTime.Now.Date;

			// The match is on the exact type. Any other non-null argument takes neither branch,
			// which leaves Is草稿票 false and the window read-only.
			if (navigationData != null && navigationData.GetType() == typeof(Query_PiaoIn_ByID))
			{
				Is_新增票 = false;
				IsShowMenu = true;
				Do_更新界面_公共属性((Query_PiaoIn_ByID)navigationData);
			}
			else if (navigationData == null)
			{
				// A new ticket starts as a draft with inPiaoInfo null, so its first save sends
				// 入库票ID 0.
				Is_新增票 = Is草稿票 = true;
				IsShowMenu = false;
			}

			do_接收消息_选中供应商_删除帐_更新帐_审核收款();
		}

		/// <summary>
		/// Also reused after the audit save to reload state from the stored ticket. A non-draft
		/// locks the date and warehouse, and the menu appears only for drafts. The totals refresh
		/// at the end relies on allInfo.zhang giving a non-null list.
		/// </summary>
		private void Do_更新界面_公共属性(Query_PiaoIn_ByID allInfo)
		{
			inPiaoInfo = allInfo.piao;
			InZhangInfos = new ObservableCollection<Query_ZhangIn>(allInfo.zhang);
			Supplier = allInfo.supplier;
			EmployeNow = Biz_所有业务.doc_员工.get_员工_By_姓名(new List<Employee>(Employes), inPiaoInfo.采购员);
			Lib = Biz_所有业务.doc_仓库.get_仓库_By_仓库ID(Libs, inPiaoInfo.仓库ID);

			PiaoDate = inPiaoInfo.日期;

			Is草稿票 = inPiaoInfo.票状态 == "草稿" ? true : false;
			IsShowMenu = Is草稿票;
			if (!Is草稿票)
			{
				IsEnabled日期 = false;
				IsEnabled仓库 = false;
			}

			do_刷新下方合计信息();
		}

		/// <summary>
		/// Confirmation is asked before the draft check. After deletion the subscriptions are
		/// removed before the window closes, so the closed instance stops reacting to messages, and
		/// then the list is told to refresh.
		/// </summary>
		public override void OnEvent_请求弹出菜单列表()
		{
			//弹窗列表
			Service_对话框.ActionSheet(this.GetType(),
				"",
				new ActionSheetOption("删除草稿票", async () =>
				{
					if (!(await ShowConfirmAsync("确认删除票吗?", "提示", "确认", "取消")))
					{
						return;
					}

					if (!Is草稿票)
					{
						Toast("已审核的票不允许删除");
						return;
					}

					string strResult = do_删除票帐();
					if (!string.IsNullOrEmpty(strResult))
					{
						Toast(strResult);
						return;
					}

					do_注销消息_选中供应商_删除帐_更新帐_审核收款();
					await Service_导航.CloseWindows();
					MessagingCenter.Send(this, "RefreshPiaoInNew");
				})
			);
		}

		/// <summary>
		/// For a draft this starts a background Task and returns true without waiting for it. The
		/// subscriptions are removed immediately, before that task finishes. Every path returns
		/// true.
		/// </summary>
		public override bool OnEvent_关闭页()
		{
			try
			{
				if(Is草稿票)
				{
					// The task's using block disposes the dialog, which ends the loading indicator
					// when the work is done, whichever branch returns.
					IProgressDialog dialog = UserDialogs.Instance.Loading("加载中···");
					Task<bool> t1 = new Task<bool>(() =>
					{
						using (dialog)
						{
							// A draft with no lines is never saved. If it was saved before, it is
							// deleted; an unsaved one is left alone, because do_删除票帐 skips ID 0.
							if (InZhangInfos == null || InZhangInfos.Count == 0)
							{
								string strResult = do_删除票帐();
								if(!string.IsNullOrEmpty(strResult))
								{
									Toast(strResult);
									return false;
								}

								return true;
							}

							BizResult<int> saveResult = do_检查票帐_保存票帐_更新绑定属性(Enum_SaveType.草稿, Is_新增票);
							if (!string.IsNullOrEmpty(saveResult.ErrorMessage))
							{
								Toast(saveResult.ErrorMessage);
								return false;
							}

							MessagingCenter.Send(this, "RefreshPiaoInNew");

                            return true;
						}
					});

					t1.Start();
				}

				do_注销消息_选中供应商_删除帐_更新帐_审核收款();

                return true;
            }
			catch(Exception ex)
			{
				AppLog.Write("关闭采购单编辑窗口出错:" + ex.Message);
            }
			finally
			{
				IsBusy = false;
            }

			return true;
        }

		/// <summary>
		/// This must mirror the five subscriptions exactly, with the same sender types and names.
		/// "SaveZhangIn" is registered for two sender types, so each one is removed separately.
		/// </summary>
		private void do_注销消息_选中供应商_删除帐_更新帐_审核收款()
		{
			MessagingCenter.Unsubscribe<SelectSupplierViewModel, SupplierChoose>(this, "SelectSupplier");
			MessagingCenter.Unsubscribe<EditZhangInViewModel, Query_ZhangIn>(this, "DeleteZhangIn");
			MessagingCenter.Unsubscribe<EditZhangInViewModel, Query_ZhangIn>(this, "SaveZhangIn");
			MessagingCenter.Unsubscribe<SelectGoodsViewModel, ObservableCollection<Query_ZhangIn>>(this, "SaveZhangIn");
			MessagingCenter.Unsubscribe<PayInLibViewModel, Business.审核收付款>(this, "AuditPiaoIn");
		}

		private void do_接收消息_选中供应商_删除帐_更新帐_审核收款()
		{
			MessagingCenter.Subscribe<SelectSupplierViewModel, SupplierChoose>(this, "SelectSupplier", async (sender, arg) =>
			{
				if (arg == null)
				{
					return;
				}

				// The supplier is re-queried by its ID and converted to SupplierQuery instead of
				// using the SupplierChoose payload directly.
				BizResult<SupplierAndType> SupplierResult = Biz_所有业务.doc_供应商.Query_Supplier_byID(arg.供应商ID);
				if (!string.IsNullOrEmpty(SupplierResult.ErrorMessage))
				{
					Service_对话框.Toast(SupplierResult.ErrorMessage);
					return;
				}

				Supplier = Biz_所有业务.doc_供应商.ConvertToSupplierQuery(SupplierResult.Result_Data.supplier);
			});

			MessagingCenter.Subscribe<EditZhangInViewModel, Query_ZhangIn>(this, "DeleteZhangIn", async (sender, arg) =>
			{
				if (arg == null)
				{
					Toast("传入采购明细错误");
					return;
				}

				// Routing through DeleteZhangIn_Command means the draft check applies to deletions
				// made from the line editor too.
				DeleteZhangIn_Command.Execute(arg);
			});

			MessagingCenter.Subscribe<EditZhangInViewModel, Query_ZhangIn>(this, "SaveZhangIn", async (sender, arg) =>
			{
				if (arg == null || arg.GetType() != typeof(Business.Query_ZhangIn))
				{
					Toast("传入参数失败");
					return;
				}

				Business.Query_ZhangIn inZhang = arg;
				if (InZhangInfos == null)
				{
					InZhangInfos = new ObservableCollection<Query_ZhangIn>();
				}

                // A matching line is replaced in place, and anything else is appended. Example:
                // with lines A,B, an edited clone of B replaces index 1, while a new C is appended
                // at index 2.
                if (Biz_所有业务.libIn_查询.is帐存在列表中(new List<Query_ZhangIn>(InZhangInfos), inZhang))
				{
					int index = Biz_所有业务.libIn_查询.getIndex(new List<Query_ZhangIn>(InZhangInfos), inZhang);
					if (index < 0)
					{
						Toast("保存采购明细失败");
						return;
					}

					InZhangInfos[index] = inZhang;
				}
				else
				{
					InZhangInfos.Add(inZhang);
				}

                do_刷新下方合计信息();
			});

			// Each incoming line is merged the same way. If an index lookup fails, the loop stops
			// with the earlier lines already applied and the totals not refreshed.
			MessagingCenter.Subscribe<SelectGoodsViewModel, ObservableCollection<Query_ZhangIn>>(this, "SaveZhangIn", async (sender, arg) =>
			{
				if (arg == null)
				{
					Toast("传入采购明细错误");
					return;
				}

				ObservableCollection<Business.Query_ZhangIn> inZhangInfos = arg;
				if (inZhangInfos.Count < 1)
				{
					return;
				}

				foreach (Business.Query_ZhangIn zhang in inZhangInfos)
				{
					// A null or empty list short-circuits the existence check, and the item is
					// appended directly.
					if (InZhangInfos == null || InZhangInfos.Count == 0 || !Biz_所有业务.libIn_查询.is帐存在列表中(new List<Query_ZhangIn>(InZhangInfos), zhang))
					{
						if(InZhangInfos == null)
						{
							InZhangInfos = new ObservableCollection<Query_ZhangIn>();
						}

						InZhangInfos.Add(zhang);
					}
					else
					{
						int index = Biz_所有业务.libIn_查询.getIndex(InZhangInfos, zhang);
						if (index < 0)
						{
							Toast("获取更新帐信息失败");
							return;
						}

						InZhangInfos[index] = zhang;
					}
				}

				do_刷新下方合计信息();
			});

			//代付款 收款参数返回后
			MessagingCenter.Subscribe<PayInLibViewModel, Business.审核收付款>(this, "AuditPiaoIn", async (sender, arg) =>
			{
				if (arg == null || arg.GetType() != typeof(Business.审核收付款))
				{
					Toast("审核参数错误");
					return;
				}

				IProgressDialog dialog = UserDialogs.Instance.Loading("加载中···");
				Task t1 = new Task(async () =>
				{
					using (dialog)
					{
						审核收付款 采购付款 = arg;
						// Exactly one ticket entry is required, since only 票付款明细[0] is audited.
						if (采购付款.票付款明细 == null || 采购付款.票付款明细.Length != 1)
						{
							Toast("审核参数错误");
							return;
						}

						Buy_ShouFuKuan shouKuan = new Buy_ShouFuKuan();
						shouKuan.总金额 = 采购付款.金额;
						shouKuan.优惠额 = 采购付款.优惠额;
						shouKuan.备注 = 采购付款.备注;
						shouKuan.日期 = 采购付款.日期;
						shouKuan.收款人 = 采购付款.付款人;
						shouKuan.付款人 = 采购付款.付款人;

						ShouFuKuan_MingXi mingXi = new ShouFuKuan_MingXi();
						mingXi.付款方式 = 采购付款.付款方式;
						mingXi.资产分类ID = 采购付款.资产分类ID;
						mingXi.金额 = 采购付款.金额;
						mingXi.优惠额 = 采购付款.优惠额;
						// Whether the payment uses 使用预付款 is decided by is供应商预付款 from the payment
						// method name and asset class.
						mingXi.使用预付款 = Biz_所有业务.finance_资金管理.is供应商预付款(new FinanceZiChan { 名称 = mingXi.付款方式, 资产分类ID = mingXi.资产分类ID });
						shouKuan.Add_收付款明细(mingXi);

						// An error message and a false result both stop the flow, before the draft
						// flag changes.
						BizResult<bool> auditResult = Biz_所有业务.libIn_编辑.ShenHe_票(采购付款.票付款明细[0].票ID, shouKuan, global_Set.Instance.benJiHao);
						if (!string.IsNullOrEmpty(auditResult.ErrorMessage))
						{
							Toast(auditResult.ErrorMessage);
							return;
						}
						if (!auditResult.Result_Data)
						{
							Toast("审核采购票失败");
							return;
						}

						//草稿状态改成false
						Is草稿票 = false;
						// Is草稿票 is already false at this point, so the window is read-only even if
						// clearing the busy state below fails.
						Toast("审核采购票成功");

						//忙状态
						BizResult<bool> clear忙状态Result = Biz_所有业务.sys_忙状态.Clear_票(BusyStatePiaoType.采购单, global_Set.Instance.benJiHao, 采购付款.票付款明细[0].票ID);
						if (!string.IsNullOrEmpty(clear忙状态Result.ErrorMessage))
						{
							Toast(clear忙状态Result.ErrorMessage);
							return;
						}

						//审核后刷新列表界面
						MessagingCenter.Send(this, "RefreshPiaoInNew");
						MessagingCenter.Send(this, "RefreshPiaoInOld");

						do_注销消息_选中供应商_删除帐_更新帐_审核收款();

						// The task runs on a thread-pool thread, so closing the window is
						// marshalled back to the main thread.
						MainThread.BeginInvokeOnMainThread(async () =>
						{
							await Service_导航.CloseWindows();
						});
					}
				});

				t1.Start();
			});
		}

		/// <summary>
		/// This step saves the ticket as Enum_SaveType.正式保存, reloads it, and opens
		/// PayInLibViewModel. The actual audit happens only when that window sends "AuditPiaoIn".
		/// </summary>
		public System.Windows.Input.ICommand AuditPiao_Command
		{
			get
			{
				return new Command((object obj) =>
				{
					if (!Is草稿票)
					{
						Toast("只有草稿才允许编辑");
						return;
					}

					if (!Biz_所有业务.sys_操作员.isHaveRight_业务_单据审核权())
					{
						Toast("没有单据审核权，不能审核");
						return;
					}

					//正在加载···
					IProgressDialog dialog = UserDialogs.Instance.Loading("加载中···");
					Task t1 = new Task(async () =>
					{
						using (dialog)
						{
							BizResult<int> addResult = do_检查票帐_保存票帐_更新绑定属性(Enum_SaveType.正式保存, Is_新增票);
							if (!string.IsNullOrEmpty(addResult.ErrorMessage))
							{
								Toast(addResult.ErrorMessage);
								return;
							}

							// The ID returned by the save is used to fetch the stored ticket, so
							// the payment amount comes from the stored 入库金额 and not from local
							// totals.
							BizResult<Query_PiaoIn_ByID> queryResult = Biz_所有业务.libIn_查询.Query_一张采购票(addResult.Result_Data);
							if (!string.IsNullOrEmpty(queryResult.ErrorMessage))
							{
								Toast(queryResult.ErrorMessage);
								return;
							}

							Business.PiaoIn piao = queryResult.Result_Data.piao;
							// The reload re-reads 票状态, so Is草稿票 follows the stored state from here
							// on.
							Do_更新界面_公共属性(queryResult.Result_Data);

							// The payment window receives a single ticket whose amount equals the
							// ticket's 入库金额, with the supplier's 预付款 as the prepaid balance.
							收付款_窗口传参 付款实始化 = new 收付款_窗口传参();
							付款实始化.关联单位ID = queryResult.Result_Data.supplier.供应商ID;
							付款实始化.单位名称 = queryResult.Result_Data.supplier.名称;
							付款实始化.预收付金额 = queryResult.Result_Data.supplier.预付款;
							付款实始化.总应收付金额 = piao.入库金额;
                            付款实始化.Add票(new 收付款_采购销售票 { 收付款金额 = piao.入库金额, 票ID = piao.入库票ID });

							MainThread.BeginInvokeOnMainThread(async () =>
							{
								await Service_导航.ShowWindows(typeof(PayInLibViewModel), (收付款_窗口传参)付款实始化, false, "采购付款");
							});
						}
					});

					t1.Start();
				});
			}
		}

		public System.Windows.Input.ICommand EditZhangIn_Command
		{
			get
			{
				return new Command(async (object obj) =>
				{
					if (!Is草稿票)
					{
						Toast("只有草稿才允许编辑");
						return;
					}

					// The line is cloned so that edits in the dialog do not touch the listed item
					// until "SaveZhangIn" replaces it.
					Business.Query_ZhangIn zhangIn = (Business.Query_ZhangIn)((Business.Query_ZhangIn)obj).Clone();
					if (zhangIn == null)
					{
						Toast("编辑帐失败,传参为空?");
						return;
					}

					await Service_导航.ShowDialog(typeof(EditZhangInViewModel), zhangIn, "采购商品编辑");
				});
			}
		}

		/// <summary>
		/// Example: three lines give 品种数 = 3, and 入库金额 is whatever get_总入库金额 sums over those lines.
		/// </summary>
		private void do_刷新下方合计信息()
		{
			品种数 = InZhangInfos.Count;
			入库金额 = Biz_所有业务.libIn_查询.get_总入库金额(new List<Query_ZhangIn>(InZhangInfos));
		}

		public System.Windows.Input.ICommand DeleteZhangIn_Command
		{
			get
			{
				return new Command((object obj) =>
				{
					if (!Is草稿票)
					{
						Toast("只有草稿才允许删除");
						return;
					}

					// Arguments that are not Query_ZhangIn, or lines that are not found, are
					// ignored silently with no toast.
					Query_ZhangIn zhang = obj as Query_ZhangIn;
					if (zhang != null)
					{
						int index = Biz_所有业务.libIn_查询.getIndex(new List<Query_ZhangIn>(InZhangInfos), zhang);
						if (index >= 0)
						{
							InZhangInfos.RemoveAt(index);

							do_刷新下方合计信息();
						}
					}
				});
			}
		}

		/// <summary>
		/// Returns "" on success, or when the ticket was never saved (no inPiaoInfo or ID 0).
		/// Callers treat any non-empty string as the error to show.
		/// </summary>
		private string do_删除票帐()
		{
			if (inPiaoInfo != null && inPiaoInfo.入库票ID != 0)
			{
				BizResult<bool> deleteResult = Biz_所有业务.libIn_编辑.Delete_票(inPiaoInfo.入库票ID);
				if (!string.IsNullOrEmpty(deleteResult.ErrorMessage))
				{
					return deleteResult.ErrorMessage;
				}
				else if (!deleteResult.Result_Data)
				{
					return "删除草稿票失败";
				}
			}

			return "";
		}

		//返回入库票ID值
		private BizResult<int> do_检查票帐_保存票帐_更新绑定属性(Enum_SaveType savetype, bool is是否新增)
		{
			if (!Is草稿票)
			{
				return new BizResult<int>("只读状态，不允许保存");
			}

			if (Supplier == null)
			{
				return new BizResult<int>("请选择供应商");
			}

			if (Lib == null)
			{
				return new BizResult<int>("请选择仓库");
			}

			if (InZhangInfos == null || InZhangInfos.Count == 0)
			{
				return new BizResult<int>("没有采购商品");
			}

			SavePiaoIn inPiao = new SavePiaoIn();
			// 0 marks a ticket that has not yet been stored.
			inPiao.入库票ID = inPiaoInfo == null ? 0 : inPiaoInfo.入库票ID;
			inPiao.供应商ID = Supplier.供应商ID;

			inPiao.入库方式 = Enum_PiaoIn入库方式.采购.ToString();
			inPiao.仓库ID = Lib.仓库ID;

			inPiao.日期 = PiaoDate;
			inPiao.操作员 = global_Set.Instance.nowOperator.姓名;
			// When no employee is selected, an empty string is sent.
			inPiao.采购员 = EmployeNow == null ? "" : EmployeNow.姓名;
			inPiao.品种数 = InZhangInfos.Count;
			inPiao.入库金额 = Biz_所有业务.libIn_查询.get_总入库金额(new List<Query_ZhangIn>(InZhangInfos));

			IList<Business.SaveZhangIn> inZhangs = new List<Business.SaveZhangIn>();
			foreach (Business.Query_ZhangIn inzhang in InZhangInfos)
			{
				Business.SaveZhangIn zhang = new Business.SaveZhangIn();
				zhang.入库帐ID = inzhang.入库帐ID;
				zhang.商品ID = inzhang.商品ID;
				zhang.数量 = inzhang.数量;
				zhang.进价 = inzhang.进价;
				zhang.金额 = inzhang.金额;
				zhang.批号 = inzhang.批号;
				zhang.有效期 = inzhang.有效期;

				zhang.帐备注 = inzhang.帐备注;

				inZhangs.Add(zhang);
			}

			int savePiaoID = 0;
			BizResult<int> realSaveResult = Biz_所有业务.libIn_编辑.Save_票(inPiao, inZhangs, savetype, is是否新增, global_Set.Instance.benJiHao, ref savePiaoID);//返回采购票ID
			// A zero savePiaoID from the ref argument counts as failure before the error message
			// is even checked.
			if (savePiaoID == 0)
			{
				return new BizResult<int>("保存失败");
			}
			else if (!string.IsNullOrEmpty(realSaveResult.ErrorMessage))
			{
				return new BizResult<int>(realSaveResult.ErrorMessage);
			}

			// After the first save, inPiaoInfo holds only the returned ID, so later saves and
			// deletes target the same stored ticket.
			if (inPiaoInfo == null)
			{
				inPiaoInfo = new Business.PiaoIn();
				inPiaoInfo.入库票ID = realSaveResult.Result_Data;
			}

			return new BizResult<int>(realSaveResult.Result_Data);
		}
	}
}
