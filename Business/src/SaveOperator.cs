/*
 * Plain settable fields for saving an operator. Because the class is not a BindableObject, edits
 * raise no notifications; 是否停用 is a string, not a bool.
 */
namespace Business
{
    /// <summary>
    /// 保存操作员
    /// </summary>
    public class SaveOperator
    {
        public int 操作员ID { get; set; }
        public string 姓名 { get; set; }
        public string 性别 { get; set; }
        public string 联系方式 { get; set; }
        public string 备注 { get; set; }
        public string 是否停用 { get; set; }
        public decimal 销售优惠限额 { get; set; }
    }
}
