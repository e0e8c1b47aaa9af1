/*
 * Settings dialog whose values live in one row of the adr__Ewid table, found by adr_Symbol
 * matching ControlTools.SymbolZest. Several address columns in that row are reused to hold a
 * source category, a target category and seven flags stored as '1' or empty. Load fills both
 * category lists from sl_Kategoria and then sets the controls from that row. OK writes the
 * controls back, updating the row when it exists and otherwise inserting it with a new negative
 * id. The OleDb connection comes from the caller and is never opened or closed here, so it must be
 * open before the form loads.
 */
using System;
using System.Windows.Forms;
using System.Data.OleDb;

namespace SumatorZK
{
	public class frmParametry : System.Windows.Forms.Form
	{
        private System.Windows.Forms.CheckBox checkSumaUwag;
        private System.Windows.Forms.CheckBox checkNIP;
        private System.Windows.Forms.CheckBox checkSumaDoNajstarszego;
        private System.Windows.Forms.CheckBox checkGrupowanieKh;
        private System.Windows.Forms.CheckBox checkReserve;
        private System.Windows.Forms.CheckBox checkCreateDoc;
        private System.Windows.Forms.CheckBox checkDelete;
        private System.Windows.Forms.ComboBox cmbKatZbiorcza;
        private System.Windows.Forms.ComboBox cmbKatZrodlowa;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button cmdOK;
        private System.Windows.Forms.Button cmdCancel;
        /// <summary>
        /// Wymagana zmienna projektanta.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Shared with the caller; both Load and OK run their commands on it.
        /// </summary>
        private OleDbConnection m_myConnection;

        public frmParametry(OleDbConnection A_OleDbConnection)
            : base()
        {
            InitializeComponent();
            m_myConnection = A_OleDbConnection;
        }

        private void FrmParametryLoad(object sender, EventArgs e)
        {
            OleDbCommand myCommand = null;
            OleDbDataReader myReader = null;
            string sSQL = string.Empty;
            string sNazwa = string.Empty;
            int iIndex = 0;

		    using (myCommand = new OleDbCommand())
		    {
                // The lists are cleared first so that loading again does not duplicate entries.
                cmbKatZrodlowa.Items.Clear();
                cmbKatZbiorcza.Items.Clear();

                myCommand.Connection = m_myConnection;
			    // przygotowanie listy kategorii kontrahentów do combo
			    // kategoria źródłowa
			    sSQL = "SELECT kat_Nazwa FROM sl_Kategoria";
			    // Only categories with kat_Typ 2 are offered, and the same names go into both
			    // lists.
			    sSQL += " WHERE (kat_Typ = 2)";
			    sSQL += " ORDER BY kat_Nazwa ASC";
			    myCommand.CommandText = sSQL;
			    myReader = myCommand.ExecuteReader();
                while (myReader.Read())
                {
                    // Null names are skipped and the rest are trimmed; trimmed names are what OK
                    // later saves and what Load compares against.
                    if (!myReader.IsDBNull(0))
                    {
                        sNazwa = myReader.GetString(0).Trim();
                        cmbKatZrodlowa.Items.Add(new ComboItem(sNazwa));
                        cmbKatZbiorcza.Items.Add(new ComboItem(sNazwa));
                    }
                }
                // The reader is closed before the command runs its next query on the same
                // connection.
                myReader.Close();
                // dodatkowa pozycja "wszystkie" u źródła
                cmbKatZrodlowa.Items.Insert(0, new ComboItem("< wszystkie >"));
                // The extra first entries mean SelectedIndex is never -1, which OK relies on when
                // it indexes Items.
                cmbKatZrodlowa.SelectedIndex = 0;
                // dodatkowa pozycja "brak" w definicja kategorii zbiorczej
                cmbKatZbiorcza.Items.Insert(0, new ComboItem(""));
                cmbKatZbiorcza.SelectedIndex = 0;

			    // pokaż dane z bazy
			    // odczyt wszystkich danych z bazy: gdy baza o właściwym symbolu w polu adr_Symbol
			    sSQL = "SELECT adr_Nazwa, adr_NazwaPelna, adr_Telefon, adr_Poczta, adr_Gmina, adr_Faks, adr_NrDomu, adr_Powiat, adr_Skrytka FROM adr__Ewid";
			    sSQL = sSQL + " WHERE (adr_Symbol LIKE '" + ControlTools.SymbolZest + "')";
			    myCommand.CommandText = sSQL;
			    myReader = myCommand.ExecuteReader();
			    // Only the first matching row is read. With no row, every control keeps its
			    // default: the first list entry, or unchecked.
			    if (myReader.Read())
			    {
				    if (!myReader.IsDBNull(0))
				    {       // wyszukaj wartość na liście i ustaw wskaźnik na nią
					    sNazwa = myReader.GetString(0).Trim();
					    iIndex = 0;
					    // The first exact, case-sensitive text match wins; a stored name that is
					    // no longer in the list leaves index 0 selected.
					    for (int itemNo = 0; itemNo < cmbKatZrodlowa.Items.Count; ++itemNo)
					    {
						    if (sNazwa == ((ComboItem)cmbKatZrodlowa.Items[itemNo]).Text)
						    {
							    iIndex = itemNo;
							    break;
						    }
					    }
					    // Index 0 is already selected, so only a later match needs to be set.
					    if (iIndex > 0)
						    cmbKatZrodlowa.SelectedIndex = iIndex;
				    }
				    //
				    if (!myReader.IsDBNull(1))
				    {       // wyszukaj wartość na liście i ustaw wskaźnik na nią
					    sNazwa = myReader.GetString(1).Trim();
					    iIndex = 0;
					    for (int itemNo = 0; itemNo < cmbKatZbiorcza.Items.Count; ++itemNo)
					    {
						    if (sNazwa == ((ComboItem)cmbKatZbiorcza.Items[itemNo]).Text)
						    {
							    iIndex = itemNo;
							    break;
						    }
					    }
					    if (iIndex > 0)
						    cmbKatZbiorcza.SelectedIndex = iIndex;
				    }

				    // Each flag counts as set only when its trimmed text is exactly "1"; null,
				    // empty or any other value leaves the box unchecked. Column indexes follow the
				    // SELECT list, so index 7 is adr_Powiat (NIP) and index 8 is adr_Skrytka
				    // (notes).
				    if (!myReader.IsDBNull(2))
				    {   // wyszukaj do usuwania zamówień źródłowych po zsumowaniu
					    sNazwa = myReader.GetString(2).Trim();
					    if (sNazwa == "1")
						    checkDelete.Checked = true;
				    }
				    if (!myReader.IsDBNull(3))
				    {   // wyszukaj do wystawiania dokumentu handłowego po zsumowaniu
					    sNazwa = myReader.GetString(3).Trim();
					    if (sNazwa == "1")
						    checkCreateDoc.Checked = true;
				    }
				    if (!myReader.IsDBNull(4))
				    {   // wyszukaj moze sluzyc do rezerwowania towarow
					    sNazwa = myReader.GetString(4).Trim();
					    if (sNazwa == "1")
						    checkReserve.Checked = true;
				    }
				    if (!myReader.IsDBNull(5))
				    {   // wyszukaj czy grupować kontrahentów
					    sNazwa = myReader.GetString(5).Trim();
					    if (sNazwa == "1")
						    checkGrupowanieKh.Checked = true;
				    }
				    if (!myReader.IsDBNull(6))
				    {   // wyszukaj czy sumować do najstarszego zamówienia
					    sNazwa = myReader.GetString(6).Trim();
					    if (sNazwa == "1")
						    checkSumaDoNajstarszego.Checked = true;
				    }
				    if (!myReader.IsDBNull(7))
				    {   // wyszukaj czy sumować po nr nip
					    sNazwa = myReader.GetString(7).Trim();
					    if (sNazwa == "1")
						    checkNIP.Checked = true;
				    }
				    if (!myReader.IsDBNull(8))
				    {   // wyszukaj czy sumować uwagi
					    sNazwa = myReader.GetString(8).Trim();
					    if (sNazwa == "1")
						    checkSumaUwag.Checked = true;
				    }
			    }
                myReader.Close();
            }
        }

        private void CmdCancelClick(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Saves without calling Close; when the form is shown with ShowDialog, the OK button's
        /// DialogResult ends the dialog.
        /// </summary>
        private void CmdOKClick(object sender, EventArgs e)
        {
            OleDbCommand myCommand = null;
            object myScalar = null;
            string sSQL = string.Empty;
            int iId = 0;

		    // nanieść zmiany na bazie: jeśli brak rekordu z symbolem w polu adr_Symbol - założyć; jeśli jest - zmienić
		    using (myCommand = new OleDbCommand())
		    {
                myCommand.Connection = m_myConnection;
                // przygotowanie indeksu: adr_ID - właściwe dla wszystkich; jeśli był pusty i nie został
                // dodany to należy dodać z "-" aby nie kolidował z indeksowaniem rejestrów firmy
                sSQL = "SELECT MIN(adr_Id) AS w_Id FROM adr__Ewid";
			    myCommand.CommandText = sSQL;
			    myScalar = myCommand.ExecuteScalar();
			    // MIN over an empty table returns DBNull, which leaves iId at 0.
			    if (!System.Convert.IsDBNull(myScalar))
                {
				    Int32.TryParse(myScalar.ToString(), out iId);
                }
			    // The new id is always below zero and below every existing negative id. A minimum
			    // of 5 gives -1, a minimum of -3 gives -4, and an empty table gives -1. Only the
			    // INSERT branch uses it.
			    if (iId > 0)
				    iId = 0;
			    iId = iId - 1;

			    myCommand.Connection = m_myConnection;

                // sprawdź czy istnieje rekord
                sSQL = "SELECT COUNT(*) FROM adr__Ewid";
			    sSQL = sSQL + " WHERE (adr_Symbol LIKE '" + ControlTools.SymbolZest + "')";
			    myCommand.CommandText = sSQL;
			    myScalar = myCommand.ExecuteScalar();
			    // Any count above zero takes the UPDATE path, which rewrites every row whose
			    // adr_Symbol matches.
			    if (!System.Convert.IsDBNull(myScalar) && System.Convert.ToInt64(myScalar) > 0)
			    {   // update
				    // Each flag is written as "1" when checked and as an empty string otherwise,
				    // which Load reads as unchecked. The column for each flag must stay the same
				    // as the one Load reads it from.
				    sSQL = "UPDATE adr__Ewid SET adr_Nazwa = ?,";
				    sSQL = sSQL + " adr_NazwaPelna = ?,";
				    sSQL = sSQL + " adr_Telefon = '" + (checkDelete.Checked ? "1" : "") + "',";
				    sSQL = sSQL + " adr_Poczta = '" + (checkCreateDoc.Checked ? "1" : "") + "',";
				    sSQL = sSQL + " adr_Gmina = '" + (checkReserve.Checked ? "1" : "") + "',";
				    sSQL = sSQL + " adr_Faks = '" + (checkGrupowanieKh.Checked ? "1" : "") + "',";
				    sSQL = sSQL + " adr_NrDomu = '" + (checkSumaDoNajstarszego.Checked ? "1" : "") + "',";
                    sSQL = sSQL + " adr_Skrytka = '" + (checkSumaUwag.Checked ? "1" : "") + "',";
                    sSQL = sSQL + " adr_Powiat = '" + (checkNIP.Checked ? "1" : "") + "'";
				    sSQL = sSQL + " WHERE (adr_Symbol LIKE '" + ControlTools.SymbolZest + "')";
			    }
			    else
			    {       // insert
				    // The same negative number fills adr_Id, adr_IdObiektu and adr_TypAdresu.
				    sSQL = "INSERT adr__Ewid (adr_Id, adr_IdObiektu, adr_TypAdresu, adr_Nazwa, adr_NazwaPelna, adr_Telefon, adr_Poczta, adr_Gmina, adr_Faks, adr_NrDomu, adr_Skrytka, adr_Powiat, adr_Symbol)";
				    sSQL = sSQL + " VALUES(" + iId.ToString() + ", " + iId.ToString() + ", " + iId.ToString() + ",";
				    sSQL = sSQL + " ?,";
				    sSQL = sSQL + " ?,";
				    sSQL = sSQL + " '" + (checkDelete.Checked ? "1" : "") + "',";
				    sSQL = sSQL + " '" + (checkCreateDoc.Checked ? "1" : "") + "',";
				    sSQL = sSQL + " '" + (checkReserve.Checked ? "1" : "") + "',";
				    sSQL = sSQL + " '" + (checkGrupowanieKh.Checked ? "1" : "") + "',";
				    sSQL = sSQL + " '" + (checkSumaDoNajstarszego.Checked ? "1" : "") + "',";
				    sSQL = sSQL + " '" + (checkSumaUwag.Checked ? "1" : "") + "',";
				    sSQL = sSQL + " '" + (checkNIP.Checked ? "1" : "") + "',";
				    sSQL = sSQL + " '" + ControlTools.SymbolZest + "')";
			    }
			    myCommand.CommandText = sSQL;
			    // OleDb binds ? placeholders by position, not by name, so these two must be added
			    // in this order. Both statements list adr_Nazwa before adr_NazwaPelna, so one pair
			    // of parameters serves either. Choosing the first source entry stores the text "<
			    // wszystkie >" itself, while the first target entry stores an empty string.
			    myCommand.Parameters.AddWithValue("@Nazwa", ((ComboItem)cmbKatZrodlowa.Items[cmbKatZrodlowa.SelectedIndex]).Text);
			    myCommand.Parameters.AddWithValue("@NazwaPelna", ((ComboItem)cmbKatZbiorcza.Items[cmbKatZbiorcza.SelectedIndex]).Text);
			    myCommand.ExecuteNonQuery();
            }
        }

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

        /// <summary>
        /// Tab order runs source list, target list, the seven flag boxes, then OK and Cancel.
        /// AcceptButton makes Enter save, and CancelButton makes Escape cancel.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmParametry));
            this.cmdCancel = new System.Windows.Forms.Button();
            this.cmdOK = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.cmbKatZbiorcza = new System.Windows.Forms.ComboBox();
            this.cmbKatZrodlowa = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.checkDelete = new System.Windows.Forms.CheckBox();
            this.checkCreateDoc = new System.Windows.Forms.CheckBox();
            this.checkReserve = new System.Windows.Forms.CheckBox();
            this.checkGrupowanieKh = new System.Windows.Forms.CheckBox();
            this.checkSumaDoNajstarszego = new System.Windows.Forms.CheckBox();
            this.checkNIP = new System.Windows.Forms.CheckBox();
            this.checkSumaUwag = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // cmdCancel
            // 
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.Location = new System.Drawing.Point(352, 37);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(75, 25);
            this.cmdCancel.TabIndex = 10;
            this.cmdCancel.Text = "&Anuluj";
            this.cmdCancel.UseVisualStyleBackColor = true;
            this.cmdCancel.Click += new System.EventHandler(this.CmdCancelClick);
            // 
            // cmdOK
            // 
            this.cmdOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.cmdOK.Location = new System.Drawing.Point(352, 11);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new System.Drawing.Size(75, 25);
            this.cmdOK.TabIndex = 9;
            this.cmdOK.Text = "&OK";
            this.cmdOK.UseVisualStyleBackColor = true;
            this.cmdOK.Click += new System.EventHandler(this.CmdOKClick);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(7, 44);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(97, 13);
            this.label3.TabIndex = 12;
            this.label3.Text = "Kategoria zbiorcza:";
            // 
            // cmbKatZbiorcza
            // 
            this.cmbKatZbiorcza.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbKatZbiorcza.FormattingEnabled = true;
            this.cmbKatZbiorcza.Location = new System.Drawing.Point(115, 41);
            this.cmbKatZbiorcza.Name = "cmbKatZbiorcza";
            this.cmbKatZbiorcza.Size = new System.Drawing.Size(230, 21);
            this.cmbKatZbiorcza.TabIndex = 1;
            // 
            // cmbKatZrodlowa
            // 
            this.cmbKatZrodlowa.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbKatZrodlowa.FormattingEnabled = true;
            this.cmbKatZrodlowa.Location = new System.Drawing.Point(115, 14);
            this.cmbKatZrodlowa.Name = "cmbKatZrodlowa";
            this.cmbKatZrodlowa.Size = new System.Drawing.Size(230, 21);
            this.cmbKatZrodlowa.TabIndex = 0;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(7, 17);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(102, 13);
            this.label4.TabIndex = 11;
            this.label4.Text = "Kategoria źródłowa:";
            // 
            // checkDelete
            // 
            this.checkDelete.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.checkDelete.Location = new System.Drawing.Point(7, 91);
            this.checkDelete.Name = "checkDelete";
            this.checkDelete.Size = new System.Drawing.Size(338, 17);
            this.checkDelete.TabIndex = 3;
            this.checkDelete.Text = "Usuwać zamówienia źródłowe po zsumowaniu?";
            this.checkDelete.UseVisualStyleBackColor = true;
            // 
            // checkCreateDoc
            // 
            this.checkCreateDoc.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.checkCreateDoc.Location = new System.Drawing.Point(7, 68);
            this.checkCreateDoc.Name = "checkCreateDoc";
            this.checkCreateDoc.Size = new System.Drawing.Size(338, 17);
            this.checkCreateDoc.TabIndex = 2;
            this.checkCreateDoc.Text = "Wystawiać dokument handlowy po zsumowaniu?";
            this.checkCreateDoc.UseVisualStyleBackColor = true;
            // 
            // checkReserve
            // 
            this.checkReserve.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.checkReserve.Location = new System.Drawing.Point(7, 114);
            this.checkReserve.Name = "checkReserve";
            this.checkReserve.Size = new System.Drawing.Size(338, 17);
            this.checkReserve.TabIndex = 4;
            this.checkReserve.Text = "Czy zamówienie zbiorcze ma rezerwować towar?";
            this.checkReserve.UseVisualStyleBackColor = true;
            // 
            // checkGrupowanieKh
            // 
            this.checkGrupowanieKh.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.checkGrupowanieKh.Location = new System.Drawing.Point(7, 137);
            this.checkGrupowanieKh.Name = "checkGrupowanieKh";
            this.checkGrupowanieKh.Size = new System.Drawing.Size(338, 17);
            this.checkGrupowanieKh.TabIndex = 5;
            this.checkGrupowanieKh.Text = "Czy sumować zamówienia dla poszczególnych kontrahentów?";
            this.checkGrupowanieKh.UseVisualStyleBackColor = true;
            // 
            // checkSumaDoNajstarszego
            // 
            this.checkSumaDoNajstarszego.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.checkSumaDoNajstarszego.Location = new System.Drawing.Point(7, 183);
            this.checkSumaDoNajstarszego.Name = "checkSumaDoNajstarszego";
            this.checkSumaDoNajstarszego.Size = new System.Drawing.Size(338, 17);
            this.checkSumaDoNajstarszego.TabIndex = 7;
            this.checkSumaDoNajstarszego.Text = "Czy sumować zamówienia do najstarszego zamówienia?";
            this.checkSumaDoNajstarszego.UseVisualStyleBackColor = true;
            // 
            // checkNIP
            // 
            this.checkNIP.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.checkNIP.Location = new System.Drawing.Point(7, 160);
            this.checkNIP.Name = "checkNIP";
            this.checkNIP.Size = new System.Drawing.Size(338, 17);
            this.checkNIP.TabIndex = 6;
            this.checkNIP.Text = "Czy identyfikować kontrahentów po numerze NIP?";
            this.checkNIP.UseVisualStyleBackColor = true;
            // 
            // checkSumaUwag
            // 
            this.checkSumaUwag.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.checkSumaUwag.Location = new System.Drawing.Point(7, 206);
            this.checkSumaUwag.Name = "checkSumaUwag";
            this.checkSumaUwag.Size = new System.Drawing.Size(338, 17);
            this.checkSumaUwag.TabIndex = 8;
            this.checkSumaUwag.Text = "Czy łączyć uwagi z zamówień źródłowych?";
            this.checkSumaUwag.UseVisualStyleBackColor = true;
            // 
            // frmParametry
            // 
            this.AcceptButton = this.cmdOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cmdCancel;
            this.ClientSize = new System.Drawing.Size(433, 231);
            this.Controls.Add(this.checkSumaUwag);
            this.Controls.Add(this.checkNIP);
            this.Controls.Add(this.checkSumaDoNajstarszego);
            this.Controls.Add(this.checkGrupowanieKh);
            this.Controls.Add(this.checkReserve);
            this.Controls.Add(this.checkCreateDoc);
            this.Controls.Add(this.checkDelete);
            this.Controls.Add(this.cmbKatZrodlowa);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.cmbKatZbiorcza);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmParametry";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Parametry";
            this.Load += new System.EventHandler(this.FrmParametryLoad);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
	}
}
