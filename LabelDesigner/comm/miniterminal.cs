using System;
using System.Text;
using JH.CommBase;

namespace Label_Designer.comm
{
	/// <summary>
	/// A small terminal on the serial port: text is sent as it is, and each received character is
	/// handed to the UpdateRxString delegate, from the port's reader thread.
	/// </summary>
	public class miniterminal : CommBase
	{
		private UpdateRxString rxString;
		public CommBaseSettings ComSettings = new CommBaseSettings();

		public miniterminal(UpdateRxString rx)
		{
			rxString = rx;
		}

		protected override CommBaseSettings CommSettings()
		{
			return ComSettings;
		}

		/// <summary>
		/// The flag marks a printer command in the callers; the text goes out the same way.
		/// </summary>
		public void SendString(string s, bool command)
		{
			Send(Encoding.GetEncoding(28591).GetBytes(s));
		}

		protected override void OnRxChar(byte ch)
		{
			rxString(((char)ch).ToString());
		}
	}
}
