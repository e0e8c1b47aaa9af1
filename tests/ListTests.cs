/*
 * Checks what the order list loads and how the period controls it. It covers the orders of the
 * chosen period with their merged mark, and the date range each period choice sets and shows in
 * the label. It also covers custom periods taken from a dialog, the parameters dialog storing its
 * row and limiting the list by source category, and a refresh that reloads the data while keeping
 * the current order. The period combo is driven by index, and the label is compared with a range
 * text built here in the same format.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace SumatorZK.Tests
{
	public class ListTests
	{
		/// <summary>
		/// The label is empty when no period bounds the list (index 9).
		/// </summary>
		static string Label(TestMain form)
		{
			return form.Field<ToolStripLabel>("lOkres").Text;
		}

		/// <summary>
		/// Builds the label text as 'od' and 'do' with day-month-year dates joined by dashes.
		/// </summary>
		static string Range(DateTime from, DateTime to)
		{
			return "od " + from.ToString("dd-MM-yyyy") + " do " + to.ToString("dd-MM-yyyy");
		}

		[Fact]
		public void ListShowsTheCustomerOrdersOfThePeriodWithTheMergedMark()
		{
			Db.Reload();
			// The tag is followed by a document number here, and w_Status still shows 1 for order
			// 4.
			Db.Execute("UPDATE dok__Dokument SET dok_DstNrPelny = 'SumatorZK FS 9' WHERE dok_Id = 4");
			using (TestMain form = TestMain.Open())
			{
				// The form opens on today (index 0), which holds ZK 3 and ZK 4.
				Assert.Equal(new[] { "ZK 3", "ZK 4" }, form.ShownValues());
				Assert.Equal(Range(DateTime.Today, DateTime.Today), Label(form));
				form.Period(9);
				// Neither ZK 6 (status 8) nor the invoice.
				Assert.Equal(new[] { "ZK 5", "ZK 1", "ZK 2", "ZK 3", "ZK 4" }, form.ShownValues());
				Assert.Equal(new[] { "0", "0", "0", "0", "1" }, form.ShownValues("w_Status"));
				Assert.Equal(new[] { "Anna Nowak", "Zefir s.c.", "Hurtownia Zefir Sp. z o.o.", "Sklep Jaskółka", "Jaskółka Filia Gdańsk" }, form.ShownValues("adrh_Nazwa"));
				Assert.Equal(string.Empty, Label(form));
			}
		}

		[Fact]
		public void PeriodChoiceSetsTheDatesAndCustomPeriodsComeFromFrmOkres()
		{
			Db.Reload();
			DateTime today = DateTime.Today;
			using (TestMain form = TestMain.Open())
			{
				form.Period(1);
				// C# keeps the sign of a negative remainder, so for a Wednesday -(3 + 6) % 7 is -2
				// and for a Sunday -(0 + 6) % 7 is -6, each landing on that week's Monday.
				DateTime monday = today.AddDays(-((int) today.DayOfWeek + 6) % 7);
				Assert.Equal(DayOfWeek.Monday, monday.DayOfWeek);
				Assert.Equal(Range(monday, monday.AddDays(6)), Label(form));
				form.Period(2);
				Assert.Equal(Range(new DateTime(today.Year, today.Month, 1), new DateTime(today.Year, today.Month, 1).AddMonths(1).AddDays(-1)), Label(form));
				form.Period(3);
				// The quarter's first month comes from integer division: for May, (5 - 1) / 3 * 3
				// + 1 is 4, so April.
				DateTime quarter = new DateTime(today.Year, (today.Month - 1) / 3 * 3 + 1, 1);
				Assert.Equal(Range(quarter, quarter.AddMonths(3).AddDays(-1)), Label(form));
				form.Period(4);
				Assert.Equal(Range(new DateTime(today.Year, 1, 1), new DateTime(today.Year, 12, 31)), Label(form));
				form.Period(5);
				// The last-7 and last-30 choices end today and start that many days earlier.
				Assert.Equal(Range(today.AddDays(-7), today), Label(form));
				form.Period(6);
				Assert.Equal(Range(today.AddDays(-30), today), Label(form));
				// ZK 5 falls outside the last thirty days.
				Assert.Equal(new[] { "ZK 1", "ZK 2", "ZK 3", "ZK 4" }, form.ShownValues());

				// Index 8 opens a from-to dialog, and the chosen range is applied and the list
				// reloaded.
				TestMain.Answering(() => form.Period(8), f =>
				{
					TestMain.Control<DateTimePicker>(f, "dtpDateFrom").Value = today.AddDays(-2);
					TestMain.Control<DateTimePicker>(f, "dtpDateTo").Value = today.AddDays(-1);
					TestMain.Press(f, "cmdOK");
				});
				Assert.Equal(Range(today.AddDays(-2), today.AddDays(-1)), Label(form));
				Assert.Equal(new[] { "ZK 2" }, form.ShownValues());

				// Cancel goes back to the previous choice and does not reload.
				Db.Execute("UPDATE dok__Dokument SET dok_DataWyst = CURRENT_DATE - 2 WHERE dok_Id = 3");
				// Order 3 was just moved into the current range, so ZK 3 would appear after a
				// reload; after Cancel the combo is back on index 8.
				TestMain.Answering(() => form.Period(7), f => TestMain.Press(f, "cmdCancel"));
				Assert.Equal(8, form.Field<ToolStripComboBox>("tcmbOkres").SelectedIndex);
				Assert.Equal(new[] { "ZK 2" }, form.ShownValues());

				TestMain.Answering(() => form.Period(7), f =>
				{
					// Index 7 asks for a month; the period runs from that month's first day to the
					// day before the next month's first.
					TestMain.Control<DateTimePicker>(f, "dtpMiesiac").Value = today.AddMonths(-1);
					TestMain.Press(f, "cmdOK");
				});
				DateTime month = new DateTime(today.Year, today.Month, 1).AddMonths(-1);
				Assert.Equal(Range(month, month.AddMonths(1).AddDays(-1)), Label(form));
			}
		}

		[Fact]
		public void ParametersAreInsertedThenUpdatedAndTheSourceCategoryLimitsTheList()
		{
			Db.Reload();
			using (TestMain form = TestMain.Open())
			{
				form.Period(9);
				// Cancelling the dialog inserts no parameters row.
				TestMain.Answering(() => form.ClickItem("mnParametry"), f => TestMain.Press(f, "cmdCancel"));
				Assert.Equal(0L, Db.Scalar("SELECT COUNT(*) FROM adr__Ewid WHERE adr_Symbol = 'SumatorZK'"));

				TestMain.Answering(() => form.ClickItem("mnParametry"), f =>
				{
					ComboBox source = TestMain.Control<ComboBox>(f, "cmbKatZrodlowa");
					// The source list starts with the all-categories entry, followed by the
					// category names.
					Assert.Equal("< wszystkie >|Sklep internetowy|Telefoniczne|Zbiorcze", string.Join("|", source.Items.Cast<object>()));
					// Index 2 is the telephone category and index 3 the collective one; checkNIP
					// sets the byNip flag, which the stored row shows as its last value.
					source.SelectedIndex = 2;
					TestMain.Control<ComboBox>(f, "cmbKatZbiorcza").SelectedIndex = 3;
					TestMain.Control<CheckBox>(f, "checkNIP").Checked = true;
					TestMain.Press(f, "cmdOK");
				});
				// With a source category set, only its orders stay listed: ZK 5 and ZK 3.
				Assert.Equal(new[] { "ZK 5", "ZK 3" }, form.ShownValues());
				Assert.Equal(new[] { "-1 Telefoniczne Zbiorcze  1" }, Db.Column("SELECT adr_Id || ' ' || adr_Nazwa || ' ' || adr_NazwaPelna || ' ' || adr_Telefon || adr_Poczta" +
				                                                                   " || adr_Gmina || adr_Faks || adr_NrDomu || adr_Skrytka || ' ' || adr_Powiat FROM adr__Ewid WHERE adr_Symbol = 'SumatorZK'"));

				TestMain.Answering(() => form.ClickItem("mnParametry"), f =>
				{
					Assert.Equal("Telefoniczne", TestMain.Control<ComboBox>(f, "cmbKatZrodlowa").Text);
					Assert.True(TestMain.Control<CheckBox>(f, "checkNIP").Checked);
					// Index 0 removes the source limit; the second OK updates the existing row
					// with id -1 rather than adding one, as the single row read back shows.
					TestMain.Control<ComboBox>(f, "cmbKatZrodlowa").SelectedIndex = 0;
					TestMain.Press(f, "cmdOK");
				});
				Assert.Equal(5, form.Grid.Count);
				Assert.Equal(new[] { "-1 < wszystkie >" }, Db.Column("SELECT adr_Id || ' ' || adr_Nazwa FROM adr__Ewid WHERE adr_Symbol = 'SumatorZK'"));
			}
		}

		[Fact]
		public void RefreshReloadsTheListAndKeepsTheCurrentOrder()
		{
			Db.Reload();
			using (TestMain form = TestMain.Open())
			{
				form.Period(9);
				// Row 3 is ZK 3 in date order.
				form.Grid.CurrentRowIndex = 3;
				Assert.Equal("ZK 3", form.ShownValues()[form.Grid.CurrentRowIndex]);
				// Changing order 6's status makes it listable, so only a reload from the database
				// can show it.
				Db.Execute("UPDATE dok__Dokument SET dok_Status = 6 WHERE dok_Id = 6");
				form.ClickItem("mnOdswiez");
				Assert.Equal(new[] { "ZK 5", "ZK 1", "ZK 6", "ZK 2", "ZK 3", "ZK 4" }, form.ShownValues());
				// The current row follows ZK 3 to its new index 4 instead of staying at index 3.
				Assert.Equal("ZK 3", form.ShownValues()[form.Grid.CurrentRowIndex]);
			}
		}
	}
}
