/*
 * Provides helpers for the label designer: a numeric check, PCX-to-JPG conversion through an
 * external converter program, dumping a string to a file, and logging. All paths are built from
 * the application's startup folder. Both logwriter overloads re-read the "loglevel" registry
 * setting on every call and either append a timestamped line to runlabellog.txt or only echo to
 * the console, and the other methods report through them.
 */
namespace Label.Designer.Controls
{
    using System;
    using System.Text;
    using System.Windows.Forms;

    using System.IO;

    public class csUtil
    {

        public csUtil()
        {
        }

        /// <summary>
        /// Parses the value's string form with NumberStyles.Any and the current culture, so inputs
        /// like "1e3" or ones with thousands separators count as numeric; null becomes an empty
        /// string and yields false.
        /// </summary>
        public Boolean IsNumeric(Object ValueToCheck)
        {
            double result;
            string stringValuetocheck = Convert.ToString(ValueToCheck);
            var valid = Double.TryParse(stringValuetocheck,
                                        System.Globalization.NumberStyles.Any,
                                        null, out result);
            return valid;
        }

        public Boolean convertToJPG(string pcxfile)
        {
            System.Console.WriteLine("Init ConvertToJPG file " + pcxfile);
            try
            {
                System.Diagnostics.Process process = new System.Diagnostics.Process();
                logwriter("starting converting to jpg, file " + pcxfile);
                // Runs the converter next to the application with the quoted PCX path, -j, and --o
                // pointing at the Images subfolder; the exit code is not read, so true only means
                // the process started and ended.
                process.StartInfo = new System.Diagnostics.ProcessStartInfo(Application.StartupPath + "\\Label.Designer.Convertor.exe");
                // The file and the folder are quoted because the startup path may contain spaces.
                process.StartInfo.Arguments = " \"" + pcxfile + "\" -j --o \"" + Application.StartupPath + "\\Images\"";
                new csUtil().logwriter("process.StartInfo:" + process.StartInfo.FileName);
                new csUtil().logwriter("process.StartInfo.Arguments: " + process.StartInfo.Arguments);
                process.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
                process.Start();
                // Blocking here lets the caller use the converter's output as soon as this
                // returns.
                process.WaitForExit();
                process.Dispose();
                logwriter("successfully converted");
                return true;
            }
            catch (Exception ex)
            {
                // Failures such as a missing converter executable end here, are logged through the
                // exception overload and return false.
                logwriter(ex, "convertToJPG: file " + pcxfile);
                return false;
            }

        }
        public void dumpToFile(string s, string filename)
        {
            // The file is overwritten, not appended to, and ASCII encoding turns any non-ASCII
            // character into '?'.
            string appPath = Application.StartupPath + "\\" + filename;
            StreamWriter sw = null;

            try
            {
                sw = new StreamWriter(appPath, false, System.Text.Encoding.ASCII);
                sw.Write(s);
                sw.Close();
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("util.dumpToFile: " + ex.Message);
                // Gated by csOptions.LogLevel, after which logwriter applies its own registry
                // check before anything reaches disk.
                if (csOptions.LogLevel > 0) logwriter("util.dumpToFile: " + ex.Message + ", support information: appPath= " + appPath);
                if (sw != null) sw.Close();
            }
            finally
            {
                if (sw != null) sw.Close();
            }

        }

        public void logwriter(string ltekst)
        {

            Boolean isLog = false;

            try
            {
                // If reading or converting the setting fails, the exception is swallowed and the
                // message only goes to the console.
                int iLval = Convert.ToInt32(Label_Designer.csManageRegistry.loadSettingsFromRegistry("loglevel"));
                // Plain messages need a level above 1, exceptions above 0, so level 1 keeps only
                // errors in the file and level 2 keeps both.
                if (iLval > 1) isLog = true;
            }
            catch { };
            if (isLog)
            {
                string appPath = Application.StartupPath + "\\runlabellog.txt";
                string outputstring = DateTime.Now.ToString() + "  --  " + ltekst;

                StreamWriter sw = null;

                try
                {
                    // Append mode makes the log grow across runs.
                    sw = new StreamWriter(appPath, true, System.Text.Encoding.ASCII);
                    sw.WriteLine(outputstring);
                    sw.Close();
                    Console.WriteLine("[log] " + outputstring);
                }
                catch (Exception ex)
                {
                    System.Console.WriteLine("util.logwriter: " + ex.Message);
                    if (sw != null) sw.Close();
                }
                finally
                {
                    if (sw != null) sw.Close();
                }
            }
            else
            {
                Console.WriteLine("[log] " + ltekst);
            }
        }

        /// <summary>
        /// Same flow as the plain overload, with the lower threshold and the exception's message
        /// added to the file and console lines.
        /// </summary>
        public void logwriter(Exception ex, string ltekst)
        {
            Boolean isLog = false;
            try
            {
                int iLval = Convert.ToInt32(Label_Designer.csManageRegistry.loadSettingsFromRegistry("loglevel"));
                if (iLval > 0) isLog = true;
            }
            catch { };
            if (isLog)
            {
                string appPath = Application.StartupPath + "\\runlabellog.txt";
                string outputstring = DateTime.Now.ToString() + "  --  " + ltekst;
                StreamWriter sw = null;

                try
                {
                    sw = new StreamWriter(appPath, true, System.Text.Encoding.ASCII);
                    sw.WriteLine(outputstring + " Message: " + ex.Message);
                    sw.Close();
                    Console.WriteLine("[log] " + outputstring + " Message: " + ex.Message);
                }
                catch (Exception ex2)
                {
                    System.Console.WriteLine("util.logwriter: " + ex2.Message);
                    if (sw != null) sw.Close();
                }
                finally
                {
                    if (sw != null) sw.Close();
                }
            }
            else
            {
                Console.WriteLine("[log] " + ltekst + " Message: " + ex.Message);
            }
        }

    }
}
