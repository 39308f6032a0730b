/*
 * Declares Biz_采购_订单 as an empty public class with no members.
 */
using Business;

namespace Business
{
    public class Biz_采购_订单
    {
    }
}
