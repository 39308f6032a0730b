using PELRILOR.Entity.Query;
using PELRILOR.FrameWork;

namespace Business
{
    /// <summary>
    /// Transfer voucher logic; no members yet.
    /// </summary>
    public class Biz_库存_调拨
    {
    }
}
