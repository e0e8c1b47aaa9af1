/*
 * Adds a report to the host program through IZestawienieWlasne: it supplies its name and
 * description, reports the Subiekt program value, and on Wykonaj opens frmMain modally over the
 * host's ADODB connection.
 */
using ZestManLib;
using ADODB;

namespace SumatorZK
{
	public class SumatorZK : IZestawienieWlasne
	{
		const int Subiekt = 1;
		const int Rachmistrz_KPIR = 2;
		const int Rachmistrz_Ryczalt = 4;
		const int mikroGratyfikant = 8;

		#region IZestawienieWlasne Members

		public string Nazwa
		{
			get { return "SumatorZK"; }
		}

		public string Opis
		{
			get { return "Sumator zamówień od klientów (wymagana SFERA)"; }
		}

		public int Programy
		{
			get { return Subiekt; }
		}

		public void Wykonaj(IZestawienieComDane pZestawienieComDane)
		{
			frmMain zestawienie = new frmMain((Connection)pZestawienieComDane.Connection, pZestawienieComDane.PersonelIdentyfikator);
			zestawienie.ShowDialog();
			// Dispose runs only after ShowDialog returns, and an exception from the dialog skips
			// it.
			zestawienie.Dispose();
		}

		#endregion
	}
}
