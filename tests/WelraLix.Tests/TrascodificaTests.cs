namespace WelraLix.Tests
{
	using System;
	using Xunit;

	public class TrascodificaTests
	{
		[Fact]
		public void CercaCodiceEdCcnl_CodiceGestionaleCodificato_DaCodiceSuiteCcnl()
		{
			Assert.Equal("DLG-G029-091-0001", CalteVioTrascodifica.CercaCodiceEdCcnl("GE-PI"));
			Assert.Equal(string.Empty, CalteVioTrascodifica.CercaCodiceEdCcnl("XX-XX"));
		}

		[Fact]
		public void JsonToRequest_DataGiornoMeseAnno_LettaDalFallback()
		{
			var dto = JsonHelper.JsonToRequest<ScadenzaApiDto>("{\"Id\":\"1\",\"DataScadenza\":\"25/12/2026\"}");

			Assert.Equal(new DateTime(2026, 12, 25), dto.DataScadenza);
		}
	}
}
