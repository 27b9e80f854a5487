/*
 * Base for the designer's mouse tools. Each handler takes the DrawArea and the mouse event and
 * does nothing here, so a subclass overrides only the events it needs.
 */
using System.Windows.Forms;

namespace Label.Designer.Controls
{
	//////////////////////////////////////////////////////////
	// Tool
	//
	public abstract class Tool
	{
		public virtual void OnMouseDown(DrawArea drawArea, MouseEventArgs e)
		{
		}

		public virtual void OnMouseMove(DrawArea drawArea, MouseEventArgs e)
		{
		}

		public virtual void OnMouseUp(DrawArea drawArea, MouseEventArgs e)
		{
		}

		public virtual void OnDoubleClick(DrawArea drawArea, MouseEventArgs e)
		{
		}
	}
}
