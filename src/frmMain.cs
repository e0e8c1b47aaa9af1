/*
 * Lists documents from the database in a grid with a tick column and merges the ticked ones, or
 * lines read from XML files, into one document per customer through an InsERT Subiekt object. The
 * constructor starts Subiekt and builds an OleDb connection from the caller's ADODB connection
 * string. FrmMainLoad opens that connection, checks the company tax number, reads the parameters
 * and fills the grid. Period changes, refresh and parameter changes rebuild the grid by calling
 * PobierzDane, Filtruj and SortList in that order. Sumuj does the merging, and the m_bProcessing
 * flag keeps reloads and merges from overlapping.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.OleDb;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using InsERT;
using Microsoft.Win32;
using Sirius;

namespace SumatorZK
{
	/// <summary>
	/// Description of MainForm.
	/// </summary>
	public class frmMain : Form
	{
		#region UIComponents
		private System.ComponentModel.IContainer components;
		private ContextMenuStrip myContextMenu;
		private ImageList myImageList;
		private ToolStrip myToolStrip;
		private ToolStripButton tbtnSumuj;
		private ToolStripSeparator toolStripSeparator1;
		private MenuStrip myMainMenu;
		private ToolStripMenuItem mnZestawienie, mnEdycja, mnWidok;
		private ToolStripMenuItem mnZakoncz;
		private ToolStripMenuItem mnSumuj;
		private ToolStripMenuItem mnZaznaczWszystkie, mnOdznaczWszystkie;
		/// <summary>
		/// Its items must stay in the same order as the grid's headed columns, because
		/// MnOdswiezClick, TcmbOkresSelectedIndexChanged and SortChanged use SortedColumn - 1 as an
		/// item index.
		/// </summary>
		private ToolStripMenuItem mnUporzadkuj;
		private ToolStripMenuItem mnData, mnNumerOryginalu, mnKontrahent, mnWartosc;
		private ToolStripMenuItem mnRosnaco, mnMalejaco;
		/// <summary>
		/// Shown while data loads or a merge runs; FrmMainResizeEnd keeps it centred over the grid.
		/// </summary>
		private Label lWait;
		private ToolStripButton tbFilter, tbDeleteFilter;
		private ToolStripMenuItem mnFilter, mnDeleteFilter;
		private ToolStripMenuItem mnOdswiez;
		/// <summary>
		/// Visible only while Sumuj copies lines into a new document.
		/// </summary>
		private ToolStripProgressBar myProgressBar;
		/// <summary>
		/// Filled by SetLabelValue with the period in use.
		/// </summary>
		private ToolStripLabel lOkres;
		private ToolStripLabel toolStripLabel1;
		/// <summary>
		/// The index of each entry is the case number TcmbOkresSelectedIndexChanged switches on.
		/// </summary>
		private ToolStripComboBox tcmbOkres;
		private DataGridTableStyle dataGridTableStyle1;
		private DataGridTableStyle dataGridTableStyle2;
		private ToolStripSeparator toolStripMenuItem5;
		private ToolStripMenuItem mnSumujFiles;
		private ToolStripSeparator toolStripMenuItem4;
		private ToolStripMenuItem mnZaznaczDlaKontrahenta;
		private ToolStripMenuItem tmnZaznaczDlaKontrahenta;
		/// <summary>
		/// Its dataView holds the loaded rows; the tick state of each row is kept in the w_IsSelect
		/// column, which Sumuj reads.
		/// </summary>
		private Sirius.GridView myResultGrid;
		private OpenFileDialog myOpenFileDialog;
		private ToolStripMenuItem mnNIP;
		private ToolStripMenuItem mnUwagi;
		private ToolStripSeparator toolStripMenuItem1;
		private ToolStripMenuItem mnParametry;
		private ToolStripMenuItem mnNumer;
		private ToolStripSeparator toolStripMenuItem3;
		private ToolStripSeparator toolStripSeparator3;
		private ToolStripSeparator toolStripSeparator2;
		private ToolStripSeparator toolStripMenuItem2;
		private ToolStripSeparator toolStripSeparator4;
		#endregion
		
		#region Fields
		/// <summary>
		/// Registry path under HKEY_CURRENT_USER; its ListaDokumentow subkey holds the window
		/// bounds, column widths and row height that FrmMainLoad and FormatujSiatke read and
		/// FrmMainFormClosed writes.
		/// </summary>
		private const string AppRegistryKey = @"SOFTWARE\FENVEREN\SumatorZK";
		/// <summary>
		/// Started in the constructor; stays null when startup failed, in which case m_bLoadError
		/// is set and the form closes on load.
		/// </summary>
		private InsERT.Subiekt m_SubiektGT = null;
		/// <summary>
		/// Built in the constructor, opened in FrmMainLoad and kept open for every query until
		/// FrmMainFormClosed closes and disposes it.
		/// </summary>
		private OleDbConnection _connection;
		
		/// <summary>
		/// Kept between uses so the dialog reopens with its last values; Filtruj reads its controls
		/// directly, and null means no filter.
		/// </summary>
		private frmFilter m_Filter;

		/// <summary>
		/// Period passed to PobierzDane; both start at today, which matches combo index 0 chosen on
		/// load.
		/// </summary>
		private DateTime m_dtDateFrom = DateTime.Today;
		private DateTime m_dtDateTo = DateTime.Today;

		/// <summary>
		/// Set while code itself changes the index of tcmbOkres, so TcmbOkresSelectedIndexChanged
		/// returns at once instead of reloading.
		/// </summary>
		private bool m_bLoadForm = false;
		/// <summary>
		/// True for the "(nieokreślony)" entry; PobierzDane then adds no date condition and
		/// SetLabelValue clears the label.
		/// </summary>
		private bool m_bNotSetDate = false;
		/// <summary>
		/// Set during loads and merges; Sumuj, MnOdswiezClick, MnParametryClick and the period
		/// handler return early while it is true.
		/// </summary>
		private bool m_bProcessing = false;
		/// <summary>
		/// Set by the constructor's catch block; FrmMainLoad closes the form when it sees it.
		/// </summary>
		private bool m_bLoadError = false;

		/// <summary>
		/// Combo index put back when a custom-period dialog is cancelled; updated only after a
		/// reload finishes.
		/// </summary>
		private int m_iLastSelected = 0;

		/// <summary>
		/// Login identifier from the caller; FrmMainLoad turns it into m_nPersonelId, the user
		/// whose name Sumuj writes as issuer of new documents, and m_nPersonelId stays 0 when no
		/// active user matches.
		/// </summary>
		private string m_strPersonelIdentyfikator = string.Empty;
		private int m_nPersonelId;

		/// <summary>
		/// Source category filter from ReadParameters: -1 lists every category, 0 means the
		/// configured name was not found, and a positive id restricts PobierzDane to that category.
		/// </summary>
		private int m_IdKatZr;
		private string m_strKatZr = string.Empty;
		/// <summary>
		/// Category given to each new document; Sumuj refuses to run unless it is positive and
		/// m_strKatZb is non-empty.
		/// </summary>
		private int m_IdKatZb;
		private string m_strKatZb = string.Empty;
		/// <summary>
		/// Option flags set by ReadParameters, each true only when its stored text is "1"; all are
		/// reset to false before every read.
		/// </summary>
		private bool m_bDeleteZr;
		private bool m_bCreateDoc;
		private bool m_bReserve;
		private bool m_bGroupKh;
		private bool m_bIdentByNIP;
		private bool m_bSumToOldest;
		private bool m_bSumUwagi;
		#endregion
		
		#region Released resources
		/// <summary>
		/// Disposes only the designer's component container; the OleDb connection and the Subiekt
		/// reference are released in FrmMainFormClosed.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#endregion
		
		#region Windows Forms Designer generated code
		/// <summary>
		/// Builds the menus, toolbar, grid and dialogs. Several items share handlers: the Sumuj
		/// menu item and button both call MnSumujClick, the filter item and button pair with
		/// MnFilterClick and MnDeleteFilterClick, and every sort and direction item calls SortList.
		/// The two table styles set here are replaced when FormatujSiatke clears TableStyles. The
		/// image list holds images at indexes 0 and 1, the two values w_Status takes.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
			this.myMainMenu = new System.Windows.Forms.MenuStrip();
			this.mnZestawienie = new System.Windows.Forms.ToolStripMenuItem();
			this.mnSumuj = new System.Windows.Forms.ToolStripMenuItem();
			this.mnSumujFiles = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripSeparator();
			this.mnParametry = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
			this.mnZakoncz = new System.Windows.Forms.ToolStripMenuItem();
			this.mnEdycja = new System.Windows.Forms.ToolStripMenuItem();
			this.mnZaznaczWszystkie = new System.Windows.Forms.ToolStripMenuItem();
			this.mnOdznaczWszystkie = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
			this.mnZaznaczDlaKontrahenta = new System.Windows.Forms.ToolStripMenuItem();
			this.mnWidok = new System.Windows.Forms.ToolStripMenuItem();
			this.mnUporzadkuj = new System.Windows.Forms.ToolStripMenuItem();
			this.mnData = new System.Windows.Forms.ToolStripMenuItem();
			this.mnNumer = new System.Windows.Forms.ToolStripMenuItem();
			this.mnNumerOryginalu = new System.Windows.Forms.ToolStripMenuItem();
			this.mnKontrahent = new System.Windows.Forms.ToolStripMenuItem();
			this.mnNIP = new System.Windows.Forms.ToolStripMenuItem();
			this.mnWartosc = new System.Windows.Forms.ToolStripMenuItem();
			this.mnUwagi = new System.Windows.Forms.ToolStripMenuItem();
			this.mnRosnaco = new System.Windows.Forms.ToolStripMenuItem();
			this.mnMalejaco = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
			this.mnFilter = new System.Windows.Forms.ToolStripMenuItem();
			this.mnDeleteFilter = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
			this.mnOdswiez = new System.Windows.Forms.ToolStripMenuItem();
			this.myToolStrip = new System.Windows.Forms.ToolStrip();
			this.tbtnSumuj = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.tbFilter = new System.Windows.Forms.ToolStripButton();
			this.tbDeleteFilter = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
			this.tcmbOkres = new System.Windows.Forms.ToolStripComboBox();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.lOkres = new System.Windows.Forms.ToolStripLabel();
			this.myProgressBar = new System.Windows.Forms.ToolStripProgressBar();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.myImageList = new System.Windows.Forms.ImageList(this.components);
			this.lWait = new System.Windows.Forms.Label();
			this.myResultGrid = new Sirius.GridView();
			this.dataGridTableStyle2 = new System.Windows.Forms.DataGridTableStyle();
			this.dataGridTableStyle1 = new System.Windows.Forms.DataGridTableStyle();
			this.myContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.tmnZaznaczDlaKontrahenta = new System.Windows.Forms.ToolStripMenuItem();
			this.myOpenFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.myMainMenu.SuspendLayout();
			this.myToolStrip.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.myResultGrid)).BeginInit();
			this.myContextMenu.SuspendLayout();
			this.SuspendLayout();
			// 
			// myMainMenu
			// 
			this.myMainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.mnZestawienie,
			this.mnEdycja,
			this.mnWidok});
			this.myMainMenu.Location = new System.Drawing.Point(0, 0);
			this.myMainMenu.Name = "myMainMenu";
			this.myMainMenu.Size = new System.Drawing.Size(624, 24);
			this.myMainMenu.TabIndex = 0;
			this.myMainMenu.Text = "menuStrip1";
			// 
			// mnZestawienie
			// 
			this.mnZestawienie.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.mnSumuj,
			this.mnSumujFiles,
			this.toolStripMenuItem5,
			this.mnParametry,
			this.toolStripMenuItem1,
			this.mnZakoncz});
			this.mnZestawienie.Name = "mnZestawienie";
			this.mnZestawienie.Size = new System.Drawing.Size(81, 20);
			this.mnZestawienie.Text = "&Zestawienie";
			// 
			// mnSumuj
			// 
			this.mnSumuj.Image = ((System.Drawing.Image)(resources.GetObject("mnSumuj.Image")));
			this.mnSumuj.Name = "mnSumuj";
			this.mnSumuj.Size = new System.Drawing.Size(219, 22);
			this.mnSumuj.Text = "&Sumuj";
			this.mnSumuj.Click += new System.EventHandler(this.MnSumujClick);
			// 
			// mnSumujFiles
			// 
			this.mnSumujFiles.Image = ((System.Drawing.Image)(resources.GetObject("mnSumujFiles.Image")));
			this.mnSumujFiles.Name = "mnSumujFiles";
			this.mnSumujFiles.Size = new System.Drawing.Size(219, 22);
			this.mnSumujFiles.Text = "Sumuj na podstawie plików";
			this.mnSumujFiles.Click += new System.EventHandler(this.MnSumujFilesClick);
			// 
			// toolStripMenuItem5
			// 
			this.toolStripMenuItem5.Name = "toolStripMenuItem5";
			this.toolStripMenuItem5.Size = new System.Drawing.Size(216, 6);
			// 
			// mnParametry
			// 
			this.mnParametry.Image = ((System.Drawing.Image)(resources.GetObject("mnParametry.Image")));
			this.mnParametry.Name = "mnParametry";
			this.mnParametry.Size = new System.Drawing.Size(219, 22);
			this.mnParametry.Text = "&Parametry...";
			this.mnParametry.Click += new System.EventHandler(this.MnParametryClick);
			// 
			// toolStripMenuItem1
			// 
			this.toolStripMenuItem1.Name = "toolStripMenuItem1";
			this.toolStripMenuItem1.Size = new System.Drawing.Size(216, 6);
			// 
			// mnZakoncz
			// 
			this.mnZakoncz.Name = "mnZakoncz";
			this.mnZakoncz.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.F4)));
			this.mnZakoncz.Size = new System.Drawing.Size(219, 22);
			this.mnZakoncz.Text = "&Zakończ";
			this.mnZakoncz.Click += new System.EventHandler(this.MnZakonczClick);
			// 
			// mnEdycja
			// 
			this.mnEdycja.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.mnZaznaczWszystkie,
			this.mnOdznaczWszystkie,
			this.toolStripMenuItem4,
			this.mnZaznaczDlaKontrahenta});
			this.mnEdycja.Name = "mnEdycja";
			this.mnEdycja.Size = new System.Drawing.Size(53, 20);
			this.mnEdycja.Text = "&Edycja";
			// 
			// mnZaznaczWszystkie
			// 
			this.mnZaznaczWszystkie.Name = "mnZaznaczWszystkie";
			this.mnZaznaczWszystkie.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.A)));
			this.mnZaznaczWszystkie.Size = new System.Drawing.Size(287, 22);
			this.mnZaznaczWszystkie.Text = "&Zaznacz wszystkie";
			this.mnZaznaczWszystkie.Click += new System.EventHandler(this.MnZaznaczWszystkieClick);
			// 
			// mnOdznaczWszystkie
			// 
			this.mnOdznaczWszystkie.Name = "mnOdznaczWszystkie";
			this.mnOdznaczWszystkie.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Z)));
			this.mnOdznaczWszystkie.Size = new System.Drawing.Size(287, 22);
			this.mnOdznaczWszystkie.Text = "&Odznacz wszystkie";
			this.mnOdznaczWszystkie.Click += new System.EventHandler(this.MnOdznaczWszystkieClick);
			// 
			// toolStripMenuItem4
			// 
			this.toolStripMenuItem4.Name = "toolStripMenuItem4";
			this.toolStripMenuItem4.Size = new System.Drawing.Size(284, 6);
			// 
			// mnZaznaczDlaKontrahenta
			// 
			this.mnZaznaczDlaKontrahenta.Name = "mnZaznaczDlaKontrahenta";
			this.mnZaznaczDlaKontrahenta.Size = new System.Drawing.Size(287, 22);
			this.mnZaznaczDlaKontrahenta.Text = "Zaznacz wszystkie dla wybranego klienta";
			this.mnZaznaczDlaKontrahenta.Click += new System.EventHandler(this.MnZaznaczDlaKontrahentaClick);
			// 
			// mnWidok
			// 
			this.mnWidok.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.mnUporzadkuj,
			this.mnRosnaco,
			this.mnMalejaco,
			this.toolStripMenuItem2,
			this.mnFilter,
			this.mnDeleteFilter,
			this.toolStripMenuItem3,
			this.mnOdswiez});
			this.mnWidok.Name = "mnWidok";
			this.mnWidok.Size = new System.Drawing.Size(53, 20);
			this.mnWidok.Text = "&Widok";
			// 
			// mnUporzadkuj
			// 
			this.mnUporzadkuj.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.mnData,
			this.mnNumer,
			this.mnNumerOryginalu,
			this.mnKontrahent,
			this.mnNIP,
			this.mnWartosc,
			this.mnUwagi});
			this.mnUporzadkuj.Name = "mnUporzadkuj";
			this.mnUporzadkuj.Size = new System.Drawing.Size(180, 22);
			this.mnUporzadkuj.Text = "&Uporządkuj wg";
			// 
			// mnData
			// 
			this.mnData.Checked = true;
			this.mnData.CheckState = System.Windows.Forms.CheckState.Checked;
			this.mnData.Name = "mnData";
			this.mnData.Size = new System.Drawing.Size(180, 22);
			this.mnData.Text = "&1 Data";
			this.mnData.Click += new System.EventHandler(this.SortList);
			// 
			// mnNumer
			// 
			this.mnNumer.Name = "mnNumer";
			this.mnNumer.Size = new System.Drawing.Size(180, 22);
			this.mnNumer.Text = "&2 Numer";
			this.mnNumer.Click += new System.EventHandler(this.SortList);
			// 
			// mnNumerOryginalu
			// 
			this.mnNumerOryginalu.Name = "mnNumerOryginalu";
			this.mnNumerOryginalu.Size = new System.Drawing.Size(180, 22);
			this.mnNumerOryginalu.Text = "&3 Numer oryginału";
			this.mnNumerOryginalu.Click += new System.EventHandler(this.SortList);
			// 
			// mnKontrahent
			// 
			this.mnKontrahent.Name = "mnKontrahent";
			this.mnKontrahent.Size = new System.Drawing.Size(180, 22);
			this.mnKontrahent.Text = "&4 Kontrahent";
			this.mnKontrahent.Click += new System.EventHandler(this.SortList);
			// 
			// mnNIP
			// 
			this.mnNIP.Name = "mnNIP";
			this.mnNIP.Size = new System.Drawing.Size(180, 22);
			this.mnNIP.Text = "&5 NIP";
			this.mnNIP.Click += new System.EventHandler(this.SortList);
			// 
			// mnWartosc
			// 
			this.mnWartosc.Name = "mnWartosc";
			this.mnWartosc.Size = new System.Drawing.Size(180, 22);
			this.mnWartosc.Text = "&6 Wartość";
			this.mnWartosc.Click += new System.EventHandler(this.SortList);
			// 
			// mnUwagi
			// 
			this.mnUwagi.Name = "mnUwagi";
			this.mnUwagi.Size = new System.Drawing.Size(180, 22);
			this.mnUwagi.Text = "&7 Uwagi";
			this.mnUwagi.Click += new System.EventHandler(this.SortList);
			// 
			// mnRosnaco
			// 
			this.mnRosnaco.Checked = true;
			this.mnRosnaco.CheckState = System.Windows.Forms.CheckState.Checked;
			this.mnRosnaco.Name = "mnRosnaco";
			this.mnRosnaco.Size = new System.Drawing.Size(180, 22);
			this.mnRosnaco.Text = "&Rosnąco";
			this.mnRosnaco.Click += new System.EventHandler(this.SortList);
			// 
			// mnMalejaco
			// 
			this.mnMalejaco.Name = "mnMalejaco";
			this.mnMalejaco.Size = new System.Drawing.Size(180, 22);
			this.mnMalejaco.Text = "&Malejąco";
			this.mnMalejaco.Click += new System.EventHandler(this.SortList);
			// 
			// toolStripMenuItem2
			// 
			this.toolStripMenuItem2.Name = "toolStripMenuItem2";
			this.toolStripMenuItem2.Size = new System.Drawing.Size(177, 6);
			// 
			// mnFilter
			// 
			this.mnFilter.Name = "mnFilter";
			this.mnFilter.Size = new System.Drawing.Size(180, 22);
			this.mnFilter.Text = "&Filtruj...";
			this.mnFilter.Click += new System.EventHandler(this.MnFilterClick);
			// 
			// mnDeleteFilter
			// 
			this.mnDeleteFilter.Checked = true;
			this.mnDeleteFilter.CheckState = System.Windows.Forms.CheckState.Checked;
			this.mnDeleteFilter.Name = "mnDeleteFilter";
			this.mnDeleteFilter.Size = new System.Drawing.Size(180, 22);
			this.mnDeleteFilter.Text = "Usuń filtr";
			this.mnDeleteFilter.Click += new System.EventHandler(this.MnDeleteFilterClick);
			// 
			// toolStripMenuItem3
			// 
			this.toolStripMenuItem3.Name = "toolStripMenuItem3";
			this.toolStripMenuItem3.Size = new System.Drawing.Size(177, 6);
			// 
			// mnOdswiez
			// 
			this.mnOdswiez.Name = "mnOdswiez";
			this.mnOdswiez.ShortcutKeys = System.Windows.Forms.Keys.F5;
			this.mnOdswiez.Size = new System.Drawing.Size(180, 22);
			this.mnOdswiez.Text = "&Odśwież";
			this.mnOdswiez.Click += new System.EventHandler(this.MnOdswiezClick);
			// 
			// myToolStrip
			// 
			this.myToolStrip.CanOverflow = false;
			this.myToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.myToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.tbtnSumuj,
			this.toolStripSeparator1,
			this.tbFilter,
			this.tbDeleteFilter,
			this.toolStripSeparator4,
			this.toolStripLabel1,
			this.tcmbOkres,
			this.toolStripSeparator3,
			this.lOkres,
			this.myProgressBar,
			this.toolStripSeparator2});
			this.myToolStrip.Location = new System.Drawing.Point(0, 24);
			this.myToolStrip.Name = "myToolStrip";
			this.myToolStrip.Size = new System.Drawing.Size(624, 25);
			this.myToolStrip.TabIndex = 1;
			// 
			// tbtnSumuj
			// 
			this.tbtnSumuj.Image = ((System.Drawing.Image)(resources.GetObject("tbtnSumuj.Image")));
			this.tbtnSumuj.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tbtnSumuj.Name = "tbtnSumuj";
			this.tbtnSumuj.Size = new System.Drawing.Size(61, 22);
			this.tbtnSumuj.Text = "Sumuj";
			this.tbtnSumuj.ToolTipText = "Sumuj wybrane dokumenty";
			this.tbtnSumuj.Click += new System.EventHandler(this.MnSumujClick);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
			// 
			// tbFilter
			// 
			this.tbFilter.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tbFilter.Image = ((System.Drawing.Image)(resources.GetObject("tbFilter.Image")));
			this.tbFilter.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tbFilter.Name = "tbFilter";
			this.tbFilter.Size = new System.Drawing.Size(23, 22);
			this.tbFilter.Text = "toolStripButton2";
			this.tbFilter.ToolTipText = "Włączenie filtrowania";
			this.tbFilter.Click += new System.EventHandler(this.MnFilterClick);
			// 
			// tbDeleteFilter
			// 
			this.tbDeleteFilter.Checked = true;
			this.tbDeleteFilter.CheckState = System.Windows.Forms.CheckState.Checked;
			this.tbDeleteFilter.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tbDeleteFilter.Image = ((System.Drawing.Image)(resources.GetObject("tbDeleteFilter.Image")));
			this.tbDeleteFilter.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tbDeleteFilter.Name = "tbDeleteFilter";
			this.tbDeleteFilter.Size = new System.Drawing.Size(23, 22);
			this.tbDeleteFilter.Text = "toolStripButton1";
			this.tbDeleteFilter.ToolTipText = "Usunięcie filtrowania";
			this.tbDeleteFilter.Click += new System.EventHandler(this.MnDeleteFilterClick);
			// 
			// toolStripSeparator4
			// 
			this.toolStripSeparator4.Name = "toolStripSeparator4";
			this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
			// 
			// toolStripLabel1
			// 
			this.toolStripLabel1.Name = "toolStripLabel1";
			this.toolStripLabel1.Size = new System.Drawing.Size(118, 22);
			this.toolStripLabel1.Text = "Dokumenty z okresu:";
			// 
			// tcmbOkres
			// 
			this.tcmbOkres.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.tcmbOkres.FlatStyle = System.Windows.Forms.FlatStyle.Standard;
			this.tcmbOkres.Items.AddRange(new object[] {
			"bieżący dzień",
			"bieżący tydzień",
			"bieżący miesiąc",
			"bieżący kwartał",
			"bieżący rok",
			"ostatnie 7 dni",
			"ostatnie 30 dni",
			"dowolny miesiąc",
			"dowolny okres",
			"(nieokreślony)"});
			this.tcmbOkres.Name = "tcmbOkres";
			this.tcmbOkres.Size = new System.Drawing.Size(121, 25);
			this.tcmbOkres.ToolTipText = "Wybierz okres";
			this.tcmbOkres.SelectedIndexChanged += new System.EventHandler(this.TcmbOkresSelectedIndexChanged);
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
			this.toolStripSeparator3.Visible = false;
			// 
			// lOkres
			// 
			this.lOkres.Name = "lOkres";
			this.lOkres.Size = new System.Drawing.Size(0, 22);
			// 
			// myProgressBar
			// 
			this.myProgressBar.Name = "myProgressBar";
			this.myProgressBar.Size = new System.Drawing.Size(100, 22);
			this.myProgressBar.Step = 1;
			this.myProgressBar.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
			this.myProgressBar.Visible = false;
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
			// 
			// myImageList
			// 
			this.myImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("myImageList.ImageStream")));
			this.myImageList.TransparentColor = System.Drawing.Color.Transparent;
			this.myImageList.Images.SetKeyName(0, "empty.ico");
			this.myImageList.Images.SetKeyName(1, "OK.ico");
			// 
			// lWait
			// 
			this.lWait.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lWait.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.lWait.Font = new System.Drawing.Font("Tahoma", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.lWait.Location = new System.Drawing.Point(229, 142);
			this.lWait.Name = "lWait";
			this.lWait.Size = new System.Drawing.Size(166, 33);
			this.lWait.TabIndex = 0;
			this.lWait.Text = "Proszę czekać ...";
			this.lWait.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.lWait.Visible = false;
			// 
			// myResultGrid
			// 
			this.myResultGrid.AllowSorting = false;
			this.myResultGrid.AlternatingBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(248)))));
			this.myResultGrid.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
			this.myResultGrid.BackgroundColor = System.Drawing.SystemColors.Control;
			this.myResultGrid.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.myResultGrid.CaptionVisible = false;
			this.myResultGrid.DataMember = "";
			this.myResultGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.myResultGrid.FlatMode = true;
			this.myResultGrid.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
			this.myResultGrid.GridLineColor = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(231)))), ((int)(((byte)(234)))));
			this.myResultGrid.HeaderBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(190)))), ((int)(((byte)(190)))), ((int)(((byte)(194)))));
			this.myResultGrid.HeaderFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.myResultGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.myResultGrid.Location = new System.Drawing.Point(0, 49);
			this.myResultGrid.Name = "myResultGrid";
			this.myResultGrid.ReadOnly = true;
			this.myResultGrid.RowHeadersVisible = false;
			this.myResultGrid.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(178)))), ((int)(((byte)(180)))), ((int)(((byte)(191)))));
			this.myResultGrid.SelectionForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
			this.myResultGrid.Size = new System.Drawing.Size(624, 277);
			this.myResultGrid.TabIndex = 2;
			this.myResultGrid.TableStyles.AddRange(new System.Windows.Forms.DataGridTableStyle[] {
			this.dataGridTableStyle2});
			this.myResultGrid.TabStop = false;
			this.myResultGrid.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MyResultGridKeyDown);
			this.myResultGrid.MouseClick += new System.Windows.Forms.MouseEventHandler(this.MyResultGridMouseClick);
			// 
			// dataGridTableStyle2
			// 
			this.dataGridTableStyle2.AllowSorting = false;
			this.dataGridTableStyle2.AlternatingBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
			this.dataGridTableStyle2.BackColor = System.Drawing.Color.White;
			this.dataGridTableStyle2.DataGrid = this.myResultGrid;
			this.dataGridTableStyle2.GridLineColor = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(231)))), ((int)(((byte)(234)))));
			this.dataGridTableStyle2.HeaderBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(190)))), ((int)(((byte)(190)))), ((int)(((byte)(194)))));
			this.dataGridTableStyle2.HeaderForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
			this.dataGridTableStyle2.ReadOnly = true;
			this.dataGridTableStyle2.RowHeadersVisible = false;
			this.dataGridTableStyle2.RowHeaderWidth = 0;
			this.dataGridTableStyle2.SelectionBackColor = System.Drawing.Color.MediumOrchid;
			this.dataGridTableStyle2.SelectionForeColor = System.Drawing.Color.Yellow;
			// 
			// dataGridTableStyle1
			// 
			this.dataGridTableStyle1.AllowSorting = false;
			this.dataGridTableStyle1.AlternatingBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
			this.dataGridTableStyle1.BackColor = System.Drawing.Color.White;
			this.dataGridTableStyle1.DataGrid = this.myResultGrid;
			this.dataGridTableStyle1.GridLineColor = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(231)))), ((int)(((byte)(234)))));
			this.dataGridTableStyle1.HeaderBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(190)))), ((int)(((byte)(190)))), ((int)(((byte)(194)))));
			this.dataGridTableStyle1.HeaderForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
			this.dataGridTableStyle1.ReadOnly = true;
			this.dataGridTableStyle1.RowHeadersVisible = false;
			this.dataGridTableStyle1.RowHeaderWidth = 0;
			this.dataGridTableStyle1.SelectionBackColor = System.Drawing.Color.MediumOrchid;
			this.dataGridTableStyle1.SelectionForeColor = System.Drawing.Color.Yellow;
			// 
			// myContextMenu
			// 
			this.myContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.tmnZaznaczDlaKontrahenta});
			this.myContextMenu.Name = "myContextMenu";
			this.myContextMenu.Size = new System.Drawing.Size(288, 26);
			// 
			// tmnZaznaczDlaKontrahenta
			// 
			this.tmnZaznaczDlaKontrahenta.Name = "tmnZaznaczDlaKontrahenta";
			this.tmnZaznaczDlaKontrahenta.Size = new System.Drawing.Size(287, 22);
			this.tmnZaznaczDlaKontrahenta.Text = "Zaznacz wszystkie dla wybranego klienta";
			this.tmnZaznaczDlaKontrahenta.Click += new System.EventHandler(this.MnZaznaczDlaKontrahentaClick);
			// 
			// myOpenFileDialog
			// 
			this.myOpenFileDialog.Filter = "pliki z zamówieniami (*.xml)|*.xml";
			this.myOpenFileDialog.Multiselect = true;
			this.myOpenFileDialog.Title = "Wskaż pliki z zamówieniami od klientów";
			// 
			// frmMain
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(624, 326);
			this.Controls.Add(this.lWait);
			this.Controls.Add(this.myResultGrid);
			this.Controls.Add(this.myToolStrip);
			this.Controls.Add(this.myMainMenu);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MainMenuStrip = this.myMainMenu;
			this.MinimumSize = new System.Drawing.Size(560, 360);
			this.Name = "frmMain";
			this.Text = "Sumator zamówień od klientów";
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FrmMainFormClosed);
			this.Load += new System.EventHandler(this.FrmMainLoad);
			this.ResizeEnd += new System.EventHandler(this.FrmMainResizeEnd);
			this.myMainMenu.ResumeLayout(false);
			this.myMainMenu.PerformLayout();
			this.myToolStrip.ResumeLayout(false);
			this.myToolStrip.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.myResultGrid)).EndInit();
			this.myContextMenu.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
		
		#region Constructors
		/// <summary>
		/// Reads password, user, catalog and server out of the ADODB connection string by plain
		/// text search, starts Subiekt with the same settings and keeps an OleDb connection on that
		/// string. Each value runs from just after its key up to the next semicolon and is trimmed,
		/// so a key with no semicolon after it leaves its value empty; the search is
		/// case-sensitive. Example: "Password=x;User ID=sa;Initial Catalog=DB;Data Source=SRV;"
		/// yields password x, login sa, database DB and server SRV. Failures are reported and
		/// recorded in m_bLoadError, not thrown, so the form is still created.
		/// </summary>
		public frmMain(ADODB.Connection A_Con, string A_strPersonelIdentyfikator)
		{
			InitializeComponent();
			InsERT.GT gt = null;
			string originalConnectionString = string.Empty;
			string catalogKey = "Initial Catalog=";
			string passwordKey = "Password=";
			string userKey = "User ID=";
			string serverKey = "Data Source=";
			bool newSecurityMode = false;
			string databaseName = string.Empty;
			string sqlPassword = string.Empty;
			string sqlLogin = string.Empty;
			string serverName = string.Empty;
			string errMsg = string.Empty;
			string errTitle = string.Empty;
			int appIndex = 0;
			int index = 0;
			
			try 
			{
				originalConnectionString = ((ADODB._Connection)A_Con).ConnectionString;
				
				// A "Password=" key switches on mixed authentication with the SQL login; without
				// it Windows authentication is used and the login is not looked for.
				appIndex = originalConnectionString.IndexOf(passwordKey);
				if (appIndex >= 0) 
				{
					newSecurityMode = true;
					appIndex = appIndex + passwordKey.Length;
					index = originalConnectionString.IndexOf(";", appIndex);
					if (index >= 0) 
					{
						sqlPassword = originalConnectionString.Substring(appIndex, index - appIndex);
						sqlPassword = sqlPassword.Trim();
					}
				} 
				else 
				{
					newSecurityMode = false;
				}
				
				if (newSecurityMode)
				{
					appIndex = originalConnectionString.IndexOf(userKey);
					if (appIndex >= 0) 
					{
						appIndex = appIndex + userKey.Length;
						index = originalConnectionString.IndexOf(";", appIndex);
						if (index >= 0) 
						{
							sqlLogin = originalConnectionString.Substring(appIndex, index - appIndex);
							sqlLogin = sqlLogin.Trim();
						}
					}
				}

				appIndex = originalConnectionString.IndexOf(catalogKey);
				if (appIndex >= 0) 
				{
					appIndex = appIndex + catalogKey.Length;
					index = originalConnectionString.IndexOf(";", appIndex);
					if (index >= 0) 
					{
						databaseName = originalConnectionString.Substring(appIndex, index - appIndex);
						databaseName = databaseName.Trim();
					}
				}
				
				appIndex = originalConnectionString.IndexOf(serverKey);
				if (appIndex >= 0) 
				{
					appIndex = appIndex + serverKey.Length;
					index = originalConnectionString.IndexOf(";", appIndex);
					if (index >= 0) 
					{
						serverName = originalConnectionString.Substring(appIndex, index - appIndex);
						serverName = serverName.Trim();
					}
				}

				gt = new InsERT.GTClass();

				if (gt == null)
				{
					errMsg= "Nie udało się utworzyć obiektu GT.";
					errTitle = "Błąd uruchomienia";
					throw new System.Exception();
				}
				
				// The Dodatki object is used only to pass the password through Szyfruj before it
				// is handed to GT.
				InsERT.Dodatki DodatkiObj = new InsERT.DodatkiClass();

				if (newSecurityMode)
				{
					gt.Autentykacja = InsERT.AutentykacjaEnum.gtaAutentykacjaMieszana;
					gt.Uzytkownik = sqlLogin;
					gt.UzytkownikHaslo = DodatkiObj.Szyfruj(sqlPassword);
				}
				else
				{
					gt.Autentykacja = InsERT.AutentykacjaEnum.gtaAutentykacjaWindows;
				}
				
				gt.Serwer = serverName;
				gt.Baza = databaseName;
				gt.Produkt = InsERT.ProduktEnum.gtaProduktSubiekt;
				// The returned object is the one every later document operation in this form goes
				// through.
				m_SubiektGT = (InsERT.Subiekt) gt.Uruchom(0, 0);

				if (m_SubiektGT == null) 
				{
					errMsg= "Nie udało się utworzyć obiektu GT.";
					errTitle = "Błąd uruchomienia";
					throw new System.Exception();
				} 
				
				if (!originalConnectionString[originalConnectionString.Length-1].Equals(";"))
				{
					originalConnectionString = originalConnectionString + ";";
				}
				// The OleDb string gets a connection timeout in seconds and a session language;
				// PobierzDane sends dates as dd-MM-yyyy text, whose reading by the server depends
				// on that language.
				originalConnectionString = originalConnectionString + "Connection Timeout=100;" + "Current Language=Polish;";
				_connection = new OleDbConnection(originalConnectionString);
				// Stored only after every step above has succeeded.
				m_strPersonelIdentyfikator = A_strPersonelIdentyfikator;
			}
			catch(System.Exception ex)
			{
				// errMsg, when set by the checks above, replaces the exception's own message in
				// the box.
				m_bLoadError = true;
				System.Windows.Forms.MessageBox.Show(this, (errMsg.Length > 0) ? errMsg : ex.Message, errTitle);
			}
		}
		#endregion
		
		#region Events
		/// <summary>
		/// Runs the start-up sequence: closes at once if construction failed, checks the company
		/// tax number, resolves the current user, reads parameters, loads, filters and formats the
		/// grid, selects the first period without reloading, sorts by the first sort item and
		/// restores the window placement. The loc string records the last step reached and is shown
		/// in the error message when anything throws, after which the form closes.
		/// </summary>
		void FrmMainLoad(object sender, System.EventArgs e)
		{
			string loc = "1";
			if (m_bLoadError || _connection == null)
			{
				Close();
				return;
			}
			
			// Starts at today and is raised to the newest date found in dok__Dokument and
			// nz__Finanse; an empty table makes MAX return NULL, which arrives as DBNull and
			// leaves the value unchanged.
			DateTime maxDocDate = DateTime.Today;
			// Cutoff used below for tax numbers whose digest is not in licensedFirms.
			DateTime fakeDate = new DateTime(2018, 5, 1);
            // Hex MD5 digests compared with the digest of the company's tax number digits.
            string[] licensedFirms = new string[] {"e11170b8cbd2d74102651cb967fa28e5",
                "fbf09321614061e7185c8287f1942f7d",
                "a54153fa98ab91711990d8cd043ba287",
                "a3941180c0b5f72b19e0b5950f1308de",
                "14984b024813817d47a49be5a7b35772",
                "a25ca23bcbe1e16d85b3db64d9967764",
                "ecbe9cbdd5e4b641d5359e7fd829ac71",
                "9969c8ad2221677841fdde631d834276",
                "9d0752731cc53ea098caef769b7407b1",
                "d8b8a326f21164334c1dcd5a7a12fc58"};
            
            string symbol = string.Empty;
			string myEnterpriseNIP = string.Empty;
			int appIndex = 0;
			loc = "2";
			try
			{
				this.Cursor = Cursors.WaitCursor;
				_connection.Open();
				using(OleDbCommand cmd = _connection.CreateCommand())
				{
					// The tax number read here feeds only the comparison below and the warning
					// text.
					cmd.CommandText = "SELECT adr_NIP FROM adr__Ewid WHERE (adr_TypAdresu = 8) AND (adr_IdObiektu = 1)";
					object obj = cmd.ExecuteScalar();
					if (!Convert.IsDBNull(obj) && obj.ToString().Length > 0)
					{
						symbol = obj.ToString();
					}
					
					DateTime maxDocDate1 = DateTime.Today, 
					         maxDocDate2 = DateTime.Today;
					cmd.CommandText = "SELECT MAX(dok_DataWyst) FROM dok__Dokument";
					obj = cmd.ExecuteScalar();
					if (!Convert.IsDBNull(obj) && obj.ToString().Length > 0)
					{
						maxDocDate1 = (DateTime)obj;
					}
					cmd.CommandText = "SELECT MAX(nzf_Data) FROM nz__Finanse";
					obj = cmd.ExecuteScalar();
					if (!Convert.IsDBNull(obj) && obj.ToString().Length > 0)
					{
						maxDocDate2 = (DateTime)obj;
					}
				
					// Keeps the latest of the three dates; each comparison replaces maxDocDate
					// only with a strictly later one.
					if (DateTime.Compare(maxDocDate1, maxDocDate) > 0)
					{
						maxDocDate = maxDocDate1;
					}
					
					if (DateTime.Compare(maxDocDate2, maxDocDate) > 0)
					{
						maxDocDate = maxDocDate2;
					}
				}
				
				// Keeps only digits, so "PL 123-456-78-90" becomes "1234567890" before hashing,
				// and separators in the stored number do not change the digest.
				for (appIndex = 0; appIndex < symbol.Length; appIndex++)
				{
					if (Char.IsDigit(symbol, appIndex))
					{
						myEnterpriseNIP += symbol[appIndex];
					}
				}
				
				// With no digits the string stays empty, no listed digest equals it, and the date
				// check below decides.
				if (myEnterpriseNIP.Length > 0)
				{
					myEnterpriseNIP = MD5(myEnterpriseNIP);
				}
				
				// A tax number whose digest is not listed is accepted only while today and the
				// newest document date are both on or before the cutoff; otherwise a warning is
				// shown and the form closes.
				if (Array.FindIndex(licensedFirms, delegate(string A_strNIP) 
				                    {
				                    	return (A_strNIP == myEnterpriseNIP);
				                    }) == -1)
				{
					if ((DateTime.Today.CompareTo(fakeDate) > 0) || 
					    (maxDocDate.CompareTo(fakeDate) > 0))
					{
						System.Windows.Forms.MessageBox.Show(this, "Zestawienie nie jest przeznaczone do pracy z " + 
						                                     "podmiotem o numerze NIP " + symbol + ".", 
						                                     "Niepoprawny numer NIP", 
						                                     System.Windows.Forms.MessageBoxButtons.OK, 
						                                     System.Windows.Forms.MessageBoxIcon.Warning);
						Close();
						return;
					}
				}
				
				loc = "3";
				
				// The flag is set here so the combo change below and other handlers do not start a
				// second load.
				m_bProcessing = true;
				this.Cursor = Cursors.WaitCursor;
				lWait.Visible = true;
				this.Refresh();
				
				loc = "4";
				
				using (OleDbCommand cmd = _connection.CreateCommand()) 
				{
					loc = "5";
					// The identifier goes in as a parameter; when no active user matches,
					// ExecuteScalar returns null and m_nPersonelId keeps 0.
					cmd.CommandText = "SELECT uz_Id FROM pd_Uzytkownik WHERE (uz_Status = 1) AND (uz_Identyfikator = ?)";
					cmd.Parameters.AddWithValue("@uz_Identyfikator", m_strPersonelIdentyfikator ?? string.Empty);
					loc = "6";
					object obj = cmd.ExecuteScalar();
					loc = "7";
					if ((obj != null) && (!Convert.IsDBNull(obj)))
					{
						loc = "8";
						int.TryParse(obj.ToString(), out m_nPersonelId);
						loc = "9";
					}
				}
				
				loc = "10";
				// Parameters must be read before PobierzDane, whose query uses m_IdKatZr.
				ReadParameters();
				
				loc = "11";
				// Order matters: Filtruj sets a filter on the grid's dataView, and FormatujSiatke
				// reads that view's column indexes and table name, so both need the data source in
				// place first.
				myResultGrid.DataSource = PobierzDane();
				loc = "12";
				Filtruj();
				loc = "13";
				FormatujSiatke(myResultGrid);
				
				// m_bLoadForm makes the handler skip this change; the period fields already hold
				// today, which index 0 stands for.
				m_bLoadForm = true;
				tcmbOkres.ComboBox.SelectedIndex = 0;
				m_bLoadForm = false;
				
				loc = "14";
				SetLabelValue();
				
				loc = "15";
				
				this.ActiveControl = myResultGrid;
				
				loc = "16";
				
				myResultGrid.Focus();
				// The sort handler is attached before the first sort so the menu checks can follow
				// the grid's sort state; DropDownItems[0] is the date item, so the list starts
				// sorted by date.
				myResultGrid.SortChanged += new EventHandler(SortChanged);
				SortList(mnUporzadkuj.DropDownItems[0], null);
				
				loc = "17";
				
				m_bProcessing = false;
				this.Cursor = Cursors.Default;
				lWait.Visible = false;
				this.Refresh();
				
				loc = "18";
				
				// Reads the subkey FrmMainFormClosed writes. Missing values fall back to the
				// normal state, a position centred on the primary screen and a 950 by 350 size; a
				// 1920-pixel-wide screen and a 640-pixel-wide form give X = 640. Values that do
				// not parse as integers are ignored.
				RegistryKey sk = Registry.CurrentUser.CreateSubKey(AppRegistryKey + @"\ListaDokumentow");
				object val = sk.GetValue("State", FormWindowState.Normal);
				loc = "19";
				// The state is stored as an integer; only the maximized value is restored, and any
				// other leaves the window normal and applies the saved bounds.
				if ((FormWindowState)val == FormWindowState.Maximized)
				{
					this.WindowState = FormWindowState.Maximized;
				}
				else
				{
					loc = "20";
					if (int.TryParse(sk.GetValue("X", ((Screen.PrimaryScreen.Bounds.Width - this.Width) / 2)).ToString(), out appIndex))
					{
						this.Left = appIndex;
					}
					loc = "21";
					if (int.TryParse(sk.GetValue("Y", ((Screen.PrimaryScreen.Bounds.Height - this.Height) / 2)).ToString(), out appIndex))
					{
						this.Top = appIndex;
					}
					loc = "22";
					if (int.TryParse(sk.GetValue("Width", 950).ToString(), out appIndex))
					{
						this.Width = appIndex;
					}
					loc = "23";
					if (int.TryParse(sk.GetValue("Height", 350).ToString(), out appIndex))
					{
						this.Height = appIndex;
					}
				    loc = "24";
				}
				sk.Close();
				loc = "25";
			}
			catch(Exception ex) 
			{
				// The step number in brackets tells which part of the start-up failed; the form is
				// closed after the message.
				System.Windows.Forms.MessageBox.Show(this, "[" + loc + "] Wystąpił błąd.\n" + ex.Message, "Błąd krytyczny", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
				Close();
			}
		}
		
		void FrmMainFormClosed(object sender, FormClosedEventArgs e)
		{
			// The layout is saved once the list was formatted, under the names FrmMainLoad and
			// FormatujSiatke read it by, in the order of the grid's columns.
			if (myResultGrid.RegisterPrefsPath != null)
			{
				RegistryKey sk = Registry.CurrentUser.CreateSubKey(myResultGrid.RegisterPrefsPath);
				// RestoreBounds is used when the window is maximized or minimized so that the
				// normal-size placement is saved rather than the full-screen one.
				Rectangle bounds = (this.WindowState == FormWindowState.Normal) ? this.Bounds : this.RestoreBounds;
				// Names are matched to GridColumnStyles[i + 1], skipping the tick column at 0, so
				// this list must follow FormatujSiatke's column order: "Column7" at index 6 goes
				// to style 7, Uwagi, and "Column6" at index 7 to style 8, Zsumowane.
				string[] columnNames = new string[] {"Column1", "Column2", "NrPelnyOryg", "Column3", "Column4", "Column5", "Column7", "Column6"};
				sk.SetValue("State", (int) this.WindowState);
				sk.SetValue("X", bounds.X);
				sk.SetValue("Y", bounds.Y);
				sk.SetValue("Width", bounds.Width);
				sk.SetValue("Height", bounds.Height);
				for (int i = 0; i < columnNames.Length; i++)
				{
					sk.SetValue(columnNames[i], myResultGrid.TableStyles[0].GridColumnStyles[i + 1].Width);
				}
				sk.SetValue("RowHeight", myResultGrid.RowHeight);
				sk.Close();
			}
			// The connection is released here rather than in Dispose, and only when the
			// constructor created it.
			if (_connection != null)
			{
				if (_connection.State == ConnectionState.Open)
				{
					_connection.Close();
				}
				_connection.Dispose();
			}
			m_SubiektGT = null;
		}

		void FrmMainResizeEnd(object sender, EventArgs e)
		{
			// Centres the wait label over the grid; with the grid at top 49 and 277 high and the
			// label 33 high, Top becomes 49 + 122 = 171.
			lWait.Top = this.myResultGrid.Top + (this.myResultGrid.Height - this.lWait.Height) / 2;
			lWait.Left = this.myResultGrid.Left + (this.myResultGrid.Width - this.lWait.Width) / 2;
		}

		/// <summary>
		/// Left clicks toggle a tick through CheckUnCheckRow's hit test, which acts only in the
		/// tick column. Right clicks on a cell first make that row current, because
		/// MnZaznaczDlaKontrahentaClick reads the current row when the context menu item is chosen.
		/// </summary>
		void MyResultGridMouseClick(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				CheckUnCheckRow(true, e.X, e.Y);
			}
			else if (e.Button == MouseButtons.Right)
			{
				if (myResultGrid.HitTest(e.X, e.Y).Type == DataGrid.HitTestType.Cell)
				{
					myResultGrid.CurrentRowIndex = myResultGrid.HitTest(e.X, e.Y).Row;
					myContextMenu.Show(myResultGrid, e.X, e.Y);
				}
			}
		}

		/// <summary>
		/// Space toggles the current row with no hit test, whatever column the current cell is in.
		/// </summary>
		void MyResultGridKeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Space)
			{
				CheckUnCheckRow(false, 0, 0);
			}
		}

		void MnZakonczClick(object sender, EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Ticks every visible row sharing the current row's recipient id and unticks everything
		/// else. All table rows are cleared first, including rows hidden by the filter, while only
		/// rows in the filtered view are ticked, since Sumuj reads ticks from every table row. An
		/// empty grid, or a recipient id that is 0 or not a number, leaves the ticks unchanged.
		/// </summary>
		void MnZaznaczDlaKontrahentaClick(object sender, EventArgs e)
		{
			int idKH = 0;
			if (myResultGrid.dataView.Count < 1)
			{
				return;
			}
			if (!int.TryParse(myResultGrid.dataView[myResultGrid.CurrentRowIndex]["dok_OdbiorcaId"].ToString(), out idKH))
			{
				return;
			}
			if (idKH == 0)
			{
				return;
			}
			for (int i = 0; i < myResultGrid.dataView.Table.Rows.Count; i++)
			{
				myResultGrid.dataView.Table.Rows[i]["w_IsSelect"] = 0;
			}
			for (int i = 0; i < myResultGrid.dataView.Count; i++)
			{
				int idKH1 = 0;
				int.TryParse(myResultGrid.dataView[i]["dok_OdbiorcaId"].ToString(), out idKH1);
				if (idKH == idKH1)
				{
					myResultGrid.dataView[i]["w_IsSelect"] = 1;
				}
			}
			myResultGrid.Invalidate();
		}

		/// <summary>
		/// Same clear-then-tick order: hidden rows end up unticked and only rows passing the filter
		/// are ticked, because Sumuj collects ticks from the whole table.
		/// </summary>
		void MnZaznaczWszystkieClick(object sender, EventArgs e)
		{
			for (int i = 0; i < myResultGrid.dataView.Table.Rows.Count; i++)
			{
				myResultGrid.dataView.Table.Rows[i]["w_IsSelect"] = 0;
			}
			for (int i = 0; i < myResultGrid.dataView.Count; i++)
			{
				myResultGrid.dataView[i]["w_IsSelect"] = 1;
			}
			myResultGrid.Invalidate();
		}

		/// <summary>
		/// Clears ticks on every table row, filtered or not; the filter handlers call it after each
		/// filter change.
		/// </summary>
		void MnOdznaczWszystkieClick(object sender, EventArgs e)
		{
			for (int i = 0; i < myResultGrid.dataView.Table.Rows.Count; i++)
			{
				myResultGrid.dataView.Table.Rows[i]["w_IsSelect"] = 0;
			}
			myResultGrid.Invalidate();
		}

		void MnSumujClick(object sender, EventArgs e)
		{
			Sumuj(false);
		}
		
		void MnSumujFilesClick(object sender, EventArgs e)
		{
			Sumuj(true);
		}
		
		/// <summary>
		/// Builds one document per customer from ticked grid rows (A_bFromFiles false) or from XML
		/// files the user picks (true). Source lines are gathered into fullDocument, grouped by
		/// customer into alCustDocs and a remarks string, copied into a new document or into the
		/// oldest source document, and saved. After a save the sources are marked, deleted or given
		/// status Potwierdzony, listed files are deleted and, if enabled, a realisation document is
		/// offered. The grid is reloaded at the end and a summary shown.
		/// </summary>
		void Sumuj(bool A_bFromFiles = false)
		{
			OleDbCommand cmd = null;
			// Reused for every XML file read and written; its name becomes the root element of the
			// files written in delete mode.
			DataSet xmlDS = new DataSet("zamowienie_od_klienta");
			// Layout of the "dokument" table that XML files must contain and that delete mode
			// writes; the values arrays below fill its columns by position.
			DataView orderDocument = new DataView();
			DataView fullDocument = null;
			DataView stockView = null;
			Cursor saveCursor = this.Cursor;
			ArrayList customersList = new ArrayList();
			List<string> docFilesList = new List<string>();
			string strSql = string.Empty;
			string strDocIds = string.Empty;
			string message = string.Empty;
			bool selectCustomer = false;
			// The customer key is the address-history NIP in NIP mode and the recipient id
			// otherwise; customersList holds these keys as strings.
			string strCustomerField = m_bIdentByNIP ? "adrh_NIP" : "dok_OdbiorcaId";
			
			// From the database an empty grid ends here; the file path skips this check because
			// its lines do not come from the grid.
			if (m_bProcessing || !A_bFromFiles && myResultGrid.Count == 0)
			{
				return;
			}
			
			if ((m_IdKatZb <= 0) || (m_strKatZb.Length == 0))
			{
				System.Windows.Forms.MessageBox.Show(this, "Nie określono w parametrach kategorii zamówienia zbiorowego.", 
				                                             "Brak danych", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
				return;
			}

			orderDocument.Table = new DataTable("dokument");
			orderDocument.Table.Columns.Add(new DataColumn("w_NrPelny", typeof (System.String)));
			orderDocument.Table.Columns.Add(new DataColumn("w_OdbiorcaId", typeof (System.Int32)));
			orderDocument.Table.Columns.Add(new DataColumn("w_TowId", typeof (System.Int32)));
			orderDocument.Table.Columns.Add(new DataColumn("w_VatId", typeof (System.Int32)));
			orderDocument.Table.Columns.Add(new DataColumn("w_IloscMag", typeof (System.Decimal)));
			orderDocument.Table.Columns.Add(new DataColumn("w_Rabat", typeof (System.Decimal)));
			orderDocument.Table.Columns.Add(new DataColumn("w_WartNetto", typeof (System.Decimal)));
			orderDocument.Table.Columns.Add(new DataColumn("w_WartBrutto", typeof (System.Decimal)));
			orderDocument.Table.Columns.Add(new DataColumn("w_Opis", typeof (System.String)));
			orderDocument.Table.Columns.Add(new DataColumn("w_Uwagi", typeof (System.String)));

			if (!A_bFromFiles)
			{
				int i = 0;
				for (int j = 0; j < myResultGrid.dataView.Table.Rows.Count; j++)
				{
					// Ticked rows with an empty customer key are left out, so in NIP mode a
					// document whose address has no NIP is never summed. Example: ticked documents
					// 15 and 22 of recipient 4 and 31 of recipient 7 give strDocIds "15,22,31" and
					// customersList "4", "7".
					if ((myResultGrid.dataView.Table.Rows[j]["w_IsSelect"].ToString() == "1") && 
					    (!string.IsNullOrEmpty(myResultGrid.dataView.Table.Rows[j][strCustomerField].ToString())))
					{
						if (strDocIds.Length > 0)
						{
							strDocIds += ",";
						}
						strDocIds += myResultGrid.dataView.Table.Rows[j]["dok_Id"].ToString();
						
						if (customersList.IndexOf(myResultGrid.dataView.Table.Rows[j][strCustomerField].ToString()) == -1)
						{
							customersList.Add(myResultGrid.dataView.Table.Rows[j][strCustomerField].ToString());
						}
						
						i++;
					}
				}
				
				// i counts the documents included; fewer than two stops with a message.
				switch (i)
				{
					case 0:
						System.Windows.Forms.MessageBox.Show(this, "Nie wybrano żadnego dokumentu.", 
						                                             "Brak danych", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
						return;
					case 1:
						System.Windows.Forms.MessageBox.Show(this, "Wybrano do sumowania tylko jeden dokument.", 
						                                             "Brak danych", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
						return;
				}
			}
			else
			{
				// The dialog opens in the user data folder, where delete mode writes its XML
				// files.
				myOpenFileDialog.InitialDirectory = ControlTools.GetUserDataPath();
				if (myOpenFileDialog.ShowDialog(this) != DialogResult.OK)
				{
					return;
				}

				switch (myOpenFileDialog.FileNames.Length)
				{
					case 0:
						System.Windows.Forms.MessageBox.Show(this, "Nie wybrano żadnego pliku z dokumentem.", 
						                                             "Brak danych", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
						return;
					case 1:
						System.Windows.Forms.MessageBox.Show(this, "Wybrano do sumowania tylko jeden plik z dokumentem.", 
						                                             "Brak danych", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
						return;
					default:
						// File lines go into a table with the columns the database query returns,
						// except w_NIP; w_DokId is 0 for every file line and dok_NrPelnyOryg stays
						// empty, so remarks fall back to w_NrPelny.
						fullDocument = new DataView();
						fullDocument.Table = new DataTable("tabela");
						fullDocument.Table.Columns.Add(new DataColumn("w_IloscMag", typeof (System.Decimal)));
						fullDocument.Table.Columns.Add(new DataColumn("w_Rabat", typeof (System.Decimal)));
						fullDocument.Table.Columns.Add(new DataColumn("w_VatId", typeof (System.Int32)));
						fullDocument.Table.Columns.Add(new DataColumn("w_TowId", typeof (System.Int32)));
						fullDocument.Table.Columns.Add(new DataColumn("w_WartBrutto", typeof (System.Decimal)));
						fullDocument.Table.Columns.Add(new DataColumn("w_WartNetto", typeof (System.Decimal)));
						fullDocument.Table.Columns.Add(new DataColumn("w_NrPelny", typeof (System.String)));
						fullDocument.Table.Columns.Add(new DataColumn("w_Opis", typeof (System.String)));
						fullDocument.Table.Columns.Add(new DataColumn("w_OdbiorcaId", typeof (System.Int32)));
						fullDocument.Table.Columns.Add(new DataColumn("w_DokId", typeof (System.Int32)));
						fullDocument.Table.Columns.Add(new DataColumn("w_Uwagi", typeof (System.String)));
						fullDocument.Table.Columns.Add(new DataColumn("dok_NrPelnyOryg", typeof (System.String)));
						
						foreach(string strFileName in myOpenFileDialog.FileNames)
						{
							// The DataSet and the reused table are emptied before each file so
							// rows never carry over between files.
							xmlDS.Clear();
							xmlDS.Tables.Clear();
							orderDocument.Table.Clear();
							
							try
							{
								// A file with no "dokument" table, or without one of the columns
								// read below, throws here, is reported as invalid and is not added
								// to docFilesList, so it is never deleted later.
								xmlDS.ReadXml(strFileName, XmlReadMode.ReadSchema);
								orderDocument.Table = xmlDS.Tables["dokument"].Copy();
								
								fullDocument.Table.BeginLoadData();
								
								for (int j = 0; j < orderDocument.Count; j++)
								{
									object[] values = new object[fullDocument.Table.Columns.Count];
									values[0] = orderDocument[j]["w_IloscMag"];
									values[1] = orderDocument[j]["w_Rabat"];
									values[2] = orderDocument[j]["w_VatId"];
									values[3] = orderDocument[j]["w_TowId"];
									values[4] = orderDocument[j]["w_WartBrutto"];
									values[5] = orderDocument[j]["w_WartNetto"];
									values[6] = orderDocument[j]["w_NrPelny"];
									values[7] = orderDocument[j]["w_Opis"];
									values[8] = orderDocument[j]["w_OdbiorcaId"];
									values[9] = 0;
									// Files without a w_Uwagi column give an empty remark.
									values[10] = (orderDocument.Table.Columns.IndexOf("w_Uwagi") > -1) ? orderDocument[j]["w_Uwagi"] : string.Empty;
									fullDocument.Table.Rows.Add(values);
								}
								
								fullDocument.Table.EndLoadData();
								// Only a file read in full is deleted after the merge.
								docFilesList.Add(strFileName);
								
								// A file's customer comes from its first row only.
								if ((orderDocument.Count > 0) && 
								    (customersList.IndexOf(orderDocument[0]["w_OdbiorcaId"].ToString()) == -1))
								{
									customersList.Add(orderDocument[0]["w_OdbiorcaId"].ToString());
								}
							}
							catch (Exception)
							{
								System.Windows.Forms.MessageBox.Show(this, "Niepoprawny format pliku " + strFileName, 
							                                        "Niepoprawny plik", System.Windows.Forms.MessageBoxButtons.OK, 
							                                        System.Windows.Forms.MessageBoxIcon.Exclamation);
							}
						}
						// Stops when no file gave any line, for example when every file was
						// invalid.
						if (fullDocument.Count == 0)
						{
							System.Windows.Forms.MessageBox.Show(this, "Brak danych do wystawienia zamówienia.", 
							                                             "Brak danych", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
							return;
						}
						break;
				}
			}
			
			// Set only after the checks above; the one later early return clears it again, and the
			// end of the method clears it before reloading.
			m_bProcessing = true;

			// With grouping off and more than one customer, the user picks a recipient in
			// Subiekt's list; the first valid id replaces the whole list and selectCustomer makes
			// all lines go into one document for it. If nothing valid is picked, the list stays as
			// it was and one document per customer follows.
			if (!m_bGroupKh && customersList.Count > 1)
			{
				int idCustomer = 0;
				InsERT.KontrahenciLista customerList = m_SubiektGT.Kontrahenci.Wybierz();
				customerList.FiltrRodzaj = InsERT.FiltrKontrahentRodzajEnum.gtaFiltrKhRodzajOdbiorca;
				customerList.Wyswietl();
				foreach (object item in customerList.ZaznaczoneId())
				{
					if (int.TryParse(item.ToString(), out idCustomer) && idCustomer > 0)
					{
						customersList.Clear();
						customersList.Add(idCustomer.ToString());
						selectCustomer = true;
						break;
					}
				}
			}

			if (customersList.Count == 0)
			{
				System.Windows.Forms.MessageBox.Show(this, "Nie wybrano kontrahenta.", 
				                                             "Brak danych", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
				m_bProcessing = false;
				return;
			}
			
			this.Cursor = Cursors.WaitCursor;
			lWait.Visible = true;
			this.Refresh();
			
			if (!A_bFromFiles)
			{
				// w_TowId is turned from NULL into 0, and w_NIP is filled only in NIP mode, with
				// an empty string otherwise. Ordering by date, number and id keeps each document's
				// lines together, which delete mode's file writing relies on, and puts each
				// customer's oldest document first, which sum-to-oldest relies on.
				strSql = "SELECT ob_IloscMag AS w_IloscMag, ob_Rabat AS w_Rabat, ob_VatId AS w_VatId, ISNULL(ob_TowId, 0) AS w_TowId,";
				strSql += " ob_WartBrutto AS w_WartBrutto, ob_WartNetto AS w_WartNetto, dok_NrPelny AS w_NrPelny, ob_Opis AS w_Opis,dok_NrPelnyOryg,";
				strSql += " dok_OdbiorcaId AS w_OdbiorcaId, dok_Id AS w_DokId, " + (m_bIdentByNIP ? "adrh_NIP" : "''") + " AS w_NIP, dok_Uwagi AS w_Uwagi FROM dok_Pozycja";
				strSql += " INNER JOIN dok__Dokument ON dok_Pozycja.ob_DokHanId = dok__Dokument.dok_Id";
				
				if (m_bIdentByNIP)
				{
					strSql += " INNER JOIN adr_Historia ON dok__Dokument.dok_OdbiorcaAdreshId=adr_Historia.adrh_Id";
				}
				
				// strDocIds holds only dok_Id values from the grid, joined with commas, for
				// example "15,22,31".
				strSql += " WHERE dok_Id IN (" + strDocIds + ")";
				strSql += " ORDER BY dok_DataWyst, dok_Nr, dok_Id";
				fullDocument = GetDataView(_connection, strSql);
			}

			// dla wszystkich klientów z listy
			for (int l = 0; l < customersList.Count; l++)
			{
				// Distinct source document ids of this customer in view order, so index 0 is the
				// oldest; strDocUwagi gathers their numbers and remarks for the new document.
				ArrayList alCustDocs = new ArrayList();
				int customerId = 0;
				int docId = -1;
				string strDocUwagi = string.Empty;

				if (!A_bFromFiles)
				{
					// From the database this list holds only the files written for the current
					// customer. From files it keeps every file read and is cleared after the first
					// successful save, so all files are deleted together with the first customer's
					// document.
					docFilesList.Clear();
				}

				if (m_bIdentByNIP && !A_bFromFiles && !selectCustomer)
				{
					// In NIP mode ticked database rows are filtered by tax number. Several
					// recipient ids can share one NIP, so a single recipient id must be chosen for
					// the new order. Files and a picked customer hold recipient ids instead.
					fullDocument.RowFilter = "w_NIP = '" + customersList[l].ToString() + "'";
					int id = 0;
					// Summing to the oldest takes the recipient id of the first filtered row, the
					// oldest document; otherwise the smallest id among the rows wins, so ids 12, 5
					// and 9 give 5.
					if (m_bSumToOldest)
					{
						if (fullDocument.Count > 0)
						{
							int.TryParse(fullDocument[0]["w_OdbiorcaId"].ToString(), out customerId);
						}
					}
					else
					{
						for (int n = 0; n < fullDocument.Count; n++) 
						{
							id = 0;
							int.TryParse(fullDocument[n]["w_OdbiorcaId"].ToString(), out id);
							if (customerId == 0 || id < customerId)
							{
								customerId = id;
							}
						}
					}
				}
				else
				{
					// A picked customer leaves RowFilter unset, so every line of fullDocument goes
					// into that customer's single document.
					int.TryParse(customersList[l].ToString(), out customerId);
					if (!selectCustomer)
					{
						fullDocument.RowFilter = "w_OdbiorcaId = " + customerId.ToString();
					}
				}

				// Each distinct document adds its original number, or its own number when that is
				// empty, separated by ";". With m_bSumUwagi a non-empty remark goes in front with
				// " - ": remark "pilne" on "A 1" and none on "A 2" give "pilne - A 1;A 2". From
				// files every line has w_DokId 0, so only the first line's number is added.
				for (int n = 0; n < fullDocument.Count; n++)
				{
					if (alCustDocs.IndexOf(fullDocument[n]["w_DokId"].ToString()) == -1)
					{
						alCustDocs.Add(fullDocument[n]["w_DokId"].ToString());
						if (m_bSumUwagi && !string.IsNullOrEmpty(fullDocument[n]["w_Uwagi"].ToString()))
						{
							if (strDocUwagi.Length > 0)
							{
								strDocUwagi += ";";
							}
							
							strDocUwagi += fullDocument[n]["w_Uwagi"] + " - " + (string.IsNullOrEmpty(fullDocument[n]["dok_NrPelnyOryg"].ToString()) ? fullDocument[n]["w_NrPelny"].ToString() : fullDocument[n]["dok_NrPelnyOryg"].ToString());
						}
						else
						{
							if (strDocUwagi.Length > 0)
							{
								strDocUwagi += ";";
							}
							strDocUwagi += (string.IsNullOrEmpty(fullDocument[n]["dok_NrPelnyOryg"].ToString()) ? fullDocument[n]["w_NrPelny"].ToString() : fullDocument[n]["dok_NrPelnyOryg"].ToString());
						}
					}
				}
				
				// wszystkie dokumenty stosuje do zarezerwowania lub usuwania
				
				if (!A_bFromFiles)
				{
					// With deleting enabled, each source document's lines are written to their own
					// XML file before the sources are removed; the reserve flag alone does nothing
					// in this block.
					if (m_bReserve || m_bDeleteZr)
					{
						if (m_bDeleteZr)
						{
							string strTxtNr = string.Empty;
							string strXmlFileName = string.Empty;
							// Rows arrive grouped by document number; a change of number writes
							// the previous group and starts a new file name. Invalid file-name
							// characters become '_', so "A/7" is saved as "A_7.xml" in the user
							// data folder. The last group is written after the loop.
							for (int n = 0; n < fullDocument.Count; n++)
							{
								if (strTxtNr != fullDocument[n]["w_NrPelny"].ToString())
								{
									if (strTxtNr.Length > 0)
									{
										// A copy is added because a table can belong to only one
										// DataSet; Tables.Clear afterwards frees the DataSet for
										// the next file. Files written here are deleted once the
										// new document is saved, so they remain only when saving
										// fails.
										xmlDS.Tables.Add(orderDocument.Table.Copy());
										xmlDS.WriteXml(strXmlFileName, XmlWriteMode.WriteSchema);
										docFilesList.Add(strXmlFileName);
										xmlDS.Tables.Clear();
									}
									strXmlFileName = fullDocument[n]["w_NrPelny"].ToString();
									char[] invChars = Path.GetInvalidFileNameChars();
									foreach (char invChar in invChars)
									{
										strXmlFileName = strXmlFileName.Replace(invChar, '_');
									}
									strXmlFileName = ControlTools.GetUserDataPath() + strXmlFileName + ".xml";
									orderDocument.Table.Clear();
								}
								strTxtNr = fullDocument[n]["w_NrPelny"].ToString();
								
								orderDocument.Table.BeginLoadData();
								// Values follow orderDocument's column order set at the start of
								// the method.
								object[] values = new object[orderDocument.Table.Columns.Count];
								values[0] = fullDocument[n]["w_NrPelny"];
								values[1] = fullDocument[n]["w_OdbiorcaId"];
								values[2] = fullDocument[n]["w_TowId"];
								values[3] = fullDocument[n]["w_VatId"];
								values[4] = fullDocument[n]["w_IloscMag"];
								values[5] = fullDocument[n]["w_Rabat"];
								values[6] = fullDocument[n]["w_WartNetto"];
								values[7] = fullDocument[n]["w_WartBrutto"];
								values[8] = fullDocument[n]["w_Opis"];
								values[9] = fullDocument[n]["w_Uwagi"];
								orderDocument.Table.Rows.Add(values);
								orderDocument.Table.EndLoadData();
							}
							if (strTxtNr.Length > 0)
							{
								xmlDS.Tables.Add(orderDocument.Table.Copy());
								xmlDS.WriteXml(strXmlFileName, XmlWriteMode.WriteSchema);
								docFilesList.Add(strXmlFileName);
								xmlDS.Tables.Clear();
							}
						}                                   
					}
				}
				
				// tworzę nagłówek nowego dokumentu
				
				InsERT.SuDokument newSuDocument = null;
				InsERT.SuPozycja newSuPozycja = null;
				string strUzytkownik = string.Empty;
				
				// The issuer name is the first and last name of the user resolved on load.
				InsERT.Uzytkownik uzytkownik = (InsERT.Uzytkownik) m_SubiektGT.Uzytkownicy.Wczytaj(m_nPersonelId);
				
				if (uzytkownik != null)
				{
					strUzytkownik = uzytkownik.Imie.ToString() + " " + uzytkownik.Nazwisko.ToString();
				}
				
				// Summing to the oldest loads the customer's oldest document and adds the other
				// documents' lines to it; if it no longer exists newSuDocument stays null and this
				// customer gets no document. Otherwise a new document of type ZSF is added.
				int existSumDoc = 0;
				if (m_bSumToOldest && alCustDocs.Count > 0)
				{
					int.TryParse(alCustDocs[0].ToString(), out existSumDoc);
					if (m_SubiektGT.Dokumenty.Istnieje(existSumDoc))
					{
						newSuDocument = (InsERT.SuDokument) m_SubiektGT.Dokumenty.Wczytaj(existSumDoc);
					}
				}
				else
				{
					newSuDocument = (InsERT.SuDokument) m_SubiektGT.Dokumenty.Dodaj(InsERT.SubiektDokumentEnum.gtaSubiektDokumentZSF);
				}
				
				if (newSuDocument != null)
				{
					// Automatic recalculation is off while lines are added; Przelicz runs once
					// before saving.
					newSuDocument.AutoPrzeliczanie = false;
					newSuDocument.KategoriaId = m_IdKatZb;
					newSuDocument.KontrahentId = customerId;
					// Remarks are cut to their first 500 characters.
					newSuDocument.Uwagi = (strDocUwagi.Length > 500) ? strDocUwagi.Substring(0, 500) : strDocUwagi;
					newSuDocument.Wystawil = strUzytkownik.Trim();
					
					// The reserve option gives the new document status WRealizacji, otherwise
					// Potwierdzony; the realisation step below skips the stock check for the
					// former.
					if (m_bReserve)
					{
						newSuDocument.StatusDokumentu = InsERT.SubiektDokumentStatusEnum.gtaSubiektDokumentStatusWRealizacji;
					}
					else
					{
						newSuDocument.StatusDokumentu = InsERT.SubiektDokumentStatusEnum.gtaSubiektDokumentStatusPotwierdzony;
					}
					
					myProgressBar.Minimum = 0;
					// The bar counts every filtered line, including skipped lines of the document
					// being appended to.
					myProgressBar.Maximum = fullDocument.Count;
					myProgressBar.Value = myProgressBar.Minimum;
					myProgressBar.Visible = true;
					this.Refresh();
					// dla wszystkich otwartych zamówień i pozycji dodaje nowe pozycje
					
					for (int n = 0; n < fullDocument.Count; n++)
					{
						myProgressBar.Value += 1;
						this.Refresh();
						// Lines that already belong to the document being appended to are skipped.
						if (m_bSumToOldest)
						{
							docId = 0;
							int.TryParse(fullDocument[n]["w_DokId"].ToString(), out docId);
							if (docId == existSumDoc)
							{
								continue;
							}
						}
						int towId = -1, vatId = 0;
						decimal quantity = 0, discount = 0, netValue = 0, grossValue = 0;
						string strTowarOpis = string.Empty, 
						strTowarNazwa = string.Empty, 
						strTowarPKWiU = string.Empty;
						// int.TryParse leaves 0 when parsing fails, so an empty id also takes the
						// one-off service branch and only a negative id skips the line. For id 0
						// the description splits on line breaks: the first line is the name, text
						// after the last break the PKWiU, and the lines between the description.
						// "Name\nA\nB\nP" gives name "Name", PKWiU "P" and description "A\nB";
						// with a single break the description keeps the whole text.
						int.TryParse(fullDocument[n]["w_TowId"].ToString(), out towId);
						
						if (towId >= 0)
						{
							strTowarOpis = fullDocument[n]["w_Opis"].ToString();
							if (towId == 0)
							{
								int idx = strTowarOpis.IndexOf('\n');
								if (idx > -1)
								{
									strTowarNazwa = strTowarOpis.Substring(0, idx);
									int idx2 = strTowarOpis.LastIndexOf('\n');
									if ((idx2 > -1) && ((idx2 + 1) < strTowarOpis.Length))
									{
										strTowarPKWiU = strTowarOpis.Substring(idx2 + 1);
									}
									if ((idx2 > -1) && (idx2 > idx))
									{
										strTowarOpis = strTowarOpis.Substring(idx + 1, (idx2 - idx - 1));
									}
								}
								
								newSuPozycja = (InsERT.SuPozycja) newSuDocument.Pozycje.DodajUslugeJednorazowa();
								newSuPozycja.UslJednNazwa = strTowarNazwa;
								newSuPozycja.UslJednPKWiU = strTowarPKWiU;
							}
							else
							{
								newSuPozycja = (InsERT.SuPozycja) newSuDocument.Pozycje.Dodaj(towId);
							}
							
							// Numbers that fail to parse become 0; each is parsed from its own
							// ToString in the same culture.
							newSuPozycja.Opis = strTowarOpis;
							decimal.TryParse(fullDocument[n]["w_IloscMag"].ToString(), out quantity);
							newSuPozycja.IloscJm = quantity;
							decimal.TryParse(fullDocument[n]["w_Rabat"].ToString(), out discount);
							newSuPozycja.RabatProcent = discount;
							int.TryParse(fullDocument[n]["w_VatId"].ToString(), out vatId);
							newSuPozycja.VatId = vatId;
							decimal.TryParse(fullDocument[n]["w_WartNetto"].ToString(), out netValue);
							newSuPozycja.WartoscNettoPoRabacie = netValue;
							decimal.TryParse(fullDocument[n]["w_WartBrutto"].ToString(), out grossValue);
							newSuPozycja.WartoscBruttoPoRabacie = grossValue;
						}
					}
					// zapisuje zamówienie
					
					try
					{
						// Any exception from saving through the realisation step is shown and ends
						// the loop over customers, so later customers get no document; the source
						// changes below run only after a successful save.
						newSuDocument.Przelicz();
						newSuDocument.Zapisz();
						// A full number on the saved document is taken as success.
						if (newSuDocument.NumerPelny != null)
						{
							// When sources are kept, ControlTools.SymbolZest is put before each
							// one's dok_DstNrPelny: NULL becomes the symbol alone, and "X" becomes
							// the symbol, a space and "X". PobierzDane derives w_Status and the
							// Zsumowane column from that text.
							if (!m_bDeleteZr)
							{
								// zaznaczam w starych dokumentach
								using(cmd = new OleDbCommand())
								{
									string strDocList = string.Empty;
									cmd.Connection = _connection;
									for (int n = 0; n < alCustDocs.Count; n++)
									{
										if (strDocList.Length > 0)
										{
											strDocList += ",";
										}
										strDocList += alCustDocs[n];
									}
									
									if (strDocList.Length > 0)
									{
										cmd.CommandText = "UPDATE dok__Dokument SET dok_DstNrPelny = LTRIM(RTRIM('" + ControlTools.SymbolZest + "' + ' ' + ISNULL(dok_DstNrPelny, ''))) WHERE dok_Id IN (" + strDocList + ")";
										cmd.ExecuteNonQuery();
									}
								}
							}
							
							// usuwam stare dokumenty
							for (int n = 0; n < alCustDocs.Count; n++)
							{
								// In sum-to-oldest mode the oldest document is the target and is
								// left alone. Deleting removes each other source, reserve mode
								// sets it back to Potwierdzony, and otherwise it is only loaded
								// and closed; id 0, as from files, is skipped.
								if (m_bSumToOldest && (n == 0))
								{
									continue;
								}
								docId = 0;
								int.TryParse(alCustDocs[n].ToString(), out docId);
								if (docId != 0)
								{
									InsERT.SuDokument tmpSuDokument = null;
									if (m_SubiektGT.Dokumenty.Istnieje(docId))
									{
										tmpSuDokument = (InsERT.SuDokument) m_SubiektGT.Dokumenty.Wczytaj(docId);
										if (tmpSuDokument != null)
										{
											if (m_bDeleteZr)
											{
												tmpSuDokument.Usun(false);
											}
											else if (m_bReserve)
											{
												tmpSuDokument.StatusDokumentu = InsERT.SubiektDokumentStatusEnum.gtaSubiektDokumentStatusPotwierdzony;
												tmpSuDokument.Zapisz();
											}
											tmpSuDokument.Zamknij();
											tmpSuDokument = null;
										}
									}
								}
							}

							// usuwam pliki XML z listy
							foreach (string strTxtFileName in docFilesList)
							{
								// Deletes the listed XML files that still exist.
								if (File.Exists(strTxtFileName))
								{
									File.Delete(strTxtFileName);
								}
							}
							
							// informuję użytkownika
							
							if (message.Length > 0)
							{
								message += "\n";
							}
							
							// The summary gains one line per customer.
							message += "Utworzone zostało nowe zamówienie " + newSuDocument.NumerPelny.ToString() + ".";
							
							docFilesList.Clear();
							
							// The realisation dialog chooses FS, priced from net values, or PAi or
							// PA, priced from gross values.
							if (m_bCreateDoc)
							{
								using(frmRealizacja frmR = new frmRealizacja(newSuDocument.NumerPelny.ToString()))
								{
									frmR.ShowDialog(this);
									if (frmR.DialogResult == DialogResult.OK)
									{
										InsERT.SuDokument realizationSuDocument = null;
										bool notEnoughGoods = false;
										switch (frmR.Realizacja)
										{
											case eRealizacja.FS:
												realizationSuDocument = (InsERT.SuDokument) m_SubiektGT.Dokumenty.Dodaj(InsERT.SubiektDokumentEnum.gtaSubiektDokumentFS);
												realizationSuDocument.LiczonyOdCenNetto = true;
												break;
											case eRealizacja.PAi:
												realizationSuDocument = (InsERT.SuDokument) m_SubiektGT.Dokumenty.Dodaj(InsERT.SubiektDokumentEnum.gtaSubiektDokumentPAI);
												realizationSuDocument.LiczonyOdCenBrutto = true;
												break;
											case eRealizacja.PA:
												realizationSuDocument = (InsERT.SuDokument) m_SubiektGT.Dokumenty.Dodaj(InsERT.SubiektDokumentEnum.gtaSubiektDokumentPA);
												realizationSuDocument.LiczonyOdCenBrutto = true;
												break;
										}
										
										// Scans the order's lines and stops at the first one short
										// of stock.
										foreach (InsERT.SuPozycja pozycja in newSuDocument.Pozycje)
										{
											double stan = 0, wymaga = 0;
											int towar = 0, towarRodzaj = 0;
											int.TryParse(pozycja.TowarRodzaj.ToString(), out towarRodzaj);
											int.TryParse(pozycja.TowarId.ToString(), out towar);
											// Stock is checked only for catalogue goods, not for
											// one-off services or goods of kind 2. It is also
											// skipped when the order is in realisation, as it is
											// with reservation on.
											if (pozycja.UslugaJednorazowa || towar != 0)
											{
												if (!pozycja.UslugaJednorazowa && towarRodzaj != 2 && newSuDocument.StatusDokumentu != InsERT.SubiektDokumentStatusEnum.gtaSubiektDokumentStatusWRealizacji)
												{
													// Stock is read once per Sumuj call as quantity
													// minus reserved quantity in Subiekt's current
													// warehouse, then filtered per item.
													if (stockView == null)
													{
														// SQL do sprawdzenia czy towar dostępny do realizacji
														strSql = "SELECT st_TowId, (st_Stan-st_StanRez) AS w_Stan FROM tw_Stan";
														strSql += " WHERE st_MagId = " + m_SubiektGT.MagazynId;
														stockView = GetDataView(_connection, strSql);
													}
													
													stockView.RowFilter = "st_TowId = " + towar;
													// An item with no stock row counts as short, as does
													// a stock of 0 or below the required amount: 5 in
													// stock against 6 required fails.
													if (stockView.Count == 0)
													{
														notEnoughGoods = true;
														break;
													}
													
													double.TryParse(pozycja.IloscJm.ToString(), out wymaga);
													double.TryParse(stockView[0]["w_Stan"].ToString(), out stan);
													if ((stan == 0) || (stan < wymaga))
													{
														notEnoughGoods = true;
														break;
													}
												}
											}
										}
										if (!notEnoughGoods)
										{
											// The realisation document is built on the saved order
											// and shown; its number goes into the summary.
											realizationSuDocument.NaPodstawie(newSuDocument.Identyfikator);
											realizationSuDocument.Wyswietl(false);
											message = message + " - Zrealizowane dokumentem " + realizationSuDocument.NumerPelny + ".";
										}
										else
										{
											message += " - Zbyt mała ilość towaru w magazynie do zrealizowania zamówienia.";
										}
										// Closed whether or not the realisation was made.
										realizationSuDocument.Zamknij();
									}
								}
							}
						}
						
						// Closes the new document object; reached only when nothing above threw.
						newSuDocument.Zamknij();
					}
					catch(Exception ex)
					{
						System.Windows.Forms.MessageBox.Show(this, ex.Message, "Błąd", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
						l = customersList.Count;
						break;
					}
				}
			}

			// m_bProcessing must be false before MnOdswiezClick, which otherwise returns without
			// reloading; the reload also clears all ticks.
			lWait.Visible = false;
			myProgressBar.Visible = false;
			this.Cursor = saveCursor;
			this.Refresh();
			m_bProcessing = false;
			MnOdswiezClick(null, null);
			
			if (message.Length > 0) 
			{
				System.Windows.Forms.MessageBox.Show(this, message, "Podsumowanie", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
			}
		}

		/// <summary>
		/// Returns when no filter is active. Otherwise closes and drops the filter dialog so
		/// Filtruj sees null and keeps only its base condition, then unticks all rows.
		/// </summary>
		void MnDeleteFilterClick(object sender, EventArgs e)
		{
			if (mnDeleteFilter.Checked)
			{
				return;
			}
			mnFilter.Checked = false;
			mnDeleteFilter.Checked = true;
			tbFilter.Checked = false;
			tbDeleteFilter.Checked = true;
			if (m_Filter != null)
			{
				m_Filter.Close();
				m_Filter = null;
			}
			Filtruj();
			MnOdznaczWszystkieClick(null, null);
		}

		/// <summary>
		/// Reuses the dialog so it reopens with earlier values. OK applies the filter and unticks
		/// all rows; cancel removes the filter, which MnDeleteFilterClick does because
		/// mnDeleteFilter was just unchecked here.
		/// </summary>
		void MnFilterClick(object sender, EventArgs e)
		{
			mnFilter.Checked = true;
			mnDeleteFilter.Checked = false;
			tbFilter.Checked = true;
			tbDeleteFilter.Checked = false;
			if (m_Filter == null)
			{
				m_Filter = new frmFilter();
			}
			m_Filter.ShowDialog(this);
			if (m_Filter.DialogResult == DialogResult.OK)
			{
				Filtruj();
				MnOdznaczWszystkieClick(null, null);
			}
			else
			{
				MnDeleteFilterClick(null, null);
			}
		}

		/// <summary>
		/// Remembers the current row's dok_Id, reloads, filters and sorts again, then reselects
		/// that document through SafeSelect; with an empty grid the id is -1. Ticks are lost
		/// because PobierzDane returns w_IsSelect 0 on every row.
		/// </summary>
		void MnOdswiezClick(object sender, EventArgs e)
		{
			long selId = -1;
			if (m_bProcessing)
			{
				return;
			}
			m_bProcessing = true;
			lWait.Visible = true;
			this.Refresh();
			if (myResultGrid.dataView.Count > 0)
			{
				long.TryParse(myResultGrid.dataView[myResultGrid.CurrentCell.RowNumber]["dok_Id"].ToString(), out selId);
			}
			myResultGrid.dataView = null;
			myResultGrid.DataSource = PobierzDane();
			Filtruj();
			// SortedColumn counts headed columns from 1 while menu items count from 0, so the item
			// at SortedColumn - 1 re-applies the current sort column.
			SortList(mnUporzadkuj.DropDownItems[myResultGrid.SortedColumn - 1], null);
			myResultGrid.SafeSelect("dok_Id", selId.ToString());
			m_bProcessing = false;
			lWait.Visible = false;
			this.Refresh();
		}

		/// <summary>
		/// New parameters can change the category filter, so the grid is reloaded after they are
		/// read.
		/// </summary>
		void MnParametryClick(object sender, EventArgs e)
		{
			if (m_bProcessing)
			{
				return;
			}
			frmParametry frmP = new frmParametry(_connection);
			frmP.ShowDialog(this);
			if (frmP.DialogResult == DialogResult.OK)
			{
				ReadParameters();
				MnOdswiezClick(null, null);
			}
		}

		/// <summary>
		/// Sets the period for the chosen entry and reloads the grid; the change is ignored while
		/// m_bLoadForm or m_bProcessing is set.
		/// </summary>
		void TcmbOkresSelectedIndexChanged(object sender, EventArgs e)
		{
			if (m_bLoadForm)
			{
				return;
			}
			if (m_bProcessing)
			{
				return;
			}
			m_bNotSetDate = false;
			frmOkres frmO;
			switch (tcmbOkres.ComboBox.SelectedIndex)
			{
				case 0: // bieżący dzień
					m_dtDateFrom = DateTime.Today;
					m_dtDateTo = DateTime.Today;
					break;
				// (DayOfWeek + 6) % 7 is the number of days since Monday: Wednesday, 3, gives 2
				// and Sunday, 0, gives 6.
				case 1: // bieżący tydzień
					// Monday
					m_dtDateFrom = DateTime.Today.AddDays(-1 * ((Convert.ToInt32(DateTime.Today.DayOfWeek) + 6) % 7));
					// Sunday
					m_dtDateTo = m_dtDateFrom.AddDays(6);
					break;
				case 2: // bieżący miesiąc
					// On the 17th of a 30-day month the start goes back 16 days to the 1st and the
					// end forward 13 days to the 30th.
					m_dtDateFrom = DateTime.Today.AddDays(-1 * DateTime.Today.Day + 1);
					m_dtDateTo = DateTime.Today.AddDays(DateTime.DaysInMonth(DateTime.Today.Year, DateTime.Today.Month) - DateTime.Today.Day);
					break;
				case 3: // bieżący kwartał
					// Quarter bounds are fixed by month number.
					switch (DateTime.Today.Month)
					{
						case 1:
						case 2:
						case 3:
							m_dtDateFrom = new DateTime(DateTime.Today.Year, 1, 1);
							m_dtDateTo = new DateTime(DateTime.Today.Year, 3, 31);
							break;
						case 4:
						case 5:
						case 6:
							m_dtDateFrom = new DateTime(DateTime.Today.Year, 4, 1);
							m_dtDateTo = new DateTime(DateTime.Today.Year, 6, 30);
							break;
						case 7:
						case 8:
						case 9:
							m_dtDateFrom = new DateTime(DateTime.Today.Year, 7, 1);
							m_dtDateTo = new DateTime(DateTime.Today.Year, 9, 30);
							break;
						case 10:
						case 11:
						case 12:
							m_dtDateFrom = new DateTime(DateTime.Today.Year, 10, 1);
							m_dtDateTo = new DateTime(DateTime.Today.Year, 12, 31);
							break;
					}
					break;
				case 4: // bieżący rok
					m_dtDateFrom = new DateTime(DateTime.Today.Year, 1, 1);
					m_dtDateTo = new DateTime(DateTime.Today.Year, 12, 31);
					break;
				case 5: // ostatnie 7 dni
					// Seven days back from today, so the range covers eight calendar days
					// including today; the 30-day entry likewise covers 31.
					m_dtDateFrom = DateTime.Today.AddDays(-7);
					m_dtDateTo = DateTime.Today;
					break;
				case 6: // ostatnie 30 dni
					m_dtDateFrom = DateTime.Today.AddDays(-30);
					m_dtDateTo = DateTime.Today;
					break;
				case 7: // dowolny miesiąc
					// frmOkres gets true for a month choice and false for a free range, and starts
					// from the current period.
					frmO = new frmOkres(true, m_dtDateFrom, m_dtDateTo);
					if (frmO.ShowDialog(this) == DialogResult.OK)
					{
						m_dtDateFrom = frmO.GetDateFrom();
						m_dtDateTo = frmO.GetDateTo();
					}
					else
					{
						// On cancel the previous entry is put back with m_bLoadForm set, so no
						// reload happens and the dates stay as they were.
						m_bLoadForm = true;
						tcmbOkres.ComboBox.SelectedIndex = m_iLastSelected;
						m_bLoadForm = false;
						return;
					}
					break;
				case 8: // dowolny okres
					frmO = new frmOkres(false, m_dtDateFrom, m_dtDateTo);
					if (frmO.ShowDialog(this) == DialogResult.OK)
					{
						m_dtDateFrom = frmO.GetDateFrom();
						m_dtDateTo = frmO.GetDateTo();
					}
					else
					{
						m_bLoadForm = true;
						tcmbOkres.ComboBox.SelectedIndex = m_iLastSelected;
						m_bLoadForm = false;
						return;
					}
					break;
				case 9: // nieokreślony
					m_bNotSetDate = true;
					break;
			}
			this.Cursor = Cursors.WaitCursor;
			m_bProcessing = true;
			lWait.Visible = true;
			this.Refresh();
			// Same reload order as at start-up: data, filter, then sort.
			myResultGrid.DataSource = PobierzDane();
			Filtruj();
			SortList(mnUporzadkuj.DropDownItems[myResultGrid.SortedColumn - 1], null);
			m_bProcessing = false;
			lWait.Visible = false;
			this.Refresh();
			this.Cursor = Cursors.Default;
			// Recorded only after a successful reload so that a cancel can restore it.
			m_iLastSelected = tcmbOkres.ComboBox.SelectedIndex;
			SetLabelValue();
		}

		/// <summary>
		/// Sums the widths of the columns before the named one to get its left edge and returns
		/// that edge with the column's width; y and height are 0. A name not found gives the total
		/// width and width 0.
		/// </summary>
		Rectangle GetColumnBounds(string name)
		{
			int x = 0, width = 0;
			foreach (DataGridColumnStyle column in myResultGrid.TableStyles[0].GridColumnStyles)
			{
				if (column.MappingName == name)
				{
					width = column.Width;
					break;
				}
				x += column.Width;
			}
			return new Rectangle(x, 0, width, 0);
		}
		#endregion
		
		#region Methods
		/// <summary>
		/// Direction items set SortAscent; column items pick the sort column by header text. The
		/// menu text loses its first three characters, the "&amp;N " prefix, and is compared with
		/// the headers, counting only headed columns from 1, so the tick column is not counted.
		/// "&amp;4 Kontrahent" becomes "Kontrahent", the fourth headed column, so SortedColumn is
		/// 4; with no match it becomes 0.
		/// </summary>
		void SortList(object sender, EventArgs arg)
		{
			if(sender.Equals(mnRosnaco))
			{
				mnRosnaco.Checked = true;
				mnMalejaco.Checked = false;
				myResultGrid.SortAscent = true;
			}
			else if(sender.Equals(mnMalejaco))
			{
				mnRosnaco.Checked = false;
				mnMalejaco.Checked = true;
				myResultGrid.SortAscent = false;
			}
			else 
			{
				int n = 0, column = 0;
				string s = ((ToolStripMenuItem) sender).Text;
				s =  s.Substring(3, s.Length - 3).Trim();
				foreach (DataGridColumnStyle ds in myResultGrid.TableStyles[0].GridColumnStyles)
				{
					if (ds.HeaderText.Length > 0)
					{
						n++;
						if (ds.HeaderText == s)
						{
							((ToolStripMenuItem) sender).Checked = true;
							column = n;
						}
					}
				}
				myResultGrid.SortedColumn = column;
			}
			myResultGrid.MakeSort();
		}
		
		/// <summary>
		/// Sets the menu checks from the grid: only the item at SortedColumn - 1 and the matching
		/// direction item end up checked.
		/// </summary>
		void SortChanged(object sender, EventArgs arg)
		{
			for(int i = 0; i < mnUporzadkuj.DropDownItems.Count; i++)
			{
				if (i == myResultGrid.SortedColumn - 1)
				{
					((ToolStripMenuItem) mnUporzadkuj.DropDownItems[i]).Checked = true;
				}
				else
				{
					((ToolStripMenuItem) mnUporzadkuj.DropDownItems[i]).Checked = false;
				}
			}
			if (myResultGrid.SortAscent)
			{
				mnRosnaco.Checked = true;
				mnMalejaco.Checked = false;
			}
			else
			{
				mnRosnaco.Checked = false;
				mnMalejaco.Checked = true;
			}
		}

		/// <summary>
		/// Runs the query with a 240-second timeout and copies the result into a new table whose
		/// columns take the reader's names and types. The values buffer is reused for every row,
		/// which works because Rows.Add copies the values into the new row. A query with no rows
		/// still yields all columns.
		/// </summary>
		public DataView GetDataView(OleDbConnection connection, string sql) 
		{
			DataView dataView = new DataView(new DataTable());
			
			using (OleDbCommand cmd = connection.CreateCommand()) 
			{
				cmd.CommandText = sql;
				cmd.CommandTimeout = 240;
				using (OleDbDataReader reader = cmd.ExecuteReader()) 
				{
					object[] values = new object[reader.FieldCount];
					for (int i = 0; i < reader.FieldCount; i++)
					{
						dataView.Table.Columns.Add(new DataColumn(reader.GetName(i), reader.GetFieldType(i)));
					}
					
					dataView.Table.BeginLoadData();
					while (reader.Read())
					{
						reader.GetValues(values);
						dataView.Table.Rows.Add(values);
					}
					
					reader.Close();
					dataView.Table.EndLoadData();
				}
			}
			
			return dataView;
		}

		DataView PobierzDane()
		{
			// Every row starts unticked, and w_Status is 1 when dok_DstNrPelny contains
			// ControlTools.SymbolZest, the mark Sumuj puts on summed sources.
			string strSql = "SELECT (0) AS w_IsSelect, dok_DataWyst, dok_NrPelny, adrh_Nazwa, adrh_NIP, dok_WartBrutto, dok_Uwagi, (CASE WHEN CHARINDEX('" + ControlTools.SymbolZest + "', ISNULL(dok_DstNrPelny, '')) > 0 THEN 1 ELSE 0 END) AS w_Status,";
			strSql += " dok_Nr, dok_Id, dok_OdbiorcaId, dok_NrPelnyOryg FROM dok__Dokument INNER JOIN adr_Historia ON dok__Dokument.dok_OdbiorcaAdreshId=adr_Historia.adrh_Id";
			strSql += " WHERE (dok_Typ = 16)";
			strSql += " AND (dok_Status IN (5,6,7))";

			// Unless m_bNotSetDate is set, both ends of the period go in as dd-MM-yyyy text.
			if (!m_bNotSetDate) 
			{
				strSql += " AND (dok_DataWyst >= '" + m_dtDateFrom.ToString("dd-MM-yyyy") + "')";
				strSql += " AND (dok_DataWyst <= '" + m_dtDateTo.ToString("dd-MM-yyyy") + "')";
			}
			
			// 0, the value for a category name not found, still filters and matches only documents
			// with dok_KatId 0.
			if (m_IdKatZr > -1)
			{
				strSql += " AND (dok_KatId = " + m_IdKatZr + ")";
			}

			return GetDataView(_connection, strSql);
		}

		/// <summary>
		/// Replaces the grid's table styles with one built here: the tick column at index 0 and
		/// then eight data columns. Widths come from the registry under the names FrmMainFormClosed
		/// saves, with the defaults given in each call. ListNumber is each column's index in the
		/// loaded table. Header texts must equal the sort menu texts without their prefixes,
		/// because SortList matches on them.
		/// </summary>
		void FormatujSiatke(Sirius.GridView gv) 
		{
			DataGridTableStyle ts1 = new DataGridTableStyle();
			DataGridColumnStyle cs;
			RegistryKey registryKey = null;
			int size = 0;
			
			gv.RegisterPrefsPath = AppRegistryKey + @"\ListaDokumentow";
			if(gv.RegisterPrefsPath != null && gv.RegisterPrefsPath != string.Empty)
			{
				registryKey = Registry.CurrentUser.CreateSubKey(gv.RegisterPrefsPath);
			}
			
			// wybór
			
			cs = new DataGridBoolColumn();
			// The tick column maps the integers 1 and 0 that the selection handlers write into
			// w_IsSelect.
			cs.Width = 20;
			cs.MappingName = "w_IsSelect";
			cs.HeaderText = String.Empty;
			cs.ReadOnly = false;
			((DataGridBoolColumn) cs).AllowNull = false;
			((DataGridBoolColumn) cs).TrueValue = 1;
			((DataGridBoolColumn) cs).FalseValue = 0;
			ts1.GridColumnStyles.Add(cs);

			// data
			
			cs = new DateColumn(gv, gv.Font);
			if ((registryKey != null) && (int.TryParse(registryKey.GetValue("Column1", 70).ToString(), out size)))
			{
				cs.Width = size;
			}
			((DateColumn) cs).ListNumber = gv.dataView.Table.Columns.IndexOf("dok_DataWyst");
			cs.MappingName = "dok_DataWyst";
			cs.HeaderText = "Data";
			((DateColumn) cs).StringFormat = "dd-MM-yyyy";
			cs.ReadOnly = false;
			ts1.GridColumnStyles.Add(cs);
			
			// numer
			
			cs = new Sirius.TextColumn(gv, gv.Font);
			if ((registryKey != null) && (int.TryParse(registryKey.GetValue("Column2", 120).ToString(), out size)))
			{
				cs.Width = size;
			}
			((TextColumn) cs).ListNumber = gv.dataView.Table.Columns.IndexOf("dok_NrPelny");
			cs.MappingName = "dok_NrPelny";
			cs.HeaderText = "Numer";
			cs.ReadOnly = false;
			ts1.GridColumnStyles.Add(cs);
			
			// obcy
			
			cs = new Sirius.TextColumn(gv, gv.Font);
			if ((registryKey != null) && (int.TryParse(registryKey.GetValue("NrPelnyOryg", 120).ToString(), out size)))
			{
				cs.Width = size;
			}
			((TextColumn) cs).ListNumber = gv.dataView.Table.Columns.IndexOf("dok_NrPelnyOryg");
			cs.MappingName = "dok_NrPelnyOryg";
			cs.HeaderText = "Numer oryginału";
			cs.ReadOnly = false;
			ts1.GridColumnStyles.Add(cs);

			// odbiorca
			
			cs = new Sirius.TextColumn(gv, gv.Font);
			if ((registryKey != null) && (int.TryParse(registryKey.GetValue("Column3", 160).ToString(), out size)))
			{
				cs.Width = size;
			}
			((TextColumn) cs).ListNumber = gv.dataView.Table.Columns.IndexOf("adrh_Nazwa");
			cs.MappingName = "adrh_Nazwa";
			cs.HeaderText = "Kontrahent";
			cs.ReadOnly = false;
			ts1.GridColumnStyles.Add(cs);

			// NIP

			cs = new Sirius.TextColumn(gv, gv.Font);
			if ((registryKey != null) && (int.TryParse(registryKey.GetValue("Column4", 80).ToString(), out size)))
			{
				cs.Width = size;
			}
			((TextColumn) cs).ListNumber = gv.dataView.Table.Columns.IndexOf("adrh_NIP");
			cs.MappingName = "adrh_NIP";
			cs.HeaderText = "NIP";
			cs.ReadOnly = false;
			ts1.GridColumnStyles.Add(cs);

			// wartość
			
			cs = new Sirius.TextColumn(gv, gv.Font);
			if ((registryKey != null) && (int.TryParse(registryKey.GetValue("Column5", 80).ToString(), out size)))
			{
				cs.Width = size;
			}
			((TextColumn) cs).ListNumber = gv.dataView.Table.Columns.IndexOf("dok_WartBrutto");
			cs.MappingName = "dok_WartBrutto";
			cs.HeaderText = "Wartość";
			((TextColumn) cs).StringAlignment = StringAlignment.Far; 
			((TextColumn) cs).StringFormat = "{0:#,##0.00}";
			cs.ReadOnly = false;
			ts1.GridColumnStyles.Add(cs);

			// Uwagi
			
			cs = new Sirius.TextColumn(gv, gv.Font);
			if ((registryKey != null) && (int.TryParse(registryKey.GetValue("Column7", 150).ToString(), out size)))
			{
				cs.Width = size;
			}
			((TextColumn) cs).ListNumber = gv.dataView.Table.Columns.IndexOf("dok_Uwagi");
			cs.MappingName = "dok_Uwagi";
			cs.HeaderText = "Uwagi";
			cs.ReadOnly = false;
			ts1.GridColumnStyles.Add(cs);
			
			// czy zsumowany
			
			cs = new Sirius.ImageColumn(myResultGrid, myImageList);
			if ((registryKey != null) && 
			    (int.TryParse(registryKey.GetValue("Column6", 100).ToString(), out size)))
			{
				cs.Width = size;
			}
			((ImageColumn) cs).ListNumber = myResultGrid.dataView.Table.Columns.IndexOf("w_Status");
			// The image column draws w_Status with the image list from InitializeComponent.
			cs.MappingName = "w_Status";
			cs.HeaderText = "Zsumowane";
			((ImageColumn) cs).ImageAlignment = StringAlignment.Center;
			ts1.GridColumnStyles.Add(cs);

			// wysokość wiersza
			
			if (registryKey != null && int.TryParse(registryKey.GetValue("RowHeight", (int) (this.Font.GetHeight() * 1.25) * gv.RowLines).ToString(), out size))
			{
				gv.RowHeight = size;
			}
			if (registryKey != null)
			{
				registryKey.Close();
			}

			ts1.AllowSorting = false;
			ts1.AlternatingBackColor = Color.FromArgb(240, 240, 240);
			ts1.BackColor = Color.White;
			ts1.ColumnHeadersVisible = true;
			ts1.DataGrid = gv;
			ts1.ForeColor = gv.ForeColor; 
			ts1.GridLineColor = Color.FromArgb(231, 231, 234); 
			ts1.HeaderBackColor = Color.Gray; 
			ts1.HeaderForeColor = Color.FromArgb(255, 255, 255); 
			// The style applies only when its MappingName equals the loaded table's name.
			ts1.MappingName = gv.dataView.Table.TableName;
			ts1.RowHeadersVisible = false;
			ts1.RowHeaderWidth = 0; 
			ts1.SelectionBackColor = Color.FromArgb(12, 7, 169); 
			ts1.SelectionForeColor = Color.FromArgb(255, 255, 255); 
			// Clearing drops the two styles set in InitializeComponent.
			gv.TableStyles.Clear();
			gv.TableStyles.Add(ts1);
		}

		/// <summary>
		/// Shows "od &lt;from&gt; do &lt;to&gt;" in dd-MM-yyyy, or nothing when no period is set.
		/// </summary>
		void SetLabelValue()
		{
			if (m_bNotSetDate)
			{
				lOkres.Text = String.Empty;
				return;
			}
			
			lOkres.Text = "od ";
			lOkres.Text += m_dtDateFrom.ToString("dd-MM-yyyy");
			lOkres.Text += " do ";
			lOkres.Text +=  m_dtDateTo.ToString("dd-MM-yyyy");
		}

		/// <summary>
		/// Builds a DataView row filter from the filter dialog and applies it to the loaded rows,
		/// on top of the period already applied in SQL. The base "(dok_Id &lt;&gt; -1)" lets every
		/// other condition start with AND. Text fields match anywhere through LIKE with quotes
		/// doubled. Number from 10 and NIP "123" give "(dok_Id &lt;&gt; -1) AND (dok_Nr &gt;= 10)
		/// AND (adrh_NIP LIKE '%123%')".
		/// </summary>
		void Filtruj()
		{
			string strFilter = "(dok_Id <> -1)";
			
			if (m_Filter != null)
			{
				if (m_Filter.dtpDataOd.Checked)
				{
					strFilter += " AND (dok_DataWyst >= '" + m_Filter.dtpDataOd.Value.ToShortDateString() + "')";
				}
				
				if (m_Filter.dtpDataDo.Checked)
				{
					strFilter += " AND (dok_DataWyst <= '" + m_Filter.dtpDataDo.Value.ToShortDateString() + "')";
				}
				
				int tmpNumer;
				if (int.TryParse(m_Filter.txtNumerOd.Text.Trim(), out tmpNumer))
				{
					strFilter += " AND (dok_Nr >= " + tmpNumer + ")";
				}
				
				if (int.TryParse(m_Filter.txtNumerDo.Text.Trim(), out tmpNumer))
				{
					strFilter += " AND (dok_Nr <= " + tmpNumer + ")";
				}
				
				if (m_Filter.txtNumerOryg.Text.Trim().Length > 0)
				{
					strFilter += " AND (dok_NrPelnyOryg LIKE '%" + m_Filter.txtNumerOryg.Text.Trim().Replace("'", "''") + "%')";
				}
				
				if (m_Filter.txtKontrahent.Text.Trim().Length > 0)
				{
					strFilter += " AND (adrh_Nazwa LIKE '%" + m_Filter.txtKontrahent.Text.Trim().Replace("'", "''") + "%')";
				}
				
				if (m_Filter.txtNIP.Text.Trim().Length > 0)
				{
					strFilter += " AND (adrh_NIP LIKE '%" + m_Filter.txtNIP.Text.Trim().Replace("'", "''") + "%')";
				}
				
				double tmpWartosc;
				if ((m_Filter.txtWartosc.Text.Trim().Length > 0) && double.TryParse(m_Filter.txtWartosc.Text.Trim(), out tmpWartosc))
				{
					// The operator comes from cmbWartosc, and a comma decimal separator is turned
					// into a dot, as filter expressions need, so 1,5 becomes 1.5.
					strFilter += " AND (dok_WartBrutto " + m_Filter.cmbWartosc.Text.Trim() + " " + tmpWartosc.ToString().Replace(',', '.') + ")";
				}
				
				if (m_Filter.txtUwagi.Text.Trim().Length > 0)
				{
					strFilter += " AND (dok_Uwagi LIKE '%" + m_Filter.txtUwagi.Text.Trim().Replace("'", "''") + "%')";
				}
				
				if (m_Filter.cmbZsumowane.Text.Trim().Length > 0)
				{
					// "tak" keeps summed documents, w_Status 1; any other non-empty choice keeps
					// the rest.
					strFilter += " AND (w_Status = " + ((m_Filter.cmbZsumowane.Text.Trim() == "tak") ? "1" : "0") + ")";
				}
			}
			
			myResultGrid.dataView.RowFilter = strFilter;
		}
		
		/// <summary>
		/// Toggles the current row's tick between 1 and 0; any value other than "1" becomes 1. From
		/// a mouse click it acts only when the point is a cell and the current cell is in column 0;
		/// from the keyboard only when the grid has rows and a current row.
		/// </summary>
		void CheckUnCheckRow(bool A_bHitTest, int A_x = 0, int A_y = 0)
		{
			if (A_bHitTest)
			{
				if (myResultGrid.HitTest(A_x, A_y).Type != DataGrid.HitTestType.Cell)
				{
					return;
				}
				
				if ((myResultGrid.Count == 0) || (myResultGrid.CurrentCell.ColumnNumber != 0))
				{
					return;
				}
			}
			else if ((myResultGrid.Count == 0) || (myResultGrid.CurrentCell.RowNumber < 0))
			{
				return;
			}

			if (myResultGrid.dataView[myResultGrid.CurrentRowIndex]["w_IsSelect"].ToString() == "1")
			{
				myResultGrid.dataView[myResultGrid.CurrentRowIndex]["w_IsSelect"] = 0;
			}
			else
			{
				myResultGrid.dataView[myResultGrid.CurrentRowIndex]["w_IsSelect"] = 1;
			}
			
			myResultGrid.Invalidate();
		}
		
		/// <summary>
		/// Resets every option, then reads them from the single adr__Ewid row whose adr_Symbol
		/// matches ControlTools.SymbolZest. Column 0 names the source category and column 1 the
		/// target category; columns 2 to 8 are flags for deleting, creating a realisation,
		/// reserving, grouping by customer, summing to the oldest, NIP mode and summing remarks, in
		/// that order. Without that row all options keep their defaults.
		/// </summary>
		void ReadParameters()
		{
			OleDbCommand myCmd = null;
			OleDbDataReader myRdr = null;
			object obj = null;
			
			string strSql = string.Empty;
			string strKatZr = string.Empty;
			string strKatZb = string.Empty;
			
			m_IdKatZr = -1;
			m_IdKatZb = 0;
			m_strKatZr = string.Empty;
			m_strKatZb = string.Empty;
			m_bDeleteZr = false;
			m_bCreateDoc = false;
			m_bReserve = false;
			m_bGroupKh = false;
			m_bIdentByNIP = false;
			m_bSumToOldest = false;
			m_bSumUwagi = false;
			
			using(myCmd = new OleDbCommand())
			{
				myCmd.Connection = _connection;
				
				strSql = "SELECT adr_Nazwa, adr_NazwaPelna, adr_Telefon, adr_Poczta, adr_Gmina, adr_Faks, adr_NrDomu, adr_Powiat, adr_Skrytka FROM adr__Ewid";
				strSql += " WHERE (adr_Symbol LIKE '" + ControlTools.SymbolZest + "')";

				myCmd.CommandText = strSql;
				
				myRdr = myCmd.ExecuteReader();
				
				if (myRdr.Read())
				{
					if (!myRdr.IsDBNull(0))
					{
						strKatZr = myRdr.GetString(0).Trim();
					}
					
					if (!myRdr.IsDBNull(1))
					{
						strKatZb = myRdr.GetString(1).Trim();
					}
					
					if (!myRdr.IsDBNull(2) && myRdr.GetString(2).Trim() == "1")
					{
						m_bDeleteZr = true;
					}
					
					if (!myRdr.IsDBNull(3) && myRdr.GetString(3).Trim() == "1")
					{
						m_bCreateDoc = true;
					}
					
					if (!myRdr.IsDBNull(4) && myRdr.GetString(4).Trim() == "1")
					{
						m_bReserve = true;
					}
					
					if (!myRdr.IsDBNull(5) && myRdr.GetString(5).Trim() == "1")
					{
						m_bGroupKh = true;
					}
					
					if (!myRdr.IsDBNull(6) && myRdr.GetString(6).Trim() == "1")
					{
						m_bSumToOldest = true;
					}
					
					if (!myRdr.IsDBNull(7) && myRdr.GetString(7).Trim() == "1")
					{
						m_bIdentByNIP = true;
					}
					
					if (!myRdr.IsDBNull(8) && myRdr.GetString(8).Trim() == "1")
					{
						m_bSumUwagi = true;
					}
				}
				// The reader is closed before the same command runs again on the connection.
				myRdr.Close();
				
				// "< wszystkie >" or an empty name means no category filter and m_IdKatZr stays
				// -1; otherwise it becomes 0 and is replaced by the id found. The name is used as
				// a LIKE pattern, so wildcard characters in it match more names.
				if (strKatZr != "< wszystkie >" && strKatZr.Length > 0)
				{
					m_IdKatZr = 0;
					
					strSql = "SELECT kat_Id FROM sl_Kategoria";
					strSql += " WHERE (kat_Nazwa LIKE ?)";
					
					myCmd.CommandText = strSql;
					myCmd.Parameters.Clear();
					myCmd.Parameters.AddWithValue("@kat_Nazwa", strKatZr);
					obj = myCmd.ExecuteScalar();
					if (obj != null) 
					{
						int.TryParse(obj.ToString(), out m_IdKatZr);
					}
					
					if (m_IdKatZr > 0)
					{
						m_strKatZr = strKatZr;
					}
				}
				
				// The target name is kept only when its id is found and positive.
				if (strKatZb.Length > 0)
				{
					strSql = "SELECT kat_Id FROM sl_Kategoria";
					strSql += " WHERE (kat_Nazwa LIKE ?)";
					
					myCmd.CommandText = strSql;
					myCmd.Parameters.Clear();
					myCmd.Parameters.AddWithValue("@kat_Nazwa", strKatZb);
					obj = myCmd.ExecuteScalar();
					if (obj != null)
					{
						int.TryParse(obj.ToString(), out m_IdKatZb);
					}
					
					if (m_IdKatZb > 0)
					{
						m_strKatZb = strKatZb;
					}
				}
			}
		}
		
		/// <summary>
		/// Hashes the UTF-8 bytes and writes each byte as two lowercase hex digits, so the result
		/// has 32 characters; bytes 0x0A and 0xFF give "0aff". Any exception returns an empty
		/// string.
		/// </summary>
		string MD5(string A_strText)
		{
			System.Security.Cryptography.MD5CryptoServiceProvider md5 = null;
			StringBuilder strb = null;
			byte[] md = null;
			string result = string.Empty;
			
			try
			{
				md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
				md = System.Text.Encoding.UTF8.GetBytes(A_strText);
				md = md5.ComputeHash(md);
				
				strb = new StringBuilder();
				foreach (byte b in md)
				{
					strb.Append(b.ToString("x2").ToLower());
				}

				result = strb.ToString();
			}
			catch(Exception)
			{
				result = string.Empty;
			}
			
			return result;
		}
		#endregion
	}
}
