using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Globalization;
using Label.Designer.Manager;
using Label.Designer.Utils;

namespace Label.Designer.Controls
{
    	public class DrawBarCode : DrawObject
	{
		
		private Rectangle rectangle;
		const string entryRectangle = @"Rect";
		const string entryBarText = @"BarText";
		const string entryBarType = @"BarType";
		const string entryBarFont = @"BarFont";
		const string entryRotationAngle = @"RotationAngle";
		const string entryTextAlign = @"TextAling";
		
		private BarCode barCode = new BarCode();
        private Bitmap _Bitmap = null;
		
		private Matrix m_Matrix;
		private int rotationAngle = 0;
		private string barText = "123456789012";
		private BarcodeType barType = BarcodeType.CodeEAN13;
		private Font barFont = new Font("Swis721 BT", 8.25f);
		private StringAlignment textAlign = StringAlignment.Near;
		
		public DrawBarCode ()
		{
			SetRectangle(0, 0, 100, 50);
			Initialize();
		}
		
		public DrawBarCode (int x, int y, int width, int height)
		{
			rectangle.X = x;
			rectangle.Y = y;
			rectangle.Width = 100;
			rectangle.Height = 50;
			Initialize();
		}
		public override void Draw (System.Drawing.Graphics g)
		{
			if (m_Matrix != null) m_Matrix.Dispose();
			m_Matrix = new Matrix();
			m_Matrix.RotateAt(rotationAngle,new Point(rectangle.X,rectangle.Y + rectangle.Height),MatrixOrder.Append);
			// The rotation is added to the transform already on g, which is given back after drawing.
			GraphicsState state = g.Save();
			g.MultiplyTransform(m_Matrix);
            barCode.Height = rectangle.Height;
            barCode.Width = rectangle.Width;

            int height = GetNormalizedRectangle(Rectangle).Height;
            int width = GetNormalizedRectangle(Rectangle).Width;

            if ((width != 0) & (height != 0))
            {
                if (_Bitmap != null) _Bitmap.Dispose();
                _Bitmap = new Bitmap(width, height);
            }

            Graphics bitmapGraphics = Graphics.FromImage(_Bitmap);

            barCode.BarText = Text;
            barCode.BarType = BarType;
            barCode.ShowTextFont = TextFont;
            barCode.ShowText = BarcodeOption.Code;

            switch (TextAlign)
            {
                case StringAlignment.Near:
                    barCode.ShowTextPosition = ShowTextPosition.BottomLeft;
                    break;
                case StringAlignment.Center:
                    barCode.ShowTextPosition = ShowTextPosition.BottomCenter;
                    break;
                case StringAlignment.Far:
                    barCode.ShowTextPosition = ShowTextPosition.BottomRight;
                    break;
            }
            barCode.DrawBarcode(bitmapGraphics);
            bitmapGraphics.Dispose();
            
            g.DrawImage(_Bitmap, GetNormalizedRectangle(Rectangle));
            g.Restore(state);
			
			
		}

		
		protected void SetRectangle (int x, int y, int width, int height)
		{
			rectangle.X = x;
			rectangle.Y = y;
			rectangle.Width = width;
			rectangle.Height = height;

            barCode.Height = rectangle.Height;
            barCode.Width = rectangle.Width;
            if ((barCode.BarType == BarcodeType.CodeEAN13) || (barCode.BarType == BarcodeType.CodeEAN13VektPris))
            {
                rectangle.Width = 100;
            }

            if (rectangle.Height < 16) rectangle.Height = 16;
		
			
		}
		
		
		public override int HandleCount 
		{
			get
			{
				return 8;
			}
		}
		
		public override Point GetHandle (int handleNumber)
		{
            int x, y, xCenter, yCenter;
            Rectangle rectangle = this.RotatedRectangle();
            xCenter = rectangle.X + rectangle.Width / 2;
			yCenter = rectangle.Y + rectangle.Height / 2;
			x = rectangle.X;
			y = rectangle.Y;
			switch (handleNumber)
			{
			case 1:
                x = rectangle.X;
                y = rectangle.Y;
				break;
			case 2:
                x = xCenter;
                y = rectangle.Y;
				break;
            case 3:
                x = rectangle.Right;
                y = rectangle.Y;
				break;
			case 4:
                x = rectangle.Right;
                y = yCenter;
				break;
			case 5:
                x = rectangle.Right;
                y = rectangle.Bottom;
				break;
			case 6:
                x = xCenter;
                y = rectangle.Bottom;
				break;
			case 7:
                x = rectangle.X;
                y = rectangle.Bottom;
				break;
			case 8:
                x = rectangle.X;
                y = yCenter;
				break;
			}
			
			return new Point(x, y);
		}

		
		public override int HitTest (Point point)
		{
			if (this.Selected)
			{
				for (int i = 1; i <= HandleCount; i++)
				{
					if (GetHandleRectangle(i).Contains(point))
						return i;
				}
			}

			if (PointInObject(point))	return 0;

			return -1;

		}

		
		protected override bool PointInObject (Point point)
		{
			return RotatedRectangle().Contains(point);
		}
		public override Cursor GetHandleCursor (int handleNumber)
		{
			if (rotationAngle!=0)
				return Cursors.NoMove2D;
			else
			{
				switch (handleNumber)
				{
					case 1: // top left
						return Cursors.SizeNWSE;
					case 2: // top
						return Cursors.SizeNS;
					case 3: // top right
						return Cursors.SizeNESW;
					case 4: // right
						return Cursors.SizeWE;
					case 5: // bottom right
						return Cursors.SizeNWSE;
					case 6: // bottom
						return Cursors.SizeNS;
					case 7: // bottom left;
						return Cursors.SizeNESW;
					case 8: // left
						return Cursors.SizeWE;
					default:
						return Cursors.Default;
				}
				
			}
		}

		
		public override void MoveHandleTo (Point point, int handleNumber)
		{
			if (rotationAngle!=0)
				return;
			int left = Rectangle.Left;
			int top = Rectangle.Top;
			int right = Rectangle.Right;
			int bottom = Rectangle.Bottom;
			
			switch(handleNumber)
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
			
			SetRectangle(left, top, right - left, bottom - top);
		}

		
		public override bool IntersectsWith (Rectangle rectangle)
		{
			return RotatedRectangle().IntersectsWith(rectangle);
		}

		
		public override void Move (int deltaX, int deltaY)
		{
			rectangle.X += deltaX;
			rectangle.Y += deltaY;
		}
		
		
		#if (TRACE)
		
		public override void Dump ()
		{
			base.Dump();
			System.Diagnostics.Trace.WriteLine("rectangle.X = " + rectangle.X.ToString(CultureInfo.InvariantCulture));
			System.Diagnostics.Trace.WriteLine("rectangle.Y = " + rectangle.Y.ToString(CultureInfo.InvariantCulture));
			System.Diagnostics.Trace.WriteLine("rectangle.Width = " + rectangle.Width.ToString(CultureInfo.InvariantCulture));
			System.Diagnostics.Trace.WriteLine("rectangle.Height = " + rectangle.Height.ToString(CultureInfo.InvariantCulture));
		}
		
		#endif
		
		public override void Normalize ()
		{
			rectangle = GetNormalizedRectangle(rectangle);
		}
		
		public override Rectangle Rectangle 
		{
			get
			{
				return rectangle;
			}
            set
			{
				rectangle = value;
			}
		}
		
		public override string Text
		{
			get
			{
				return barText;
			}
            set
			{
				barText = value;
			}
		}
		int dotsPerCm = 80;
        public override string PrinterCommands
        {
            get
            {
                string s = string.Empty;
                int rotation = 0;
                switch (rotationAngle)
                {
                    case 0:
                        rotation = 1;
                        break;
                    case 90:
                        rotation = 2; 
                        break;
                    case 180:
                        rotation = 3; 
                        break;
                    case 270:
                        rotation = 4; 
                        break;
                    default: rotation = 1;
                        break;
                }
                // 0:Normal, 90:90degrees, 180:180degrees, 270:270degrees
                if (csOptions.Dpi == 200) dotsPerCm = 78;
                if (csOptions.Dpi == 203) dotsPerCm = 80;
                if (csOptions.Dpi == 300) dotsPerCm = 118;
               double soff = csOptions.Soff;
               int yoffset = 0;
               if (csOptions.Labelunit == "Centimetres") yoffset = Convert.ToInt32(csOptions.Labelheight * dotsPerCm);
               
               // Height of Barcode
               double Hgt = Convert.ToDouble(rectangle.Height);
               double Pos = Hgt / soff;
               Pos = Pos * dotsPerCm;
               int Height = Convert.ToInt32(Pos);
               Height -= (int)barFont.Size;

               // Position of Barcode
                double Position = Convert.ToDouble(rectangle.Top  +  rectangle.Height);
                Position = Position / soff * dotsPerCm;
                int PosY = Convert.ToInt32(Position);

                if (rotation == 1) PosY += (int)barFont.Size;

               
                double PositionX = Convert.ToDouble(rectangle.Left);
                PositionX = PositionX / soff * dotsPerCm;
                int PosX = Convert.ToInt32(PositionX);

                if (rotation == 4) PosX += (int)barFont.Size;
                if (rotation == 2) PosX -= (int)barFont.Size;
                string strFont = "Swiss 721 BT";
                // convert Font
                strFont = ConvertFont(barFont.Name);

                // The code is filled out for the printer only; the text as typed is kept.
                string code = barText;
                if (barCode.BarType == BarcodeType.CodeEAN13)
                {
                    code = code.PadRight(12, '0');
                }
                else if (barCode.BarType == BarcodeType.CodeEAN13VektPris)
                {
                    if (code.IndexOf("prefix>") < 0) code = "000000000000";
                }

                s += "BARTYPE \"" + GetBarcodeIntermecType(barType) + "\"";
                s += "\r";


                s += "BARHEIGHT " + Height; 
                s += "\r";
                s += "PRPOS " + PosX + ", " + (yoffset - PosY);
                s += "\r";
                s += "DIR " + rotation;
                s += "\r";

                s += "ALIGN 1";
                    
                s += "\r";

                s += "BARFONT \"" + strFont + "\",10,8,5,1,1 ON"; 
                s += "\r";

                s += "PRBAR \"" + code + "\"" ;
                s += "\r";
                
                return s;
            }
        }
		public override BarcodeType BarType
		{
			get
			{
				return barType;
			}
            set
			{
				barType = value;
			}
		}
		
		public override Font TextFont
		{
			get
			{
				return barFont;
			}
            set
			{
                barFont = value;
			}
		}
		
		
		public override StringAlignment TextAlign
		{
			get
			{
				return textAlign;
			}
            set
			{
				textAlign = value;
			}
		}
		
		public override int Angle
		{
			get
			{
				return rotationAngle;
			}
            set
			{
				rotationAngle = value;
			}
		}
		
		public override void RotateLeft (Graphics g)
		{
			rotationAngle += 90;
			if (rotationAngle== 360) rotationAngle = 0;
			Draw(g);
		}
		
		public override void RotateRight (Graphics g)
		{
			rotationAngle -= 90;
			if (rotationAngle < 0) rotationAngle =360  + rotationAngle;
			Draw(g);
		}

		
		
		
		public override void SaveToStream (System.Runtime.Serialization.SerializationInfo info, int orderNumber)
		{
			info.AddValue(String.Format(CultureInfo.InvariantCulture, "{0}{1}", entryRectangle, orderNumber), rectangle);
			info.AddValue(String.Format(CultureInfo.InvariantCulture, "{0}{1}", entryBarText, orderNumber), barText);
			info.AddValue(String.Format(CultureInfo.InvariantCulture, "{0}{1}", entryBarType, orderNumber), barType);
			info.AddValue(String.Format(CultureInfo.InvariantCulture, "{0}{1}", entryBarFont, orderNumber), barFont);
			info.AddValue(String.Format(CultureInfo.InvariantCulture, "{0}{1}", entryRotationAngle, orderNumber), rotationAngle);
			info.AddValue(String.Format(CultureInfo.InvariantCulture, "{0}{1}", entryTextAlign, orderNumber), textAlign);
			base.SaveToStream(info, orderNumber);
		}
		public override void LoadFromStream (System.Runtime.Serialization.SerializationInfo info, int orderNumber)
		{
			rectangle = (System.Drawing.Rectangle)info.GetValue(String.Format(CultureInfo.InvariantCulture, "{0}{1}", entryRectangle, orderNumber), typeof(System.Drawing.Rectangle));
			barText = (String)info.GetValue(String.Format(CultureInfo.InvariantCulture, "{0}{1}", entryBarText, orderNumber), typeof(String));
			barType = (BarcodeType)info.GetValue(String.Format(CultureInfo.InvariantCulture, "{0}{1}", entryBarType, orderNumber), typeof(BarcodeType));
			barFont = (Font)info.GetValue(String.Format(CultureInfo.InvariantCulture, "{0}{1}", entryBarFont, orderNumber), typeof(Font));
			rotationAngle = (int)info.GetValue(String.Format(CultureInfo.InvariantCulture, "{0}{1}", entryRotationAngle, orderNumber), typeof(int));
			textAlign = (StringAlignment)info.GetValue(String.Format(CultureInfo.InvariantCulture, "{0}{1}", entryTextAlign, orderNumber), typeof(StringAlignment));
			
			base.LoadFromStream(info, orderNumber);
		}

        private string GetBarcodeIntermecType(BarcodeType barcodeType)
        {
            string s = String.Empty;
            switch (barcodeType)
            {
                case BarcodeType.CodeEAN13:
                    s = "EAN13";
                    break;
                case BarcodeType.CodeEAN13VektPris:
                    s = "EAN13";
                    break;
                
            }
            return s;
        }
        public string ConvertFont(string winfont)
        {
            // Win => printer
            if (winfont == "Century Schoolbook") return "Century Schoolbook BT";
            else if (winfont == "Dutch801 Rm BT") return "Dutch 801 Roman BT";
            else if (winfont == "Futura") return "Futura Light BT";
            else if (winfont == "Swis721 BT") return "Swiss 721 BT";
            else return "Swiss 721 BT";
        }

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


        public static Rectangle GetNormalizedRectangle(Rectangle r)
        {
            return GetNormalizedRectangle(r.X, r.Y, r.X + r.Width, r.Y + r.Height);
        }

        public override Rectangle RotatedRectangle()
        {
            Rectangle rotatedRectangle = new Rectangle(0, 0, 0, 0);
            try
            {
                Point[] p = { new Point(rectangle.X, rectangle.Y), 
                              new Point(rectangle.X + rectangle.Width, rectangle.Y), 
                              new Point(rectangle.X + rectangle.Width, rectangle.Y + rectangle.Height), 
                              new Point(rectangle.X, rectangle.Y + rectangle.Height)};
                this.m_Matrix.TransformPoints(p);

                switch (rotationAngle)
                {
                    case 0:
                        rotatedRectangle = new Rectangle(p[0], new Size(rectangle.Width, rectangle.Height));
                        break;
                    case 90:
                        rotatedRectangle = new Rectangle(p[3], new Size(rectangle.Height, rectangle.Width));
                        break;
                    case 180:
                        rotatedRectangle = new Rectangle(p[2], new Size(rectangle.Width, rectangle.Height));
                        break;
                    case 270:
                        rotatedRectangle = new Rectangle(p[1], new Size(rectangle.Height, rectangle.Width));
                        break;
                    default:
                        break;
                }
            }

            catch
            { }

            return rotatedRectangle;
        }
		
		
		public override object Clone()
		{
			DrawObject drawObject = new DrawBarCode();

			drawObject.ScaleFactor = this.ScaleFactor;
			drawObject.Selected= this.Selected;
			drawObject.Color = this.Color;
			drawObject.PenWidth = this.PenWidth;
			drawObject.Rectangle = this.Rectangle;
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
