/*
 * Drives the main window as a user would. Tests draw shapes through Surface, save and reopen
 * labels, open the Settings dialog from the File menu and answer it from a timer, and use the Edit
 * menu to undo. Results are checked on csOptions and on the drawing area's size and object list.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using Label.Designer.Controls;
using Label_Designer;
using Xunit;

// Drawing, editing, saving and opening labels through the main window as Main creates it.
public class DesignerTests
{
	/// <summary>
	/// Answers the Settings dialog of a new label with the unit, width and height given.
	/// </summary>
	static void NewLabel(DesignerMain main, int unit, string width, string height)
	{
		// The answer runs from a timer tick, so it can reach the Settings form while the menu
		// click that opens it is still running.
		Timer answer = new Timer();
		answer.Interval = 100;
		answer.Tick += delegate
		{
			foreach (Form f in Application.OpenForms)
			{
				if (!(f is Settings)) continue;
				// Stopped before answering, so a later tick cannot answer this or a following
				// dialog again.
				answer.Stop();
				((ComboBox)f.Controls.Find("cmbScaleMode", true)[0]).SelectedIndex = unit;
				f.Controls.Find("txtWidth", true)[0].Text = width;
				f.Controls.Find("txtHeight", true)[0].Text = height;
				((Button)f.Controls.Find("btnOK", true)[0]).PerformClick();
				return;
			}
		};
		answer.Start();
		// The first entry of the first menu opens the Settings dialog for a new label.
		main.Menu.MenuItems[0].MenuItems[0].PerformClick();
	}

	static DesignerMain Start()
	{
		DesignerMain main = new DesignerMain();
		main.Show();
		// DoEvents lets the shown window handle its pending messages before the test drives it.
		Application.DoEvents();
		return main;
	}

	[Fact]
	public void ANewLabelTakesItsSizeFromTheSettings()
	{
		DesignerMain main = Start();
		try
		{
			Surface.Draw(main.DrawArea, DrawToolType.Rectangle, 10, 10, 60, 40);
			main.SaveLabel(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".lds"));
			// The width is given with a decimal point and the height with a decimal comma; the
			// asserts below expect 5.0 and 9.0 for both.
			NewLabel(main, (int)ScaleMode.Centimetres, "5.00", "9,00");
			Assert.Equal("Centimetres", csOptions.Labelunit);
			Assert.Equal(5.0, csOptions.Labelwidth);
			Assert.Equal(9.0, csOptions.Labelheight);
			// The drawing area's pixel size is the label size times csOptions.Soff, rounded by
			// Convert.ToInt32.
			Assert.Equal(Convert.ToInt32(5 * csOptions.Soff), main.DrawArea.Width);
			Assert.Equal(Convert.ToInt32(9 * csOptions.Soff), main.DrawArea.Height);
			Assert.Equal(0, main.DrawArea.GraphicsList.Count);
		}
		finally
		{
			main.Dispose();
		}
	}

	[Fact]
	public void TheSettingsDialogReadsTheSizeItShowsAndStaysOpenForText()
	{
		CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
		// en-US makes 10.5 show and read back with a decimal point; the old culture is restored in
		// finally.
		System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
		Configuration config = new Configuration();
		config.ScaleMode = ScaleMode.Millimeter;
		config.Width = 10.5;
		config.Height = 20;
		// The dialog opens with 10.5 by 20 mm from config, and OK with nothing changed must store
		// those shown values.
		Settings settings = new Settings(true, config);
		Timer answer = new Timer();
		try
		{
			settings.Show();
			Button ok = (Button)settings.Controls.Find("btnOK", true)[0];
			ok.PerformClick();
			Assert.Equal(10.5, csOptions.Labelwidth);
			Assert.Equal(20.0, csOptions.Labelheight);
			// The message that the size is no number is answered.
			answer.Interval = 100;
			answer.Tick += delegate
			{
				foreach (Form f in Application.OpenForms)
				{
					// Only a modal form other than Settings is closed, which is the message raised
					// by the bad height.
					if (f == settings || !f.Modal) continue;
					f.Close();
					return;
				}
			};
			answer.Start();
			settings.Controls.Find("txtHeight", true)[0].Text = "twenty";
			ok.PerformClick();
			// DialogResult stays None, so the dialog stays open, and Labelheight keeps the earlier
			// 20.
			Assert.Equal(DialogResult.None, settings.DialogResult);
			Assert.Equal(20.0, csOptions.Labelheight);
		}
		finally
		{
			answer.Dispose();
			settings.Dispose();
			System.Threading.Thread.CurrentThread.CurrentCulture = culture;
		}
	}

	[Fact]
	public void ASavedLabelOpensAgainAfterANewOne()
	{
		string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".lds");
		DesignerMain main = Start();
		try
		{
			// Surface.Draw returns the created object; its Text marks it, so the reopened object
			// can be recognised.
			DrawObject text = Surface.Draw(main.DrawArea, DrawToolType.Text, 20, 20, 120, 40);
			text.Text = "Laks";
			Assert.True(main.SaveLabel(file));
			Assert.Equal(file, csOptions.CurrentLabelFile);
			NewLabel(main, (int)ScaleMode.Centimetres, "10", "15");
			Assert.Equal(0, main.DrawArea.GraphicsList.Count);
			// Reopening must replace the emptied list with the one saved object and point
			// CurrentLabelFile back at the file.
			main.LoadLabelForEdit(file);
			Assert.Equal(1, main.DrawArea.GraphicsList.Count);
			Assert.Equal("Laks", main.DrawArea.GraphicsList[0].Text);
			Assert.Equal(file, csOptions.CurrentLabelFile);
		}
		finally
		{
			main.Dispose();
			File.Delete(file);
		}
	}

	[Fact]
	public void EditUndoRemovesTheLastDrawing()
	{
		DesignerMain main = Start();
		try
		{
			Surface.Draw(main.DrawArea, DrawToolType.Ellipse, 10, 10, 60, 40);
			Surface.Draw(main.DrawArea, DrawToolType.BarCode, 100, 100, 200, 150);
			MenuItem edit = main.Menu.MenuItems[1];
			Assert.Equal("&Edit", edit.Text);
			// The first Edit entry undoes; only the bar code, drawn last, is removed.
			edit.MenuItems[0].PerformClick();
			Assert.Equal(1, main.DrawArea.GraphicsList.Count);
			Assert.IsType<DrawEllipse>(main.DrawArea.GraphicsList[0]);
		}
		finally
		{
			main.Dispose();
		}
	}
}
