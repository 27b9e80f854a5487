/*
 * Places text items. The cursor is picked by the number t. A press adds a DrawText whose text is
 * varType, and a left-button drag moves handle 5 of the object at GraphicsList[0] to the pointer.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Label.Designer.Controls
{
	//////////////////////////////////////////////////////////
	// ToolVar
	//
	public class ToolVar : ToolObject
	{
		private string varType;
		
		public ToolVar(string vt, int t)
		{
			varType = vt;

			// A t outside 1 to 9 sets no cursor here.
			if (t==1) Cursor = new Cursor(GetType(), "date.cur"); 
			if (t==2) Cursor = new Cursor(GetType(), "price.cur");
			if (t==3) Cursor = new Cursor(GetType(), "useby.cur");
			if (t==4) Cursor = new Cursor(GetType(), "batch.cur");
			if (t==5) Cursor = new Cursor(GetType(), "user.cur");
		    if (t==6) Cursor = new Cursor(GetType(), "sumprice.cur");
			if (t==7) Cursor = new Cursor(GetType(), "weight.cur");
			if (t==8) Cursor = new Cursor(GetType(), "hideprice.cur");
			if (t==9) Cursor = new Cursor(GetType(), "Picture.cur");
			}

		/// <summary>
		/// Changes the text given to DrawText items placed later. Items already placed keep their
		/// own text.
		/// </summary>
		public void setVarType(string vt)
		{
			varType = vt;
		}
  
		public override void OnMouseDown(DrawArea drawArea, MouseEventArgs e)
		{

		    // The 80 by 20 box is kept as given by this constructor until a handle move passes it
		    // through SetRectangle.
		    AddNewObject(drawArea, new DrawText(e.X, e.Y, 80, 20, varType));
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
