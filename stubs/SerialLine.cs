// Stand-in support for the serial libraries below (CommStudio, JH.CommBase): a port name such as
// COM1 is pointed at a device of this machine by the environment variable of the same name
// (COM1=/tmp/ttyPRN). Mono's SerialPort cannot open a pty, so the device is opened as a file; one
// reader thread a device hands the bytes it reads to whichever connection has the port open.
using System;
using System.Collections;
using System.IO;
using System.Threading;

namespace StandIn
{
	internal class SerialLine
	{
		private static Hashtable lines = new Hashtable();

		private FileStream stream;
		private Action<byte[]> receiver;

		public static string DevicePath(string portName)
		{
			string path = portName == null ? null : Environment.GetEnvironmentVariable(portName);
			// A port stays there when its device goes away, as a serial port does when the printer is off.
			return path != null && (File.Exists(path) || lines.ContainsKey(path)) ? path : null;
		}

		/// <summary>
		/// Opens the port for one receiver; null when the port is not mapped.
		/// </summary>
		public static SerialLine Open(string portName, Action<byte[]> receiver)
		{
			string path = DevicePath(portName);
			if (path == null) return null;
			lock (lines)
			{
				SerialLine line = (SerialLine)lines[path];
				if (line == null)
				{
					line = new SerialLine();
					line.stream = new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, 1);
					Thread reader = new Thread(line.Read);
					reader.IsBackground = true;
					reader.Start();
					lines[path] = line;
				}
				line.receiver = receiver;
				return line;
			}
		}

		public void Close(Action<byte[]> receiver)
		{
			lock (this)
				if (this.receiver == receiver) this.receiver = null;
		}

		public void SetReceiver(Action<byte[]> receiver)
		{
			lock (this)
				this.receiver = receiver;
		}

		public void Write(byte[] data)
		{
			lock (stream)
			{
				try
				{
					stream.Write(data, 0, data.Length);
					stream.Flush();
				}
				catch (IOException)
				{
					// The device is gone: like a line to a printer that is switched off, the bytes are lost.
				}
			}
		}

		private void Read()
		{
			byte[] buffer = new byte[4096];
			int n;
			try
			{
				while ((n = stream.Read(buffer, 0, buffer.Length)) > 0)
				{
					byte[] data = new byte[n];
					Array.Copy(buffer, data, n);
					Action<byte[]> r;
					lock (this)
						r = receiver;
					if (r != null) r(data);
				}
			}
			catch (IOException)
			{
				// The device is gone (the printer stand-in stopped): the line goes quiet.
			}
		}
	}
}
