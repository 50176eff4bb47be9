namespace WelraLix
{
	using System;

	public class ScadenzaApiDto
	{
		public string Id { get; set; }

		public string Area { get; set; }

		public DateTime DataCreazione { get; set; }

		public DateTime DataScadenza { get; set; }

		public string Testo { get; set; }

		public string Soggetti { get; set; }

		public string Modalita { get; set; }

		public string Codice { get; set; }

		public string Ricorrenze { get; set; }

		public int IdNumeric { get; set; }

		public string LinkContrattoSuite { get; set; }

		public string Oggetto { get; set; }

		public string LastUpdate { get; set; }
	}
}
