/*
 * Line tool. A press adds a DrawLine from the pointer to the point one pixel right of and below
 * it. A left-button drag moves handle 2 of the object at GraphicsList[0] to the pointer and
 * repaints.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Label.Designer.Controls
{
	//////////////////////////////////////////////////////////
	// ToolLine
	//
	public class ToolLine : ToolObject
	{
		public ToolLine()
		{
			Cursor = new Cursor(GetType(), "Line.cur");
		}

		public override void OnMouseDown(DrawArea drawArea, MouseEventArgs e)
		{
			AddNewObject(drawArea, new DrawLine(e.X, e.Y, e.X+1, e.Y+1));
		}

		public override void OnMouseMove(DrawArea drawArea, MouseEventArgs e)
		{
			drawArea.Cursor = Cursor;

			if (e.Button == MouseButtons.Left)
			{
				Point point = new Point(e.X, e.Y);
				drawArea.GraphicsList[0].MoveHandleTo(point, 2);
				drawArea.Refresh();
			}
		}
	}
}
