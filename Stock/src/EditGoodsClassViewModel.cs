/*
 * Edits or creates one goods category in a dialog. InitializeAsync picks the mode from the
 * parameter's type and remembers the parent ID for a new category. The commands pass GoodsType and
 * that parent ID to the goods business layer, and on success they send RefreshGoodsType and close
 * the dialog.
 */
using Business;
using Frame;
using System.Windows.Input;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// Dialog for one goods category. The parameter is null (new top-level category), a boxed
    /// 分类ID (new child of that category), or the GoodsTypeQuery / GoodsType上级 being edited.
    /// </summary>
    public class EditGoodsClassViewModel : ViewModelBase
    {
        private GoodsTypeQuery _GoodsType;
        /// <summary>
        /// This is set only for a new category and stays 0 when an existing one is edited; 0 also
        /// marks a new top-level category.
        /// </summary>
        private int _上级分类ID;
        private bool _IsShowDelete;

        public GoodsTypeQuery GoodsType { get => _GoodsType; set { _GoodsType = value; OnPropertyChanged("GoodsType"); } }
        public bool IsShowDelete { get => _IsShowDelete; set { _IsShowDelete = value; OnPropertyChanged("IsShowDelete"); } }

        public ICommand SaveGoodsClass_Command => new Command<object>(async obj =>
        {
            // The parent ID goes with every save, both for a new category and for an edited one.
            var result = Biz_所有业务.doc_商品.Save_商品分类(GoodsType, _上级分类ID);
            if (!string.IsNullOrEmpty(result.ErrorMessage))
            {
                Toast(result.ErrorMessage);
                return;
            }
            MessagingCenter.Send(this, "RefreshGoodsType");
            await Service_导航.CloseDialog();
        });

        public ICommand DeleteGoodsClass_Command => new Command<object>(async obj =>
        {
            if (!await ShowConfirmAsync("确认删除此商品分类吗?", "提示", "确认", "取消"))
            {
                return;
            }
            // The delete button is shown only in edit mode, so GoodsType holds an existing 分类ID
            // here.
            var result = Biz_所有业务.doc_商品.Delete_商品分类(GoodsType.分类ID);
            if (!string.IsNullOrEmpty(result.ErrorMessage))
            {
                Toast(result.ErrorMessage);
                return;
            }
            MessagingCenter.Send(this, "RefreshGoodsType");
            await Service_导航.CloseDialog();
        });

        public override void InitializeAsync(object obj)
        {
            if (obj == null || obj is int)
            {
                // For example, null gives parent 0 (top level), and a boxed 5 gives a new child of
                // category 5.
                _上级分类ID = obj == null ? 0 : (int)obj;
                GoodsType = new GoodsTypeQuery();
                IsShowDelete = false;
                return;
            }
            // A copy is edited, so the tree shows the old name until it reloads.
            GoodsTypeQuery source = obj is GoodsType上级 parent ? parent.父级分类 : (GoodsTypeQuery)obj;
            // A GoodsType上级 wrapper gives its 父级分类; any other non-int parameter is cast to
            // GoodsTypeQuery, and that cast throws for other types.
            GoodsType = JsonUtil.Copy<GoodsTypeQuery>(source);
            IsShowDelete = true;
        }
    }
}
