// Stand-in for the product's server: small items (单位, 商品品牌, 供应商分类, 所属区域 …), kept per 帐套.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace StockServer
{
    static partial class Api
    {
        static readonly Dictionary<string, Func<Call, object>> 小资料方法 = new Dictionary<string, Func<Call, object>>
        {
            ["query_SmallItems"] = c => new JArray(c.T("SmallItems").Where(r => (string)r["类型"] == c.Str("type") && Match(r, c.Str("name"), "名称"))
                .OrderBy(r => (int)r["序号"]).ThenBy(r => (int)r["MainID"])),
            ["query_SmallItems_ByID"] = c => c.T("SmallItems").FirstOrDefault(r => (int)r["MainID"] == c.Int("mainID")) ?? throw new Refuse("小资料不存在"),
            ["save_SmallItems"] = c =>
            {
                var item = (JObject)c.A["item"];
                int id = (int?)item["MainID"] ?? 0;
                if (c.T("SmallItems").Any(r => (string)r["类型"] == (string)item["类型"] && (string)r["名称"] == (string)item["名称"] && (int)r["MainID"] != id))
                    throw new Refuse("名称已存在");
                保存行(c, "SmallItems", "MainID", item);
                return true;
            },
            ["delete_SmallItems"] = c =>
            {
                foreach (var r in c.T("SmallItems").Where(r => (int)r["MainID"] == c.Int("mainID")).ToList())
                    r.Remove();
                return true;
            },
        };
    }
}
