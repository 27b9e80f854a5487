/*
 * A straight line kept as two points, which the pointer tool drags by handle 1 or 2 or moves as a
 * whole. Rectangle, the box spanned by the two points, feeds the net-rectangle test in
 * IntersectsWith and also PrinterCommands, which reduces the line to one horizontal or vertical
 * PRLINE. Hit testing uses a widened pen, and saving writes the points under keys numbered by the
 * object's place in GraphicsList.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace Label.Designer.Controls
{
	//////////////////////////////////////////////////////////
	// DrawLine
	//
	/// <summary>
	/// A line between two points, handle 1 at the start and handle 2 at the end.
	/// </summary>
	public class DrawLine : DrawObject
	{
		/// <summary>
		/// Kept as given, not ordered: the start may lie right of or below the end, and only
		/// Rectangle orders them.
		/// </summary>
		private Point startPoint;
		private Point endPoint;
		private const string entryStart = "Start";
		private const string entryEnd = "End";

		/// <summary>
		/// A one-unit horizontal line at the origin; GraphicsList builds objects through this
		/// parameterless form before LoadFromStream fills in the points.
		/// </summary>
		public DrawLine() : this(0, 0, 1, 0)
		{
		}

		public DrawLine(int x1, int y1, int x2, int y2)
		{
			startPoint = new Point(x1, y1);
			endPoint = new Point(x2, y2);
			Initialize();
		}

		public override void Draw(Graphics g)
		{
			Pen pen = new Pen(Color, PenWidth);
			g.DrawLine(pen, startPoint, endPoint);
			pen.Dispose();
		}

		public override Rectangle Rectangle
		{
			get { return DrawText.GetNormalizedRectangle(startPoint, endPoint); }
			set
			{
				// Setting the box makes the line run from its top-left to its bottom-right corner,
				// so a line that rose to the right comes back falling.
				startPoint = value.Location;
				endPoint = new Point(value.Right, value.Bottom);
			}
		}

		/// <summary>
		/// The printer draws lines across or down the label only: the longer side of the line
		/// decides which, from its left or top end.
		/// </summary>
		public override string PrinterCommands
		{
			get
			{
				Rectangle r = Rectangle;
				// Ties go across, so a zero-length or 45-degree line prints horizontally. From
				// (10,20) to (60,30) the width is 50 and the height 10, so the line prints across,
				// PrinterDots(50) long, from row PrinterY(20); its slope is dropped.
				bool across = r.Width >= r.Height;
				string s = "PRPOS " + PrinterDots(r.Left) + "," + PrinterY(r.Top) + "\r";
				s += "DIR " + (across ? 1 : 2) + "\r";
				s += "ALIGN 1\r";
				s += "PRLINE " + PrinterDots(across ? r.Width : r.Height) + "," + Math.Max(1, PrinterDots(PenWidth)) + "\r";
				return s;
			}
		}

		public override int HandleCount
		{
			get { return 2; }
		}

		public override Point GetHandle(int handleNumber)
		{
			return handleNumber == 1 ? startPoint : endPoint;
		}

		protected override bool PointInObject(Point point)
		{
			// The hit pen is at least 7 wide, so a thin line can still be clicked a few units to
			// either side.
			using (GraphicsPath path = new GraphicsPath())
			using (Pen pen = new Pen(Color.Black, Math.Max(PenWidth, 7)))
			{
				path.AddLine(startPoint, endPoint);
				return path.IsOutlineVisible(point, pen);
			}
		}

		public override Cursor GetHandleCursor(int handleNumber)
		{
			return Cursors.SizeAll;
		}

		public override void MoveHandleTo(Point point, int handleNumber)
		{
			// Any number other than 1 moves the end, matching GetHandle.
			if (handleNumber == 1)
				startPoint = point;
			else
				endPoint = point;
		}

		public override bool IntersectsWith(Rectangle rectangle)
		{
			Rectangle r = Rectangle;
			// A horizontal or vertical line has a box with no height or width; the one-unit margin
			// gives it some area to meet the net rectangle.
			r.Inflate(1, 1);
			return r.IntersectsWith(rectangle);
		}

		public override void Move(int deltaX, int deltaY)
		{
			// Point is a struct, and Offset on the field changes the stored value itself.
			startPoint.Offset(deltaX, deltaY);
			endPoint.Offset(deltaX, deltaY);
		}

		public override void SaveToStream(SerializationInfo info, int orderNumber)
		{
			// The order-number suffix keeps each object's keys apart in the shared
			// SerializationInfo, for example Start3 and End3; the base call then adds colour and
			// pen width.
			info.AddValue(String.Format(CultureInfo.InvariantCulture, "{0}{1}", entryStart, orderNumber), startPoint);
			info.AddValue(String.Format(CultureInfo.InvariantCulture, "{0}{1}", entryEnd, orderNumber), endPoint);
			base.SaveToStream(info, orderNumber);
		}

		public override void LoadFromStream(SerializationInfo info, int orderNumber)
		{
			startPoint = (Point)info.GetValue(String.Format(CultureInfo.InvariantCulture, "{0}{1}", entryStart, orderNumber), typeof(Point));
			endPoint = (Point)info.GetValue(String.Format(CultureInfo.InvariantCulture, "{0}{1}", entryEnd, orderNumber), typeof(Point));
			base.LoadFromStream(info, orderNumber);
		}

		public override object Clone()
		{
			// Only Selected, Color and PenWidth are carried over; Initialize in the constructor
			// clears Selected before it is copied.
			DrawLine clone = new DrawLine(startPoint.X, startPoint.Y, endPoint.X, endPoint.Y);
			clone.Selected = Selected;
			clone.Color = Color;
			clone.PenWidth = PenWidth;
			return clone;
		}
	}
}
