namespace WelraLix
{
	public class ArticoloSmartApiDto
	{
		public string Id { get; set; }

		public string Oggetto { get; set; }

		public string OggettoSeo { get; set; }

		public string Corpo { get; set; }

		public string Firma { get; set; }
	}
}
