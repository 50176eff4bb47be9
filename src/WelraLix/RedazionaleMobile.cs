namespace WelraLix
{
	public class RedazionaleMobileDto
	{
		public string Firma { get; set; }
		public string Id { get; set; }
		public string Oggetto { get; set; }
		public string OggettoSeo { get; set; }
		public byte[] ImageData { get; set; }
	}
}
