// Stand-in for the CommStudio file transfer component (CommStudio.Transfers): Upload hands the
// ZMODEM protocol on to lrzsz's sz, which talks to the printer over the open SerialConnection.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Threading;
using CommStudio.Connections;

namespace CommStudio.Transfers
{
	public enum TransferProtocol
	{
		YMODEM,
		ZMODEM
	}

	public class Transfer : Component
	{
		public class EndFileEventArgs : EventArgs
		{
		}

		public delegate void EndFileEventHandler(object sender, EndFileEventArgs e);

		public event EndFileEventHandler EndFile;
		public event EventHandler EndSession;

		public Transfer(IContainer container)
		{
			container.Add(this);
		}

		public SerialConnection Connection { get; set; }
		public System.IO.Ports.SerialPort SerialPort { get; set; }
		public TransferProtocol Protocol { get; set; }
		public string Path { get; set; }
		public ISynchronizeInvoke SynchronizingObject { get; set; }

		/// <summary>
		/// Sends the file (relative to Path) in the background; EndFile and EndSession follow when
		/// sz has ended.
		/// </summary>
		public void Upload(string file)
		{
			if (Connection == null || Connection.Line == null) throw new InvalidOperationException("No open connection");
			string fullName = System.IO.Path.Combine(Path == null ? "" : Path, file);
			ProcessStartInfo info = new ProcessStartInfo("sz", (Protocol == TransferProtocol.YMODEM ? "--ymodem " : "") + "\"" + fullName + "\"");
			info.UseShellExecute = false;
			info.RedirectStandardInput = true;
			info.RedirectStandardOutput = true;
			info.RedirectStandardError = true;
			Process sz = Process.Start(info);
			Stream toSz = sz.StandardInput.BaseStream;
			// The bytes that came after sz's last output: when sz ends they were not for it (the
			// printer's answer after the session), so they go to the connection.
			List<byte> afterOutput = new List<byte>();
			bool ended = false;
			Connection.Line.SetReceiver(delegate(byte[] data)
			{
				lock (afterOutput)
				{
					if (ended)
					{
						Connection.Deliver(data);
						return;
					}
					afterOutput.AddRange(data);
				}
				try
				{
					toSz.Write(data, 0, data.Length);
					toSz.Flush();
				}
				catch (IOException)
				{
				}
			});
			sz.ErrorDataReceived += delegate { };
			sz.BeginErrorReadLine();
			Thread pump = new Thread(delegate()
			{
				byte[] buffer = new byte[4096];
				int n;
				Stream fromSz = sz.StandardOutput.BaseStream;
				while ((n = fromSz.Read(buffer, 0, buffer.Length)) > 0)
				{
					byte[] data = new byte[n];
					Array.Copy(buffer, data, n);
					lock (afterOutput)
						afterOutput.Clear();
					Connection.Line.Write(data);
				}
				lock (afterOutput)
				{
					ended = true;
					Connection.Reattach();
					Connection.Deliver(afterOutput.ToArray());
				}
				sz.WaitForExit();
				Raise(new EndFileEventArgs());
			});
			pump.IsBackground = true;
			pump.Start();
		}

		private void Raise(EndFileEventArgs e)
		{
			if (SynchronizingObject != null && SynchronizingObject.InvokeRequired)
			{
				SynchronizingObject.BeginInvoke(new Action<EndFileEventArgs>(Raise), new object[] { e });
				return;
			}
			if (EndFile != null) EndFile(this, e);
			if (EndSession != null) EndSession(this, EventArgs.Empty);
		}
	}
}
