// Replacement of the System.Data.OleDb classes that SumatorZK calls: Mono's OleDb is not
// implemented and Subiekt's SQL Server can't be had, so these hand on to Npgsql and the local
// PostgreSQL that holds the demo database (stubs/db). Compiled into SumatorZK's own assembly when
// building off Windows. Only called members.
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using Npgsql;

namespace System.Data.OleDb
{
	public sealed class OleDbConnection : IDisposable
	{
		internal readonly NpgsqlConnection Npgsql;

		/// <summary>
		/// Reads the OLE DB string: Data Source is the host, Initial Catalog the database, User ID
		/// and Password the login; without User ID (Windows authentication) the machine's user logs
		/// in over the local socket. Current Language=Polish reads dates day first.
		/// </summary>
		public OleDbConnection(string connectionString)
		{
			Dictionary<string, string> entries = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			foreach (string entry in connectionString.Split(';'))
			{
				int index = entry.IndexOf('=');
				if (index > 0)
				{
					entries[entry.Substring(0, index).Trim()] = entry.Substring(index + 1).Trim();
				}
			}
			string value;
			NpgsqlConnectionStringBuilder builder = new NpgsqlConnectionStringBuilder();
			builder.Database = entries.TryGetValue("Initial Catalog", out value) ? value : null;
			if (entries.TryGetValue("User ID", out value))
			{
				builder.Username = value;
				builder.Password = entries.TryGetValue("Password", out value) ? value : null;
				builder.Host = entries.TryGetValue("Data Source", out value) ? value : null;
			}
			else
			{
				builder.Username = Environment.UserName;
				builder.Host = "/var/run/postgresql";
			}
			if (entries.TryGetValue("Connection Timeout", out value))
			{
				builder.Timeout = int.Parse(value);
			}
			if (entries.TryGetValue("Current Language", out value) && value == "Polish")
			{
				builder.Options = "-c datestyle=ISO,DMY";
			}
			Npgsql = new NpgsqlConnection(builder.ConnectionString);
		}

		public ConnectionState State
		{
			get { return Npgsql.State; }
		}

		public void Open()
		{
			Npgsql.Open();
		}

		public void Close()
		{
			Npgsql.Close();
		}

		public void Dispose()
		{
			Npgsql.Dispose();
		}

		public OleDbCommand CreateCommand()
		{
			OleDbCommand command = new OleDbCommand();
			command.Connection = this;
			return command;
		}
	}

	public sealed class OleDbCommand : IDisposable
	{
		public OleDbCommand()
		{
			CommandTimeout = 30;
			Parameters = new OleDbParameterCollection();
		}

		public OleDbConnection Connection { get; set; }
		public string CommandText { get; set; }
		public int CommandTimeout { get; set; }
		public OleDbParameterCollection Parameters { get; private set; }

		/// <summary>
		/// Each ? marker outside quotes becomes the next positional parameter; T-SQL's
		/// "INSERT table (...)" is read as "INSERT INTO table (...)".
		/// </summary>
		NpgsqlCommand Npgsql()
		{
			StringBuilder sql = new StringBuilder();
			bool quoted = false;
			int number = 0;
			foreach (char c in CommandText)
			{
				quoted ^= (c == '\'');
				if (c == '?' && !quoted)
				{
					sql.Append('$').Append(++number);
				}
				else
				{
					sql.Append(c);
				}
			}
			NpgsqlCommand command = new NpgsqlCommand(Regex.Replace(sql.ToString(), @"^\s*INSERT\s+(?!INTO\b)", "INSERT INTO ", RegexOptions.IgnoreCase), Connection.Npgsql);
			command.CommandTimeout = CommandTimeout;
			foreach (object value in Parameters.Values)
			{
				command.Parameters.Add(new NpgsqlParameter { Value = value ?? DBNull.Value });
			}
			return command;
		}

		public OleDbDataReader ExecuteReader()
		{
			return new OleDbDataReader(Npgsql().ExecuteReader());
		}

		public object ExecuteScalar()
		{
			using (NpgsqlCommand command = Npgsql())
			{
				return command.ExecuteScalar();
			}
		}

		public int ExecuteNonQuery()
		{
			using (NpgsqlCommand command = Npgsql())
			{
				return command.ExecuteNonQuery();
			}
		}

		public void Dispose()
		{
		}
	}

	/// <summary>Values bound by position, in the order they are added; the names are not used.</summary>
	public sealed class OleDbParameterCollection
	{
		internal readonly List<object> Values = new List<object>();

		public void AddWithValue(string parameterName, object value)
		{
			Values.Add(value);
		}

		public void Clear()
		{
			Values.Clear();
		}
	}

	public sealed class OleDbDataReader : IDisposable
	{
		readonly NpgsqlDataReader m_Reader;

		internal OleDbDataReader(NpgsqlDataReader reader)
		{
			m_Reader = reader;
		}

		public int FieldCount
		{
			get { return m_Reader.FieldCount; }
		}

		public bool Read()
		{
			return m_Reader.Read();
		}

		public bool IsDBNull(int ordinal)
		{
			return m_Reader.IsDBNull(ordinal);
		}

		public string GetString(int ordinal)
		{
			return m_Reader.GetString(ordinal);
		}

		public string GetName(int ordinal)
		{
			return m_Reader.GetName(ordinal);
		}

		public Type GetFieldType(int ordinal)
		{
			return m_Reader.GetFieldType(ordinal);
		}

		public int GetValues(object[] values)
		{
			return m_Reader.GetValues(values);
		}

		public void Close()
		{
			m_Reader.Close();
		}

		public void Dispose()
		{
			m_Reader.Dispose();
		}
	}
}
