// Stand-in for Subiekt GT's automation objects (COM library InsERT, "Sfera"). Subiekt is a whole
// host program that can't be had here; this plain stand-in keeps its documents, customers, goods
// and operators in the demo database (stubs/db) and has only the members SumatorZK uses.
using System;
using System.Text;
using Npgsql;

namespace InsERT
{
	public enum AutentykacjaEnum { gtaAutentykacjaWindows, gtaAutentykacjaMieszana }

	public enum ProduktEnum { gtaProduktSubiekt }

	/// <summary>Document kinds; the values are the stand-in's dok_Typ codes.</summary>
	public enum SubiektDokumentEnum { gtaSubiektDokumentFS = 2, gtaSubiektDokumentPAI = 3, gtaSubiektDokumentPA = 4, gtaSubiektDokumentZSF = 16 }

	/// <summary>Document states; the values are the stand-in's dok_Status codes.</summary>
	public enum SubiektDokumentStatusEnum { gtaSubiektDokumentStatusPotwierdzony = 6, gtaSubiektDokumentStatusWRealizacji = 7 }

	public enum FiltrKontrahentRodzajEnum { gtaFiltrKhRodzajOdbiorca }

	/// <summary>Starts a session on database Baza of server Serwer.</summary>
	public class GT
	{
		/// <summary>Windows authentication logs in as the machine's user over PostgreSQL's local socket.</summary>
		internal const string LocalSocket = "/var/run/postgresql";

		public AutentykacjaEnum Autentykacja { get; set; }
		public string Uzytkownik { get; set; }
		/// <summary>The password as Dodatki.Szyfruj gives it.</summary>
		public string UzytkownikHaslo { get; set; }
		public string Serwer { get; set; }
		public string Baza { get; set; }
		public ProduktEnum Produkt { get; set; }

		/// <summary>Returns the session, or null when the database can't be reached with this login.</summary>
		public Subiekt Uruchom(int tryb, int opcje)
		{
			NpgsqlConnectionStringBuilder builder = new NpgsqlConnectionStringBuilder();
			builder.Database = Baza;
			if (Autentykacja == AutentykacjaEnum.gtaAutentykacjaMieszana)
			{
				builder.Host = Serwer;
				builder.Username = Uzytkownik;
				builder.Password = Encoding.UTF8.GetString(Convert.FromBase64String(UzytkownikHaslo));
			}
			else
			{
				builder.Host = LocalSocket;
				builder.Username = Environment.UserName;
			}
			try
			{
				using (NpgsqlConnection connection = new NpgsqlConnection(builder.ConnectionString))
				{
					connection.Open();
				}
			}
			catch (Exception)
			{
				return null;
			}
			return new Subiekt(builder.ConnectionString);
		}
	}

	public class GTClass : GT
	{
	}

	public class Dodatki
	{
		/// <summary>Encodes a password in the form GT.UzytkownikHaslo expects.</summary>
		public string Szyfruj(string haslo)
		{
			return Convert.ToBase64String(Encoding.UTF8.GetBytes(haslo));
		}
	}

	public class DodatkiClass : Dodatki
	{
	}
}
