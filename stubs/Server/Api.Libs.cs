// Stand-in for the product's server: saving and deleting warehouses, kept per 帐套 (query_Lib is in Api.cs).
using System;
using System.Collections.Generic;
using System.Linq;

namespace StockServer
{
    static partial class Api
    {
        static readonly Dictionary<string, Func<Call, object>> 仓库方法 = new Dictionary<string, Func<Call, object>>
        {
            ["save_Lib"] = c => 保存名称唯一(c, "lib", "Lib", "仓库ID", "仓库名称", "仓库名称已存在"),
            // A warehouse that holds stock or appears on a slip stays.
            ["delete_Lib"] = c =>
            {
                int id = c.Int("libID");
                if (c.T("NowLib").Any(s => (int?)s["仓库ID"] == id))
                    throw new Refuse("该仓库还有库存，不能删除");
                if (new[] { "PiaoIn", "PiaoOut", "LossOverflow" }.Any(t => c.T(t).Any(p => (int?)p["仓库ID"] == id)))
                    throw new Refuse("该仓库已有单据，不能删除");
                return 删除行(c, "Lib", "仓库ID", id);
            },
        };
    }
}
