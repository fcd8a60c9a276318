/*
 * Sends a JSON body by HTTP POST to the given URL and reports the outcome through the ref string.
 * On success the text is the numeric status code, an underscore, then the body, and the method
 * returns true. On any exception the text is the exception message and the method returns false.
 */
using PELLARO_HealthCoreConnectorLib;
using System;
using System.Data;
using System.Text;
using System.Web;
using System.IO;
using System.Net;
using System.Xml.Serialization;
using System.Security.Authentication;

namespace DorriRix
{
    public class SearchClaimAPIRequest
    {
        public bool callsearchclaimApi(string url, string requestJson, ref string responseText)
        {
            try
            {
                HttpWebRequest httpRequest = (HttpWebRequest)WebRequest.Create(url);
                httpRequest.Method = "POST";
                httpRequest.ProtocolVersion = HttpVersion.Version11;
                httpRequest.ContentType = "application/json";
                // The declared length counts UTF-8 bytes, not characters, so it matches the buffer
                // written below even for non-ASCII text.
                httpRequest.ContentLength = Encoding.UTF8.GetByteCount(requestJson);
                // Milliseconds, so the call waits up to 180 seconds.
                httpRequest.Timeout = 180000;
                httpRequest.Proxy = null;

                using (var stream = httpRequest.GetRequestStream())
                {
                    if (stream == null)
                        return false;
                    byte[] buffer = Encoding.UTF8.GetBytes(requestJson);
                    stream.Write(buffer, 0, buffer.Length);
                    stream.Close();
                }

                // HttpWebRequest throws WebException for error statuses, so those reach the catch
                // and never get a status prefix.
                using (HttpWebResponse httpResponse = (HttpWebResponse)httpRequest.GetResponse())
                {
                    var responseStatus = (int)httpResponse.StatusCode;
                    var strResponse = new StreamReader(httpResponse.GetResponseStream(), Encoding.UTF8).ReadToEnd();
                    // Example: status 200 with body {"x":1} gives "200_{\"x\":1}".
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
