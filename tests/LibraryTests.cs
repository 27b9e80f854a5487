/*
 * Calls the label library classes directly. Weight definition files are written to a temporary
 * folder and read back through WeightDefs. Printer code generators are checked on the exact text
 * they return, with lines joined by carriage returns. The log writer is checked against the
 * loglevel value under HKLM Software\RunLabel.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Label_Designer;
using weightdefinition;
using Xunit;

// The library calls (weight types, applicator, printer code, utilities), through the real classes.
public class LibraryTests
{
	static string TempDir()
	{
		// A new name on each call, and the folder is not created here, so a test can also start
		// from a missing folder.
		return Path.Combine(Path.GetTempPath(), "ldtest-" + Guid.NewGuid().ToString("N"));
	}

	/// <summary>
	/// With complete false the Graduation element is left out, which makes the file one that
	/// WeightDefs skips.
	/// </summary>
	public static string DefXml(string name, bool complete)
	{
		// Graduation is written with a decimal point, whatever the program's culture.
		return "<WeightDefinition><DeviceClass><Name>" + name + "</Name><Description>Test scale</Description></DeviceClass>"
			+ "<StreamDefinition><StartChar>chr$(2)</StartChar><StopChar>chr$(3)</StopChar><StartPos>4</StartPos><StrLength>6</StrLength>"
			+ "<SkipChars>chr$(10)</SkipChars><MaxChars>20</MaxChars><StableCount>25</StableCount><UnstableCount>5</UnstableCount>"
			+ (complete ? "<Graduation>0.005</Graduation>" : "") + "</StreamDefinition></WeightDefinition>";
	}

	[Fact]
	public void WeightDefsLoadsEveryFieldAndSkipsABrokenFile()
	{
		string dir = TempDir();
		Directory.CreateDirectory(dir);
		File.WriteAllText(Path.Combine(dir, "a.def"), DefXml("Scale A", true));
		// b.def has no Graduation, so only a.def ends up in the list.
		File.WriteAllText(Path.Combine(dir, "b.def"), DefXml("Broken", false));
		WeightDefs defs = new WeightDefs(dir);
		Assert.Equal(1, defs.getWeightList.Count);
		WeightType w = defs.getWeightDefinition(0);
		Assert.Equal("Scale A", w.Weightname);
		Assert.Equal("Test scale", w.Description);
		Assert.Equal("chr$(2)", w.StartChar);
		Assert.Equal("chr$(3)", w.StopChar);
		Assert.Equal(4, w.StartPos);
		Assert.Equal(6, w.StrLength);
		Assert.Equal("chr$(10)", w.SkipChars);
		Assert.Equal(20, w.Maxchars);
		Assert.Equal(25, w.StableCount);
		Assert.Equal(5, w.UnstableCount);
		Assert.Equal(0.005, w.Graduation);
	}

	[Fact]
	public void WeightDefsCreatesAMissingFolder()
	{
		string dir = TempDir();
		// Constructing on a missing folder creates it and gives an empty list.
		WeightDefs defs = new WeightDefs(dir);
		Assert.True(Directory.Exists(dir));
		Assert.Empty(defs.getWeightList);
	}

	[Fact]
	public void PrintComSubIsANumberedSubroutine()
	{
		// The trailing carriage return is trimmed before the split, so no empty last line is left.
		string[] lines = new pcapplicator.printcom().getPrintComSub().TrimEnd('\r').Split('\r');
		Assert.StartsWith("500000000 ", lines[0]);
		Assert.Equal("500001200 RETURN", lines[lines.Length - 1]);
		// Each line must start with a nine-digit number, 5000 and five more digits, followed by a
		// space.
		foreach (string l in lines)
			Assert.Matches(@"^5000\d{5} ", l);
	}

	[Fact]
	public void TagParserTurnsTagsIntoPrinterCode()
	{
		// Each tag sits quoted in a PRTXT line; the expected code turns <price>#00012.50 into a
		// QPerPrice$ assignment of 12.50, and <useby>#014 into 14 days for DATEADD$.
		string label = "PRPOS 10,20\rPRTXT \"<weight>\"\rPRPOS 10,40\rPRTXT \"<price>#00012.50\"\r"
			+ "PRPOS 10,60\rPRTXT \"<useby>#014\"\rPRTXT \"<packdate>\"\rPRTXT \"<serial>\"\r";
		string code = new tagParser(label).getNewLabelstring();
		Assert.Contains("PRTXT QWeight$\r", code);
		Assert.Contains("PRPOS 10,40\rQPerPrice$=\"12.50\"\rif(QFastPrice$<>\"0\") then QPerPrice$=QFastPrice$\rPRTXT QPerPrice$\r", code);
		Assert.Contains("IF FUSEBYL$(QStep%)=\"0\" THEN QUseByDate%=14\rPRTXT DATEADD$(QPackDate2$,QUseByDate%,\"F\")\r", code);
		Assert.Contains("PRTXT QPackDate$\r", code);
		Assert.Contains("PRTXT STR$(QBatch%)\r", code);
		// No quoted tag may remain after replacement.
		Assert.DoesNotContain("\"<", code);
		// A tag that no replacement takes is left as it is.
		string untaken = "PRTXT \"<useby>\"\rPRBAR \"<resetdata>\"\r";
		// Run on a task with a 10 s limit, so a parse that never returns fails the test instead of
		// stopping the run.
		System.Threading.Tasks.Task<string> parse = System.Threading.Tasks.Task.Run(() => new tagParser(untaken).getNewLabelstring());
		Assert.True(parse.Wait(10000));
		Assert.Equal(untaken, parse.Result);
	}

	[Fact]
	public void TagParserFillsTheTemplateTags()
	{
		tagParser p = new tagParser();
		// The template fields are joined by |, so after filling each part can be checked on its
		// own through Split.
		string main = "<enterSub><howmanylabels>|<selectsumlabel><howmanysumlabels>|<labelnames>|<datacatch>|1750 QCode$ = \"\" :|1770 QMinGrad$ = \"0.040\"|<FORMAT DATE$>|<FORMAT TIME$>";
		// 2 labels and 1 sum label: parts[0] gets one GOTO line for each label step plus the count
		// 2, and parts[1] one sum-label line plus 1.
		main = p.newMain(main, 2, 1);
		main = p.getLabenamesSub(main, new System.Collections.ArrayList { "fish", "meat" });
		main = p.getDatacatchSub(main, 2);
		main = p.setACCESSCODE(main, "1234");
		main = p.addGraduationValue(main, 0.002);
		// An empty date format gives DD.MM.YYYY, as parts[6] expects.
		main = p.setDateTimeFormat(main, "", "HH:MM");
		string[] parts = main.Split('|');
		Assert.Equal("51101 IF QStep% = 0 THEN GOTO 1000000\r51102 IF QStep% = 1 THEN GOTO 2000000\r2", parts[0]);
		Assert.Equal("99650 IF QSumlb% = 0 THEN GOTO 3000000\r1", parts[1]);
		Assert.Equal("85000 DIM LABELN$(2)\r85002 LABELN$(0)=\"FISH\"\r85003 LABELN$(1)=\"MEAT\"\r", parts[2]);
		Assert.StartsWith("87000 DIM COUNTL$(2)\r", parts[3]);
		Assert.Contains(":FUSEBYL$(1)= \"0\":", parts[3]);
		Assert.Equal("32320 QCode$ = \"1234\" :", parts[4]);
		Assert.Equal("1770 QMinGrad$ = \"0.002\"", parts[5]);
		Assert.Equal("FORMAT DATE$ \"DD.MM.YYYY\"", parts[6]);
		Assert.Equal("FORMAT TIME$ \"HH:MM\"", parts[7]);
	}

	[Fact]
	public void ComsetGosubTargetsTheSecondReadBufferLine()
	{
		string code = new csPrinterCode().getComsetCode(2, 100, "chr$(2)", "\"\"", 20, 4, 6);
		Assert.Contains("102 ON COMSET 2 GOSUB 110 ", code);
		Assert.Contains("\r110 'ReadBuffer:\r111 INE$= COMBUF$(2)\r", code);
		Assert.Contains("113 QWeight$ = MID$(INE$,4,6)\r", code);
	}

	[Fact]
	public void AddLineNrNumbersFromTheStartValue()
	{
		// The two non-empty lines get 10 and 12; the empty line between them leaves no line in the
		// output.
		Assert.Equal("10 a\r12 b\r", new csPrinterCode().addLineNr("a\r\rb\r", 10));
	}

	[Fact]
	public void LogwriterWritesTheFileOnlyFromLogLevelTwo()
	{
		// The log file sits beside the executable, and its level comes from the loglevel value
		// under HKLM Software\RunLabel.
		string log = Path.Combine(Application.StartupPath, "runlabellog.txt");
		Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.CreateSubKey("Software\\RunLabel");
		try
		{
			File.Delete(log);
			key.DeleteValue("loglevel", false);
			// With no loglevel value nothing is written.
			new Label_Designer.csUtil().logwriter("no level");
			Assert.False(File.Exists(log));
			Label_Designer.csManageRegistry.saveSettingsToRegistry("loglevel", "2");
			new Label_Designer.csUtil().logwriter("level two");
			// Both csUtil classes, in two namespaces, write to the same file, and the second call
			// does not remove the first line.
			new Label.Designer.Controls.csUtil().logwriter("level two again");
			string text = File.ReadAllText(log);
			Assert.Contains("  --  level two", text);
			Assert.Contains("  --  level two again", text);
		}
		finally
		{
			// loglevel is removed again, so other tests start with no level.
			key.DeleteValue("loglevel", false);
			File.Delete(log);
		}
	}
}
