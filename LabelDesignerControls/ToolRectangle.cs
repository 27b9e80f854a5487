/*
 * A drawing tool that adds a 1×1 rectangle at the pointer on mouse-down and, while the left button
 * is held, drags its handle 5 to the pointer.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Label.Designer.Controls
{
	//////////////////////////////////////////////////////////
	// ToolRectangle
	//
	public class ToolRectangle : ToolObject
	{
		public ToolRectangle()
		{
			Cursor = Cursors.Cross;
		}

		public override void OnMouseDown(DrawArea drawArea, MouseEventArgs e)
		{
			AddNewObject(drawArea, new DrawRectangle(e.X, e.Y, 1, 1));
		}

		public override void OnMouseMove(DrawArea drawArea, MouseEventArgs e)
		{
			// The tool's cursor is set on every move, even with no button pressed.
			drawArea.Cursor = Cursor;

			if (e.Button == MouseButtons.Left)
			{
				drawArea.GraphicsList[0].MoveHandleTo(new Point(e.X, e.Y), 5);
				drawArea.Refresh();
			}
		}
	}
}
