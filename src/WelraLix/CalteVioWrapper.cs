namespace WelraLix
{
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using System.IO;
    using System.Net;

    public class CalteVioWrapper
    {
        public string Username { get; private set; }
        public string BaseUrl { get; private set; }
        public string Password { get; private set; }
        public string TokenCSRF { get; private set; }
        public Cookie TokenCSRFCookie { get; private set; }

        public Cookie SessionCookie { get; private set; }

        public CalteVioWrapper(string baseUrl, string username, string password)
        {
            this.BaseUrl = baseUrl;
            this.Username = username;
            this.Password = password;
        }

        public string GetCSRFToken()
        {
            var request = WebRequest.Create(BaseUrl + "/api/auth/csrf") as HttpWebRequest;
            request.Method = "GET";
            request.CookieContainer = new CookieContainer();

            HttpWebResponse response = (HttpWebResponse)request.GetResponse();
            using (var streamReader = new StreamReader(response.GetResponseStream()))
            {
                var result = JsonConvert.DeserializeObject<JObject>(streamReader.ReadToEnd());
                TokenCSRF = result["csrfToken"].ToString();
            }
            TokenCSRFCookie = response.Cookies["__Host-next-auth.csrf-token"];
            return TokenCSRF;
        }

        public string GetToken()
        {
            var request = WebRequest.Create(BaseUrl + "/api/auth/callback/credentials") as HttpWebRequest;
            request.Method = "POST";

            request.CookieContainer = new CookieContainer();
            request.CookieContainer.Add(TokenCSRFCookie);

            request.ContentType = "application/json";
            request.Credentials = new NetworkCredential(Username, Password);

            using (var requestWriteStream = new StreamWriter(request.GetRequestStream()))
            {
                string writeString = "{\"email\":" + JsonConvert.ToString(Username ?? string.Empty) + "," +
                                     "\"password\":" + JsonConvert.ToString(Password ?? string.Empty) + "," +
                                     "\"csrfToken\":" + JsonConvert.ToString(TokenCSRF ?? string.Empty) + "," +
                                     "\"json\":true}";
                requestWriteStream.Write(writeString);
            }

            HttpWebResponse response = (HttpWebResponse)request.GetResponse();
            SessionCookie = response.Cookies["__Secure-next-auth.session-token"];
            response.Close();

            return TokenCSRF;
        }

        public (bool,string) GetAccountStatus()
        {
            var request = WebRequest.Create(BaseUrl + "/api/v1/users/check") as HttpWebRequest;
            request.Method = "POST";

            request.Headers.Add("Authorization", "Bearer " + SessionCookie.Value);
            request.PreAuthenticate = true;

            request.ContentType = "application/json";
            request.Credentials = new NetworkCredential(Username, Password);

            using (var requestWriteStream = new StreamWriter(request.GetRequestStream()))
            {
                string writeString = "{\"email\":" + JsonConvert.ToString(Username ?? string.Empty) + "," + "\"password\":" + JsonConvert.ToString(Password ?? string.Empty) + "}";
                requestWriteStream.Write(writeString);
            }

            ResultClass response = new ResultClass();
            HttpWebResponse httpResponse = (HttpWebResponse)request.GetResponse();

            using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
            {
                response = JsonHelper.JsonToRequest<ResultClass>(streamReader.ReadToEnd());
            }

            if (response.Status == "200" && response.Body.Success)
            {
                return (true, string.Empty);
            }
            else
            {
                return (false, response?.Body?.Message);
            }

        }

        public class ResultClass
        {
            public string Status { get; set; }
            public ResultClassBody Body { get; set; }
        }

        public class ResultClassBody
        {
            public bool Success { get; set; }
            public string Message { get; set; }
        }

        #region Invoke url

        public object InvokeUrl<T>(string url, object parameters = null)
        {
            var jsonParameters = JsonConvert.SerializeObject(parameters);

            var request = WebRequest.Create(BaseUrl + url) as HttpWebRequest;
            request.Method = "POST";
            request.Headers.Add("Authorization", "Bearer " + TokenCSRF);
            request.ContentType = "application/json";
            request.Expect = "application/json";
            request.ContentLength = 0;

            if (parameters != null)
            {
                request.ContentLength = System.Text.Encoding.UTF8.GetByteCount(jsonParameters);
                using (var requestWriteStream = new StreamWriter(request.GetRequestStream()))
                {
                    requestWriteStream.Write(jsonParameters);
                }
            }

            var response = request.GetResponse() as HttpWebResponse;

            var encoding = string.IsNullOrEmpty(response.CharacterSet) ? System.Text.Encoding.UTF8 : System.Text.Encoding.GetEncoding(response.CharacterSet);

            using (var streamReader = new StreamReader(response.GetResponseStream(), encoding))
            {
                var result = JsonConvert.DeserializeObject<T>(streamReader.ReadToEnd());
                return result;
            }
        }

        #endregion
    }
}
