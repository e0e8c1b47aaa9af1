/*
 * Drives the order list's filter dialog and checks which orders stay shown. Key presses are sent
 * straight to the dialog's text boxes to probe which characters they refuse. Criteria are then
 * typed in and confirmed. The test checks that reopening the dialog shows the kept criteria, that
 * Cancel brings back all five orders with empty criteria, and that the toolbar remove-filter
 * button does the same.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace SumatorZK.Tests
{
	public class FilterTests
	{
		/// <summary>
		/// Calls the protected OnKeyPress through reflection so the box's KeyPress handlers run as
		/// they would for typed input; a true result means a handler set Handled, which refuses the
		/// character.
		/// </summary>
		static bool Refused(TextBox box, char key)
		{
			KeyPressEventArgs e = new KeyPressEventArgs(key);
			typeof(Control).GetMethod("OnKeyPress", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(box, new object[] { e });
			return e.Handled;
		}

		[Fact]
		public void FilterNarrowsTheListKeepsItsCriteriaAndCancelOrUsunFiltrShowsAll()
		{
			Db.Reload();
			// Gives order 4 the plug-in's tag, so it is the one order shown as merged and ticked
			// before the filter.
			Db.Execute("UPDATE dok__Dokument SET dok_DstNrPelny = 'SumatorZK' WHERE dok_Id = 4");
			using (TestMain form = TestMain.Open())
			{
				form.Period(9);
				// Ticking ZK 4 beforehand lets the check on w_IsSelect below prove that applying a
				// filter clears ticks.
				form.Tick("ZK 4");
				TestMain.Answering(() => form.ClickItem("mnFilter"), f =>
				{
					TextBox customer = TestMain.Control<TextBox>(f, "txtKontrahent");
					Assert.True(Refused(customer, '\''));
					Assert.False(Refused(customer, 'J'));
					Assert.True(Refused(TestMain.Control<TextBox>(f, "txtNumerOd"), 'a'));
					Assert.False(Refused(TestMain.Control<TextBox>(f, "txtNumerOd"), '5'));
					customer.Text = "Jask";
					// ZK 3 also matches the customer text, but its value is 147.60, so the bound
					// above 150 leaves only ZK 4.
					TestMain.Control<ComboBox>(f, "cmbWartosc").Text = ">";
					TestMain.Control<TextBox>(f, "txtWartosc").Text = "150";
					TestMain.Press(f, "cmdOK");
				});
				Assert.Equal(new[] { "ZK 4" }, form.ShownValues());
				Assert.Equal(new[] { "0" }, form.ShownValues("w_IsSelect"));

				TestMain.Answering(() => form.ClickItem("tbFilter"), f =>
				{
					Assert.Equal("Jask", TestMain.Control<TextBox>(f, "txtKontrahent").Text);
					TestMain.Control<TextBox>(f, "txtKontrahent").Text = string.Empty;
					TestMain.Control<TextBox>(f, "txtWartosc").Text = string.Empty;
					// The date bound is given both a value and Checked; with the number bound of 3
					// and not-merged, ZK 4 drops out and ZK 2 and ZK 3 remain.
					TestMain.Control<DateTimePicker>(f, "dtpDataOd").Value = DateTime.Today.AddDays(-1);
					TestMain.Control<DateTimePicker>(f, "dtpDataOd").Checked = true;
					TestMain.Control<TextBox>(f, "txtNumerDo").Text = "3";
					TestMain.Control<ComboBox>(f, "cmbZsumowane").Text = "nie";
					TestMain.Press(f, "cmdOK");
				});
				Assert.Equal(new[] { "ZK 2", "ZK 3" }, form.ShownValues());

				// Cancel does not restore the earlier criteria: all five orders come back, and the
				// next opening shows empty fields.
				TestMain.Answering(() => form.ClickItem("mnFilter"), f => TestMain.Press(f, "cmdCancel"));
				Assert.Equal(5, form.Grid.Count);
				Assert.True(form.Field<ToolStripMenuItem>("mnDeleteFilter").Checked);

				TestMain.Answering(() => form.ClickItem("mnFilter"), f =>
				{
					Assert.Equal(string.Empty, TestMain.Control<TextBox>(f, "txtNumerDo").Text);
					TestMain.Control<ComboBox>(f, "cmbZsumowane").Text = "tak";
					TestMain.Press(f, "cmdOK");
				});
				Assert.Equal(new[] { "ZK 4" }, form.ShownValues());
				// The toolbar button removes the filter the same way the menu entry does.
				form.ClickItem("tbDeleteFilter");
				Assert.Equal(5, form.Grid.Count);
			}
		}
	}
}
