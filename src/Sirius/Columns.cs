using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace Sirius
{
	/// <summary>
	/// Draws the value of column ListNumber of the row's table, put through the composite
	/// StringFormat (such as "{0:#,##0.00}") and aligned by StringAlignment.
	/// </summary>
	public class TextColumn : DataGridTextBoxColumn
	{
		readonly Font m_Font;

		public TextColumn(GridView grid, Font font)
		{
			m_Font = font;
			StringFormat = "{0}";
			StringAlignment = StringAlignment.Near;
		}

		/// <summary>Index of the column in the view's table.</summary>
		public int ListNumber { get; set; }
		public string StringFormat { get; set; }
		public StringAlignment StringAlignment { get; set; }

		protected virtual string FormatValue(object value)
		{
			return string.Format(StringFormat, value);
		}

		protected virtual void PaintValue(Graphics g, Rectangle bounds, object value, Brush foreBrush)
		{
			using (StringFormat format = new StringFormat(StringFormatFlags.NoWrap))
			{
				format.Alignment = StringAlignment;
				format.LineAlignment = StringAlignment.Center;
				format.Trimming = StringTrimming.EllipsisCharacter;
				g.DrawString(FormatValue(value), m_Font, foreBrush, bounds, format);
			}
		}

		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, Brush backBrush, Brush foreBrush, bool alignToRight)
		{
			g.FillRectangle(backBrush, bounds);
			// The grid may still paint a row the view has just lost.
			if (rowNum < source.Count)
			{
				PaintValue(g, bounds, ((DataRowView) source.List[rowNum]).Row[ListNumber], foreBrush);
			}
		}
	}

	/// <summary>Draws a date in the date format StringFormat (such as "dd-MM-yyyy").</summary>
	public class DateColumn : TextColumn
	{
		public DateColumn(GridView grid, Font font) : base(grid, font)
		{
		}

		protected override string FormatValue(object value)
		{
			return (value is DateTime) ? ((DateTime) value).ToString(StringFormat) : string.Empty;
		}
	}

	/// <summary>Draws the image of the list whose index is the cell's value, aligned by ImageAlignment.</summary>
	public class ImageColumn : TextColumn
	{
		readonly ImageList m_ImageList;

		public ImageColumn(GridView grid, ImageList imageList) : base(grid, grid.Font)
		{
			m_ImageList = imageList;
		}

		public StringAlignment ImageAlignment { get; set; }

		protected override void PaintValue(Graphics g, Rectangle bounds, object value, Brush foreBrush)
		{
			int index;
			if (!int.TryParse(value.ToString(), out index) || index < 0 || index >= m_ImageList.Images.Count)
			{
				return;
			}
			Size size = m_ImageList.ImageSize;
			int x = bounds.X + ((ImageAlignment == StringAlignment.Near) ? 0 : (bounds.Width - size.Width) / ((ImageAlignment == StringAlignment.Center) ? 2 : 1));
			m_ImageList.Draw(g, x, bounds.Y + (bounds.Height - size.Height) / 2, index);
		}
	}
}
