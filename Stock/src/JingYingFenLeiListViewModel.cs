/*
 * Lists the business categories of the JingYingFenLeiType passed to InitializeAsync, loaded once
 * from Query_经营分类. Selecting a category opens an IncomeOrPayViewModel dialog for a new record, and
 * the edit command opens a window for the same type. While the list is open it listens for
 * Save_IncomeOrPay from IncomeOrPayViewModel and closes itself when that message arrives.
 * OnEvent_关闭页 removes that subscription.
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
    public class JingYingFenLeiListViewModel : ViewModelBase
    {
        #region Command
        public ICommand SelectJYFL_Command
        {
            get
            {
                return new Command(async (obj) =>
                {
                    if (obj == null)
                        return;

                    JingYingFenLei model = obj as JingYingFenLei;
                    // The dialog gets the selected category, and its title ends with that
                    // category's 收入或支出 value.
                    await Service_导航.ShowDialog(typeof(IncomeOrPayViewModel), model, $"新增财务记录-{model.收入或支出}");
                });
            }
        }
        public ICommand EditJingYingFenLei_Command
        {
            get
            {
                return new Command(async (obj) =>
                {
                    // Passes the current type and false to ShowWindows; this command does not
                    // reload the list afterwards.
                    await Service_导航.ShowWindows(typeof(JingYingFenLeiViewModel), this.JYFLtype,false, $"编辑{this.JYFLtype}项");
                });
            }
        }
        #endregion

        #region PropertyChanged
        private ObservableCollection<JingYingFenLei> _JingYingFenLeis;
        public ObservableCollection<JingYingFenLei> JingYingFenLeis
        {
            get { return _JingYingFenLeis; }
            set
            {
                _JingYingFenLeis = value;
                OnPropertyChanged("JingYingFenLeis");
            }
        }

        private JingYingFenLeiType _JYFLtype;
        public JingYingFenLeiType JYFLtype
        {
            get { return _JYFLtype; }
            set
            {
                _JYFLtype = value;
                OnPropertyChanged("JYFLtype");
            }
        }
        #endregion

        public override void InitializeAsync(object obj)
        {
            // With no argument, nothing is loaded and no subscription is made, so JingYingFenLeis
            // stays null.
            if(obj == null)
            {
                return;
            }

            //获取值
            this.JYFLtype = (JingYingFenLeiType)obj;

            //加载数据
            this.do_注册消息订阅();
            // The subscription is registered before the query, so it stays active even when the
            // query fails and returns early.
            var result = Biz_所有业务.finance_资金管理.Query_经营分类((JingYingFenLeiType)obj, "");
            if (!string.IsNullOrEmpty(result.ErrorMessage))
            {
                Toast(result.ErrorMessage);
                return;
            }
            // The collection is only replaced after a query with no error message; on an error the
            // property keeps its previous value.
            this.JingYingFenLeis = new ObservableCollection<JingYingFenLei>();
            if(result.Result_Data != null && result.Result_Data.Count > 0)
            {
                ToolHepler.AddRange<JingYingFenLei>(this.JingYingFenLeis, result.Result_Data);
            }
        }

        public override bool OnEvent_关闭页()
        {
            do_注销消息订阅();
            return base.OnEvent_关闭页();
        }

        #region 订阅、注销
        void do_注销消息订阅()
        {
            MessagingCenter.Unsubscribe<IncomeOrPayViewModel>(this, "Save_IncomeOrPay");
        }
        void do_注册消息订阅()
        {
            MessagingCenter.Subscribe<IncomeOrPayViewModel>(this, "Save_IncomeOrPay", async (IncomeOrPayViewModel sender) =>
            {
                // Saving a record in the dialog therefore also closes this list, through the base
                // class's ClosingWindows_Command.
                this.ClosingWindows_Command.Execute(null);
                return;
            });
        }
        #endregion
    }
}
