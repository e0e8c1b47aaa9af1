// The host's part, which Subiekt GT's custom-report manager does: it creates the report and runs it
// with its ADO connection and the operator's identifier, both from this program's settings.
using System.Configuration;
using ZestManLib;

namespace Host
{
	class HostData : IZestawienieComDane
	{
		public object Connection { get; set; }
		public string PersonelIdentyfikator { get; set; }
	}

	static class Program
	{
		static void Main()
		{
			ADODB.Connection connection = new ADODB.Connection();
			connection.ConnectionString = ConfigurationManager.AppSettings["Connection"];
			IZestawienieWlasne report = new SumatorZK.SumatorZK();
			report.Wykonaj(new HostData { Connection = connection, PersonelIdentyfikator = ConfigurationManager.AppSettings["PersonelIdentyfikator"] });
		}
	}
}
