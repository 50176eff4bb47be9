// Stand-in for the Suite Ccnl portal, a sign-in and subscription service that is not rebuilt here.
// It serves only the four paths that WelraLix calls, on plain http, for the users it is given, and it
// writes a line for each request it answers. No user's subscription is active unless a test's own
// call to Attiva activates it: no argument, setting or file does.
// Start: CcnlPortal.exe http://127.0.0.1:5080/ email=password [email=password ...]
namespace CcnlPortal
{
	using Newtonsoft.Json;
	using Newtonsoft.Json.Linq;
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Net;
	using System.Text;
	using System.Threading;
	using System.Web;

	public class PortaleCcnl : IDisposable
	{
		private const string CookieCsrf = "__Host-next-auth.csrf-token";
		private const string CookieSessione = "__Secure-next-auth.session-token";

		private readonly HttpListener listener = new HttpListener();
		private readonly IDictionary<string, string> utenti;
		private readonly HashSet<string> tokenEmessi = new HashSet<string>();
		private readonly HashSet<string> utentiAttivi = new HashSet<string>();

		public PortaleCcnl(string indirizzo, IDictionary<string, string> utenti)
		{
			this.utenti = utenti;
			listener.Prefixes.Add(indirizzo);
		}

		public static void Main(string[] args)
		{
			var utenti = new Dictionary<string, string>();
			for (var i = 1; i < args.Length; i++)
			{
				var parti = args[i].Split(new[] { '=' }, 2);
				utenti[parti[0]] = parti[1];
			}

			new PortaleCcnl(args[0], utenti).Avvia();
			Console.WriteLine("Suite Ccnl stand-in on " + args[0]);
			Thread.Sleep(Timeout.Infinite);
		}

		public void Attiva(string email)
		{
			lock (utentiAttivi)
			{
				utentiAttivi.Add(email);
			}
		}

		public void Avvia()
		{
			listener.Start();
			new Thread(() =>
			{
				while (listener.IsListening)
				{
					try
					{
						Rispondi(listener.GetContext());
					}
					catch (Exception) when (!listener.IsListening)
					{
					}
				}
			}) { IsBackground = true }.Start();
		}

		public void Dispose()
		{
			listener.Close();
		}

		private void Rispondi(HttpListenerContext context)
		{
			var request = context.Request;
			var response = context.Response;
			string corpo;
			using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
			{
				corpo = reader.ReadToEnd();
			}

			var status = 404;
			var tipo = "application/json; charset=utf-8";
			string testo = null;
			string nota = null;
			var percorso = request.HttpMethod + " " + request.Url.AbsolutePath;
			if (percorso == "GET /api/auth/csrf")
			{
				var token = NuovoValore();
				tokenEmessi.Add(token);
				response.AppendHeader("Set-Cookie", CookieCsrf + "=" + token + "; Path=/");
				status = 200;
				testo = new JObject { ["csrfToken"] = token }.ToString(Formatting.None);
			}
			else if (percorso == "POST /api/auth/callback/credentials")
			{
				var dati = JObject.Parse(corpo);
				var token = (string)dati["csrfToken"];
				status = 401;
				if (tokenEmessi.Contains(token) && token == request.Cookies[CookieCsrf]?.Value && Autentica((string)dati["email"], (string)dati["password"]))
				{
					response.AppendHeader("Set-Cookie", CookieSessione + "=" + NuovoValore() + "; Path=/");
					status = 200;
					testo = new JObject { ["url"] = "/" }.ToString(Formatting.None);
				}
			}
			else if (percorso == "POST /api/v1/users/check")
			{
				var dati = JObject.Parse(corpo);
				var email = (string)dati["email"];
				bool attivo;
				lock (utentiAttivi)
				{
					attivo = utentiAttivi.Contains(email);
				}
				var esito = "200";
				var message = attivo ? "Abbonamento Suite Ccnl attivo" : "Abbonamento Suite Ccnl non attivo";
				if (!Autentica(email, (string)dati["password"]))
				{
					esito = "401";
					attivo = false;
					message = "Utente o password non validi";
				}
				status = 200;
				nota = "status " + esito + ", " + message;
				testo = new JObject { ["status"] = esito, ["body"] = new JObject { ["success"] = attivo, ["message"] = message } }.ToString(Formatting.None);
			}
			else if (percorso == "POST /api/v1/users/form-bridge")
			{
				var campi = HttpUtility.ParseQueryString(corpo);
				status = 401;
				if (Autentica(campi["email"], campi["password"]))
				{
					status = 200;
					tipo = "text/html; charset=utf-8";
					nota = campi["codiceCCNL"] + " " + campi["sezioneCCNL"];
					testo = "<html><body><h1>Suite Ccnl</h1><p>Contratto " + WebUtility.HtmlEncode(campi["codiceCCNL"]) + ", sezione " + WebUtility.HtmlEncode(campi["sezioneCCNL"]) + "</p></body></html>";
				}
			}

			response.StatusCode = status;
			if (testo != null)
			{
				var bytes = Encoding.UTF8.GetBytes(testo);
				response.ContentType = tipo;
				response.ContentLength64 = bytes.Length;
				response.OutputStream.Write(bytes, 0, bytes.Length);
			}
			response.Close();
			Console.WriteLine(percorso + " " + status + (nota == null ? string.Empty : ": " + nota));
		}

		private bool Autentica(string email, string password)
		{
			return email != null && utenti.TryGetValue(email, out var giusta) && giusta == password;
		}

		private static string NuovoValore()
		{
			return Guid.NewGuid().ToString("N");
		}
	}
}
