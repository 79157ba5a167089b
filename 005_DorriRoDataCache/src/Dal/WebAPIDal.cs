using System;
using System.Collections.Generic;
using System.Net.Http;
using DorriRo.Model.Sys;
using Newtonsoft.Json;

namespace DorriRo.Dal
{
    /// <summary>
    /// Calls to the platform's web API.
    /// </summary>
    public class WebAPIDal
    {
        public static WebAPIDal Instance { get; } = new WebAPIDal();

        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        /// <summary>
        /// GETs the URL and returns the body, or null on failure. Headers, when given, are added
        /// to the request.
        /// </summary>
        public byte[] GetImageFromResponse(string url, Dictionary<string, string> headers)
        {
            try
            {
                using (var request = new HttpRequestMessage(HttpMethod.Get, url))
                {
                    if (headers != null)
                    {
                        foreach (var header in headers)
                        {
                            request.Headers.TryAddWithoutValidation(header.Key, header.Value);
                        }
                    }
                    using (HttpResponseMessage response = client.SendAsync(request).GetAwaiter().GetResult())
                    {
                        if (!response.IsSuccessStatusCode)
                        {
                            return null;
                        }
                        return response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                    }
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// POSTs the phone number and text to the platform's message address; the reply is not
        /// read and a failure is ignored.
        /// </summary>
        public void SendMessageCallToAlaramUser(string mobilePhone, string msg)
        {
            try
            {
                string body = JsonConvert.SerializeObject(new { phone = mobilePhone, message = msg });
                using (var content = new StringContent(body, System.Text.Encoding.UTF8, "application/json"))
                {
                    client.PostAsync(SysSettings.Current.MessageUrl, content).GetAwaiter().GetResult().Dispose();
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
