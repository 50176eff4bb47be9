namespace WelraLix
{
	public class AbbonamentoApiDto
	{
		public string Id { get; set; }

		public string Nome { get; set; }

		public string FriendlyUrl { get; set; }

		public string Codice { get; set; }
	}

	public class ProdottoSmallDto 
	{
		public string Id { get; set; }

		public string Nome { get; set; }

		public string FriendlyUrl { get; set; }
	}

	public class InserisciAbbonamentoApiDto
	{
		public string Username { get; set; }

		public ProdottoSmallDto Prodotto { get; set; }

		public string DataDa { get; set; }

		public string DataA { get; set; }

		public string ModalitaErogazione { get; set; }
	}

	public class ResponseDto
	{
		public string ErrorMessage { get; set; }

		public bool Esito { get; set; }
	}
}
