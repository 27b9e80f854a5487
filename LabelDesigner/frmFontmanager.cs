/*
 * Builds the list of files for the printer's memory card in the constructor and copies them to a
 * folder when Copy is pressed. The list starts with runlb.prg, then adds the files in the Fonts
 * folder that match each font name, then any label files from setSourceFiles and any fonts the
 * user adds. Only files that exist go into the copy list; the others are only shown, with a note.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Label_Designer
{
	/// <summary>
	/// Copies the printer program (runlb.prg, beside the exe), the fonts it uses (found in the
	/// Fonts folder beside the exe) and the label files to the folder of the memory card, by
	/// default the boot device's folder beside the exe. Font files the user chooses can be added.
	/// </summary>
	public class frmFontmanager : System.Windows.Forms.Form
	{
		private ListBox lsFiles = new ListBox();
		private TextBox txtTarget = new TextBox();
		private System.Windows.Forms.Label lbStatus = new System.Windows.Forms.Label();
		private ArrayList files = new ArrayList();

		/// <summary>
		/// Without arguments no fonts are looked up, and the target is the card1 folder beside the
		/// exe.
		/// </summary>
		public frmFontmanager() : this(new ArrayList(), "card1:")
		{
		}

		public frmFontmanager(ArrayList fonts, string bootDevice)
		{
			Button btAdd = new Button();
			Button btBrowse = new Button();
			Button btCopy = new Button();
			Button btClose = new Button();

			lsFiles.SetBounds(8, 8, 420, 160);
			txtTarget.SetBounds(8, 176, 336, 20);
			btBrowse.SetBounds(352, 174, 76, 24);
			btBrowse.Text = "Browse...";
			btBrowse.Click += new EventHandler(this.btBrowse_Click);
			btAdd.SetBounds(8, 206, 100, 24);
			btAdd.Text = "Add fonts...";
			btAdd.Click += new EventHandler(this.btAdd_Click);
			btCopy.SetBounds(244, 206, 90, 24);
			btCopy.Text = "Copy";
			btCopy.Click += new EventHandler(this.btCopy_Click);
			btClose.SetBounds(338, 206, 90, 24);
			btClose.Text = "Close";
			btClose.DialogResult = DialogResult.Cancel;
			lbStatus.SetBounds(8, 238, 420, 16);

			this.ClientSize = new Size(436, 262);
			this.Controls.AddRange(new Control[] { lsFiles, txtTarget, btBrowse, btAdd, btCopy, btClose, lbStatus });
			this.CancelButton = btClose;
			this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Memorycard";

			AddFile(Path.Combine(Application.StartupPath, "runlb.prg"));
			string fontFolder = Path.Combine(Application.StartupPath, "Fonts");
			ArrayList listed = new ArrayList();
			foreach (string font in fonts)
			{
				// A font named twice is looked up once.
				if (listed.Contains(font)) continue;
				listed.Add(font);
				// The name is a prefix: "Swiss 721 BT" matches every file whose name starts with
				// it, such as a bold variant, and each match is added.
				string[] found = Directory.Exists(fontFolder) ? Directory.GetFiles(fontFolder, font.Trim() + "*") : new string[0];
				if (found.Length == 0) lsFiles.Items.Add(font + "  (no font file in " + fontFolder + ")");
				foreach (string file in found)
					AddFile(file);
			}
			// The trailing colon of the device name is dropped, so "card1:" becomes the folder
			// card1.
			txtTarget.Text = Path.Combine(Application.StartupPath, bootDevice.TrimEnd(':'));
		}

		public void setSourceFiles(ArrayList labels)
		{
			foreach (string label in labels)
				AddFile(label);
		}

		private void AddFile(string file)
		{
			// Missing files are shown but kept out of files, so Copy skips them and its count
			// leaves them out.
			if (File.Exists(file))
			{
				files.Add(file);
				lsFiles.Items.Add(file);
			}
			else
				lsFiles.Items.Add(file + "  (not found)");
		}

		private void btAdd_Click(object sender, EventArgs e)
		{
			OpenFileDialog dialog = new OpenFileDialog();
			dialog.Multiselect = true;
			dialog.Filter = "Fonts (*.ttf;*.fnt)|*.ttf;*.TTF;*.fnt;*.FNT|All files (*.*)|*.*";
			if (dialog.ShowDialog(this) == DialogResult.OK)
				foreach (string file in dialog.FileNames)
					AddFile(file);
		}

		private void btBrowse_Click(object sender, EventArgs e)
		{
			FolderBrowserDialog dialog = new FolderBrowserDialog();
			dialog.SelectedPath = txtTarget.Text;
			if (dialog.ShowDialog(this) == DialogResult.OK)
				txtTarget.Text = dialog.SelectedPath;
		}

		private void btCopy_Click(object sender, EventArgs e)
		{
			try
			{
				Directory.CreateDirectory(txtTarget.Text);
				foreach (string file in files)
					File.Copy(file, Path.Combine(txtTarget.Text, Path.GetFileName(file)), true);
				lbStatus.Text = files.Count + " files copied to " + txtTarget.Text;
			}
			catch (Exception ex)
			{
				new csUtil().logwriter(ex, "frmFontmanager.btCopy_Click");
				lbStatus.Text = "Copy failed: " + ex.Message;
			}
		}
	}
}
