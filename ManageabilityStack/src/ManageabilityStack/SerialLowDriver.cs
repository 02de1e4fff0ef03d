/*
 * Decodes a byte stream from a redirection session into plain characters, escape sequences and
 * length-prefixed binary packets, and raises an event for each. Bytes come either from an
 * AmtRedirectorWrapper subscription or from chained asynchronous reads on a NetworkStream, and
 * both paths feed DataReceiveSink. DataReceiveSink and ProcessByte share a small state machine
 * kept in termstate, escNumber and packetAccumulator, so a sequence split across chunks resumes
 * where it stopped. The Write and WriteEsc methods send data back over whichever transport the
 * constructor supplied, using the same "ESC [ params final" framing that the parser reads.
 */
using System;
using System.Net.Sockets;
using System.Text;
using System.IO;

namespace ManageabilityStack
{
	internal class SerialLowDriver
	{
		AmtRedirectorWrapper serial = null;
		NetworkStream stream = null;
		byte[] streamBuffer = null;

		/// <summary>
		/// Parser state: 0 is plain text, 1 means an ESC was just seen, 2 is inside "ESC [" reading
		/// numeric parameters, and 3 is collecting packet payload bytes.
		/// </summary>
		int termstate = 0;
		/// <summary>
		/// Holds up to 32 parameters separated by semicolons, and escNumberPtr indexes the one
		/// being filled. For a packet, escNumber[0] is the command and escNumber[1] is the payload
		/// length.
		/// </summary>
		int[] escNumber = new int[32];
		int escNumberPtr = 0;

		byte[] packetAccumulator = null;
		int packetAccumulatorPtr = 0;

		/// <summary>
		/// When set, every received chunk is written here unparsed, so a session can later be fed
		/// back through ReplayStream.
		/// </summary>
		FileStream g_RawCaptureStream = null;

		public delegate void ProcessCharHandler(SerialLowDriver sender, byte c);
		public delegate void ProcessEscapeHandler(SerialLowDriver sender, byte code,int[] args);
		public delegate void ProcessPacketHandler(SerialLowDriver sender, int command, byte[] data);
		public delegate void ProcessSpecialHandler(SerialLowDriver sender, SpecialCommand command);

		private ProcessCharHandler charHandler;
		/// <summary>
		/// Each accessor reads the current delegate and builds the combined one, and
		/// CompareExchange installs it only if the field is unchanged. Otherwise the loop retries,
		/// so concurrent subscribers don't overwrite each other.
		/// </summary>
		public event ProcessCharHandler ProcessCharEvent
		{
			add
			{
				ProcessCharHandler prevHandler;
				ProcessCharHandler newHandler;
				do
				{
					prevHandler = this.charHandler;
					newHandler = (ProcessCharHandler)Delegate.Combine(prevHandler, value);
				}
				while (System.Threading.Interlocked.CompareExchange(ref this.charHandler, newHandler, prevHandler) != prevHandler);
			}
			remove
			{
				ProcessCharHandler prevHandler;
				ProcessCharHandler newHandler;
				do
				{
					prevHandler = this.charHandler;
					newHandler = (ProcessCharHandler)Delegate.Remove(prevHandler, value);
				}
				while (System.Threading.Interlocked.CompareExchange(ref this.charHandler, newHandler, prevHandler) != prevHandler);
			}
		}

		private ProcessEscapeHandler escapeHandler;
		public event ProcessEscapeHandler ProcessEscapeEvent
		{
			add
			{
				ProcessEscapeHandler prevHandler;
				ProcessEscapeHandler newHandler;
				do
				{
					prevHandler = this.escapeHandler;
					newHandler = (ProcessEscapeHandler)Delegate.Combine(prevHandler, value);
				}
				while (System.Threading.Interlocked.CompareExchange(ref this.escapeHandler, newHandler, prevHandler) != prevHandler);
			}
			remove
			{
				ProcessEscapeHandler prevHandler;
				ProcessEscapeHandler newHandler;
				do
				{
					prevHandler = this.escapeHandler;
					newHandler = (ProcessEscapeHandler)Delegate.Remove(prevHandler, value);
				}
				while (System.Threading.Interlocked.CompareExchange(ref this.escapeHandler, newHandler, prevHandler) != prevHandler);
			}
		}

		private ProcessPacketHandler packetHandler;
		public event ProcessPacketHandler ProcessPacketEvent
		{
			add
			{
				ProcessPacketHandler prevHandler;
				ProcessPacketHandler newHandler;
				do
				{
					prevHandler = this.packetHandler;
					newHandler = (ProcessPacketHandler)Delegate.Combine(prevHandler, value);
				}
				while (System.Threading.Interlocked.CompareExchange(ref this.packetHandler, newHandler, prevHandler) != prevHandler);
			}
			remove
			{
				ProcessPacketHandler prevHandler;
				ProcessPacketHandler newHandler;
				do
				{
					prevHandler = this.packetHandler;
					newHandler = (ProcessPacketHandler)Delegate.Remove(prevHandler, value);
				}
				while (System.Threading.Interlocked.CompareExchange(ref this.packetHandler, newHandler, prevHandler) != prevHandler);
			}
		}

		private ProcessSpecialHandler specialHandler;
		public event ProcessSpecialHandler ProcessSpecialEvent
		{
			add
			{
				ProcessSpecialHandler prevHandler;
				ProcessSpecialHandler newHandler;
				do
				{
					prevHandler = this.specialHandler;
					newHandler = (ProcessSpecialHandler)Delegate.Combine(prevHandler, value);
				}
				while (System.Threading.Interlocked.CompareExchange(ref this.specialHandler, newHandler, prevHandler) != prevHandler);
			}
			remove
			{
				ProcessSpecialHandler prevHandler;
				ProcessSpecialHandler newHandler;
				do
				{
					prevHandler = this.specialHandler;
					newHandler = (ProcessSpecialHandler)Delegate.Remove(prevHandler, value);
				}
				while (System.Threading.Interlocked.CompareExchange(ref this.specialHandler, newHandler, prevHandler) != prevHandler);
			}
		}

		/// <summary>
		/// REPAINT is raised after every parsed chunk, and DISCONNECT when the sink receives null
		/// data.
		/// </summary>
		public enum SpecialCommand
		{
			REPAINT,
			DISCONNECT
		}

		public FileStream RawCaptureStream { get { return g_RawCaptureStream; } set { g_RawCaptureStream = value; } }

		public SerialLowDriver(AmtRedirectorWrapper port)
		{
			serial = port;
		}

		public SerialLowDriver(NetworkStream stream) 
		{
			this.stream = stream;
		}

		/// <summary>
		/// On the serial path this subscribes the sink and returns the wrapper's result. On the
		/// stream path it starts a 1024-byte asynchronous read that ProcessStreamData keeps
		/// chaining, and reports OK at once. If neither transport was supplied it returns UNKNOWN.
		/// </summary>
		public AmtRedirectorWrapper.IMRResult Start()
		{
			if (serial != null)
			{
				serial.SerialData += new AmtRedirectorWrapper.SerialDataHandler(DataReceiveSink);
				return serial.StartSerialRedirect();
			}
			else if (stream != null)
			{
				streamBuffer = new byte[1024];
				stream.BeginRead(streamBuffer, 0, 1024, ProcessStreamData, null);
				return AmtRedirectorWrapper.IMRResult.IMR_RES_OK;
			}
			return AmtRedirectorWrapper.IMRResult.IMR_RES_UNKNOWN;
		}

		/// <summary>
		/// Each completed read is parsed before the next read starts, so one buffer serves every
		/// read. A zero-byte read, IOException or ObjectDisposedException ends the loop: the packet
		/// handler receives command int.MaxValue with null data as an end signal, and the stream is
		/// closed and cleared.
		/// </summary>
		void ProcessStreamData(IAsyncResult result)
		{
			bool conclosed = false;
			int i = 0;
			try
			{
				i = stream.EndRead(result);
				if (i > 0)
				{
					DataReceiveSink(null, streamBuffer, i);
					stream.BeginRead(streamBuffer, 0, 1024, ProcessStreamData, null);
				}
			}
			catch (System.IO.IOException) { conclosed = true; }
			catch (System.ObjectDisposedException) { conclosed = true; }

			if (i <= 0 || conclosed)
			{
				if (packetHandler != null) packetHandler(this, int.MaxValue, null);
				stream.Close();
				stream = null;
			}
		}

		public void Dispose()
		{
			if (serial != null)
			{
				serial.SerialData -= new AmtRedirectorWrapper.SerialDataHandler(DataReceiveSink);
				serial.StopSerialRedirect();
				serial = null;
			}
		}

		public int BytesToWrite { get { return 0; } }

		/// <summary>
		/// In state 3, payload bytes are taken in one Array.Copy instead of one at a time. i is
		/// advanced by copylength - 1 because the loop adds the last one.
		/// </summary>
		void DataReceiveSink(AmtRedirectorWrapper wrapper, byte[] data, int datalength)
		{
			if (data == null) { if (specialHandler != null) specialHandler(this, SpecialCommand.DISCONNECT); return; }
			if (g_RawCaptureStream != null) g_RawCaptureStream.Write(data, 0, datalength);

			for (int i = 0; i < datalength; i++)
			{
				// If we need to accumulate a packet, do so first
				if (termstate == 3)
				{
					// Example: with 5 payload bytes still needed and i = 3 in a 15-byte chunk,
					// copylength is 5 and bytes 3..7 are copied. i becomes 7, the loop makes it 8,
					// and byte 8 goes to ProcessByte.
					int copylength = Math.Min(packetAccumulator.Length - packetAccumulatorPtr, datalength - i);
					Array.Copy(data, i, packetAccumulator, packetAccumulatorPtr, copylength);
					packetAccumulatorPtr += copylength;
					i += copylength - 1;
					if (packetAccumulatorPtr == packetAccumulator.Length)
					{
						// The handler receives the filled array itself. Dropping the reference
						// here means the next packet gets a new array rather than reusing this
						// one.
						if (packetHandler != null) packetHandler(this, escNumber[0], packetAccumulator);
						packetAccumulator = null;
						termstate = 0;
					}
					continue;
				}

				// We have to process a single character
				ProcessByte(data[i]);
			}
			if (specialHandler != null) specialHandler(this, SpecialCommand.REPAINT);
		}

		void ProcessByte(byte b)
		{
			switch (termstate)
			{
				case 0:
					// Every byte other than ESC (27) in state 0 goes to the char handler, control
					// bytes included.
					if (b == 27) { termstate = 1; break; } // Till now, all is normal. Wait for an ESC sequence.
					if (charHandler != null) charHandler(this, b); break; // This is just a normal key, pass it through.

				case 1:
					// Only "ESC [" and "ESC c" are recognised. Any other byte after ESC is dropped
					// and parsing returns to plain text.
					switch (b)
					{
						case (byte)'[': // Start a VT type sequence
							escNumberPtr = 0; Array.Clear(escNumber, 0, 32); 
							termstate = 2;
							break;
						case (byte)'c': // Clear Screen
							if (escapeHandler != null) escapeHandler(this, (byte)('c'), null);
							termstate = 0;
							break;
						default:
							termstate = 0; break;
					}
					break;
					
				case 2:
					if ((b >= 0x30) && (b <= 0x39))
					{
						int digit = b - 0x30;
						// A digit is appended only if the result stays at or below int.MaxValue.
						// Example: 214748364 followed by '8' saturates at int.MaxValue instead of
						// wrapping.
						if (escNumber[escNumberPtr] <= (int.MaxValue - digit) / 10) escNumber[escNumberPtr] = escNumber[escNumberPtr] * 10 + digit;
						else escNumber[escNumberPtr] = int.MaxValue;
						break;
					}
					// ';' moves to the next parameter but stops at slot 31, so any further
					// parameters accumulate into that last slot. '<' is skipped.
					if (b == 0x3B) { if (escNumberPtr < escNumber.Length - 1) escNumberPtr++; break; }
					if (b == 0x3C) { break; }

					switch (b)
					{
						// "ESC [ cmd ; len @" announces a packet. Example: "ESC[7;3@" followed by
						// three bytes delivers command 7 with a 3-byte array. A length of 0
						// delivers the command with null data at once.
						case 0x40: // Packet Coming
							if (escNumber[1] == 0)
							{
								if (packetHandler != null) packetHandler(this, escNumber[0], null);
								termstate = 0;
								break;
							}
							packetAccumulatorPtr = 0;
							packetAccumulator = new byte[escNumber[1]];
							termstate = 3;
							break;

						default: // All other escape sequences
							// Any other final byte is passed with parameters 0..escNumberPtr.
							// Example: "ESC[12;40H" gives code 'H' and args {12,40}, and "ESC[m"
							// gives args {0}.
							int[] iii = new int[escNumberPtr + 1];
							Array.Copy(escNumber,iii,(escNumberPtr + 1));
							if (escapeHandler != null) escapeHandler(this, b, iii);
							termstate = 0;
							break;
					}
					break;
				case 3: // Accumulate a packet
					packetAccumulator[packetAccumulatorPtr++] = b;
					if (packetAccumulatorPtr == packetAccumulator.Length)
					{
						if (packetHandler != null) packetHandler(this, escNumber[0], packetAccumulator);
						packetAccumulator = null;
						termstate = 0;
					}
					break;
			}
		}

		/// <summary>
		/// On the serial path, locking on the wrapper keeps writes from different threads from
		/// interleaving. On the stream path an IOException is swallowed, so a broken connection
		/// shows up only through the read callback.
		/// </summary>
		public void Write(byte text)
		{
			if (serial != null)
			{
				lock (serial) { serial.Write(new byte[] { text }); }
			}
			else
			{
				try { stream.WriteByte(text); }
				catch (System.IO.IOException) { }
			}
		}

		public void Write(string text)
		{
			if (serial != null)
			{
				lock (serial) { serial.Write(text); }
			}
			else
			{
				// Text is encoded as UTF-8 before it is written to the stream.
				byte[] textbytes = Encoding.UTF8.GetBytes(text);
				try { stream.Write(textbytes, 0, textbytes.Length); }
				catch (System.IO.IOException) { }
			}
		}

		public void Write(byte[] buffer)
		{
			if (serial != null)
			{
				lock (serial) { serial.Write(buffer); }
			}
			else
			{
				try { stream.Write(buffer, 0, buffer.Length); }
				catch (System.IO.IOException) { }
			}
		}

		public void WriteEsc(byte code)
		{
			Write(new byte[] { 27, (byte)'[', code });
		}

		/// <summary>
		/// Example: WriteEsc((byte)'H', "12;40") sends ESC[12;40H, which state 2 of the parser
		/// reads back as code 'H' with {12,40}.
		/// </summary>
		public void WriteEsc(byte code, string args)
		{
			Write(((char)27 + "[" + args + (char)code));
		}

		public void WriteEsc(byte code, int arg)
		{
			Write(((char)27 + "[" + arg.ToString() + (char)code));
		}

		public void WriteEsc(byte code, int arg1, int arg2)
		{
			Write(((char)27 + "[" + arg1.ToString() + ";" + arg2.ToString() + (char)code));
		}

		public void WriteEsc(byte code, int arg1, int arg2, int arg3)
		{
			Write(((char)27 + "[" + arg1.ToString() + ";" + arg2.ToString() + ";" + arg3.ToString() + (char)code));
		}

		/// <summary>
		/// Sends the same framing that states 2 and 3 parse: a header ESC[cmd;len@ followed by the
		/// raw payload, where len is data.Length. An empty array sends only the header, which the
		/// receiver reports as the command with null data.
		/// </summary>
		public void WritePacket(int command, byte[] data)
		{
			WriteEsc((byte)0x40, command, data.Length);
			Write(data);
		}

		/// <summary>
		/// Loads the whole file and runs it through DataReceiveSink as one chunk. Handlers fire as
		/// if the bytes had just arrived, followed by a single REPAINT.
		/// </summary>
		public void ReplayStream(FileStream stream)
		{
			byte[] buffer = new byte[stream.Length];
			stream.Read(buffer, 0, (int)stream.Length);
			DataReceiveSink(null, buffer, buffer.Length);
		}
	}
}
