/*
 * Image tool. A mouse press adds a 1 by 1 DrawImage at the pointer through AddNewObject. While the
 * left button is held, moves move handle 5 of the object at GraphicsList[0] to the pointer and
 * repaint the area.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Label.Designer.Controls
{
	//////////////////////////////////////////////////////////
	// ToolImage
	//
	public class ToolImage : ToolObject
	{
		public ToolImage()
		{
			Cursor = new Cursor(GetType(), "Picture.cur");
		}

		public override void OnMouseDown(DrawArea drawArea, MouseEventArgs e)
		{
		   AddNewObject(drawArea, new DrawImage(e.X, e.Y, 1, 1));
		}

		public override void OnMouseMove(DrawArea drawArea, MouseEventArgs e)
		{
			drawArea.Cursor = Cursor;

			if (e.Button == MouseButtons.Left)
			{
				Point point = new Point(e.X, e.Y);
				
				drawArea.GraphicsList[0].MoveHandleTo(point, 5);
				drawArea.Refresh();
			}
		}
	}
}
