/*
 * Tests a DrawArea hosted in a real form by driving its protected mouse, key and click handlers.
 * Each test then checks the drawing list, the selection, undo and redo, saved files, rendered
 * barcode pixels and printer command text. Surface builds the form, then drags a tool across the
 * area and reads back the selected object it left. Tests run one at a time because some change the
 * static csOptions settings or the thread culture.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Label.Designer.Controls;
using Label.Designer.Manager;
using Label.Designer.Utils;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A DrawArea in a shown form, as the designer sets it going, with the mouse and key events a
/// user would send.
/// </summary>
public class Surface : DrawArea, IDisposable
{
	public Form Owner2 = new Form();

	public Surface()
	{
		// The form gets its menu and this control as a child before Initialize receives it, and it
		// is shown only after that.
		Owner2.Menu = new MainMenu(new MenuItem[] { new MenuItem("File"), new MenuItem("Edit") });
		Size = new Size(400, 300);
		Owner2.Controls.Add(this);
		Initialize(Owner2, new DocManager());
		// Showing the form creates the window handles for the form and this control.
		Owner2.Show();
	}

	public void Drag(int x1, int y1, int x2, int y2)
	{
		Drag(this, x1, y1, x2, y2);
	}

	public DrawObject Draw(DrawToolType tool, int x1, int y1, int x2, int y2)
	{
		return Draw(this, tool, x1, y1, x2, y2);
	}

	/// <summary>
	/// A press, a move and a release held long enough to go into the undo history.
	/// </summary>
	public static void Drag(DrawArea area, int x1, int y1, int x2, int y2)
	{
		Send(area, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, x1, y1, 0));
		Send(area, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 1, x2, y2, 0));
		// The wait sits between the move and the release, so at least 350 ms pass before OnMouseUp
		// runs.
		Thread.Sleep(350);
		Send(area, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, x2, y2, 0));
		// Processes queued window messages so anything posted by the handlers has run before the
		// caller asserts.
		Application.DoEvents();
	}

	public static DrawObject Draw(DrawArea area, DrawToolType tool, int x1, int y1, int x2, int y2)
	{
		area.ActiveTool = tool;
		Drag(area, x1, y1, x2, y2);
		// Relies on the newly drawn object being first in the selection once the mouse is
		// released.
		return area.GraphicsList.GetSelectedObject(0);
	}

	private static void Send(Control control, string method, EventArgs e)
	{
		// The handlers are protected on Control, so they are called by reflection. Invoke
		// dispatches virtually, so DrawArea's overrides run. A misspelt name makes GetMethod
		// return null and Invoke throw.
		typeof(Control).GetMethod(method, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(control, new object[] { e });
	}

	public void Key(Keys key)
	{
		// Surface derives from DrawArea, so the protected handler is called directly with no
		// reflection.
		OnKeyDown(new KeyEventArgs(key));
	}

	public void ClickSurface()
	{
		OnClick(EventArgs.Empty);
	}

	/// <summary>
	/// Surface lists IDisposable itself, so a using block calls this method rather than
	/// Control.Dispose. Disposing the form also disposes its child controls, this one included.
	/// </summary>
	public new void Dispose()
	{
		Owner2.Dispose();
	}
}

public class SurfaceTests
{
	[Fact]
	public void DrawingWithAToolAddsTheDraggedObjectAndReturnsToThePointer()
	{
		using (Surface s = new Surface())
		{
			DrawObject box = s.Draw(DrawToolType.Rectangle, 10, 10, 60, 40);
			Assert.IsType<DrawRectangle>(box);
			// A drag from (10,10) to (60,40) gives width 60-10=50 and height 40-10=30.
			Assert.Equal(new Rectangle(10, 10, 50, 30), box.Rectangle);
			Assert.Equal(DrawToolType.Pointer, s.ActiveTool);
			DrawObject line = s.Draw(DrawToolType.Line, 100, 100, 150, 100);
			// A horizontal drag gives a line with zero height.
			Assert.Equal(new Rectangle(100, 100, 50, 0), line.Rectangle);
			Assert.Equal(2, s.GraphicsList.Count);
		}
	}

	[Fact]
	public void PointerSelectsMovesAndRubberBands()
	{
		using (Surface s = new Surface())
		{
			DrawObject box = s.Draw(DrawToolType.Rectangle, 10, 10, 60, 40);
			DrawObject ellipse = s.Draw(DrawToolType.Ellipse, 100, 100, 140, 140);
			// A press and release on an empty spot clears the selection.
			s.Drag(300, 250, 300, 250);
			Assert.Null(s.GraphicsList.GetSelectedObject(0));
			// Pressing inside the box selects only it and moves it by (10,15), from (10,10) to
			// (20,25).
			s.Drag(30, 20, 40, 35);
			Assert.True(box.Selected);
			Assert.False(ellipse.Selected);
			Assert.Equal(new Rectangle(20, 25, 50, 30), box.Rectangle);
			// A rubber band from (5,5) to (200,200) encloses both shapes.
			s.Drag(5, 5, 200, 200);
			Assert.True(box.Selected && ellipse.Selected);
		}
	}

	[Fact]
	public void TheEditBoxChecksAUsebyText()
	{
		using (Surface s = new Surface())
		{
			DrawObject text = s.Draw(DrawToolType.UseBy, 20, 20, 120, 40);
			s.Key(Keys.Return);
			// The in-place editor is taken to be the first child control.
			TextBox box = (TextBox)s.Controls[0];
			Assert.True(box.Visible);
			box.Text = "<useby>#7";
			s.ClickSurface();
			Assert.False(box.Visible);
			// The digits after '#' are padded to three, so "#7" becomes "#007".
			Assert.Equal("<useby>#007", text.Text);
		}
	}

	[Fact]
	public void UndoAndRedoFollowTheDrawing()
	{
		using (Surface s = new Surface())
		{
			s.Draw(DrawToolType.Rectangle, 10, 10, 60, 40);
			s.Draw(DrawToolType.Text, 100, 100, 180, 120);
			s.Undo();
			Assert.Equal(1, s.GraphicsList.Count);
			s.Undo();
			Assert.Equal(0, s.GraphicsList.Count);
			Assert.False(s.CanUndo);
			s.Redo();
			s.Redo();
			Assert.Equal(2, s.GraphicsList.Count);
			// Redo restores both objects, and the later drawing sits at index 0.
			Assert.IsType<DrawText>(s.GraphicsList[0]);
			// A drawing after an undo takes the place of the undone step.
			s.Undo();
			s.Draw(DrawToolType.Line, 200, 200, 240, 240);
			// A new drawing after an undo discards the redo step.
			Assert.False(s.CanRedo);
			s.Undo();
			Assert.Equal(1, s.GraphicsList.Count);
			s.Redo();
			Assert.IsType<DrawLine>(s.GraphicsList[0]);
		}
	}

	[Fact]
	public void DrawingARotatedObjectGivesTheGraphicsBackAsItWas()
	{
		DrawObject[] objects = { new DrawEllipse(10, 10, 40, 20), new DrawText(10, 10, 60, 15, "Laks"), new DrawBarCode(10, 10, 100, 50) };
		using (Bitmap bitmap = new Bitmap(200, 200))
		using (Graphics g = Graphics.FromImage(bitmap))
		{
			g.TranslateTransform(5, 5);
			foreach (DrawObject o in objects)
			{
				o.RotateLeft(g);
				// Each rotation must leave the identity scale and the (5,5) translation set before
				// the loop.
				Assert.Equal(new float[] { 1, 0, 0, 1, 5, 5 }, g.Transform.Elements);
				// A copy, as the undo history and the clipboard keep it, turns the same way.
				Assert.Equal(90, ((DrawObject)o.Clone()).Angle);
			}
		}
	}

	[Fact]
	public void CopyAndPasteAddASelectedCopy()
	{
		using (Surface s = new Surface())
		{
			DrawObject box = s.Draw(DrawToolType.Rectangle, 10, 10, 60, 40);
			s.Copy();
			s.Paste();
			Assert.Equal(2, s.GraphicsList.Count);
			Assert.False(box.Selected);
			DrawObject copy = s.GraphicsList.GetSelectedObject(0);
			Assert.NotSame(box, copy);
			// A pasted copy is offset by 10 in x and y from its source.
			Assert.Equal(new Rectangle(20, 20, 50, 30), copy.Rectangle);
		}
	}

	[Fact]
	public void DeleteRemovesTheSelectionAndUndoBringsItBack()
	{
		using (Surface s = new Surface())
		{
			s.Draw(DrawToolType.Rectangle, 10, 10, 60, 40);
			s.Draw(DrawToolType.Line, 100, 100, 150, 150);
			s.Key(Keys.Delete);
			Assert.Equal(1, s.GraphicsList.Count);
			Assert.IsType<DrawRectangle>(s.GraphicsList[0]);
			// A delete marks the document as changed.
			Assert.True(s.DocManager.Dirty);
			s.Undo();
			Assert.Equal(2, s.GraphicsList.Count);
		}
	}

	[Fact]
	public void TileLeftLinesTheSelectionUpOnTheFirst()
	{
		using (Surface s = new Surface())
		{
			s.Draw(DrawToolType.Rectangle, 10, 10, 60, 40);
			s.Draw(DrawToolType.Rectangle, 100, 100, 150, 150);
			s.Drag(5, 5, 200, 200);
			s.TileLeft();
			// New boxes go behind the others, so the first box is the first selected.
			Assert.Equal(10, s.GraphicsList[0].Rectangle.Left);
			// Both left edges align on the first box's 10, while the second keeps its top of 100.
			Assert.Equal(10, s.GraphicsList[1].Rectangle.Left);
			Assert.Equal(100, s.GraphicsList[1].Rectangle.Top);
		}
	}

	[Fact]
	public void ALabelFileKeepsItsObjects()
	{
		// A random file name keeps runs from colliding in the temp folder.
		string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".lds");
		using (Surface s = new Surface())
		{
			DrawObject text = s.Draw(DrawToolType.Text, 20, 20, 120, 40);
			text.Text = "Laks";
			text.TextFont = new Font(FontFamily.GenericSansSerif, 14, FontStyle.Bold);
			text.TextAlign = StringAlignment.Far;
			text.Angle = 90;
			DrawObject bar = s.Draw(DrawToolType.BarCode, 50, 100, 150, 150);
			bar.BarType = BarcodeType.CodeEAN13VektPris;
			s.Draw(DrawToolType.Line, 10, 200, 90, 200);
			s.DocManager.SaveDocument(file, s.GraphicsList);
			Assert.False(s.DocManager.Dirty);
		}
		// A fresh DocManager reads the file, so nothing survives from the saved session in memory.
		GraphicsList list = new DocManager().OpenDocument(file);
		Assert.Equal(3, list.Count);
		// The file keeps list order, newest first: line, barcode, text.
		Assert.IsType<DrawLine>(list[0]);
		Assert.Equal(BarcodeType.CodeEAN13VektPris, list[1].BarType);
		DrawObject loaded = list[2];
		Assert.Equal("Laks", loaded.Text);
		Assert.Equal(14, loaded.TextFont.Size);
		Assert.True(loaded.TextFont.Bold);
		Assert.Equal(StringAlignment.Far, loaded.TextAlign);
		Assert.Equal(90, loaded.Angle);
		File.Delete(file);
	}

	[Fact]
	public void Ean13HasTheBarsOfItsNumber()
	{
		// 123456789012 with check digit 8: guards, six left digits in parity OOEOEE (for the
		// leading 1), guard, six right digits, guard.
		string expected = "101" + "0010011" + "0111101" + "0011101" + "0110001" + "0000101" + "0010001"
			+ "01010" + "1001000" + "1110100" + "1110010" + "1100110" + "1101100" + "1001000" + "101";
		BarCode code = new BarCode();
		code.Width = 190;
		code.Height = 60;
		code.BarText = "123456789012";
		using (Bitmap bitmap = new Bitmap(190, 60))
		{
			using (Graphics g = Graphics.FromImage(bitmap))
				code.DrawBarcode(g);
			string seen = "";
			// 95 modules at 2 pixels each fill the 190-pixel width. Each module is sampled at its
			// centre column m*2+1, and a red value under 128 counts as a bar.
			for (int m = 0; m < 95; m++)
				seen += bitmap.GetPixel(m * 2 + 1, 5).R < 128 ? "1" : "0";
			Assert.Equal(expected, seen);
		}
	}

	[Fact]
	public void PrinterCommandsPlaceObjectsOnTheLabel()
	{
		// 37.8 designer units a centimetre, 80 dots a centimetre at 203 dpi, y from the lower edge
		// of a 15 cm label (1200 dots).
		csOptions.Labelunit = "Centimetres";
		// For the box: 189 units is 5 cm, which is 400 dots. Its lower edge is at 378 units, which
		// is 10 cm or 800 dots, so it sits at 1200-800=400 from the bottom, matching PRPOS 800,400
		// and PRBOX 400,400.
		csOptions.Labelheight = 15;
		csOptions.Dpi = 203;
		DrawText text = new DrawText(378, 189, 80, 15, "Laks");
		text.TextFont = new Font(FontFamily.GenericSansSerif, 10);
		Assert.Equal("PRPOS 800,769\rDIR 1\rALIGN 4\rFONT \"" + text.ConvertFont(text.TextFont.Name, "Regular") + "\",10\rPRTXT \"Laks\"\r", text.PrinterCommands);
		DrawBarCode bar = new DrawBarCode(378, 378, 100, 50);
		Assert.Equal("BARTYPE \"EAN13\"\rBARHEIGHT 98\rPRPOS 800, 286\rDIR 1\rALIGN 1\rBARFONT \"Swiss 721 BT\",10,8,5,1,1 ON\rPRBAR \"123456789012\"\r", bar.PrinterCommands);
		DrawRectangle box = new DrawRectangle(378, 189, 189, 189);
		Assert.Equal("PRPOS 800,400\rDIR 1\rALIGN 1\rPRBOX 400,400,2\r", box.PrinterCommands);
	}

	[Fact]
	public void PrinterCommandsSpellTheTextForThePrinterAndKeepWhatWasTyped()
	{
		CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
		// nb-NO writes decimals with a comma, so the expected "10.5" shows the font size is
		// formatted without the current culture.
		System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("nb-NO");
		try
		{
			DrawText text = new DrawText(378, 189, 80, 15, "Say \"hi\"");
			text.TextFont = new Font(FontFamily.GenericSansSerif, 10.5f);
			string code = text.PrinterCommands;
			Assert.Contains("\",10.5\r", code);
			// Each double quote in the text is written as "+CHR$(34)+" inside the quoted string.
			Assert.EndsWith("\rPRTXT \"Say \"+CHR$(34)+\"hi\"+CHR$(34)+\"\"\r", code);
			DrawBarCode bar = new DrawBarCode(378, 378, 100, 50);
			bar.Text = "12345";
			// The printer gets the short code right-padded with zeros to twelve digits, while Text
			// keeps what was typed.
			Assert.Contains("\rPRBAR \"123450000000\"\r", bar.PrinterCommands);
			Assert.Equal("12345", bar.Text);
		}
		finally
		{
			// The culture is restored even after a failed assertion, since later tests run on the
			// same thread.
			System.Threading.Thread.CurrentThread.CurrentCulture = culture;
		}
	}
}
