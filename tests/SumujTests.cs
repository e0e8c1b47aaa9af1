/*
 * Exercises the merging of ticked customer orders into orders of the collective category, against
 * the demo database. Each test reloads the data, stores parameters with Db.Parameters, ticks
 * orders and runs a merge menu item under Answering. It then checks the messages and the rows read
 * back through the SQL helpers here. Merges from files reuse the XML backups that a forced failure
 * leaves in the user data folder. The options covered are grouping per customer, joined remarks,
 * grouping by tax number, adding to the oldest order, reservation, deleting the originals and
 * issuing a sales document.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace SumatorZK.Tests
{
	public class SumujTests
	{
		/// <summary>New orders (collective category 3) of a customer, as "number|remarks|issued by|status".</summary>
		static string NewOrder(int customer)
		{
			// Several new orders of one recipient are ordered by id and joined with semicolons;
			// the gross value is appended as a fifth field.
			return string.Join(";", Db.Column("SELECT dok_NrPelny || '|' || COALESCE(dok_Uwagi, '') || '|' || dok_Wystawil || '|' || dok_Status || '|' || dok_WartBrutto" +
			                                  " FROM dok__Dokument WHERE dok_Typ = 16 AND dok_KatId = 3 AND dok_OdbiorcaId = " + customer + " ORDER BY dok_Id"));
		}

		/// <summary>Positions of documents as "goods id:quantity:text", sorted.</summary>
		static string[] Positions(string where)
		{
			// A position without goods gets id 0, and quantities are cast to float so they print
			// without trailing zeros; sorting makes the comparison independent of row order.
			return Db.Column("SELECT COALESCE(ob_TowId, 0) || ':' || ob_IloscMag::float || ':' || ob_Opis FROM dok_Pozycja" +
			                 " INNER JOIN dok__Dokument ON ob_DokHanId = dok_Id WHERE " + where).OrderBy(p => p).ToArray();
		}

		static string Number(int id)
		{
			return (string) Db.Scalar("SELECT dok_NrPelny FROM dok__Dokument WHERE dok_Id = " + id);
		}

		/// <summary>The invoice issued by the test; documents 1 to 7 are the demo data's.</summary>
		static string Invoice()
		{
			return (string) Db.Scalar("SELECT dok_NrPelny FROM dok__Dokument WHERE dok_Typ = 2 AND dok_Id > 7");
		}

		static string NewNumber(int customer)
		{
			// Takes the number of the recipient's first new order, the part before the first bar.
			return NewOrder(customer).Split('|')[0];
		}

		static string[] Merge(TestMain form, string menuItem, params System.Action<Form>[] answers)
		{
			return TestMain.Answering(() => form.ClickItem(menuItem), answers).ToArray();
		}

		/// <summary>Answers the open-file dialog with the named files of the user data folder.</summary>
		static System.Action<Form> Choose(params string[] names)
		{
			return f =>
			{
				System.Func<Control, System.Collections.Generic.IEnumerable<Control>> all = null;
				// Walks the control tree depth first, since the file box and Open button can sit
				// inside nested containers.
				all = c => c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(all(x)));
				// Each name is quoted and the names are joined by spaces, so several files are
				// chosen at once.
				all(f).OfType<ComboBox>().Single(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = string.Join(" ", names.Select(n => "\"" + n + "\""));
				all(f).OfType<Button>().First(b => b.Text == "Open").PerformClick();
			};
		}

		/// <summary>Answers the stand-in's customer list by ticking that customer.</summary>
		static System.Action<Form> Pick(string customer)
		{
			return f =>
			{
				CheckedListBox list = f.Controls.OfType<CheckedListBox>().Single();
				// IndexOf uses the shown text; a name not in the list gives -1, which
				// SetItemChecked rejects with an exception.
				list.SetItemChecked(list.Items.IndexOf(customer), true);
				f.AcceptButton.PerformClick();
			};
		}

		/// <summary>Leaves the backup files of the ticked orders by making their delete-originals merge fail.</summary>
		static string[] FailedMergeFiles(TestMain form, params string[] numbers)
		{
			// The check constraint makes writing a category-3 row fail, so the merge stops with
			// the originals kept and their backups left on disk.
			Db.Execute("ALTER TABLE dok__Dokument ADD CONSTRAINT test_fails CHECK (dok_KatId <> 3)");
			form.Tick(numbers);
			string[] messages = Merge(form, "mnSumuj");
			// The constraint is dropped before the asserts, so it is gone even when they fail.
			Db.Execute("ALTER TABLE dok__Dokument DROP CONSTRAINT test_fails");
			Assert.Single(messages);
			Assert.Contains("test_fails", messages[0]);
			// Returns every backup in the folder sorted by name, including those left by earlier
			// calls.
			return Directory.GetFiles(ControlTools.GetUserDataPath(), "*.xml").Select(Path.GetFileName).OrderBy(n => n).ToArray();
		}

		[Fact]
		public void SumujMakesOneOrderPerCustomerInTheCollectiveCategoryAndTagsTheOriginals()
		{
			Db.Reload();
			// An empty source category and the collective category; grouping is on by default.
			Db.Parameters("", "Zbiorcze");
			using (TestMain form = TestMain.Open())
			{
				form.Period(9);
				form.Tick("ZK 1", "ZK 2", "ZK 3");
				// One message lists both new orders, joined by a newline, in recipient order.
				string[] messages = Merge(form, "tbtnSumuj");
				Assert.Equal(new[] { "Utworzone zostało nowe zamówienie " + NewNumber(1) + ".\nUtworzone zostało nowe zamówienie " + NewNumber(2) + "." }, messages);
				// ZK 1 and ZK 2 share recipient 1. The remarks list their numbers, ZAM/101
				// standing for ZK 1, and the value 799.50 is 615.00 + 184.50.
				Assert.Equal(NewNumber(1) + "|ZAM/101;" + Number(2) + "|Jan Kowalski|6|799.50", NewOrder(1));
				Assert.Equal(new[] { "0:1:Transport\nDowóz do klienta\n49.41.19", "1:10:", "1:5:", "2:2:czarny" }, Positions("dok_KatId = 3 AND dok_OdbiorcaId = 1"));
				Assert.Equal(NewNumber(2) + "|" + Number(3) + "|Jan Kowalski|6|147.60", NewOrder(2));
				// Orders 1 to 3 get the tag, and order 4, which was not ticked, stays untagged.
				Assert.Equal(new[] { "SumatorZK", "SumatorZK", "SumatorZK", null }, Db.Column("SELECT dok_DstNrPelny FROM dok__Dokument WHERE dok_Id <= 4 ORDER BY dok_Id"));
				// Sorted by number, the two new orders ZK 7 and ZK 8 join the list and the merged
				// originals show status 1.
				form.ClickItem("mnNumer");
				Assert.Equal(new[] { "ZK 1 1 Zefir s.c.", "ZK 2 1 Hurtownia Zefir Sp. z o.o.", "ZK 3 1 Sklep Jaskółka", "ZK 4 0 Jaskółka Filia Gdańsk", "ZK 5 0 Anna Nowak",
				                     "ZK 7 0 Hurtownia Zefir Sp. z o.o.", "ZK 8 0 Sklep Jaskółka" }, form.ShownValues("dok_Nr").Select((n, i) => "ZK " + n + " " + form.ShownValues("w_Status")[i] + " " + form.ShownValues("adrh_Nazwa")[i]));
			}
		}

		[Fact]
		public void WithoutGroupingTheCustomerListPicksTheOneCustomerAndRemarksAreJoined()
		{
			Db.Reload();
			Db.Parameters("", "Zbiorcze", group: false, remarks: true);
			using (TestMain form = TestMain.Open())
			{
				form.Period(9);
				form.Tick("ZK 1", "ZK 3", "ZK 4");
				// With grouping off, every ticked order goes to the one customer picked in the
				// list, here recipient 4.
				string[] messages = Merge(form, "mnSumuj", Pick("Anna Nowak (NOWAK)"));
				Assert.Equal(new[] { "Utworzone zostało nowe zamówienie " + NewNumber(4) + "." }, messages);
				// Each part is the original's remark, if it has one, then ' - ' and its number; ZK
				// 1 and ZK 4 give ZAM/101 and FG/7, and ZK 3 gives its own number. The value
				// 947.10 is 615.00 + 147.60 + 184.50.
				Assert.Equal(NewNumber(4) + "|pilne - ZAM/101;odbiór osobisty - " + Number(3) + ";FG/7|Jan Kowalski|6|947.10", NewOrder(4));
				// Only one collective order is created.
				Assert.Equal(1L, Db.Scalar("SELECT COUNT(*) FROM dok__Dokument WHERE dok_KatId = 3"));
			}
		}

		[Fact]
		public void ByNipOrdersOfCustomersSharingItGoToTheSmallestRecipient()
		{
			Db.Reload();
			Db.Parameters("", "Zbiorcze", byNip: true);
			using (TestMain form = TestMain.Open())
			{
				form.Period(9);
				form.Tick("ZK 3", "ZK 4", "ZK 5");
				Merge(form, "mnSumuj");
				// ZK 3 and ZK 4 share a tax number, and both sets of positions land in recipient
				// 2's order, the smaller of their recipients.
				Assert.Equal(new[] { "2:1:", "3:5:", "4:1:" }, Positions("dok_KatId = 3 AND dok_OdbiorcaId = 2"));
				// ZK 5's customer has no NIP, so it is left out.
				Assert.Equal(1L, Db.Scalar("SELECT COUNT(*) FROM dok__Dokument WHERE dok_KatId = 3"));
			}
		}

		[Fact]
		public void ByNipFilesAndAPickedCustomerAreMergedByRecipient()
		{
			Db.Reload();
			Db.Parameters("", "Zbiorcze", delete: true, byNip: true);
			string[] positions1 = Positions("dok_Id = 1"), positions3 = Positions("dok_Id = 3");
			using (TestMain form = TestMain.Open())
			{
				form.Period(9);
				// A failed merge stops at its first customer, so each customer's files come from one.
				FailedMergeFiles(form, "ZK 1", "ZK 2");
				// The four backups sort as ZK 1 to ZK 4, so files 0 and 2 are ZK 1 and ZK 3, one
				// order of each recipient.
				string[] files = FailedMergeFiles(form, "ZK 3", "ZK 4");
				string[] messages = Merge(form, "mnSumujFiles", Choose(files[0], files[2]));
				Assert.Equal(new[] { "Utworzone zostało nowe zamówienie " + NewNumber(1) + ".\nUtworzone zostało nowe zamówienie " + NewNumber(2) + "." }, messages);
				Assert.Equal(positions1, Positions("dok_KatId = 3 AND dok_OdbiorcaId = 1"));
				Assert.Equal(positions3, Positions("dok_KatId = 3 AND dok_OdbiorcaId = 2"));
			}
			Db.Reload();
			Db.Parameters("", "Zbiorcze", group: false, byNip: true);
			using (TestMain form = TestMain.Open())
			{
				form.Period(9);
				form.Tick("ZK 1", "ZK 3");
				string[] messages = Merge(form, "mnSumuj", Pick("Anna Nowak (NOWAK)"));
				Assert.Equal(new[] { "Utworzone zostało nowe zamówienie " + NewNumber(4) + "." }, messages);
				// With grouping off, both originals' positions go unchanged to recipient 4, the
				// picked customer.
				Assert.Equal(positions1.Concat(positions3).OrderBy(p => p), Positions("dok_KatId = 3 AND dok_OdbiorcaId = 4"));
			}
		}

		[Fact]
		public void SumToOldestAddsTheOtherPositionsToTheOldestOrderOfTheNip()
		{
			Db.Reload();
			Db.Parameters("", "Zbiorcze", byNip: true, toOldest: true);
			// Making order 4 five days older turns it into the oldest order of the tax number, so
			// ZK 3's positions are added to it.
			Db.Execute("UPDATE dok__Dokument SET dok_DataWyst = CURRENT_DATE - 5 WHERE dok_Id = 4");
			using (TestMain form = TestMain.Open())
			{
				form.Period(9);
				form.Tick("ZK 3", "ZK 4");
				string[] messages = Merge(form, "mnSumuj");
				// The message names the existing order 4 rather than a new number.
				Assert.Equal(new[] { "Utworzone zostało nowe zamówienie " + Number(4) + "." }, messages);
				Assert.Equal(new[] { "2:1:", "3:5:", "4:1:" }, Positions("dok_Id = 4"));
				// Order 4 now matches NewOrder(3), with both originals in its remarks and a value
				// of 332.10 = 184.50 + 147.60; the count of 7 shows no document was added or
				// removed.
				Assert.Equal(Number(4) + "|FG/7;" + Number(3) + "|Jan Kowalski|6|332.10", NewOrder(3));
				Assert.Equal(7L, Db.Scalar("SELECT COUNT(*) FROM dok__Dokument"));
			}
		}

		[Fact]
		public void ReserveSavesTheNewOrderInRealisationAndTheOriginalsConfirmed()
		{
			Db.Reload();
			Db.Parameters("", "Zbiorcze", reserve: true);
			using (TestMain form = TestMain.Open())
			{
				form.Period(9);
				form.Tick("ZK 1", "ZK 2");
				Merge(form, "mnSumuj");
				// The new order ends with status 7, and the originals with status 6.
				Assert.EndsWith("|7|799.50", NewOrder(1));
				Assert.Equal(new[] { "6", "6" }, Db.Column("SELECT dok_Status FROM dok__Dokument WHERE dok_Id IN (1, 2)"));
			}
		}

		[Fact]
		public void DeleteOriginalsRemovesThemAndTheirBackupFilesAfterTheMerge()
		{
			Db.Reload();
			Db.Parameters("", "Zbiorcze", delete: true);
			using (TestMain form = TestMain.Open())
			{
				form.Period(9);
				form.Tick("ZK 1", "ZK 2");
				Merge(form, "mnSumuj");
				// The new order holds the four positions of the two originals.
				Assert.Equal(4, Positions("dok_KatId = 3 AND dok_OdbiorcaId = 1").Length);
				Assert.Equal(0L, Db.Scalar("SELECT COUNT(*) FROM dok__Dokument WHERE dok_Id IN (1, 2)"));
				// The backup files are deleted along with the originals.
				Assert.Empty(Directory.GetFiles(ControlTools.GetUserDataPath(), "*.xml"));
				// The deleted originals leave the list, and the new order comes last in date
				// order.
				Assert.Equal(new[] { "ZK 5", "ZK 3", "ZK 4", NewNumber(1).Split('/')[0] }, form.ShownValues());
			}
		}

		[Fact]
		public void FailedMergeKeepsTheBackupFilesWhichSumujFromFilesMergesLater()
		{
			Db.Reload();
			Db.Parameters("", "Zbiorcze", delete: true);
			string folder = ControlTools.GetUserDataPath();
			using (TestMain form = TestMain.Open())
			{
				form.Period(9);
				string[] files = FailedMergeFiles(form, "ZK 1", "ZK 2");
				Assert.Equal(2L, Db.Scalar("SELECT COUNT(*) FROM dok__Dokument WHERE dok_Id IN (1, 2)"));
				// Backups are named after the full number with slashes replaced by underscores.
				Assert.Equal(new[] { Number(1), Number(2) }.Select(n => n.Replace('/', '_') + ".xml"), files);
				// inny.xml is well-formed but lacks the expected data, and urwany.xml is cut off;
				// both must be refused.
				File.WriteAllText(Path.Combine(folder, "inny.xml"), "<zamowienie><pozycja/></zamowienie>");
				File.WriteAllText(Path.Combine(folder, "urwany.xml"), "<zamowienie><pozycja>");
				// A backup without one of the columns read.
				System.Data.DataSet backup = new System.Data.DataSet();
				// The schema is read along with the data, so the column can be removed and the
				// file written back with its schema.
				backup.ReadXml(Path.Combine(folder, files[1]), System.Data.XmlReadMode.ReadSchema);
				backup.Tables["dokument"].Columns.Remove("w_Rabat");
				backup.WriteXml(Path.Combine(folder, "bez_rabatu.xml"), System.Data.XmlWriteMode.WriteSchema);
				// A single chosen file is refused before any merge runs.
				Assert.Equal(new[] { "Wybrano do sumowania tylko jeden plik z dokumentem." }, Merge(form, "mnSumujFiles", Choose(files[0])));
				// Each bad file gets its own message in the order chosen, and the two valid
				// backups are still merged.
				string[] messages = Merge(form, "mnSumujFiles", Choose(files[0], "inny.xml", "urwany.xml", files[1], "bez_rabatu.xml"));
				Assert.Equal(4, messages.Length);
				Assert.Matches("^Niepoprawny format pliku .*/inny.xml$", messages[0]);
				Assert.Matches("^Niepoprawny format pliku .*/urwany.xml$", messages[1]);
				Assert.Matches("^Niepoprawny format pliku .*/bez_rabatu.xml$", messages[2]);
				Assert.Equal("Utworzone zostało nowe zamówienie " + NewNumber(1) + ".", messages[3]);
				// The positions equal those of the ticked merge in the first test, so the backups
				// carry every position.
				Assert.Equal(new[] { "0:1:Transport\nDowóz do klienta\n49.41.19", "1:10:", "1:5:", "2:2:czarny" }, Positions("dok_KatId = 3 AND dok_OdbiorcaId = 1"));
				// Only the merged backups are deleted; the refused files stay.
				Assert.Equal(new[] { "bez_rabatu.xml", "inny.xml", "urwany.xml" }, Directory.GetFiles(folder, "*.xml").Select(Path.GetFileName).OrderBy(n => n));
			}
		}

		[Fact]
		public void RealisationIssuesTheDocumentOnlyWithEnoughStockInTheHostsWarehouse()
		{
			Db.Reload();
			Db.Parameters("", "Zbiorcze", createDoc: true);
			using (TestMain form = TestMain.Open())
			{
				form.Period(9);
				form.Tick("ZK 1", "ZK 2");
				// The realisation dialog is confirmed with its defaults.
				string[] messages = Merge(form, "mnSumuj", f => TestMain.Press(f, "cmdOK"));
				Assert.Equal(new[] { "Utworzone zostało nowe zamówienie " + NewNumber(1) + ". - Zrealizowane dokumentem " + Invoice() + "." }, messages);
				// The issued document has the same positions as the collective order.
				Assert.Equal(Positions("dok_KatId = 3"), Positions("dok_Typ = 2 AND dok_Id > 7"));

				// Segregator: 2 in the host's warehouse (100 in the other); the second order's dialog is cancelled.
				form.Tick("ZK 3", "ZK 4");
				// The first dialog switches to rbPA before OK and gets a low-stock note. The
				// second dialog is cancelled, so that order gets no document.
				messages = Merge(form, "mnSumuj", f =>
				{
					TestMain.Control<RadioButton>(f, "rbPA").Checked = true;
					TestMain.Press(f, "cmdOK");
				}, f => TestMain.Press(f, "cmdCancel"));
				Assert.Equal(new[] { "Utworzone zostało nowe zamówienie " + NewNumber(2) + ". - Zbyt mała ilość towaru w magazynie do zrealizowania zamówienia.\n" +
				                     "Utworzone zostało nowe zamówienie " + NewNumber(3) + "." }, messages);
				// Besides orders, only the demo invoice and the one document issued above exist.
				Assert.Equal(2L, Db.Scalar("SELECT COUNT(*) FROM dok__Dokument WHERE dok_Typ <> 16"));
			}

			// With reservation the new order is in realisation and its stock is not checked.
			Db.Reload();
			// byNip puts ZK 3 and ZK 4 into recipient 2's order, whose stock is not checked here.
			Db.Parameters("", "Zbiorcze", createDoc: true, reserve: true, byNip: true);
			using (TestMain form = TestMain.Open())
			{
				form.Period(9);
				form.Tick("ZK 3", "ZK 4");
				string[] messages = Merge(form, "mnSumuj", f => TestMain.Press(f, "cmdOK"));
				Assert.Equal(new[] { "Utworzone zostało nowe zamówienie " + NewNumber(2) + ". - Zrealizowane dokumentem " + Invoice() + "." }, messages);
			}
		}

		[Fact]
		public void SumujWarnsAndWritesNothingWithoutCollectiveCategoryOrTwoTickedOrders()
		{
			Db.Reload();
			using (TestMain form = TestMain.Open())
			{
				form.Period(9);
				form.Tick("ZK 1", "ZK 2");
				// The collective category is checked first, so the warning comes even though two
				// orders are ticked.
				Assert.Equal(new[] { "Nie określono w parametrach kategorii zamówienia zbiorowego." }, Merge(form, "mnSumuj"));
			}
			// From here a collective category is set, so the remaining warnings concern the ticks.
			Db.Parameters("", "Zbiorcze");
			using (TestMain form = TestMain.Open())
			{
				form.Period(9);
				Assert.Equal(new[] { "Nie wybrano żadnego dokumentu." }, Merge(form, "mnSumuj"));
				form.Tick("ZK 1");
				Assert.Equal(new[] { "Wybrano do sumowania tylko jeden dokument." }, Merge(form, "mnSumuj"));
			}
			// No warning path writes a document: the count stays at the seven demo documents.
			Assert.Equal(7L, Db.Scalar("SELECT COUNT(*) FROM dok__Dokument"));
		}
	}
}
