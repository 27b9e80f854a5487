using System.Windows.Forms;

namespace Label.Designer.Controls
{
	//////////////////////////////////////////////////////////
	// ToolText
	//
	/// <summary>
	/// Only the cursor and the created object differ from ToolRectangle.
	/// </summary>
	public class ToolText : ToolRectangle
	{
		public ToolText()
		{
			Cursor = Cursors.IBeam;
		}

		public override void OnMouseDown(DrawArea drawArea, MouseEventArgs e)
		{
			AddNewObject(drawArea, new DrawText(e.X, e.Y, 80, 20));
		}
	}
}
