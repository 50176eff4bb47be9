namespace WelraLix
{
	using Newtonsoft.Json;
	using Newtonsoft.Json.Linq;
	using System;
	using System.IO;
	using System.Net;
	using System.Text;

	internal class ApiWrapper
	{
		public string Username { get; private set; }
		public string BaseUrl { get; private set; }

		public string Token { get; private set; }

		public ApiWrapper(string baseUrl, string username, string password)
		{
			this.BaseUrl = baseUrl;
			this.Username = username;

			var request = WebRequest.Create(baseUrl + "/token") as HttpWebRequest;
			request.Method = "POST";
			request.ContentType = "application/x-www-form-urlencoded";
			request.CookieContainer = new CookieContainer();

			string parameters = $"grant_type=password&userName={WebUtility.UrlEncode(username)}&password={WebUtility.UrlEncode(password)}";
			var bytes = Encoding.UTF8.GetBytes(parameters);

			request.ContentLength = bytes.Length;

			using (var requestWriteStream = request.GetRequestStream())
			{
				requestWriteStream.Write(bytes, 0, bytes.Length);
			}

			try
			{
				var response = (HttpWebResponse)request.GetResponse();

				var encoding = Encoding.GetEncoding(response.CharacterSet);
				using (var streamReader = new StreamReader(response.GetResponseStream(), encoding))
				{
					try
					{
						var result = JsonConvert.DeserializeObject<JObject>(streamReader.ReadToEnd());
						this.Token = result["access_token"].ToString();
					}
					catch (Exception ex)
					{
						System.Windows.Forms.MessageBox.Show("Deserialize Token ", "Esempio S.r.l.", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
					}
				}
			}
			catch (Exception ex)
			{
				System.Windows.Forms.MessageBox.Show("Get Response ", "Esempio S.r.l.", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
			}
		}

		internal object InvokeUrl<T>(string url, object parameters = null)
		{
			var jsonParameters = JsonConvert.SerializeObject(parameters);

			var request = WebRequest.Create(this.BaseUrl + url) as HttpWebRequest;
			request.Method = "POST";
			request.Headers.Add("Authorization", "Bearer " + this.Token);
			request.ContentType = "application/json";
			request.Expect = "application/json";
			request.ContentLength = 0;

			if (parameters != null)
			{
				request.ContentLength = Encoding.UTF8.GetByteCount(jsonParameters);
				using (var requestWriteStream = new StreamWriter(request.GetRequestStream()))
				{
					requestWriteStream.Write(jsonParameters);
				}
			}

			var response = request.GetResponse() as HttpWebResponse;

			var encoding = Encoding.GetEncoding(response.CharacterSet);
			using (var streamReader = new StreamReader(response.GetResponseStream(), encoding))
			{
				var result = JsonConvert.DeserializeObject<T>(streamReader.ReadToEnd());
				return result;
			}
		}
	}
}
