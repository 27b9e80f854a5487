/*
 * Shows a picture on the label surface and gives its print command. Draw loads the picture once
 * per FileName and keeps it until the name changes. LoadImage converts a .pcx file to a JPG first
 * and returns null on any failure, and Draw then shows the file name instead. The file name is
 * saved and restored under a key numbered by the object's order.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace Label.Designer.Controls
{
	//////////////////////////////////////////////////////////
	// DrawImage
	//
	/// <summary>
	/// A picture from the file that FileName names. A .pcx file is shown through the JPG that
	/// csUtil.convertToJPG writes into the Images folder; without a picture a frame with the file
	/// name is drawn.
	/// </summary>
	public class DrawImage : DrawRectangle
	{
		private Image image;
		/// <summary>
		/// The name the cached image was loaded for; a failed load is cached too, so it is retried
		/// only when FileName changes.
		/// </summary>
		private string loadedFile;
		private const string entryFileName = "FileName";

		public DrawImage()
		{
		}

		public DrawImage(int x, int y, int width, int height) : base(x, y, width, height)
		{
		}

		public override void Draw(Graphics g)
		{
			Rectangle r = GetNormalizedRectangle(Rectangle);
			if (FileName != loadedFile)
			{
				loadedFile = FileName;
				image = LoadImage(FileName);
			}
			if (image != null)
				g.DrawImage(image, r);
			else
				g.DrawString(Path.GetFileName(FileName), SystemFonts.DefaultFont, Brushes.Gray, r);
			Pen pen = new Pen(Color.LightGray, 1);
			g.DrawRectangle(pen, r);
			pen.Dispose();
		}

		private static Image LoadImage(string file)
		{
			try
			{
				if (file == "" || !File.Exists(file)) return null;
				if (Path.GetExtension(file).ToUpper() == ".PCX")
				{
					string jpg = Path.Combine(Path.Combine(Application.StartupPath, "Images"), Path.GetFileNameWithoutExtension(file) + ".jpg");
					if (!new csUtil().convertToJPG(file) || !File.Exists(jpg)) return null;
					file = jpg;
				}
				// The picture is copied into a new Bitmap and the loaded one is disposed, because
				// an Image from FromFile keeps its file locked while it lives.
				using (Image img = Image.FromFile(file))
					return new Bitmap(img);
			}
			catch (Exception ex)
			{
				new csUtil().logwriter(ex, "DrawImage.LoadImage: " + file);
				return null;
			}
		}

		/// <summary>
		/// The printer prints the PCX image of that name, as tagParser.getImageFiles expects it.
		/// </summary>
		public override string PrinterCommands
		{
			get
			{
				string name = Path.GetFileName(FileName).ToUpper();
				// Only .PCX names give a command; any other picture prints nothing.
				if (!name.EndsWith(".PCX")) return string.Empty;
				Rectangle r = GetNormalizedRectangle(Rectangle);
				// The image is placed by the bottom-left corner of its rectangle, converted
				// through PrinterDots and PrinterY.
				return "PRPOS " + PrinterDots(r.Left) + "," + PrinterY(r.Bottom) + "\rDIR 1\rALIGN 1\rPRIMAGE \"" + name + "\"\r";
			}
		}

		public override void SaveToStream(SerializationInfo info, int orderNumber)
		{
			// Key example: with orderNumber 3 the name is stored as "FileName3", and
			// LoadFromStream reads it back with the same number.
			info.AddValue(String.Format(CultureInfo.InvariantCulture, "{0}{1}", entryFileName, orderNumber), FileName);
			base.SaveToStream(info, orderNumber);
		}

		public override void LoadFromStream(SerializationInfo info, int orderNumber)
		{
			FileName = info.GetString(String.Format(CultureInfo.InvariantCulture, "{0}{1}", entryFileName, orderNumber));
			base.LoadFromStream(info, orderNumber);
		}

		public override object Clone()
		{
			// The cached image is not copied; the clone loads its own on its first Draw.
			DrawImage clone = new DrawImage();
			clone.Selected = Selected;
			clone.Color = Color;
			clone.PenWidth = PenWidth;
			clone.Rectangle = Rectangle;
			clone.FileName = FileName;
			return clone;
		}
	}
}
