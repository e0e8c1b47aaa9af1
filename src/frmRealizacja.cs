/*
 * Modal dialog that asks how an order should be realised. The caller builds it with an order
 * number, which is appended to the title, then shows it and reads Realizacja once the result is
 * OK.
 */
using System;
using System.Windows.Forms;

namespace SumatorZK
{
    /// <summary>
    /// Okienko do wyboru sposobu realizacji zamówienia.
    /// </summary>
    public partial class frmRealizacja : Form
    {
        #region Pola:

        /// <summary>
        /// Set only in the OK handler; after Cancel it keeps the enum's default, so it means
        /// something only after an OK result.
        /// </summary>
        eRealizacja m_realizacja;

        #endregion Pola:
          

        #region Właściwości:
        
        public eRealizacja Realizacja 
        { 
            get { return m_realizacja; }            
        }

        #endregion Właściwości:


        #region Konstruktor i metody:            
      
        public frmRealizacja(string A_strNumer)
        {
            InitializeComponent();

            // Dołącz tytuł.
            Text += " " + A_strNumer;
        }
        
        /// <summary>
        /// Obsługa przycisku Anuluj.
        /// </summary>
        void CmdCancelClick(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
        
        /// <summary>
		/// Obsługa przycisku OK.
        /// </summary>
        void CmdOKClick(object sender, EventArgs e)
        {
            // rbFS starts checked and all three buttons sit directly on the form, so exactly one
            // is checked and one branch always matches.
            if (rbFS.Checked) 
            {
                m_realizacja = eRealizacja.FS;
            } 
            else if (rbPAi.Checked) 
            {
                m_realizacja = eRealizacja.PAi;			
            } 
            else if (rbPA.Checked) 
            {
                m_realizacja = eRealizacja.PA;
            }

            DialogResult = DialogResult.OK;
            Close();
        }

        #endregion Konstruktor i metody:
    }
}
