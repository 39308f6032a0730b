/*
 * Records a transfer of money between two asset accounts. InitializeAsync runs one query for cash,
 * bank and fixed-asset accounts, fills both the source and the target list with the same results,
 * and preselects the first entry of each. The save command builds a JiLiuZhuan from the two
 * selections and the bound amount, handler, date and remark fields, then hands it to Save_记流转.
 * After a save with no error message it broadcasts RefreshZiJinGuanLi and closes the dialog. Until
 * InitializeAsync runs, the lists are null and the date holds DateTime's default value.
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
    public class JiLiuZhuanViewModel : ViewModelBase
    {
        #region
        private ObservableCollection<Finance_ZiChan> _From_FinanceZiChans;
        private Finance_ZiChan _From_FinanceZiChans_Now;
        private ObservableCollection<Finance_ZiChan> _To_FinanceZiChans;
        private Finance_ZiChan _To_FinanceZiChans_Now;
        /// <summary>
        /// Bound name field; the save command does not read it.
        /// </summary>
        private string _str名称;
        private decimal _dec金额;
        private string _str经办人;
        private string _str备注;
        private DateTime _date日期;
        /// <summary>
        /// Whether the date may be changed, taken from the operator's date-change right in
        /// InitializeAsync.
        /// </summary>
        private bool _IsEnabled日期;
        #endregion

        #region Command

        /// <summary>
        /// Each read of this property builds a new Command, and its lambda reads the selections and
        /// fields as they are at execution time.
        /// </summary>
        public ICommand SaveJiLiuZhuan_Command
        {
            get
            {
                return new Command(async (obj) =>
                {
                    // Source and target are compared by 资产分类ID, so picking the same account on
                    // both sides is refused before anything is saved. Both selections must be set
                    // here, so an unset selection is refused first.
                    if (From_FinanceZiChans_Now == null || To_FinanceZiChans_Now == null)
                    {
                        Toast("请选择转出和转入账户");
                        return;
                    }
                    if(From_FinanceZiChans_Now.资产分类ID == To_FinanceZiChans_Now.资产分类ID)
                    {
                        Toast($"不能够从{From_FinanceZiChans_Now.名称}到{To_FinanceZiChans_Now.名称}");
                        return;
                    }
                    JiLiuZhuan model =new JiLiuZhuan();
                    model.从资产分类ID = From_FinanceZiChans_Now.资产分类ID;
                    model.到资产分类ID = To_FinanceZiChans_Now.资产分类ID;
                    model.金额 = dec金额;
                    model.经办人 = str经办人;
                    model.日期 = date日期;
                    model.备注 = str备注;
                    // The operator comes from the global current operator, separately from the
                    // bound 经办人 field, so the record carries both values.
                    model.操作员 = global_Set.Instance.nowOperator.姓名;

                    var result = Biz_所有业务.finance_资金管理.Save_记流转(model);
                    // On an error message the method returns with the dialog still open, so the
                    // user can adjust the fields and save again.
                    if (!string.IsNullOrEmpty(result.ErrorMessage))
                    {
                        Toast(result.ErrorMessage);
                        return;
                    }
                    // If Result_Data is false and there is no error message, no toast is shown,
                    // but execution still goes on to the refresh message and the dialog close.
                    if (result.Result_Data)
                    {
                        Toast("保存成功！");
                    }
                    // Sent before the dialog closes, so subscribers to RefreshZiJinGuanLi hear
                    // about the save.
                    MessagingCenter.Send(this, "RefreshZiJinGuanLi");
                    await Service_导航.CloseDialog();
                });
            }
        }
        #endregion

        #region PropertyChange,从哪转出
        public ObservableCollection<Finance_ZiChan> From_FinanceZiChans
        {
            get { return _From_FinanceZiChans; }
            set
            {
                _From_FinanceZiChans = value;
                OnPropertyChanged("From_FinanceZiChans");
            }
        }
        public Finance_ZiChan From_FinanceZiChans_Now
        {
            get { return _From_FinanceZiChans_Now; }
            set
            {
                _From_FinanceZiChans_Now = value;
                OnPropertyChanged("From_FinanceZiChans_Now");
            }
        }
        #endregion

        #region PropertyChange,转到哪
        public ObservableCollection<Finance_ZiChan> To_FinanceZiChans
        {
            get { return _To_FinanceZiChans; }
            set
            {
                _To_FinanceZiChans = value;
                OnPropertyChanged("To_FinanceZiChans");
            }
        }
        public Finance_ZiChan To_FinanceZiChans_Now
        {
            get { return _To_FinanceZiChans_Now; }
            set
            {
                _To_FinanceZiChans_Now = value;
                OnPropertyChanged("To_FinanceZiChans_Now");
            }
        }
        #endregion

        #region PropertyChange
        public string str名称
        {
            get { return _str名称; }
            set
            {
                _str名称 = value;
                OnPropertyChanged("str名称");

            }
        }
        public decimal dec金额
        {
            get { return _dec金额; }
            set
            {
                _dec金额 = value;
                OnPropertyChanged("dec金额");

            }
        }
        public string str经办人
        {
            get { return _str经办人; }
            set
            {
                _str经办人 = value;
                OnPropertyChanged("str经办人");

            }
        }
        public string str备注
        {
            get { return _str备注; }
            set
            {
                _str备注 = value;
                OnPropertyChanged("str备注");

            }
        }
        public DateTime date日期
        {
            get { return _date日期; }
            set
            {
                _date日期 = value;
                OnPropertyChanged("date日期");

            }
        }
        public bool IsEnabled日期
        {
            get { return _IsEnabled日期; }
            set
            {
                _IsEnabled日期 = value;
                OnPropertyChanged("IsEnabled日期");

            }
        }

        #endregion

        public override void InitializeAsync(object obj)
        {
            //初始化
            date日期 = DateTime.Now;
            // This is read once at initialization, so a change to the right while the dialog is
            // open has no effect here.
            IsEnabled日期 = Biz_所有业务.sys_操作员.isHaveRight_业务_日期修改权();
            // The empty collections are assigned before the query, so the bound lists exist even
            // if the query reports an error and returns early.
            From_FinanceZiChans = new ObservableCollection<Finance_ZiChan>();
            To_FinanceZiChans = new ObservableCollection<Finance_ZiChan>();

            //查询可用的资金
            var bresult_1 = Biz_所有业务.finance_资金管理.Query_资产("现金,银行,固定资产", "");
            if (!string.IsNullOrEmpty(bresult_1.ErrorMessage))
            {
                Toast(bresult_1.ErrorMessage);
                return;
            }
            // Both lists get the same items. A null or empty result leaves both lists empty and
            // both selections null, and the save command then refuses to save.
            if(bresult_1.Result_Data != null &&bresult_1.Result_Data.Count >0)
            {
                ToolHepler.AddRange<Finance_ZiChan>(From_FinanceZiChans, bresult_1.Result_Data);
                ToolHepler.AddRange<Finance_ZiChan>(To_FinanceZiChans, bresult_1.Result_Data);
            }
            // Both pickers start on the first account. With accounts [Cash, Bank], saving without
            // changing either side compares Cash with Cash and is refused.
            if (From_FinanceZiChans.Count > 0)
            {
                From_FinanceZiChans_Now = From_FinanceZiChans[0];
            }
            if (To_FinanceZiChans.Count > 0)
            {
                To_FinanceZiChans_Now = To_FinanceZiChans[0];
            }
        }
    }
}
