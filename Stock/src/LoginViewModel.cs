/*
 * Drives the login screen: it loads the account-set cache for the current card, fills the operator
 * list, logs the chosen operator in, and then navigates to the main view or to store selection.
 * Most state lives in the global_Set.Instance singleton, which this class both reads and
 * overwrites, so other screens see the card, database name, token, operators and rights it stores.
 * InitializeAsync must run first: it registers the "SwitchCard" and "SelectLib" message handlers
 * and then calls Initia_Data. Slow server calls run on started Tasks, and UI-bound properties and
 * navigation are marshalled back through MainThread.
 */
using Acr.UserDialogs;
using Business;
using Frame;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Stock
{
  public class LoginViewModel : ViewModelBase
  {
    private bool is_记住密码;
    private ObservableCollection<Operator> _operators;
    private ObservableCollection<string> _dataBaseNames;
    private Operator _NowOperator;
    private string _NowOperatorPWD;
    public string _SoftVersion;
    public bool _is试用;

    /// <summary>
    /// Each getter builds a new Command; none of the handlers read the string parameter.
    /// </summary>
    public ICommand SwitchCardNumber_Command => new Command<string>(async msg => await this.SwitchCardNumberAsync(msg));

    public ICommand SwitchOperator_Command => new Command<string>(msg => this.SwitchOperator(msg));

    public ICommand SwitchDatabaseName_Command => new Command<string>(async msg => await this.SwitchDatabaseNameAsync(msg));

    /// <summary>
    /// The two literal arguments are not read by LoginInAsync; the operator and password come from
    /// NowOperator and NowOperatorPWD.
    /// </summary>
    public ICommand LoginInCommand => new Command(async () => await this.LoginInAsync("123", "456"));

    /// <summary>
    /// Controls whether LoginInAsync keeps the password in LastPassWord and SaveOperatorPass, and
    /// whether SwitchOperator looks up a saved one.
    /// </summary>
    public bool Is_记住密码
    {
      get => this.is_记住密码;
      set
      {
        this.is_记住密码 = value;
        this.OnPropertyChanged(nameof (Is_记住密码));
      }
    }

    public ObservableCollection<Operator> Operators
    {
      get => this._operators;
      set
      {
        this._operators = value;
        this.OnPropertyChanged(nameof (Operators));
      }
    }

    public ObservableCollection<string> DataBaseNames
    {
      get => this._dataBaseNames;
      set
      {
        this._dataBaseNames = value;
        this.OnPropertyChanged(nameof (DataBaseNames));
      }
    }

    public Operator NowOperator
    {
      get => this._NowOperator;
      set
      {
        this._NowOperator = value;
        this.OnPropertyChanged(nameof (NowOperator));
      }
    }

    public string NowOperatorPWD
    {
      get => this._NowOperatorPWD;
      set
      {
        this._NowOperatorPWD = value;
        this.OnPropertyChanged(nameof (NowOperatorPWD));
      }
    }

    /// <summary>
    /// Has no backing field: reads and writes global_Set.Instance, so a value set here is seen by
    /// every other user of the singleton.
    /// </summary>
    public string NowUserCardID
    {
      get => global_Set.Instance.NowUserCardID;
      set
      {
        global_Set.Instance.NowUserCardID = value;
        this.OnPropertyChanged(nameof (NowUserCardID));
      }
    }

    public string NowDatabaseName
    {
      get => global_Set.Instance.NowDatabaseName;
      set
      {
        global_Set.Instance.NowDatabaseName = value;
        this.OnPropertyChanged(nameof (NowDatabaseName));
      }
    }

    public string SoftVersion
    {
      get => this._SoftVersion;
      set
      {
        this._SoftVersion = value;
        this.OnPropertyChanged(nameof (SoftVersion));
      }
    }

    public bool is试用
    {
      get => this._is试用;
      set
      {
        this._is试用 = value;
        this.OnPropertyChanged(nameof (is试用));
      }
    }

    /// <summary>
    /// Null navigation data counts as false; any other non-bool value makes the unboxing cast
    /// throw.
    /// </summary>
    public override async void InitializeAsync(object navigationData)
    {
      this.SoftVersion = "3.63";
      this.注册消息订阅();
      if (navigationData == null)
        navigationData = false;
      this.is试用 = (bool) navigationData;
      this.Initia_Data(this.is试用);
    }

    private void 注册消息订阅()
    {
      // Reply from RegisterViewModel: store the new card and password, re-init the server with an
      // empty token and database name, then reload with an empty set name. load_ZhangTao contains
      // no await and runs synchronously, so the progress dialog stays open until that request
      // finishes.
      MessagingCenter.Subscribe<RegisterViewModel, RegisterViewModel.InitParameter>(this, "SwitchCard", async (sender, arg) =>
      {
        if (arg == null)
          return;
        global_Set.Instance.NowUserCardID = arg.卡号;
        global_Set.Instance.NowUserPassWord = arg.密码;
        Biz_所有业务.sys_登录验证.init_安卓服务器(global_Set.Instance.ServiceUrl, global_Set.Instance.NowUserCardID, global_Set.Instance.HardwareNumber, "", "");
        IProgressDialog progress = UserDialogs.Instance.Loading("正在加载账套...", null, null, true);
        new Task(async () =>
        {
          using (progress)
            this.load_ZhangTao("");
        }).Start();
      });
      // Reply from SelectLibViewModel: turns chain mode on and stores the chosen lib ID, which
      // LoginInAsync checks on later logins, then opens the main view.
      MessagingCenter.Subscribe<SelectLibViewModel, Lib>(this, "SelectLib", async (sender, arg) =>
      {
        if (arg == null)
          return;
        global_Set.Instance.seriviceGlobalSet.is连锁模式 = true;
        global_Set.Instance.ChainModeLibID = arg.仓库ID;
        await Service_导航.ShowWindows(typeof(MainViewModel), null, true, "");
      });
    }

    /// <summary>
    /// Trial mode replaces the card and password with the test values before loading. The account
    /// sets are loaded before operators are copied, because load_ZhangTao refreshes
    /// global_Set.Instance.operators. A trial login then starts immediately.
    /// </summary>
    private async void Initia_Data(bool 是否试用)
    {
      if (是否试用)
      {
        global_Set.Instance.NowUserCardID = this.NowUserCardID = global_Set.Instance.TestCardName;
        global_Set.Instance.NowUserPassWord = this.NowOperatorPWD = global_Set.Instance.TestPassWord;
      }
      this.load_ZhangTao(string.IsNullOrEmpty(global_Set.Instance.NowDatabaseName) ? "" : global_Set.Instance.NowDatabaseName);
      if (this.Operators == null)
        this.Operators = new ObservableCollection<Operator>();
      // Clearing and nulling NowOperator drops any selection left from a previous card or account
      // set.
      this.Operators.Clear();
      this.NowOperator = null;
      if (global_Set.Instance.operators != null)
        this.Operators.AddRange(global_Set.Instance.operators);
      // A stored last operator ID takes priority. If it is not in the list, NowOperator stays
      // null, because the first-operator fallback is in the else branch. For example, ID "7"
      // against operators 3 and 4 leaves no operator selected.
      if (!string.IsNullOrEmpty(global_Set.Instance.LastLoginOperatorID) && this.Operators != null)
      {
        Operator operator1 = Biz_所有业务.sys_操作员.GetOperator(new List<Operator>(this.Operators), new DataType().int_from_obj(global_Set.Instance.LastLoginOperatorID));
        if (operator1 != null)
          this.NowOperator = operator1;
      }
      else if (this.Operators.Count > 0)
        this.NowOperator = this.Operators[0];
      this.Is_记住密码 = global_Set.Instance.IsRemenberPass;
      if (this.Is_记住密码)
        this.NowOperatorPWD = global_Set.Instance.LastPassWord;
      // The test card always gets the test password, overriding any remembered one set just above.
      if (this.NowUserCardID == global_Set.Instance.TestCardName)
        this.NowOperatorPWD = global_Set.Instance.TestPassWord;
      if (!是否试用)
        return;
      await this.LoginInAsync("123", "456");
    }

    /// <summary>
    /// Requests the account-set cache for the stored card and password; an empty name is passed by
    /// Initia_Data and by the SwitchCard handler. On success it stores the set name, token and
    /// operators globally before re-initializing the server with the token. It may run on a started
    /// Task, so bound properties are set on the main thread.
    /// </summary>
    private async void load_ZhangTao(string str_帐套名称)
    {
      BizResult<AccountCache> result = Biz_所有业务.sys_登录验证.get_帐套缓存(global_Set.Instance.NowUserCardID, global_Set.Instance.NowUserPassWord, str_帐套名称, "3.63", global_Set.Instance.HardwareNumber);
      if (string.IsNullOrEmpty(result.ErrorMessage))
      {
        if (!string.IsNullOrEmpty(result.ErrorMessage))
        {
          this.Toast(result.ErrorMessage);
        }
        else
        {
          global_Set.Instance.NowDatabaseName = result.Result_Data.zhangTao;
          global_Set.Instance.AccessToken = result.Result_Data.safetyPassword;
          global_Set.Instance.operators = result.Result_Data.operatorList;
          Biz_所有业务.sys_登录验证.init_安卓服务器(global_Set.Instance.ServiceUrl, global_Set.Instance.NowUserCardID, global_Set.Instance.HardwareNumber, global_Set.Instance.AccessToken, global_Set.Instance.NowDatabaseName);
          MainThread.BeginInvokeOnMainThread(() =>
          {
            this.DataBaseNames = new ObservableCollection<string>(result.Result_Data.zhangTaoList);
            this.NowUserCardID = global_Set.Instance.NowUserCardID;
            this.NowDatabaseName = result.Result_Data.zhangTao;
          });
        }
      }
      else
      {
        // On failure it shows the error and opens the register page in 登录 mode.
        this.Toast(result.ErrorMessage);
        MainThread.BeginInvokeOnMainThread(async () => await Service_导航.ShowWindows(typeof(RegisterViewModel), RegisterViewModel.LoginOrRegister.登录, false, "切换卡号"));
      }
    }

    /// <summary>
    /// Returns as soon as the background Task is started, so callers do not wait for the login
    /// result.
    /// </summary>
    private async Task LoginInAsync(string operatorName, string password)
    {
      if (this.NowOperator == null)
        await this.ShowMessageAsync("选择操作员", "提示");
      else
      {
        // A null password becomes "" so MD5_Encrypt gets a string.
        if (string.IsNullOrEmpty(this.NowOperatorPWD))
          this.NowOperatorPWD = "";
        IProgressDialog progress = UserDialogs.Instance.Loading("正在登录...", null, null, true);
        new Task(async () =>
        {
          using (progress)
          {
            BizResult<OperatorCache> operatorCache = Biz_所有业务.sys_操作员.get_OperatorCache(this.NowOperatorPWD.MD5_Encrypt(), this.NowOperator.操作员ID, global_Set.Instance.NowUserCardID, global_Set.Instance.HardwareNumber);
            if (!string.IsNullOrEmpty(operatorCache.ErrorMessage))
            {
              this.Toast(operatorCache.ErrorMessage);
            }
            else
            {
              OperatorCache result = operatorCache.Result_Data;
              // A wrong password stops here, before any global state is written.
              if (!result.isPWDRight)
              {
                this.Toast("操作员密码错误");
                return;
              }
              // With Is_记住密码 off, the stored password is cleared rather than left from an earlier
              // login.
              if (this.Is_记住密码)
                global_Set.Instance.LastPassWord = this.NowOperatorPWD;
              else
                global_Set.Instance.LastPassWord = "";
              global_Set.Instance.IsRemenberPass = this.Is_记住密码;
              global_Set.Instance.LastLoginOperatorID = this.NowOperator.操作员ID.ToString();
              global_Set.Instance.nowOperator = this.NowOperator;
              global_Set.Instance.benJiHao = result.benJiHao;
              global_Set.Instance.operatorRightList = result.operatorRightList;
              global_Set.Instance.shouJiaXuanXiang = result.shouJiaXuanXiang;
              global_Set.Instance.customerTypeList = result.customerTypeList;
              global_Set.Instance.seriviceGlobalSet = result.globalSet;
              global_Set.Instance.libList = result.libList;
              // Rebuilds the rights cache from the new operator's rights and the full menu-button
              // list.
              Biz_操作员.SetOperatorRightsCache(global_Set.Instance.operatorRightList, global_Set.Instance.AllMenuButtonRight);
              Biz_所有业务.sys_忙状态.clear_all_by_BenJiHao(global_Set.Instance.benJiHao);
              // Outside chain mode, the previous chain state is reset, the password is saved, and
              // the main view opens.
              if (!operatorCache.Result_Data.globalSet.is连锁模式)
              {
                global_Set.Instance.seriviceGlobalSet.is连锁模式 = false;
                global_Set.Instance.ChainModeLibID = 0;
                this.SaveOperatorPass();
                MainThread.BeginInvokeOnMainThread(async () => await Service_导航.ShowWindows(typeof(MainViewModel), null, true, ""));
              }
              else
              {
                // In chain mode, an ID of 0 goes straight to store selection. Otherwise all libs
                // are queried, and the main view opens only if the stored ID is still among them.
                // For example, ID 5 with libs 3 and 5 goes to the main view, while libs 3 and 4
                // lead to SelectLibViewModel.
                if (global_Set.Instance.ChainModeLibID != 0)
                {
                  BizResult<IList<Lib>> bizResult = Biz_所有业务.doc_仓库.Query_仓库(Lib_State.所有, "");
                  if (!string.IsNullOrEmpty(bizResult.ErrorMessage))
                  {
                    this.Toast(bizResult.ErrorMessage);
                    return;
                  }
                  if (bizResult.Result_Data == null || bizResult.Result_Data.Count == 0)
                  {
                    this.Toast("获取仓库信息失败");
                    return;
                  }
                  if (Biz_所有业务.doc_仓库.Query_仓库_By仓库ID(bizResult.Result_Data, global_Set.Instance.ChainModeLibID) != null)
                  {
                    this.SaveOperatorPass();
                    MainThread.BeginInvokeOnMainThread(async () => await Service_导航.ShowWindows(typeof(MainViewModel), null, true, ""));
                    return;
                  }
                }
                // The store-selection path does not call SaveOperatorPass.
                MainThread.BeginInvokeOnMainThread(async () => await Service_导航.ShowWindows(typeof(SelectLibViewModel), null, false, "连锁模式选择仓库"));
              }
            }
          }
        }).Start();
      }
    }

    /// <summary>
    /// Only runs when Is_记住密码 is set. It matches entries by the operator's 姓名: an existing entry's
    /// password is overwritten, otherwise a new entry is appended, and the collection is assigned
    /// back to the global property.
    /// </summary>
    private void SaveOperatorPass()
    {
      if (!this.Is_记住密码)
        return;
      if (global_Set.Instance.OperatorPasses == null)
        global_Set.Instance.OperatorPasses = new ObservableCollection<OperatorPass>();
      ObservableCollection<OperatorPass> operatorPasses = global_Set.Instance.OperatorPasses;
      foreach (OperatorPass operatorPass in operatorPasses)
      {
        if (operatorPass.操作员名称.Equals(this.NowOperator.姓名))
        {
          operatorPass.操作员密码 = this.NowOperatorPWD;
          global_Set.Instance.OperatorPasses = operatorPasses;
          return;
        }
      }
      operatorPasses.Add(new OperatorPass(this.NowOperator.姓名, this.NowOperatorPWD));
      global_Set.Instance.OperatorPasses = operatorPasses;
    }

    /// <summary>
    /// The new card comes back through the "SwitchCard" message registered in 注册消息订阅.
    /// </summary>
    private async Task SwitchCardNumberAsync(string msg)
    {
      RegisterViewModel.InitParameter initParameter = new RegisterViewModel.InitParameter();
      initParameter.卡号 = global_Set.Instance.NowUserCardID;
      initParameter.密码 = global_Set.Instance.NowUserPassWord;
      await Service_导航.ShowWindows(typeof(RegisterViewModel), initParameter, true, "切换卡号");
    }

    /// <summary>
    /// Runs after the operator selection changes. With remembering off, the password is blanked.
    /// With it on, each non-matching entry sets "" and the first entry whose name matches 姓名 sets
    /// its password and stops the loop, so the result is the saved password or "".
    /// </summary>
    private void SwitchOperator(string msg)
    {
      if (!this.Is_记住密码)
      {
        this.NowOperatorPWD = "";
      }
      else
      {
        if (global_Set.Instance.OperatorPasses == null)
          global_Set.Instance.OperatorPasses = new ObservableCollection<OperatorPass>();
        if (global_Set.Instance.OperatorPasses.Count == 0)
          this.NowOperatorPWD = "";
        foreach (OperatorPass operatorPass in global_Set.Instance.OperatorPasses)
        {
          if (operatorPass.操作员名称.Equals(this.NowOperator.姓名))
          {
            this.NowOperatorPWD = operatorPass.操作员密码;
            break;
          }
          this.NowOperatorPWD = "";
        }
      }
    }

    /// <summary>
    /// An empty list does nothing, and an empty sheet result cancels. Otherwise the chosen set is
    /// loaded in the background behind a progress dialog.
    /// </summary>
    private async Task SwitchDatabaseNameAsync(string msg)
    {
      if (this.DataBaseNames != null && this.DataBaseNames.Count != 0)
      {
        List<string> list = new List<string>(this.DataBaseNames);
        string result = await this.ActionSheetAsync("帐套列表", "", "", list.ToArray());
        if (result == "")
          return;
        IProgressDialog progress = UserDialogs.Instance.Loading("正在加载账套...", null, null, true);
        new Task(async () =>
        {
          using (progress)
            this.load_ZhangTao(result);
        }).Start();
      }
    }
  }
}
