// Stand-in for the JH.CommBase serial library: the base class that csComm and miniterminal
// derive from, over the StandIn.SerialLine of this folder.
using System;

namespace JH.CommBase
{
	public enum PortStatus
	{
		unavailable,
		available
	}

	public class CommBaseSettings
	{
		public string port = "COM1:";
		public int baudRate = 2400;
	}

	public abstract class CommBase : IDisposable
	{
		private StandIn.SerialLine line;
		private Action<byte[]> receiver;

		protected CommBase()
		{
			receiver = new Action<byte[]>(Receive);
		}

		/// <summary>
		/// "available" when the port name (with or without a trailing ':') is pointed at a device.
		/// </summary>
		public PortStatus IsPortAvailable(string portName)
		{
			return StandIn.SerialLine.DevicePath(PortName(portName)) != null ? PortStatus.available : PortStatus.unavailable;
		}

		protected virtual CommBaseSettings CommSettings()
		{
			return new CommBaseSettings();
		}

		public bool Online
		{
			get { return line != null; }
		}

		public bool Open()
		{
			if (line != null) return true;
			line = StandIn.SerialLine.Open(PortName(CommSettings().port), receiver);
			return line != null;
		}

		public void Close()
		{
			if (line != null) line.Close(receiver);
			line = null;
		}

		public void Dispose()
		{
			Close();
		}

		protected void Send(byte[] toSend)
		{
			if (line == null) throw new InvalidOperationException("The port is not open");
			line.Write(toSend);
		}

		/// <summary>
		/// Each received byte, on the reader thread.
		/// </summary>
		protected virtual void OnRxChar(byte ch)
		{
		}

		private void Receive(byte[] data)
		{
			foreach (byte b in data)
				OnRxChar(b);
		}

		private static string PortName(string name)
		{
			return name == null ? null : name.TrimEnd(':');
		}
	}
}
