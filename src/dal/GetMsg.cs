/*
 * Performs a blocking HTTP GET and returns the whole body decoded as UTF-8, whatever charset the
 * response declares.
 */
using System.IO;
using System.Net;
using System.Text;

namespace AlleTo.dal
{
    class GetMsg
    {
        /// <summary>
        /// GET请求，返回响应内容
        /// </summary>
        public string CreateGetHttpResponse(string url)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "GET";
            // Non-success status codes make GetResponse throw WebException instead of returning a
            // body.
            using (WebResponse response = request.GetResponse())
            using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
