namespace WelraLix.Tests
{
	using CcnlPortal;
	using System;
	using System.Collections.Generic;
	using System.Net;
	using System.Net.Sockets;
	using Xunit;

	public class WelraLixCcnlTests : IDisposable
	{
		private const string Attivo = "mario.rossi@example.it";
		private const string NonAttivo = "anna.bianchi@example.it";

		private readonly string indirizzo = "http://127.0.0.1:" + PortaLibera();
		private readonly PortaleCcnl portale;

		public WelraLixCcnlTests()
		{
			portale = new PortaleCcnl(indirizzo + "/", new Dictionary<string, string> { { Attivo, "segreta" }, { NonAttivo, "segreta" } });
			portale.Avvia();
			Environment.SetEnvironmentVariable("CCNL_PORTAL_URL", indirizzo);
		}

		public void Dispose()
		{
			portale.Dispose();
			Environment.SetEnvironmentVariable("CCNL_PORTAL_URL", null);
		}

		private static int PortaLibera()
		{
			var listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			var porta = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			return porta;
		}

		[Fact]
		public void Esegui_UtenteAttivato_AccessoRiuscito()
		{
			portale.Attiva(Attivo);

			// la terza connessione allo stesso portale attende invano se una risposta resta aperta
			for (var i = 0; i < 3; i++)
			{
				var (result, _, active, _) = WelraLixCcnl.Esegui(Attivo, "segreta", out _);

				Assert.Equal(string.Empty, result);
				Assert.True(active);
			}
		}

		[Fact]
		public void Esegui_UtenteNonAttivato_AbbonamentoNonAttivo()
		{
			var (result, _, active, message) = WelraLixCcnl.Esegui(NonAttivo, "segreta", out _);

			Assert.Equal(string.Empty, result);
			Assert.False(active);
			Assert.Equal("Abbonamento Suite Ccnl non attivo", message);
		}

		[Fact]
		public void Esegui_PasswordErrata_ErroreDiAccesso()
		{
			var (result, _, active, _) = WelraLixCcnl.Esegui(Attivo, "sbagliata", out _);

			Assert.EndsWith(" per Utente: " + Attivo, result);
			Assert.False(active);
		}

		[Fact]
		public void Esegui_PortaleNonRaggiungibile_EccezioneGetCSRFToken()
		{
			Environment.SetEnvironmentVariable("CCNL_PORTAL_URL", "http://127.0.0.1:" + PortaLibera());

			var (result, _, _, _) = WelraLixCcnl.Esegui(Attivo, "segreta", out _);

			Assert.StartsWith("Eccezione GetCSRFToken", result);
		}

		[Fact]
		public void InvokeUrl_DopoGetCSRFToken_RispostaDeserializzata()
		{
			portale.Attiva(Attivo);
			var wrapper = new CalteVioWrapper(indirizzo, Attivo, "segreta");
			wrapper.GetCSRFToken();

			var risposta = (CalteVioWrapper.ResultClass)wrapper.InvokeUrl<CalteVioWrapper.ResultClass>("/api/v1/users/check", new { email = Attivo, password = "segreta" });

			Assert.Equal("200", risposta.Status);
			Assert.True(risposta.Body.Success);
		}
	}
}
