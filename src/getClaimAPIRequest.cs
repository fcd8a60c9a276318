/*
 * Fetches a URL by HTTP GET with a 100-second timeout and no proxy. It puts the raw body in the
 * ref string and returns true, or puts the exception message there and returns false. No status
 * code is added to the body.
 */
using System;
using System.Web;
using System.IO;
using System.Net;
using System.Text;

namespace DorriRix
{
    public class getClaimAPIRequest
    {
        public bool callgetApi(string url, ref string responseText)
        {
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = "GET";
                // A content type is set even though a GET sends no body here.
                request.ContentType = "application/json";
                request.Timeout = 100000;
                request.Proxy = null;

                using (WebResponse response = request.GetResponse())
                {
                    Stream responseStream = response.GetResponseStream();

                    // The body is read as UTF-8 whatever charset the server declares.
                    responseText = new StreamReader(responseStream, Encoding.UTF8).ReadToEnd();
                    if (response != null)
                        response.Close();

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
