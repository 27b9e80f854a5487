using System.Drawing;
using System.Windows.Forms;

namespace Label.Designer.Controls
{
	//////////////////////////////////////////////////////////
	// ToolText
	//
	public class ToolText : ToolObject
	{
		public ToolText()
		{
			Cursor = Cursors.IBeam;
		}

		public override void OnMouseDown(DrawArea drawArea, MouseEventArgs e)
		{
			AddNewObject(drawArea, new DrawText(e.X, e.Y, 80, 20));
		}

		public override void OnMouseMove(DrawArea drawArea, MouseEventArgs e)
		{
			drawArea.Cursor = Cursor;

			if (e.Button == MouseButtons.Left)
			{
				drawArea.GraphicsList[0].MoveHandleTo(new Point(e.X, e.Y), 5);
				drawArea.Refresh();
			}
		}
	}
}
