using System;

namespace Label_Designer.comm
{
    /// <summary>
    /// Receives the text that arrives from the printer (RxString)
    /// </summary>
    public delegate void UpdateRxString(String str);
}
