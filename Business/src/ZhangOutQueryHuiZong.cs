/*
 * Bindable row of a sale summary by product: product identity and description, warehouse ID and
 * name, a date, and quantity and amount totals. Nothing is aggregated or derived here; each value
 * is assigned from outside. Each setter stores the value and raises PropertyChanged under its own
 * name.
 */
using System;
using Xamarin.Forms;

namespace Business
{
    /// <summary>
    /// 销售明细按商品汇总的行
    /// </summary>
    public class ZhangOutQueryHuiZong : BindableObject
    {
        private int _商品ID;
        public int 商品ID
        {
            get { return _商品ID; }
            set { _商品ID = value; OnPropertyChanged("商品ID"); }
        }

        private int _仓库ID;
        public int 仓库ID
        {
            get { return _仓库ID; }
            set { _仓库ID = value; OnPropertyChanged("仓库ID"); }
        }

        private string _品名;
        public string 品名
        {
            get { return _品名; }
            set { _品名 = value; OnPropertyChanged("品名"); }
        }

        private string _规格;
        public string 规格
        {
            get { return _规格; }
            set { _规格 = value; OnPropertyChanged("规格"); }
        }

        private string _单位;
        public string 单位
        {
            get { return _单位; }
            set { _单位 = value; OnPropertyChanged("单位"); }
        }

        private string _品牌;
        public string 品牌
        {
            get { return _品牌; }
            set { _品牌 = value; OnPropertyChanged("品牌"); }
        }

        private string _条码;
        public string 条码
        {
            get { return _条码; }
            set { _条码 = value; OnPropertyChanged("条码"); }
        }

        /// <summary>
        /// 拼音码 and 商家编码 are not derived from 品名 here; each holds whatever was assigned.
        /// </summary>
        private string _拼音码;
        public string 拼音码
        {
            get { return _拼音码; }
            set { _拼音码 = value; OnPropertyChanged("拼音码"); }
        }

        private string _商家编码;
        public string 商家编码
        {
            get { return _商家编码; }
            set { _商家编码 = value; OnPropertyChanged("商家编码"); }
        }

        private string _商品备注;
        public string 商品备注
        {
            get { return _商品备注; }
            set { _商品备注 = value; OnPropertyChanged("商品备注"); }
        }

        /// <summary>
        /// The row carries 仓库名称 as text alongside 仓库ID, so a renamed warehouse is not reflected in
        /// rows already built.
        /// </summary>
        private string _仓库名称;
        public string 仓库名称
        {
            get { return _仓库名称; }
            set { _仓库名称 = value; OnPropertyChanged("仓库名称"); }
        }

        /// <summary>
        /// Non-nullable, so an unset 日期 reads DateTime.MinValue.
        /// </summary>
        private DateTime _日期;
        public DateTime 日期
        {
            get { return _日期; }
            set { _日期 = value; OnPropertyChanged("日期"); }
        }

        /// <summary>
        /// 数量 and the amounts read 0 when unset and accept any decimal, including negative values.
        /// </summary>
        private decimal _数量;
        public decimal 数量
        {
            get { return _数量; }
            set { _数量 = value; OnPropertyChanged("数量"); }
        }

        private decimal _销售金额;
        public decimal 销售金额
        {
            get { return _销售金额; }
            set { _销售金额 = value; OnPropertyChanged("销售金额"); }
        }

        private decimal _成本金额;
        public decimal 成本金额
        {
            get { return _成本金额; }
            set { _成本金额 = value; OnPropertyChanged("成本金额"); }
        }

        /// <summary>
        /// 利润 is stored, not computed from 销售金额 and 成本金额, so the three can disagree if only some of
        /// them are assigned.
        /// </summary>
        private decimal _利润;
        public decimal 利润
        {
            get { return _利润; }
            set { _利润 = value; OnPropertyChanged("利润"); }
        }
    }
}
