namespace SumatorZK
{
	/// <summary>
	/// Sposób realizacji zamówienia zbiorczego: faktura sprzedaży, paragon imienny, paragon.
	/// </summary>
	public enum eRealizacja
	{
		FS,
		PAi,
		PA
	}
}
