/*
 * Posts a JSON request body to a URL and passes back "status_body" on success, or the exception
 * message on failure. It follows the same steps as the search-claim caller: UTF-8 byte length, no
 * proxy, HTTP/1.1, and a 180-second timeout.
 */
using PELLARO_HealthCoreConnectorLib;
using System;
using System.Data;
using System.Text;
using System.Web;
using System.IO;
using System.Net;

namespace DorriRix
{
    public class SearchClaimListAPIRequest
    {
        /// <summary>
        /// Returns false only through the catch or a null request stream. The status prefix lets a
        /// caller split on the first underscore to get the code.
        /// </summary>
        public bool callsearchclaimlistApi(string url, string requestJson, ref string responseText)
        {
            try
            {
                HttpWebRequest httpRequest = (HttpWebRequest)WebRequest.Create(url);
                httpRequest.Method = "POST";
                httpRequest.ProtocolVersion = HttpVersion.Version11;
                httpRequest.ContentType = "application/json";
                httpRequest.ContentLength = Encoding.UTF8.GetByteCount(requestJson);
                // A null proxy sends the request straight to the host and ignores any system proxy
                // setting.
                httpRequest.Proxy = null;
                httpRequest.Timeout = 180000;


                using (var stream = httpRequest.GetRequestStream())
                {
                    if (stream == null)
                        return false;
                    byte[] buffer = Encoding.UTF8.GetBytes(requestJson);
                    stream.Write(buffer, 0, buffer.Length);
                    stream.Close();
                }

                // Error statuses throw a WebException rather than returning here, so a non-2xx
                // result ends up as a bare message.
                using (HttpWebResponse httpResponse = (HttpWebResponse)httpRequest.GetResponse())
                {
                    var responseStatus = (int)httpResponse.StatusCode;
                    var strResponse = new StreamReader(httpResponse.GetResponseStream(), Encoding.UTF8).ReadToEnd();
                    responseText = responseStatus + "_" + strResponse;
                }

                return true;
            }
            catch (Exception ex)
            {
                responseText = ex.Message;
                return false;
            }
        }
    }
}
