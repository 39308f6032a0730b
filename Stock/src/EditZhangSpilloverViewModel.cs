/*
 * View model for a dialog that edits one Query_ZhangIn record. InitializeAsync takes either an
 * AddZhangSpilloverInitParameter, which creates a new entry with 数量 1 and 进价 and 批号 from nowLib,
 * or an existing Query_ZhangIn, which edits that record. In both cases it copies the product
 * fields into Goods. Save checks the input, recomputes 金额, sends the record through
 * MessagingCenter and closes the dialog. Delete asks for confirmation, closes the dialog and then
 * sends the record.
 */
using Business;
using Frame;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Stock
{
    public class EditZhangSpilloverViewModel : ViewModelBase
    {
        Query_ZhangIn _zhangInfo;
        /// <summary>
        /// Each read of the getter builds a new Command that wraps SaveZhangIn.
        /// </summary>
        public ICommand SaveZhangIn_Command
        {
            get
            {
                return new Command<object>(async obj => await SaveZhangIn(obj));
            }
        }

        public ICommand DeleteZhangIn_Command
        {
            get
            {
                return new Command<object>(async obj => await DeleteZhangIn(obj));
            }
        }
        /// <summary>
        /// Raises a change notification so that bindings refresh when a new record is loaded or the
        /// record is cleared.
        /// </summary>
        public Query_ZhangIn InZhangInfo
        {
            get
            {
                return _zhangInfo;
            }
            set
            {
                _zhangInfo = value;
                OnPropertyChanged(nameof(InZhangInfo));
            }
        }
        GoodsEdit _goods;
        public GoodsEdit Goods
        {
            get
            {
                return _goods;
            }
            set
            {
                _goods = value;
            }
        }

        public bool IsCreate = false;
        bool _IsModification;
        public bool IsModification
        {
            get
            {
                return _IsModification;
            }
            set
            {
                _IsModification = value;
                OnPropertyChanged(nameof(IsModification));
            }
        }

        bool _is启用商品有效期;
        public bool is启用商品有效期
        {
            get
            {
                return _is启用商品有效期;
            }
            set
            {
                _is启用商品有效期 = value;
                OnPropertyChanged(nameof(is启用商品有效期));
            }
        }

        AddZhangSpilloverInitParameter _addZhangSpilloverInitParameter;
        public AddZhangSpilloverInitParameter addZhangSpilloverInitParameter
        {
            get
            {
                return _addZhangSpilloverInitParameter;
            }
            set
            {
                _addZhangSpilloverInitParameter = value;
                OnPropertyChanged(nameof(addZhangSpilloverInitParameter));
            }
        }


        /// <summary>
        /// Holds the record being created together with the NowLib_Query that supplies its price,
        /// batch, supplier and expiry values.
        /// </summary>
        public class AddZhangSpilloverInitParameter
        {
            public Query_ZhangIn zhangIn { get; set; }
            public NowLib_Query nowLib { get; set; }
        }
        public override void InitializeAsync(object obj)
        {
            // Clears the previous record first, so an unrecognised or null argument leaves nothing
            // that Save or Delete could act on.
            InZhangInfo = null;
            is启用商品有效期 = global_Set.Instance.seriviceGlobalSet.is启用商品有效期;

            if (obj != null)
            {
                // The check matches the exact type only, so a subclass instance goes through
                // neither branch and no toast is shown.
                if (obj.GetType() == typeof(AddZhangSpilloverInitParameter))
                {
                    // Here an existing Goods is reused, while the edit branch below always creates
                    // a new one.
                    if (Goods == null)
                    {
                        Goods = new GoodsEdit();
                    }
                    addZhangSpilloverInitParameter = (AddZhangSpilloverInitParameter)obj;
                    // The parameter's zhangIn object is itself modified here, so the caller sees
                    // the changed 进价, 批号 and 数量.
                    InZhangInfo = addZhangSpilloverInitParameter.zhangIn;
                    InZhangInfo.进价 = addZhangSpilloverInitParameter.nowLib.进价;
                    InZhangInfo.批号 = addZhangSpilloverInitParameter.nowLib.批号;
                    IsCreate = true;
                    InZhangInfo.数量 = 1;
                    Goods.商品ID = InZhangInfo.商品ID;
                    Goods.品名 = InZhangInfo.品名;
                    Goods.品牌 = InZhangInfo.品牌;
                    Goods.规格 = InZhangInfo.规格;
                    Goods.单位 = InZhangInfo.单位;

                    IsModification = false;
                }

                if (obj.GetType() == typeof(Query_ZhangIn))
                {
                    InZhangInfo = (Query_ZhangIn)obj;
                    Goods = new GoodsEdit();
                    Goods.商品ID = InZhangInfo.商品ID;
                    Goods.品名 = InZhangInfo.品名;
                    Goods.品牌 = InZhangInfo.品牌;
                    Goods.规格 = InZhangInfo.规格;
                    Goods.单位 = InZhangInfo.单位;
                    IsCreate = false;
                    IsModification = true;

                }
            }
        else
        {
            Toast("传入商品信息为空");
        }
    }

    /// <summary>
    /// Closes the dialog before sending the message, so subscribers receive the record only after
    /// the user confirms.
    /// </summary>
    async Task DeleteZhangIn(object obj)
    {
        if (InZhangInfo == null)
        {
            Toast("没有要删除的采购明细");
            return;
        }
        if (!await ShowConfirmAsync("确定删除吗?", "提示", "确定", "取消"))
        {
            return;
        }
        await Frame.Service_导航.CloseDialog();
        MessagingCenter.Send(this, "DeleteZhangSpillover", InZhangInfo);
    }
    async Task SaveZhangIn(object obj)
    {
        if (Goods == null || Goods.商品ID == 0)
        {
            Toast("商品信息错误");
            return;
        }

        if (InZhangInfo == null)
        {
            Toast("帐信息没有初始化");
            return;
        }
        if (InZhangInfo.数量 <= 0)
        {
            Toast("数量应大于零");
            return;
        }

        if (InZhangInfo.进价 < 0)
        {
            Toast("进价不能小于零");
            return;
        }

        // When the view model was set up from nowLib, its values replace the edited ones; for
        // example, a typed 进价 of 12 becomes nowLib's 10.
        if (addZhangSpilloverInitParameter != null && addZhangSpilloverInitParameter.nowLib != null)
        {
            // 添加商品时使用的批号
            InZhangInfo.帐供应商ID = addZhangSpilloverInitParameter.nowLib.供应商ID;
            InZhangInfo.进价 = addZhangSpilloverInitParameter.nowLib.进价;
            InZhangInfo.批号 = addZhangSpilloverInitParameter.nowLib.批号;
            InZhangInfo.有效期 = addZhangSpilloverInitParameter.nowLib.有效期;
        }
        InZhangInfo.商品ID = Goods.商品ID;
        // Calculated after any nowLib override, so 数量 3 at 进价 10 gives 金额 30.
        InZhangInfo.金额 = (InZhangInfo.数量) * (InZhangInfo.进价);

        string phase = "";
        // Edited records use "SaveZhangSpillover" and new ones use "SaveZhangInToChooseGoods", so
        // the two kinds of subscriber handle them separately.
        phase = IsModification ? "SaveZhangSpillover" : "SaveZhangInToChooseGoods";

        MessagingCenter.Send(this, phase, _zhangInfo);
        // Sent for every save, whether new or edited, carrying the record's 图片.
        MessagingCenter.Send<EditZhangSpilloverViewModel, ImageSource>(this, "AddGoodsToCar", _zhangInfo.图片);

        await Frame.Service_导航.CloseDialog();

    }
}
}
