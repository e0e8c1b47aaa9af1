using System;
using System.Data;
using System.Windows.Forms;

namespace Sirius
{
	/// <summary>
	/// DataGrid over one DataView. Sorting goes through code: SortedColumn (1-based, counting the
	/// columns that have a header) and SortAscent, applied by MakeSort; a header click sets them.
	/// </summary>
	public class GridView : DataGrid
	{
		/// <summary>The view shown; set by DataSource.</summary>
		public DataView dataView;

		/// <summary>Raised by MakeSort after the view is sorted.</summary>
		public event EventHandler SortChanged;

		public GridView()
		{
			SortedColumn = 1;
			SortAscent = true;
			RowLines = 1;
		}

		public int SortedColumn { get; set; }
		public bool SortAscent { get; set; }
		/// <summary>Registry key (under HKEY_CURRENT_USER) of the grid's layout.</summary>
		public string RegisterPrefsPath { get; set; }
		/// <summary>Text lines a row shows.</summary>
		public int RowLines { get; set; }

		public int RowHeight
		{
			get { return PreferredRowHeight; }
			set { PreferredRowHeight = value; }
		}

		/// <summary>Rows in the view.</summary>
		public int Count
		{
			get { return (dataView == null) ? 0 : dataView.Count; }
		}

		/// <summary>Setting a DataView binds it and makes it dataView.</summary>
		public new object DataSource
		{
			get { return base.DataSource; }
			set
			{
				dataView = value as DataView;
				base.DataSource = value;
			}
		}

		/// <summary>Sorts the view by the SortedColumn-th column with a header, and raises SortChanged.</summary>
		public void MakeSort()
		{
			int n = 0;
			foreach (DataGridColumnStyle column in TableStyles[0].GridColumnStyles)
			{
				if (column.HeaderText.Length > 0 && ++n == SortedColumn)
				{
					dataView.Sort = column.MappingName + (SortAscent ? " ASC" : " DESC");
				}
			}
			if (SortChanged != null)
			{
				SortChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>A left click on a column's header sorts by it; a second click turns the direction round.</summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			DataGrid.HitTestInfo hit = HitTest(e.X, e.Y);
			if (e.Button == MouseButtons.Left && hit.Type == DataGrid.HitTestType.ColumnHeader && TableStyles[0].GridColumnStyles[hit.Column].HeaderText.Length > 0)
			{
				int n = 0;
				for (int i = 0; i <= hit.Column; i++)
				{
					if (TableStyles[0].GridColumnStyles[i].HeaderText.Length > 0)
					{
						n++;
					}
				}
				SortAscent = (n != SortedColumn) || !SortAscent;
				SortedColumn = n;
				MakeSort();
			}
			base.OnMouseDown(e);
		}

		/// <summary>Makes the row holding that value in that column current, if there is one.</summary>
		public void SafeSelect(string column, string value)
		{
			for (int i = 0; i < Count; i++)
			{
				if (dataView[i][column].ToString() == value)
				{
					CurrentRowIndex = i;
					return;
				}
			}
		}
	}
}
