/*
 * Supplies the test machinery: a main form subclass opened without its Load event, reflection
 * helpers for its private members, a timer-driven answerer for modal dialogs, and access to the
 * demo PostgreSQL database. Each test reloads the database, opens the form with Open, clicks menu
 * items with dialogs answered by Answering, and reads the grid's data view. Tests run one at a
 * time because they share one database, one user data folder and the open forms of the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Npgsql;
using SumatorZK;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SumatorZK.Tests
{
	/// <summary>frmMain without its Load handler, so a test begins behind the licence check.</summary>
	class TestMain : frmMain
	{
		/// <summary>
		/// Covers private, protected and public instance members, so one lookup reaches any field
		/// or method of frmMain.
		/// </summary>
		const BindingFlags Members = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

		/// <summary>
		/// Host builds the connection without opening it, and Open opens it after construction; the
		/// operator identifier comes from App.config.
		/// </summary>
		public TestMain(string connectionString = null) : base(Host(connectionString), ConfigurationManager.AppSettings["PersonelIdentyfikator"])
		{
		}

		public static ADODB.Connection Host(string connectionString = null)
		{
			ADODB.Connection connection = new ADODB.Connection();
			connection.ConnectionString = connectionString ?? ConfigurationManager.AppSettings["Connection"];
			return connection;
		}

		/// <summary>
		/// Overriding OnLoad without calling the base keeps the Load event from being raised, so no
		/// handler attached to it runs.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
		}

		/// <summary>Does what FrmMainLoad does after the licence check, then shows the window.</summary>
		public static TestMain Open()
		{
			TestMain form = new TestMain();
			// The connection field is read as object and opened through reflection, so this code
			// does not depend on the field's declared type.
			form.Field<object>("_connection").GetType().GetMethod("Open").Invoke(form.Field<object>("_connection"), null);
			// The operator id is looked up by the configured identifier among users with uz_Status
			// 1; if no row matches, Convert.ToInt32 turns the null into 0.
			form.SetField("m_nPersonelId", Convert.ToInt32(Db.Scalar("SELECT uz_Id FROM pd_Uzytkownik WHERE uz_Status = 1 AND uz_Identyfikator = '" +
			                                                          ConfigurationManager.AppSettings["PersonelIdentyfikator"] + "'")));
			// Parameters are read before PobierzDane fetches the rows, and the grid has its data
			// source before Filtruj and FormatujSiatke run on it.
			form.Call("ReadParameters");
			form.Grid.DataSource = form.Call("PobierzDane");
			form.Call("Filtruj");
			form.Call("FormatujSiatke", form.Grid);
			// The flag is set only while the period combo is put on index 0 (today), and it is
			// cleared before any test changes the period.
			form.SetField("m_bLoadForm", true);
			form.Field<ToolStripComboBox>("tcmbOkres").ComboBox.SelectedIndex = 0;
			form.SetField("m_bLoadForm", false);
			form.Call("SetLabelValue");
			// SortChanged is private, so its delegate is built through reflection; sorting by the
			// first sort-menu entry then gives the date order the tests expect.
			form.Grid.SortChanged += (EventHandler) Delegate.CreateDelegate(typeof(EventHandler), form, typeof(frmMain).GetMethod("SortChanged", Members));
			form.Call("SortList", form.Field<ToolStripMenuItem>("mnUporzadkuj").DropDownItems[0], null);
			form.Show();
			// DoEvents lets the shown form lay out and paint before a test reads it.
			Application.DoEvents();
			return form;
		}

		public T Field<T>(string name)
		{
			return (T) typeof(frmMain).GetField(name, Members).GetValue(this);
		}

		public void SetField(string name, object value)
		{
			typeof(frmMain).GetField(name, Members).SetValue(this, value);
		}

		public object Call(string name, params object[] args)
		{
			return typeof(frmMain).GetMethod(name, Members).Invoke(this, args);
		}

		public Sirius.GridView Grid
		{
			get { return Field<Sirius.GridView>("myResultGrid"); }
		}

		public void ClickItem(string menuItem)
		{
			Field<ToolStripItem>(menuItem).PerformClick();
			Application.DoEvents();
		}

		/// <summary>Chooses an entry of the period combo (0 today ... 9 unspecified).</summary>
		public void Period(int index)
		{
			Field<ToolStripComboBox>("tcmbOkres").ComboBox.SelectedIndex = index;
		}

		/// <summary>Values of a column of the shown (filtered, sorted) rows; numbers without their year.</summary>
		public List<string> ShownValues(string column = "dok_NrPelny")
		{
			// Reads the grid's data view in the order it is shown; for dok_NrPelny only the text
			// before the first slash is kept.
			return Enumerable.Range(0, Grid.Count).Select(i => Grid.dataView[i][column].ToString()).Select(v => (column == "dok_NrPelny") ? v.Split('/')[0] : v).ToList();
		}

		public void Tick(params string[] numbers)
		{
			// Writes w_IsSelect on every row of the table behind the view, including rows hidden
			// by a filter, and clears the tick of any order not named.
			foreach (System.Data.DataRow row in Grid.dataView.Table.Rows)
			{
				row["w_IsSelect"] = numbers.Contains(row["dok_NrPelny"].ToString().Split('/')[0]) ? 1 : 0;
			}
		}

		/// <summary>Runs the action while dialogs are answered: message boxes are read and closed, the other modal windows get the answers in turn.</summary>
		public static List<string> Answering(Action action, params Action<Form>[] answers)
		{
			// Collects the texts of the message boxes read, queues the answers, and records the
			// forms already handled.
			List<string> messages = new List<string>();
			Queue<Action<Form>> queue = new Queue<Action<Form>>(answers);
			HashSet<Form> answered = new HashSet<Form>();
			// A WinForms timer ticks on the UI thread while the modal loop started by the action
			// pumps messages, so it can act on a dialog the action is blocked on.
			using (Timer timer = new Timer())
			{
				timer.Interval = 50;
				timer.Tick += delegate
				{
					// The last visible open form not yet handled is taken as the top dialog; the
					// main form is skipped, and the answered set keeps a form that is still
					// closing from being handled twice.
					Form top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && !(f is frmMain) && !answered.Contains(f));
					if (top == null)
					{
						return;
					}
					// A form with a msgbox_text field is treated as a message box: its text is
					// kept and it is closed without using an answer.
					FieldInfo text = top.GetType().GetField("msgbox_text", Members);
					if (text != null)
					{
						answered.Add(top);
						messages.Add((string) text.GetValue(top));
						top.Close();
					}
					else if (queue.Count > 0)
					{
						// Other dialogs take the next answer in the order they appear; with no
						// answers left, they are left for the action to deal with.
						answered.Add(top);
						queue.Dequeue()(top);
					}
				};
				timer.Start();
				action();
			}
			// Every answer must have been used, so a dialog that never opened fails the test.
			Assert.Empty(queue);
			return messages;
		}

		/// <summary>The named control of a dialog.</summary>
		public static T Control<T>(Form form, string name) where T : Control
		{
			// Reads the dialog's field of that name rather than searching Controls, so controls
			// nested in containers are found too.
			return (T) form.GetType().GetField(name, Members).GetValue(form);
		}

		public static void Press(Form form, string button)
		{
			Control<Button>(form, button).PerformClick();
		}
	}

	/// <summary>The demo database, loaded afresh for each test.</summary>
	static class Db
	{
		/// <summary>Also removes the XML backups of deleted orders.</summary>
		public static void Reload()
		{
			// Backups in the user data folder are deleted first, because the merge tests count and
			// choose those files.
			foreach (string file in Directory.GetFiles(ControlTools.GetUserDataPath(), "*.xml"))
			{
				File.Delete(file);
			}
			// The whole of subiekt.sql in the test output folder is run as one command.
			Execute(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "subiekt.sql")));
		}

		static T Run<T>(string sql, Func<NpgsqlCommand, T> run)
		{
			// Each call opens its own connection from the Database setting and disposes it after
			// the single command.
			using (NpgsqlConnection connection = new NpgsqlConnection(ConfigurationManager.AppSettings["Database"]))
			using (NpgsqlCommand command = new NpgsqlCommand(sql, connection))
			{
				connection.Open();
				return run(command);
			}
		}

		public static void Execute(string sql)
		{
			Run(sql, command => command.ExecuteNonQuery());
		}

		public static object Scalar(string sql)
		{
			return Run(sql, command => command.ExecuteScalar());
		}

		public static List<string> Column(string sql)
		{
			return Run(sql, command =>
			{
				List<string> values = new List<string>();
				using (NpgsqlDataReader reader = command.ExecuteReader())
				{
					while (reader.Read())
					{
						// A database NULL comes back as null rather than an empty string, so tests
						// can tell the two apart.
						values.Add(reader.IsDBNull(0) ? null : reader.GetValue(0).ToString());
					}
				}
				return values;
			});
		}

		/// <summary>Stores the plug-in's parameters as frmParametry does: categories by name and "1" flags.</summary>
		public static void Parameters(string source, string collective, bool delete = false, bool createDoc = false, bool reserve = false,
		                              bool group = true, bool toOldest = false, bool byNip = false, bool remarks = false)
		{
			// Stores a set flag as '1' and a cleared one as an empty string, in INSERT column
			// order: delete into adr_Telefon, createDoc into adr_Poczta, reserve into adr_Gmina,
			// group into adr_Faks, toOldest into adr_NrDomu, byNip into adr_Powiat and remarks
			// into adr_Skrytka.
			Func<bool, string> flag = b => b ? "'1'" : "''";
			// The row has id -1 and symbol SumatorZK, with the source category name in adr_Nazwa
			// and the collective one in adr_NazwaPelna.
			Execute("INSERT INTO adr__Ewid (adr_Id, adr_IdObiektu, adr_TypAdresu, adr_Symbol, adr_Nazwa, adr_NazwaPelna, adr_Telefon, adr_Poczta," +
			        " adr_Gmina, adr_Faks, adr_NrDomu, adr_Powiat, adr_Skrytka) VALUES (-1, -1, -1, 'SumatorZK', '" + source + "', '" + collective + "', " +
			        string.Join(", ", new[] { delete, createDoc, reserve, group, toOldest, byNip, remarks }.Select(flag)) + ")");
		}
	}
}
