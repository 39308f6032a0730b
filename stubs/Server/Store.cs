// Stand-in for the product's server: cards, account sets (帐套) and their data, kept in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;

namespace StockServer
{
    sealed class Refuse : Exception
    {
        public Refuse(string message) : base(message) { }
    }

    sealed class Card
    {
        public string 卡号, 密码, Token = Guid.NewGuid().ToString("N");
        public List<Book> Books = new List<Book>();
    }

    /// <summary>One 帐套: its tables (named after the app's models) plus the machine numbers and busy locks.</summary>
    sealed class Book
    {
        public string Name;
        public JObject Data;
        public Dictionary<string, int> 本机号 = new Dictionary<string, int>();
        public Dictionary<(string Kind, int Id), int> Locks = new Dictionary<(string, int), int>();

        /// <summary>A table of this 帐套 (an empty one when it has none yet).</summary>
        public JArray T(string table) => (JArray)(Data[table] ??= new JArray());

        public int Get本机号(string hardware)
        {
            if (!本机号.TryGetValue(hardware, out int n))
                本机号[hardware] = n = 本机号.Count + 1;
            return n;
        }
    }

    sealed class Store
    {
        readonly JObject appInit, template;
        readonly string newBookName;
        public readonly Dictionary<string, Card> Cards = new Dictionary<string, Card>();
        public readonly Dictionary<string, string> Codes = new Dictionary<string, string>();

        public Store(string seedFile)
        {
            var seed = JObject.Parse(File.ReadAllText(seedFile));
            appInit = (JObject)seed["AppInitSetting"];
            template = (JObject)seed["帐套模板"];
            newBookName = (string)seed["新帐套名称"];
            foreach (JObject c in seed["卡"])
                AddCard((string)c["卡号"], (string)c["密码"], (JObject)c["帐套"]);
        }

        public JObject AppInit(string baseUrl)
        {
            var r = (JObject)appInit.DeepClone();
            r["服务端地址"] = baseUrl;
            return r;
        }

        /// <summary>Each 帐套 starts as the template, with what the card's entry sets laid over it.</summary>
        public Card AddCard(string 卡号, string 密码, JObject books = null)
        {
            var card = Cards[卡号] = new Card { 卡号 = 卡号, 密码 = 密码 };
            foreach (var p in books ?? new JObject { [newBookName] = new JObject() })
            {
                var data = (JObject)template.DeepClone();
                data.Merge(p.Value, new JsonMergeSettings { MergeArrayHandling = MergeArrayHandling.Replace });
                foreach (var pwd in ((JObject)data["操作员密码"]).Properties())
                    pwd.Value = MD5((string)pwd.Value);
                card.Books.Add(new Book { Name = p.Key, Data = data });
            }
            return card;
        }

        public static string MD5(string s) =>
            Convert.ToHexString(System.Security.Cryptography.MD5.HashData(Encoding.UTF8.GetBytes(s))).ToLowerInvariant();

        /// <summary>Every call after sign-in must carry a known card, its token and one of its 帐套.</summary>
        public void Check(Call c)
        {
            if (!Cards.TryGetValue(c.CardNo, out var card))
                throw new Refuse("卡号不存在");
            if (c.Token != card.Token)
                throw new Refuse("通信安全口令错误，请重新登录");
            c.Card = card;
            c.B = card.Books.FirstOrDefault(b => b.Name == c.ZhangTao) ?? throw new Refuse("帐套不存在");
        }
    }

    sealed class Call
    {
        public Store S;
        public string Method, CardNo, Hw, Token, ZhangTao;
        public JObject A;
        public Card Card;
        public Book B;

        public string Str(string name) => (string)A[name] ?? "";
        public int Int(string name) => (int?)A[name] ?? 0;
        public JArray T(string table) => B.T(table);
    }
}
