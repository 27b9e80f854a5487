/*
 * Shared state and default behaviour for label objects: colour, pen width and text settings, plus
 * virtuals that do nothing until a subclass overrides them for handles, hit testing, moving and
 * saving. HitTest and DrawTracker both walk handles 1 to HandleCount through GetHandleRectangle,
 * so a subclass supplies only HandleCount and GetHandle. The static helpers at the end turn
 * designer coordinates into printer dots for the subclasses' PrinterCommands.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Label.Designer.Utils;

namespace Label.Designer.Controls
{
	//////////////////////////////////////////////////////////
	// DrawObject
	//
	/// <summary>
	/// Base of every object drawn on the label. Handles are numbered from 1; HitTest returns a
	/// handle number, 0 for the body and -1 for a miss.
	/// </summary>
	public abstract class DrawObject
	{
		private bool selected;
		private Color color = Color.Black;
		private int penWidth = 1;
		private float scaleFactor = 1;
		private string fileName = "";
		private string text = "";
		private Font textFont = new Font("Swis721 BT", 10.0f);
		private StringAlignment textAlign = StringAlignment.Near;
		private BarcodeType barType = BarcodeType.CodeEAN13;

		private const string entryColor = "Color";
		private const string entryPenWidth = "PenWidth";

		public abstract void Draw(Graphics g);

		public abstract object Clone();

		public bool Selected
		{
			get { return selected; }
			set { selected = value; }
		}

		public Color Color
		{
			get { return color; }
			set { color = value; }
		}

		public int PenWidth
		{
			get { return penWidth; }
			set { penWidth = value; }
		}

		public float ScaleFactor
		{
			get { return scaleFactor; }
			set { scaleFactor = value; }
		}

		/// <summary>
		/// An empty box with an ignored setter, so an object without a shape reports no extent and
		/// drops assignments.
		/// </summary>
		public virtual Rectangle Rectangle
		{
			get { return Rectangle.Empty; }
			set { }
		}

		public virtual int Angle
		{
			get { return 0; }
			set { }
		}

		public virtual string FileName
		{
			get { return fileName; }
			set { fileName = value; }
		}

		public virtual string Text
		{
			get { return text; }
			set { text = value; }
		}

		public virtual Font TextFont
		{
			get { return textFont; }
			set { textFont = value; }
		}

		public virtual StringAlignment TextAlign
		{
			get { return textAlign; }
			set { textAlign = value; }
		}

		public virtual BarcodeType BarType
		{
			get { return barType; }
			set { barType = value; }
		}

		/// <summary>
		/// The Fingerprint commands that print this object; empty for objects the printer does
		/// not print.
		/// </summary>
		public virtual string PrinterCommands
		{
			get { return string.Empty; }
		}

		public virtual int HandleCount
		{
			get { return 0; }
		}

		public virtual Point GetHandle(int handleNumber)
		{
			return new Point(0, 0);
		}

		public virtual Rectangle GetHandleRectangle(int handleNumber)
		{
			Point point = GetHandle(handleNumber);
			// A 7x7 square centred on the handle: a handle at (10,10) covers x and y from 7 to 13.
			return new Rectangle(point.X - 3, point.Y - 3, 7, 7);
		}

		public virtual int HitTest(Point point)
		{
			// Handles count only on a selected object and are tried before the body, lowest number
			// first, so where handle squares overlap the lower number wins.
			if (Selected)
			{
				for (int i = 1; i <= HandleCount; i++)
				{
					if (GetHandleRectangle(i).Contains(point))
						return i;
				}
			}
			if (PointInObject(point)) return 0;
			return -1;
		}

		protected virtual bool PointInObject(Point point)
		{
			return false;
		}

		public virtual Cursor GetHandleCursor(int handleNumber)
		{
			return Cursors.Default;
		}

		public virtual void MoveHandleTo(Point point, int handleNumber)
		{
		}

		public virtual bool IntersectsWith(Rectangle rectangle)
		{
			return false;
		}

		public virtual void Move(int deltaX, int deltaY)
		{
		}

		public virtual void Normalize()
		{
		}

		public virtual void RotateLeft(Graphics g)
		{
		}

		public virtual void RotateRight(Graphics g)
		{
		}

		public virtual Rectangle RotatedRectangle()
		{
			return Rectangle;
		}

		/// <summary>
		/// Draws the handles of a selected object in control coordinates.
		/// </summary>
		public virtual void DrawTracker(Graphics g)
		{
			// Resetting draws the handles in control coordinates whatever transform Draw left on
			// g; that transform is gone for later drawing too.
			if (!Selected) return;
			g.ResetTransform();
			for (int i = 1; i <= HandleCount; i++)
				g.FillRectangle(Brushes.Black, GetHandleRectangle(i));
		}

		public virtual void Dump()
		{
			System.Diagnostics.Trace.WriteLine(GetType().Name + " Selected = " + selected.ToString());
		}

		public virtual void SaveToStream(SerializationInfo info, int orderNumber)
		{
			// Colour is stored as its ARGB integer and rebuilt with Color.FromArgb on load, under
			// a key suffixed by the order number as in the subclasses.
			info.AddValue(String.Format(CultureInfo.InvariantCulture, "{0}{1}", entryColor, orderNumber), color.ToArgb());
			info.AddValue(String.Format(CultureInfo.InvariantCulture, "{0}{1}", entryPenWidth, orderNumber), penWidth);
		}

		public virtual void LoadFromStream(SerializationInfo info, int orderNumber)
		{
			color = Color.FromArgb(info.GetInt32(String.Format(CultureInfo.InvariantCulture, "{0}{1}", entryColor, orderNumber)));
			penWidth = info.GetInt32(String.Format(CultureInfo.InvariantCulture, "{0}{1}", entryPenWidth, orderNumber));
		}

		protected void Initialize()
		{
			// Only the selection flag is reset; the other fields keep their initialisers.
			selected = false;
		}

		#region Printer coordinates
		/// <summary>
		/// The coordinate rules of DrawText.PrinterCommands: designer units divided by
		/// csOptions.Soff and multiplied by the printer's dots per centimetre.
		/// </summary>
		private static int DotsPerCm()
		{
			// Any Dpi other than 200 or 300 falls back to 80 dots per centimetre.
			if (csOptions.Dpi == 200) return 78;
			if (csOptions.Dpi == 300) return 118;
			return 80;
		}

		protected static int PrinterDots(int designerUnits)
		{
			// With Soff 10 and Dpi 200, 50 designer units give 50 / 10 * 78 = 390 dots.
			return Convert.ToInt32(designerUnits / csOptions.Soff * DotsPerCm());
		}

		/// <summary>
		/// The printer's y is counted from the label's lower edge.
		/// </summary>
		protected static int PrinterY(int designerY)
		{
			int yoffset = 0;
			// Only with the Centimetres unit does the label height, in dots, become the origin:
			// Labelheight 5 at Dpi 300 gives 590, so a y of 390 dots from the top prints at 200.
			// With any other unit yoffset stays 0 and the result is the dot count negated.
			if (csOptions.Labelunit == "Centimetres") yoffset = Convert.ToInt32(csOptions.Labelheight * DotsPerCm());
			return yoffset - PrinterDots(designerY);
		}
		#endregion
	}
}
