using System.Collections.Generic;

namespace Business
{
    /// <summary>
    /// 商品资料、商品分类、开票选择商品
    /// </summary>
    public class Biz_资料_商品
    {
        #region 服务器交互

        /// <summary>
        /// 分类编号3位为一级分类，6位为它下面的二级分类
        /// </summary>
        public BizResult<IList<GoodsTypeQuery>> Query_商品分类(string 名称)
        {
            return myNetwork.request_BizResult<IList<GoodsTypeQuery>>("query_GoodsType", "name", 名称);
        }

        public BizResult<GoodsInfo> Query_商品资料(int 商品ID)
        {
            if (商品ID == 0)
            {
                return new BizResult<GoodsInfo>("商品ID为空");
            }

            return myNetwork.request_BizResult<GoodsInfo>("query_Goods_ByID", "goodsID", 商品ID);
        }

        /// <summary>
        /// 顾客ID只在销售时用（其它传0）
        /// </summary>
        public BizResult<IList<GoodsChoose>> Query_开票选择商品(string 拼音码, int 仓库ID, Choose_GoodsState 类型, int 顾客ID, string 分类编号, int 页号, int 页长)
        {
            return myNetwork.request_BizResult<IList<GoodsChoose>>("query_Goods_Choose", "pinYiMa,libID,type,customerID,fenLeiBianHao,pn,ps",
                拼音码, 仓库ID, 类型, 顾客ID, 分类编号, 页号, 页长);
        }
        #endregion

        #region 本地方法：选中的商品转为一行明细（同名属性拷贝，新的Guid）

        /// <summary>
        /// 销售明细，卖价先取零售价
        /// </summary>
        public ZhangOutQuery convert(GoodsChoose 商品)
        {
            ZhangOutQuery zhang = JsonUtil.Copy<ZhangOutQuery>(商品);
            zhang.Guid = System.Guid.NewGuid().ToString();
            zhang.卖价 = 商品.零售价;
            zhang.图片 = 商品.图片;
            return zhang;
        }

        /// <summary>
        /// 销售订单明细，售价先取零售价
        /// </summary>
        public QueryZhangOutOrder convertOrder(GoodsChoose 商品)
        {
            QueryZhangOutOrder zhang = JsonUtil.Copy<QueryZhangOutOrder>(商品);
            zhang.Guid = System.Guid.NewGuid().ToString();
            zhang.售价 = 商品.零售价;
            return zhang;
        }

        /// <summary>
        /// 入库明细（Guid 在构造时生成），进价取默认进价
        /// </summary>
        public Query_ZhangIn convertZhangIn(GoodsChoose 商品)
        {
            Query_ZhangIn zhang = JsonUtil.Copy<Query_ZhangIn>(商品);
            zhang.进价 = 商品.默认进价;
            zhang.图片 = 商品.图片;
            return zhang;
        }
        #endregion
    }
}
