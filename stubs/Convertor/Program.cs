// Stand-in for Label.Designer.Convertor.exe: "file.pcx -j --o outputfolder" writes
// outputfolder/file.jpg. The image work is handed on to ImageMagick's convert.
using System;
using System.Diagnostics;
using System.IO;

static class Program
{
	static int Main(string[] args)
	{
		string input = null;
		string output = ".";
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--o" && i + 1 < args.Length) output = args[++i];
			else if (!args[i].StartsWith("-")) input = args[i];
		}
		if (input == null)
		{
			Console.Error.WriteLine("usage: Label.Designer.Convertor file.pcx -j --o outputfolder");
			return 2;
		}
		// The program runs on Windows paths; here they are Linux paths.
		input = input.Replace('\\', '/');
		output = output.Replace('\\', '/');
		Directory.CreateDirectory(output);
		string jpg = Path.Combine(output, Path.GetFileNameWithoutExtension(input) + ".jpg");
		ProcessStartInfo info = new ProcessStartInfo("convert", "\"" + input + "\" \"" + jpg + "\"");
		info.UseShellExecute = false;
		Process convert = Process.Start(info);
		convert.WaitForExit();
		return convert.ExitCode;
	}
}
