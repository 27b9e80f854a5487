using System;

namespace Label_Designer.comm
{
    /// <summary>
    /// Interface for update RxString
    /// </summary>
    public delegate void UpdateRxString(String str);
}
