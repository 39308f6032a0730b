// Stand-in for the product's server: operators, their passwords (MD5 hashes) and their rights (right IDs per operator), kept per 帐套.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace StockServer
{
    static partial class Api
    {
        static readonly Dictionary<string, Func<Call, object>> 操作员方法 = new Dictionary<string, Func<Call, object>>
        {
            ["query_Operator"] = c => new JArray(c.T("Operator").Where(o => (c.Str("state") == "" || (string)o["是否停用"] == c.Str("state")) && Match(o, c.Str("name"), "姓名"))),
            ["save_Operator"] = 保存操作员,
            ["set_Operator_PwdEmpty"] = c => 设密码(c, 操作员(c)["操作员ID"], Store.MD5("")),
            ["set_Operator_Pwd"] = c =>
            {
                var o = 操作员(c);
                if (!string.Equals((string)c.B.Data["操作员密码"][(string)o["操作员ID"]], c.Str("oldPwd"), StringComparison.OrdinalIgnoreCase))
                    throw new Refuse("原密码错误");
                return 设密码(c, o["操作员ID"], c.Str("newPwd"));
            },
            ["query_OperatorRight"] = c => new JArray((c.B.Data["OperatorRight"][(string)操作员(c)["操作员ID"]] ?? new JArray()).Select(r => new JObject { ["权限ID"] = r })),
            ["save_OperatorRight"] = c =>
            {
                c.B.Data["OperatorRight"][(string)操作员(c)["操作员ID"]] = new JArray(c.A["rights"].Where(r => (bool)r["Is是否有权限"]).Select(r => (int)r["权限ID"]).Distinct());
                return true;
            },
        };

        static JToken 操作员(Call c) => c.T("Operator").FirstOrDefault(o => (int)o["操作员ID"] == c.Int("operatorID")) ?? throw new Refuse("操作员不存在");

        static object 设密码(Call c, JToken id, string pwd)
        {
            c.B.Data["操作员密码"][(string)id] = pwd;
            return true;
        }

        /// <summary>ID 0 adds the operator with an empty password and no rights; a field left empty is kept as "".</summary>
        static object 保存操作员(Call c)
        {
            var o = (JObject)c.A["operator"];
            foreach (var p in o.Properties().Where(p => p.Value.Type == JTokenType.Null))
                p.Value = "";
            if (c.T("Operator").Any(r => (string)r["姓名"] == (string)o["姓名"] && (int)r["操作员ID"] != (int)o["操作员ID"]))
                throw new Refuse("操作员姓名已存在");
            bool isNew = (int)o["操作员ID"] == 0;
            string id = 保存行(c, "Operator", "操作员ID", o).ToString();
            if (isNew)
            {
                c.B.Data["操作员密码"][id] = Store.MD5("");
                c.B.Data["OperatorRight"][id] = new JArray();
            }
            return true;
        }
    }
}
