using System;
using JH.CommBase;

namespace Label_Designer.comm
{
	/// <summary>
	/// Inherits the CommBase class to check and report serial port settings.
	/// </summary>
    public class csComm:CommBase
    {
        public csComm()
        {
            
        
        }
        public bool findPort(string cn)
        {
            
            
            string res = this.IsPortAvailable(cn).ToString();
            Console.WriteLine("findPort: " + res);
            // True only when the result's text is exactly "available". Any other result gives
            // false.
            if (res == "available")
                return true;
            else
                return false;
        
        }
        public string getPort() {

            return this.CommSettings().port;
        
        }
    }
}
