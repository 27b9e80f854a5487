using System;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Label.Designer.Controls
{
	//////////////////////////////////////////////////////////
	// ToolObject
	//
	public abstract class ToolObject : Tool
	{
		private Cursor cursor;

		protected Cursor Cursor
		{
			get { return cursor; }
			set { cursor = value; }
		}

		public override void OnMouseUp(DrawArea drawArea, MouseEventArgs e)
		{
			// For DrawText, Normalize turns a negative width or height from an up or left drag
			// positive.
			drawArea.GraphicsList[0].Normalize();

			if (drawArea.GraphicsList.GetSelectedObject(0) is DrawRectangle)
				drawArea.GraphicsList.MoveSelectionToBack();

			drawArea.ActiveTool = DrawToolType.Pointer;           /// Revert to Pointer Tool
			drawArea.Capture = false;

			drawArea.Refresh();
		}

		protected void AddNewObject(DrawArea drawArea, DrawObject o)
		{
			
			drawArea.GraphicsList.UnselectAll();
			o.Selected = true;            ////// We have to call UnselectAll before we set the 
														///// Selected property to true. Otherwise the handles will be drawn.

			drawArea.GraphicsList.Add(o);
			// Capture keeps mouse messages arriving while the drag leaves the control. OnMouseUp
			// releases it.
			drawArea.Capture = true;

			drawArea.Refresh();
			drawArea.SetDirty();								/////  Refresh alone does not mark the drawing as changed, so SetDirty() is called.
		}
	}
}
