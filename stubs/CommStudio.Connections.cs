// Stand-in for the CommStudio serial connection component (CommStudio.Connections): only the
// members that Products calls, over the StandIn.SerialLine of this folder.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;

namespace CommStudio.Connections
{
	public enum Parity
	{
		NONE
	}

	public enum CommStopBits
	{
		ONE
	}

	public enum WaitMethod
	{
		BUFFER
	}

	/// <summary>
	/// The line settings. A pty has no baud rate, parity or handshake: they are kept for the
	/// callers only.
	/// </summary>
	public class SerialOptions
	{
		private string portName;
		private int baudRate;

		public SerialOptions(string portName, int baudRate, Parity parity, int dataBits, CommStopBits stopBits,
			bool option1, bool option2, bool option3, bool option4, bool option5, bool option6)
		{
			this.portName = portName;
			this.baudRate = baudRate;
		}

		public string PortName
		{
			get { return portName; }
		}

		public int BaudRate
		{
			get { return baudRate; }
		}
	}

	public abstract class Connection : Component
	{
		public delegate void DataAvailableEventHandler(object sender, EventArgs e);
	}

	/// <summary>
	/// Received bytes wait in a buffer; DataAvailable is raised on SynchronizingObject's thread
	/// when at least DataAvailableThreshold bytes are waiting. While a transfer owns the line the
	/// bytes go to the transfer instead.
	/// </summary>
	public class SerialConnection : Connection
	{
		private SerialOptions options;
		private StandIn.SerialLine line;
		private List<byte> received = new List<byte>();
		private Action<byte[]> receiver;
		private Encoding encoding = Encoding.GetEncoding(28591);

		public event DataAvailableEventHandler DataAvailable;

		public SerialConnection(IContainer container)
		{
			container.Add(this);
			receiver = new Action<byte[]>(Receive);
		}

		public SerialOptions Options
		{
			get { return options; }
			set { options = value; }
		}

		public Encoding Encoding
		{
			get { return encoding; }
			set { if (value != null) encoding = value; }
		}

		public bool Break { get; set; }
		public int DataAvailableThreshold { get; set; }
		public int ReadTimeOut { get; set; }
		public int WriteTimeOut { get; set; }
		public WaitMethod WaitMethod { get; set; }
		public ISynchronizeInvoke SynchronizingObject { get; set; }

		public bool IsOpen
		{
			get { return line != null; }
		}

		public void Open()
		{
			if (line != null) throw new InvalidOperationException("The port is already open");
			line = StandIn.SerialLine.Open(options.PortName, receiver);
			if (line == null) throw new InvalidOperationException("The port " + options.PortName + " is not available");
		}

		public void Close()
		{
			if (line != null) line.Close(receiver);
			line = null;
			lock (received) received.Clear();
		}

		public void Write(string text)
		{
			if (line == null) throw new InvalidOperationException("The port is not open");
			line.Write(encoding.GetBytes(text));
		}

		public void Flush()
		{
		}

		public int Available
		{
			get { lock (received) return received.Count; }
		}

		public string Read(int count)
		{
			lock (received)
			{
				count = Math.Min(count, received.Count);
				string text = encoding.GetString(received.GetRange(0, count).ToArray());
				received.RemoveRange(0, count);
				return text;
			}
		}

		internal StandIn.SerialLine Line
		{
			get { return line; }
		}

		/// <summary>
		/// Gives the line back to this connection after a transfer.
		/// </summary>
		internal void Reattach()
		{
			if (line != null) line.SetReceiver(receiver);
		}

		/// <summary>
		/// Bytes that a transfer hands back to the connection.
		/// </summary>
		internal void Deliver(byte[] data)
		{
			if (data.Length > 0) Receive(data);
		}

		private void Receive(byte[] data)
		{
			int count;
			lock (received)
			{
				received.AddRange(data);
				count = received.Count;
			}
			if (count < Math.Max(1, DataAvailableThreshold) || DataAvailable == null) return;
			if (SynchronizingObject != null && SynchronizingObject.InvokeRequired)
				SynchronizingObject.BeginInvoke(new EventHandler(RaiseDataAvailable), new object[] { this, EventArgs.Empty });
			else
				RaiseDataAvailable(this, EventArgs.Empty);
		}

		private void RaiseDataAvailable(object sender, EventArgs e)
		{
			if (line != null && Available > 0 && DataAvailable != null) DataAvailable(this, e);
		}
	}
}
