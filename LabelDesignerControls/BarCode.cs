/*
 * Turns BarText into the module pattern of an EAN-13 symbol and paints it. The digits are cleaned
 * and completed with a check digit, and the first digit chooses the parity of the left half. Each
 * module becomes one black or white strip of equal width, with the digits printed below. The enums
 * are the values the properties take.
 */
using System;
using System.Drawing;

namespace Label.Designer.Utils
{
	public enum BarcodeType
	{
		CodeEAN13,
		/// <summary>
		/// DrawBarcode draws both types the same way; the type is only stored.
		/// </summary>
		CodeEAN13VektPris
	}

	public enum BarcodeOption
	{
		Code
	}

	public enum ShowTextPosition
	{
		BottomLeft,
		BottomCenter,
		BottomRight
	}

	/// <summary>
	/// Draws an EAN-13 symbol of BarText over Width and Height: the 12 digits of BarText (its
	/// digits, padded with zeros) and their check digit, with the 13 digits written under the
	/// bars where ShowTextPosition puts them.
	/// </summary>
	public class BarCode
	{
		private int height = 50;
		private int width = 100;
		private string barText = "";
		private BarcodeType barType = BarcodeType.CodeEAN13;
		private Font showTextFont = new Font("Swis721 BT", 8.25f);
		private BarcodeOption showText = BarcodeOption.Code;
		private ShowTextPosition showTextPosition = ShowTextPosition.BottomLeft;

		// The left-hand (odd and even parity) and right-hand codes of each digit, and the parity of
		// the first six digits that the leading digit stands for.
		private static readonly string[] leftOdd = { "0001101", "0011001", "0010011", "0111101", "0100011", "0110001", "0101111", "0111011", "0110111", "0001011" };
		private static readonly string[] leftEven = { "0100111", "0110011", "0011011", "0100001", "0011101", "0111001", "0000101", "0010001", "0001001", "0010111" };
		private static readonly string[] right = { "1110010", "1100110", "1101100", "1000010", "1011100", "1001110", "1010000", "1000100", "1001000", "1110100" };
		private static readonly string[] parity = { "OOOOOO", "OOEOEE", "OOEEOE", "OOEEEO", "OEOOEE", "OEEOOE", "OEEEOO", "OEOEOE", "OEOEEO", "OEEOEO" };

		public int Height
		{
			get { return height; }
			set { height = value; }
		}

		public int Width
		{
			get { return width; }
			set { width = value; }
		}

		public string BarText
		{
			get { return barText; }
			set { barText = value; }
		}

		public BarcodeType BarType
		{
			get { return barType; }
			set { barType = value; }
		}

		public Font ShowTextFont
		{
			get { return showTextFont; }
			set { showTextFont = value; }
		}

		public BarcodeOption ShowText
		{
			get { return showText; }
			set { showText = value; }
		}

		public ShowTextPosition ShowTextPosition
		{
			get { return showTextPosition; }
			set { showTextPosition = value; }
		}

		public void DrawBarcode(Graphics g)
		{
			string digits = "";
			foreach (char c in barText)
				if (char.IsDigit(c)) digits += c;
			// Other characters are dropped, then the digits are cut or zero-padded to 12: "12345"
			// becomes "123450000000", and empty text gives twelve zeros.
			digits = digits.PadRight(12, '0').Substring(0, 12);

			int sum = 0;
			for (int i = 0; i < 12; i++)
				sum += (digits[i] - '0') * (i % 2 == 0 ? 1 : 3);
			// Weights 1 and 3 alternate from the first digit: for "123450000000" the sum is
			// 1+6+3+12+5 = 27, so the check digit is (10 − 7) % 10 = 3 and the text becomes
			// "1234500000003"; a sum ending in 0 gives 0.
			digits += ((10 - sum % 10) % 10).ToString();

			string modules = "101";
			// The first digit is not drawn as bars; it only picks which of the next six use the
			// odd or the even set.
			string pattern = parity[digits[0] - '0'];
			for (int i = 1; i <= 6; i++)
				modules += pattern[i - 1] == 'O' ? leftOdd[digits[i] - '0'] : leftEven[digits[i] - '0'];
			modules += "01010";
			for (int i = 7; i <= 12; i++)
				modules += right[digits[i] - '0'];
			// Three guard modules, six digits of seven, five in the centre, six digits of seven
			// and three more guards make 95 modules.
			modules += "101";

			g.FillRectangle(Brushes.White, 0, 0, width, height);
			float textHeight = showTextFont.GetHeight(g);
			// The text line is taken off the height, but the bars keep at least 1 unit when the
			// text is taller than the symbol.
			float barHeight = Math.Max(1, height - textHeight);
			// The modules share the width evenly as floats: a width of 100 gives about 1.05 per
			// module.
			float module = width / (float)modules.Length;
			for (int i = 0; i < modules.Length; i++)
				if (modules[i] == '1') g.FillRectangle(Brushes.Black, i * module, 0, module, barHeight);

			StringFormat format = new StringFormat();
			format.Alignment = showTextPosition == ShowTextPosition.BottomLeft ? StringAlignment.Near
				: showTextPosition == ShowTextPosition.BottomCenter ? StringAlignment.Center : StringAlignment.Far;
			g.DrawString(digits, showTextFont, Brushes.Black, new RectangleF(0, barHeight, width, textHeight), format);
		}
	}
}
