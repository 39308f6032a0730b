/*
 * View model for a dialog that creates or edits one JingYingFenLei record. InitializeAsync fills
 * the bound properties from either an existing JingYingFenLei, with delete shown, or a
 * JingYingFenLeiType, for a new record. Save and delete call Biz_所有业务.finance_资金管理, toast any
 * error and stop. On success they send a refresh message picked by 收入或支出 and close the dialog.
 * 是否统计为费用 is kept as an int here and turned into "是"/"否" text on load and save.
 */
using Acr.UserDialogs;
using Business;
using Frame;
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Shapes;

namespace Stock
{
    public class EditJingYingFenLeiViewModel : ViewModelBase
    {
        private string _收入或支出;
        private int _经营分类ID;
        private string _名称;
        private string _备注;
        /// <summary>
        /// Set to 1 when the loaded record's text is "是", otherwise 0.
        /// </summary>
        private int _是否统计为费用;
        /// <summary>
        /// True only after InitializeAsync receives an existing JingYingFenLei.
        /// </summary>
        private bool _IsShowDelete;

     
        /// <summary>
        /// Each read of this getter builds a new Command.
        /// </summary>
        public ICommand Save_经营分类_Command
        {
            get
            {
                return new Command(async (obj) => {
                    var model = new JingYingFenLei();
                    model.经营分类ID = this.经营分类ID;
                    model.名称 = this.名称;
                    model.备注 = this.备注;
                    model.收入或支出 = this.收入或支出;
                    // Any nonzero value is saved as "是" and zero as "否", so 2 would also save as
                    // "是".
                    model.是否统计为费用=this.是否统计为费用==0?"否":"是";
                    var result = Biz_所有业务.finance_资金管理.Save_经营分类(model);
                    // A non-empty ErrorMessage ends the command here, so the dialog stays open and
                    // no refresh message is sent.
                    if (!String.IsNullOrEmpty(result.ErrorMessage))
                    {
                        Toast(result.ErrorMessage);
                        return;
                    }
                    Toast("保存成功");
                    // 收入或支出 must already be set by InitializeAsync. Any other text sends no
                    // message, but the dialog still closes.
                    if(this.收入或支出.Equals("收入"))
                    {
                        // Subscribers must register for this exact message string and sender type.
                        MessagingCenter.Send<EditJingYingFenLeiViewModel>(this, "RrefrshShouRu");
                    }else if(this.收入或支出.Equals("支出"))
                    {
                        MessagingCenter.Send<EditJingYingFenLeiViewModel>(this, "RrefrshZhiChu");
                    }
                    await Service_导航.CloseDialog();
                });
            }
        }

        public ICommand Delete_经营分类_Command
        {
            get
            {
                return new Command(async (obj) => {
                    // If the user cancels, the command returns before the business layer is
                    // called.
                    var confirm = await ShowConfirmAsync("确认删除此经营分类吗?","提示","确认","取消");
                    if(!confirm)
                    {
                        return;
                    }

                    // For a new record 经营分类ID stays at its default 0, and the delete option is
                    // then hidden through IsShowDelete.
                    var result = Biz_所有业务.finance_资金管理.Delete_经营分类(this.经营分类ID);
                    if (!String.IsNullOrEmpty(result.ErrorMessage))
                    {
                        Toast(result.ErrorMessage);
                        return;
                    }
                    Toast("删除成功");
                    if (this.收入或支出.Equals("收入"))
                    {
                        MessagingCenter.Send<EditJingYingFenLeiViewModel>(this, "RrefrshShouRu");
                    }
                    else if (this.收入或支出.Equals("支出"))
                    {
                        MessagingCenter.Send<EditJingYingFenLeiViewModel>(this, "RrefrshZhiChu");
                    }
                    await Service_导航.CloseDialog();
                });
            }
        }

        public string 收入或支出
        {
            get
            {
                return _收入或支出;
            }
            set
            {
                _收入或支出 = value;
                OnPropertyChanged("收入或支出");
            }
        }

        public int 经营分类ID
        {
            get
            {
                return _经营分类ID;
            }
            set
            {
                _经营分类ID = value;
                OnPropertyChanged("经营分类ID");
            }
        }

        public string 名称
        {
            get
            {
                return _名称;
            }
            set
            {
                _名称 = value;
                OnPropertyChanged("名称");
            }
        }
        public string 备注
        {
            get
            {
                return _备注;
            }
            set
            {
                _备注 = value;
                OnPropertyChanged("备注");
            }
        }
        public int 是否统计为费用
        {
            get
            {
                return _是否统计为费用;
            }
            set
            {
                _是否统计为费用 = value;
                OnPropertyChanged("是否统计为费用");
            }
        }

        public bool IsShowDelete
        {
            get
            {
                return _IsShowDelete;
            }
            set
            {
                _IsShowDelete = value;
                OnPropertyChanged("IsShowDelete");
            }
        }

        public override void InitializeAsync(object obj)
        {
             // The check uses the exact runtime type, so a subclass matches neither branch. Any
             // type other than these two leaves every property unchanged.
             if (obj.GetType().Equals(typeof(JingYingFenLei)))
            {
                IsShowDelete = true;
                this.收入或支出 = ((JingYingFenLei)obj).收入或支出;
                this.是否统计为费用 = ((JingYingFenLei)obj).是否统计为费用.Equals("是")?1:0;
                this.名称 =  ((JingYingFenLei)obj).名称;
                this.备注 = ((JingYingFenLei)obj).备注;
                this.经营分类ID = ((JingYingFenLei)obj).经营分类ID;
            }else if (obj.GetType().Equals(typeof(JingYingFenLeiType)))
            {
                IsShowDelete = false;
                // The type's ToString text becomes 收入或支出. Save sends a refresh message only when
                // that text is "收入" or "支出".
                this.收入或支出 = obj.ToString();
            }
            
        }


    }
}
