/*
 * One bindable row of a stock-count sheet, holding the counted quantity beside the stock quantity.
 * Every instance gets a fresh Guid in its constructor. 差异数量 is a stored field rather than a
 * computed one. PanDianSave carries the saved subset of these fields under the same names.
 */
using System;
using Xamarin.Forms;

namespace Business
{
    /// <summary>
    /// 盘点明细行，差异数量 = 库存数量 - 盘点数量
    /// </summary>
    public class QueryPanDianDetail : BindableObject
    {
        /// <summary>
        /// 每行新建时生成自己的Guid，列表中按Guid找行
        /// </summary>
        public QueryPanDianDetail()
        {
            // The setter is private, so only this constructor assigns Guid. Json.NET skips private
            // setters, so deserialising or JsonUtil.Copy keeps the new Guid made here, and a
            // copied row no longer matches its source by Guid.
            Guid = System.Guid.NewGuid().ToString();
        }

        private string _Guid;
        public string Guid
        {
            get { return _Guid; }
            private set { _Guid = value; OnPropertyChanged("Guid"); }
        }

        private int _商品ID;
        public int 商品ID
        {
            get { return _商品ID; }
            set { _商品ID = value; OnPropertyChanged("商品ID"); }
        }

        /// <summary>
        /// 商品ID, 供应商ID and 批号 are the fields PanDianSave carries alongside 盘点数量.
        /// </summary>
        private int _供应商ID;
        public int 供应商ID
        {
            get { return _供应商ID; }
            set { _供应商ID = value; OnPropertyChanged("供应商ID"); }
        }

        private string _批号;
        public string 批号
        {
            get { return _批号; }
            set { _批号 = value; OnPropertyChanged("批号"); }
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

        private string _品牌;
        public string 品牌
        {
            get { return _品牌; }
            set { _品牌 = value; OnPropertyChanged("品牌"); }
        }

        private string _分类;
        public string 分类
        {
            get { return _分类; }
            set { _分类 = value; OnPropertyChanged("分类"); }
        }

        private string _条码;
        public string 条码
        {
            get { return _条码; }
            set { _条码 = value; OnPropertyChanged("条码"); }
        }

        private string _商家编码;
        public string 商家编码
        {
            get { return _商家编码; }
            set { _商家编码 = value; OnPropertyChanged("商家编码"); }
        }

        private string _供应商名称;
        public string 供应商名称
        {
            get { return _供应商名称; }
            set { _供应商名称 = value; OnPropertyChanged("供应商名称"); }
        }

        private decimal _零售价;
        public decimal 零售价
        {
            get { return _零售价; }
            set { _零售价 = value; OnPropertyChanged("零售价"); }
        }

        private decimal _库存数量;
        public decimal 库存数量
        {
            get { return _库存数量; }
            set { _库存数量 = value; OnPropertyChanged("库存数量"); }
        }

        /// <summary>
        /// Setting 盘点数量 or 库存数量 does not update 差异数量, so the caller must assign it. For example,
        /// 库存数量 10 and 盘点数量 8 give 差异数量 2.
        /// </summary>
        private decimal _盘点数量;
        public decimal 盘点数量
        {
            get { return _盘点数量; }
            set { _盘点数量 = value; OnPropertyChanged("盘点数量"); }
        }

        private decimal _差异数量;
        public decimal 差异数量
        {
            get { return _差异数量; }
            set { _差异数量 = value; OnPropertyChanged("差异数量"); }
        }

        /// <summary>
        /// is编辑过 is only a stored flag; nothing here sets it when 盘点数量 changes.
        /// </summary>
        private bool _is编辑过;
        public bool is编辑过
        {
            get { return _is编辑过; }
            set { _is编辑过 = value; OnPropertyChanged("is编辑过"); }
        }
    }
}
