/*
 * Checks the main form's order grid. It covers the column headers, the default date order, value
 * and date formatting, and the merged mark drawn in the last column. It also covers sorting from
 * the menu and from header clicks, ticking rows by mouse, key and menu, and the window layout
 * saved to the current user's registry on close and read back on the next opening. Mouse and key
 * input is simulated by calling the grid's protected handlers through reflection. The mark is
 * found by scanning a rendered bitmap for clearly green pixels.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace SumatorZK.Tests
{
	public class GridTests
	{
		/// <summary>
		/// Simulates a click at the middle of a cell by calling the protected mouse handlers in the
		/// order a real click raises them; DoEvents then lets queued work such as repaints and menu
		/// updates run.
		/// </summary>
		static void Mouse(TestMain form, MouseButtons button, int row, int column)
		{
			// Row -1 is the column's header, just above the first row.
			Rectangle cell = form.Grid.GetCellBounds(Math.Max(row, 0), column);
			// For the header the point is 4 pixels above the first row's top edge, inside the
			// header band.
			MouseEventArgs e = new MouseEventArgs(button, 1, cell.X + cell.Width / 2, (row < 0) ? cell.Y - 4 : cell.Y + cell.Height / 2, 0);
			foreach (string handler in new[] { "OnMouseDown", "OnMouseUp", "OnMouseClick" })
			{
				typeof(DataGrid).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form.Grid, new object[] { e });
			}
			Application.DoEvents();
		}

		/// <summary>
		/// Collects the texts of checked sort entries: the column entries of the sort menu followed
		/// by the ascending and descending entries, so a consistent state yields one of each.
		/// </summary>
		static string[] Checked(TestMain form)
		{
			return form.Field<ToolStripMenuItem>("mnUporzadkuj").DropDownItems.Cast<ToolStripMenuItem>().Concat(new[] { form.Field<ToolStripMenuItem>("mnRosnaco"), form.Field<ToolStripMenuItem>("mnMalejaco") })
				.Where(m => m.Checked).Select(m => m.Text).ToArray();
		}

		[Fact]
		public void ListShowsItsColumnsSortedByDateWithFormattedValuesAndTheMergedMark()
		{
			Db.Reload();
			// A value of 1234.5 makes the thousands separator show, and the tag marks order 1 as
			// merged.
			Db.Execute("UPDATE dok__Dokument SET dok_DstNrPelny = 'SumatorZK', dok_WartBrutto = 1234.5 WHERE dok_Id = 1");
			using (TestMain form = TestMain.Open())
			{
				form.Period(9);
				GridColumnStylesCollection columns = form.Grid.TableStyles[0].GridColumnStyles;
				// The first column, with an empty header, is the tick column that the mouse tests
				// click.
				Assert.Equal(new[] { "", "Data", "Numer", "Numer oryginału", "Kontrahent", "NIP", "Wartość", "Uwagi", "Zsumowane" }, columns.Cast<DataGridColumnStyle>().Select(c => c.HeaderText));
				Assert.Equal(new[] { "ZK 5", "ZK 1", "ZK 2" }, form.ShownValues().Take(3));
				// FormatValue is not public, so it is called through reflection on the value style
				// (index 6) and the date style (index 1).
				MethodInfo format = typeof(Sirius.TextColumn).GetMethod("FormatValue", BindingFlags.Instance | BindingFlags.NonPublic);
				// The expected text is built with the current culture, so the check holds whatever
				// separators that culture uses.
				Assert.Equal(1234.5m.ToString("#,##0.00"), format.Invoke(columns[6], new object[] { 1234.5m }));
				Assert.Equal("01-02-2026", format.Invoke(columns[1], new object[] { new DateTime(2026, 2, 1) }));

				// The mark (OK.ico) is drawn for the merged order only.
				form.Width = 950;
				// The form has been widened so the Zsumowane column, style index 8, is laid out
				// within the grid before it is rendered.
				Application.DoEvents();
				using (Bitmap bitmap = new Bitmap(form.Grid.Width, form.Grid.Height))
				{
					form.Grid.DrawToBitmap(bitmap, new Rectangle(Point.Empty, bitmap.Size));
					Func<int, bool> marked = row =>
					{
						// Clipping to the bitmap keeps GetPixel in range when a cell reaches past
						// the visible part of the grid.
						Rectangle cell = Rectangle.Intersect(form.Grid.GetCellBounds(row, 8), new Rectangle(Point.Empty, bitmap.Size));
						// A pixel counts as the mark when its green exceeds its red by more than
						// 50; grey, white (255,255,255) and black have equal channels and never
						// qualify.
						return Enumerable.Range(cell.Left, cell.Width).Any(x => Enumerable.Range(cell.Top, cell.Height).Any(y => bitmap.GetPixel(x, y).G > bitmap.GetPixel(x, y).R + 50));
					};
					// Row 1 is ZK 1, the order tagged above, because date order puts ZK 5 first.
					Assert.Equal(new[] { false, true, false, false, false }, Enumerable.Range(0, 5).Select(marked));
				}
			}
		}

		[Fact]
		public void SortMenuSortsByTheChosenColumnAndKeepsOneColumnEntryChecked()
		{
			Db.Reload();
			using (TestMain form = TestMain.Open())
			{
				form.Period(9);
				// Opening sorts ascending by date, the first entry of the sort menu.
				Assert.Equal(new[] { "&1 Data", "&Rosnąco" }, Checked(form));
				form.ClickItem("mnKontrahent");
				Assert.Equal(new[] { "Anna Nowak", "Hurtownia Zefir Sp. z o.o.", "Jaskółka Filia Gdańsk", "Sklep Jaskółka", "Zefir s.c." }, form.ShownValues("adrh_Nazwa"));
				Assert.Equal(new[] { "&4 Kontrahent", "&Rosnąco" }, Checked(form));
				form.ClickItem("mnMalejaco");
				Assert.Equal("Zefir s.c.", form.ShownValues("adrh_Nazwa")[0]);
				Assert.Equal(new[] { "&4 Kontrahent", "&Malejąco" }, Checked(form));
				form.ClickItem("mnWartosc");
				// Values are reparsed and printed with two decimals so the check does not depend
				// on how the stored decimals print; the descending direction chosen before carries
				// over to the new column.
				Assert.Equal(new[] { "615,00", "184,50", "184,50", "147,60", "49,20" }, form.ShownValues("dok_WartBrutto").Select(v => decimal.Parse(v).ToString("0.00")));
				Assert.Equal(new[] { "&6 Wartość", "&Malejąco" }, Checked(form));
				// A click on a new column's header (index 5) sorts it ascending, with the empty
				// tax number first; a second click on the same header switches to descending, and
				// the menu checks follow both times.
				Mouse(form, MouseButtons.Left, -1, 5);
				Assert.Equal(new[] { "&5 NIP", "&Rosnąco" }, Checked(form));
				Assert.Equal(new[] { "", "526-000-12-46", "526-000-12-46", "777-000-23-45", "777-000-23-45" }, form.ShownValues("adrh_NIP"));
				Mouse(form, MouseButtons.Left, -1, 5);
				Assert.Equal(new[] { "&5 NIP", "&Malejąco" }, Checked(form));
				Assert.Equal("777-000-23-45", form.ShownValues("adrh_NIP")[0]);
			}
		}

		[Fact]
		public void TickingTogglesRowsAndSelectsAllVisibleOrAllOfOneCustomer()
		{
			Db.Reload();
			using (TestMain form = TestMain.Open())
			{
				form.Period(9);
				// Only a click in the tick column toggles a row; the click in column 2 on row 2
				// leaves it unticked.
				Mouse(form, MouseButtons.Left, 1, 0);
				Mouse(form, MouseButtons.Left, 2, 2);
				Assert.Equal(new[] { "0", "1", "0", "0", "0" }, form.ShownValues("w_IsSelect"));
				form.Grid.CurrentRowIndex = 3;
				// Space on the current row toggles its tick, raised here through the protected
				// OnKeyDown.
				typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form.Grid, new object[] { new KeyEventArgs(Keys.Space) });
				Assert.Equal(new[] { "0", "1", "0", "1", "0" }, form.ShownValues("w_IsSelect"));

				TestMain.Answering(() => form.ClickItem("mnFilter"), f =>
				{
					TestMain.Control<TextBox>(f, "txtKontrahent").Text = "Jaskółka";
					TestMain.Press(f, "cmdOK");
				});
				// Select-all ticks only the rows the filter shows; removing the filter then shows
				// every row unticked, including rows 1 and 3 ticked earlier.
				form.ClickItem("mnZaznaczWszystkie");
				Assert.Equal(new[] { "1", "1" }, form.ShownValues("w_IsSelect"));
				form.ClickItem("mnDeleteFilter");
				Assert.Equal(new[] { "0", "0", "0", "0", "0" }, form.ShownValues("w_IsSelect"));
				form.ClickItem("mnZaznaczWszystkie");
				form.ClickItem("mnOdznaczWszystkie");
				Assert.Equal(new[] { "0", "0", "0", "0", "0" }, form.ShownValues("w_IsSelect"));

				form.Grid.CurrentRowIndex = 2;
				// Row 2 is ZK 2. ZK 1 and ZK 2 show different customer names yet both get ticked,
				// because they share a recipient; the merge test puts both into recipient 1's new
				// order.
				form.ClickItem("mnZaznaczDlaKontrahenta");
				Assert.Equal(new[] { "0", "1", "1", "0", "0" }, form.ShownValues("w_IsSelect"));
				// A right click moves the current row to row 3 before the context menu acts; its
				// first item then leaves only that row ticked, clearing rows 1 and 2.
				Mouse(form, MouseButtons.Right, 3, 3);
				Assert.Equal(3, form.Grid.CurrentRowIndex);
				form.Field<ContextMenuStrip>("myContextMenu").Items[0].PerformClick();
				Assert.Equal(new[] { "0", "0", "0", "1", "0" }, form.ShownValues("w_IsSelect"));
			}
		}

		[Fact]
		public void ClosingClosesTheConnectionAndSavesTheLayoutThatTheNextOpeningReads()
		{
			Db.Reload();
			// Removing the saved settings first means the values read back below can only come
			// from this closing.
			Registry.CurrentUser.DeleteSubKeyTree(@"SOFTWARE\FENVEREN\SumatorZK", false);
			using (TestMain form = TestMain.Open())
			{
				form.Bounds = new Rectangle(40, 50, 900, 420);
				form.Grid.TableStyles[0].GridColumnStyles[4].Width = 222;
				form.Grid.RowHeight = 30;
				// Closing through the menu hides the form; the connection's State is read through
				// reflection from whatever object the field holds.
				form.ClickItem("mnZakoncz");
				Assert.False(form.Visible);
				object connection = form.Field<object>("_connection");
				Assert.Equal(System.Data.ConnectionState.Closed, connection.GetType().GetProperty("State").GetValue(connection));
			}
			RegistryKey key = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\FENVEREN\SumatorZK\ListaDokumentow");
			// State 0 matches FormWindowState.Normal; the width set on column style 4 is stored
			// under Column3, so the stored names do not follow the style indexes.
			Assert.Equal(new object[] { 0, 40, 50, 900, 420, 222, 70, 30 }, new[] { "State", "X", "Y", "Width", "Height", "Column3", "Column1", "RowHeight" }.Select(n => key.GetValue(n)));
			using (TestMain form = TestMain.Open())
			{
				Assert.Equal(222, form.Grid.TableStyles[0].GridColumnStyles[4].Width);
				Assert.Equal(30, form.Grid.RowHeight);
			}
		}
	}
}
