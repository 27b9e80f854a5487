/*
 * A box kept as one Rectangle whose width or height goes negative while a handle is dragged past
 * the opposite edge. Drawing, hit testing, the net-rectangle test and PrinterCommands all use its
 * normalized form, and Normalize stores that form once the drag ends. Eight handles sit on the
 * corners and edge midpoints, and MoveHandleTo moves only the edges that a handle touches.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace Label.Designer.Controls
{
	//////////////////////////////////////////////////////////
	// DrawRectangle
	//
	/// <summary>
	/// A box; the base of DrawEllipse and DrawImage. Handles 1 to 8 run clockwise from the
	/// top-left corner.
	/// </summary>
	public class DrawRectangle : DrawObject
	{
		private Rectangle rectangle;
		private const string entryRectangle = "Rect";

		public DrawRectangle()
		{
			SetRectangle(0, 0, 1, 1);
			Initialize();
		}

		public DrawRectangle(int x, int y, int width, int height)
		{
			SetRectangle(x, y, width, height);
			Initialize();
		}

		public override Rectangle Rectangle
		{
			get { return rectangle; }
			set { rectangle = value; }
		}

		public override void Draw(Graphics g)
		{
			Pen pen = new Pen(Color, PenWidth);
			g.DrawRectangle(pen, GetNormalizedRectangle(Rectangle));
			pen.Dispose();
		}

		/// <summary>
		/// A box at the lower-left corner of the rectangle: PRBOX height, width, line weight.
		/// </summary>
		public override string PrinterCommands
		{
			get
			{
				Rectangle r = GetNormalizedRectangle(Rectangle);
				// The printer's y counts up from the lower edge, so the box is placed by its
				// bottom-left corner.
				string s = "PRPOS " + PrinterDots(r.Left) + "," + PrinterY(r.Bottom) + "\r";
				s += "DIR 1\r";
				s += "ALIGN 1\r";
				// Height comes before width, and the line weight is at least 1 dot.
				s += "PRBOX " + PrinterDots(r.Height) + "," + PrinterDots(r.Width) + "," + Math.Max(1, PrinterDots(PenWidth)) + "\r";
				return s;
			}
		}

		protected void SetRectangle(int x, int y, int width, int height)
		{
			rectangle = new Rectangle(x, y, width, height);
		}

		public override int HandleCount
		{
			get { return 8; }
		}

		public override Point GetHandle(int handleNumber)
		{
			// Handles come from the stored, possibly unnormalized box. For (10,20,40,30) the
			// centre is (30,35), so handle 4 is at (50,35) and handle 7 at (10,50).
			int xCenter = rectangle.X + rectangle.Width / 2;
			int yCenter = rectangle.Y + rectangle.Height / 2;
			int x = rectangle.X;
			int y = rectangle.Y;

			// Handle 1, and any number not listed, keeps the top-left corner.
			switch (handleNumber)
			{
				case 2:
					x = xCenter;
					break;
				case 3:
					x = rectangle.Right;
					break;
				case 4:
					x = rectangle.Right;
					y = yCenter;
					break;
				case 5:
					x = rectangle.Right;
					y = rectangle.Bottom;
					break;
				case 6:
					x = xCenter;
					y = rectangle.Bottom;
					break;
				case 7:
					y = rectangle.Bottom;
					break;
				case 8:
					y = yCenter;
					break;
			}
			return new Point(x, y);
		}

		protected override bool PointInObject(Point point)
		{
			return GetNormalizedRectangle(rectangle).Contains(point);
		}

		public override Cursor GetHandleCursor(int handleNumber)
		{
			// Opposite handles share a cursor: the two corners on one diagonal, or the two
			// midpoints on one axis.
			switch (handleNumber)
			{
				case 1:
				case 5:
					return Cursors.SizeNWSE;
				case 2:
				case 6:
					return Cursors.SizeNS;
				case 3:
				case 7:
					return Cursors.SizeNESW;
				case 4:
				case 8:
					return Cursors.SizeWE;
				default:
					return Cursors.Default;
			}
		}

		public override void MoveHandleTo(Point point, int handleNumber)
		{
			// Edges the handle does not touch keep their values. Dragging handle 4 of
			// (10,20,40,30) to x 5 gives right 5 and width -5 until Normalize runs.
			int left = rectangle.Left;
			int top = rectangle.Top;
			int right = rectangle.Right;
			int bottom = rectangle.Bottom;

			switch (handleNumber)
			{
				case 1:
					left = point.X;
					top = point.Y;
					break;
				case 2:
					top = point.Y;
					break;
				case 3:
					right = point.X;
					top = point.Y;
					break;
				case 4:
					right = point.X;
					break;
				case 5:
					right = point.X;
					bottom = point.Y;
					break;
				case 6:
					bottom = point.Y;
					break;
				case 7:
					left = point.X;
					bottom = point.Y;
					break;
				case 8:
					left = point.X;
					break;
			}
			SetRectangle(left, top, right - left, bottom - top);
		}

		public override bool IntersectsWith(Rectangle rectangle)
		{
			return GetNormalizedRectangle(Rectangle).IntersectsWith(rectangle);
		}

		public override void Move(int deltaX, int deltaY)
		{
			// Changing the field's X and Y in place moves the box without resizing it.
			rectangle.X += deltaX;
			rectangle.Y += deltaY;
		}

		public override void Normalize()
		{
			// ToolPointer calls this on mouse-up after a resize, so the stored box has a positive
			// size again.
			rectangle = GetNormalizedRectangle(rectangle);
		}

		public override void SaveToStream(SerializationInfo info, int orderNumber)
		{
			// The whole Rectangle goes under one key, for example Rect4; the base call adds colour
			// and pen width.
			info.AddValue(String.Format(CultureInfo.InvariantCulture, "{0}{1}", entryRectangle, orderNumber), rectangle);
			base.SaveToStream(info, orderNumber);
		}

		public override void LoadFromStream(SerializationInfo info, int orderNumber)
		{
			rectangle = (Rectangle)info.GetValue(String.Format(CultureInfo.InvariantCulture, "{0}{1}", entryRectangle, orderNumber), typeof(Rectangle));
			base.LoadFromStream(info, orderNumber);
		}

		public static Rectangle GetNormalizedRectangle(Rectangle r)
		{
			return DrawText.GetNormalizedRectangle(r);
		}

		public override object Clone()
		{
			// The default constructor's 1x1 box is replaced when Rectangle is copied below.
			DrawRectangle clone = new DrawRectangle();
			clone.Selected = Selected;
			clone.Color = Color;
			clone.PenWidth = PenWidth;
			clone.Rectangle = Rectangle;
			return clone;
		}
	}
}
