/*
 * Dialog that shows and edits a label's width, height and unit. The constructor fills the unit
 * list from the ScaleMode enum names. For a new label it then copies unit, height and width from
 * the Configuration, in that order, because the size setters read the stored unit to choose their
 * number format. Each size setter also parses its own formatted text into csOptions. Pressing OK
 * parses both boxes with ReadSize and stores them in csOptions.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Label_Designer
{
	public class Settings : System.Windows.Forms.Form
	{
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label lblWidth;
		private System.Windows.Forms.Label lblHeight;
		private System.Windows.Forms.TextBox txtWidth;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.ComboBox cmbScaleMode;
		private System.Windows.Forms.TextBox txtHeight;

		/// <summary>
		/// Last unit given to the ScaleMode setter. The Width and Height setters format with it,
		/// but the ScaleMode getter reads the combo box instead.
		/// </summary>
		private Label.Designer.Controls.ScaleMode   m_ScaleMode;

		private System.ComponentModel.Container components = null;

		public Settings(bool newLabel, Configuration config)
		{
			InitializeComponent();

			// Populate comboboxes
			cmbScaleMode.Items.AddRange(Enum.GetNames(typeof(Label.Designer.Controls.ScaleMode)));

			// For an existing label the boxes keep their designer text, 5.00 by 9.00, and no unit
			// is selected.
			if(newLabel)
			{
				ScaleMode                   = config.ScaleMode;
				this.Height                 = config.Height;
				this.Width                  = config.Width;
			}
		}

		protected override void Dispose(bool disposing)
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

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.cmbScaleMode = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.txtHeight = new System.Windows.Forms.TextBox();
			this.txtWidth = new System.Windows.Forms.TextBox();
			this.lblHeight = new System.Windows.Forms.Label();
			this.lblWidth = new System.Windows.Forms.Label();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.cmbScaleMode);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.txtHeight);
			this.groupBox1.Controls.Add(this.txtWidth);
			this.groupBox1.Controls.Add(this.lblHeight);
			this.groupBox1.Controls.Add(this.lblWidth);
			this.groupBox1.Location = new System.Drawing.Point(8, 8);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(240, 112);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Label size";
			// 
			// cmbScaleMode
			// 
			this.cmbScaleMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbScaleMode.Location = new System.Drawing.Point(92, 24);
			this.cmbScaleMode.Name = "cmbScaleMode";
			this.cmbScaleMode.Size = new System.Drawing.Size(124, 21);
			this.cmbScaleMode.TabIndex = 5;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(12, 24);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(68, 16);
			this.label1.TabIndex = 4;
			this.label1.Text = "Unit";
			// 
			// txtHeight
			// 
			this.txtHeight.Location = new System.Drawing.Point(92, 72);
			this.txtHeight.Name = "txtHeight";
			this.txtHeight.Size = new System.Drawing.Size(60, 20);
			this.txtHeight.TabIndex = 3;
			this.txtHeight.Text = "9.00";
			this.txtHeight.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// txtWidth
			// 
			this.txtWidth.Location = new System.Drawing.Point(92, 48);
			this.txtWidth.Name = "txtWidth";
			this.txtWidth.Size = new System.Drawing.Size(60, 20);
			this.txtWidth.TabIndex = 2;
			this.txtWidth.Text = "5.00";
			this.txtWidth.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// lblHeight
			// 
			this.lblHeight.Location = new System.Drawing.Point(12, 76);
			this.lblHeight.Name = "lblHeight";
			this.lblHeight.Size = new System.Drawing.Size(68, 16);
			this.lblHeight.TabIndex = 1;
			this.lblHeight.Text = "Height";
			// 
			// lblWidth
			// 
			this.lblWidth.Location = new System.Drawing.Point(12, 52);
			this.lblWidth.Name = "lblWidth";
			this.lblWidth.Size = new System.Drawing.Size(68, 16);
			this.lblWidth.TabIndex = 0;
			this.lblWidth.Text = "Width";
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCancel.Location = new System.Drawing.Point(132, 132);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(80, 24);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "Cancel";
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnOK.Location = new System.Drawing.Point(44, 132);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(80, 24);
			this.btnOK.TabIndex = 2;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// Settings
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(258, 168);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.groupBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "Settings";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Settings";
			this.Load += new System.EventHandler(this.Settings_Load);
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void Settings_Load(object sender, System.EventArgs e)
		{
		}


		/// <summary>
		/// Copies the typed size into csOptions when OK is pressed; "5.00" is read as 5. A size
		/// that is not a number keeps the dialog open.
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
		  
      string h,w;

		  h = txtHeight.Text;
		  w = txtWidth.Text;

			try
			{
				// Both boxes are parsed before either csOptions field is written, so a
				// FormatException from either box leaves both sizes unchanged.
				double height = ReadSize(h);
				Label.Designer.Controls.csOptions.Labelwidth = ReadSize(w);
				Label.Designer.Controls.csOptions.Labelheight = height;
			}
			catch (FormatException)
			{
				System.Windows.Forms.MessageBox.Show("Width and height must be numbers!");
				// The OK button's DialogResult has already set the form's result to OK; resetting
				// it to None stops the form from closing.
				this.DialogResult = DialogResult.None;
			}
		}

		/// <summary>
		/// Reads a size in the current culture. A dot is read as the decimal separator too, unless
		/// the culture groups thousands with it.
		/// </summary>
		private static double ReadSize(string text)
		{
			System.Globalization.NumberFormatInfo format = System.Globalization.NumberFormatInfo.CurrentInfo;
			// With a comma decimal separator and a group separator other than a dot, "5.50"
			// becomes "5,50" and reads as 5.5. Where the decimal separator is already a dot, the
			// replace changes nothing.
			if (format.NumberGroupSeparator != ".") text = text.Replace(".", format.NumberDecimalSeparator);
			return Convert.ToDouble(text);
		}

		public Label.Designer.Controls.ScaleMode ScaleMode
		{
			get 
			{
                // Item i is taken as the enum value i; with no selection this gives -1.
                return (Label.Designer.Controls.ScaleMode)Enum.ToObject(typeof(Label.Designer.Controls.ScaleMode), cmbScaleMode.SelectedIndex);
			}
			set
			{
				m_ScaleMode				= value;
				// The value is used as an index into the name list, so it must lie within that
				// list or the combo box throws.
				cmbScaleMode.SelectedIndex = (int)m_ScaleMode;
			}
		}

		public double Width
		{
				// Parses with the same rule as btnOK_Click. Text that does not parse throws here,
				// since nothing is caught.
				get 
			{
                    double width=0;
                    string w;
                   
                    w = txtWidth.Text;
                    width = ReadSize(w); 
                    return width;
        }
      set 
			{
                try
                {
                    string formatString;
                    // Millimeter and Inches show two decimals and any other unit shows none:
                    // 12.345 mm shows "12.35", and 12.6 in another unit shows "13".
                    formatString = (m_ScaleMode == Label.Designer.Controls.ScaleMode.Millimeter | m_ScaleMode == Label.Designer.Controls.ScaleMode.Inches) ? "###,##0.00" : "###,##0";
                    txtWidth.Text = value.ToString(formatString);

                    // Parses the text just shown, so csOptions receives the rounded value, 12.35
                    // rather than 12.345.
                    Label.Designer.Controls.csOptions.Labelwidth = Convert.ToDouble(txtWidth.Text);
                    if (Label.Designer.Controls.csOptions.LogLevel > 2) new csUtil().logwriter("Settings.cs: setting new Width: csOptions.Labelwidth with value " + (Convert.ToDouble(txtWidth.Text)).ToString()+", supportinfo, txtWidth.txt = " + txtWidth.Text );
                }

                catch (Exception a)
                {
                    // A failure is only logged, and only when LogLevel is above 0; the text box
                    // may already hold the new text.
                    if (Label.Designer.Controls.csOptions.LogLevel > 0) new csUtil().logwriter("Settings.cs: setting new Width: " + a.ToString() );
                }

       }
    }

		public double Height
		{
			get 
			{
                double height = 0;
                string h;
                h = txtHeight.Text;
                height = ReadSize(h);
                return height;
			}

			set 
			{
                try
                {
                    string formatString;
                    formatString = (m_ScaleMode == Label.Designer.Controls.ScaleMode.Millimeter | m_ScaleMode == Label.Designer.Controls.ScaleMode.Inches) ? "###,##0.00" : "###,##0";
                    txtHeight.Text = value.ToString(formatString);
                    Label.Designer.Controls.csOptions.Labelheight = Convert.ToDouble(txtHeight.Text);
                    if (Label.Designer.Controls.csOptions.LogLevel > 2) new csUtil().logwriter("Settings.cs: setting new Height: csOptions.Labelheight with value " + (Convert.ToDouble(txtHeight.Text)).ToString()+ ", supportinfo, txtHeight.txt = " + txtHeight.Text );
                }

                catch (Exception a)
                {
                    if (Label.Designer.Controls.csOptions.LogLevel > 0) new csUtil().logwriter("Settings.cs: setting new Height: " + a.ToString());
                }

            }
		}

	}
}
