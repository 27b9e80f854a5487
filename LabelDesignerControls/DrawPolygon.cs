/*
 * A free-hand line kept as an ordered list of points, each of which is a handle that MoveHandleTo
 * can replace; ToolPolygon grows the list with AddPoint while the mouse is dragged. Drawing, hit
 * testing and the bounding box all read the same list. Saving writes the list's length and then
 * each point under a key made of the order number and the point's index.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace Label.Designer.Controls
{
	//////////////////////////////////////////////////////////
	// DrawPolygon
	//
	/// <summary>
	/// A free-hand line through the points that ToolPolygon adds; each point is a handle. The
	/// printer has no such line, so it prints none.
	/// </summary>
	public class DrawPolygon : DrawObject
	{
		/// <summary>
		/// Holds boxed Point values, so each read gives a copy and any change must be written back.
		/// </summary>
		private ArrayList pointArray = new ArrayList();
		private const string entryLength = "Length";
		private const string entryPoint = "Point";

		public DrawPolygon()
		{
			Initialize();
		}

		/// <summary>
		/// ToolPolygon passes the press point and one a unit off it, so the line has two points
		/// from the start.
		/// </summary>
		public DrawPolygon(int x1, int y1, int x2, int y2)
		{
			pointArray.Add(new Point(x1, y1));
			pointArray.Add(new Point(x2, y2));
			Initialize();
		}

		public void AddPoint(Point point)
		{
			pointArray.Add(point);
		}

		public override void Draw(Graphics g)
		{
			// DrawLines needs at least two points, so an empty or one-point list draws nothing.
			if (pointArray.Count < 2) return;
			Pen pen = new Pen(Color, PenWidth);
			g.DrawLines(pen, (Point[])pointArray.ToArray(typeof(Point)));
			pen.Dispose();
		}

		public override Rectangle Rectangle
		{
			get
			{
				Rectangle r = Rectangle.Empty;
				for (int i = 0; i < pointArray.Count; i++)
				{
					Point p = (Point)pointArray[i];
					// A union of zero-size boxes at each point: (5,5) and (20,2) give X 5, Y 2,
					// width 15, height 3. An empty list stays Rectangle.Empty, and because no
					// setter is overridden, assigning Rectangle does nothing.
					r = i == 0 ? new Rectangle(p, Size.Empty) : Rectangle.Union(r, new Rectangle(p, Size.Empty));
				}
				return r;
			}
		}

		public override int HandleCount
		{
			get { return pointArray.Count; }
		}

		public override Point GetHandle(int handleNumber)
		{
			// Handles are numbered from 1, list entries from 0.
			return (Point)pointArray[handleNumber - 1];
		}

		protected override bool PointInObject(Point point)
		{
			if (pointArray.Count < 2) return false;
			using (GraphicsPath path = new GraphicsPath())
			using (Pen pen = new Pen(Color.Black, Math.Max(PenWidth, 7)))
			{
				path.AddLines((Point[])pointArray.ToArray(typeof(Point)));
				return path.IsOutlineVisible(point, pen);
			}
		}

		public override Cursor GetHandleCursor(int handleNumber)
		{
			return Cursors.SizeAll;
		}

		public override void MoveHandleTo(Point point, int handleNumber)
		{
			// ToolPolygon passes HandleCount here to drag the last point until the mouse is far
			// enough away to add a new one.
			pointArray[handleNumber - 1] = point;
		}

		public override bool IntersectsWith(Rectangle rectangle)
		{
			Rectangle r = Rectangle;
			r.Inflate(1, 1);
			return r.IntersectsWith(rectangle);
		}

		public override void Move(int deltaX, int deltaY)
		{
			for (int i = 0; i < pointArray.Count; i++)
			{
				Point p = (Point)pointArray[i];
				// Offset changes only the unboxed copy; the assignment stores it back.
				p.Offset(deltaX, deltaY);
				pointArray[i] = p;
			}
		}

		public override void SaveToStream(SerializationInfo info, int orderNumber)
		{
			info.AddValue(String.Format(CultureInfo.InvariantCulture, "{0}{1}", entryLength, orderNumber), pointArray.Count);
			for (int i = 0; i < pointArray.Count; i++)
				info.AddValue(String.Format(CultureInfo.InvariantCulture, "{0}{1}-{2}", entryPoint, orderNumber, i), (Point)pointArray[i]);
			base.SaveToStream(info, orderNumber);
		}

		public override void LoadFromStream(SerializationInfo info, int orderNumber)
		{
			int n = info.GetInt32(String.Format(CultureInfo.InvariantCulture, "{0}{1}", entryLength, orderNumber));
			// Clearing first keeps any points added by a constructor out of the loaded list.
			pointArray.Clear();
			for (int i = 0; i < n; i++)
				pointArray.Add((Point)info.GetValue(String.Format(CultureInfo.InvariantCulture, "{0}{1}-{2}", entryPoint, orderNumber, i), typeof(Point)));
			base.LoadFromStream(info, orderNumber);
		}

		public override object Clone()
		{
			DrawPolygon clone = new DrawPolygon();
			// The list itself is copied, and points are only ever replaced in it, never changed in
			// place, so the two objects' points stay independent.
			clone.pointArray = (ArrayList)pointArray.Clone();
			clone.Selected = Selected;
			clone.Color = Color;
			clone.PenWidth = PenWidth;
			return clone;
		}
	}
}
