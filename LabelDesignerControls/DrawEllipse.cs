/*
 * Draws an ellipse outline inside the object's rectangle, turned about its top-left corner by an
 * angle held in this class's own field; it sends the printer nothing, and Clone copies the shared
 * settings into a fresh instance.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Label.Designer.Controls
{
    	public class DrawEllipse : DrawRectangle
	{
		private int rotationAngle = 0;
		public DrawEllipse () 
		{
			SetRectangle(0, 0, 1, 1);
			Initialize();
		}
		
		public DrawEllipse (int x, int y, int width, int height) 
		{
			Rectangle = new Rectangle(x, y, width, height);
			Initialize();
		}
		
		public override void Draw (System.Drawing.Graphics g)
		{
			Pen pen = new Pen(Color, PenWidth);
			Matrix m_Matrix = new Matrix();
			// The pivot is the rectangle's top-left corner, so a turn swings the ellipse around
			// that point rather than around its centre.
			m_Matrix.RotateAt(rotationAngle,new Point(Rectangle.X,Rectangle.Y),MatrixOrder.Append);
			// The rotation is added to the transform already on g, which is given back after drawing.
			GraphicsState state = g.Save();
			g.MultiplyTransform(m_Matrix);
			g.DrawEllipse(pen, GetNormalizedRectangle(Rectangle));
			g.Restore(state);
			m_Matrix.Dispose();
			pen.Dispose();
		}
		
		public override int Angle
		{
			get { return rotationAngle; }
			set { rotationAngle = value; }
		}
		
		/// <summary>
		/// The printer has no ellipse, so it prints none.
		/// </summary>
		public override string PrinterCommands
		{
			get { return string.Empty; }
		}

		public override void RotateLeft (Graphics g)
		{
			// The angle is not wrapped, so repeated turns can carry it past 360 or below 0; the
			// rotation matrix takes any degree value.
			rotationAngle += 90;
			Draw(g);
		}
		
		public override void RotateRight (Graphics g)
		{
			rotationAngle -= 90;
			Draw(g);
		}
		
		public override object Clone()
		{
			DrawObject drawObject = new DrawEllipse();
			
			drawObject.ScaleFactor = this.ScaleFactor;
			drawObject.Selected= this.Selected;
			drawObject.Color = this.Color;
			drawObject.PenWidth = this.PenWidth;
			drawObject.Rectangle = this.Rectangle;
			// Angle goes through the override, so the new ellipse gets this one's rotation.
			drawObject.Angle = this.Angle;
			drawObject.FileName = this.FileName;
			drawObject.Text = this.Text;
			drawObject.TextFont = this.TextFont;
			drawObject.TextAlign = this.TextAlign;
			drawObject.BarType = this.BarType;
			return drawObject;
		}
	}
}
