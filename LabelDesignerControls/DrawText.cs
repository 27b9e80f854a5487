/*
 * Represents one text item on a label design. It holds the item's box, text, font, alignment and a
 * turn in 90-degree steps, and it draws the item, resizes it through 8 handles, saves and loads
 * it, and writes it out as printer command lines. Draw rebuilds the rotation matrix m_Matrix about
 * the box's bottom-left corner. RotatedRectangle, and through it GetHandle, PointInObject and
 * IntersectsWith, transform through that matrix, so they give an empty box until Draw has run
 * once. MoveHandleTo maps a drag back onto the unrotated box and passes it to SetRectangle.
 * SetRectangle resets the height from the font size and holds a minimum width.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Label.Designer.Manager;

namespace Label.Designer.Controls
{
	//////////////////////////////////////////////////////////
	// DrawText
	//
	public class DrawText : DrawObject
	{
		/// <summary>
		/// The unrotated box in designer coordinates. Its bottom-left corner is the pivot for
		/// drawing and the base of the printer anchor.
		/// </summary>
		private Rectangle rectangle;
		private string text = "Text " + System.DateTime.Now.ToShortTimeString();
		/// <summary>
		/// Default font. ConvertFont maps this name to a printer font name.
		/// </summary>
		private Font textFont = new Font("Swis721 BT", 10.0f);
		private StringAlignment textAlign = StringAlignment.Near;
		/// <summary>
		/// Degrees. Only 90, 180 and 270 pick their own printer direction. Any value other than 0,
		/// 90, 180 or 270 prints as direction 1 and gives an empty RotatedRectangle.
		/// </summary>
		private int rotationAngle = 0;

		/// <summary>
		/// Rebuilt by each Draw call and read by RotatedRectangle. It is null until the first Draw.
		/// </summary>
		System.Drawing.Drawing2D.Matrix m_Matrix;

		/// <summary>
		/// Dots per centimetre used to scale designer units. PrinterCommands sets it from
		/// csOptions.Dpi.
		/// </summary>
		private int dotsPerCm = 80;



/// <summary>
/// Builds five lines, each ended by a carriage return: PRPOS with the anchor in dots, DIR, ALIGN,
/// FONT and PRTXT. The anchor is the point the alignment refers to, taken from the unrotated box.
/// </summary>
public override string PrinterCommands
		{
			get
			{

				string returnString = string.Empty;

				
				///Calculations for PRPOS and DIR commands


				
				int direction, align, x, y;
				// Direction 1 to 4 is chosen for 0, 90, 180 and 270 degrees, and align 4, 5 and 6
				// for Near, Center and Far. The anchor starts at the bottom-left pivot and moves
				// along the text by half or all of Width. Example: angle 0, Center and box
				// 10,20,80,15 give x 50 and y 35.
				switch (rotationAngle)
				{
					case 90: // Vertical
						direction = 2;
					
						switch (textAlign)
						{
							case System.Drawing.StringAlignment.Center:
								align = 5;
								x = rectangle.Left ;
								// Turned 90 degrees, the text runs down from the pivot, so the
								// anchor moves along y instead of x.
								y = rectangle.Top  + rectangle.Height +  rectangle.Width / 2;
							    break;
					
							case System.Drawing.StringAlignment.Far:
								align = 6;
							    x = rectangle.Left ;
								y = rectangle.Top  + rectangle.Height + rectangle.Width;
							    break;
					
							default:
								align = 4;
							    x = rectangle.Left ;
								y = rectangle.Top  + rectangle.Height;
							    break;	
						
						}

				     break;

					case 180: // Upside Down Text
						direction = 3;
					
						switch (textAlign)
						{
							case System.Drawing.StringAlignment.Center:
							align = 5;
							// Upside down, the text runs left from the pivot, so x moves left.
							x = rectangle.Left - rectangle.Width / 2;
							y = rectangle.Top  + rectangle.Height ;
							break;
					
							case System.Drawing.StringAlignment.Far:
							align = 6;
							x = rectangle.Left -rectangle.Width;
							y = rectangle.Top + rectangle.Height  ;
							break;
					
							default:
							align = 4;
							x = rectangle.Left;
							y = rectangle.Top  + rectangle.Height ;							
							break;	
						
						}
					
				     break;


					case 270:
				     direction = 4;
					
						switch (textAlign)
						{
							case System.Drawing.StringAlignment.Center:
								align = 5;
								x = rectangle.Left ;
								// At 270 the text runs up from the pivot, so y decreases.
								y = rectangle.Top  + rectangle.Height - rectangle.Width / 2;
							break;
					
							case System.Drawing.StringAlignment.Far:
								align = 6;
						        x = rectangle.Left ;
								y = rectangle.Top  + rectangle.Height-rectangle.Width;
							break;
					
							default:
								align = 4;
								x = rectangle.Left ;
								y = rectangle.Top  + rectangle.Height;
							break;	
						
						}
				     break;


					// Any angle other than 90, 180 and 270 lands here and prints unrotated.
					default:
				     direction = 1;
					
					switch (textAlign)
					{
						case System.Drawing.StringAlignment.Center:
						align = 5;
						x = rectangle.Left + rectangle.Width / 2;
						y = rectangle.Top  + rectangle.Height ;
						break;
					
						case System.Drawing.StringAlignment.Far:
						align = 6;
						x = rectangle.Left + rectangle.Width;
						y = rectangle.Top + rectangle.Height ;
						break;
					
						default:
						align = 4;
						x = rectangle.Left;
						y = rectangle.Top + rectangle.Height;
						break;	
						
					}
				     break;

				} // End of Switch for DIR, ALIGN and position
		   		

			   /// Adjust coords for difference in printer and designer

				if (csOptions.Dpi == 200) dotsPerCm = 78;
				// Only 200, 203 and 300 change dotsPerCm. Any other csOptions.Dpi keeps the value left
				// by an earlier call, which starts at 80.
				if (csOptions.Dpi == 203) dotsPerCm = 80;
				if (csOptions.Dpi == 300) dotsPerCm = 118;
				
				// Divisor that scales designer units before they are multiplied by dotsPerCm.
				double soff = csOptions.Soff;

                int yoffset = 0;

				// Labelheight is turned into dots so the emitted y can be taken from the label
				// height. For other units yoffset stays 0.
				if (csOptions.Labelunit == "Centimetres") yoffset = Convert.ToInt32(csOptions.Labelheight * dotsPerCm);
				
				// At angle 0, subtracting Height brings y back to the box top, and the font size
				// in points is added. Continuing the example, 35 - 15 + 10 for a 10-point font
				// gives the 30 used below.
				double yDbl = Convert.ToDouble(y - rectangle.Height + TextFont.SizeInPoints);
				
				// Designer units are divided by soff and multiplied by dotsPerCm. With yDbl 30, soff 2
				// and dotsPerCm 80 the result is 1200. A soff of zero makes the double infinite, and
				// Convert.ToInt32 throws OverflowException.
				yDbl = yDbl / soff * dotsPerCm;
				int yPos = Convert.ToInt32(yDbl);
				
				double xDbl = Convert.ToDouble(x);
				xDbl = xDbl / soff * dotsPerCm;

				int xPos = Convert.ToInt32(xDbl);

				// Per-direction nudges by the font size, truncated to int. With size 10, direction
				// 1 adds 10 to yPos, and direction 3 subtracts 10 from xPos and adds 30 to yPos.
				if (direction == 1 || direction == 2 || direction == 4) yPos = yPos + (int)textFont.Size;
				if (direction == 2) xPos = xPos+(int)textFont.Size;
                if (direction == 4 || direction == 3) xPos = xPos - (int)textFont.Size;
				if (direction == 3) yPos = yPos+ (int)textFont.Size*3;
                
				// y is printed as yoffset minus yPos: yoffset 400 and yPos 250 give a y of 150.
				returnString = returnString + "PRPOS " + xPos + "," + (yoffset - yPos);
				returnString = returnString + "\r";

			   
				returnString = returnString + "DIR " + direction;
			    returnString = returnString + "\r";

				returnString = returnString + "ALIGN " + align;
				returnString = returnString + "\r";
			
				// The name goes through ConvertFont and may gain the style.
				string strFont = TextFont.Name;
				// The size takes a decimal point, as a comma would start another argument.
				returnString = returnString + "FONT " + "\"" + ConvertFont(strFont,TextFont.Style.ToString()) + "\"," + TextFont.Size.ToString(CultureInfo.InvariantCulture) ;
				returnString = returnString + "\r";
				// A quote in the text would end the string, so it is printed as CHR$(34).
				returnString = returnString + "PRTXT " + "\"" + Text.Replace("\"", "\"+CHR$(34)+\"") + "\"";
				returnString = returnString + "\r";
				return returnString;
			}
		}

		/// <summary>
		/// Setting the box stores it as given. Unlike SetRectangle, the setter does not resize the
		/// height or width.
		/// </summary>
		public override Rectangle Rectangle
		{
			get { return rectangle; }

			set
			{
				rectangle = value;
			}
		}

		/// <summary>
		/// Any value is stored. RotateLeft and RotateRight keep it to the four turns.
		/// </summary>
		public override int Angle
		{
			get { return rotationAngle; }
			set { rotationAngle = value; }
		}

		/// <summary>
		/// Field initializers run first, so rotationAngle is 0. SetRectangle then gives a box 16
		/// wide with height 15, from the 10-point default font.
		/// </summary>
		public DrawText()
		{
			SetRectangle(0, 0, 1, 1);
			Initialize();
		}

		/// <summary>
		/// Stores the box as given, without SetRectangle's height and width rules, and sets the
		/// default timed text.
		/// </summary>
		public DrawText(int x, int y, int width, int height)
		{
			rectangle.X = x;
			rectangle.Y = y;
			rectangle.Width = width;
			rectangle.Height = height;

			Initialize();

			text = "Text " + System.DateTime.Now.ToShortTimeString();
		}

		/// <summary>
		/// Same as the constructor above, but with the caller's text. ToolVar places items through
		/// this one.
		/// </summary>
		public DrawText(int x, int y, int width, int height, string txt)
		{
			rectangle.X = x;
			rectangle.Y = y;
			rectangle.Width = width;
			rectangle.Height = height;

			Initialize();

			text = txt;
		}

		/// <summary>
		/// Draws the text and a dotted light gray outline inside the rotated transform. It also
		/// rebuilds m_Matrix, which the hit-testing methods depend on.
		/// </summary>
		public override void Draw(Graphics g)
		{
			StringFormat strfmt = new StringFormat();
			strfmt.Alignment = TextAlign;

			
			
			// The previous matrix is disposed before a new one replaces it on each call.
			if (m_Matrix != null) m_Matrix.Dispose();
			m_Matrix =new System.Drawing.Drawing2D.Matrix(); 
			// The pivot is the box's bottom-left corner, so a turned item keeps that corner fixed.
			m_Matrix.RotateAt(rotationAngle,new Point(rectangle.X,rectangle.Y+rectangle.Height),MatrixOrder.Append);
            	
			// The rotation is added to the transform already set on g, which is given back after
			// drawing.
			GraphicsState state = g.Save();
			g.MultiplyTransform(m_Matrix);

		
			// Text is laid out in the normalized box, while the outline below uses the raw one.
			using (SolidBrush brush = new SolidBrush(Color)) g.DrawString(Text, TextFont, brush, GetNormalizedRectangle(Rectangle), strfmt);


			Pen pen = new Pen(Color.LightGray,1);
			pen.DashStyle = DashStyle.Dot;

			g.DrawRectangle(pen, rectangle);
			g.Restore(state);
			pen.Dispose();
			strfmt.Dispose();
		}

		/// <summary>
		/// Used by the default constructor and by MoveHandleTo. At the four turns the height
		/// argument is replaced from the font size, and the width is raised to at least 16.
		/// Example: font size 12 gives height 18, or 24 for the Prestige font name.
		/// </summary>
		protected void SetRectangle (int x, int y, int width, int height)
		   {
			
			rectangle.X = x;
			rectangle.Y = y;
			rectangle.Width = width;
			rectangle.Height = height;

			// Logs every call to the console.
			System.Console.WriteLine("SetRectangle: x= " + x.ToString() + " y=" + y.ToString() + " width=" + width.ToString() + " height=" + height.ToString());

           /// Set height depending on the font // for some strange reason, Prestige fonts are different

			if ((rotationAngle == 0) || (rotationAngle == 180))
			{
			if (textFont.Name != "Prestige")
			   rectangle.Height = Convert.ToInt32(textFont.Size*1.5);	
			else
			   rectangle.Height = Convert.ToInt32(textFont.Size*2.0F);	
			}
			else if  ((rotationAngle == 90)|| (rotationAngle==270))
			{
			if (textFont.Name != "Prestige")
				rectangle.Height = Convert.ToInt32(textFont.Size*1.5);	
			else
				rectangle.Height = Convert.ToInt32(textFont.Size*2.0F);	
			}

			// Set the width to the minimum
			if (rectangle.Width < 16) rectangle.Width = 16; 
		}

		/// <summary>
		/// Eight handles, numbered 1 to 8 as in GetHandle.
		/// </summary>
		public override int HandleCount
		{
			get { return 8; }
		}

		public override string Text
		{
			get { return text; }
			set { text = value; }
		}

		/// <summary>
		/// Maps the designer font name to the printer's name, and a mapped name ignores the style.
		/// Any other name gets the style appended unless it is Regular: a name N with Bold and
		/// Italic becomes "N Bold, Italic".
		/// </summary>
		public string ConvertFont(string winfont, string style)
		{

			if (winfont == "Century Schoolbook") return "Century Schoolbook BT";
			if (winfont == "Dutch801 Rm BT") return "Dutch 801 Roman BT";
			if (winfont == "Dutch801 XBd BT") return "Dutch 801 Bold BT";
			if (winfont == "Letter Gothic") return "Letter Gothic 12 Pitch BT";
			if (winfont == "Monospac821 BT") return "Monospace 821 BT";
			if (winfont == "Prestige") return "Prestige 12 Pitch Bold BT";
			if (winfont == "Futura") return "Futura Light BT";
			if (winfont == "Swis721 BT") return "Swiss 721 BT";
			if (winfont == "Swis721 Blk BT") return "Swiss 721 Bold BT";
			if (winfont == "Swis721 BlkCn BT") return "Swiss 721 Bold Condensed BT";
			if (winfont == "OCR A Extended") return "OCR-A BT";
			if (winfont == "Microsoft Sans Serif") return "Swiss 721 BT";
			if (winfont == "Microsoft Sans Serif Bold") return "Swiss 721 Bold BT";


			if (style != "Regular") winfont = winfont + " " + style; 
			return winfont;
		}

		public override Font TextFont
		{
			get { return textFont; }
			set { textFont = value; }
		}

		public override StringAlignment TextAlign
		{
			get { return textAlign; }
			set { textAlign = value; }
		}

		/// <summary>
		/// Handles run clockwise from the top-left corner of the rotated box. 1 is top-left, 2
		/// top-middle, 3 top-right, 4 right-middle, 5 bottom-right, 6 bottom-middle, 7 bottom-left
		/// and 8 left-middle. Any other number returns the top-left corner.
		/// </summary>
		public override Point GetHandle(int handleNumber)
		{
			
			int x, y, xCenter, yCenter;

			Rectangle rect = RotatedRectangle();

			xCenter = rect.X + rect.Width  / 2;
			yCenter = rect.Y + rect.Height / 2;
			x = rect.X;
			y = rect.Y;
			
			switch (handleNumber)
			{
				case 1:
				x = rect.X;
				y = rect.Y;
				break;
				case 2:
				x = xCenter;
				y = rect.Y;
				break;
				case 3:
				x = rect.Right;
				y = rect.Y;
				break;
				case 4:
				x = rect.Right;
				y = yCenter;
				break;
				case 5:
				x = rect.Right;
				y = rect.Bottom;
				break;
				case 6:
				x = xCenter;
				y = rect.Bottom;
				break;
				case 7:
				x = rect.X;
				y = rect.Bottom;
				break;
				case 8:
				x = rect.X;
				y = yCenter;
				break;
			}
			return new Point (x, y);
		}

		/// <summary>
		/// Returns a handle number when the item is selected and the point is on a handle, 0 inside
		/// the rotated box, and -1 otherwise. Handles are tested first, so a handle overlapping the
		/// box wins.
		/// </summary>
		public override int HitTest(Point point)
		{
			
			if (Selected)
			{
				for (int n = 1; n <= HandleCount; n++)
					if (GetHandleRectangle(n).Contains(point)) return n;
					
			}

				if (PointInObject(point)) return 0;

				return -1;


		} 

		/// <summary>
		/// Uses the rotated box, so before the first Draw no point is inside.
		/// </summary>
		protected override bool PointInObject(Point point) 
		{
			return RotatedRectangle().Contains(point);
		}


		/// <summary>
		/// At each turn only the three handles on the edge where the text ends get a resize cursor.
		/// These are handles 3 to 5 at 0, 5 to 7 at 90, 1, 7 and 8 at 180, and 1 to 3 at 270.
		/// </summary>
		public override Cursor GetHandleCursor(int handleNumber)
		{

		  if (rotationAngle == 0)
		  {
			switch (handleNumber)
			{
				case 1: return Cursors.Default;
				case 2: return Cursors.Default;
				case 3: return Cursors.SizeWE;
				case 4: return Cursors.SizeWE;
				case 5: return Cursors.SizeWE;
				case 6: return Cursors.Default;
				case 7: return Cursors.Default;
				case 8: return Cursors.Default;
				default: return Cursors.Default;
			}
		   }	

			if (rotationAngle == 90)
			{
			switch (handleNumber)
			{
				case 1: return Cursors.Default;
				case 2: return Cursors.Default;
				case 3: return Cursors.Default;
				case 4: return Cursors.Default;
				case 5:  return Cursors.SizeNS;
				case 6:  return Cursors.SizeNS;
				case 7:  return Cursors.SizeNS;
				case 8: return Cursors.Default;
				default: return Cursors.Default;
				}
			}

			if (rotationAngle == 180)
			{
			switch (handleNumber)
			{
				case 1: return Cursors.SizeWE;
				case 2: return Cursors.Default;
				case 3: return Cursors.Default;
				case 4: return Cursors.Default;
				case 5: return Cursors.Default;
				case 6: return Cursors.Default;
				case 7:  return Cursors.SizeWE;
				case 8:  return Cursors.SizeWE;
				default: return Cursors.Default;
				}
			}

			if (rotationAngle == 270)
			{
			switch (handleNumber)
			{
				case 1: return Cursors.SizeNS;
				case 2: return Cursors.SizeNS;
				case 3: return Cursors.SizeNS;
				case 4: return Cursors.Default;
				case 5: return Cursors.Default;
				case 6: return Cursors.Default;
				case 7: return Cursors.Default;
				case 8: return Cursors.Default;
				default: return Cursors.Default;
			}
		}
		// Any other angle shows the default cursor for every handle.
		return Cursors.Default;

		}


	 
	  /// <summary>
	  /// Works on the unrotated box. The moved edges are collected in left, top, right and bottom,
	  /// then passed to SetRectangle, which replaces the height at the four turns. So at 0, a drag
	  /// that moves only the bottom leaves the height unchanged.
	  /// </summary>
	  public override void MoveHandleTo(Point point, int handleNumber)
		{

		
		  	int left = Rectangle.Left;
			int top = Rectangle.Top;
			int right = Rectangle.Right;
			int bottom = Rectangle.Bottom;

			// Console trace of each call.
			System.Console.WriteLine("DrawText: MoveHandleTo: rotationAngle = " + rotationAngle.ToString());
		    System.Console.WriteLine("DrawText: MoveHandleTo: handleNumber = " + handleNumber.ToString());
		
		/// Sort out where handles appear on and cursor when rotated and handles move
		/// handle 5 is the main selection handle
		
		   if (rotationAngle == 0)
		   {
				switch (handleNumber)
				{
					case 1:
					left = point.X;
					top = point.Y;
					break;

					case 2:
					top = point.Y;
					break;

					case 3:
					right = point.X;
					top = point.Y;
					break;

					case 4:
					right = point.X;
					break;

					case 5:
					right = point.X;
					bottom = point.Y;
					break;

					case 6:
					bottom = point.Y;
					break;

					case 7:
					left = point.X;
					bottom = point.Y;
					break;

	
					case 8:
					left = point.X;
					break;

					}
				}
			else if (rotationAngle == 90)
		  {
			       switch (handleNumber)  
				{
					case 1:
					break;

					case 2:
					break;

					case 3:
					break;

					case 4:
					break;

					case 5:
					// At rotated angles only the width changes. The drag along the text axis is
					// mapped back to the right edge. At 90° the text starts at the pivot, one
					// height below the top: left 10, top 50, height 15 and point.Y 145 give right
					// 90, width 80.
					right = point.Y - top - rectangle.Height + left;
					break;

					case 6:
					right = point.Y - top - rectangle.Height + left;
					break;

					case 7:
					right = point.Y - top - rectangle.Height + left;
					break;

					case 8:
					break;

					}
				}
			else if (rotationAngle == 180)
		  {
				switch (handleNumber)
				{
					case 1:
					// At 180 the text runs left from left, so the drag's distance left of it
					// becomes the width. Left 100 and point.X 20 give right 180, width 80.
					right = left - point.X + left;
					break;

					case 2:
					break;

					case 3:
					break;

					case 4:
					break;

					case 5:
					break;

					case 6:
					break;

					case 7:
					right = left - point.X + left;
					break;

					case 8:
					right = left - point.X + left;
					break;

					}
				}
			
			else if (rotationAngle == 270)
		  {
				switch (handleNumber)
				{
					case 1:
				// At 270° the text runs up from the pivot, one height below the top: top 200,
				// height 15, left 10 and point.Y 135 give right 90, width 80.
				right = top + rectangle.Height + left - point.Y ;
					break;

					case 2:
					right = top + rectangle.Height + left - point.Y ;
					break;

					case 3:
					right = top + rectangle.Height + left - point.Y ;
					break;

					case 4:
					break;

					case 5:
					break;

					case 6:
					break;

					case 7:
					break;

					case 8:
					break;
				}
			}

			// A handle with no case for the angle leaves all four edges as they were, so the box
			// is only passed through SetRectangle's rules again.
			SetRectangle(left, top, right - left, bottom - top);
			
		}

		

		public override bool IntersectsWith(Rectangle rectangle)
		{
			// The rotated box is tested, as on screen. Here rectangle is the parameter, which
			// hides the field.
			return RotatedRectangle().IntersectsWith(rectangle);
		}

		/// <summary>
		/// Shifts only the position; size and angle are kept.
		/// </summary>
		public override void Move(int deltaX, int deltaY)
		{
			rectangle.X += deltaX;
			rectangle.Y += deltaY;
		
		}

		public override void Dump()
		{
			base.Dump();

			Trace.WriteLine("rectangle.X = " + rectangle.X.ToString(CultureInfo.InvariantCulture));
			Trace.WriteLine("rectangle.Y = " + rectangle.Y.ToString(CultureInfo.InvariantCulture));
			Trace.WriteLine("rectangle.Width = " + rectangle.Width.ToString(CultureInfo.InvariantCulture));
			Trace.WriteLine("rectangle.Height = " + rectangle.Height.ToString(CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// Turns a negative width or height into a positive one from the opposite corner.
		/// </summary>
		public override void Normalize()
		{
			rectangle = GetNormalizedRectangle(rectangle);
		}

		/// <summary>
		/// Adds 90, wrapping 360 to 0, then draws, which also rebuilds m_Matrix for the new angle.
		/// </summary>
		public override void	RotateLeft(Graphics g)
		{
			rotationAngle += 90;
			if( rotationAngle == 360 ) rotationAngle = 0;
			Draw(g);
	
		}

		/// <summary>
		/// Subtracts 90 and wraps below zero, so 0 becomes 270.
		/// </summary>
		public override void	RotateRight(Graphics g)
		{
			rotationAngle -= 90;
			if( rotationAngle < 0 ) rotationAngle = 360 + rotationAngle;
			Draw(g);
		
		}

		/// <summary>
		/// Key prefixes shared by SaveToStream and LoadFromStream. The strings must match in both,
		/// and changing one stops streams saved with the old key from loading that entry.
		/// </summary>
		private const string entryRectangle = "Rect";
		private const string entryText = "Text";
		private const string entryTextFont = "TextFont";
		private const string entryTextAlign = "TextAling";
		private const string entryRotationAngle = "RotationAngle";

		/// <summary>
		/// Each key is a prefix plus orderNumber, such as Rect3, so many objects can share one
		/// SerializationInfo. The base class values are added after these.
		/// </summary>
		public override void SaveToStream(SerializationInfo info, int orderNumber)
		{
			info.AddValue(String.Format(CultureInfo.InvariantCulture, "{0}{1}", entryRectangle, orderNumber), rectangle);
			info.AddValue(String.Format(CultureInfo.InvariantCulture, "{0}{1}", entryText, orderNumber), text);
			info.AddValue(String.Format(CultureInfo.InvariantCulture, "{0}{1}", entryTextFont, orderNumber), textFont);
			info.AddValue(String.Format(CultureInfo.InvariantCulture, "{0}{1}", entryTextAlign, orderNumber), textAlign);
			info.AddValue(String.Format(CultureInfo.InvariantCulture, "{0}{1}", entryRotationAngle, orderNumber), rotationAngle);
			
			base.SaveToStream(info, orderNumber);
		}

		/// <summary>
		/// Reads the same keys. m_Matrix is neither stored nor rebuilt here.
		/// </summary>
		public override void LoadFromStream(SerializationInfo info, int orderNumber)
		{
			rectangle = (Rectangle)info.GetValue(String.Format(CultureInfo.InvariantCulture, "{0}{1}", entryRectangle, orderNumber), typeof(Rectangle));
			text = (string)info.GetValue(String.Format(CultureInfo.InvariantCulture, "{0}{1}", entryText, orderNumber), typeof(string));
			textFont = (Font)info.GetValue(String.Format(CultureInfo.InvariantCulture, "{0}{1}", entryTextFont, orderNumber), typeof(Font));
			textAlign = (StringAlignment)info.GetValue(String.Format(CultureInfo.InvariantCulture, "{0}{1}", entryTextAlign, orderNumber), typeof(StringAlignment));
			rotationAngle = (int)info.GetValue(String.Format(CultureInfo.InvariantCulture, "{0}{1}", entryRotationAngle, orderNumber), typeof(int));

			base.LoadFromStream(info, orderNumber);
		}

		/// <summary>
		/// Swaps coordinates so the result has a non-negative size: (50,40,10,20) gives X 10, Y 20,
		/// width 40, height 20.
		/// </summary>
		public static Rectangle GetNormalizedRectangle(int x1, int y1, int x2, int y2)
		{
			if (x2 < x1)
			{
				int tmp = x2;
				x2 = x1;
				x1 = tmp;
			}

			if (y2 < y1)
			{
				int tmp = y2;
				y2 = y1;
				y1 = tmp;
			}

			return new Rectangle(x1, y1, x2 - x1, y2 - y1);
		}

		public static Rectangle GetNormalizedRectangle(Point p1, Point p2)
		{
			return GetNormalizedRectangle(p1.X, p1.Y, p2.X, p2.Y);
		}

		/// <summary>
		/// A box with negative width or height comes back with its corner moved and its size
		/// positive.
		/// </summary>
		public static Rectangle GetNormalizedRectangle(Rectangle r)
		{
			return GetNormalizedRectangle(r.X, r.Y, r.X + r.Width, r.Y + r.Height);
		}


		/// <summary>
		/// Transforms the four corners by m_Matrix and takes the one that lands top-left after the
		/// turn, with width and height swapped at 90 and 270. At 90 that is the pivot itself,
		/// points[3], as the box then spans down by Width and right by Height. Any exception, such
		/// as m_Matrix still being null, and any other angle give an empty box at 0,0.
		/// </summary>
		public override Rectangle RotatedRectangle()
		{

	
			Rectangle myRect = new Rectangle(0,0,0,0);
			try
			{

				Point [] points = new Point[]{
											 new Point(rectangle.X, rectangle.Y ),
											 new Point(rectangle.X+rectangle.Width , rectangle.Y ),
											 new Point(rectangle.X+rectangle.Width , rectangle.Y +rectangle.Height ),
											 new Point(rectangle.X , rectangle.Y+rectangle.Height )
											 };

			
				m_Matrix.TransformPoints(points);

				switch (rotationAngle)
				{
					case 0:
						myRect = new Rectangle(points[0], new Size(rectangle.Width,rectangle.Height));
						break;
					case 90:
						myRect = new Rectangle(points[3], new Size(rectangle.Height, rectangle.Width));
						break;
					case 180:
						myRect = new Rectangle(points[2], new Size(rectangle.Width,rectangle.Height));
						break;
					case 270:
						myRect = new Rectangle(points[1], new Size(rectangle.Height, rectangle.Width));
						break;
				}
			}
			catch 
			{}
			return myRect;
		

		}


		/// <summary>
		/// Starts from the default constructor, then copies the settable properties. The Rectangle
		/// setter keeps the box unchanged, and the clone refers to the same Font object. m_Matrix
		/// is not copied, so the clone's rotated box is empty until it is drawn.
		/// </summary>
		public override object Clone()
			{
				DrawObject clone = new DrawText();
				clone.ScaleFactor = this.ScaleFactor;
				clone.Selected = this.Selected;
				clone.Color = this.Color;
				clone.PenWidth = this.PenWidth;
				clone.Rectangle = this.Rectangle;
				clone.Angle = this.Angle;
				clone.FileName = this.FileName;
				clone.Text = this.Text;
				clone.TextFont = this.TextFont;
				clone.TextAlign = this.TextAlign;
				clone.BarType = this.BarType;

				return clone;
			}

	}
}
