/*
 * Turns a label program written with quoted tags into text-wedge code, and fills placeholders in a
 * main program. Passing label text to the constructor runs replaceTag, and getNewLabelstring
 * returns the result: tags become variable names or code lines, and Danish letters become CHR$
 * calls. The other public get, set, new and add methods take the main program text and return a
 * copy with one group of placeholders replaced by numbered generated lines, counts, names or setup
 * values. getImageFiles and getFontFiles scan program text for image and font names and gather
 * them in one list held by the instance.
 */
using System;
using System.Collections;


namespace Label_Designer
{
    public class tagParser
    {
        /// <summary>
        /// The defines for text-wedge language
        /// </summary>
        /// <summary>
        /// The define fo product weight in the text-wedge language
        /// </summary>
        private const string WEIGHT = "\"<weight>\"";
        /// <summary>
        /// The define for the product varibale price in the text-wedge language
        /// </summary>
        private const string PRICE = "\"<price>";
        /// <summary>
        /// The define for the product not visible price in the text-wedge language
        /// </summary>
        private const string PRICENOTVISIBLE = "\"<notvisibleprice>\"";
        /// <summary>
        /// The define for the product packdate in the text-wedge language
        /// </summary>
        private const string PACKDATE = "\"<packdate>\"";
        /// <summary>
        /// The define for the product batch in the text-wedge language
        /// </summary>
        private const string BATCH = "\"<serial>\"";
        /// <summary>
        /// The define for the plu/itemnumber in the text-wedge language
        /// </summary>
        private const string PRODREF = "\"<prodref>\"";
        /// <summary>
        /// The define for the product useby in the text-wedge language
        /// </summary>
        private const string USEBY = "\"<useby>";
        /// <summary>
        /// The define for the products sumprice in the text-wedge language
        /// </summary>
        private const string SUMPRICE = "\"<sumprice>\"";
        /// <summary>
        /// The define for the text-wedge label program
        /// </summary>
        private const string TAG = "PRTXT";
        /// <summary>
        /// The define for a line in the label program
        /// </summary>
        private const string LIT = "\"";
        /// <summary>
        /// The define for the date format 
        /// </summary>
        private const string DATEFORMAT = "\"DF#\"";
        /// <summary>
        /// The define for the weight format
        /// </summary>
        private const string WEIGHTFORMAT = "\"WF#\"";
        /// <summary>
        /// Define for the timestamp tag in the label program (text file)
        /// </summary>
        private const string TIMESTAMP = "\"<timestamp>\"";
        /// <summary>
        /// Define for the time format tag in the label program (text file)
        /// </summary>
        private const string TIMEFORMAT = "\"TF#\"";
        /// <summary>
        /// Define for the picture tag in the label program (text file)
        /// </summary>
        private const string PICTURE = "PRTXT \"<picture>#";
		/// <summary>
		/// Tag-to-code pairs: replaceTag swaps each quoted tag, quotes included, for its CODE
		/// expression, so PRTXT "&lt;productname&gt;" prints LABELN$(QStep%) rather than literal
		/// text.
		/// </summary>
		private const string PRODUCTNR = "\"<productnr>\"";
		private const string PRODUCTNAME = "\"<productname>\"";
		private const string SUMTOTAMOUNT="\"<totalsumamount>\"";
		private const string SUMTOTWEIGHT="\"<totalsumweight>\"";
		private const string SUMTOTPRICE="\"<totalsumprice>\"";
		private const string RESETDATA="\"<resetdata>\"";
		private const string CODEPRODUCTNR="STR$(QStep%+1)";
		private const string CODEPRODUCTNAME="LABELN$(QStep%)";
		private const string CODETOTSUMAMOUNT="CL$";
		private const string CODETOTSUMWEIGHT="WL$";
		private const string CODETOTSUMPRICE="SUML$";
		private const string CODERESETDATA="ResData%=1";

		/// <summary>
		/// Placeholders without quotes, which the main-program methods replace with counts,
		/// generated lines or setup values.
		/// </summary>
		private const string ENTERSUB = "<enterSub>";
		private const string LABELSCOUNT = "<howmanylabels>";
		private const string RECBUFFER = "<recbuffer>";
		private const string DATACATCH = "<datacatch>";
		private const string STARTADJ = "<startadj>";
		private const string STOPADJ = "<stopadj>";
		private const string XSTART = "<xstart>";
		private const string CONTRAST = "<contrast>";
		private const string CODEWEIGHT = "QWeight$";
		private const string CODEPRICE = "QPerPrice$";
		private const string CODEBATCH = "STR$(QBatch%)";
		private const string CODEPRODREF = "QProdRef$";
		private const string CODEPACKDATE = "QPackDate$";
		private const string CODEUSEBY = "DATEADD$(QPackDate2$,QUseByDate%,\"F\")";
		private const string CODEUSEBYDATE = "IF FUSEBYL$(QStep%)=\"0\" THEN QUseByDate%=";
		private const string CODESUMPRICE = "FLOATCALC$ (QWeight$,\"*\",QPerPrice$,2)";
		private const string CODEPRICEVAR = "QPerPrice$=";
		private const string CODETIMESTAMP = "TIME$(\"F\")";
		private const string CODENOTVISIBLEPRICE="novis$";
		private const string CODEPICTURE = "PRIMAGE \"";
		/// <summary>
		/// These tags sit inside a quoted literal, and their code forms close the literal, append a
		/// variable and reopen it: PRTXT "X&lt;-kr-&gt;Y" becomes PRTXT "X"+PVALUE$+"Y". The three
		/// price tags all give PVALUE$ and the three weight tags give WVALUE$.
		/// </summary>
		private const string PRICEVALUEORE = "<-ore->";
		private const string PRICEVALUE10ORE = "<-10ore->";
		private const string PRICEVALUEKR = "<-kr->";
		private const string PRICEPREFIX = "<pprefix>";
		private const string WEIGHTVALUEGRAM = "<-gram->";
		private const string WEIGHTVALUE10GRAM = "<-10gram->";
		private const string WEIGHTVALUE100GRAM = "<-100gram->";
		private const string WEIGHTPREFIX = "<wprefix>";
		private const string CODEPRICEVALUEORE = "\"+OER$+\"";
		private const string CODEPRICEVALUE10ORE = "\"+TIO$+\"";
		private const string CODEPRICEVALUEKR = "\"+KR$+\"";
		private const string CODEPRICEPREFIX = "\"+PRPREFIX$+\"";
		private const string CODEWEIGHTVALUEGRAM = "\"+WINGRAM$+\"";
		private const string CODEWEIGHTVALUE10GRAM = "\"+WIN10GRAM$+\"";
		private const string CODEWEIGHTVALUE100GRAM = "\"+WIN100GRAM$+\"";
		private const string CODEWEIGHTPREFIX = "\"+WPREFIX$+\"";
		private const string CODEPRICEBARVALUE = "\"+PVALUE$+\"";
		private const string CODEWEIGHTBARVALUE = "\"+WVALUE$+\"";
		/// <summary>
		/// Letters are spliced out of their literal the same way, as "+CHR$(n)+".
		/// </summary>
		private const string AE = "\"+CHR$(198)+\"";
		private const string ae = "\"+CHR$(230)+\"";
		private const string OE = "\"+CHR$(216)+\"";
		private const string oe = "\"+CHR$(248)+\"";
		private const string AA = "\"+CHR$(197)+\"";
		private const string aa = "\"+CHR$(229)+\"";
		private const string CODEIFFASTPRICE = "if(QFastPrice$<>\"0\") then QPerPrice$=QFastPrice$\r";
		/// <summary>
		/// Input label text and its converted form; only the one-argument constructor sets them.
		/// </summary>
		private string labelstring="";
        private string newlabel="";
		/// <summary>
		/// tmp holds the last font name getFontFiles added, so a name repeated right after itself
		/// is added once. fi and start hold the current name and its position.
		/// </summary>
		private string tmp=string.Empty;
		private string fi="";
		private int start=0;
		/// <summary>
		/// getImageFiles and getFontFiles both append here and nothing clears it, so later calls on
		/// one instance keep earlier names.
		/// </summary>
		private ArrayList tmplist = new ArrayList();

		public tagParser()
		{
			tmp=string.Empty;
		}

        public tagParser(string lb)
        {
            labelstring = lb;
            newlabel = replaceTag(labelstring);
        }

		public string getDummyVariables()
		{  
			// Fixed values for variables that replaceTag's output reads; the sum-price code, for
			// instance, multiplies QWeight$ by QPerPrice$.
			string ll="";
			ll+="QWeight$ = \"0.199\"\r";
			ll+="QFastPrice$ = \"99.90\"\r";
			ll+="QPerPrice$ = \"99.90\"\r";
			ll+="QPackDate$ = \"01.01.2007\"\r";
			ll+="QUseByDate% = 20\r";
			return ll;
		}


		public string getNewLabelstring()
		{
			return newlabel;
		}

        /// <summary>
        /// Runs every replacement again until one pass changes nothing. A tag that no
        /// replacement takes, such as a reset or use-by tag away from "PRTXT " or the use-by tag
        /// without its day count, is left as it is. Several checks use IndexOf &gt; 0, so a tag at
        /// the very first character is not replaced by them.
        /// </summary>
        private string replaceTag(string tmp)
        {
	 
            string sss=tmp;			// dette er en kopi av data'en
            // Each pass tries every replacement once. One step can produce text that a later step
            // rewrites: the price step yields PRTXT QPerPrice$, which the not-visible-price step
            // then changes.
            do
            {
                bool wait=false;
                // The loop stops when no check matched or the text still equals before. The second
                // test is needed because a use-by tag without #, or a reset tag not after "PRTXT
                // ", sets wait without changing the text.
                string before=tmp;
		
                
                if(sss.IndexOf(PRODUCTNR)>0)
                {
					sss=tmp.Replace(PRODUCTNR,CODEPRODUCTNR);
					tmp=sss;
					wait=true;
                }
                if(sss.IndexOf(PRODUCTNAME)>0)
                {
					sss=tmp.Replace(PRODUCTNAME,CODEPRODUCTNAME);
					tmp=sss;
					wait=true;
                }
                if(sss.IndexOf(SUMTOTAMOUNT)>0)
                {
					sss=tmp.Replace(SUMTOTAMOUNT,CODETOTSUMAMOUNT);
					tmp=sss;
					wait=true;
                }
                if(sss.IndexOf(SUMTOTPRICE)>0)
                {
					sss=tmp.Replace(SUMTOTPRICE,CODETOTSUMPRICE);
					tmp=sss;
					wait=true;
                }
                if(sss.IndexOf(SUMTOTWEIGHT)>0)
                {
					sss=tmp.Replace(SUMTOTWEIGHT,CODETOTSUMWEIGHT);
					tmp=sss;
					wait=true;
                }
                if(sss.IndexOf(RESETDATA)>0)
                {
					// Replaces the whole print command with an assignment line, not just the tag.
					// A reset tag that does not follow "PRTXT " is not replaced.
					sss=tmp.Replace(TAG+" "+RESETDATA,CODERESETDATA+"\r");
					tmp=sss;
					wait=true;
                }

                if(sss.IndexOf(WEIGHT)>0)
                {
                    sss=tmp.Replace(WEIGHT,CODEWEIGHT);
                    tmp=sss;
                    wait=true;
                }
                if(sss.IndexOf(PRICE)>0)
                {
										
					// Finds a price tag with an inline price, as in PRTXT "<price>#00001250"; l+8
					// is the '#'.
					int l = sss.IndexOf("\"<price>#");
					
                    if(l >0)
                       {
						char [] cc = {'0'};
						// s1 is the '#', eight characters and the closing quote, and s2 is those
						// eight characters without leading zeros, "1250" here. Removing s1 leaves
						// the bare "<price> that PRICE matches.
						string s1= sss.Substring(l+8,10);
						string s2= sss.Substring(l+9,8).TrimStart(cc);
						tmp = tmp.Replace(s1,"");
						string g=CODEPRICEVAR+"\""+s2+"\""+"\r"+CODEIFFASTPRICE;
						
						// l-6 is the start of the "PRTXT " before the tag. The price assignment
						// and the fast-price line therefore go in ahead of the print command,
						// which then reads PRTXT QPerPrice$.
						tmp = tmp.Insert(l-6,g);
                        }
                    sss=tmp.Replace(PRICE,CODEPRICE);
                    tmp=sss;
					wait=true;
                }
                if(sss.IndexOf(PRICENOTVISIBLE)>-1)
                {
                    sss=tmp.Replace(PRICENOTVISIBLE,CODENOTVISIBLEPRICE);
                    tmp=sss;
                    // This switches every PRTXT in the text that prints QPerPrice$ to novis$, not
                    // only the tagged line, including price lines rewritten earlier in this pass.
                    sss=tmp.Replace(TAG+" QPerPrice$",TAG+" "+CODENOTVISIBLEPRICE);
                    tmp=sss;
					wait=true;
                }
                if(sss.IndexOf(PACKDATE)>-1)
                {
                    sss=tmp.Replace(PACKDATE,CODEPACKDATE);
                    tmp=sss;
					wait=true;

                }
                if(sss.IndexOf(BATCH)>-1)
                {
                    sss=tmp.Replace(BATCH,CODEBATCH);
                    tmp=sss;
					wait=true;
                }
                if(sss.IndexOf(PRODREF)>-1)
                {
                    sss=tmp.Replace(PRODREF, CODEPRODREF);
                    tmp=sss;
					wait=true;
                }
                if(sss.IndexOf(TIMESTAMP)>-1)
                {
                    sss=tmp.Replace(TIMESTAMP,CODETIMESTAMP);
                    tmp=sss;
					wait=true;
                }
                if(sss.IndexOf(PICTURE)>-1)
                {
                    // PRTXT "<picture>#LOGO.PCX" becomes PRIMAGE "LOGO.PCX", the form
                    // getImageFiles scans for.
                    sss=tmp.Replace(PICTURE,CODEPICTURE);
                    tmp=sss;
					wait=true;
                }

				if(sss.IndexOf(USEBY)>-1)
				{

					// jeg skal her ha fat i tallene efter useby for at kunne manpulere data.
					int l = sss.IndexOf("\"<useby>#");
					string g="";
					if (l>-1)
					{
					  char [] cc = {'0'};
					  // s1 is the '#' plus three characters, and s2 is those three without leading
					  // zeros or quotes. For PRTXT "<useby>#014", removing #014 restores PRTXT
					  // "<useby>". That becomes IF FUSEBYL$(QStep%)="0" THEN QUseByDate%=14
					  // followed by a PRTXT of the DATEADD$ expression.
					  string s1= sss.Substring(l+8,4);
					  string s2= sss.Substring(l+9,3).TrimStart(cc);
					  s2=s2.Replace("\"","");
					  tmp = tmp.Replace(s1,"");
			      g=CODEUSEBYDATE+s2+"\r";
					  sss=tmp.Replace(TAG+" \"<useby>\"",g+TAG+" "+CODEUSEBY);
					}
                    tmp=sss;
					wait=true;
				}

                if(sss.IndexOf(SUMPRICE)>0)
                {
                    sss=tmp.Replace(SUMPRICE,CODESUMPRICE);
                    tmp=sss;         
					wait=true;
                }
                if(sss.IndexOf(PRICEVALUEORE)>-1)
                {
                    sss=tmp.Replace(PRICEVALUEORE,CODEPRICEBARVALUE);
                    tmp=sss;
					wait=true;
                }
                if(sss.IndexOf(PRICEVALUE10ORE)>-1)
                {
                    sss=tmp.Replace(PRICEVALUE10ORE,CODEPRICEBARVALUE);
                    tmp=sss;
					wait=true;
                }
                if(sss.IndexOf(PRICEVALUEKR)>-1)
                {
                    sss=tmp.Replace(PRICEVALUEKR,CODEPRICEBARVALUE);
                    tmp=sss;
					wait=true;
                }
                if(sss.IndexOf(WEIGHTVALUEGRAM)>-1)
                {
                    sss=tmp.Replace(WEIGHTVALUEGRAM,CODEWEIGHTBARVALUE);
                    tmp=sss;
					wait=true;
                }
                if(sss.IndexOf(WEIGHTVALUE10GRAM)>-1)
                {
                    sss=tmp.Replace(WEIGHTVALUE10GRAM,CODEWEIGHTBARVALUE);
                    tmp=sss;
					wait=true;
                }
                if(sss.IndexOf(WEIGHTVALUE100GRAM)>-1)
                {
                    sss=tmp.Replace(WEIGHTVALUE100GRAM,CODEWEIGHTBARVALUE);
                    tmp=sss;
					wait=true;
                }
				if(sss.IndexOf(WEIGHTPREFIX)>-1)
				{
					sss=tmp.Replace(WEIGHTPREFIX,CODEWEIGHTPREFIX);
					tmp=sss;
					wait=true;
				}
				if(sss.IndexOf(PRICEPREFIX)>-1)
				{
					sss=tmp.Replace(PRICEPREFIX,CODEPRICEPREFIX);
					tmp=sss;
					wait=true;
				}
                
                // hvis vi har haft noget sðÍ er vi ikke i_m_rk endnuß!
                if(wait && tmp!=before)
                    wait=false;
                else
                    break;

            }
            while(true);
	    
			
			// her skal vi replace ae,oe og aa 's
			sss=tmp.Replace("Æ",AE);
			tmp=sss;
			sss=tmp.Replace("æ",ae);
			tmp=sss;
			sss=tmp.Replace("Ø",OE);
			tmp=sss;
			sss=tmp.Replace("ø",oe);
			tmp=sss;
			sss=tmp.Replace("Å",AA);
			tmp=sss;
			sss=tmp.Replace("å",aa);
			tmp=sss;

			return tmp;

        }

		public ArrayList getImageFiles(string mainapp)
		{

			if(mainapp.IndexOf("PRIMAGE")>=0)
			{
				// Adding 9 skips PRIMAGE, a space and the opening quote. The name runs through the
				// first PCX in the text, so PRIMAGE "LOGO.PCX" gives LOGO.PCX.
				int from = mainapp.IndexOf("PRIMAGE")+9;
				int to = mainapp.IndexOf("PCX")+3;
				string file = mainapp.Substring(from,to-from);
				tmplist.Add(file);
				new csUtil().logwriter("getImageFiles: "+tmplist.Count.ToString()+" "+file);
				// Recurses on the text after that PCX, one image per call; the returned list is
				// ignored because names collect in tmplist.
				mainapp=mainapp.Substring(to);
				getImageFiles(mainapp);
			}
			else
			{
				return tmplist;
			}
			return tmplist;
		}

    public ArrayList getFontFiles(string mainapp)
  		{
			if(mainapp.IndexOf("FONT")>=0)
			{
				// Adding 6 skips FONT, a space and the opening quote, and the next five characters
				// are the name: FONT "ABCDE... gives ABCDE.
				start=mainapp.IndexOf("FONT")+6;
				fi = mainapp.Substring(start,5);
				if(fi!=tmp)
				{
				tmplist.Add(fi);
				tmp=fi;
				new csUtil().logwriter("getFontFiles: "+tmplist.Count.ToString()+" "+fi);
				}
				

				try
				{
				 // Rescans from just past this FONT, so the next call finds the following one.
				 mainapp=mainapp.Substring(start);
				}
				catch
				{
        return tmplist;
				
				}
				getFontFiles(mainapp);
			}
			else
			{
				return tmplist;
			}
			return tmplist;
		}
		
		private string MakeEnterSub(int c)
		{
			string sss = "";
			// Lines start at 51101. For c = 2 this writes 51101 IF QStep% = 0 THEN GOTO 1000000
			// and 51102 IF QStep% = 1 THEN GOTO 2000000, one million line numbers per label.
			int i = 51100;	
			for(int n=0;n<c;n++)
			{
				++i;
				sss = sss+i.ToString()+" IF QStep% = "+n+" THEN GOTO "+(n+1)*1000000+"\r";
			}
			return sss;
		}
		private string MakeSumLabelSub(int from, int c)
		{
			string sss = "";
			int i = 99650;
			for(int n=0;n<c;n++)
			{
				i += n;
				sss = sss+i.ToString()+" IF QSumlb% = "+n+" THEN GOTO "+(n+from+1)*1000000+"\r";
			}
			return sss;
		}
		private string MakeDataCatchSub(int c)
		{
			string sss = "";
			int i = 87000;	
			sss = sss+i.ToString()+" DIM COUNTL$("+c+")\r";++i;
			sss = sss+i.ToString()+" DIM WEIGHTL$("+c+")\r";++i;
			sss = sss+i.ToString()+" DIM SUML$("+c+")\r";++i;

			sss=sss+i.ToString()+" IF Ydata% <> 1 THEN\r";++i;

			sss = sss+i.ToString()+" DIM FPRICEL$("+c+")\r";++i;
 			sss = sss+i.ToString()+" DIM FWEIGHTL$("+c+")\r";++i;
 			sss = sss+i.ToString()+" DIM FPRODREFL$("+c+")\r";++i;
 			sss = sss+i.ToString()+" DIM FAMOUNTL$("+c+")\r";++i;
 			sss = sss+i.ToString()+" DIM FSERSTARTL$("+c+")\r";++i;
 			sss = sss+i.ToString()+" DIM FUSEBYL$("+c+")\r";++i;
 			sss = sss+i.ToString()+" DIM FPDATE$("+c+")\r";++i;

			sss=sss+i.ToString()+" ENDIF\r";

			for(int n=0;n<c;n++)
			{
				++i;
				sss = sss+i.ToString()+" COUNTL$("+n+")= \"0\":";  
				sss = sss+"WEIGHTL$("+n+")= \"0\":";
				sss = sss+"SUML$("+n+")= \"0\"\r"; 
			  ++i;
				sss=sss+i.ToString()+" IF Ydata% <> 1 THEN\r";++i;
				sss = sss+i.ToString()+" FPRICEL$("+n+")= \"0\":";
				sss = sss+"FWEIGHTL$("+n+")= \"0\":";
				sss = sss+"FPRODREFL$("+n+")= \"\":";
				sss = sss+"FAMOUNTL$("+n+")= \"1\":";
				sss = sss+"FSERSTARTL$("+n+")= \"0\":";
				sss = sss+"FUSEBYL$("+n+")= \"0\":";
				sss = sss+"FPDATE$("+n+")= \"\"\r";
			  ++i;
				sss=sss+i.ToString()+" ENDIF\r";
			}
			return sss;
		}
		private string MakeLabelNames(ArrayList names)
		{
			string sss = "";
			int i =85000;
      ++i;
			sss = "85000 DIM LABELN$("+names.Count+")\r";
			for(int n=0;n<names.Count;n++)
			{	
				++i;
				sss = sss+i.ToString()+" LABELN$("+n+")=\""+((string)names[n]).ToUpper()+"\"\r";
			}
			return sss;
		}

	  public string getSumLabenamesSub(string mainapp, ArrayList names)
		{
			string sss = mainapp;
			sss=sss.Replace("<sumlabelnames>",this.MakeSumLabelNames(names));
			return sss;
		}

		private string MakeSumLabelNames(ArrayList names)
		{
			string sss = "";
			// Same layout as MakeLabelNames, with the DIM at 89920 and upper-cased names from
			// 89922.
			int i =89920;
			++i;
			sss = "89920 DIM SLABELN$("+names.Count+")\r";
			for(int n=0;n<names.Count;n++)
			{	
				++i;
				sss = sss+i.ToString()+" SLABELN$("+n+")=\""+((string)names[n]).ToUpper()+"\"\r";
			}
			return sss;
		}

		public string getDatacatchSub(string mainapp,int antLabels)
		{
			string sss = mainapp;
			sss=sss.Replace(DATACATCH,this.MakeDataCatchSub(antLabels));
			return sss;
		}

		public string newMain(string mainapp, int antLabels, int antsumlbs)
		{
			string sss = mainapp;
			sss=sss.Replace(ENTERSUB,this.MakeEnterSub(antLabels));
			sss=sss.Replace(LABELSCOUNT,antLabels.ToString());
			// Passing antLabels as from starts the sum-label targets after those MakeEnterSub
			// writes for the same count.
			sss=sss.Replace("<selectsumlabel>",this.MakeSumLabelSub(antLabels,antsumlbs));
			sss=sss.Replace("<howmanysumlabels>",antsumlbs.ToString());
			return sss;
		}

		public string setACCESSCODE(string mainapp,string ac)
		{
			string sss = mainapp;
			// Only an exact match of this text is replaced, and the new line is numbered 32320;
			// otherwise the program is returned unchanged.
			sss=sss.Replace("1750 QCode$ = \"\" :","32320 QCode$ = \""+ac+"\" :");
			return sss;
		}

		/// <summary>
		/// <para>This method replaces the tag &lt;labelnames&gt; in the textwedge program 
		/// with the labelnames in the Array 'names'</para>
		/// </summary>
		/// <param name="mainapp">the original string</param>
		/// <param name="names">the String Array</param>
		public string getLabenamesSub(string mainapp,ArrayList names)
		{
			string sss = mainapp;
			sss=sss.Replace("<labelnames>",this.MakeLabelNames(names));
			return sss;
		}
		public string addStableUnstabelAtt(string mainapp,int stablecount, int unstablecount)
		{
			string sss = mainapp;
			sss=sss.Replace("<stablecount>",stablecount.ToString());
			sss=sss.Replace("<unstablecount>",unstablecount.ToString());
			return sss;
		}
		public string addGraduationValue(string mainapp, double minweight)
		{
			string sss = mainapp;
			// The number is written in the current culture with commas turned into dots, so "0,05"
			// becomes "0.05". The default line must match exactly.
			sss = sss.Replace("1770 QMinGrad$ = \"0.040\"","1770 QMinGrad$ = \""+minweight.ToString().Replace(",",".")+"\"");
			return sss;
		}

		public string setDateTimeFormat(string mainapp, string dform, string tform)
		{
			string sss = mainapp;
			string dd="FORMAT DATE$ \"DD.MM.YYYY\"";
			string tt="FORMAT TIME$ \"HH.MM.SS\"";
			// An empty format keeps the default DD.MM.YYYY or HH.MM.SS.
			if(dform!=string.Empty) dd="FORMAT DATE$ \""+dform+"\"";
			if(tform!=string.Empty) tt="FORMAT TIME$ \""+tform+"\"";
			sss = sss.Replace("<FORMAT DATE$>",dd);
			sss = sss.Replace("<FORMAT TIME$>",tt);
			return sss;
		}

		public string getSetupParam(string mainapp, string st, string stop, string x, string c)
		{
			string sss = mainapp;
			sss = sss.Replace(STARTADJ,st);
			sss = sss.Replace(STOPADJ,stop);
			sss = sss.Replace(XSTART,x);
			sss = sss.Replace(CONTRAST,c);
			return sss;
		}

		private string genSubdatacatch(int lb)
		{
			string sss = "";
			// For lb = 2 this returns 0lbSerial%=0 and 1lbSerial%=0, each ending in a carriage
			// return.
			for(int n=0;n<lb;n++)
			{
				sss= sss+n.ToString()+"lbSerial%=0\r";
			}	
			return sss;

		}
	}

}
