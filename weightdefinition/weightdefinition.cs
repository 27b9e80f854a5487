/*
 * Loads weighing-device definitions from XML files in one folder into WeightType objects, and
 * provides logging and registry-setting helpers. The WeightDefs constructor makes sure the folder
 * exists, then parses every matching file into a list that callers read by index. Each file's
 * DeviceClass element supplies the name and description, and its StreamDefinition element supplies
 * the stream settings by child position. Every logwriter call reads "loglevel" again through
 * csManageRegistry, under LocalMachine Software\RunLabel, to decide whether to write to a file
 * beside the executable or only to the console.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using Microsoft.Win32;


namespace weightdefinition
{
	/// <summary>
	/// Every WeightType that WeightDefs adds has had all of these fields set from its file, so the
	/// initial values below matter only for instances built elsewhere.
	/// </summary>
	public class WeightType
        {
		private string startChar = "";
		private string stopChar = "";
		private int startPos = 0;
		private int strLength = 0;
		private string weightname = "";
		private string skipChars="";
		private int maxchars = 0;
		private string description="";
		private int stableCount = 30;
		private int unstableCount = 10;
		private double graduation = 0.002;
		
		public WeightType() {
			
		}

		public double Graduation {
			get {return graduation;}
			set {graduation = value;}
		}
		
		public int StableCount {
			get {return stableCount;}
			set {stableCount = value;}
		}
		
		public int UnstableCount {
			get {return unstableCount;}
			set {unstableCount = value;}
		}
		
		public int Maxchars {
			get {return maxchars;}
			set {maxchars = value;}
		}


		public int StartPos {
			get {return startPos;}
			set {startPos = value;}
		}

		public int StrLength {
			get {return strLength;}
			set {strLength = value;}
		}

			public string Description {
			get {return description;}
			set {description = value;}
		}

		
		public string Weightname {
			get {return weightname;}
			set {weightname = value;}
		}

		public string SkipChars {
			get {return skipChars;}
			set {skipChars = value;}
		}

		public string StopChar {
			get {return stopChar;}
			set {stopChar = value;}
		}

		public string StartChar {
			get {return startChar;}
			set {startChar = value;}
		}
	}
	
	

	
    #region csUtil

    public class csUtil
    {
        #region Constructor

        public csUtil()
        {
        }
        #endregion

        /// <summary>
        /// Any object is turned into a string first, so null becomes an empty string and yields
        /// false; parsing uses the current culture with NumberStyles.Any, so whether "1,5" counts
        /// depends on the machine's culture.
        /// </summary>
        public bool IsNumeric(Object ValueToCheck)
        {
            double DummyOutPutVar;
            string strValueToCheck = System.Convert.ToString(ValueToCheck);
            bool IsSucceed = Double.TryParse(strValueToCheck, System.Globalization.NumberStyles.Any, null, out DummyOutPutVar);
            return IsSucceed;
        }

        /// <summary>
        /// The log level is read from the registry on every call; only a level of 2 or more sends
        /// the text to the file. A missing value comes back as "-1", and unconvertible text is
        /// caught, so both leave the output on the console.
        /// </summary>
        public void logwriter(string ltekst)
        {
					bool debug=false;
					
			try {
				int loglevel = System.Convert.ToInt32(new csManageRegistry().loadSettingsFromRegistry("loglevel"));
				if (loglevel > 1) 
					debug = true;
				
			} catch {}
					
            if (debug == true) {

                string logfile = Application.StartupPath + "\\RunLabellog.txt";
                String logTxt = DateTime.Now.ToString() + "  --  " + ltekst;
                StreamWriter logfileWriter = null;

                try {
                    // The file is opened in append mode with ASCII encoding, so any non-ASCII
                    // character is written as '?'.
                    logfileWriter = new StreamWriter(logfile, true, System.Text.Encoding.ASCII);
                    logfileWriter.WriteLine(logTxt);
                    logfileWriter.Close();
                    Console.WriteLine("[log] " + logTxt);
                } catch (Exception ex) {
                    Console.WriteLine("util.logwriter: " + ex.Message);

                    if (logfileWriter != null)
                        logfileWriter.Close();
                } finally {
                    if (logfileWriter != null)
                        logfileWriter.Close();
                }

            } else {
                Console.WriteLine("[log] " + ltekst);
            }
        }

        /// <summary>
        /// This overload uses a lower threshold (&gt; 0), so at loglevel 1 exception messages reach
        /// the file while plain messages from the other overload do not.
        /// </summary>
        public void logwriter(Exception ex,string ltekst)
        {
								bool debug=false;
					
			try {
				int loglevel = System.Convert.ToInt32(new csManageRegistry().loadSettingsFromRegistry("loglevel"));	
				if (loglevel > 0) 
					debug = true;
				
			} catch {}
					
            if (debug == true) {

                string logfile = Application.StartupPath + "\\RunLabellog.txt";
                String logTxt = DateTime.Now.ToString() + "  --  " + ltekst;
                StreamWriter logfileWriter = null;

                try {
                    logfileWriter = new StreamWriter(logfile, true, System.Text.Encoding.ASCII);
                    logfileWriter.WriteLine(logTxt + " Message: " + ex.Message);
                    logfileWriter.Close();
                    Console.WriteLine("[log] " + logTxt + " Message: " + ex.Message);
                } catch (Exception exc) {
                    Console.WriteLine("util.logwriter: " + exc.Message);

                    if (logfileWriter != null)
                        logfileWriter.Close();
                } finally {
                    if (logfileWriter != null)
                        logfileWriter.Close();
                }
           }
           else {
               Console.WriteLine("[log] " + ltekst + " Message: " + ex.Message);
           }
        }
    }
	#endregion
	
	/// <summary>
	/// Definitions are loaded once, in the constructor; nothing reloads them later.
	/// </summary>
	public class WeightDefs
	{
		private string path = "";
		private ArrayList weightdefs = new ArrayList();
		private csUtil util = new csUtil();
		
		public WeightDefs(string p)
		{
			path = p;
			// If the folder can neither be found nor created, loading is skipped and the list
			// stays empty.
			if (createFolder())
				loadFiles(path);
			util.logwriter("WeightDefs path = " + path);
		}
		
		// create single file folder 
		private bool createFolder() 
		{
		   try {
    		   	DirectoryInfo userdir = new DirectoryInfo(path);
				if (! userdir.Exists) {
					Console.WriteLine("Creating weightdef folder!");
					userdir.Create();
					util.logwriter("WeightDefs: Creating weightdef folder!");
				}
				Console.WriteLine("Weightdef folder OK!");
				return true;
			} catch {
				return false;
			}
		}
		
		/// <summary>
		/// This returns the internal list itself, not a copy, so changes made by a caller affect
		/// this instance.
		/// </summary>
		public ArrayList getWeightList {get {return weightdefs;}}

		/// <summary>
		/// indx must be from 0 to Count-1, otherwise the ArrayList indexer throws; positions follow
		/// the file order only among files that loaded successfully.
		/// </summary>
		public WeightType getWeightDefinition(int indx){
			return (WeightType)weightdefs[indx];
		}

		private void loadFiles (string folder)
		{
			WeightType mydef = null;
			XmlDocument doc = new XmlDocument();
			util.logwriter("WeightDefs: tries to load weightdefsfiles!");
			XmlNodeList nodeList;
			XmlNodeList streamdef;
			int count=0;
			weightdefs.Clear();
			
			// The pattern also matches longer extensions that begin with "def".
			string[] files = Directory.GetFiles(folder, "*.def*");
			for (int i = 0; i < files.Length; i++) {
				try {
					mydef = new WeightType();
					// The count goes up before parsing, so it counts matching files rather than
					// loaded ones; the message below appears only when no file matches at all.
					count ++;
					string filepath = files[i];
					string filename = filepath.Substring(filepath.LastIndexOf("\\") + 1);
					// One XmlDocument is reused for every file; each Load replaces the previous
					// content.
					doc.Load(filepath);
					nodeList = doc.GetElementsByTagName("DeviceClass");
					Console.WriteLine("Name: " + nodeList[0].InnerText);
					streamdef = doc.GetElementsByTagName("StreamDefinition");
					Console.WriteLine("streamdef: " + streamdef[0].ChildNodes[0].InnerText);
					// Values are read by child position, not by element name: DeviceClass children
					// 0–1 and StreamDefinition children 0–8 must appear in this exact order.
					// Comment nodes count as children and shift the positions. A missing child or
					// a non-numeric value throws, and the whole file is skipped.
					mydef.Weightname = nodeList[0].ChildNodes[0].InnerText;
					mydef.Description = nodeList[0].ChildNodes[1].InnerText;
					mydef.StartChar = streamdef[0].ChildNodes[0].InnerText;
					mydef.StopChar = streamdef[0].ChildNodes[1].InnerText;
					mydef.StartPos = System.Convert.ToInt32(streamdef[0].ChildNodes[2].InnerText);
					mydef.StrLength = System.Convert.ToInt32(streamdef[0].ChildNodes[3].InnerText);
					mydef.SkipChars = streamdef[0].ChildNodes[4].InnerText;
					mydef.Maxchars = System.Convert.ToInt32(streamdef[0].ChildNodes[5].InnerText);
					mydef.StableCount = System.Convert.ToInt32(streamdef[0].ChildNodes[6].InnerText);
					mydef.UnstableCount = System.Convert.ToInt32(streamdef[0].ChildNodes[7].InnerText);
					// A decimal point or comma is read the same in every culture.
					mydef.Graduation = System.Convert.ToDouble(streamdef[0].ChildNodes[8].InnerText.Replace(',', '.'), System.Globalization.CultureInfo.InvariantCulture);
					util.logwriter("WeightDefs: " + mydef.Weightname + " is ok!");
					
					// The definition is added only after all eleven fields have parsed, so a
					// partly read file never enters the list.
					weightdefs.Add(mydef);
				} catch (Exception ex) {
					Console.WriteLine("lsHostfiles: " + ex.ToString());
					util.logwriter(ex,"weightdef.loadFiles");
				}			
			}
			if (count == 0)
				Console.WriteLine("There is no weightdefinition availaible!");
		}
	}
	
	public class csManageRegistry
    {

        public csManageRegistry()
        {

        }

        // save key to registry
        public void saveSettingsToRegistry(string key, string valu)
        {
            RegistryKey rKey;
            // Need to add registry subkey      
            rKey = Registry.LocalMachine.CreateSubKey("Software\\RunLabel");
            // Set value using key/val pair     
            try
            {
                // The value is always stored as a string.
                rKey.SetValue(key, valu);
                rKey.Flush();
            }
            catch (Exception ex)
            {
                 Console.WriteLine("saveSettingsToRegistry: " + ex.ToString());
            }
        }

        // retrieve key from registry
        public String loadSettingsFromRegistry(string key)
        {
            RegistryKey rKey;
            // "-1" is returned when the read fails. For example, GetValue yields null for an
            // absent name, so ToString throws, and the exception is caught below.
            String valu = "-1";
            // Need to add subkey for program      
            rKey = Registry.LocalMachine.CreateSubKey("Software\\RunLabel");
            Console.WriteLine("Loading regkey : " + key);
            // Retrieve keyvalue using keyvalu pair    
            try
            {
                valu = rKey.GetValue(key).ToString();
 
            }
            catch (Exception ex)
            {
                Console.WriteLine("loadSettingsFromRegistry: " + ex.ToString());
            }
            return valu;
        }
    }
}
