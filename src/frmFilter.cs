/*
 * Lays out a fixed dialog of filter fields that start empty, unchecked or at their first item. The
 * fields are internal so the opener can read them after OK or Cancel closes the dialog through
 * DialogResult.
 */
using System;
using System.Windows.Forms;

namespace SumatorZK
{
	/// <summary>
	/// Kryteria filtrowania listy zamówień; frmMain buduje z pól filtr widoku (Filtruj).
	/// </summary>
	public class frmFilter : System.Windows.Forms.Form
	{
		internal System.Windows.Forms.DateTimePicker dtpDataOd;
		internal System.Windows.Forms.DateTimePicker dtpDataDo;
		internal System.Windows.Forms.TextBox txtNumerOd;
		internal System.Windows.Forms.TextBox txtNumerDo;
		internal System.Windows.Forms.TextBox txtNumerOryg;
		internal System.Windows.Forms.TextBox txtKontrahent;
		internal System.Windows.Forms.TextBox txtNIP;
		internal System.Windows.Forms.ComboBox cmbWartosc;
		internal System.Windows.Forms.TextBox txtWartosc;
		internal System.Windows.Forms.TextBox txtUwagi;
		internal System.Windows.Forms.ComboBox cmbZsumowane;
		private System.Windows.Forms.Button cmdOK;
		private System.Windows.Forms.Button cmdCancel;

		public frmFilter()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Pole (z etykietą, jeśli podana) w kolejnym wierszu okna.
		/// </summary>
		private void AddField(string A_strLabel, int A_iLabelLeft, Control A_Control, int A_iLeft, int A_iRow)
		{
			if (A_strLabel != null)
			{
				Label label = new Label();
				label.AutoSize = true;
				label.Location = new System.Drawing.Point(A_iLabelLeft, 17 + A_iRow * 27);
				label.Text = A_strLabel;
				this.Controls.Add(label);
			}
			// Rows are 27 pixels apart, and a label sits 3 pixels below its control, so row 2 puts
			// the control at y 68 and its label at y 71. TabIndex is the count of controls added
			// so far, so the tab order follows the order of the AddField calls.
			A_Control.Location = new System.Drawing.Point(A_iLeft, 14 + A_iRow * 27);
			A_Control.TabIndex = this.Controls.Count;
			this.Controls.Add(A_Control);
		}

		private void InitializeComponent()
		{
			this.dtpDataOd = new System.Windows.Forms.DateTimePicker();
			this.dtpDataDo = new System.Windows.Forms.DateTimePicker();
			this.txtNumerOd = new System.Windows.Forms.TextBox();
			this.txtNumerDo = new System.Windows.Forms.TextBox();
			this.txtNumerOryg = new System.Windows.Forms.TextBox();
			this.txtKontrahent = new System.Windows.Forms.TextBox();
			this.txtNIP = new System.Windows.Forms.TextBox();
			this.cmbWartosc = new System.Windows.Forms.ComboBox();
			this.txtWartosc = new System.Windows.Forms.TextBox();
			this.txtUwagi = new System.Windows.Forms.TextBox();
			this.cmbZsumowane = new System.Windows.Forms.ComboBox();
			this.cmdOK = new System.Windows.Forms.Button();
			this.cmdCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// dtpDataOd, dtpDataDo: data liczy się tylko zaznaczona
			// 
			foreach (DateTimePicker dtp in new DateTimePicker[] { this.dtpDataOd, this.dtpDataDo })
			{
				dtp.CustomFormat = "dd-MM-yyyy";
				dtp.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
				dtp.ShowCheckBox = true;
				dtp.Checked = false;
				dtp.Size = new System.Drawing.Size(110, 20);
			}
			this.txtNumerOd.Size = new System.Drawing.Size(80, 20);
			this.txtNumerDo.Size = new System.Drawing.Size(80, 20);
			this.txtNumerOryg.Size = new System.Drawing.Size(230, 20);
			this.txtKontrahent.Size = new System.Drawing.Size(230, 20);
			this.txtNIP.Size = new System.Drawing.Size(230, 20);
			this.txtUwagi.Size = new System.Drawing.Size(230, 20);
			// 
			// pola numerów przyjmują tylko cyfry, wartość liczbę z przecinkiem, a pola tekstowe nie
			// przyjmują znaków psujących wyrażenie filtru
			// 
			foreach (TextBox txt in new TextBox[] { this.txtNumerOd, this.txtNumerDo, this.txtNumerOryg, this.txtKontrahent, this.txtNIP, this.txtWartosc, this.txtUwagi })
			{
				txt.Enter += new System.EventHandler(ControlTools.TextBox_Enter);
			}
			foreach (TextBox txt in new TextBox[] { this.txtNumerOd, this.txtNumerDo })
			{
				txt.KeyPress += new KeyPressEventHandler(ControlTools.Long_KeyPress);
				txt.Leave += new System.EventHandler(ControlTools.Long_Leave);
			}
			this.txtWartosc.KeyPress += new KeyPressEventHandler(ControlTools.Double_KeyPress);
			this.txtWartosc.Leave += new System.EventHandler(ControlTools.Double_Leave);
			foreach (TextBox txt in new TextBox[] { this.txtNumerOryg, this.txtKontrahent, this.txtNIP, this.txtUwagi })
			{
				txt.KeyPress += new KeyPressEventHandler(ControlTools.TextBox_KeyPress);
			}
			// 
			// cmbWartosc: operator porównania stawiany przed wartością
			// 
			this.cmbWartosc.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbWartosc.Items.AddRange(new object[] { "=", "<", ">", "<=", ">=", "<>" });
			this.cmbWartosc.SelectedIndex = 0;
			this.cmbWartosc.Size = new System.Drawing.Size(50, 21);
			this.txtWartosc.Size = new System.Drawing.Size(110, 20);
			// 
			// cmbZsumowane
			// 
			this.cmbZsumowane.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbZsumowane.Items.AddRange(new object[] { "", "tak", "nie" });
			this.cmbZsumowane.SelectedIndex = 0;
			this.cmbZsumowane.Size = new System.Drawing.Size(80, 21);
			// 
			// rozmieszczenie pól
			// 
			AddField("Data od:", 7, this.dtpDataOd, 115, 0);
			AddField("do:", 235, this.dtpDataDo, 265, 0);
			AddField("Numer od:", 7, this.txtNumerOd, 115, 1);
			AddField("do:", 235, this.txtNumerDo, 265, 1);
			AddField("Numer oryginału:", 7, this.txtNumerOryg, 115, 2);
			AddField("Kontrahent:", 7, this.txtKontrahent, 115, 3);
			AddField("NIP:", 7, this.txtNIP, 115, 4);
			AddField("Wartość:", 7, this.cmbWartosc, 115, 5);
			AddField(null, 0, this.txtWartosc, 170, 5);
			AddField("Uwagi:", 7, this.txtUwagi, 115, 6);
			AddField("Zsumowane:", 7, this.cmbZsumowane, 115, 7);
			// 
			// cmdOK
			// 
			this.cmdOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.cmdOK.Location = new System.Drawing.Point(392, 11);
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.Size = new System.Drawing.Size(75, 25);
			this.cmdOK.TabIndex = 30;
			this.cmdOK.Text = "&OK";
			this.cmdOK.UseVisualStyleBackColor = true;
			// 
			// cmdCancel
			// 
			this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdCancel.Location = new System.Drawing.Point(392, 41);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.Size = new System.Drawing.Size(75, 25);
			this.cmdCancel.TabIndex = 31;
			this.cmdCancel.Text = "&Anuluj";
			this.cmdCancel.UseVisualStyleBackColor = true;
			// 
			// frmFilter
			// 
			this.AcceptButton = this.cmdOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.cmdCancel;
			this.ClientSize = new System.Drawing.Size(473, 232);
			this.Controls.Add(this.cmdOK);
			this.Controls.Add(this.cmdCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmFilter";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Filtr";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
