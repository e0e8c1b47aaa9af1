// Stand-in for Microsoft's ADO COM library (ADODB): there is no COM here and no package serves it.
// Only the connection and its connection string, which the host hands to SumatorZK.
namespace ADODB
{
	public interface _Connection
	{
		string ConnectionString { get; set; }
	}

	public class Connection : _Connection
	{
		public string ConnectionString { get; set; }
	}
}
