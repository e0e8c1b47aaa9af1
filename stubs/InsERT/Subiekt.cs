// Part of the stand-in for Subiekt GT's automation objects (InsERT): the session and its
// collections of documents, operators and customers, in the demo database.
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace InsERT
{
	public class Subiekt
	{
		internal Subiekt(string polaczenie)
		{
			Dokumenty = new Dokumenty(polaczenie);
			Uzytkownicy = new Uzytkownicy(polaczenie);
			Kontrahenci = new Kontrahenci(polaczenie);
			MagazynId = Convert.ToInt32(Baza.Wartosc(polaczenie, "SELECT MIN(mag_Id) FROM sl_Magazyn WHERE mag_Glowny"));
		}

		public Dokumenty Dokumenty { get; private set; }
		public Uzytkownicy Uzytkownicy { get; private set; }
		public Kontrahenci Kontrahenci { get; private set; }
		/// <summary>The warehouse selected in the host: the demo data's main warehouse.</summary>
		public int MagazynId { get; private set; }
	}

	public class Dokumenty
	{
		readonly string m_Polaczenie;

		internal Dokumenty(string polaczenie)
		{
			m_Polaczenie = polaczenie;
		}

		/// <summary>A new, unsaved document of that kind.</summary>
		public SuDokument Dodaj(SubiektDokumentEnum rodzaj)
		{
			return new SuDokument(m_Polaczenie, rodzaj);
		}

		/// <summary>A saved document with its positions, or null when there is none.</summary>
		public SuDokument Wczytaj(int id)
		{
			return SuDokument.Wczytaj(m_Polaczenie, id);
		}

		public bool Istnieje(int id)
		{
			return Baza.Wartosc(m_Polaczenie, "SELECT dok_Id FROM dok__Dokument WHERE dok_Id = $1", id) != null;
		}
	}

	public class Uzytkownik
	{
		public string Imie { get; internal set; }
		public string Nazwisko { get; internal set; }
	}

	public class Uzytkownicy
	{
		readonly string m_Polaczenie;

		internal Uzytkownicy(string polaczenie)
		{
			m_Polaczenie = polaczenie;
		}

		/// <summary>The operator of that id, or null when there is none.</summary>
		public Uzytkownik Wczytaj(int id)
		{
			DataTable table = Baza.Odczytaj(m_Polaczenie, "SELECT uz_Imie, uz_Nazwisko FROM pd_Uzytkownik WHERE uz_Id = $1", id);
			if (table.Rows.Count == 0)
			{
				return null;
			}
			return new Uzytkownik { Imie = table.Rows[0][0].ToString(), Nazwisko = table.Rows[0][1].ToString() };
		}
	}

	public class Kontrahenci
	{
		readonly string m_Polaczenie;

		internal Kontrahenci(string polaczenie)
		{
			m_Polaczenie = polaczenie;
		}

		public KontrahenciLista Wybierz()
		{
			return new KontrahenciLista(m_Polaczenie);
		}
	}

	/// <summary>The host's customer list: a small modal window to tick customers in.</summary>
	public class KontrahenciLista
	{
		readonly string m_Polaczenie;
		readonly List<object> m_Zaznaczone = new List<object>();

		internal KontrahenciLista(string polaczenie)
		{
			m_Polaczenie = polaczenie;
		}

		public FiltrKontrahentRodzajEnum FiltrRodzaj { get; set; }

		public void Wyswietl()
		{
			DataTable table = Baza.Odczytaj(m_Polaczenie, "SELECT kh_Id, adr_Nazwa || ' (' || kh_Symbol || ')' FROM kh__Kontrahent" +
			                                " INNER JOIN adr__Ewid ON adr_IdObiektu = kh_Id AND adr_TypAdresu = 1 ORDER BY adr_Nazwa");
			using (Form form = new Form())
			{
				CheckedListBox list = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };
				FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 32, FlowDirection = FlowDirection.RightToLeft };
				Button cancel = new Button { Text = "Anuluj", DialogResult = DialogResult.Cancel };
				Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
				buttons.Controls.AddRange(new Control[] { cancel, ok });
				foreach (DataRow row in table.Rows)
				{
					list.Items.Add(row[1].ToString());
				}
				form.Text = "Kontrahenci";
				form.ClientSize = new Size(320, 240);
				form.StartPosition = FormStartPosition.CenterParent;
				form.AcceptButton = ok;
				form.CancelButton = cancel;
				form.Controls.AddRange(new Control[] { list, buttons });
				m_Zaznaczone.Clear();
				if (form.ShowDialog() == DialogResult.OK)
				{
					foreach (int index in list.CheckedIndices)
					{
						m_Zaznaczone.Add(table.Rows[index][0]);
					}
				}
			}
		}

		/// <summary>Ids of the customers ticked in Wyswietl; none after Cancel.</summary>
		public object[] ZaznaczoneId()
		{
			return m_Zaznaczone.ToArray();
		}
	}
}
