/*
 * Plain count record. JsonUtil.Copy from a QueryPanDianDetail fills these four same-named
 * properties.
 */
namespace Business
{
    /// <summary>
    /// 保存盘点数量
    /// </summary>
    public class PanDianSave
    {
        public int 商品ID { get; set; }
        public int 供应商ID { get; set; }
        public string 批号 { get; set; }
        public decimal 盘点数量 { get; set; }
    }
}
