// Part of the stand-in for Subiekt GT's automation objects (InsERT): its access to the demo
// database. Values always go as positional parameters ($1, $2, ...).
using System.Data;
using Npgsql;

namespace InsERT
{
	static class Baza
	{
		static NpgsqlCommand Polecenie(NpgsqlConnection connection, string sql, object[] wartosci)
		{
			NpgsqlCommand command = new NpgsqlCommand(sql, connection);
			foreach (object wartosc in wartosci)
			{
				command.Parameters.Add(new NpgsqlParameter { Value = wartosc ?? System.DBNull.Value });
			}
			return command;
		}

		internal static DataTable Odczytaj(string polaczenie, string sql, params object[] wartosci)
		{
			DataTable table = new DataTable();
			using (NpgsqlConnection connection = new NpgsqlConnection(polaczenie))
			{
				connection.Open();
				using (NpgsqlCommand command = Polecenie(connection, sql, wartosci))
				using (IDataReader reader = command.ExecuteReader())
				{
					table.Load(reader);
				}
			}
			return table;
		}

		internal static object Wartosc(string polaczenie, string sql, params object[] wartosci)
		{
			using (NpgsqlConnection connection = new NpgsqlConnection(polaczenie))
			{
				connection.Open();
				using (NpgsqlCommand command = Polecenie(connection, sql, wartosci))
				{
					return command.ExecuteScalar();
				}
			}
		}
	}
}
