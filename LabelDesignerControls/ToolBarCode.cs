using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Label.Designer.Controls
{
    /// <summary>
    ////// Class Document: Implements the ToolObject class.
    /// </summary>
	public class ToolBarCode : ToolObject
	{
		/// <summary>
		////// Initializes a new instance of the <see cref="ToolBarCode"/> class.
		/// </summary>
		public ToolBarCode()
		{
			Cursor = new Cursor(GetType(), "BarCode.cur");
		}

		/// <summary>
		////// Method Document: OnMouseDown
		/// </summary>
		/// <paragraph value="Creates a new instance of DrawBarCode"/>
		public override void OnMouseDown(DrawArea drawArea, MouseEventArgs e)
		{
		    // The code starts it at 1 × 1 and grows it as handle 5 is dragged in OnMouseMove.
		    AddNewObject(drawArea, new DrawBarCode(e.X, e.Y, 1, 1));
		}

		/// <summary>
		////// Method Document: OnMouseMove
		/// </summary>
		/// <paragraph value="Is executed when the user moves the mouse pointer over the DrawArea. Sets the cursor and, while the left button is held, 
		///moves handle 5 of the newest object to the mouse position"/>
		public override void OnMouseMove(DrawArea drawArea, MouseEventArgs e)
		{
			// The cursor is reapplied on every move, whether or not a button is held.
			drawArea.Cursor = Cursor;

			if (e.Button == MouseButtons.Left)
			{
                  Point point = new Point(e.X, e.Y);
				  // Debug.WriteLine is compiled only into builds that define DEBUG.
				  System.Diagnostics.Debug.WriteLine(point.ToString());
				  drawArea.GraphicsList[0].MoveHandleTo(point, 5);
				  drawArea.Refresh();
			}
		}
	}
}
