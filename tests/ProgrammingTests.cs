/*
 * Opens the designer with its Printer Programming window, a Products form reached through
 * csOptions.CurrentProgrammingForm. The tests check the printer program built from saved labels,
 * the single-label print code, the stored dpi, the file handler button and a printer test over
 * COM2. Start snapshots every value under HKLM Software\RunLabel and then writes the test
 * settings. Stop closes the window and restores that snapshot, deleting any values that were
 * added, so each Start must be paired with a Stop.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Label.Designer.Controls;
using Label.Designer.Manager;
using Label_Designer;
using Xunit;
using csManageRegistry = Label_Designer.csManageRegistry;

// The printer program that the Printer Programming window builds through the
// designer, the file handler, the printer test, and the registry settings the window keeps.
public class ProgrammingTests
{
	static string SaveLabel(string folder, string name, params string[] texts)
	{
		// Labels are saved through DocManager without a window: one text object for each string,
		// 30 pixels apart from y 20.
		GraphicsList list = new GraphicsList();
		int y = 20;
		foreach (string text in texts)
		{
			list.Add(new DrawText(20, y, 120, 15, text));
			y += 30;
		}
		string file = Path.Combine(folder, name);
		new DocManager().SaveDocument(file, list);
		return file;
	}

	/// <summary>
	/// The designer with its Printer Programming window open, as File > Printer Programming
	/// opens it.
	/// </summary>
	static readonly string[] settings = { "pincode", "4321", "lbnamestartpos", "2", "weightmodel", "0" };
	/// <summary>
	/// Filled by Start and read by Stop; because it is static, only one Start can be open at a
	/// time.
	/// </summary>
	static Hashtable saved = new Hashtable();

	static DesignerMain Start(params string[] more)
	{
		// The registry values are snapshotted before anything is written.
		Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.CreateSubKey("Software\\RunLabel");
		saved.Clear();
		foreach (string name in key.GetValueNames())
			saved[name] = key.GetValue(name);
		// settings is read as name, value pairs, and more adds or overrides pairs the same way.
		for (int i = 0; i < settings.Length; i += 2)
			csManageRegistry.saveSettingsToRegistry(settings[i], settings[i + 1]);
		for (int i = 0; i < more.Length; i += 2)
			csManageRegistry.saveSettingsToRegistry(more[i], more[i + 1]);
		DesignerMain main = new DesignerMain();
		main.Show();
		// The sixth File menu entry opens the Printer Programming window once the settings are in
		// place.
		main.Menu.MenuItems[0].MenuItems[5].PerformClick();
		Application.DoEvents();
		return main;
	}

	static void Stop(DesignerMain main)
	{
		// Closed as the user closes it, which also lets go of the serial line.
		csOptions.CurrentProgrammingForm.Close();
		main.Dispose();
		// The settings that the test and the window wrote give way to the user's own again.
		Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.CreateSubKey("Software\\RunLabel");
		// Values added by the test or the window are deleted, then each saved value is written
		// back, so the key ends as it was before Start.
		foreach (string name in key.GetValueNames())
			if (!saved.ContainsKey(name)) key.DeleteValue(name);
		foreach (DictionaryEntry e in saved)
			key.SetValue((string)e.Key, e.Value);
	}

	[Fact]
	public void LoadLabelsBuildsOneProgramOfAllLabels()
	{
		string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(folder);
		DesignerMain main = Start();
		try
		{
			Assert.IsType<Products>(csOptions.CurrentProgrammingForm);
			// In the program the names lose their first two characters, so 01fish becomes FISH and
			// SUMday becomes MDAY; Start stored lbnamestartpos as 2.
			ArrayList labels = new ArrayList { SaveLabel(folder, "01fish.lds", "<weight>", "<picture>#LOGO.PCX"), SaveLabel(folder, "02meat.lds", "<price>#00012.50") };
			ArrayList sums = new ArrayList { SaveLabel(folder, "SUMday.lds", "Total") };
			string program = main.LoadLabels(labels, sums, 2, true, false, true);

			Assert.Contains("\r51101 IF QStep% = 0 THEN GOTO 1000000\r51102 IF QStep% = 1 THEN GOTO 2000000\r", program);
			Assert.Contains("QLabels% = 2 : QSumlabels% = 1\r", program);
			Assert.Contains("\r99650 IF QSumlb% = 0 THEN GOTO 3000000\r", program);
			Assert.Contains("\r85002 LABELN$(0)=\"FISH\"\r85003 LABELN$(1)=\"MEAT\"\r", program);
			Assert.Contains("\r89922 SLABELN$(0)=\"MDAY\"\r", program);
			Assert.Contains("\r32320 QCode$ = \"4321\" :\r", program);
			Assert.Contains("\r1770 QMinGrad$ = \"0.002\"\r", program);
			Assert.Contains("\r1780 QAuto% = 1\r1790 QStableOnly% = 0\r", program);
			Assert.Contains("ON COMSET 2 GOSUB 70010 ", program);
			Assert.Contains("\r95001 barvalue:\r", program);
			Assert.Contains("\r1000000 lb0name$ = \"fish\"\r", program);
			Assert.Contains(" PRTXT QWeight$\r", program);
			Assert.Contains(" PRIMAGE \"LOGO.PCX\"\r", program);
			Assert.Contains(" QPerPrice$=\"12.50\"\r", program);
			Assert.Contains("\r3000000 lb2name$ = \"Mday\"\r", program);
			// Demo mode puts PRTXT "DEMO" once on each of the three labels; a split gives one more
			// part than there are matches.
			Assert.Equal(3, program.Split(new string[] { "PRTXT \"DEMO\"" }, StringSplitOptions.None).Length - 1);
			// Products fills the set-up tags after LoadLabels; then no tag is left.
			program = new tagParser().getSetupParam(program, "-75", "-30", "0", "2");
			// The <> comparisons and spaced < are removed first, so any < left over would be an
			// unfilled tag.
			Assert.DoesNotContain("<", program.Replace("<>", "").Replace(" < ", ""));
			// The file named by the <picture> tag is the one image queued for upload.
			Assert.Equal(new ArrayList { "LOGO.PCX" }, main.imagestoupload().getList());

			Assert.DoesNotContain("DEMO", main.LoadLabels(labels, sums, 1, false, false, false));
		}
		finally
		{
			Stop(main);
			Directory.Delete(folder, true);
		}
	}

	[Fact]
	public void ASingleLabelIsPrintedWithSampleValues()
	{
		string folder = Path.GetTempPath();
		string file = SaveLabel(folder, Guid.NewGuid().ToString("N") + ".lds", "<weight>");
		DesignerMain main = new DesignerMain();
		try
		{
			// No Programming window is opened; the single-label code starts with sample values
			// such as weight 0.199 and ends with PRINTFEED.
			string code = main.LoadCodeForSingleLabel(file);
			Assert.StartsWith("QWeight$ = \"0.199\"\r", code);
			Assert.Contains("\rPRTXT QWeight$\r", code);
			Assert.EndsWith("\rPRINTFEED\r", code);
		}
		finally
		{
			main.Dispose();
			File.Delete(file);
		}
	}

	[Fact]
	public void TheChosenDpiComesBackWhenTheWindowOpens()
	{
		Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.CreateSubKey("Software\\RunLabel");
		object before = key.GetValue("dpi");
		try
		{
			// A first start takes 203; a stored 300 stays 300.
			foreach (string dpi in new string[] { null, "300" })
			{
				if (dpi == null) key.DeleteValue("dpi", false);
				else key.SetValue("dpi", dpi);
				DesignerMain main = Start();
				string stored = csManageRegistry.loadSettingsFromRegistry("dpi");
				Stop(main);
				// csOptions.Dpi is read after Stop, so it holds what the window set when it
				// opened.
				Assert.Equal(dpi == null ? 203 : 300, csOptions.Dpi);
				// With no stored dpi the window writes 203 to the registry.
				Assert.Equal(dpi ?? "203", stored);
			}
		}
		finally
		{
			// The user's dpi value is put back, or removed if there was none.
			if (before == null) key.DeleteValue("dpi", false);
			else key.SetValue("dpi", before);
		}
	}

	[Fact]
	public void TheFilehandlerOpensWithoutASerialPort()
	{
		DesignerMain main = Start();
		Timer close = new Timer();
		Form shown = null;
		try
		{
			close.Interval = 100;
			// The timer closes the file handler form once it is visible; shown keeps it for the
			// assert after the click returns.
			close.Tick += delegate
			{
				if (csOptions.CurrentFilehandlerForm == null || !csOptions.CurrentFilehandlerForm.Visible) return;
				shown = csOptions.CurrentFilehandlerForm;
				shown.Close();
			};
			close.Start();
			((Button)csOptions.CurrentProgrammingForm.Controls.Find("btFilehandler", true)[0]).PerformClick();
			Assert.IsType<frmMainFile>(shown);
		}
		finally
		{
			close.Dispose();
			Stop(main);
		}
	}

	[Fact]
	public void TestPrinterAsksThePrinterOnTheSavedPort()
	{
		// The printer stand-in on COM2, the port that the window has saved.
		string device = Path.Combine(Path.GetTempPath(), "ttyPRN" + Guid.NewGuid().ToString("N"));
		// A script next to the build output is started with a files folder and the device path;
		// its output is redirected.
		ProcessStartInfo start = new ProcessStartInfo("bash", "\"" + Path.Combine(Application.StartupPath, "../../stubs/printer/start.sh") + "\" \"" + device + "-files\" \"" + device + "\"");
		start.UseShellExecute = false;
		start.RedirectStandardOutput = true;
		start.RedirectStandardError = true;
		Process printer = Process.Start(start);
		DesignerMain main = null;
		try
		{
			// Waits up to 100 × 50 ms, 5 s, for the device to appear.
			for (int i = 0; i < 100 && !File.Exists(device); i++) System.Threading.Thread.Sleep(50);
			// The port name COM2 is mapped to the device through an environment variable of the
			// same name.
			Environment.SetEnvironmentVariable("COM2", device);
			// comport COM2 is stored before the window opens, so the test runs on that port.
			main = Start("comport", "COM2");
			ListBox feedback = (ListBox)csOptions.CurrentProgrammingForm.Controls.Find("lsFeedback", true)[0];
			((TabControl)csOptions.CurrentProgrammingForm.Controls.Find("tabControl1", true)[0]).SelectedIndex = 2;
			((Button)csOptions.CurrentProgrammingForm.Controls.Find("btTestPrinter", true)[0]).PerformClick();
			// The last answer is that to the boot version query.
			for (int i = 0; i < 500 && !feedback.Items.Contains("1.00"); i++)
			{
				// Polls up to 500 × 20 ms and pumps messages so the replies reach lsFeedback.
				Application.DoEvents();
				System.Threading.Thread.Sleep(20);
			}
			Assert.StartsWith("Tester printer på COM2 ", (string)feedback.Items[0]);
			Assert.Contains("PRINTER ER OK!", feedback.Items.Cast<string>());
		}
		finally
		{
			// Stop runs only if Start returned; the variable is cleared and the process is killed
			// either way, before its folder is deleted.
			if (main != null) Stop(main);
			Environment.SetEnvironmentVariable("COM2", null);
			printer.Kill();
			Directory.Delete(device + "-files", true);
		}
	}

	[Fact]
	public void ARegistrySettingFallsBackToItsDefault()
	{
		string key = "test" + Guid.NewGuid().ToString("N");
		// A missing value gives the default passed in, or -1 when none is given.
		Assert.Equal("user", csManageRegistry.loadSettingsFromRegistry(key, "user"));
		Assert.Equal("-1", csManageRegistry.loadSettingsFromRegistry(key));
		csManageRegistry.saveSettingsToRegistry(key, "admin");
		Assert.Equal("admin", csManageRegistry.loadSettingsFromRegistry(key, "user"));
		// The value is deleted directly, since this test uses neither Start nor Stop.
		Microsoft.Win32.Registry.LocalMachine.CreateSubKey("Software\\RunLabel").DeleteValue(key);
	}
}
