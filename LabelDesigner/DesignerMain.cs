/*
 * Runs the label designer's main window: it builds the surface, the menus and the status line, and
 * keeps the open label in a DocManager whose Dirty flag drives the title and the save prompts.
 * File commands move the label between the surface and .lds files, and each of them first asks
 * about unsaved changes. Edit commands act on the selection through DrawArea. The printer-code
 * part reads saved label files from disk, joins their objects' commands and fills the mainapp.prg
 * template with the Printer Programming window's settings. It also gathers the images and fonts
 * the finished program uses.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Label.Designer.Controls;
using Label.Designer.Manager;
using Label.Designer.Utils;
using weightdefinition;

namespace Label_Designer
{
	/// <summary>
	/// The main window: the label surface, the File, Edit and Draw menus and a status line. The
	/// Edit menu is the second entry, because DrawArea's right-click menu reuses it.
	/// </summary>
	public class DesignerMain : System.Windows.Forms.Form
	{
		/// <summary>
		/// Texts for the status line, shown through setCommtext; the constructor starts with
		/// SERIAL.
		/// </summary>
		public readonly string MEMCARD = "Memorycard/network";
		public readonly string SERIAL = "Serial";
		public readonly string DUMPMODE = "Dumpmode";

		private DrawArea drawArea;
		/// <summary>
		/// Holds the open file name and the Dirty flag; UpdateTitle, CloseDocument and the save
		/// paths all read it.
		/// </summary>
		private DocManager docManager = new DocManager();
		private Configuration config = new Configuration();
		private StatusBar statusBar;
		/// <summary>
		/// Filled by LoadLabels with the image and font files the built program names, and handed
		/// out by imagestoupload and fontstoupload.
		/// </summary>
		private csImageToUpload images = new csImageToUpload();
		private csFontsToUpload fonts = new csFontsToUpload();

		/// <summary>
		/// The line of the printer program template where the barvalue: subroutine goes.
		/// </summary>
		private const string BARVALUE = "95000 'barvalue: the price values of the barcodes\r";

		/// <summary>
		/// Windows Forms needs a single-threaded apartment for its common dialogs; Run returns when
		/// this window closes.
		/// </summary>
		[STAThread]
		static void Main()
		{
			Application.Run(new DesignerMain());
		}

		public DesignerMain()
		{
			// The configuration is loaded before anything else and is later handed to the Settings
			// dialog in NewLabel.
			config.LoadConfiguration();

			drawArea = new DrawArea();
			drawArea.BorderStyle = Border3DStyle.Flat;
			drawArea.Location = new Point(8, 8);
			// Drawing with the mouse can change the Dirty flag, so each mouse-up refreshes the
			// title.
			drawArea.MouseUp += new MouseEventHandler(this.drawArea_MouseUp);
			statusBar = new StatusBar();

			MenuItem toolsMenu = new MenuItem("&Draw");
			// One Draw entry for each DrawToolType value; the Tag keeps the value so
			// menuTool_Click can set it without parsing the text.
			foreach (DrawToolType tool in Enum.GetValues(typeof(DrawToolType)))
			{
				MenuItem item = new MenuItem(tool.ToString(), new EventHandler(this.menuTool_Click));
				item.Tag = tool;
				toolsMenu.MenuItems.Add(item);
			}

			// The Align entries share one handler and the Barcode entries share another, and each
			// handler picks its value from the entry's text, so those texts must keep their
			// endings.
			this.Menu = new MainMenu(new MenuItem[] {
				new MenuItem("&File", new MenuItem[] {
					new MenuItem("&New...", new EventHandler(this.menuNew_Click), Shortcut.CtrlN),
					new MenuItem("&Open...", new EventHandler(this.menuOpen_Click), Shortcut.CtrlO),
					new MenuItem("&Save", new EventHandler(this.menuSave_Click), Shortcut.CtrlS),
					new MenuItem("Save &As...", new EventHandler(this.menuSaveAs_Click)),
					new MenuItem("-"),
					new MenuItem("&Printer Programming...", new EventHandler(this.menuProducts_Click)),
					new MenuItem("&Test print", new EventHandler(this.menuTestPrint_Click)),
					new MenuItem("-"),
					new MenuItem("E&xit", new EventHandler(this.menuExit_Click)) }),
				new MenuItem("&Edit", new MenuItem[] {
					new MenuItem("&Undo", new EventHandler(this.menuUndo_Click), Shortcut.CtrlZ),
					new MenuItem("&Redo", new EventHandler(this.menuRedo_Click), Shortcut.CtrlY),
					new MenuItem("-"),
					new MenuItem("Cu&t", new EventHandler(this.menuCut_Click), Shortcut.CtrlX),
					new MenuItem("&Copy", new EventHandler(this.menuCopy_Click), Shortcut.CtrlC),
					new MenuItem("&Paste", new EventHandler(this.menuPaste_Click), Shortcut.CtrlV),
					new MenuItem("&Delete", new EventHandler(this.menuDelete_Click)),
					new MenuItem("-"),
					new MenuItem("Rotate &left", new EventHandler(this.menuRotateLeft_Click)),
					new MenuItem("Rotate r&ight", new EventHandler(this.menuRotateRight_Click)),
					new MenuItem("Tile le&ft", new EventHandler(this.menuTileLeft_Click)),
					new MenuItem("Tile t&op", new EventHandler(this.menuTileTop_Click)),
					new MenuItem("-"),
					new MenuItem("&Font...", new EventHandler(this.menuFont_Click)),
					new MenuItem("Align left", new EventHandler(this.menuAlign_Click)),
					new MenuItem("Align center", new EventHandler(this.menuAlign_Click)),
					new MenuItem("Align right", new EventHandler(this.menuAlign_Click)),
					new MenuItem("Barcode EAN13", new EventHandler(this.menuBarType_Click)),
					new MenuItem("Barcode EAN13 weight/price", new EventHandler(this.menuBarType_Click)) }),
				toolsMenu });

			this.AutoScroll = true;
			this.BackColor = Color.Gainsboro;
			this.ClientSize = new Size(640, 640);
			this.Controls.Add(drawArea);
			this.Controls.Add(statusBar);
			// FormClosing lets the prompt in CloseDocument cancel the close.
			this.FormClosing += new FormClosingEventHandler(this.DesignerMain_FormClosing);

			// The surface is given this form and the shared DocManager before it is sized and
			// shown.
			drawArea.Initialize(this, docManager);
			SizeDrawArea();
			setCommtext(SERIAL);
			UpdateTitle();
		}

		public DrawArea DrawArea
		{
			get { return drawArea; }
		}

		/// <summary>
		/// The surface in designer units (csOptions.Soff to the centimetre) for the label's size
		/// in its unit.
		/// </summary>
		private void SizeDrawArea()
		{
			// Example: a label 2 inches wide gets 2 × 2.54 × Soff units, the same as 5.08 cm; in
			// Pixels the label size is used as it is, and a unit matching none of the names keeps
			// the centimetre scale.
			double perUnit = csOptions.Soff;
			if (csOptions.Labelunit == ScaleMode.Millimeter.ToString()) perUnit = csOptions.Soff / 10;
			if (csOptions.Labelunit == ScaleMode.Inches.ToString()) perUnit = csOptions.Soff * 2.54;
			if (csOptions.Labelunit == ScaleMode.Points.ToString()) perUnit = csOptions.Soff * 2.54 / 72;
			if (csOptions.Labelunit == ScaleMode.Pixels.ToString()) perUnit = 1;
			// Convert.ToInt32 rounds to the nearest whole unit, with halves going to the even
			// number.
			drawArea.Size = new Size(Convert.ToInt32(csOptions.Labelwidth * perUnit), Convert.ToInt32(csOptions.Labelheight * perUnit));
			drawArea.Refresh();
		}

		private void UpdateTitle()
		{
			// An empty FileName means a new label that was never saved.
			string name = docManager.FileName == "" ? "Untitled" : Path.GetFileName(docManager.FileName);
			// The asterisk shows unsaved changes; methods that change the document call this
			// afterwards so the mark follows Dirty.
			this.Text = "Label Designer - " + name + (docManager.Dirty ? " *" : "");
		}

		public void setCommtext(string s)
		{
			statusBar.Text = s;
		}

		#region File
		/// <summary>
		/// Asks before unsaved changes are lost; false when the user cancels.
		/// </summary>
		private bool CloseDocument()
		{
			if (!docManager.Dirty) return true;
			DialogResult answer = MessageBox.Show(this, "Save the changes to the label?", "Label Designer", MessageBoxButtons.YesNoCancel);
			if (answer == DialogResult.Cancel) return false;
			// Yes saves under the current name; for a new label SaveLabel opens the save dialog,
			// and cancelling it returns false, which stops the close or the new label.
			return answer == DialogResult.No || SaveLabel(docManager.FileName);
		}

		public void NewLabel()
		{
			if (!CloseDocument()) return;
			// The Settings dialog comes after the save prompt, so cancelling it keeps the current
			// label even when its changes were just declined or saved.
			Settings settings = new Settings(true, config);
			if (settings.ShowDialog(this) != DialogResult.OK) return;
			// The unit is set before SizeDrawArea, which reads it to size the surface.
			csOptions.Labelunit = settings.ScaleMode.ToString();
			SizeDrawArea();
			drawArea.GraphicsList.Clear();
			// The file name and Dirty are cleared after the list is emptied, so the title reads
			// Untitled without an asterisk.
			docManager.NewDocument();
			csOptions.CurrentLabelFile = "";
			drawArea.Refresh();
			UpdateTitle();
		}

		/// <summary>
		/// Saves to the file, or asks for one when it is empty; false when nothing was saved.
		/// </summary>
		public bool SaveLabel(string file)
		{
			if (file == "")
			{
				SaveFileDialog dialog = new SaveFileDialog();
				dialog.Filter = "Labels (*.lds)|*.lds";
				dialog.DefaultExt = "lds";
				if (dialog.ShowDialog(this) != DialogResult.OK) return false;
				file = dialog.FileName;
			}
			try
			{
				// On success SaveDocument takes the new file name and clears Dirty; when it
				// throws, both keep their old values and CurrentLabelFile is not changed.
				docManager.SaveDocument(file, drawArea.GraphicsList);
			}
			catch (Exception ex)
			{
				new csUtil().logwriter(ex, "DesignerMain.SaveLabel " + file);
				MessageBox.Show(this, "Could not save " + file + ": " + ex.Message);
				return false;
			}
			csOptions.CurrentLabelFile = file;
			UpdateTitle();
			return true;
		}

		/// <summary>
		/// Opens a label file in the surface. The Printer Programming window calls it for the
		/// layout the user double-clicks.
		/// </summary>
		public void LoadLabelForEdit(string file)
		{
			// The prompt comes first; if the user cancels, the open label is kept and the file is
			// not read.
			if (!CloseDocument()) return;
			try
			{
				// OpenDocument reads the file and makes it the open document; the surface then
				// takes its objects.
				drawArea.GraphicsList.Load(docManager.OpenDocument(file));
			}
			catch (Exception ex)
			{
				// When the file cannot be read, the surface and CurrentLabelFile keep the previous
				// label.
				new csUtil().logwriter(ex, "DesignerMain.LoadLabelForEdit " + file);
				MessageBox.Show(this, "Could not open " + file + ": " + ex.Message);
				return;
			}
			csOptions.CurrentLabelFile = file;
			drawArea.Refresh();
			UpdateTitle();
		}

		private void menuNew_Click(object sender, EventArgs e)
		{
			NewLabel();
		}

		private void menuOpen_Click(object sender, EventArgs e)
		{
			OpenFileDialog dialog = new OpenFileDialog();
			dialog.Filter = "Labels (*.lds)|*.lds|All files (*.*)|*.*";
			if (dialog.ShowDialog(this) == DialogResult.OK)
				LoadLabelForEdit(dialog.FileName);
		}

		private void menuSave_Click(object sender, EventArgs e)
		{
			// With no file yet, SaveLabel asks for one, so Save acts as Save As for a new label.
			SaveLabel(docManager.FileName);
		}

		private void menuSaveAs_Click(object sender, EventArgs e)
		{
			// An empty name always opens the save dialog.
			SaveLabel("");
		}

		private void menuProducts_Click(object sender, EventArgs e)
		{
			// Only one Printer Programming window is made while csOptions.CurrentProgrammingForm
			// holds it; later clicks bring that one forward.
			if (csOptions.CurrentProgrammingForm == null)
			{
				csOptions.CurrentProgrammingForm = new Products(this);
				csOptions.CurrentProgrammingForm.Show(this);
			}
			csOptions.CurrentProgrammingForm.Activate();
		}

		/// <summary>
		/// Prints the saved label on the printer of the open Printer Programming window.
		/// </summary>
		private void menuTestPrint_Click(object sender, EventArgs e)
		{
			// The cast expects the Products window, which is what menuProducts_Click stores.
			Products products = (Products)csOptions.CurrentProgrammingForm;
			if (products == null)
			{
				MessageBox.Show(this, "Open the Printer Programming window first.");
				return;
			}
			// LoadCodeForSingleLabel reads the label from disk, so a changed or never-saved label
			// is saved first; if that save fails or is cancelled, nothing is printed.
			if ((docManager.Dirty || docManager.FileName == "") && !SaveLabel(docManager.FileName)) return;
			products.printSingleLabel(LoadCodeForSingleLabel(docManager.FileName));
		}

		private void menuExit_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void DesignerMain_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Cancelling the prompt, or the save dialog it opens, keeps the window open.
			if (!CloseDocument()) e.Cancel = true;
		}
		#endregion

		#region Edit
		/// <summary>
		/// Applies a change to each selected object, then records it for undo.
		/// </summary>
		private void ChangeSelection(Action<DrawObject> change)
		{
			DrawObject o;
			// GetSelectedObject returns null past the last selected object, which ends the loop.
			for (int i = 0; (o = drawArea.GraphicsList.GetSelectedObject(i)) != null; i++)
				change(o);
			drawArea.SetDirty();
			// All objects are changed before one history entry is added, so a single Undo reverts
			// the whole menu command.
			drawArea.AddActionToHistory();
			drawArea.Refresh();
			UpdateTitle();
		}

		private void menuUndo_Click(object sender, EventArgs e)
		{
			drawArea.Undo();
		}

		private void menuRedo_Click(object sender, EventArgs e)
		{
			drawArea.Redo();
		}

		private void menuCut_Click(object sender, EventArgs e)
		{
			drawArea.Cut();
			drawArea.Capture = false;
			UpdateTitle();
		}

		private void menuCopy_Click(object sender, EventArgs e)
		{
			drawArea.Copy();
		}

		private void menuPaste_Click(object sender, EventArgs e)
		{
			drawArea.Paste();
			drawArea.Capture = false;
			drawArea.AddActionToHistory();
			UpdateTitle();
		}

		private void menuDelete_Click(object sender, EventArgs e)
		{
			drawArea.GraphicsList.DeleteSelection(false);
			drawArea.SetDirty();
			drawArea.Refresh();
			UpdateTitle();
		}

		private void menuRotateLeft_Click(object sender, EventArgs e)
		{
			// The surface's Graphics is passed to each object's rotation and disposed only after
			// ChangeSelection, including its Refresh, has finished.
			using (Graphics g = drawArea.CreateGraphics())
				ChangeSelection(delegate(DrawObject o) { o.RotateLeft(g); });
		}

		private void menuRotateRight_Click(object sender, EventArgs e)
		{
			using (Graphics g = drawArea.CreateGraphics())
				ChangeSelection(delegate(DrawObject o) { o.RotateRight(g); });
		}

		private void menuTileLeft_Click(object sender, EventArgs e)
		{
			drawArea.TileLeft();
			UpdateTitle();
		}

		private void menuTileTop_Click(object sender, EventArgs e)
		{
			drawArea.TileTop();
			UpdateTitle();
		}

		private void menuFont_Click(object sender, EventArgs e)
		{
			// With nothing selected no dialog opens; otherwise the dialog starts from the first
			// selected object's font, and the choice goes to every selected object.
			DrawObject first = drawArea.GraphicsList.GetSelectedObject(0);
			if (first == null) return;
			FontDialog dialog = new FontDialog();
			dialog.Font = first.TextFont;
			if (dialog.ShowDialog(this) == DialogResult.OK)
				ChangeSelection(delegate(DrawObject o) { o.TextFont = dialog.Font; });
		}

		private void menuAlign_Click(object sender, EventArgs e)
		{
			string text = ((MenuItem)sender).Text;
			// Chosen from the entry text: "Align center" gives Center, "Align right" gives Far,
			// anything else Near.
			StringAlignment align = text.EndsWith("center") ? StringAlignment.Center : text.EndsWith("right") ? StringAlignment.Far : StringAlignment.Near;
			ChangeSelection(delegate(DrawObject o) { o.TextAlign = align; });
		}

		private void menuBarType_Click(object sender, EventArgs e)
		{
			// Only the entry ending in "price" selects the weight/price EAN-13; selected objects
			// that are not DrawBarCode are left as they are, but the change is still recorded.
			BarcodeType type = ((MenuItem)sender).Text.EndsWith("price") ? BarcodeType.CodeEAN13VektPris : BarcodeType.CodeEAN13;
			ChangeSelection(delegate(DrawObject o) { if (o is DrawBarCode) o.BarType = type; });
		}
		#endregion

		#region Printer code
		/// <summary>
		/// The printer code of a label file: its objects' commands from the back to the front,
		/// with the tags turned into the program's variables.
		/// </summary>
		private static string LabelCode(string file)
		{
			// The static LoadDocument reads the file, so the open document's name and Dirty flag
			// stay untouched.
			GraphicsList list = DocManager.LoadDocument(file);
			string code = "";
			// The loop runs from the last index down to 0, so the object at index 0 adds the final
			// commands; an empty list gives empty code.
			for (int i = list.Count - 1; i >= 0; i--)
				code += list[i].PrinterCommands;
			return new tagParser(code).getNewLabelstring();
		}

		/// <summary>
		/// The name of a label in the program: its file name from the position that the Printer
		/// Programming window sets.
		/// </summary>
		private static string LabelName(string file, int start)
		{
			// Example: "C:\lbl\01Bread.lds" with start 2 gives "Bread"; a start of 7 or more
			// returns "01Bread" whole.
			string name = Path.GetFileNameWithoutExtension(file);
			return start < name.Length ? name.Substring(start) : name;
		}

		/// <summary>
		/// Builds the printer program of all labels and sum labels from the template beside the
		/// exe, with the settings of the Printer Programming window; the images and fonts it uses
		/// go to imagestoupload() and fontstoupload(). In demo mode every label also prints DEMO.
		/// </summary>
		public string LoadLabels(ArrayList labels, ArrayList sumlabels, int uart, bool makeAuto, bool stable, bool demomode)
		{
			// Needs csOptions.CurrentProgrammingForm to hold the Products window, whose settings
			// are read below.
			Products products = (Products)csOptions.CurrentProgrammingForm;
			tagParser parser = new tagParser();
			csPrinterCode printerCode = new csPrinterCode();
			// Line breaks become single carriage returns, so the replacements below that end in
			// \r, such as BARVALUE and <recbuffer>, match whatever line endings the template file
			// uses.
			string mainPrg = File.ReadAllText(Path.Combine(Application.StartupPath, "mainapp.prg")).Replace("\r\n", "\n").Replace('\n', '\r');

			ArrayList names = new ArrayList();
			ArrayList sumnames = new ArrayList();
			// Ordinary labels come first and sum labels after them in one list; an index below
			// labels.Count marks an ordinary label, so the numbering and both name lists follow
			// that order.
			ArrayList all = new ArrayList(labels);
			all.AddRange(sumlabels);
			string labelsCode = "";
			for (int n = 0; n < all.Count; n++)
			{
				string file = (string)all[n];
				string name = LabelName(file, products.getStartPostLbname());
				if (n < labels.Count) names.Add(name); else sumnames.Add(name);
				// The label's number n goes into its attribute code, and the label's own commands
				// follow it.
				string code = printerCode.getLabelAttributtCode(name, n) + LabelCode(file);
				if (demomode) code += "PRPOS 100,100\rDIR 1\rALIGN 4\rFONT \"Swiss 721 BT\",24\rPRTXT \"DEMO\"\r";
				// Each label gets its own block of line numbers, the first starting at 1000000 and
				// the second at 2000000, and each block ends with PRINTFEED and RETURN.
				labelsCode += printerCode.addLineNr(code + "PRINTFEED\rRETURN\r", (n + 1) * 1000000);
			}

			WeightType weight = products.getWeightType();
			// When the window gives no weight type, a default WeightType supplies the scale
			// values.
			if (weight == null) weight = new WeightType();
			// The counts and name lists are written into the template before the other settings;
			// each step returns the changed program text.
			mainPrg = parser.newMain(mainPrg, labels.Count, sumlabels.Count);
			mainPrg = parser.getLabenamesSub(mainPrg, names);
			mainPrg = parser.getSumLabenamesSub(mainPrg, sumnames);
			mainPrg = parser.getDatacatchSub(mainPrg, labels.Count);
			mainPrg = parser.setACCESSCODE(mainPrg, products.getPincode());
			mainPrg = parser.setDateTimeFormat(mainPrg, products.getDateFormat(), products.getTimeFormat());
			mainPrg = parser.addStableUnstabelAtt(mainPrg, weight.StableCount, weight.UnstableCount);
			mainPrg = parser.addGraduationValue(mainPrg, weight.Graduation);
			// The <recbuffer> line is replaced by the serial reading code for the given uart and
			// the scale's start character and field positions.
			mainPrg = mainPrg.Replace("<recbuffer>\r", printerCode.getComsetCode(uart, 70000, weight.StartChar, weight.SkipChars, weight.Maxchars, weight.StartPos, weight.StrLength));
			// The barcode value lines are numbered from 95001, so they follow the BARVALUE line,
			// which carries 95000.
			mainPrg = mainPrg.Replace(BARVALUE, BARVALUE + printerCode.addLineNr(printerCode.getBarcodeValues(), 95001));
			// These flags change only when the template holds these exact lines.
			if (makeAuto) mainPrg = mainPrg.Replace("1780 QAuto% = 0", "1780 QAuto% = 1");
			if (stable) mainPrg = mainPrg.Replace("1790 QStableOnly% = 0", "1790 QStableOnly% = 1");
			mainPrg += labelsCode;

			// Images and fonts are gathered from the finished program, so in demo mode the DEMO
			// font is included.
			images.setList(new tagParser().getImageFiles(mainPrg));
			fonts.setList(new tagParser().getFontFiles(mainPrg));
			return mainPrg;
		}

		/// <summary>
		/// One label for a test print: sample values for its variables, its code and PRINTFEED.
		/// </summary>
		public string LoadCodeForSingleLabel(string file)
		{
			// The sample values come first, so the label's variables are set before its commands
			// use them.
			return new tagParser().getDummyVariables() + LabelCode(file) + "PRINTFEED\r";
		}

		public csImageToUpload imagestoupload()
		{
			return images;
		}

		public csFontsToUpload fontstoupload()
		{
			return fonts;
		}
		#endregion

		private void menuTool_Click(object sender, EventArgs e)
		{
			// The Tag holds the DrawToolType stored when the Draw menu was built.
			drawArea.ActiveTool = (DrawToolType)((MenuItem)sender).Tag;
		}

		private void drawArea_MouseUp(object sender, MouseEventArgs e)
		{
			UpdateTitle();
		}
	}
}
