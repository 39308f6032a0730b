/*
 * Declares the stock transfer (调拨) business class, which has no members.
 */
namespace Business
{
    public class Biz_库存_调拨
    {
    }
}
