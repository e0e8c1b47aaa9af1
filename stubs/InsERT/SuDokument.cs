// Part of the stand-in for Subiekt GT's automation objects (InsERT): documents and their
// positions, kept in dok__Dokument and dok_Pozycja of the demo database.
using System;
using System.Collections.Generic;
using System.Data;

namespace InsERT
{
	public class SuDokument
	{
		/// <summary>The newest address history row of the customer given as $3.</summary>
		const string AdresOdbiorcy = "(SELECT MAX(adrh_Id) FROM adr_Historia INNER JOIN adr__Ewid ON adrh_IdAdresu = adr_Id" +
			" WHERE adr_TypAdresu = 1 AND adr_IdObiektu = $3)";

		readonly string m_Polaczenie;
		readonly SubiektDokumentEnum m_Rodzaj;
		decimal m_WartNetto, m_WartBrutto;

		internal SuDokument(string polaczenie, SubiektDokumentEnum rodzaj)
		{
			m_Polaczenie = polaczenie;
			m_Rodzaj = rodzaj;
			Pozycje = new SuPozycje(polaczenie);
			StatusDokumentu = SubiektDokumentStatusEnum.gtaSubiektDokumentStatusPotwierdzony;
			AutoPrzeliczanie = true;
		}

		/// <summary>dok_Id; 0 until the document is saved.</summary>
		public int Identyfikator { get; private set; }
		/// <summary>Such as "ZK 4/2026"; null until the document is saved.</summary>
		public string NumerPelny { get; private set; }
		public int KategoriaId { get; set; }
		public int KontrahentId { get; set; }
		public string Uwagi { get; set; }
		public string Wystawil { get; set; }
		public SubiektDokumentStatusEnum StatusDokumentu { get; set; }
		public bool AutoPrzeliczanie { get; set; }
		public bool LiczonyOdCenNetto { get; set; }
		public bool LiczonyOdCenBrutto { get; set; }
		public SuPozycje Pozycje { get; private set; }

		internal static SuDokument Wczytaj(string polaczenie, int id)
		{
			DataTable naglowek = Baza.Odczytaj(polaczenie, "SELECT dok_Typ, dok_NrPelny, dok_KatId, dok_OdbiorcaId, dok_Uwagi, dok_Wystawil," +
			                                   " dok_Status, dok_WartNetto, dok_WartBrutto FROM dok__Dokument WHERE dok_Id = $1", id);
			if (naglowek.Rows.Count == 0)
			{
				return null;
			}
			DataRow row = naglowek.Rows[0];
			SuDokument dokument = new SuDokument(polaczenie, (SubiektDokumentEnum) Convert.ToInt32(row[0]));
			dokument.Identyfikator = id;
			dokument.NumerPelny = row[1] as string;
			dokument.KategoriaId = Convert.ToInt32(row[2]);
			dokument.KontrahentId = Convert.ToInt32(row[3]);
			dokument.Uwagi = row[4] as string;
			dokument.Wystawil = row[5] as string;
			dokument.StatusDokumentu = (SubiektDokumentStatusEnum) Convert.ToInt32(row[6]);
			dokument.m_WartNetto = Convert.ToDecimal(row[7]);
			dokument.m_WartBrutto = Convert.ToDecimal(row[8]);
			DataTable pozycje = Baza.Odczytaj(polaczenie, "SELECT ob_Id, COALESCE(ob_TowId, 0), COALESCE(tw_Rodzaj, 0), ob_Opis, ob_IloscMag, ob_Rabat," +
			                                  " ob_VatId, ob_WartNetto, ob_WartBrutto FROM dok_Pozycja LEFT JOIN tw__Towar ON tw_Id = ob_TowId" +
			                                  " WHERE ob_DokHanId = $1 ORDER BY ob_Id", id);
			foreach (DataRow p in pozycje.Rows)
			{
				SuPozycja pozycja = new SuPozycja();
				pozycja.ObId = Convert.ToInt32(p[0]);
				pozycja.TowarId = Convert.ToInt32(p[1]);
				pozycja.UslugaJednorazowa = pozycja.TowarId == 0;
				pozycja.TowarRodzaj = Convert.ToInt32(p[2]);
				pozycja.Tekst = p[3] as string ?? string.Empty;
				pozycja.IloscJm = Convert.ToDecimal(p[4]);
				pozycja.RabatProcent = Convert.ToDecimal(p[5]);
				pozycja.VatId = Convert.ToInt32(p[6]);
				pozycja.WartoscNettoPoRabacie = Convert.ToDecimal(p[7]);
				pozycja.WartoscBruttoPoRabacie = Convert.ToDecimal(p[8]);
				dokument.Pozycje.Add(pozycja);
			}
			return dokument;
		}

		/// <summary>Document totals from the positions' values as given.</summary>
		public void Przelicz()
		{
			// Subiekt recomputes each position's values from its price, discount and VAT before it
			// totals them. This stub only sums WartoscNettoPoRabacie and WartoscBruttoPoRabacie as
			// the caller set them, so a position left at zero adds nothing.
			m_WartNetto = 0;
			m_WartBrutto = 0;
			foreach (SuPozycja pozycja in Pozycje)
			{
				m_WartNetto += pozycja.WartoscNettoPoRabacie;
				m_WartBrutto += pozycja.WartoscBruttoPoRabacie;
			}
		}

		/// <summary>
		/// Writes the header and the positions added since loading. A new document gets its id and
		/// the next number of its kind in the current year; the customer's newest address history
		/// row is linked when the customer is new to the document.
		/// </summary>
		public void Zapisz()
		{
			string prefiks = (m_Rodzaj == SubiektDokumentEnum.gtaSubiektDokumentZSF) ? "ZK" : (m_Rodzaj == SubiektDokumentEnum.gtaSubiektDokumentFS) ? "FS"
				: (m_Rodzaj == SubiektDokumentEnum.gtaSubiektDokumentPAI) ? "PAi" : "PA";
			object[] wartosci = new object[] { prefiks, Identyfikator, KontrahentId, KategoriaId, Uwagi, Wystawil, (int) StatusDokumentu, m_WartNetto, m_WartBrutto, (int) m_Rodzaj };
			if (Identyfikator == 0)
			{
				DataRow row = Baza.Odczytaj(m_Polaczenie, "INSERT INTO dok__Dokument (dok_Typ, dok_Nr, dok_NrPelny, dok_DataWyst, dok_OdbiorcaId," +
				                            " dok_OdbiorcaAdreshId, dok_KatId, dok_Uwagi, dok_Wystawil, dok_Status, dok_WartNetto, dok_WartBrutto)" +
				                            " SELECT $10, nr, $1 || ' ' || nr || '/' || EXTRACT(YEAR FROM CURRENT_DATE), CURRENT_DATE, $3, " + AdresOdbiorcy +
				                            ", $4, $5, $6, $7, $8, $9 FROM (SELECT COALESCE(MAX(dok_Nr), 0) + 1 AS nr FROM dok__Dokument WHERE dok_Typ = $10" +
				                            " AND EXTRACT(YEAR FROM dok_DataWyst) = EXTRACT(YEAR FROM CURRENT_DATE)) AS numer RETURNING dok_Id, dok_NrPelny", wartosci).Rows[0];
				Identyfikator = Convert.ToInt32(row[0]);
				NumerPelny = row[1].ToString();
			}
			else
			{
				Baza.Wartosc(m_Polaczenie, "UPDATE dok__Dokument SET dok_OdbiorcaAdreshId = CASE WHEN dok_OdbiorcaId = $3 THEN dok_OdbiorcaAdreshId" +
				             " ELSE " + AdresOdbiorcy + " END, dok_OdbiorcaId = $3, dok_KatId = $4, dok_Uwagi = $5, dok_Wystawil = $6, dok_Status = $7," +
				             " dok_WartNetto = $8, dok_WartBrutto = $9 WHERE dok_Id = $2", wartosci);
			}
			foreach (SuPozycja pozycja in Pozycje)
			{
				if (pozycja.ObId == 0)
				{
					pozycja.ObId = Convert.ToInt32(Baza.Wartosc(m_Polaczenie, "INSERT INTO dok_Pozycja (ob_DokHanId, ob_TowId, ob_Opis, ob_IloscMag," +
					                                            " ob_Rabat, ob_VatId, ob_WartNetto, ob_WartBrutto) VALUES ($1, $2, $3, $4, $5, $6, $7, $8) RETURNING ob_Id",
					                                            Identyfikator, pozycja.UslugaJednorazowa ? null : (object) pozycja.TowarId, pozycja.Tekst,
					                                            pozycja.IloscJm, pozycja.RabatProcent, pozycja.VatId, pozycja.WartoscNettoPoRabacie, pozycja.WartoscBruttoPoRabacie));
				}
			}
		}

		/// <summary>Deletes the document with its positions.</summary>
		public void Usun(bool pytaj)
		{
			Baza.Wartosc(m_Polaczenie, "DELETE FROM dok__Dokument WHERE dok_Id = $1", Identyfikator);
		}

		/// <summary>
		/// In Subiekt, Zamknij closes the document object. The body is empty in this stub because
		/// it holds nothing open: each Baza call opens and disposes its own connection.
		/// </summary>
		public void Zamknij()
		{
		}

		/// <summary>Takes the customer and the positions of the order with that id.</summary>
		public void NaPodstawie(int id)
		{
			SuDokument zamowienie = Wczytaj(m_Polaczenie, id);
			KontrahentId = zamowienie.KontrahentId;
			foreach (SuPozycja pozycja in zamowienie.Pozycje)
			{
				pozycja.ObId = 0;
				Pozycje.Add(pozycja);
			}
		}

		/// <summary>In Subiekt the operator sees and accepts the document; the stand-in saves it.</summary>
		public void Wyswietl(bool modalnie)
		{
			Przelicz();
			Zapisz();
		}
	}

	public class SuPozycje : List<SuPozycja>
	{
		readonly string m_Polaczenie;

		internal SuPozycje(string polaczenie)
		{
			m_Polaczenie = polaczenie;
		}

		/// <summary>A position of the catalogue goods with that id.</summary>
		public SuPozycja Dodaj(int towarId)
		{
			SuPozycja pozycja = new SuPozycja();
			pozycja.TowarId = towarId;
			pozycja.TowarRodzaj = Convert.ToInt32(Baza.Wartosc(m_Polaczenie, "SELECT tw_Rodzaj FROM tw__Towar WHERE tw_Id = $1", towarId));
			Add(pozycja);
			return pozycja;
		}

		public SuPozycja DodajUslugeJednorazowa()
		{
			SuPozycja pozycja = new SuPozycja();
			pozycja.UslugaJednorazowa = true;
			Add(pozycja);
			return pozycja;
		}
	}

	public class SuPozycja
	{
		public SuPozycja()
		{
			UslJednNazwa = string.Empty;
			UslJednPKWiU = string.Empty;
			Opis = string.Empty;
		}

		internal int ObId { get; set; }
		public int TowarId { get; set; }
		/// <summary>The goods' kind (tw_Rodzaj); 2 is a service.</summary>
		public int TowarRodzaj { get; set; }
		public bool UslugaJednorazowa { get; set; }
		public string UslJednNazwa { get; set; }
		public string UslJednPKWiU { get; set; }
		public string Opis { get; set; }
		public decimal IloscJm { get; set; }
		public decimal RabatProcent { get; set; }
		public int VatId { get; set; }
		public decimal WartoscNettoPoRabacie { get; set; }
		public decimal WartoscBruttoPoRabacie { get; set; }

		/// <summary>ob_Opis: a one-off service keeps its name, description and PKWiU on separate lines.</summary>
		internal string Tekst
		{
			get
			{
				return (UslJednNazwa.Length + UslJednPKWiU.Length == 0) ? Opis : UslJednNazwa + "\n" + Opis + "\n" + UslJednPKWiU;
			}
			set
			{
				int first = value.IndexOf('\n'), last = value.LastIndexOf('\n');
				Opis = value;
				if (UslugaJednorazowa && last > first)
				{
					UslJednNazwa = value.Substring(0, first);
					UslJednPKWiU = value.Substring(last + 1);
					Opis = value.Substring(first + 1, last - first - 1);
				}
			}
		}
	}
}
