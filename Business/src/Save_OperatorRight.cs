/*
 * Pairs one 权限ID with a flag saying whether the operator holds it.
 */
namespace Business
{
    /// <summary>
    /// 保存操作员权限
    /// </summary>
    public class Save_OperatorRight
    {
        public int 权限ID { get; set; }
        public bool Is是否有权限 { get; set; }
    }
}
