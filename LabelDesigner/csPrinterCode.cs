/*
 * Builds fragments of line-numbered BASIC-style printer program text, with lines ended by carriage
 * returns. The fragments are label name and batch-counter lines, serial port (COMSET) setup with a
 * receive handler, and a barcode price routine. The two properties hold main-program and label
 * code that are set from outside. The COMSET builders number their own lines from a given start,
 * while addLineNr numbers plain lines.
 */
using System;

namespace Label_Designer
{
	public class csPrinterCode
	{
		private string mainProgramCode="";
		private string labelsCode="";
			
		public csPrinterCode()
		{
		}
		
		public string MainProgramCode
		{
			get{ return mainProgramCode; }
			set{ mainProgramCode=value; }
		}

		public string LabelsCode
		{
			get{ return labelsCode; }
			set{ labelsCode=value; }
		}

		public string getLabelAttributtCode(string name,int labelnr)
		{
			string s="";
			// For name "Milk" and labelnr 2, the result is lb2name$ = "Milk" followed by lb2batch%
			// = lb2batch%+1.
			s=s+"lb"+ labelnr+"name$ = \"" + name + "\"\r";   
			s=s+"lb"+ labelnr+"batch% = lb" + labelnr + "batch%+1\r";
			return s;
		}
		
		public string getComsetCode(int uart,int linenr,string startchar,string skipchars,int max,int startpost,int strlength)
		{
			
			string s=linenr.ToString()+" SetUartOn:\r";
			linenr++;
			s=s+linenr.ToString() +" COMSET"+ uart.ToString() +","+startchar+",chr$(13),"+skipchars+",\"\","+ max+ "\r";
			linenr++;
			// After two increments, linenr+8 equals the start number plus 10, which is the second
			// 'ReadBuffer line; execution falls through from there to INE$. Adding or removing
			// lines before it shifts that target.
			s=s+linenr.ToString() +" ON COMSET " + uart.ToString()+" GOSUB "+(linenr+8)+ " : 'Readbuff, BUG in FP? have to use linenumber reference here.\r";
			linenr++;
			s=s+linenr.ToString() +" COMSET " + uart.ToString()+ " ON\r";
			linenr++;
			s=s+linenr.ToString() +" RETURN\r\r";
			linenr++;
			s=s+linenr.ToString() +" '********************\r";
			linenr++;
			s=s+linenr.ToString() +" 'Read buffer for input from Weight on port uart\r";
			linenr++;
			s=s+linenr.ToString() +" '********************\r";
			linenr++;
			s=s+linenr.ToString() +" 'Must use linenumber for COMSET to work\r";
			linenr++;
			s=s+linenr.ToString() +" 'ReadBuffer:\r";
			linenr++;
			s=s+linenr.ToString() +" 'ReadBuffer:\r";
			linenr++;
			s=s+linenr.ToString() +" INE$= COMBUF$(" + uart.ToString() + ")\r";
			linenr++;
			s=s+linenr.ToString() +" COMSET " + uart.ToString()+ " OFF\r";
			linenr++;
			// QWeight$ takes strlength characters from position startpost of the received text.
			// getBarcodeValues later multiplies it by the price.
			s=s+linenr.ToString() +" QWeight$ = MID$(INE$,"+startpost + "," + strlength + ")\r";
			linenr++;
			s=s+linenr.ToString() +" CPcmnd$ = LEFT$(INE$,10)\r";
			linenr++;
			s=s+linenr.ToString() +" IF CPcmnd$=\"cpresetnow\" GOTO 64000\r";
			linenr++;
			s=s+linenr.ToString() +" IF CPcmnd$=\"cpsetpromo\" GOTO 63000\r";
			linenr++;
			s=s+linenr.ToString() +" GOSUB 80000\r";
			linenr++;
			s=s+linenr.ToString() +" GOSUB 82000\r";
			linenr++;
			s=s+linenr.ToString() +" COMSET " + uart.ToString()+ " ON\r";
			linenr++;
			s=s+linenr.ToString() +" RETURN\r";
			
			new csUtil().logwriter("getComset1Code: sofar=" + s);
			
			return s;
		}

		/// <summary>
		/// Numbers each non-empty piece with startnr plus its index, so empty pieces leave gaps.
		/// For example, "A\r\rB" from 10 gives "10 A" and "12 B".
		/// </summary>
		public string addLineNr(string m,int startnr)
		{
			string [] a=m.Split('\r');
			string s="";
			for(int i=0;i<a.Length ;i++)
			{
				if( a[i] != string.Empty)
					s=s+ (startnr+i) +" " + a[i] + "\r";
			}
			return s;
		}

		/// <summary>
		/// Same layout as getComsetCode with the same GOSUB target. It omits the QWeight$
		/// extraction, the promo command and both GOSUBs, so it uses numbers start through start+16
		/// instead of start+20.
		/// </summary>
		public string getComset1Code(int uart,int linenr,string startchar,string skipchars,int max,int startpost,int strlength)
		{
			string s=linenr.ToString()+" SetUartEnOn:\r";
			linenr++;
			s=s+linenr.ToString() +" COMSET"+ uart.ToString() +","+startchar+",chr$(13),"+skipchars+",\"\","+ max+ "\r";
			linenr++;
			s=s+linenr.ToString() +" ON COMSET " + uart.ToString()+" GOSUB "+(linenr+8)+ " : 'Readbuff, BUG in FP? have to use linenumber reference here.\r";
			linenr++;
			s=s+linenr.ToString() +" COMSET " + uart.ToString()+ " ON\r";
			linenr++;
			s=s+linenr.ToString() +" RETURN\r\r";
			linenr++;
			s=s+linenr.ToString() +" '********************\r";
			linenr++;
			s=s+linenr.ToString() +" 'Read buffer for input from Weight on port uart\r";
			linenr++;
			s=s+linenr.ToString() +" '********************\r";
			linenr++;
			s=s+linenr.ToString() +" 'Must use linenumber for COMSET to work\r";
			linenr++;
			s=s+linenr.ToString() +" 'ReadBuffer:\r";
			linenr++;
			s=s+linenr.ToString() +" 'ReadBuffer:\r";
			linenr++;
			s=s+linenr.ToString() +" INE$= COMBUF$(" + uart.ToString() + ")\r";
			linenr++;
			s=s+linenr.ToString() +" COMSET " + uart.ToString()+ " OFF\r";
			linenr++;
			s=s+linenr.ToString() +" CPcmnd$ = LEFT$(INE$,10)\r";
			linenr++;
			s=s+linenr.ToString() +" IF CPcmnd$=\"cpresetnow\" GOTO 64000\r";
			linenr++;
			s=s+linenr.ToString() +" COMSET " + uart.ToString()+ " ON\r";
			linenr++;
			s=s+linenr.ToString() +" RETURN\r";
			
			new csUtil().logwriter("getComset1Code: sofar=" + s);
			
			return s;
		}

		public string getBarcodeValues()
		{
			string s="";
		
			// A nonzero QFastPrice$ replaces the per-unit price.
			s="if(QFastPrice$<>\"0\") then QPerPrice$=QFastPrice$\r";
			
			string cmd="barvalue:\r";
			cmd=cmd + s;
			cmd=cmd+"bsum$ = FLOATCALC$ (QWeight$,\"*\",QPerPrice$,2)\r";
			cmd=cmd+"KR$ = FLOATCALC$ (bsum$,\"*\",\"1\",0)\r";
			cmd=cmd+"OER$ = FLOATCALC$ (bsum$,\"*\",\"100\",2)\r";
			cmd=cmd+"TIO$ = FLOATCALC$ (bsum$,\"*\",\"10\",2)\r";
			cmd=cmd+"A$ = \"0\"\r";
			// KR$, OER$ and TIO$ are each left-padded with "0" to four characters. For example,
			// KR$ "12" gives B% = 2 and becomes "0012".
			cmd=cmd+"B% = 4-LEN(KR$)\r";
			cmd=cmd+"KR$ = STRING$(B%,A$) + KR$\r";
			cmd=cmd+"B% = 4-LEN(OER$)\r";
			cmd=cmd+"OER$ = STRING$(B%,A$) + OER$\r";
			cmd=cmd+"B% = 4-LEN(TIO$)\r";
			cmd=cmd+"TIO$ = STRING$(B%,A$) + TIO$\r";
			cmd=cmd+"RETURN\r";
	
			Console.WriteLine("getBarcodeValues: " + cmd);
			
			return cmd;
		}
			
	}
}
