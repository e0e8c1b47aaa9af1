namespace SumatorZK
{
	/// <summary>
	/// Obiekt przekazywany do ComboBoxa - obsługa obiektu zawierającego tekst i wartość dla podstawowego ItemData
	/// </summary>
	public class ComboItem
	{
		/// <summary>
		/// Text is what the ComboBox shows through ToString; Value stays null when only text is
		/// given.
		/// </summary>
		private string _Text = string.Empty;
		private object _Value;
		/// <summary> Konstruktor domyślny</summary>
		public ComboItem(){}
		/// <summary> Konstruktor z tekstem </summary>
		public ComboItem(string text) { this._Text = text; }
		/// <summary> Konstruktor z tekstem i wartością</summary>
		public ComboItem(string text, object val) { this._Text = text; this._Value = val; }

		/// <summary> Właściwość Text</summary>
		public string Text { get {return _Text;} set {_Text=value;} }
		/// <summary> Właściwość Value</summary>
		public object Value { get {return _Value;} set {_Value=value;} }

		/// <summary> Przesłonienie metody ToString
		/// Zwraca tekst przekazany w konstruktorze lub odpowiedni w polu Text</summary>
		public override string ToString() {return _Text; }
	}
}
