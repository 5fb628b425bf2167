using Frame;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;

namespace Business
{
    /// <summary>
    /// Sends every business call to the server: a POST to ServiceUrl + method with a JSON object
    /// body, one property per name, plus what Biz_登录验证.init_安卓服务器 set. The answer is the
    /// BizResult as JSON. A server that cannot be reached gives an ErrorMessage and a non-zero
    /// SystemState; nothing is thrown to the caller.
    /// </summary>
    public static class myNetwork
    {
        static readonly HttpClient client = new HttpClient();

        public static string 卡号 { get; set; } = "";

        public static string 设备ID { get; set; } = "";

        public static string 数据库名 { get; set; } = "";

        public static string 密码 { get; set; } = "";

        public static BizResult<T> request_BizResult<T>(string method, string names, object[] values)
        {
            var body = new Dictionary<string, object>();
            string[] nameList = string.IsNullOrEmpty(names) ? new string[0] : names.Split(',');
            for (int i = 0; i < nameList.Length; i++)
            {
                body[nameList[i]] = values != null && i < values.Length ? values[i] : null;
            }
            body["cardNumber"] = 卡号;
            body["deviceID"] = 设备ID;
            body["databaseName"] = 数据库名;
            body["cardPassword"] = 密码;
            记录(method + "(" + names + ")");
            try
            {
                var request = new HttpRequestMessage(HttpMethod.Post, global_Set.Instance.ServiceUrl + method);
                request.Content = new StringContent(JsonUtil.SerializeObject(body), Encoding.UTF8, "application/json");
                using (var response = client.Send(request))
                {
                    string text = new StreamReader(response.Content.ReadAsStream()).ReadToEnd();
                    if (!response.IsSuccessStatusCode)
                    {
                        return new BizResult<T>("服务器错误：" + (int)response.StatusCode + " " + text) { SystemState = (int)response.StatusCode };
                    }
                    var result = JsonUtil.DeserializeObject<BizResult<T>>(text);
                    return result ?? new BizResult<T>("服务器没有返回数据") { SystemState = -2 };
                }
            }
            catch (Exception ex)
            {
                return new BizResult<T>("无法连接服务器：" + ex.Message) { SystemState = -1 };
            }
        }

        /// <summary>
        /// Adds the call to the in-memory log that AboutViewModel shows (InterNetNoteViewModel).
        /// </summary>
        static void 记录(string 调用详细)
        {
            var notes = global_Set.Instance.InterNetNotes;
            lock (notes)
            {
                bool is重复 = notes.Count > 0 && notes[notes.Count - 1].str调用详细 == 调用详细;
                notes.Add(new InterNetNote(is重复, 调用详细, DateTime.Now));
            }
        }
    }
}
