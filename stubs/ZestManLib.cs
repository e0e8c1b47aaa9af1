// Stand-in for the host's interfaces (ZestManLib, Subiekt GT's custom-report manager), which are
// handed in by the host program and can't be had here: only the members SumatorZK uses.
namespace ZestManLib
{
	/// <summary>What the host hands to a custom report when it runs it.</summary>
	public interface IZestawienieComDane
	{
		/// <summary>The host's open ADO connection (ADODB.Connection).</summary>
		object Connection { get; }
		/// <summary>Identifier of the operator logged in to the host.</summary>
		string PersonelIdentyfikator { get; }
	}

	/// <summary>A custom report that the host lists and runs.</summary>
	public interface IZestawienieWlasne
	{
		string Nazwa { get; }
		string Opis { get; }
		int Programy { get; }
		void Wykonaj(IZestawienieComDane pZestawienieComDane);
	}
}
