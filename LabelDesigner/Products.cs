using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using Label_Designer.comm;
using Label.Designer.Controls;
using weightdefinition;
namespace Label_Designer
{
	/// <summary>
	/// Form for choosing layouts and sending them to the printer. It depends on the DesignerMain
	/// passed to the constructor for generating program code, for opening labels for editing, and
	/// for the lists of images and fonts to upload.
	/// </summary>
	public class Products : System.Windows.Forms.Form
	{
		/// <summary>
		/// Used only by findComports, to ask whether a port name such as COM3 exists.
		/// </summary>
		Label_Designer.comm.csComm netcom=new Label_Designer.comm.csComm();
		
		/// <summary>
		/// Ten printer slots. The array length sets how many "n:" rows initMapLabelsList creates
		/// and how many slot lines a program file holds.
		/// </summary>
		string[] labelsInPrinter = new string [10];
		/// <summary>
		/// Terminal used for the printer test, for deleting files and for the form-feed test. It is
		/// created only by MiniTermInit, which Load calls only when a COM port was found, so it
		/// stays null on machines without serial ports.
		/// </summary>
		private Label_Designer.comm.miniterminal MiniT;
		/// <summary>
		/// Full paths of the ordinary layout files found by listFiles. Together with sumlabelist it
		/// is passed to the parent's LoadLabels when the whole program is built.
		/// </summary>
		private ArrayList labelList = new ArrayList();
		/// <summary>
		/// Full paths of layout files whose names start with an upper-case "SUM". They are kept
		/// apart from labelList but shown in the same list box, so list box positions do not match
		/// positions in either list.
		/// </summary>
		private ArrayList sumlabelist = new ArrayList();
		/// <summary>
		/// True until a file name is chosen. While true, Save opens the save dialog instead of
		/// writing to txtProgram.Text.
		/// </summary>
		private bool newProgram = true;
		/// <summary>
		/// Holds the text received so far by ShowMsg. It is cleared each time a carriage return or
		/// line feed ends a line.
		/// </summary>
		private string messageStr = "";
		private DesignerMain thisparent;
		/// <summary>
		/// Counts timer2 ticks. timer2 switches itself off once the count reaches 25.
		/// </summary>
		private int uiDelay =0;
		/// <summary>
		/// Counts timer1 ticks during a printer test. It is reset when the test starts and when it
		/// times out.
		/// </summary>
		private int timeCounter=0;
		/// <summary>
		/// Number of timer1 ticks before a test gives up. At the 10 ms interval set in
		/// InitializeComponent, that is nominally two seconds or more.
		/// </summary>
		private const int TESTTIMEOUT=200;
		/// <summary>
		/// When true, the single-label path of programPrinter sends a reset command instead of a
		/// label.
		/// </summary>
		private bool resetPrinter=false;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage skriver;
		private System.Windows.Forms.Button btSendToPrinter;
		private System.Windows.Forms.Button btClose;
		private System.Windows.Forms.Button btDeleteInPrinter;
		private System.Windows.Forms.TabPage Layouts;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox cbPrinters;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.ListBox lsLayouts;
		private System.Windows.Forms.ListBox lsPrinterMap;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
		private System.Windows.Forms.TextBox txtCurrentFolder;
		private System.Windows.Forms.Button btBrowseFolders;
		private System.Windows.Forms.Button btAdd;
		private System.Windows.Forms.Button btRemove;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label label4;

		private System.Windows.Forms.OpenFileDialog openFileDialog1;
		private System.Windows.Forms.Timer timer1;		
		/// <summary>
		/// Set by ShowMsg only on the call that completes a reply line containing the expected
		/// identification text. It is cleared again at the start of every call.
		/// </summary>
		private bool printerok=false;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Button btOpenprogram;
		private System.Windows.Forms.Button btSave;
		private System.Windows.Forms.TextBox txtProgram;
		private System.Windows.Forms.Button btNy;
		private System.Windows.Forms.ComboBox cbWeighttype;
		private System.Windows.Forms.ComboBox cbCommport;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.SaveFileDialog saveFileDialog1;		
		private System.Windows.Forms.OpenFileDialog openFileDialog2;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.CheckBox chMakeAuto;
		private System.Windows.Forms.CheckBox chStable;
		private System.Windows.Forms.TabPage tabStatus;
		private System.Windows.Forms.Button btTestPrinter;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.ComboBox cbComport2;
		private System.Windows.Forms.Panel panelStatusbar;
		private System.Windows.Forms.ProgressBar progressBar1;
		private System.Windows.Forms.ListBox lsFeedback;
		private System.Windows.Forms.Timer timer2;

		//Various vars
		private bool imagesUploaded=false;
		private bool windowsfontinuse=false;
		

		/// <summary>
		/// Serial input is appended here on each DataAvailable event. It is emptied only when the
		/// upload marker or the test reply is found, so later searches also see older text.
		/// </summary>
		private string fromBuff="";		//for data coming from printer
		/// <summary>
		/// Set when the ZMODEM upload starts, so that the next "Ok" in fromBuff triggers
		/// remoteRunProgram exactly once.
		/// </summary>
		private bool programmingPrinter=false;
		private bool startProgrammingPrinter=false;
		/// <summary>
		/// Weight definitions loaded from the weightdefinition folder under the application's start
		/// path. getWeights adds their names to cbWeighttype in list order, so the combo index
		/// doubles as the definition index.
		/// </summary>
		WeightDefs weightdefinitions = new WeightDefs(Application.StartupPath+"\\weightdefinition");
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Label label7;
		/// <summary>
		/// Switches DataAvailable into license-reply mode. existPrinterLicense clears it.
		/// </summary>
		private bool doLicenseCheck=false;
		private System.Windows.Forms.Button btAddAll;
		private System.Windows.Forms.Button btRemoveAll;
		private System.Windows.Forms.Button btPrintAlone;
		private System.Windows.Forms.Label lbProgressHeader;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.ComboBox cbDpi;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.ComboBox cbBaudrate;
		private System.Windows.Forms.CheckBox chLTS;
		private System.Windows.Forms.CheckBox chCutter;
		/// <summary>
		/// A string with three states: "null" (no key), "true" or "false". dealWithNoLicense
		/// branches on it.
		/// </summary>
		private string isLicenseValid="null";
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.TextBox txtStopAdjust;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.TextBox txtStartAdjust;
		private System.Windows.Forms.Label label14;
		private System.Windows.Forms.TextBox txtXstart;
		private System.Windows.Forms.Label label16;
		private System.Windows.Forms.Label label15;
		private System.Windows.Forms.NumericUpDown numContrast;
		private System.Windows.Forms.GroupBox groupBox4;
		private System.Windows.Forms.CheckBox chDump;



		/// <summary>
		/// Printer license file name built by existPrinterLicense, for example "AB12.RLL".
		/// addLicenseToPrinter and the license reply check both use it.
		/// </summary>
		private string licensefile="";
		/// <summary>
		/// Set when no license key is found. It is passed to LoadLabels so the parent can build a
		/// demo program.
		/// </summary>
		private bool demomode=false;
		private CommStudio.Connections.SerialConnection serialConnection1;
		private CommStudio.Transfers.Transfer transfer1;
		private System.Windows.Forms.GroupBox groupBox5;
		private System.Windows.Forms.Label label18;
		private System.Windows.Forms.ComboBox cbTimeformat;
		private System.Windows.Forms.Label label17;
		private System.Windows.Forms.ComboBox cbDateFormat;
		private System.Windows.Forms.GroupBox groupBox6;
		private System.Windows.Forms.Label label19;
		private System.Windows.Forms.TextBox txtPincode;
		/// <summary>
		/// Cleared by findComports when no port answers. Load then forces memory-card mode and
		/// skips MiniTermInit, and loadSettings skips restoring the COM port.
		/// </summary>
		private bool COMPORTEXIST=true;
		private frmLicensmain licmod= new frmLicensmain( true, false);
		private System.Windows.Forms.TabPage tabPage1;
		private System.Windows.Forms.GroupBox groupBox7;
		private System.Windows.Forms.NumericUpDown numStartLabelname;
		private System.Windows.Forms.Label label20;
		/// <summary>
		/// Set by the Test button. It makes the next "setpromo"/"Ok" reply start newTestprint
		/// instead of the upload logic.
		/// </summary>
		private bool doTest=false;
		private System.Windows.Forms.GroupBox groupBox8;
		private System.Windows.Forms.CheckBox chStartup;
		private System.Windows.Forms.Button btStartRunlabel;
		private System.Windows.Forms.Button btFilehandler;
		private System.Windows.Forms.GroupBox groupBox9;
		private System.Windows.Forms.CheckBox chMemcard;
		private System.Windows.Forms.Label label21;
		private System.Windows.Forms.ComboBox chBootDevice;
		private System.Windows.Forms.Label label22;
		private System.Windows.Forms.TextBox txtPassword;
		private System.Windows.Forms.TextBox txtUsername;
		private System.Windows.Forms.TextBox txtIpAddress;
		private System.Windows.Forms.Label label24;
		private System.Windows.Forms.Label label23;
		private System.Windows.Forms.Label label9;

		/// <summary>
		/// The parent must be kept before Load runs, because programPrinter, startEditLabel and
		/// chMemcard_CheckedChanged call into it.
		/// </summary>
		public Products(DesignerMain ds)
		{
			thisparent=ds;
			
			InitializeComponent();
			
		}

		/// <summary>
		/// Clean up any resources being used.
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
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Products));
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.Layouts = new System.Windows.Forms.TabPage();
			this.btRemoveAll = new System.Windows.Forms.Button();
			this.btAddAll = new System.Windows.Forms.Button();
			this.panel1 = new System.Windows.Forms.Panel();
			this.btFilehandler = new System.Windows.Forms.Button();
			this.btStartRunlabel = new System.Windows.Forms.Button();
			this.btPrintAlone = new System.Windows.Forms.Button();
			this.btClose = new System.Windows.Forms.Button();
			this.btDeleteInPrinter = new System.Windows.Forms.Button();
			this.btSendToPrinter = new System.Windows.Forms.Button();
			this.label4 = new System.Windows.Forms.Label();
			this.btRemove = new System.Windows.Forms.Button();
			this.btAdd = new System.Windows.Forms.Button();
			this.btBrowseFolders = new System.Windows.Forms.Button();
			this.txtCurrentFolder = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.lsPrinterMap = new System.Windows.Forms.ListBox();
			this.lsLayouts = new System.Windows.Forms.ListBox();
			this.skriver = new System.Windows.Forms.TabPage();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.groupBox6 = new System.Windows.Forms.GroupBox();
			this.label19 = new System.Windows.Forms.Label();
			this.txtPincode = new System.Windows.Forms.TextBox();
			this.groupBox5 = new System.Windows.Forms.GroupBox();
			this.label18 = new System.Windows.Forms.Label();
			this.cbTimeformat = new System.Windows.Forms.ComboBox();
			this.label17 = new System.Windows.Forms.Label();
			this.cbDateFormat = new System.Windows.Forms.ComboBox();
			this.groupBox4 = new System.Windows.Forms.GroupBox();
			this.txtStartAdjust = new System.Windows.Forms.TextBox();
			this.label16 = new System.Windows.Forms.Label();
			this.label12 = new System.Windows.Forms.Label();
			this.label15 = new System.Windows.Forms.Label();
			this.numContrast = new System.Windows.Forms.NumericUpDown();
			this.txtStopAdjust = new System.Windows.Forms.TextBox();
			this.label13 = new System.Windows.Forms.Label();
			this.label14 = new System.Windows.Forms.Label();
			this.txtXstart = new System.Windows.Forms.TextBox();
			this.label10 = new System.Windows.Forms.Label();
			this.cbDpi = new System.Windows.Forms.ComboBox();
			this.cbPrinters = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.chStable = new System.Windows.Forms.CheckBox();
			this.chCutter = new System.Windows.Forms.CheckBox();
			this.label6 = new System.Windows.Forms.Label();
			this.chLTS = new System.Windows.Forms.CheckBox();
			this.cbCommport = new System.Windows.Forms.ComboBox();
			this.chMakeAuto = new System.Windows.Forms.CheckBox();
			this.label5 = new System.Windows.Forms.Label();
			this.cbWeighttype = new System.Windows.Forms.ComboBox();
			this.tabStatus = new System.Windows.Forms.TabPage();
			this.chDump = new System.Windows.Forms.CheckBox();
			this.label11 = new System.Windows.Forms.Label();
			this.cbBaudrate = new System.Windows.Forms.ComboBox();
			this.lsFeedback = new System.Windows.Forms.ListBox();
			this.label9 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.cbComport2 = new System.Windows.Forms.ComboBox();
			this.btTestPrinter = new System.Windows.Forms.Button();
			this.tabPage1 = new System.Windows.Forms.TabPage();
			this.groupBox9 = new System.Windows.Forms.GroupBox();
			this.txtPassword = new System.Windows.Forms.TextBox();
			this.txtUsername = new System.Windows.Forms.TextBox();
			this.txtIpAddress = new System.Windows.Forms.TextBox();
			this.label24 = new System.Windows.Forms.Label();
			this.label23 = new System.Windows.Forms.Label();
			this.label22 = new System.Windows.Forms.Label();
			this.chMemcard = new System.Windows.Forms.CheckBox();
			this.groupBox8 = new System.Windows.Forms.GroupBox();
			this.label21 = new System.Windows.Forms.Label();
			this.chBootDevice = new System.Windows.Forms.ComboBox();
			this.chStartup = new System.Windows.Forms.CheckBox();
			this.groupBox7 = new System.Windows.Forms.GroupBox();
			this.numStartLabelname = new System.Windows.Forms.NumericUpDown();
			this.label20 = new System.Windows.Forms.Label();
			this.panelStatusbar = new System.Windows.Forms.Panel();
			this.lbProgressHeader = new System.Windows.Forms.Label();
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.timer1 = new System.Windows.Forms.Timer( this.components );
			this.txtProgram = new System.Windows.Forms.TextBox();
			this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
			this.openFileDialog2 = new System.Windows.Forms.OpenFileDialog();
			this.toolTip1 = new System.Windows.Forms.ToolTip( this.components );
			this.btSave = new System.Windows.Forms.Button();
			this.btNy = new System.Windows.Forms.Button();
			this.btOpenprogram = new System.Windows.Forms.Button();
			this.timer2 = new System.Windows.Forms.Timer( this.components );
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.label7 = new System.Windows.Forms.Label();
			this.serialConnection1 = new CommStudio.Connections.SerialConnection( this.components );
			this.transfer1 = new CommStudio.Transfers.Transfer( this.components );
			this.tabControl1.SuspendLayout();
			this.Layouts.SuspendLayout();
			this.panel1.SuspendLayout();
			this.skriver.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.groupBox6.SuspendLayout();
			this.groupBox5.SuspendLayout();
			this.groupBox4.SuspendLayout();
			( (System.ComponentModel.ISupportInitialize)( this.numContrast ) ).BeginInit();
			this.groupBox1.SuspendLayout();
			this.tabStatus.SuspendLayout();
			this.tabPage1.SuspendLayout();
			this.groupBox9.SuspendLayout();
			this.groupBox8.SuspendLayout();
			this.groupBox7.SuspendLayout();
			( (System.ComponentModel.ISupportInitialize)( this.numStartLabelname ) ).BeginInit();
			this.panelStatusbar.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add( this.Layouts );
			this.tabControl1.Controls.Add( this.skriver );
			this.tabControl1.Controls.Add( this.tabStatus );
			this.tabControl1.Controls.Add( this.tabPage1 );
			this.tabControl1.Location = new System.Drawing.Point( 8, 32 );
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size( 292, 480 );
			this.tabControl1.TabIndex = 0;
			// 
			// Layouts
			// 
			this.Layouts.BackColor = System.Drawing.Color.Gainsboro;
			this.Layouts.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.Layouts.Controls.Add( this.btRemoveAll );
			this.Layouts.Controls.Add( this.btAddAll );
			this.Layouts.Controls.Add( this.panel1 );
			this.Layouts.Controls.Add( this.label4 );
			this.Layouts.Controls.Add( this.btRemove );
			this.Layouts.Controls.Add( this.btAdd );
			this.Layouts.Controls.Add( this.btBrowseFolders );
			this.Layouts.Controls.Add( this.txtCurrentFolder );
			this.Layouts.Controls.Add( this.label3 );
			this.Layouts.Controls.Add( this.label2 );
			this.Layouts.Controls.Add( this.lsPrinterMap );
			this.Layouts.Controls.Add( this.lsLayouts );
			this.Layouts.Location = new System.Drawing.Point( 4, 22 );
			this.Layouts.Name = "Layouts";
			this.Layouts.Size = new System.Drawing.Size( 284, 454 );
			this.Layouts.TabIndex = 1;
			this.Layouts.Text = "Layouts";
			this.Layouts.UseVisualStyleBackColor = true;
			// 
			// btRemoveAll
			// 
			this.btRemoveAll.Location = new System.Drawing.Point( 428, 216 );
			this.btRemoveAll.Name = "btRemoveAll";
			this.btRemoveAll.Size = new System.Drawing.Size( 32, 24 );
			this.btRemoveAll.TabIndex = 10;
			this.btRemoveAll.Text = "<<";
			this.toolTip1.SetToolTip( this.btRemoveAll, "Remove selected label from printerprogram" );
			this.btRemoveAll.Visible = false;
			// 
			// btAddAll
			// 
			this.btAddAll.Location = new System.Drawing.Point( 428, 138 );
			this.btAddAll.Name = "btAddAll";
			this.btAddAll.Size = new System.Drawing.Size( 32, 24 );
			this.btAddAll.TabIndex = 9;
			this.btAddAll.Text = ">>";
			this.toolTip1.SetToolTip( this.btAddAll, "Add selected label to printerprogram" );
			this.btAddAll.Visible = false;
			// 
			// panel1
			// 
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel1.Controls.Add( this.btFilehandler );
			this.panel1.Controls.Add( this.btStartRunlabel );
			this.panel1.Controls.Add( this.btPrintAlone );
			this.panel1.Controls.Add( this.btClose );
			this.panel1.Controls.Add( this.btDeleteInPrinter );
			this.panel1.Controls.Add( this.btSendToPrinter );
			this.panel1.Location = new System.Drawing.Point( 202, 72 );
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size( 77, 368 );
			this.panel1.TabIndex = 4;
			// 
			// btFilehandler
			// 
			this.btFilehandler.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btFilehandler.Image = ( (System.Drawing.Image)( resources.GetObject( "btFilehandler.Image" ) ) );
			this.btFilehandler.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
			this.btFilehandler.Location = new System.Drawing.Point( 3, 149 );
			this.btFilehandler.Name = "btFilehandler";
			this.btFilehandler.Size = new System.Drawing.Size( 66, 48 );
			this.btFilehandler.TabIndex = 13;
			this.btFilehandler.Text = "Filehandler";
			this.btFilehandler.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.toolTip1.SetToolTip( this.btFilehandler, "Open filehandler for images and fonts" );
			this.btFilehandler.Click += new System.EventHandler( this.btFilehandler_Click );
			// 
			// btStartRunlabel
			// 
			this.btStartRunlabel.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btStartRunlabel.Image = ( (System.Drawing.Image)( resources.GetObject( "btStartRunlabel.Image" ) ) );
			this.btStartRunlabel.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
			this.btStartRunlabel.Location = new System.Drawing.Point( 3, 95 );
			this.btStartRunlabel.Name = "btStartRunlabel";
			this.btStartRunlabel.Size = new System.Drawing.Size( 66, 48 );
			this.btStartRunlabel.TabIndex = 12;
			this.btStartRunlabel.Text = "Run program";
			this.btStartRunlabel.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.toolTip1.SetToolTip( this.btStartRunlabel, "Run program on printer" );
			this.btStartRunlabel.Click += new System.EventHandler( this.btStartRunlabel_Click );
			// 
			// btPrintAlone
			// 
			this.btPrintAlone.Image = ( (System.Drawing.Image)( resources.GetObject( "btPrintAlone.Image" ) ) );
			this.btPrintAlone.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
			this.btPrintAlone.Location = new System.Drawing.Point( 3, 269 );
			this.btPrintAlone.Name = "btPrintAlone";
			this.btPrintAlone.Size = new System.Drawing.Size( 66, 48 );
			this.btPrintAlone.TabIndex = 11;
			this.btPrintAlone.Text = "Testprint label";
			this.btPrintAlone.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.toolTip1.SetToolTip( this.btPrintAlone, "Send and prints the selected label" );
			this.btPrintAlone.Visible = false;
			this.btPrintAlone.Click += new System.EventHandler( this.btPrintAlone_Click );
			// 
			// btClose
			// 
			this.btClose.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btClose.Image = ( (System.Drawing.Image)( resources.GetObject( "btClose.Image" ) ) );
			this.btClose.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
			this.btClose.Location = new System.Drawing.Point( 3, 323 );
			this.btClose.Name = "btClose";
			this.btClose.Size = new System.Drawing.Size( 66, 40 );
			this.btClose.TabIndex = 3;
			this.btClose.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.btClose.Click += new System.EventHandler( this.btClose_Click );
			// 
			// btDeleteInPrinter
			// 
			this.btDeleteInPrinter.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btDeleteInPrinter.Image = ( (System.Drawing.Image)( resources.GetObject( "btDeleteInPrinter.Image" ) ) );
			this.btDeleteInPrinter.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
			this.btDeleteInPrinter.Location = new System.Drawing.Point( 3, 49 );
			this.btDeleteInPrinter.Name = "btDeleteInPrinter";
			this.btDeleteInPrinter.Size = new System.Drawing.Size( 66, 40 );
			this.btDeleteInPrinter.TabIndex = 2;
			this.btDeleteInPrinter.Text = "Reset";
			this.btDeleteInPrinter.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.toolTip1.SetToolTip( this.btDeleteInPrinter, "Delete program from printer. The printer is rebooting automatically." );
			this.btDeleteInPrinter.Click += new System.EventHandler( this.btDeleteInPrinter_Click );
			// 
			// btSendToPrinter
			// 
			this.btSendToPrinter.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btSendToPrinter.Image = ( (System.Drawing.Image)( resources.GetObject( "btSendToPrinter.Image" ) ) );
			this.btSendToPrinter.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
			this.btSendToPrinter.Location = new System.Drawing.Point( 3, 3 );
			this.btSendToPrinter.Name = "btSendToPrinter";
			this.btSendToPrinter.Size = new System.Drawing.Size( 66, 40 );
			this.btSendToPrinter.TabIndex = 1;
			this.btSendToPrinter.Text = "To printer";
			this.btSendToPrinter.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.toolTip1.SetToolTip( this.btSendToPrinter, "Send program and labels to the printer" );
			this.btSendToPrinter.Click += new System.EventHandler( this.btSendToPrinter_Click );
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point( 384, 56 );
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size( 48, 13 );
			this.label4.TabIndex = 8;
			this.label4.Text = "Labelnr in printer";
			this.label4.Visible = false;
			// 
			// btRemove
			// 
			this.btRemove.Location = new System.Drawing.Point( 428, 190 );
			this.btRemove.Name = "btRemove";
			this.btRemove.Size = new System.Drawing.Size( 32, 24 );
			this.btRemove.TabIndex = 7;
			this.btRemove.Text = "<";
			this.toolTip1.SetToolTip( this.btRemove, "Remove selected label from printerprogram" );
			this.btRemove.Visible = false;
			this.btRemove.Click += new System.EventHandler( this.btRemove_Click );
			// 
			// btAdd
			// 
			this.btAdd.Location = new System.Drawing.Point( 428, 164 );
			this.btAdd.Name = "btAdd";
			this.btAdd.Size = new System.Drawing.Size( 32, 24 );
			this.btAdd.TabIndex = 6;
			this.btAdd.Text = ">";
			this.toolTip1.SetToolTip( this.btAdd, "Add selected label to printerprogram" );
			this.btAdd.Visible = false;
			this.btAdd.Click += new System.EventHandler( this.btAdd_Click );
			// 
			// btBrowseFolders
			// 
			this.btBrowseFolders.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btBrowseFolders.Image = ( (System.Drawing.Image)( resources.GetObject( "btBrowseFolders.Image" ) ) );
			this.btBrowseFolders.Location = new System.Drawing.Point( 206, 2 );
			this.btBrowseFolders.Name = "btBrowseFolders";
			this.btBrowseFolders.Size = new System.Drawing.Size( 73, 21 );
			this.btBrowseFolders.TabIndex = 5;
			this.toolTip1.SetToolTip( this.btBrowseFolders, "Browse for labelsdirectory" );
			this.btBrowseFolders.Click += new System.EventHandler( this.btBrowseFolders_Click );
			// 
			// txtCurrentFolder
			// 
			this.txtCurrentFolder.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtCurrentFolder.Location = new System.Drawing.Point( 8, 24 );
			this.txtCurrentFolder.Name = "txtCurrentFolder";
			this.txtCurrentFolder.Size = new System.Drawing.Size( 271, 20 );
			this.txtCurrentFolder.TabIndex = 4;
			this.txtCurrentFolder.TextChanged += new System.EventHandler( this.txtCurrentFolder_TextChanged );
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point( 8, 8 );
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size( 128, 16 );
			this.label3.TabIndex = 3;
			this.label3.Text = "Select folder:";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point( 8, 56 );
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size( 213, 13 );
			this.label2.TabIndex = 2;
			this.label2.Text = "Layouts to send: (Doubleclick to edit)";
			// 
			// lsPrinterMap
			// 
			this.lsPrinterMap.Location = new System.Drawing.Point( 384, 72 );
			this.lsPrinterMap.Name = "lsPrinterMap";
			this.lsPrinterMap.Size = new System.Drawing.Size( 48, 199 );
			this.lsPrinterMap.TabIndex = 1;
			this.lsPrinterMap.Visible = false;
			// 
			// lsLayouts
			// 
			this.lsLayouts.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lsLayouts.Location = new System.Drawing.Point( 8, 72 );
			this.lsLayouts.Name = "lsLayouts";
			this.lsLayouts.Size = new System.Drawing.Size( 180, 366 );
			this.lsLayouts.TabIndex = 0;
			this.toolTip1.SetToolTip( this.lsLayouts, "DoubleClick to open selected label" );
			this.lsLayouts.SelectedIndexChanged += new System.EventHandler( this.lsLayouts_SelectedIndexChanged );
			this.lsLayouts.DoubleClick += new System.EventHandler( this.lsLayouts_DoubleClick );
			// 
			// skriver
			// 
			this.skriver.BackColor = System.Drawing.Color.Gainsboro;
			this.skriver.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.skriver.Controls.Add( this.groupBox3 );
			this.skriver.Controls.Add( this.groupBox1 );
			this.skriver.Location = new System.Drawing.Point( 4, 22 );
			this.skriver.Name = "skriver";
			this.skriver.Size = new System.Drawing.Size( 284, 454 );
			this.skriver.TabIndex = 0;
			this.skriver.Text = "Printer/Weight";
			this.skriver.UseVisualStyleBackColor = true;
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add( this.groupBox6 );
			this.groupBox3.Controls.Add( this.groupBox5 );
			this.groupBox3.Controls.Add( this.groupBox4 );
			this.groupBox3.Controls.Add( this.label10 );
			this.groupBox3.Controls.Add( this.cbDpi );
			this.groupBox3.Controls.Add( this.cbPrinters );
			this.groupBox3.Controls.Add( this.label1 );
			this.groupBox3.Location = new System.Drawing.Point( 16, 16 );
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size( 251, 334 );
			this.groupBox3.TabIndex = 3;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "Printer options";
			// 
			// groupBox6
			// 
			this.groupBox6.Controls.Add( this.label19 );
			this.groupBox6.Controls.Add( this.txtPincode );
			this.groupBox6.Location = new System.Drawing.Point( 7, 197 );
			this.groupBox6.Name = "groupBox6";
			this.groupBox6.Size = new System.Drawing.Size( 226, 46 );
			this.groupBox6.TabIndex = 18;
			this.groupBox6.TabStop = false;
			this.groupBox6.Text = "Security";
			// 
			// label19
			// 
			this.label19.AutoSize = true;
			this.label19.Location = new System.Drawing.Point( 9, 22 );
			this.label19.Name = "label19";
			this.label19.Size = new System.Drawing.Size( 58, 13 );
			this.label19.TabIndex = 1;
			this.label19.Text = "PINCODE:";
			// 
			// txtPincode
			// 
			this.txtPincode.Location = new System.Drawing.Point( 89, 19 );
			this.txtPincode.MaxLength = 4;
			this.txtPincode.Name = "txtPincode";
			this.txtPincode.PasswordChar = '*';
			this.txtPincode.Size = new System.Drawing.Size( 45, 20 );
			this.txtPincode.TabIndex = 0;
			this.toolTip1.SetToolTip( this.txtPincode, "Secure printersetup with a 4 digit pincode. Leave blanc if no security" );
			this.txtPincode.TextChanged += new System.EventHandler( this.txtPincode_TextChanged );
			// 
			// groupBox5
			// 
			this.groupBox5.Controls.Add( this.label18 );
			this.groupBox5.Controls.Add( this.cbTimeformat );
			this.groupBox5.Controls.Add( this.label17 );
			this.groupBox5.Controls.Add( this.cbDateFormat );
			this.groupBox5.Location = new System.Drawing.Point( 8, 242 );
			this.groupBox5.Name = "groupBox5";
			this.groupBox5.Size = new System.Drawing.Size( 225, 86 );
			this.groupBox5.TabIndex = 17;
			this.groupBox5.TabStop = false;
			// 
			// label18
			// 
			this.label18.AutoSize = true;
			this.label18.Location = new System.Drawing.Point( 5, 55 );
			this.label18.Name = "label18";
			this.label18.Size = new System.Drawing.Size( 59, 13 );
			this.label18.TabIndex = 3;
			this.label18.Text = "Timeformat";
			// 
			// cbTimeformat
			// 
			this.cbTimeformat.FormattingEnabled = true;
			this.cbTimeformat.Items.AddRange( new object[] {
            "HH.MM.SS",
            "HH/MM/SS",
            "HH.MM",
            "HH.MM PP"} );
			this.cbTimeformat.Location = new System.Drawing.Point( 88, 55 );
			this.cbTimeformat.Name = "cbTimeformat";
			this.cbTimeformat.Size = new System.Drawing.Size( 127, 21 );
			this.cbTimeformat.TabIndex = 2;
			// 
			// label17
			// 
			this.label17.AutoSize = true;
			this.label17.Location = new System.Drawing.Point( 7, 16 );
			this.label17.Name = "label17";
			this.label17.Size = new System.Drawing.Size( 59, 13 );
			this.label17.TabIndex = 1;
			this.label17.Text = "Dateformat";
			// 
			// cbDateFormat
			// 
			this.cbDateFormat.FormattingEnabled = true;
			this.cbDateFormat.Items.AddRange( new object[] {
            "DD.MM.YYYY",
            "DD.MM.YY",
            "DD-MM-YYYY",
            "DD-MM-YY",
            "DD/MM/YYYY",
            "YYYY/MM/DD",
            "YYYY-MM-DD",
            "MMM/DD/YYYY"} );
			this.cbDateFormat.Location = new System.Drawing.Point( 88, 13 );
			this.cbDateFormat.Name = "cbDateFormat";
			this.cbDateFormat.Size = new System.Drawing.Size( 127, 21 );
			this.cbDateFormat.TabIndex = 0;
			// 
			// groupBox4
			// 
			this.groupBox4.Controls.Add( this.txtStartAdjust );
			this.groupBox4.Controls.Add( this.label16 );
			this.groupBox4.Controls.Add( this.label12 );
			this.groupBox4.Controls.Add( this.label15 );
			this.groupBox4.Controls.Add( this.numContrast );
			this.groupBox4.Controls.Add( this.txtStopAdjust );
			this.groupBox4.Controls.Add( this.label13 );
			this.groupBox4.Controls.Add( this.label14 );
			this.groupBox4.Controls.Add( this.txtXstart );
			this.groupBox4.Location = new System.Drawing.Point( 8, 78 );
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.Size = new System.Drawing.Size( 225, 113 );
			this.groupBox4.TabIndex = 16;
			this.groupBox4.TabStop = false;
			this.groupBox4.Text = "Adjustment";
			// 
			// txtStartAdjust
			// 
			this.txtStartAdjust.Location = new System.Drawing.Point( 6, 40 );
			this.txtStartAdjust.Name = "txtStartAdjust";
			this.txtStartAdjust.Size = new System.Drawing.Size( 42, 20 );
			this.txtStartAdjust.TabIndex = 7;
			this.txtStartAdjust.Text = "-75";
			this.txtStartAdjust.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// label16
			// 
			this.label16.AutoSize = true;
			this.label16.Location = new System.Drawing.Point( 132, 88 );
			this.label16.Name = "label16";
			this.label16.Size = new System.Drawing.Size( 15, 13 );
			this.label16.TabIndex = 15;
			this.label16.Text = "%";
			// 
			// label12
			// 
			this.label12.AutoSize = true;
			this.label12.Location = new System.Drawing.Point( 3, 24 );
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size( 60, 13 );
			this.label12.TabIndex = 8;
			this.label12.Text = "Start adjust";
			// 
			// label15
			// 
			this.label15.AutoSize = true;
			this.label15.Location = new System.Drawing.Point( 87, 62 );
			this.label15.Name = "label15";
			this.label15.Size = new System.Drawing.Size( 46, 13 );
			this.label15.TabIndex = 14;
			this.label15.Text = "Contrast";
			// 
			// numContrast
			// 
			this.numContrast.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.numContrast.Increment = new decimal( new int[] {
            2,
            0,
            0,
            0} );
			this.numContrast.Location = new System.Drawing.Point( 88, 78 );
			this.numContrast.Maximum = new decimal( new int[] {
            10,
            0,
            0,
            0} );
			this.numContrast.Minimum = new decimal( new int[] {
            10,
            0,
            0,
            -2147483648} );
			this.numContrast.Name = "numContrast";
			this.numContrast.ReadOnly = true;
			this.numContrast.Size = new System.Drawing.Size( 45, 20 );
			this.numContrast.TabIndex = 13;
			this.numContrast.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// txtStopAdjust
			// 
			this.txtStopAdjust.Location = new System.Drawing.Point( 6, 78 );
			this.txtStopAdjust.Name = "txtStopAdjust";
			this.txtStopAdjust.Size = new System.Drawing.Size( 41, 20 );
			this.txtStopAdjust.TabIndex = 9;
			this.txtStopAdjust.Text = "-30";
			this.txtStopAdjust.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// label13
			// 
			this.label13.AutoSize = true;
			this.label13.Location = new System.Drawing.Point( 3, 62 );
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size( 60, 13 );
			this.label13.TabIndex = 10;
			this.label13.Text = "Stop adjust";
			// 
			// label14
			// 
			this.label14.AutoSize = true;
			this.label14.Location = new System.Drawing.Point( 85, 23 );
			this.label14.Name = "label14";
			this.label14.Size = new System.Drawing.Size( 37, 13 );
			this.label14.TabIndex = 12;
			this.label14.Text = "X-start";
			// 
			// txtXstart
			// 
			this.txtXstart.Location = new System.Drawing.Point( 88, 39 );
			this.txtXstart.Name = "txtXstart";
			this.txtXstart.Size = new System.Drawing.Size( 41, 20 );
			this.txtXstart.TabIndex = 11;
			this.txtXstart.Text = "24";
			this.txtXstart.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// label10
			// 
			this.label10.Location = new System.Drawing.Point( 162, 24 );
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size( 68, 16 );
			this.label10.TabIndex = 3;
			this.label10.Text = "DPI:";
			// 
			// cbDpi
			// 
			this.cbDpi.Items.AddRange( new object[] {
            "203",
            "300"} );
			this.cbDpi.Location = new System.Drawing.Point( 165, 40 );
			this.cbDpi.Name = "cbDpi";
			this.cbDpi.Size = new System.Drawing.Size( 71, 21 );
			this.cbDpi.TabIndex = 2;
			this.cbDpi.SelectedIndexChanged += new System.EventHandler( this.cbDpi_SelectedIndexChanged );
			// 
			// cbPrinters
			// 
			this.cbPrinters.Items.AddRange( new object[] {
            "Easycoder PF4I"} );
			this.cbPrinters.Location = new System.Drawing.Point( 8, 40 );
			this.cbPrinters.Name = "cbPrinters";
			this.cbPrinters.Size = new System.Drawing.Size( 148, 21 );
			this.cbPrinters.TabIndex = 1;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point( 8, 24 );
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size( 112, 16 );
			this.label1.TabIndex = 0;
			this.label1.Text = "Select printermodel:";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add( this.chStable );
			this.groupBox1.Controls.Add( this.chCutter );
			this.groupBox1.Controls.Add( this.label6 );
			this.groupBox1.Controls.Add( this.chLTS );
			this.groupBox1.Controls.Add( this.cbCommport );
			this.groupBox1.Controls.Add( this.chMakeAuto );
			this.groupBox1.Controls.Add( this.label5 );
			this.groupBox1.Controls.Add( this.cbWeighttype );
			this.groupBox1.Location = new System.Drawing.Point( 16, 356 );
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size( 251, 82 );
			this.groupBox1.TabIndex = 2;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Weight options";
			// 
			// chStable
			// 
			this.chStable.Location = new System.Drawing.Point( 7, 82 );
			this.chStable.Name = "chStable";
			this.chStable.Size = new System.Drawing.Size( 132, 32 );
			this.chStable.TabIndex = 5;
			this.chStable.Text = "Print when stable";
			this.toolTip1.SetToolTip( this.chStable, "If checked the printer is restarting after programming with this program running." );
			this.chStable.Visible = false;
			// 
			// chCutter
			// 
			this.chCutter.AutoSize = true;
			this.chCutter.Location = new System.Drawing.Point( 7, 90 );
			this.chCutter.Name = "chCutter";
			this.chCutter.Size = new System.Drawing.Size( 54, 17 );
			this.chCutter.TabIndex = 6;
			this.chCutter.Text = "Cutter";
			this.chCutter.UseVisualStyleBackColor = true;
			this.chCutter.Visible = false;
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point( 147, 24 );
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size( 89, 16 );
			this.label6.TabIndex = 3;
			this.label6.Text = "Select commport:";
			// 
			// chLTS
			// 
			this.chLTS.AutoSize = true;
			this.chLTS.Location = new System.Drawing.Point( 7, 97 );
			this.chLTS.Name = "chLTS";
			this.chLTS.Size = new System.Drawing.Size( 116, 17 );
			this.chLTS.TabIndex = 5;
			this.chLTS.Text = "Label taken sensor";
			this.chLTS.UseVisualStyleBackColor = true;
			this.chLTS.Visible = false;
			// 
			// cbCommport
			// 
			this.cbCommport.Items.AddRange( new object[] {
            "uart1:",
            "uart2:",
            "uart3:",
            "uart4:",
            "uart5:"} );
			this.cbCommport.Location = new System.Drawing.Point( 147, 40 );
			this.cbCommport.Name = "cbCommport";
			this.cbCommport.Size = new System.Drawing.Size( 89, 21 );
			this.cbCommport.TabIndex = 2;
			// 
			// chMakeAuto
			// 
			this.chMakeAuto.Checked = true;
			this.chMakeAuto.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chMakeAuto.Location = new System.Drawing.Point( 8, 82 );
			this.chMakeAuto.Name = "chMakeAuto";
			this.chMakeAuto.Size = new System.Drawing.Size( 94, 32 );
			this.chMakeAuto.TabIndex = 4;
			this.chMakeAuto.Text = "Run program at startup";
			this.toolTip1.SetToolTip( this.chMakeAuto, "If checked the printer is restarting after programming with this program running." );
			this.chMakeAuto.Visible = false;
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point( 8, 24 );
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size( 112, 16 );
			this.label5.TabIndex = 1;
			this.label5.Text = "Select weighttype:";
			// 
			// cbWeighttype
			// 
			this.cbWeighttype.Location = new System.Drawing.Point( 8, 40 );
			this.cbWeighttype.Name = "cbWeighttype";
			this.cbWeighttype.Size = new System.Drawing.Size( 136, 21 );
			this.cbWeighttype.TabIndex = 0;
			// 
			// tabStatus
			// 
			this.tabStatus.BackColor = System.Drawing.Color.Gainsboro;
			this.tabStatus.Controls.Add( this.chDump );
			this.tabStatus.Controls.Add( this.label11 );
			this.tabStatus.Controls.Add( this.cbBaudrate );
			this.tabStatus.Controls.Add( this.lsFeedback );
			this.tabStatus.Controls.Add( this.label9 );
			this.tabStatus.Controls.Add( this.label8 );
			this.tabStatus.Controls.Add( this.cbComport2 );
			this.tabStatus.Controls.Add( this.btTestPrinter );
			this.tabStatus.Location = new System.Drawing.Point( 4, 22 );
			this.tabStatus.Name = "tabStatus";
			this.tabStatus.Size = new System.Drawing.Size( 284, 454 );
			this.tabStatus.TabIndex = 2;
			this.tabStatus.Text = "Comsettings/Test";
			this.tabStatus.UseVisualStyleBackColor = true;
			// 
			// chDump
			// 
			this.chDump.AutoSize = true;
			this.chDump.Location = new System.Drawing.Point( 8, 422 );
			this.chDump.Name = "chDump";
			this.chDump.Size = new System.Drawing.Size( 166, 17 );
			this.chDump.TabIndex = 11;
			this.chDump.Text = "Dump(overrides programming)";
			this.chDump.UseVisualStyleBackColor = true;
			this.chDump.Visible = false;
			this.chDump.CheckedChanged += new System.EventHandler( this.chDump_CheckedChanged );
			// 
			// label11
			// 
			this.label11.Location = new System.Drawing.Point( 100, 40 );
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size( 56, 16 );
			this.label11.TabIndex = 9;
			this.label11.Text = "BaudRate";
			// 
			// cbBaudrate
			// 
			this.cbBaudrate.FormattingEnabled = true;
			this.cbBaudrate.Items.AddRange( new object[] {
            "300",
            "600",
            "1200",
            "2400",
            "4800",
            "9600",
            "19200",
            "38400",
            "57600",
            "115200"} );
			this.cbBaudrate.Location = new System.Drawing.Point( 103, 59 );
			this.cbBaudrate.Name = "cbBaudrate";
			this.cbBaudrate.Size = new System.Drawing.Size( 87, 21 );
			this.cbBaudrate.TabIndex = 8;
			this.cbBaudrate.SelectedIndexChanged += new System.EventHandler( this.cbBaudrate_SelectedIndexChanged );
			// 
			// lsFeedback
			// 
			this.lsFeedback.BackColor = System.Drawing.Color.FromArgb( ( (int)( ( (byte)( 192 ) ) ) ), ( (int)( ( (byte)( 255 ) ) ) ), ( (int)( ( (byte)( 192 ) ) ) ) );
			this.lsFeedback.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lsFeedback.Font = new System.Drawing.Font( "Verdana", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
			this.lsFeedback.ItemHeight = 12;
			this.lsFeedback.Location = new System.Drawing.Point( 8, 88 );
			this.lsFeedback.Name = "lsFeedback";
			this.lsFeedback.SelectionMode = System.Windows.Forms.SelectionMode.None;
			this.lsFeedback.Size = new System.Drawing.Size( 257, 326 );
			this.lsFeedback.TabIndex = 7;
			// 
			// label9
			// 
			this.label9.Location = new System.Drawing.Point( 5, 2 );
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size( 260, 32 );
			this.label9.TabIndex = 6;
			this.label9.Text = "Use printersettings: \'baudrate\' ,n,8,1, select Com port (Default COM1)";
			// 
			// label8
			// 
			this.label8.Location = new System.Drawing.Point( 9, 40 );
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size( 56, 16 );
			this.label8.TabIndex = 5;
			this.label8.Text = "COM-port";
			// 
			// cbComport2
			// 
			this.cbComport2.Location = new System.Drawing.Point( 6, 59 );
			this.cbComport2.Name = "cbComport2";
			this.cbComport2.Size = new System.Drawing.Size( 88, 21 );
			this.cbComport2.TabIndex = 4;
			this.cbComport2.SelectedIndexChanged += new System.EventHandler( this.cbComport2_SelectedIndexChanged );
			// 
			// btTestPrinter
			// 
			this.btTestPrinter.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btTestPrinter.Location = new System.Drawing.Point( 215, 40 );
			this.btTestPrinter.Name = "btTestPrinter";
			this.btTestPrinter.Size = new System.Drawing.Size( 50, 40 );
			this.btTestPrinter.TabIndex = 3;
			this.btTestPrinter.Text = "Test printer";
			this.toolTip1.SetToolTip( this.btTestPrinter, "Scan for compatible printers" );
			this.btTestPrinter.Click += new System.EventHandler( this.btTestPrinter_Click );
			// 
			// tabPage1
			// 
			this.tabPage1.BackColor = System.Drawing.Color.Gainsboro;
			this.tabPage1.Controls.Add( this.groupBox9 );
			this.tabPage1.Controls.Add( this.groupBox8 );
			this.tabPage1.Controls.Add( this.groupBox7 );
			this.tabPage1.Location = new System.Drawing.Point( 4, 22 );
			this.tabPage1.Name = "tabPage1";
			this.tabPage1.Size = new System.Drawing.Size( 284, 454 );
			this.tabPage1.TabIndex = 3;
			this.tabPage1.Text = "Options";
			this.tabPage1.Click += new System.EventHandler( this.tabPage1_Click );
			// 
			// groupBox9
			// 
			this.groupBox9.Controls.Add( this.txtPassword );
			this.groupBox9.Controls.Add( this.txtUsername );
			this.groupBox9.Controls.Add( this.txtIpAddress );
			this.groupBox9.Controls.Add( this.label24 );
			this.groupBox9.Controls.Add( this.label23 );
			this.groupBox9.Controls.Add( this.label22 );
			this.groupBox9.Controls.Add( this.chMemcard );
			this.groupBox9.Location = new System.Drawing.Point( 12, 207 );
			this.groupBox9.Name = "groupBox9";
			this.groupBox9.Size = new System.Drawing.Size( 264, 125 );
			this.groupBox9.TabIndex = 2;
			this.groupBox9.TabStop = false;
			// 
			// txtPassword
			// 
			this.txtPassword.Location = new System.Drawing.Point( 80, 90 );
			this.txtPassword.Name = "txtPassword";
			this.txtPassword.Size = new System.Drawing.Size( 155, 20 );
			this.txtPassword.TabIndex = 6;
			// 
			// txtUsername
			// 
			this.txtUsername.Location = new System.Drawing.Point( 80, 66 );
			this.txtUsername.Name = "txtUsername";
			this.txtUsername.Size = new System.Drawing.Size( 155, 20 );
			this.txtUsername.TabIndex = 5;
			// 
			// txtIpAddress
			// 
			this.txtIpAddress.Location = new System.Drawing.Point( 80, 42 );
			this.txtIpAddress.Name = "txtIpAddress";
			this.txtIpAddress.Size = new System.Drawing.Size( 155, 20 );
			this.txtIpAddress.TabIndex = 4;
			// 
			// label24
			// 
			this.label24.AutoSize = true;
			this.label24.Location = new System.Drawing.Point( 16, 69 );
			this.label24.Name = "label24";
			this.label24.Size = new System.Drawing.Size( 55, 13 );
			this.label24.TabIndex = 3;
			this.label24.Text = "Username";
			// 
			// label23
			// 
			this.label23.AutoSize = true;
			this.label23.Location = new System.Drawing.Point( 18, 93 );
			this.label23.Name = "label23";
			this.label23.Size = new System.Drawing.Size( 53, 13 );
			this.label23.TabIndex = 2;
			this.label23.Text = "Password";
			// 
			// label22
			// 
			this.label22.AutoSize = true;
			this.label22.Location = new System.Drawing.Point( 16, 45 );
			this.label22.Name = "label22";
			this.label22.Size = new System.Drawing.Size( 58, 13 );
			this.label22.TabIndex = 1;
			this.label22.Text = "IP Address";
			// 
			// chMemcard
			// 
			this.chMemcard.AutoSize = true;
			this.chMemcard.Location = new System.Drawing.Point( 9, 19 );
			this.chMemcard.Name = "chMemcard";
			this.chMemcard.Size = new System.Drawing.Size( 149, 17 );
			this.chMemcard.TabIndex = 0;
			this.chMemcard.Text = "Use Memorycard/network";
			this.chMemcard.UseVisualStyleBackColor = true;
			this.chMemcard.CheckedChanged += new System.EventHandler( this.chMemcard_CheckedChanged );
			// 
			// groupBox8
			// 
			this.groupBox8.Controls.Add( this.label21 );
			this.groupBox8.Controls.Add( this.chBootDevice );
			this.groupBox8.Controls.Add( this.chStartup );
			this.groupBox8.Location = new System.Drawing.Point( 12, 101 );
			this.groupBox8.Name = "groupBox8";
			this.groupBox8.Size = new System.Drawing.Size( 264, 100 );
			this.groupBox8.TabIndex = 1;
			this.groupBox8.TabStop = false;
			this.groupBox8.Text = "Startup";
			// 
			// label21
			// 
			this.label21.AutoSize = true;
			this.label21.Location = new System.Drawing.Point( 7, 54 );
			this.label21.Name = "label21";
			this.label21.Size = new System.Drawing.Size( 64, 13 );
			this.label21.TabIndex = 2;
			this.label21.Text = "Boot device";
			// 
			// chBootDevice
			// 
			this.chBootDevice.FormattingEnabled = true;
			this.chBootDevice.Items.AddRange( new object[] {
            "C:",
            "D:",
            "card1:",
            "card2:",
            "/home/user/"} );
			this.chBootDevice.Location = new System.Drawing.Point( 6, 70 );
			this.chBootDevice.Name = "chBootDevice";
			this.chBootDevice.Size = new System.Drawing.Size( 98, 21 );
			this.chBootDevice.TabIndex = 1;
			// 
			// chStartup
			// 
			this.chStartup.AutoSize = true;
			this.chStartup.Checked = true;
			this.chStartup.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chStartup.Location = new System.Drawing.Point( 9, 19 );
			this.chStartup.Name = "chStartup";
			this.chStartup.Size = new System.Drawing.Size( 101, 17 );
			this.chStartup.TabIndex = 0;
			this.chStartup.Text = "Make startupfile";
			this.chStartup.UseVisualStyleBackColor = true;
			// 
			// groupBox7
			// 
			this.groupBox7.Controls.Add( this.numStartLabelname );
			this.groupBox7.Controls.Add( this.label20 );
			this.groupBox7.Location = new System.Drawing.Point( 12, 13 );
			this.groupBox7.Name = "groupBox7";
			this.groupBox7.Size = new System.Drawing.Size( 264, 82 );
			this.groupBox7.TabIndex = 0;
			this.groupBox7.TabStop = false;
			this.groupBox7.Text = "Labelnames";
			// 
			// numStartLabelname
			// 
			this.numStartLabelname.Location = new System.Drawing.Point( 9, 42 );
			this.numStartLabelname.Name = "numStartLabelname";
			this.numStartLabelname.Size = new System.Drawing.Size( 62, 20 );
			this.numStartLabelname.TabIndex = 1;
			// 
			// label20
			// 
			this.label20.AutoSize = true;
			this.label20.Location = new System.Drawing.Point( 6, 26 );
			this.label20.Name = "label20";
			this.label20.Size = new System.Drawing.Size( 227, 13 );
			this.label20.TabIndex = 0;
			this.label20.Text = "Startposition for labelname (from label filename)";
			// 
			// panelStatusbar
			// 
			this.panelStatusbar.BackColor = System.Drawing.Color.Honeydew;
			this.panelStatusbar.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelStatusbar.Controls.Add( this.lbProgressHeader );
			this.panelStatusbar.Controls.Add( this.progressBar1 );
			this.panelStatusbar.Location = new System.Drawing.Point( 24, 518 );
			this.panelStatusbar.Name = "panelStatusbar";
			this.panelStatusbar.Size = new System.Drawing.Size( 250, 73 );
			this.panelStatusbar.TabIndex = 12;
			this.panelStatusbar.Visible = false;
			// 
			// lbProgressHeader
			// 
			this.lbProgressHeader.Location = new System.Drawing.Point( 6, 15 );
			this.lbProgressHeader.Name = "lbProgressHeader";
			this.lbProgressHeader.Size = new System.Drawing.Size( 168, 22 );
			this.lbProgressHeader.TabIndex = 1;
			this.lbProgressHeader.Text = "Programming...please wait!";
			// 
			// progressBar1
			// 
			this.progressBar1.Location = new System.Drawing.Point( 6, 40 );
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.Size = new System.Drawing.Size( 228, 18 );
			this.progressBar1.Step = 1;
			this.progressBar1.TabIndex = 0;
			// 
			// folderBrowserDialog1
			// 
			this.folderBrowserDialog1.Description = "Velg mappen med layouts";
			// 
			// timer1
			// 
			this.timer1.Interval = 10;
			this.timer1.Tick += new System.EventHandler( this.timer1_Tick );
			// 
			// txtProgram
			// 
			this.txtProgram.Location = new System.Drawing.Point( 80, 80 );
			this.txtProgram.Name = "txtProgram";
			this.txtProgram.ReadOnly = true;
			this.txtProgram.Size = new System.Drawing.Size( 520, 20 );
			this.txtProgram.TabIndex = 9;
			// 
			// saveFileDialog1
			// 
			this.saveFileDialog1.DefaultExt = "ldp";
			this.saveFileDialog1.FileName = "default";
			this.saveFileDialog1.Title = "Save program";
			this.saveFileDialog1.FileOk += new System.ComponentModel.CancelEventHandler( this.saveFileDialog1_FileOk );
			// 
			// openFileDialog2
			// 
			this.openFileDialog2.Filter = "Labeldesigner programfiles|*.ldp|All files|*.*";
			this.openFileDialog2.FileOk += new System.ComponentModel.CancelEventHandler( this.openFileDialog2_FileOk );
			// 
			// btSave
			// 
			this.btSave.Image = ( (System.Drawing.Image)( resources.GetObject( "btSave.Image" ) ) );
			this.btSave.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
			this.btSave.Location = new System.Drawing.Point( 144, 16 );
			this.btSave.Name = "btSave";
			this.btSave.Size = new System.Drawing.Size( 64, 48 );
			this.btSave.TabIndex = 8;
			this.btSave.Text = "Save";
			this.btSave.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.toolTip1.SetToolTip( this.btSave, "Save current programfile" );
			this.btSave.Click += new System.EventHandler( this.btSave_Click );
			// 
			// btNy
			// 
			this.btNy.Image = ( (System.Drawing.Image)( resources.GetObject( "btNy.Image" ) ) );
			this.btNy.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
			this.btNy.Location = new System.Drawing.Point( 16, 16 );
			this.btNy.Name = "btNy";
			this.btNy.Size = new System.Drawing.Size( 64, 48 );
			this.btNy.TabIndex = 11;
			this.btNy.Text = "New";
			this.btNy.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.toolTip1.SetToolTip( this.btNy, "Make new programfile for saving to disk" );
			this.btNy.Click += new System.EventHandler( this.btNy_Click );
			// 
			// btOpenprogram
			// 
			this.btOpenprogram.Image = ( (System.Drawing.Image)( resources.GetObject( "btOpenprogram.Image" ) ) );
			this.btOpenprogram.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
			this.btOpenprogram.Location = new System.Drawing.Point( 80, 16 );
			this.btOpenprogram.Name = "btOpenprogram";
			this.btOpenprogram.Size = new System.Drawing.Size( 64, 48 );
			this.btOpenprogram.TabIndex = 7;
			this.btOpenprogram.Text = "Open";
			this.btOpenprogram.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.toolTip1.SetToolTip( this.btOpenprogram, "Browse for programfiles" );
			this.btOpenprogram.Click += new System.EventHandler( this.btOpenprogram_Click );
			// 
			// timer2
			// 
			this.timer2.Interval = 10;
			this.timer2.Tick += new System.EventHandler( this.timer2_Tick );
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add( this.label7 );
			this.groupBox2.Controls.Add( this.btSave );
			this.groupBox2.Controls.Add( this.btNy );
			this.groupBox2.Controls.Add( this.btOpenprogram );
			this.groupBox2.Controls.Add( this.txtProgram );
			this.groupBox2.Location = new System.Drawing.Point( 8, 8 );
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size( 608, 18 );
			this.groupBox2.TabIndex = 13;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Program";
			this.groupBox2.Visible = false;
			// 
			// label7
			// 
			this.label7.Location = new System.Drawing.Point( 48, 80 );
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size( 24, 16 );
			this.label7.TabIndex = 12;
			this.label7.Text = "File:";
			// 
			// serialConnection1
			// 
			this.serialConnection1.Break = false;
			this.serialConnection1.DataAvailableThreshold = 1;
			this.serialConnection1.Encoding = ( (System.Text.Encoding)( resources.GetObject( "serialConnection1.Encoding" ) ) );
			this.serialConnection1.Options = new CommStudio.Connections.SerialOptions( "COM1", 115200, CommStudio.Connections.Parity.NONE, 8, CommStudio.Connections.CommStopBits.ONE, false, false, true, false, true, true );
			this.serialConnection1.ReadTimeOut = 2000;
			this.serialConnection1.SynchronizingObject = this;
			this.serialConnection1.WriteTimeOut = 2000;
			this.serialConnection1.DataAvailable += new CommStudio.Connections.Connection.DataAvailableEventHandler( this.serialConnection1_DataAvailable );
			// 
			// transfer1
			// 
			this.transfer1.Connection = null;
			this.transfer1.Protocol = CommStudio.Transfers.TransferProtocol.YMODEM;
			this.transfer1.SerialPort = null;
			this.transfer1.SynchronizingObject = this;
			this.transfer1.EndSession += new System.EventHandler( this.transfer1_EndSession );
			this.transfer1.EndFile += new CommStudio.Transfers.Transfer.EndFileEventHandler( this.transfer1_EndFile );
			// 
			// Products
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size( 5, 13 );
			this.BackColor = System.Drawing.Color.Gainsboro;
			this.ClientSize = new System.Drawing.Size( 307, 518 );
			this.Controls.Add( this.panelStatusbar );
			this.Controls.Add( this.groupBox2 );
			this.Controls.Add( this.tabControl1 );
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Icon = ( (System.Drawing.Icon)( resources.GetObject( "$this.Icon" ) ) );
			this.Name = "Products";
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "Printer Programming";
			this.Activated += new System.EventHandler( this.Products_Activated );
			this.Closing += new System.ComponentModel.CancelEventHandler( this.Products_Closing );
			this.Deactivate += new System.EventHandler( this.Products_Deactivate );
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler( this.Products_FormClosing );
			this.Load += new System.EventHandler( this.Products_Load );
			this.Leave += new System.EventHandler( this.Products_Leave );
			this.tabControl1.ResumeLayout( false );
			this.Layouts.ResumeLayout( false );
			this.Layouts.PerformLayout();
			this.panel1.ResumeLayout( false );
			this.skriver.ResumeLayout( false );
			this.groupBox3.ResumeLayout( false );
			this.groupBox6.ResumeLayout( false );
			this.groupBox6.PerformLayout();
			this.groupBox5.ResumeLayout( false );
			this.groupBox5.PerformLayout();
			this.groupBox4.ResumeLayout( false );
			this.groupBox4.PerformLayout();
			( (System.ComponentModel.ISupportInitialize)( this.numContrast ) ).EndInit();
			this.groupBox1.ResumeLayout( false );
			this.groupBox1.PerformLayout();
			this.tabStatus.ResumeLayout( false );
			this.tabStatus.PerformLayout();
			this.tabPage1.ResumeLayout( false );
			this.groupBox9.ResumeLayout( false );
			this.groupBox9.PerformLayout();
			this.groupBox8.ResumeLayout( false );
			this.groupBox8.PerformLayout();
			this.groupBox7.ResumeLayout( false );
			this.groupBox7.PerformLayout();
			( (System.ComponentModel.ISupportInitialize)( this.numStartLabelname ) ).EndInit();
			this.panelStatusbar.ResumeLayout( false );
			this.groupBox2.ResumeLayout( false );
			this.groupBox2.PerformLayout();
			this.ResumeLayout( false );

		}
		#endregion



	
	

		#region Button events

		/// <summary>
		/// Closing fires Products_Closing, which disposes MiniT, and Products_FormClosing, which
		/// saves settings.
		/// </summary>
		private void btClose_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// The order is significant. findComports runs before loadSettings because the saved COM
		/// port is restored only when one exists. getWeights fills cbWeighttype before loadSettings
		/// selects a saved index into it. MiniTermInit comes last so that it reads the port and
		/// baud rate already restored.
		/// </summary>
		private void Products_Load(object sender, System.EventArgs e)
		{
			// Any registry or conversion error in this block is swallowed, so a bad saved position
			// just leaves the form where it was placed.
			try{
			if(csManageRegistry.loadSettingsFromRegistry("products_top")!="")
				this.Top = Convert.ToInt32(csManageRegistry.loadSettingsFromRegistry("products_top"));
			if(csManageRegistry.loadSettingsFromRegistry("products_left")!="")
				this.Left = Convert.ToInt32(csManageRegistry.loadSettingsFromRegistry("products_left"));			
		
			if(csManageRegistry.loadSettingsFromRegistry("bootdevice")!="")			
			{
				string tmp = csManageRegistry.loadSettingsFromRegistry("bootdevice");
				// The code treats "-1" throughout as the registry helper's "not stored" value.
				if(tmp=="-1")
					chBootDevice.Text="card1:";		//if registry not written yet, set default card1
				else
					chBootDevice.Text=csManageRegistry.loadSettingsFromRegistry("bootdevice");
				}
			

			// Stored FTP values for the memory-card/network upload. The username falls back to
			// "user" and the password to empty.
			txtIpAddress.Text=csManageRegistry.loadSettingsFromRegistry("ftpIpAddress");
			txtUsername.Text=csManageRegistry.loadSettingsFromRegistry("ftpUsername","user");
			txtPassword.Text=csManageRegistry.loadSettingsFromRegistry("ftpPassword","");
			}catch{}
			initMapLabelsList();
			cbPrinters.SelectedIndex=0;
			cbCommport.SelectedIndex=0;
			// Index 5 in the baud rate list is "9600", matching the 9600 fallback used elsewhere.
			cbBaudrate.SelectedIndex=5;
			// Setting Text raises TextChanged, which lists the folder's files and writes the path
			// back to the registry.
			txtCurrentFolder.Text=getLastfolderUsed();

			// Only a first start takes the first DPI: selecting it saves it over the stored one.
			if(csManageRegistry.loadSettingsFromRegistry("dpi")=="-1") cbDpi.SelectedIndex=0;
			findComports();
			getWeights();
			loadSettings();
			// Without a serial port, only the memory-card path can succeed, so that mode is
			// checked. Its CheckedChanged handler updates the parent's status text.
			if(!COMPORTEXIST)	//if no serialport found, adjust to memcard upload
			{
				chMemcard.Checked=true;
			}

			if(COMPORTEXIST)
				MiniTermInit();
		}

		/// <summary>
		/// Adds every weight name in definition order. getWeightType depends on this by indexing
		/// the definitions with cbWeighttype.SelectedIndex.
		/// </summary>
		private void getWeights()
		{
			csUtil u = new csUtil();
			u.logwriter("Products.getWeight starting");

			WeightType wt;
			for(int i=0;i<weightdefinitions.getWeightList.Count;i++)
			{
				wt=(WeightType)weightdefinitions.getWeightList[i];
				cbWeighttype.Items.Add(wt.Weightname);
				u.logwriter("Adding weight: "+wt.Weightname);
			}
		}

		/// <summary>
		/// Hides the single-label test button before browsing. Changing txtCurrentFolder starts the
		/// file listing.
		/// </summary>
		private void btBrowseFolders_Click(object sender, System.EventArgs e)
		{
			btPrintAlone.Visible=false;
			if(folderBrowserDialog1.ShowDialog()!=DialogResult.OK) return;
			Console.WriteLine("mappe "+folderBrowserDialog1.SelectedPath);
			
			txtCurrentFolder.Text=folderBrowserDialog1.SelectedPath;
		}

		/// <summary>
		/// The "-1" registry value is still passed to listFiles, where the failed directory read is
		/// logged, but it is not saved back as the last folder.
		/// </summary>
		private void txtCurrentFolder_TextChanged(object sender, System.EventArgs e)
		{
			listFiles(txtCurrentFolder.Text);
			if(txtCurrentFolder.Text!="-1")
			setLastfolderUsed(txtCurrentFolder.Text);
		}

		/// <summary>
		/// Saves settings first so the registry holds the values programPrinter and the parent may
		/// read. serialConnection1 is closed so MiniT can open the same port. The MiniT.Open result
		/// is used only as a reachability check, and the terminal is closed again right after,
		/// because sendCommandToPrinter reopens the port through serialConnection1. Example: with
		/// no COM port, MiniT is null and ok stays false, so only dump or memory-card mode gets
		/// past the first test.
		/// </summary>
		private void btSendToPrinter_Click(object sender, System.EventArgs e)
		{
			saveSettings();
			bool ok=false;
			if(serialConnection1.IsOpen)
				serialConnection1.Close();

			if(MiniT!=null)
			{
			if(MiniT.Online)
				MiniT.Close();
			
			if(!chMemcard.Checked)
				ok = MiniT.Open();
			
			}
		
			if (ok || chDump.Checked || chMemcard.Checked)
			{
				//Stop comm task
				if(MiniT!=null)
				{
			
					if(MiniT.Online)	//reset minitermtask if online
						MiniT.Close();
				}

				//check license first
				if(MiniT!=null && !chMemcard.Checked)
				{
					// setInProgramMode returns as soon as the command is written, so
					// programPrinter starts without waiting for the printer's reply.
					if(setInProgramMode())
					{
						// A non-null result means licmod produced a key, so the derived .RLL file
						// is saved on the printer before programming.
						if(existPrinterLicense()!=null)
						{
							addLicenseToPrinter();
							//License OK
							csUtil u = new csUtil();
							u.logwriter("License valid. Continue with programming");
						}
						else
						{
							csUtil u = new csUtil();
							u.logwriter("No valid license registred, continue in demomode");
							// Demo mode stays set for the rest of the form's life and changes what
							// LoadLabels is asked to build.
							demomode=true;
						}
						startProgrammingPrinter=true;
					
						programPrinter(true);
					}
				}
				else if(chMemcard.Checked)
				{
					startProgrammingPrinter=true;
					programPrinter(true);
				}
				else
				{
					csUtil u = new csUtil();
					u.logwriter("btSendToPrinter_Click: setInProgramMode:return!");
				}
			
			}
			else
			{
				System.Windows.Forms.MessageBox.Show("btSendToPrinter_Click: Couldnt open connection to printer!");
				csUtil u = new csUtil();
				u.logwriter("btSendToPrinter_Click: Couldnt open connection to printer!");
				startProgrammingPrinter=false;
			}
		}

		/// <summary>
		/// Sends only the label selected in lsLayouts through programPrinter(false). The status
		/// panel is placed at a fixed height first.
		/// </summary>
		private void btPrintAlone_Click(object sender, System.EventArgs e)
		{
			lbProgressHeader.Text="Sending label to printer...please wait!";
			panelStatusbar.Visible=true;
			panelStatusbar.Top=175;
			programPrinter(false);
		}
		#endregion

		/// <summary>
		/// Clears the list box and both path lists, then rebuilds them from the folder. Any
		/// exception, such as a missing folder, is logged, and the files added before it stay.
		/// </summary>
		private void listFiles(string folder)
		{
			lsLayouts.Items.Clear();
			labelList.Clear();
			sumlabelist.Clear();

			string dbg="listFiles";
			csUtil u = new csUtil();
			u.logwriter(dbg);
			try{
				// The pattern "*.lds*" matches any extension starting with .lds, for example X.lds
				// and X.ldsx.
				string [] fileEntries = Directory.GetFiles(folder,"*.lds*");
				foreach(string filename in fileEntries)
				{
					// Takes the file name, for example "C:\a\X.lds" gives "X.lds".
					string rf = Path.GetFileName(filename);

					//if file is a sumlabel, sort differently..
					if(rf.Substring(0,3) == "SUM")
					{
						// The comparison is case-sensitive. "SUM1.lds" goes to sumlabelist, while
						// "sum1.lds" goes to labelList.
						sumlabelist.Add(filename);
						lsLayouts.Items.Add(rf);
					}
					else
					{
						lsLayouts.Items.Add(rf);
						labelList.Add(filename);
					}

					dbg=rf;
					u.logwriter(dbg);
					dbg=filename;
					u.logwriter(dbg);
				}
			}
			catch(Exception e){u.logwriter(e,"listFiles");}
		}

		/// <summary>
		/// Resets the selected slot's row to its bare "n:" text and empties the slot. With no row
		/// selected, SelectedIndex is -1 and the indexer throws.
		/// </summary>
		private void btRemove_Click(object sender, System.EventArgs e)
		{
			lsPrinterMap.Items[lsPrinterMap.SelectedIndex]=(lsPrinterMap.SelectedIndex+1).ToString()+":";
			labelsInPrinter[lsPrinterMap.SelectedIndex]=null;
		}

		/// <summary>
		/// Builds the full path from the current folder and the selected file name, stores it in
		/// the selected printer slot and shows the slot as "n:name". Example: file A.lds in the
		/// third slot gives the row "3:A.lds". Errors are only written to the console.
		/// </summary>
		private void btAdd_Click(object sender, System.EventArgs e)
		{
			string layout="";
			try{
			layout=layout+txtCurrentFolder.Text+"\\";			

			layout+=lsLayouts.Items[lsLayouts.SelectedIndex].ToString();
			Console.WriteLine("adding :"+layout);
			if(lsPrinterMap.SelectedIndex >-1)
			{
			labelsInPrinter[lsPrinterMap.SelectedIndex]=layout;
			
			string label = layout.Substring(layout.LastIndexOf("\\")+1, layout.Length-(layout.LastIndexOf("\\")+1));
			lsPrinterMap.Items[lsPrinterMap.SelectedIndex] = (lsPrinterMap.SelectedIndex+1).ToString()+":" +label;
			}
			}catch(Exception ex){Console.WriteLine("btAdd_Click: "+ex.ToString());}
		}

		/// <summary>
		/// The dialog result is compared through its string form "Yes". All commands go in one
		/// write, each ending with a carriage return, after the weight type's start character and
		/// cpresetnow.
		/// </summary>
		private void btDeleteInPrinter_Click(object sender, System.EventArgs e)
		{
			string resetstr = System.Windows.Forms.MessageBox.Show("This will remove all labels in the printer!, Continue?","Reset printer",MessageBoxButtons.YesNo).ToString();
			if(resetstr=="Yes")
			{
				string resetcommand = getStartChar()+"cpresetnow\r";
				resetcommand +="KILL \"AUTOEXEC.BAT\"\rKILL \"RUNLB.PRG\"\rREBOOT\r";
				sendCommandToPrinter(resetcommand);

			}
			else
			{
				Console.WriteLine("btDeleteInPrinter_Click: Angret sletting");
			}
		}

		/// <summary>
		/// The first save of a new program goes through the dialog, whose FileOk handler does the
		/// writing. Later saves write straight to the file named in txtProgram.
		/// </summary>
		private void btSave_Click(object sender, System.EventArgs e)
		{
			try{
				if(newProgram)
					saveFileDialog1.ShowDialog();
				else
				{
					if(saveProgramFile(txtProgram.Text))
					System.Windows.Forms.MessageBox.Show("Program successfully saved");
				}
			}

			catch(Exception ex){Console.WriteLine("btSave_Click: "+ex.ToString());}
		}

		/// <summary>
		/// Remembers the chosen name so later saves skip the dialog.
		/// </summary>
		private void saveFileDialog1_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
		{
			txtProgram.Text=saveFileDialog1.FileName;
			newProgram=false;
			if(saveProgramFile(txtProgram.Text))
			System.Windows.Forms.MessageBox.Show("Program successfully saved");
		}

		private void btOpenprogram_Click(object sender, System.EventArgs e)
		{
			openFileDialog2.ShowDialog();
		}

		/// <summary>
		/// Loading replaces all slots and the three combo selections with the file's contents.
		/// </summary>
		private void openFileDialog2_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
		{
			txtProgram.Text=openFileDialog2.FileName;
			newProgram=false;
			openProgramFile(txtProgram.Text);
		}

		/// <summary>
		/// Only forgets the file name. The slots and selections stay as they are until a program
		/// file is opened.
		/// </summary>
		private void btNy_Click(object sender, System.EventArgs e)
		{
			txtProgram.Text="";
			newProgram=true;
		}

		/// <summary>
		/// Points the terminal at the newly chosen port. The availability check is only printed to
		/// the console.
		/// </summary>
		private void cbComport2_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(MiniT!= null)
			{
			MiniT.ComSettings.port = cbComport2.Text;
			Console.WriteLine("Gjeldende portnr: "+MiniT.ComSettings.port);
			Console.WriteLine("Tester port om den eksisterer.."+MiniT.IsPortAvailable(MiniT.ComSettings.port));
			}
		}

		/// <summary>
		/// Empties the slot list box.
		/// </summary>
		private void listPrinterMap()
		{
			lsPrinterMap.Items.Clear();

			for(int i=0;i<labelsInPrinter.Length;i++)
			{
				
			}
		}

		/// <summary>
		/// One line for each slot. Empty slots are written as blank lines so the slot positions
		/// survive a reload. False, after a message, when the file could not be written.
		/// </summary>
		private bool saveProgramFile(string filename)
		{			
			// The file has one header line that loading skips, then the printer, weight type and
			// UART combo indices, then one line per slot.
			System.IO.StreamWriter streamout = null;

			try
			{
				streamout = new System.IO.StreamWriter(filename,false,System.Text.Encoding.Default);
				streamout.WriteLine("Program saved "+ System.DateTime.Now.ToLongDateString());

				streamout.WriteLine(cbPrinters.SelectedIndex.ToString());
				streamout.WriteLine(cbWeighttype.SelectedIndex.ToString());
				streamout.WriteLine(cbCommport.SelectedIndex.ToString());

				for(int i=0;i<labelsInPrinter.Length;i++)
				{
					streamout.WriteLine(labelsInPrinter[i]);
				}

				streamout.Close();
				return true;
			}
			catch (Exception ex)
			{
				Console.WriteLine("saveProgramFile: " +ex.Message);
				System.Windows.Forms.MessageBox.Show("Could not save the program: "+ex.Message);
				if(streamout!=null)
					streamout.Close();
				return false;
			}
			finally
			{
			}
		}

		/// <summary>
		/// Reads back the layout written by saveProgramFile. The header is skipped and the three
		/// indices are applied in the same order. Each following line fills the next slot and
		/// appends its file name to that slot's row. Example: "C:\L\A.lds" in the first slot shows
		/// as "1:A.lds". Errors are written to the console only.
		/// </summary>
		private void openProgramFile(string filename)
		{			
			System.IO.StreamReader streamin = null;
			string lin="";
			int indx=0;
			// Empties every slot and resets the rows to bare "n:" entries, so nothing from a
			// previous program remains.
			for(int i=0;i<labelsInPrinter.Length;i++)
			{
				labelsInPrinter[i]="";
			}
			initMapLabelsList();

			try
			{
				streamin = new StreamReader(filename);
				lin = streamin.ReadLine();
				cbPrinters.SelectedIndex = Convert.ToInt32(streamin.ReadLine());
				cbWeighttype.SelectedIndex = Convert.ToInt32(streamin.ReadLine());
				cbCommport.SelectedIndex = Convert.ToInt32(streamin.ReadLine());
				while(lin!=null)
				{
					lin = streamin.ReadLine();
					
					labelsInPrinter[indx] = lin;

					lsPrinterMap.Items[indx] += lin.Substring(lin.LastIndexOf("\\")+1);

					indx++;
				}

				streamin.Close();
			}
			catch (Exception ex)
			{
				Console.WriteLine("openProgramFile: " +ex.Message);
				if(streamin!=null)
					streamin.Close();
			}
			finally
			{
			}
		}

		/// <summary>
		/// Adds one row per slot, numbered from 1, for example "1:" through "10:".
		/// </summary>
		private void initMapLabelsList()
		{
			lsPrinterMap.Items.Clear();
			for(int i=0;i<labelsInPrinter.Length;i++)
			{
				lsPrinterMap.Items.Add((i+1).ToString()+":");
			}
		}

		/// <summary>
		/// Tries COM0 to COM98 and lists each name netcom reports as present. An empty result
		/// clears COMPORTEXIST.
		/// </summary>
		private void findComports()
		{
			string avail="";
			for(int i = 0;i<99;i++)
			{
				avail="COM"+i.ToString();
                if (netcom.findPort(avail))
                {
                    cbComport2.Items.Add(avail);
                }
				
			}
			if(cbComport2.Items.Count==0) COMPORTEXIST=false;
		}

		private void setLastfolderUsed(string path)
		{
			csManageRegistry.saveSettingsToRegistry("LastFolder", path);
		}

		/// <summary>
		/// Returns the stored folder. When the registry helper reports "-1", it falls back to the
		/// LastFolder value in Application.UserAppDataRegistry.
		/// </summary>
		private string getLastfolderUsed()
		{
			string path =csManageRegistry.loadSettingsFromRegistry("LastFolder");

			if (path == "-1")
			{
				path = (string)Application.UserAppDataRegistry.GetValue("LastFolder");
			}
			return path;
		}

		/// <summary>
		/// ShowMsg is handed to the terminal as its receive callback. The port comes from
		/// cbComport2, and the baud rate is 9600 unless the baud rate box holds text.
		/// </summary>
		private void MiniTermInit()
		{
		UpdateRxString myDelegate;
		myDelegate = new UpdateRxString(ShowMsg);

		MiniT = new miniterminal(myDelegate);
		MiniT.ComSettings.port = cbComport2.Text;
		MiniT.ComSettings.baudRate=9600;
		if(cbBaudrate.Text!="")
		MiniT.ComSettings.baudRate=Convert.ToInt32(cbBaudrate.Text);
			
		}

		private void UpdateMiniTermRxWindow(string str)
		{
		}

		/// <summary>
		/// Runs only during a printer test. When the count reaches TESTTIMEOUT it closes the
		/// terminal, reports the timeout, and re-enables the Test button.
		/// </summary>
		private void timer1_Tick(object sender, System.EventArgs e)
		{
			timeCounter++;
			if(timeCounter >= TESTTIMEOUT)
			{
				MiniT.Close();
				lsFeedback.Items.Add("Lukker port");
				lsFeedback.Items.Add("Testen er tidsavbrutt, kunne ikke finne kompatibel printer!");
				timer1.Enabled = false;
				timeCounter=0;
				btTestPrinter.Enabled=true;
			}
		}

		/// <summary>
		/// Only sends the program-mode command through serialConnection1. The actual test starts in
		/// DataAvailable once the reply contains both "setpromo" and "Ok".
		/// </summary>
		private void btTestPrinter_Click(object sender, System.EventArgs e)
		{			
			setInProgramMode();	
			doTest=true;
		}

		private void closeAllConnections()
		{
			if(serialConnection1.IsOpen)
				serialConnection1.Close();

			if(MiniT!=null && MiniT.Online)
			MiniT.Close();
		}

		/// <summary>
		/// Closes serialConnection1 so the terminal can take the port. It then sends five query
		/// lines, whose answers come back through ShowMsg. timer1 starts before the port is opened,
		/// so even a failed open ends through the timeout path.
		/// </summary>
		private void newTestprint()
		{
			string tc = "?VERSION$";
			string tc1 = "?VERSION$(1)";
			string tc2 = "?VERSION$(2)";
			
			string psoftv = "PRINT FRE(\"tmp:\")";
			string pbootv = "PRINT SYSVAR(45)";		//Bootversion)

			//start new commtask
			closeAllConnections();
			MiniT.ComSettings.baudRate=9600;
			if(cbBaudrate.Text!="")
			MiniT.ComSettings.baudRate=Convert.ToInt32(cbBaudrate.Text);
			btTestPrinter.Enabled=false;
			lsFeedback.Items.Clear();		//Clear display
			lsFeedback.Items.Add("Tester printer på "+MiniT.ComSettings.port+" med baudrate "+ MiniT.ComSettings.baudRate);
			timeCounter=0;
			timer1.Enabled=true;			

			if(MiniT.Open())
			{
				lsFeedback.Items.Add("Port åpen");
				MiniT.SendString(tc+"\r",false);
				MiniT.SendString(tc1+"\r",false);
				MiniT.SendString(tc2+"\r",false);
				MiniT.SendString(psoftv+"\r",false);
				MiniT.SendString(pbootv+"\r",false);
			}
			else
			{
				string err= "Kunne ikke åpne port";
				lsFeedback.Items.Add(err);
			}
			// Cleared so later serial data is handled as normal programming traffic.
			doTest=false;
		}

		/// <summary>
		/// Builds reply lines from the text the terminal delivers. Chunks that are a lone CR, LF or
		/// space are not appended, and other chunks are trimmed. When the text arrives one
		/// character at a time, spaces are lost, so the echo "PRINT FRE(...)" becomes
		/// "PRINTFRE(...)". That is why the filter below looks for the words without spaces.
		/// </summary>
		public void ShowMsg(string s)
		{
		printerok=false;


		if( (s!="\r") && (s!="\n") && (s != " ")) messageStr = messageStr + s.Trim();		

		if( (s=="\r") || (s=="\n") )
		{			
			// Echoed query commands and empty lines go only to the console, so the list shows
			// printer answers only.
			if((messageStr.IndexOf("VERSION") > -1) || 
				(messageStr.IndexOf("PRINTFRE")>-1) || 
				(messageStr == "") || (messageStr.IndexOf("PRINTSYSVAR(45)") > -1))//dont show
			{
				Console.WriteLine("ShowMsg "+ messageStr);

			}
			else			
			{
				// The terminal can call this from another thread, so list updates are marshalled
				// to the form's thread through Invoke.
				if (lsFeedback.InvokeRequired) 
				{
					UpdateRxString myDelegate;
					myDelegate = new UpdateRxString(addToFeedback);
					this.Invoke(myDelegate, new object[] { messageStr });
					
				}
				else
				{
					lsFeedback.Items.Add(messageStr);
					lsFeedback.TopIndex = lsFeedback.Items.Count-1;
				}
				//if testtask, way for "fingerprint" response from "?version$(2)"
				if(messageStr.IndexOf("Fingerprint") > -1)
				{
					string dbg = "From test: "+ messageStr;
					csUtil u= new csUtil();
					u.logwriter(dbg);					
					printerok = true;
				}
				
			}				
			messageStr = "";
		}
		
		// printerok can only be true here on the call that completed the matching line, because it
		// is cleared at the start of each call.
		if(printerok)
		{
			if (lsFeedback.InvokeRequired) 
			{
				UpdateRxString myDelegate;
				myDelegate = new UpdateRxString(addToFeedback);
				this.Invoke(myDelegate, new object[] { "PRINTER ER OK!" });
				this.Invoke(new MethodInvoker(delegate { timer1.Enabled = false; btTestPrinter.Enabled=true; }));
			}
			else
			{
				lsFeedback.Items.Add("PRINTER ER OK!");
				string str = "Test done, PRINTER IS OK!";
				csUtil u = new csUtil();
				u.logwriter(str);
			}
						
		}
		}

		/// <summary>
		/// Runs on the form's thread through Invoke. It appends the text, scrolls to it, and ends
		/// the test when printerok is set.
		/// </summary>
		public void addToFeedback(string ss)
		{
			//invoked from testtask
					lsFeedback.Items.Add(ss);
					lsFeedback.TopIndex = lsFeedback.Items.Count-1;

			if(printerok)
			{
				timer1.Enabled=false;
				btTestPrinter.Enabled=true;
			}

		}

		/// <summary>
		/// Disables the main controls while a program is built and sent, and re-enables them at the
		/// end. With all set, the program covers every listed layout. Otherwise it covers the
		/// selected layout, or a reset command when resetPrinter is set.
		/// </summary>
		private void programPrinter(bool all)
		{
			string mainPrg="";
			btSendToPrinter.Enabled=false;
			btDeleteInPrinter.Enabled=false;
			btClose.Enabled=false;
			btNy.Enabled=false;
			btOpenprogram.Enabled=false;
			btSave.Enabled=false;
			tabControl1.Enabled=false;
			if(all)
			{
				// The UART combo index is turned into a 1-based port number. Example: "uart3:" at
				// index 2 gives 3.
				mainPrg = thisparent.LoadLabels(labelList,sumlabelist,cbCommport.SelectedIndex+1,chMakeAuto.Checked, chStable.Checked,demomode);
			}
			else
			{
				if(!resetPrinter && lsLayouts.SelectedIndex>-1)		//not resetting printer, and something selected
				{
					string currentlabel = txtCurrentFolder.Text+"\\";			
					currentlabel+=lsLayouts.Items[lsLayouts.SelectedIndex].ToString();
					mainPrg = thisparent.LoadCodeForSingleLabel(currentlabel);

				}
				else if(resetPrinter)
				{
					mainPrg = getStartChar() + "cpresetnow\r";
					transmitProgramToPrinter(mainPrg);
					return;
				}
			}
		
			// An empty result from the parent means there is nothing to send, so the user is told
			// and no transmission happens.
			if(mainPrg=="")
			{
				System.Windows.Forms.MessageBox.Show("Cannot program, missing code..");
			}
			else
			{	
				// Applies the adjustment fields and the contrast value to the generated program
				// before any output path uses it.
				mainPrg = (new tagParser()).getSetupParam(mainPrg,txtStartAdjust.Text,txtStopAdjust.Text,txtXstart.Text,
					numContrast.Value.ToString());

				// Dump mode wins over memory-card mode. Either way, nothing is sent over the
				// serial port.
				if(chDump.Checked || chMemcard.Checked)
				{
					if(chDump.Checked)
					{
						csUtil u = new csUtil();
						u.dumpToFile(mainPrg,"dump_main.prg");
						System.Windows.Forms.MessageBox.Show("Program saved in file: dump_main.prg");
					}
					else
						if(chMemcard.Checked)
						{
							frmFontmanager fl1;

							// The boot device is saved and runlb.prg is written. The font manager
							// is then opened modally with the parent's font list, the boot device
							// and the label paths, so it can do the upload.
							csManageRegistry.saveSettingsToRegistry("bootdevice", chBootDevice.Text);
							csUtil u = new csUtil();
							u.dumpToFile(mainPrg,"runlb.prg");
							fl1 = new frmFontmanager(thisparent.fontstoupload().getList(),chBootDevice.Text);
							
							fl1.setSourceFiles(labelList);
							fl1.ShowDialog(this); 							
							

						}
				}
				else
				{
					if(thisparent.imagestoupload() != null)
					{
						// Image upload is offered only on a full program send, and only once per
						// form instance, because imagesUploaded is set whichever answer is given.
						if(thisparent.imagestoupload().getList().Count>0 && !imagesUploaded && all)
						{
							startProgrammingPrinter=false;
						
							String upload;
							upload = System.Windows.Forms.MessageBox.Show("There is one or more images in use with your labels. It is necessary to upload the imagefiles(.pcx) first. Upload now?","Images in use with labels!",MessageBoxButtons.YesNo).ToString();
							
							if(upload=="Yes")
							{				
								startProgrammingPrinter=true;
								resetControlStat();
								// The file manager receives the image list and start character.
								// The serial connection is closed so that window can use the port,
								// and the method returns without sending the program. The next
								// send skips this question.
								frmMainFile mfm = new frmMainFile(thisparent.imagestoupload().getList(),getStartChar());

								remoteCloseConnection();
								mfm.Show( this );
							
								imagesUploaded=true;		//now uploaded, next programming will skip							
								return;							
							}
							else
							{
								if(!imagesUploaded)
								{
									startProgrammingPrinter=false;
									System.Windows.Forms.MessageBox.Show("Be sure that required images is installed on the printer!");
								}
								

									imagesUploaded=true;		//now uploaded, next programming will skip												
							}						
						

						}
					}

					// Goes through the ZMODEM overload. It writes runlb.prg and sends the receive
					// command, and DataAvailable carries on from the printer's reply.
					transmitProgramToPrinter(mainPrg,true);
				}
				
				
			}

			

			// Re-enables the controls disabled at the start.
			timer2.Enabled=true;
			btSendToPrinter.Enabled=true;
			btDeleteInPrinter.Enabled=true;
			btClose.Enabled=true;
			btNy.Enabled=true;
			btOpenprogram.Enabled=true;
			btSave.Enabled=true;
			tabControl1.Enabled=true;			
		}

		/// <summary>
		/// Enables the same controls as the end of programPrinter and closes both connections.
		/// Callers use it before opening another window that needs the port.
		/// </summary>
		private void resetControlStat()
		{
			timer2.Enabled=true;
			btSendToPrinter.Enabled=true;
			btDeleteInPrinter.Enabled=true;
			btClose.Enabled=true;
			btNy.Enabled=true;
			btOpenprogram.Enabled=true;
			btSave.Enabled=true;
			tabControl1.Enabled=true;	
			closeAllConnections();
		}

		/// <summary>
		/// Sends the program line by line as plain text over serialConnection1. Splitting on CR
		/// drops the separators, so each line gets one back. The progress bar steps once every i+1
		/// lines, where i is the line count divided by 100. Example: 450 lines give i=4, so there
		/// are 90 steps; 50 lines give i=0, so there is a step per line.
		/// </summary>
		private void transmitProgramToPrinter(string mainPrg)
		{
			int i=0;
			int j=0;
			panelStatusbar.Visible=true;
			// The status panel is shown halfway down the form while sending.
			panelStatusbar.Top=this.Height /2;
			if(mainPrg!="")
			{
				string [] splitProg = mainPrg.Split('\r');

				try
				{
					if(!serialConnection1.IsOpen)
						serialConnection1.Open();
				}
				catch{}

				if(serialConnection1.IsOpen)
				{
				
					i = Convert.ToInt32(splitProg.Length / 100);

					try
					{
						for(int counter =0;counter < splitProg.Length;counter++)
						{					
							
							serialConnection1.Write(splitProg[counter]+"\r");

							// Lets the form repaint and handle events between writes, since the
							// loop runs on the form's thread.
							System.Windows.Forms.Application.DoEvents();
							j++;
							if(j > i)
							{
								progressBar1.PerformStep();
								j=0;
							}
							serialConnection1.Flush();
						}


					}
					catch(Exception e)
					{
						csUtil u = new csUtil();
						u.logwriter(e,"Products.transmitProgramToPrinter");
					}

				}

				else
				{
					csUtil u = new csUtil();
					u.logwriter("TransmitProgram.(miniT)Kunne ikke åpne port ved testutskrift.");
				}
				try
				{
					serialConnection1.Close();
				}
				catch{}
				// The bar and panel are reset so the next send starts from zero.
				progressBar1.Value=0;
				panelStatusbar.Visible=false;
					
				}

		}

		/// <summary>
		/// Uses the terminal rather than serialConnection1. The port falls back to COM1 and the
		/// baud rate to 9600 when the boxes are empty, and any open terminal session is closed
		/// first.
		/// </summary>
		private void deleteFilesInPrinter()
		{
			MiniT.ComSettings.baudRate=9600;
			
			if(cbBaudrate.Text!="")
			MiniT.ComSettings.baudRate=Convert.ToInt32(cbBaudrate.Text);
			string s=cbComport2.Text;
			if(s=="")s="COM1";
			MiniT.ComSettings.port= s;
			if(MiniT.Online)
				MiniT.Close();	


			if(MiniT.Open())
			{
				Console.WriteLine("Deleting files : kill \"AUTOEXEC.BAT\"\r kill \"MAINAPP.PRG\"\r");
				MiniT.SendString("kill \"AUTOEXEC.BAT\"\r",true);	//command on
			}

			System.Windows.Forms.MessageBox.Show("Autoexec file deleted");

		}

		/// <summary>
		/// Opens the terminal, sends one formfeed command and closes it again.
		/// </summary>
		private void testFormFeed(object sender, System.EventArgs e)
		{
			MiniT.ComSettings.baudRate=9600;
			
			if(cbBaudrate.Text!="")
			MiniT.ComSettings.baudRate=Convert.ToInt32(cbBaudrate.Text);

			if(MiniT.Open())
			{
				Console.WriteLine("Online on port "+ MiniT.ComSettings.port);
				string cmdstr="formfeed "+"\r";
				MiniT.SendString(cmdstr,false);
				MiniT.Close();
			}


		}

		

		/// <summary>
		/// Closes and disposes the terminal when the form closes.
		/// </summary>
		private void Products_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if(MiniT!=null)
			{
			MiniT.Close();
			MiniT.Dispose();
			}
		}

		private void lsLayouts_SelectedIndexChanged(object sender, System.EventArgs e)
		{

		}

		private void lsLayouts_DoubleClick(object sender, System.EventArgs e)
		{
			startEditLabel();

		}

		/// <summary>
		/// Opens the selected layout in the parent designer by its full path and moves focus there.
		/// With no selection, it only logs to the console.
		/// </summary>
		private void startEditLabel()
		{
			if(lsLayouts.SelectedIndex>-1)
			{
				string layoutfile = txtCurrentFolder.Text+"\\";			
				layoutfile+=lsLayouts.Items[lsLayouts.SelectedIndex].ToString();
				thisparent.LoadLabelForEdit(layoutfile);
				thisparent.Focus();
			}
			else
			{
				Console.WriteLine("startEditLabel: Nothing to edit!");
			}
		}

		/// <summary>
		/// Sets the shared DPI option immediately and stores it. Text that is not a number makes
		/// Convert.ToInt32 throw.
		/// </summary>
		private void cbDpi_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			csOptions.Dpi =Convert.ToInt32(cbDpi.Text);
			csManageRegistry.saveSettingsToRegistry("dpi",cbDpi.Text);
		}

		

		private void btdeletefile_Click(object sender, System.EventArgs e)
		{
			deleteFilesInPrinter();
					
		}

		/// <summary>
		/// Combo selections are stored as index strings, except the COM port, dpi, date and time
		/// formats, which are stored as text. Position, adjustment, pincode, memory-card flag and
		/// FTP fields are stored as well.
		/// </summary>
		private void saveSettings()
		{
				Console.WriteLine("save settings");
				csManageRegistry.saveSettingsToRegistry("dpi",cbDpi.Text);
				csManageRegistry.saveSettingsToRegistry("printermodel",cbPrinters.SelectedIndex.ToString());
				csManageRegistry.saveSettingsToRegistry("baudrate",cbBaudrate.SelectedIndex.ToString());
				csManageRegistry.saveSettingsToRegistry("comport",cbComport2.Text);
				csManageRegistry.saveSettingsToRegistry("startadjust",txtStartAdjust.Text);
				csManageRegistry.saveSettingsToRegistry("stopadjust",txtStopAdjust.Text);
				csManageRegistry.saveSettingsToRegistry("xstart",txtXstart.Text);
				csManageRegistry.saveSettingsToRegistry("contrast",numContrast.Value.ToString());
				csManageRegistry.saveSettingsToRegistry("weightmodel",cbWeighttype.SelectedIndex.ToString());
				csManageRegistry.saveSettingsToRegistry("uart",cbCommport.SelectedIndex.ToString());
				csManageRegistry.saveSettingsToRegistry("products_top",this.Top.ToString());
				csManageRegistry.saveSettingsToRegistry("products_left",this.Left.ToString());
				csManageRegistry.saveSettingsToRegistry("dateformat",cbDateFormat.Text);
				csManageRegistry.saveSettingsToRegistry("timeformat",cbTimeformat.Text);
				csManageRegistry.saveSettingsToRegistry("pincode",txtPincode.Text);
				csManageRegistry.saveSettingsToRegistry("lbnamestartpos",numStartLabelname.Value.ToString());
				csManageRegistry.saveSettingsToRegistry("memcard",chMemcard.Checked.ToString());
				csManageRegistry.saveSettingsToRegistry("ftpIpAddress",txtIpAddress.Text);
				csManageRegistry.saveSettingsToRegistry("ftpUsername",txtUsername.Text);
				csManageRegistry.saveSettingsToRegistry("ftpPassword",txtPassword.Text);
		}

		/// <summary>
		/// Every "-1" from the registry means "not stored" and is replaced by a default. For
		/// example, a missing baud rate gives index 5, which is 9600, and a missing pincode gives
		/// an empty box.
		/// </summary>
		private void loadSettings()
		{
			Console.WriteLine("load settings");
			string s;
			s=csManageRegistry.loadSettingsFromRegistry("dpi");
			if(s=="-1")s="0";
			csOptions.Dpi=Convert.ToInt32(s);				
			cbDpi.Text=csOptions.Dpi.ToString();

			s=csManageRegistry.loadSettingsFromRegistry("printermodel");
			if(s=="-1")s="0";
			cbPrinters.SelectedIndex=Convert.ToInt32(s);	
	
			s=csManageRegistry.loadSettingsFromRegistry("baudrate");
			if(s=="-1")s="5";
			cbBaudrate.SelectedIndex=Convert.ToInt32(s);	
			if(COMPORTEXIST)
			{				
				cbComport2.Text=csManageRegistry.loadSettingsFromRegistry("comport");
				if(cbComport2.Text =="-1")cbComport2.Text="COM1";
			}
			txtStartAdjust.Text=csManageRegistry.loadSettingsFromRegistry("startadjust");
			if(txtStartAdjust.Text == "-1") txtStartAdjust.Text="-75";
			txtStopAdjust.Text=csManageRegistry.loadSettingsFromRegistry("stopadjust");
			if(txtStopAdjust.Text == "-1") txtStopAdjust.Text="-30";
			txtXstart.Text=csManageRegistry.loadSettingsFromRegistry("xstart");
			if(txtXstart.Text == "-1") txtXstart.Text ="0";
			txtPincode.Text=csManageRegistry.loadSettingsFromRegistry("pincode");
			if(txtPincode.Text=="-1")txtPincode.Text="";


			s =csManageRegistry.loadSettingsFromRegistry("contrast");
			if(s=="-1")s="0";
			numContrast.Value=Convert.ToDecimal(s);
			
			// The saved weight index can fall outside the current definitions. For example, a
			// stored 3 with only two weight types throws, and the exception is swallowed, leaving
			// the combo unselected.
			try
			{
					s=csManageRegistry.loadSettingsFromRegistry("weightmodel");
					if(s=="-1")s="0";
					cbWeighttype.SelectedIndex=Convert.ToInt32(s);	
			}catch{}

			s=csManageRegistry.loadSettingsFromRegistry("uart");
			if(s=="-1")s="0";
			cbCommport.SelectedIndex=Convert.ToInt32(s);	

			cbDateFormat.Text=csManageRegistry.loadSettingsFromRegistry("dateformat");
			if(cbDateFormat.Text == "-1")cbDateFormat.SelectedIndex=0;

			cbTimeformat.Text=csManageRegistry.loadSettingsFromRegistry("timeformat");
			if(cbTimeformat.Text == "-1")cbTimeformat.SelectedIndex=0;


			s=csManageRegistry.loadSettingsFromRegistry("lbnamestartpos");
			if(s=="-1")s="0";
			numStartLabelname.Value=Convert.ToDecimal(s);	


			s=csManageRegistry.loadSettingsFromRegistry("dumpmode");
			if(s=="-1")s="False";
			chDump.Checked=Convert.ToBoolean(s);	


			s=csManageRegistry.loadSettingsFromRegistry("memcard");
			if(s=="-1")s="false";
			chMemcard.Checked=Convert.ToBoolean(s);	
		}

		/// <summary>
		/// Settings are saved on every close. The shared reference to the programming form is
		/// cleared.
		/// </summary>
		private void Products_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			saveSettings();
			Label.Designer.Controls.csOptions.CurrentProgrammingForm=null;
		}

		private void Products_Leave(object sender, System.EventArgs e)
		{	
		}

		/// <summary>
		/// When no transfer is shown in progress, the terminal is closed and replaced, so the port
		/// is free while another window is active.
		/// </summary>
		private void Products_Deactivate(object sender, System.EventArgs e)
		{
			if(!panelStatusbar.Visible)
			{
				
			if(MiniT!= null)
			{
						MiniT.Close();
						MiniT.Dispose();
						// A new terminal takes the place of the disposed one.
						MiniTermInit();
			}
			}
		}

		/// <summary>
		/// Relists the folder on every activation, so files saved in the designer in the meantime
		/// appear.
		/// </summary>
		private void Products_Activated(object sender, System.EventArgs e)
		{
			if(txtCurrentFolder.Text!="")
				listFiles(txtCurrentFolder.Text);
		}

		#region Fontmanager 
		public void startFontManager()
		{
			frmFontmanager fm1= new frmFontmanager();
			fm1.ShowDialog();
		}

		#endregion

		/// <summary>
		/// Returns null when no weight type is selected. getStartChar then uses its fallback.
		/// </summary>
		public WeightType getWeightType()
		{
			if(cbWeighttype.SelectedIndex>-1)
				return weightdefinitions.getWeightDefinition(cbWeighttype.SelectedIndex);
			else
				return null;
		}


		/// <summary>
		/// These accessors return the current control values directly, without reading the
		/// registry.
		/// </summary>
		public string getDateFormat()
		{
			return cbDateFormat.Text;
		}

		public string getTimeFormat()
		{
			return cbTimeformat.Text;
		}

		public string getPincode()
		{
			return txtPincode.Text;
		}

		/// <summary>
		/// The numeric box has no decimal places, so the conversion gives the whole number shown.
		/// </summary>
		public int getStartPostLbname()
		{
			return Convert.ToInt32(this.numStartLabelname.Value);
		}

		/// <summary>
		/// Puts the printer into program mode, then sends the given text line by line through the
		/// plain overload.
		/// </summary>
		public void printSingleLabel(string l)
		{
			setInProgramMode();
			transmitProgramToPrinter(l);
		}

		/// <summary>
		/// Derives the printer license file name from licmod's key. The key is trimmed and
		/// upper-cased, and an empty key is replaced by a fixed marker that means "none". Example:
		/// " ab12 " gives "AB12.RLL". Otherwise the method returns null.
		/// </summary>
		string existPrinterLicense()
		{
			licensefile = licmod.getPrinterParKey().Trim().ToUpper();

			if(licensefile==string.Empty) licensefile="bøøøø";

			if(licensefile!="bøøøø")
			{
				licensefile+=".RLL";
				csUtil u = new csUtil();
				u.logwriter("licensefile = "+ licensefile);
				doLicenseCheck=false;
				return licensefile;
			}
			return null;
		}
				
		/// <summary>
		/// Runs for 25 ticks after a send and then switches itself off.
		/// </summary>
		private void timer2_Tick(object sender, System.EventArgs e)
		{
			uiDelay++;
			if(uiDelay >= 25)
			{
				timer2.Enabled=false;			

			}
		}

		/// <summary>
		/// Handles the license states. "null" offers a demo prompt. "false" offers a printer
		/// license from the pool when any are left, where the count left is the total minus those
		/// used; for example, 5 total and 3 used gives 2. Otherwise it reports that none remain.
		/// </summary>
		private void dealWithNoLicense()
		{
			string res="";
			bool choosedemo=false;

			string choose="";
			bool pool=false;
			
			//printer no licence, give license from pool, if exists
			if(licensefile=="bøøøø")isLicenseValid="null";

			if(isLicenseValid=="null")
			{
				res ="Demoversion";
				csUtil u = new csUtil();
				u.logwriter(res);

				choose = System.Windows.Forms.MessageBox.Show(res,"Demo",MessageBoxButtons.YesNo).ToString();
				if(choose=="Yes")choosedemo=true;
				u.logwriter(choose);
			}
			else if(isLicenseValid=="false")
			{
				//sjekk om det finnes noen printerlicenser igjen..
				int howmanyleft=licmod.AmountOfPrinters -licmod.getHowManyUsedPrinterLic();
				if(howmanyleft>0)
				{		
					res  = "No license found on printer, use license from licensepool? ("+howmanyleft.ToString()+" left)";
					csUtil u = new csUtil();
					u.logwriter(res);
				
					choose = System.Windows.Forms.MessageBox.Show(res,
						"Use from pool?",MessageBoxButtons.YesNo).ToString();

					if(choose=="Yes")pool=true;
					u.logwriter(choose);
				}
				else
				{
					csUtil u = new csUtil();
					u.logwriter("Mainlicense OK but no printerlicenses left!");
					System.Windows.Forms.MessageBox.Show("You have no printerlicenses left!");
				}
			}
			
			if(choosedemo)
			{				
				csUtil u = new csUtil();
				u.logwriter("DEMOVERSION CHOOSED; BUT NOT AVAILABLE!");
			}

		}
		/// <summary>
		/// Sends a SAVE command naming the license file under /c/. It returns true once
		/// sendCommandToPrinter has returned without throwing.
		/// </summary>
		private bool addLicenseToPrinter()
		{
			try{
				string movelic ="SAVE \"/c/"+licensefile+"\",P\r";
				sendCommandToPrinter(movelic);
				csUtil u = new csUtil();
				u.logwriter("License added to printer!");
				return true;
			}
			catch(Exception e)
			{
				csUtil u = new csUtil();
				u.logwriter(e,"addLicenseToPrinter()");
			}
			return false;
		}

		/// <summary>
		/// Public so other windows can free the port.
		/// </summary>
		public void remoteCloseConnection()
		{
			csUtil u = new csUtil();
			u.logwriter("Products. remoteConnection close!");
			if(serialConnection1.IsOpen)
				serialConnection1.Close();
		}

		/// <summary>
		/// Gives callers the form's serial connection object itself.
		/// </summary>
		public CommStudio.Connections.SerialConnection getConn()
		{
			return serialConnection1;
		}

		/// <summary>
		/// Rebuilds the connection options on every call with no parity, 8 data bits and one stop
		/// bit, and binds the transfer component to this connection.
		/// </summary>
		private void setConfig(int baudrate,string comp)
		{
			serialConnection1.Options=new CommStudio.Connections.SerialOptions(comp, baudrate,
				CommStudio.Connections.Parity.NONE,8,CommStudio.Connections.CommStopBits.ONE,
				false,false,true,false,false,false);
			transfer1.Connection=serialConnection1;

			string str = "apply settings for commstudio serialconnection: comport="+ comp+", baudrate="+ baudrate.ToString();
			csUtil u = new csUtil();
			u.logwriter(str);
		}

		private void dumpToFile(string m)
		{				
			csUtil u = new csUtil();

			u.dumpToFile(m,"runlb.prg");	
			
		}

		/// <summary>
		/// Sends the receive command to the printer. The file transfer itself starts only when
		/// DataAvailable sees the printer's reply.
		/// </summary>
		private void startUpload()
		{
			transfer1.Path = Application.StartupPath;
			string cmd = "TRANSFER ZMODEM \"R\"\r";
			
			csUtil u1 = new csUtil();
			u1.logwriter(cmd);
			serialConnection1.Write(cmd);
		}

		/// <summary>
		/// Switches the transfer to ZMODEM and uploads runlb.prg. That is the same name dumpToFile
		/// writes, and startUpload set the transfer path to the start-up folder.
		/// </summary>
		private void doUpload()
		{
			string s = "Start upload labels to printer..";
			csUtil u = new csUtil();
			u.logwriter(s);

			transfer1.Protocol=CommStudio.Transfers.TransferProtocol.ZMODEM;
			transfer1.Upload("runlb.prg");	
		}

		/// <summary>
		/// Writes the program to runlb.prg and opens the port with the chosen baud rate, or 9600
		/// and COM1 when the boxes are empty. It then sends the receive command. If Open throws but
		/// the port is already open, the send goes ahead.
		/// </summary>
		private void transmitProgramToPrinter(string mainPrg, bool commstudio)
		{
	
			int baudrate = 9600;
			if(cbBaudrate.Text!="")
				baudrate=Convert.ToInt32(cbBaudrate.Text);

			string comp=cbComport2.Text;
			if(comp=="")comp="COM1";
			setConfig(baudrate,comp);	

			if(mainPrg!="")
			{
				dumpToFile(mainPrg);
			}

			//Open connection
			try
			{			
				serialConnection1.Open();
			}catch(Exception ex)
			{
				if(!serialConnection1.IsOpen)
				{
					System.Windows.Forms.MessageBox.Show("No connection available!");
					csUtil u = new csUtil();
					u.logwriter(ex,"Products.transmitProgramToPrinter, commstudio version");
					startProgrammingPrinter=false;
					return;
				}
				else
				{
					csUtil u = new csUtil();
					u.logwriter(ex,"Products.transmitProgramToPrinter: connection allready open, steps ahead!");
				}
			}

			
			if(serialConnection1.IsOpen)
			{
				string s = "Online on port "+ serialConnection1.Options.PortName +" with baudrate "+ serialConnection1.Options.BaudRate.ToString();
				
				csUtil u = new csUtil();
				u.logwriter(s);
			
						
				try
				{
					startUpload();
				
				}catch(Exception  e)
				{
					csUtil u2 = new csUtil();
					u2.logwriter(e,"Products.transmitProgramToPrinter, Commstudio version");
					if(serialConnection1.IsOpen)
						serialConnection1.Close();
				}
			}
			else
			{
				string s = "Could not open selected port!";
				csUtil u = new csUtil();
				u.logwriter(s);
				System.Windows.Forms.MessageBox.Show(s);
				startProgrammingPrinter=false;
			}
		}

		/// <summary>
		/// Reconfigures and opens serialConnection1, then writes the command unchanged. The port is
		/// left open after a successful write so that the reply reaches DataAvailable. A write
		/// error closes it.
		/// </summary>
		private void sendCommandToPrinter(string command)
		{
			csUtil u = new csUtil();
			u.logwriter("sendCommandToPrinter: "+ command);

			int baudrate = 9600;
			if(cbBaudrate.Text!="")
				baudrate=Convert.ToInt32(cbBaudrate.Text);

			string comp=cbComport2.Text;
			if(comp=="")comp="COM1";
			setConfig(baudrate,comp);	

			if(command!="")
			{
			
				//Open connection
				
				try
				{
					serialConnection1.WaitMethod=CommStudio.Connections.WaitMethod.BUFFER;
					serialConnection1.Open();
				}
				catch(Exception e)
				{
				csUtil u2 = new csUtil();
				u2.logwriter(e,"Products.transmitProgramToPrinter, commstudio version, connection is open");
				}

				if(serialConnection1.IsOpen)
				{
					string s = "Online on port "+ serialConnection1.Options.PortName +" with baudrate "+ serialConnection1.Options.BaudRate.ToString();					
					csUtil u2;
					u2 = new csUtil();
					u2.logwriter(s);
										
					
					try
					{
						serialConnection1.Write(command);

					}catch(Exception  e)
					{
						csUtil u3;
						u3 = new csUtil();

						u3.logwriter(e,"Products.sendCommandToPrinter, Commstudio version");
						if(serialConnection1.IsOpen)
							serialConnection1.Close();
					}
				
				}
				else
				{
					string s = "Could not open selected port!";
					csUtil u2 = new csUtil();
					u2.logwriter(s);
					System.Windows.Forms.MessageBox.Show(s);
					startProgrammingPrinter=false;
				}

			
			}// end command !==""
		}


		/// <summary>
		/// The designer sets SynchronizingObject to the form, so this handler runs on the form's
		/// thread. Each chunk is added to fromBuff, and the flags choose how the buffer is
		/// searched: programming traffic, a license reply, or a test reply.
		/// </summary>
		private void serialConnection1_DataAvailable(object sender, System.EventArgs e)
		{

			string s = serialConnection1.Read(serialConnection1.Available);
			fromBuff+=s;


			if(!doLicenseCheck && !doTest)
			{

				// The fixed marker string means the printer is ready to receive. The upload starts
				// and the buffer is emptied, so the next "Ok" found belongs to what follows the
				// upload.
				if(fromBuff.IndexOf("B0100000023be50") >-1)
				{
					programmingPrinter=true;
					doUpload();
					fromBuff="";
				}
				else
				{
					// An "Ok" only runs the program when an upload was started. Clearing
					// programmingPrinter means later "Ok" replies do nothing.
					if(fromBuff.IndexOf("Ok") > -1)
					{
						if(programmingPrinter)
						{
							programmingPrinter=false;
							remoteRunProgram();
						}
					}
				}
			}
			else if(doLicenseCheck)	//response from license test
			{
				// The license counts as valid when the reply contains the license file name and
				// that name is not empty.
				if(fromBuff.IndexOf(licensefile) > -1 && licensefile !="")
				{
					isLicenseValid="true";
				}
				else
					isLicenseValid="false";

				csUtil u = new csUtil();
				u.logwriter("Licensecheckresult = "+ isLicenseValid);
			}
			else if(doTest)
			{
				if(fromBuff.IndexOf("setpromo") > -1  && fromBuff.IndexOf("Ok") > -1)
				{
					newTestprint();
					fromBuff="";
				}
			}
		}

		/// <summary>
		/// Starts the same path as pressing "To printer". The handler does not use its sender and
		/// event arguments.
		/// </summary>
		public void remoteStartProgramming()
		{
			this.btSendToPrinter_Click(null,null);
		}

		/// <summary>
		/// Takes the weight type's StartChar with quotes removed and turns the literal texts
		/// chr$(10) and chr$(13) into LF and CR. Example: "\"chr$(13)\"" becomes "\r". Without a
		/// selected weight type it returns "N".
		/// </summary>
		public string getStartChar()
		{
			string startC;
			if(getWeightType()!=null)
			{
				startC = getWeightType().StartChar.Replace("\"","");
				if(startC=="chr$(10)") startC="\n";
				if(startC=="chr$(13)") startC="\r";
			}
			else
				startC="N";

			return startC;
		}
		/// <summary>
		/// Returns true once the command has been written, not when the printer confirms, and
		/// false when the port could not be opened or written. The confirmation arrives later
		/// through DataAvailable.
		/// </summary>
		public bool setInProgramMode()
		{
			try
			{
				string command;
				// Example: with the "N" fallback, the command sent is "Ncpsetpromo\r".
				command = getStartChar() + "cpsetpromo\r";
				sendCommandToPrinter(command);
				csUtil u = new csUtil();
				u.logwriter("setInProgramMode sending initcommand for programming mode!");
				return serialConnection1.IsOpen;
			}
			catch(Exception e)
			{
				csUtil u = new csUtil();
				u.logwriter(e,"setInProgramMode failed!");
				System.Windows.Forms.MessageBox.Show("Couldnt open connection to printer!");
				startProgrammingPrinter=false;
				return false;
			}
		}

		/// <summary>
		/// Sends two lines: one running MKAUTO from /rom, then RUNLB.
		/// </summary>
		private void makeStartupFile()
		{
			//commando til å skrive autoexecfil til printeren
			string tekst="";

			tekst +="RUN \"/rom/MKAUTO\"\r";
			tekst +="RUNLB\r";

			sendCommandToPrinter(tekst);
		}
		
		
		/// <summary>
		/// Creates the start-up file first when that option is checked, then loads and runs
		/// runlb.prg. Each command goes through its own sendCommandToPrinter call, which
		/// reconfigures and reopens the port.
		/// </summary>
		private bool remoteRunProgram()
		{
			if(chStartup.Checked)
			{
				makeStartupFile();
			}

			try
			{
				string command = "load \"runlb.prg\"\rrun\r";
				sendCommandToPrinter(command);
				csUtil u = new csUtil();
				u.logwriter("remoteRunProgram sending command for running mode!");
				return true;
			}
			catch(Exception e)
			{
				csUtil u = new csUtil();
				u.logwriter(e,"remoteRunProgram failed!");
				System.Windows.Forms.MessageBox.Show("Couldnt open connection to printer!");
				startProgrammingPrinter=false;
				return false;
			}
		}

		private void transfer1_EndFile(object sender, CommStudio.Transfers.Transfer.EndFileEventArgs e)
		{
		}

		private void cbBaudrate_SelectedIndexChanged(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Marks programming as finished when the transfer session ends.
		/// </summary>
		private void transfer1_EndSession(object sender, System.EventArgs e)
		{
			startProgrammingPrinter=false;
		}

		/// <summary>
		/// Any text that csUtil.IsNumeric rejects is cleared with a message and focus returns to
		/// the box. MaxLength limits the entry to four characters.
		/// </summary>
		private void txtPincode_TextChanged(object sender, System.EventArgs e)
		{
			if(txtPincode.Text != "")
			{
				csUtil u = new csUtil();
				bool isNum = u.IsNumeric(txtPincode.Text);
				if(!isNum)
				{
					string mess = "Only 4 digit pincode!";
					csUtil u2 = new csUtil();
					u2.logwriter("txtPincode_TextChanged :" +mess);
					System.Windows.Forms.MessageBox.Show(mess);
					txtPincode.Text="";
					txtPincode.Focus();
				}
			}
		}

		private void tabPage1_Click(object sender, System.EventArgs e)
		{
		
		}

		private void btStartRunlabel_Click(object sender, System.EventArgs e)
		{
			remoteRunProgram();
		}

		/// <summary>
		/// Settings are saved first, then the file manager opens.
		/// </summary>
		private void btFilehandler_Click(object sender, System.EventArgs e)
		{
			this.saveSettings();
			startFilehandler();
		}

		/// <summary>
		/// Frees the port and restores the controls, then opens the file manager modally with no
		/// preset file list.
		/// </summary>
		public void startFilehandler()
		{
			resetControlStat();
			frmMainFile mfm = new frmMainFile(null,this.getStartChar());

			mfm.ShowDialog( this );
		}
		private void chDump_CheckedChanged(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Tells the parent which transfer mode to show. Dump mode is applied last, so it overrides
		/// both other texts.
		/// </summary>
		private void chMemcard_CheckedChanged(object sender, System.EventArgs e)
		{
			if(chMemcard.Checked)thisparent.setCommtext(thisparent.MEMCARD);
				else thisparent.setCommtext(thisparent.SERIAL);
			if(chDump.Checked)thisparent.setCommtext(thisparent.DUMPMODE);
		}

		private void tabControl1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
		}
	}
}
