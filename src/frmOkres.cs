/*
 * Dialog that lets the user pick either one whole month or a free from-to date range, chosen by
 * the constructor flag. The constructor normalises the incoming dates into the fields. Load shows
 * the matching set of pickers and copies the fields into them. OK reads the pickers back into the
 * fields, and the caller then reads them through GetDateFrom and GetDateTo. The two range pickers
 * keep each other ordered through their ValueChanged handlers.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Data.OleDb;

namespace SumatorZK
{
	/// <summary>
	/// Wybór miesiąca lub daty od do . domyślnie wybór miesiąca
	/// </summary>
    public class frmOkres : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label lDateFrom;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lDateTo;
        private System.Windows.Forms.DateTimePicker dtpDateFrom;
        private System.Windows.Forms.DateTimePicker dtpDateTo;
        private System.Windows.Forms.Panel pnMiesiac;
        private System.Windows.Forms.Label lMiesiac;
        private System.Windows.Forms.DateTimePicker dtpMiesiac;
        private System.DateTime m_dtDateFrom;
        private Button cmdCancel;
        private Button cmdOK;
        private System.DateTime m_dtDateTo;
        /// <summary>
        /// Decides which pickers are shown and how OK computes the result; it does not change after
        /// construction.
        /// </summary>
        private bool m_bSelectMonth;

        /// <summary>
        /// Konstruktor formularza
        /// </summary>
        /// <param name="A_bSelectMonth">true - wybór miesiąca; false - wybór daty od do</param>
        /// <param name="A_dtDateFrom">Data początkowa okresu</param>
        /// <param name="A_dtDateTo">Data końcowa okresu</param>
        public frmOkres(bool A_bSelectMonth, DateTime A_dtDateFrom, DateTime A_dtDateTo)
        {
            InitializeComponent();
            m_bSelectMonth = A_bSelectMonth;
            if (m_bSelectMonth == true)
            {
                // Month mode ignores A_dtDateTo and spans the month of A_dtDateFrom. For day 15 of
                // a 30-day month, AddDays(-15 + 1) reaches day 1 and AddDays(30 - 15) reaches day
                // 30. The time of day is kept on both ends.
                m_dtDateFrom = A_dtDateFrom.AddDays((-1) * A_dtDateFrom.Day + 1);
                m_dtDateTo = A_dtDateFrom.AddDays(DateTime.DaysInMonth(A_dtDateFrom.Year, A_dtDateFrom.Month)
                    - A_dtDateFrom.Day);
            }
            else
            {
                m_dtDateFrom = A_dtDateFrom;
                m_dtDateTo = A_dtDateTo;
            }
        }       //FrmOkres

        //Formularz zaladowany
        private void FrmOkresLoad(Object sender, System.EventArgs e)
        {
            if (m_bSelectMonth == true)
            {
                this.Text = "Dowolny miesiąc";
                this.lDateFrom.Visible = false;
                this.lDateTo.Visible = false;
                this.dtpDateFrom.Visible = false;
                this.dtpDateTo.Visible = false;
                this.lMiesiac.Visible = true;
                this.dtpMiesiac.Visible = true;
                // Only the month and year of dtpMiesiac matter, because OK recomputes the month
                // bounds from it.
                this.dtpMiesiac.Value = m_dtDateFrom;
            }
            else
            {
                this.Text = "Dowolny okres";
                this.lDateFrom.Visible = true;
                this.lDateTo.Visible = true;
                this.dtpDateFrom.Visible = true;
                this.dtpDateTo.Visible = true;
                this.lMiesiac.Visible = false;
                this.dtpMiesiac.Visible = false;
                this.dtpDateFrom.Value = m_dtDateFrom;
                this.dtpDateTo.Value = m_dtDateTo;
                // Set again: a start later than the first end was held back to it.
                this.dtpDateFrom.Value = m_dtDateFrom;
            };
        }       //FrmOkresLoad
        //Zmiana Data od
        private void DtpDateFromValueChanged(object sender, EventArgs e)
        {
            // Pulling the start back to the end keeps from <= to; that assignment raises this
            // handler once more, which then finds nothing to fix. Raising the end picker's MinDate
            // stops the end from being set before the start.
            if (dtpDateFrom.Value > dtpDateTo.Value)
                dtpDateFrom.Value = dtpDateTo.Value;
            dtpDateTo.MinDate = dtpDateFrom.Value;
        }
        //Zmiana Data do
        private void DtpDateToValueChanged(object sender, EventArgs e)
        {
            // Mirror of the start handler: lowering the start picker's MaxDate to the end keeps
            // the range from being inverted from either side.
            if (dtpDateTo.Value < dtpDateFrom.Value)
                dtpDateTo.Value = dtpDateFrom.Value;
            dtpDateFrom.MaxDate = dtpDateTo.Value;
        }
        //Nacisniecie klawisza OK
        private void CmdOKClick(Object sender, System.EventArgs e)
        {
            if (m_bSelectMonth == true)
            {
                // Recomputes the first and last day of the chosen month as the constructor does,
                // so any day picked in dtpMiesiac yields the whole month.
                m_dtDateFrom = dtpMiesiac.Value.AddDays((-1) * dtpMiesiac.Value.Day + 1);
                m_dtDateTo = dtpMiesiac.Value.AddDays(DateTime.DaysInMonth(dtpMiesiac.Value.Year, dtpMiesiac.Value.Month)
                    - dtpMiesiac.Value.Day);
            }
            else
            {
                m_dtDateFrom = dtpDateFrom.Value;
                m_dtDateTo = dtpDateTo.Value;
            };
            // Close alone does not report OK; the button's DialogResult does.
            Close();
        }       // CmdOKClick
        //Nacisniecie klawisza Anuluj
        private void CmdCancelClick(Object sender, System.EventArgs e)
        {
            // The fields keep the constructor's values, so after Cancel the getters return the
            // range passed in (month-normalised in month mode); only DialogResult tells the two
            // outcomes apart.
            Close();
        }       // CmdCancelClick

        /// <summary>
        /// Before OK this returns the constructor's normalised value.
        /// </summary>
        public DateTime GetDateFrom()
        {
            return m_dtDateFrom;
        }

        public DateTime GetDateTo()
        {
            return m_dtDateTo;
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Disposes the designer components together with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        //Required by the Windows Form Designer
        private void InitializeComponent()
        {
            this.cmdOK = new System.Windows.Forms.Button();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.dtpMiesiac = new System.Windows.Forms.DateTimePicker();
            this.pnMiesiac = new System.Windows.Forms.Panel();
            this.lDateTo = new System.Windows.Forms.Label();
            this.dtpDateTo = new System.Windows.Forms.DateTimePicker();
            this.lDateFrom = new System.Windows.Forms.Label();
            this.dtpDateFrom = new System.Windows.Forms.DateTimePicker();
            this.lMiesiac = new System.Windows.Forms.Label();
            this.pnMiesiac.SuspendLayout();
            this.SuspendLayout();
            //
            // cmdOK
            //
            this.cmdOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.cmdOK.Location = new System.Drawing.Point(55, 68);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new System.Drawing.Size(75, 23);
            this.cmdOK.TabIndex = 3;
            this.cmdOK.Text = "&OK";
            this.cmdOK.UseVisualStyleBackColor = true;
            this.cmdOK.Click += new System.EventHandler(this.CmdOKClick);
            //
            // cmdCancel
            //
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.Location = new System.Drawing.Point(135, 68);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(75, 23);
            this.cmdCancel.TabIndex = 4;
            this.cmdCancel.Text = "&Anuluj";
            this.cmdCancel.UseVisualStyleBackColor = true;
            this.cmdCancel.Click += new System.EventHandler(this.CmdCancelClick);
            //
            // dtpMiesiac
            //
            this.dtpMiesiac.CustomFormat = "MMMM-yyyy";
            this.dtpMiesiac.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.dtpMiesiac.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpMiesiac.Location = new System.Drawing.Point(89, 12);
            this.dtpMiesiac.Name = "dtpMiesiac";
            this.dtpMiesiac.Size = new System.Drawing.Size(130, 23);
            this.dtpMiesiac.TabIndex = 0;
            //
            // pnMiesiac
            //
            this.pnMiesiac.Controls.Add(this.dtpMiesiac);
            this.pnMiesiac.Controls.Add(this.lDateTo);
            this.pnMiesiac.Controls.Add(this.dtpDateTo);
            this.pnMiesiac.Controls.Add(this.dtpDateFrom);
            this.pnMiesiac.Controls.Add(this.lMiesiac);
            this.pnMiesiac.Controls.Add(this.lDateFrom);
            this.pnMiesiac.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnMiesiac.Location = new System.Drawing.Point(0, 0);
            this.pnMiesiac.Name = "pnMiesiac";
            this.pnMiesiac.Size = new System.Drawing.Size(222, 62);
            this.pnMiesiac.TabIndex = 3;
            //
            // lDateTo
            //
            this.lDateTo.Location = new System.Drawing.Point(4, 36);
            this.lDateTo.Name = "lDateTo";
            this.lDateTo.Size = new System.Drawing.Size(104, 16);
            this.lDateTo.TabIndex = 5;
            this.lDateTo.Text = "Data końcowa:";
            //
            // dtpDateTo
            //
            this.dtpDateTo.CustomFormat = "dd-MM-yyyy";
            this.dtpDateTo.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.dtpDateTo.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpDateTo.Location = new System.Drawing.Point(114, 32);
            this.dtpDateTo.Name = "dtpDateTo";
            this.dtpDateTo.Size = new System.Drawing.Size(96, 23);
            this.dtpDateTo.TabIndex = 2;
            this.dtpDateTo.ValueChanged += new System.EventHandler(this.DtpDateToValueChanged);
            //
            // lDateFrom
            //
            this.lDateFrom.Location = new System.Drawing.Point(4, 9);
            this.lDateFrom.Name = "lDateFrom";
            this.lDateFrom.Size = new System.Drawing.Size(104, 16);
            this.lDateFrom.TabIndex = 3;
            this.lDateFrom.Text = "Data początkowa:";
            //
            // dtpDateFrom
            //
            this.dtpDateFrom.CustomFormat = "dd-MM-yyyy";
            this.dtpDateFrom.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.dtpDateFrom.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpDateFrom.Location = new System.Drawing.Point(114, 5);
            this.dtpDateFrom.Name = "dtpDateFrom";
            this.dtpDateFrom.Size = new System.Drawing.Size(96, 23);
            this.dtpDateFrom.TabIndex = 1;
            this.dtpDateFrom.ValueChanged += new System.EventHandler(this.DtpDateFromValueChanged);
            //
            // lMiesiac
            //
            this.lMiesiac.Location = new System.Drawing.Point(4, 17);
            this.lMiesiac.Name = "lMiesiac";
            this.lMiesiac.Size = new System.Drawing.Size(92, 16);
            this.lMiesiac.TabIndex = 0;
            this.lMiesiac.Text = "Wybierz miesiąc:";
            //
            // frmOkres
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(222, 101);
            this.ControlBox = false;
            this.Controls.Add(this.pnMiesiac);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "frmOkres";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Okres";
            this.Load += new System.EventHandler(this.FrmOkresLoad);
            this.pnMiesiac.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }      // frmOkres
}       //Namespace
