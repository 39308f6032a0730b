/*
 * Declares Biz_缓存 as a public class with no members.
 */
namespace Business
{
    public class Biz_缓存
    {
    }
}
