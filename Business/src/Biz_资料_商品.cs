/*
 * Sends goods and goods-category requests to the server, and turns a chosen GoodsChoose into one
 * line of a sales, sales-order or purchase document. Each conversion copies the goods into the
 * line type with JsonUtil.Copy, then sets the price field from the goods: 卖价 and 售价 from 零售价, and
 * 进价 from 默认进价. Save and delete methods check for null objects, empty names and zero IDs before
 * any request.
 */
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
            // Values follow the name list in order; 顾客ID goes out as customerID and 分类编号 as
            // fenLeiBianHao, with no local checks.
            return myNetwork.request_BizResult<IList<GoodsChoose>>("query_Goods_Choose", "pinYiMa,libID,type,customerID,fenLeiBianHao,pn,ps",
                拼音码, 仓库ID, 类型, 顾客ID, 分类编号, 页号, 页长);
        }
        #endregion

        #region 本地方法：选中的商品转为一行明细（同名属性拷贝，Guid 在明细构造时生成）

        /// <summary>
        /// 销售明细，卖价先取零售价
        /// </summary>
        public ZhangOutQuery convert(GoodsChoose 商品)
        {
            // 卖价 and 图片 are set explicitly afterwards, so they hold 零售价 and the goods' 图片 whatever
            // the copy produced; for example, 零售价 12.5 gives 卖价 12.5.
            ZhangOutQuery zhang = JsonUtil.Copy<ZhangOutQuery>(商品);
            zhang.卖价 = 商品.零售价;
            zhang.图片 = 商品.图片;
            return zhang;
        }

        /// <summary>
        /// 销售订单明细，售价先取零售价
        /// </summary>
        public QueryZhangOutOrder convertOrder(GoodsChoose 商品)
        {
            // Only 售价 is assigned after the copy; unlike convert and convertZhangIn, 图片 is not set
            // explicitly here.
            QueryZhangOutOrder zhang = JsonUtil.Copy<QueryZhangOutOrder>(商品);
            zhang.售价 = 商品.零售价;
            return zhang;
        }

        /// <summary>
        /// 入库明细，进价取默认进价
        /// </summary>
        public Query_ZhangIn convertZhangIn(GoodsChoose 商品)
        {
            // 进价 takes 默认进价, not 零售价; for example, goods with 默认进价 8 and 零售价 12 give 进价 8.
            Query_ZhangIn zhang = JsonUtil.Copy<Query_ZhangIn>(商品);
            zhang.进价 = 商品.默认进价;
            zhang.图片 = 商品.图片;
            return zhang;
        }
        #endregion

        #region 商品资料、商品分类的维护

        /// <summary>
        /// 商品资料列表：下架状态（未下架、已下架）、品牌为空时不过滤
        /// </summary>
        public BizResult<IList<GoodsQuery>> Query_商品管理(string 搜索关键字, string 下架状态, string 品牌, int 页号, int 页长)
        {
            // 下架状态 and 品牌 are sent as given, as xiaJiaZhuangTai and pinPai, with paging values
            // from the caller.
            return myNetwork.request_BizResult<IList<GoodsQuery>>("query_Goods_GuanLi", "searchKeywords,xiaJiaZhuangTai,pinPai,pn,ps", 搜索关键字, 下架状态, 品牌, 页号, 页长);
        }

        /// <summary>
        /// 商品ID为0时新增
        /// </summary>
        public BizResult<bool> Save_商品(GoodsEdit 商品)
        {
            if (商品 == null)
            {
                return new BizResult<bool>("商品为空");
            }
            if (string.IsNullOrEmpty(商品.品名))
            {
                return new BizResult<bool>("品名为空");
            }

            return myNetwork.request_BizResult<bool>("save_Goods", "goods", 商品);
        }

        public BizResult<bool> Delete_商品(int 商品ID)
        {
            if (商品ID == 0)
            {
                return new BizResult<bool>("商品ID为空");
            }

            return myNetwork.request_BizResult<bool>("delete_Goods", "goodsID", 商品ID);
        }

        /// <summary>
        /// 分类ID为0时新增：上级分类ID为0时是一级分类（3位编号），否则是它的二级分类（6位编号）
        /// </summary>
        public BizResult<bool> Save_商品分类(GoodsTypeQuery 分类, int 上级分类ID)
        {
            if (分类 == null)
            {
                return new BizResult<bool>("商品分类为空");
            }
            if (string.IsNullOrEmpty(分类.名称))
            {
                return new BizResult<bool>("分类名称为空");
            }

            // 上级分类ID travels beside the category as parentID. It is not checked locally, so 0 is
            // sent unchanged.
            return myNetwork.request_BizResult<bool>("save_GoodsType", "goodsType,parentID", 分类, 上级分类ID);
        }

        public BizResult<bool> Delete_商品分类(int 分类ID)
        {
            if (分类ID == 0)
            {
                return new BizResult<bool>("商品分类ID为空");
            }

            return myNetwork.request_BizResult<bool>("delete_GoodsType", "goodsTypeID", 分类ID);
        }
        #endregion
    }
}
