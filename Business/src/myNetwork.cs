/*
 * Sends remote calls as JSON POST requests. set_RequestInit must run first: it stores the server
 * address and identity values in one static field that every later call reads. request_BizResult
 * and request build the URL, and post turns the comma-separated parameter names and values into a
 * JSON object, adds the identity headers and returns the response text. The two entry points
 * handle failure differently: request_BizResult returns a BizResult that carries the error text,
 * while request logs the error and returns default(T).
 */
using Business;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;

namespace J_SQLHelper
{
    /// <summary>
    /// 与服务器通信：POST {服务器网址}/{方法名}，参数为 JSON 对象，返回 {"ErrorMessage":"","Result_Data":...}
    /// </summary>
    public static class myNetwork
    {
        public class RequestInit
        {
            public string 安卓服务器网址 { get; set; }
            public string 用户卡号 { get; set; }
            public string 硬件编号 { get; set; }
            public string 通信安全口令 { get; set; }
            public string 帐套名称 { get; set; }
        }

        /// <summary>
        /// A single client is shared by every request, so connections are reused rather than opened
        /// per call.
        /// </summary>
        static readonly HttpClient client = new HttpClient();
        static RequestInit requestInit;

        public static RequestInit get_RequestInit()
        {
            return requestInit;
        }

        public static void set_RequestInit(RequestInit init)
        {
            requestInit = init;
        }

        public static BizResult<T> request_BizResult<T>(string method, string paramNames, params object[] values)
        {
            try
            {
                // The call is synchronous. It throws when requestInit or its address is missing,
                // when the parameter count is wrong, or when the HTTP call fails, and the catch
                // below turns each of these into an error result.
                BizResult<T> result = JsonConvert.DeserializeObject<BizResult<T>>(post(server_url(method), paramNames, values), JsonUtil.Settings);
                // A body of JSON null or an empty body deserializes to null.
                if (result == null)
                {
                    return new BizResult<T>("网络请求失败：服务器没有返回数据");
                }
                // Callers can test the error with a plain empty-string comparison instead of a
                // null check.
                result.ErrorMessage = result.ErrorMessage ?? "";
                return result;
            }
            catch (Exception e)
            {
                return new BizResult<T>("网络请求失败：" + e.Message);
            }
        }

        /// <summary>
        /// 返回值不是 BizResult 的请求；方法名为空时是程序初始化，发往 STOCK_INIT_URL。失败返回 default(T)
        /// </summary>
        public static T request<T>(string method, string paramNames, params object[] values)
        {
            try
            {
                // An empty method skips server_url, so the initialization call works before
                // set_RequestInit has supplied an address.
                string url = string.IsNullOrEmpty(method) ? Environment.GetEnvironmentVariable("STOCK_INIT_URL") : server_url(method);
                return JsonConvert.DeserializeObject<T>(post(url, paramNames, values), JsonUtil.Settings);
            }
            catch (Exception e)
            {
                AppLog.Write("网络请求失败：" + e.Message);
                return default(T);
            }
        }

        static string server_url(string method)
        {
            if (requestInit == null || string.IsNullOrEmpty(requestInit.安卓服务器网址))
            {
                throw new Exception("服务器地址为空");
            }
            // TrimEnd removes every trailing slash from the base address, so the method name is
            // joined with exactly one '/'.
            return requestInit.安卓服务器网址.TrimEnd('/') + "/" + method;
        }

        static string post(string url, string paramNames, object[] values)
        {
            if (string.IsNullOrEmpty(url))
            {
                throw new Exception("服务器地址为空");
            }
            // For example, "id,name" with values (5, "x") becomes {"id":5,"name":"x"}. Empty
            // entries such as ",," are dropped, and a null name list with no values gives {}.
            string[] names = (paramNames ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            if (names.Length != (values ?? new object[0]).Length)
            {
                throw new Exception("参数个数不一致");
            }
            Dictionary<string, object> body = new Dictionary<string, object>();
            for (int i = 0; i < names.Length; i++)
            {
                // Names are trimmed here. A duplicate name is overwritten by its later value.
                body[names[i].Trim()] = values[i];
            }

            HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, url);
            request.Content = new StringContent(JsonConvert.SerializeObject(body, JsonUtil.Settings), Encoding.UTF8, "application/json");
            // The shared field is read once, so all four headers come from the same RequestInit.
            // The initialization path may run with no init at all, in which case no headers are
            // sent.
            RequestInit init = requestInit;
            if (init != null)
            {
                // Header values are percent-escaped so that non-ASCII text can go in a header. A
                // null value is sent as an empty string.
                request.Headers.Add("X-CardNo", Uri.EscapeDataString(init.用户卡号 ?? ""));
                request.Headers.Add("X-HardwareNo", Uri.EscapeDataString(init.硬件编号 ?? ""));
                request.Headers.Add("X-Token", Uri.EscapeDataString(init.通信安全口令 ?? ""));
                request.Headers.Add("X-ZhangTao", Uri.EscapeDataString(init.帐套名称 ?? ""));
            }

            // client.Send blocks the calling thread until the response arrives.
            using (HttpResponseMessage response = client.Send(request))
            using (StreamReader reader = new StreamReader(response.Content.ReadAsStream(), Encoding.UTF8))
            {
                // A non-success status throws with the code and reason, for example "404 Not
                // Found", and the caller's catch reports it.
                if (!response.IsSuccessStatusCode)
                {
                    throw new Exception((int)response.StatusCode + " " + response.ReasonPhrase);
                }
                return reader.ReadToEnd();
            }
        }
    }
}
