namespace Label.Designer.Controls
{
	/// <summary>
	/// The tools of DrawArea: each value is the index of its tool in DrawArea.Initialize's tools
	/// array.
	/// </summary>
	public enum DrawToolType
	{
		Pointer,
		Text,
		Rectangle,
		Ellipse,
		Line,
		Polygon,
		BarCode,
		Image,
		PackDate,
		Price,
		UseBy,
		Serial,
		ProdRef,
		SumPrice,
		Weight,
		NotVisiblePrice,
		Picture
	}

	/// <summary>
	/// The label units. Settings lists the names in this order, and csOptions.Labelunit holds one
	/// of them.
	/// </summary>
	public enum ScaleMode
	{
		Points,
		Pixels,
		Centimetres,
		Inches,
		Millimeter
	}

	public enum RulerAlignment
	{
		BottomOrRight,
		Middle,
		TopOrLeft
	}
}
