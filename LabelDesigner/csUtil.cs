/*
 * Provides helpers to test whether a value parses as a number, to write a string to a file next to
 * the executable in code page 1252, and to append timestamped lines to runlabellog.txt. Both
 * logwriter overloads read the "loglevel" registry setting on every call to choose between
 * appending to the log file and printing only to the console. dumpToFile reports its own write
 * failures through logwriter.
 */
using System;
using System.IO;
using System.Globalization;

using System.Windows.Forms;//application.startuppath



namespace Label_Designer
{
    public class csUtil
    {
       
        public csUtil()
        {
        }

        public bool IsNumeric(object ValueToCheck)
        {
            double Result = 0;
            string TestValue = Convert.ToString(ValueToCheck);
            // NumberStyles.Any with a null provider follows the current culture, so group
            // separators, currency symbols, exponents and parentheses are accepted, e.g. "(3)"
            // parses as -3; a null argument becomes an empty string and yields false.
            bool CT = Double.TryParse(TestValue, NumberStyles.Any, null, out Result);
   
            return CT;
        }

        public void dumpToFile(String s,String filename)
        {
            string filepath = Application.StartupPath + "\\" + filename;

            StreamWriter outs = null;
            System.Text.Encoding cp1252Encoding = null;

            // Find the code page encoding
            foreach (var e in System.Text.Encoding.GetEncodings())
            {
                System.Text.Encoding enc = e.GetEncoding();
                if (enc.CodePage == 1252)
                {
                    cp1252Encoding = enc;
                    break;
                }
            }

            try
            {
                // Each bare carriage return becomes CR LF, but an existing pair also grows, e.g.
                // "A\r\nB" becomes "A\r\n\nB".
                s = s.Replace("\r", "\r\n");
                // The false argument overwrites any existing file rather than appending to it.
                outs = new StreamWriter(filepath, false, cp1252Encoding);
                
                outs.Write(s);
                outs.Close();
            }
            catch (Exception x) { 
                Console.WriteLine("util.dumpToFile: " + x.Message);
                // The failure reaches the log file only if this option level is above 0 and
                // logwriter's own registry check also passes.
                if (Label.Designer.Controls.csOptions.LogLevel>0) logwriter("util.dumpToFile: " + x.Message + ", support information: appPath= " + filepath);
                if (outs != null) 
                    outs.Close();
                

            }
            finally
            { 
                if (outs != null)
                    outs.Close();
              
            }

        }

        public void logwriter(string ltekst)
        {


            bool logenabled = false;

            //when no logsettings file is present the logging procedure may cause a freeze when en registry account is used...
            // catch this error
            try
            {
                // A missing, unreadable or non-numeric setting throws here and is swallowed,
                // leaving logging off so the text only goes to the console.
                if (Convert.ToInt32(csManageRegistry.loadSettingsFromRegistry("loglevel")) > 1)
                    logenabled = true;
            }
            catch { }
            if (logenabled)
            {
                string filepath = System.Windows.Forms.Application.StartupPath+@"\runlabellog.txt";
                
                string date = System.DateTime.Now.ToString();
                string logstring = date + "  --  " + ltekst;
                StreamWriter outs = null;
                
                try
                {
                    // The file is opened in append mode and closed again on every call, so each
                    // message costs one open and one write.
                    outs = new StreamWriter(filepath, true, System.Text.Encoding.Default);
                    outs.WriteLine(logstring);
                    outs.Close();
                    Console.WriteLine("[log] " + logstring);
                }
                catch (Exception x)
                {
                    Console.WriteLine("util.logwriter: " + x.Message);
                    if (outs != null)
                        outs.Close();
                 
                }
                finally
                {    
                    if (outs != null)
                        outs.Close();
                }

            }
            else
            {
                // Without file logging the text is printed without the timestamp.
                Console.WriteLine("[log] " + ltekst);
            }


        }

        public void logwriter(Exception ex, string ltekst)
        {


            bool logenabled = false;

            //when no logsettings file is present the logging procedure may cause a freeze when en registry account is used...
            // catch this error
            try
            {
                // The threshold here is 0 rather than 1, so at level 1 exception entries are
                // written to the file while plain messages are not.
                if (Convert.ToInt32(csManageRegistry.loadSettingsFromRegistry("loglevel")) > 0)
                    logenabled = true;
            }
            catch { }
            if (logenabled)
            {
                string filepath = System.Windows.Forms.Application.StartupPath + @"\runlabellog.txt";
                
                string date = System.DateTime.Now.ToString();
                string logstring = date + "  --  " + ltekst;
                StreamWriter outs = null;
                
                try
                {
                    outs = new StreamWriter(filepath, true, System.Text.Encoding.Default);
                    // The exception's message follows the caller's text on the same line.
                    outs.WriteLine(logstring + " Message: " + ex.Message);
                    outs.Close();
                    Console.WriteLine("[log] " + logstring + " Message: " + ex.Message);
                }
                catch (Exception x)
                {
                    Console.WriteLine("util.logwriter: " + x.Message);
                    if (outs != null)
                        outs.Close();
                    
                }
                finally
                {             
                    if (outs != null)
                        outs.Close();         
                }


            }
            else
            {
                Console.WriteLine("[log] " + ltekst + " Message: " + ex.Message);
            }


        }

       
    }//end of class
}
