using System;
using System.Drawing;
using System.Windows.Forms;

namespace Label.Designer.Controls
{
	//////////////////////////////////////////////////////////
	// ToolPolygon
	//
	/// <summary>
	/// Draws a free-hand line: while the button is held, a point is added each time the mouse has
	/// gone a few pixels from the last one.
	/// </summary>
	public class ToolPolygon : ToolObject
	{
		private const int minDistance = 8;
		private DrawPolygon newPolygon;
		private Point lastPoint;

		public ToolPolygon()
		{
			Cursor = Cursors.Cross;
		}

		public override void OnMouseDown(DrawArea drawArea, MouseEventArgs e)
		{
			newPolygon = new DrawPolygon(e.X, e.Y, e.X + 1, e.Y + 1);
			lastPoint = new Point(e.X + 1, e.Y + 1);
			AddNewObject(drawArea, newPolygon);
		}

		public override void OnMouseMove(DrawArea drawArea, MouseEventArgs e)
		{
			drawArea.Cursor = Cursor;

			if (e.Button != MouseButtons.Left || newPolygon == null) return;

			Point point = new Point(e.X, e.Y);
			if (Math.Abs(point.X - lastPoint.X) + Math.Abs(point.Y - lastPoint.Y) < minDistance)
			{
				newPolygon.MoveHandleTo(point, newPolygon.HandleCount);
			}
			else
			{
				newPolygon.AddPoint(point);
				lastPoint = point;
			}
			drawArea.Refresh();
		}

		public override void OnMouseUp(DrawArea drawArea, MouseEventArgs e)
		{
			newPolygon = null;
			base.OnMouseUp(drawArea, e);
		}
	}
}
