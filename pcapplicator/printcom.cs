/*
 * Builds a numbered BASIC subroutine, as one string, that waits for a product trigger, feeds a
 * label, then waits for the product to clear.
 */
namespace pcapplicator
{
    public class printcom
    {
        public printcom()
        {
        }
		
		public string getPrintComSub()
		{
			string printstr = "";
				
			// Lines end in a bare carriage return; both GOTO loops jump back to their label line
			// to re-read port 101.
			printstr +=	"500000000 'ZLOOP:\r";
			printstr += "500000100 QS%=PORTIN(101)\r";
			printstr += "500000200 IF NOT QS% THEN GOTO 500000000 : '      Wait for product trig\r";
			printstr += "500000300 PORTOUT 204 ON : '                  Printer busy\r";
			printstr += "500000400 PRINTFEED\r";
			printstr += "500000500 'WHILE (PRSTAT AND 32) : WEND : '    Wait until label completely fed\r";
			printstr += "500000600 'ZOUTLOOP:\r";
			printstr += "500000700 QT%=PORTIN(101)\r";
			printstr += "500000800 IF QT% THEN GOTO 500000600 : '       Wait for end of product\r";
			printstr += "500000900 PORTOUT 204 OFF : '                 Printer ready\r";
			// Pauses 20 TICKS after signalling ready, before RETURN.
			printstr += "500001000 QTIM%=TICKS\r";
			printstr += "500001100 WHILE (TICKS-QTIM%)<20 : WEND\r";
			printstr += "500001200 RETURN\r";
			
			return printstr;
		}
    }
}
