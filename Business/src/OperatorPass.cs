/*
 * Plain name-and-password pair with no change notification. The parameterless constructor leaves
 * both strings null until they are assigned.
 */
namespace Business
{
    /// <summary>
    /// 记住密码时保存的操作员名称和密码
    /// </summary>
    public class OperatorPass
    {
        public OperatorPass()
        {
        }

        public OperatorPass(string 操作员名称, string 操作员密码)
        {
            this.操作员名称 = 操作员名称;
            this.操作员密码 = 操作员密码;
        }

        public string 操作员名称 { get; set; }
        public string 操作员密码 { get; set; }
    }
}
