/*
 * Uploads the listed files over the serial port one after another, with each step driven by the
 * printer's replies. The Upload button opens the port and queues the list, and UploadNext takes
 * the next file and sends the commands that put the printer into receive mode.
 * connection_DataAvailable collects the replies, starts the ZMODEM upload when the ready text
 * arrives and moves on when "Ok" follows. The fields current, sent and fromBuff carry this state
 * between those calls.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using CommStudio.Connections;
using CommStudio.Transfers;
using Label.Designer.Controls;

namespace Label_Designer
{
	/// <summary>
	/// The file handler: uploads images (.pcx) and fonts to the printer, one at a time: program
	/// mode with the start character, TRANSFER ZMODEM "R", and the ZMODEM upload once the printer
	/// is ready to receive; the next file follows the printer's "Ok" after the upload. Image names
	/// without a folder are looked for in the last label folder.
	/// </summary>
	public class frmMainFile : System.Windows.Forms.Form
	{
		/// <summary>
		/// The text the upload waits for before it starts the ZMODEM transfer of the current file.
		/// </summary>
		private const string RECEIVER_READY = "B0100000023be50";

		private IContainer components = new Container();
		private SerialConnection connection;
		private Transfer transfer;
		private ListBox lsFiles = new ListBox();
		private ListBox lsStatus = new ListBox();
		private Button btUpload = new Button();
		private ArrayList queue = new ArrayList();
		private string startChar;
		private string current = null;
		private bool sent = false;
		private string fromBuff = "";

		public frmMainFile(ArrayList images, string startChar)
		{
			this.startChar = startChar;
			connection = new SerialConnection(components);
			// With the form as SynchronizingObject, DataAvailable and the transfer's events run on
			// the UI thread, so the handlers can touch the list boxes.
			connection.SynchronizingObject = this;
			connection.DataAvailable += new Connection.DataAvailableEventHandler(this.connection_DataAvailable);
			transfer = new Transfer(components);
			transfer.SynchronizingObject = this;
			transfer.Protocol = TransferProtocol.ZMODEM;
			transfer.Connection = connection;

			Button btAdd = new Button();
			Button btClose = new Button();
			lsFiles.SetBounds(8, 8, 420, 120);
			lsStatus.SetBounds(8, 164, 420, 100);
			btAdd.SetBounds(8, 134, 100, 24);
			btAdd.Text = "Add files...";
			btAdd.Click += new EventHandler(this.btAdd_Click);
			btUpload.SetBounds(244, 134, 90, 24);
			btUpload.Text = "Upload";
			btUpload.Click += new EventHandler(this.btUpload_Click);
			btClose.SetBounds(338, 134, 90, 24);
			btClose.Text = "Close";
			btClose.Click += new EventHandler(this.btClose_Click);
			this.ClientSize = new Size(436, 272);
			this.Controls.AddRange(new Control[] { lsFiles, lsStatus, btAdd, btUpload, btClose });
			this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
			this.Text = "Filehandler";
			this.FormClosed += new FormClosedEventHandler(this.frmMainFile_FormClosed);

			// Names that do not exist as given are taken relative to the last label folder stored
			// in the registry; they are checked again at upload.
			string folder = csManageRegistry.loadSettingsFromRegistry("LastFolder", "");
			if (images != null)
				foreach (string image in images)
					lsFiles.Items.Add(File.Exists(image) ? image : Path.Combine(folder, image));
			// The form is registered in csOptions until it closes, when FormClosed clears it.
			csOptions.CurrentFilehandlerForm = this;
		}

		private void btAdd_Click(object sender, EventArgs e)
		{
			OpenFileDialog dialog = new OpenFileDialog();
			dialog.Multiselect = true;
			dialog.Filter = "Images and fonts (*.pcx;*.ttf)|*.pcx;*.PCX;*.ttf;*.TTF|All files (*.*)|*.*";
			if (dialog.ShowDialog(this) == DialogResult.OK)
				lsFiles.Items.AddRange(dialog.FileNames);
		}

		private void btUpload_Click(object sender, EventArgs e)
		{
			string port = csManageRegistry.loadSettingsFromRegistry("comport", "COM1");
			// 9600 baud, no parity, 8 data bits and one stop bit, on the port stored in the
			// registry or else COM1.
			connection.Options = new SerialOptions(port, 9600, Parity.NONE, 8, CommStopBits.ONE, false, false, true, false, false, false);
			try
			{
				if (!connection.IsOpen) connection.Open();
			}
			catch (Exception ex)
			{
				new csUtil().logwriter(ex, "frmMainFile.btUpload_Click");
				lsStatus.Items.Add("Could not open " + port + ": " + ex.Message);
				return;
			}
			queue.Clear();
			// The queue is a copy of the list, so files are sent in list order and the list itself
			// stays unchanged.
			queue.AddRange(lsFiles.Items);
			btUpload.Enabled = false;
			UploadNext();
		}

		private void UploadNext()
		{
			// The buffer and the flag are reset for each file, so replies to the previous file do
			// not start or finish this one.
			fromBuff = "";
			sent = false;
			if (queue.Count == 0)
			{
				current = null;
				lsStatus.Items.Add("Done");
				connection.Close();
				btUpload.Enabled = true;
				return;
			}
			current = (string)queue[0];
			queue.RemoveAt(0);
			// A missing file is reported and the next one is tried at once.
			if (!File.Exists(current))
			{
				lsStatus.Items.Add("Not found: " + current);
				UploadNext();
				return;
			}
			lsStatus.Items.Add("Uploading " + Path.GetFileName(current) + "...");
			connection.Write(startChar + "cpsetpromo\r");
			connection.Write("TRANSFER ZMODEM \"R\"\r");
		}

		private void connection_DataAvailable(object sender, EventArgs e)
		{
			fromBuff += connection.Read(connection.Available);
			// Without a current file the text is only collected.
			if (current == null) return;
			// The buffer keeps everything since the file started, so the ready text or "Ok" is
			// found even when it arrives split over several reads.
			if (!sent && fromBuff.IndexOf(RECEIVER_READY) > -1)
			{
				sent = true;
				transfer.Path = Path.GetDirectoryName(current);
				// transfer.Path is set to the file's folder, and Upload gets the bare file name.
				transfer.Upload(Path.GetFileName(current));
			}
			else if (sent && fromBuff.IndexOf("Ok") > -1)
			{
				lsStatus.Items.Add("Uploaded " + Path.GetFileName(current));
				UploadNext();
			}
		}

		private void btClose_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void frmMainFile_FormClosed(object sender, FormClosedEventArgs e)
		{
			connection.Close();
			csOptions.CurrentFilehandlerForm = null;
		}
	}
}
