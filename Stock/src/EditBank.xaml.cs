/*
 * Backs a dialog for creating or editing one 资产 record through Finance_ZiChanData. InitializeAsync
 * fills that object, either blank or copied from a Query_资产ByID lookup, and sets IsEditable to
 * match. The save and delete commands pass it to the business layer, show any error in a Toast and
 * keep the dialog open, or else broadcast "RefreshBank" and close the dialog. Both commands read
 * Finance_ZiChanData, so InitializeAsync must run first.
 */
using Business;
using Frame;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    public class EditBankViewModel : ViewModelBase
    {
        SaveFinance_ZiChan _Finance_ZiChanData;
        bool _IsEditable;

        /// <summary>
        /// Each read of this property builds a new Command wrapping the same save logic.
        /// </summary>
        public System.Windows.Input.ICommand SaveFinance_ZiChan_Command
        {
            get => new Xamarin.Forms.Command(async obj =>
            {
                //保存
                var result1 = Biz_所有业务.finance_资金管理.Save_资产(Finance_ZiChanData);

                // A non-empty ErrorMessage means the save failed, so the dialog stays open with
                // the user's input intact.
                if (!string.IsNullOrEmpty(result1.ErrorMessage))
                {
                    Toast(result1.ErrorMessage);
                    return;
                }

                //弹出框关闭，需要给回调函数传值，通知页面刷新数据
                MessagingCenter.Send<EditBankViewModel>(this, "RefreshBank");
                await Service_导航.CloseDialog();
                return;
            });
        }

        public System.Windows.Input.ICommand DeleteFinance_ZiChan_Command
        {
            get => new Xamarin.Forms.Command(async obj =>
            {
                // Delete sends only 资产分类ID, the key copied in by InitializeAsync.
                var result1 = Biz_所有业务.finance_资金管理.Delete_资产(Finance_ZiChanData.资产分类ID);
                if (!string.IsNullOrEmpty(result1.ErrorMessage))
                {
                    Toast(result1.ErrorMessage);
                    return;
                }

                //弹出框关闭，需要给回调函数传值，通知页面刷新数据
                MessagingCenter.Send<EditBankViewModel>(this, "RefreshBank");
                await Service_导航.CloseDialog();
                return;
            });
        }


        public SaveFinance_ZiChan Finance_ZiChanData { get => _Finance_ZiChanData; set { _Finance_ZiChanData = value; OnPropertyChanged(); } }
        public bool IsEditable { get => _IsEditable; set { _IsEditable = value; OnPropertyChanged(); } }

        /// <summary>
        /// obj is the record ID: null means create mode, otherwise it must be a boxed int or the
        /// cast below throws.
        /// </summary>
        public override void InitializeAsync(object obj)
        {
            //初始化编辑数据
            Finance_ZiChanData = new SaveFinance_ZiChan();

            if (obj == null)
            {
                IsEditable = false;
            }
            else
            {
                //修改数据
                //查询到对象
                var result1 = Biz_所有业务.finance_资金管理.Query_资产ByID((int)obj);
                if (!string.IsNullOrEmpty(result1.ErrorMessage))
                {
                    Toast(result1.ErrorMessage);
                    // On a failed lookup Finance_ZiChanData stays blank and IsEditable keeps its
                    // earlier value.
                    return;
                }
                //将对象值传给当前编辑页面对象
                Finance_ZiChanData.资产分类ID = result1.Result_Data.资产分类ID;
                Finance_ZiChanData.名称 = result1.Result_Data.名称;
                Finance_ZiChanData.备注 = result1.Result_Data.备注;
                Finance_ZiChanData.停用 = result1.Result_Data.停用;
                IsEditable = true;
            }
        }
    }
}
