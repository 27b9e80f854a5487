namespace Label.Designer.Controls {
	using System.Drawing.Drawing2D;
	using System.Windows.Forms;
	
    /// <summary>
    ////// Class Document: Implements the ToolRectangle class.
    /// </summary>
	public class ToolEllipse : ToolRectangle
		{
			/// <summary>
			/// Initializes a new instance of the <see cref="ToolEllipse"/> class.
			/// </summary> 
			public ToolEllipse()
			{
			    // Only the cursor and the created object differ here. The other mouse handlers
			    // come from ToolRectangle.
			    Cursor = new Cursor (GetType(), "Ellipse.cur");
			}
			/// <summary>
			/// Method Document: OnMouseDown
			/// <paragraph value="Creates a new instance of DrawEllipse"/>
			/// </summary>     
			public override void OnMouseDown(DrawArea drawArea, MouseEventArgs e) {
			    this.AddNewObject (drawArea, new DrawEllipse(e.X, e.Y, 1, 1));
			}
	}
}
