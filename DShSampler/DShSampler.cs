/*
 * Copies captured video frames out of unmanaged buffers and turns them into bitmaps, and drives a
 * long-exposure webcam interface over either a serial port's DTR/RTS lines or a parallel port
 * written through inpout32.dll. WebCamLX gets its port kind and parallel base address from
 * OpenPort, and reads bit numbers and timings from an LXOptions instance that must be assigned to
 * lxOptions before any LX call. On the parallel path, data_out holds the output byte across calls;
 * initLxMode, startLxExposure, stopLxExposure and endLxMode each change bits of it, and all but
 * initLxMode then write it. LXOptions starts from defaults, then overrides them from a key=value
 * file beside the executable, creating that file when it is missing.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;
using System.IO.Ports;
using System.Threading;
using System.IO;
using System.Windows.Forms;
using System.Globalization;

namespace DShSampler
{
	public class VideoCaptureFrameEventArgs : EventArgs
	{
		private double SampleTimeRep;
		private byte[] BytesRep;
		private Size ResolutionRep;

		/// <summary>
		/// Copies BufferLen bytes out of pBuffer right away, so once construction ends the frame no
		/// longer depends on that native memory.
		/// </summary>
		public VideoCaptureFrameEventArgs(double SampleTime, IntPtr pBuffer, Size resolution, int BufferLen)
		{
			BytesRep = new byte[BufferLen];
			Marshal.Copy(pBuffer, BytesRep, 0, BufferLen);
			SampleTimeRep = SampleTime;
			ResolutionRep = resolution;
		}

		public byte[] Bytes
		{
			get
			{
				return BytesRep;
			}
		}

		public Size Resolution
		{
			get
			{
				return ResolutionRep;
			}
		}

		public double SampleTime
		{
			get
			{
				return SampleTimeRep;
			}
		}

		/// <summary>
		/// Reads the bytes as bottom-up 24-bit rows packed at w*3 bytes each. Pixels are cloned
		/// into a new bitmap, and then the byte array is released, so Bytes returns null afterwards
		/// and a second call has no pixel data to read.
		/// </summary>
		public Bitmap GetBitmap()
		{
			int w = ResolutionRep.Width, h = ResolutionRep.Height;
			int padding = w * 3;
			GCHandle handle = GCHandle.Alloc(BytesRep, GCHandleType.Pinned);
			IntPtr scan0 = handle.AddrOfPinnedObject();
			// Moves to the start of the last stored row; with the negative stride, that row
			// becomes the image's top row. For 640x480 the stride is 1920, so scan0 moves 479*1920
			// = 919680 bytes.
			scan0 += (h - 1) * padding;
			Bitmap b;
			// The pixels are copied out before the array is unpinned.
			using (Bitmap view = new Bitmap(w, h, -padding, System.Drawing.Imaging.PixelFormat.Format24bppRgb, scan0))
				b = view.Clone(new Rectangle(0, 0, w, h), System.Drawing.Imaging.PixelFormat.Format24bppRgb);
			handle.Free();
			BytesRep = null;
			return b;
		}
	}

	/// <summary>
	/// Native entry points that write a value to, or read one from, an I/O port address.
	/// </summary>
	internal sealed class parallelPort
	{
		[DllImport("inpout32.dll", EntryPoint = "Out32")]
		public static extern void pOutput(int adress, int value);

		[DllImport("inpout32.dll", EntryPoint = "Inp32")]
		public static extern short pInput(int adress);
	}

	internal sealed class WebCamLX
	{
		/// <summary>
		/// Parallel-port output bits, kept between calls so each method changes only the bits it
		/// owns.
		/// </summary>
		private int data_out;
		private SerialPort port;
		private LXOptions options;

		public LXOptions lxOptions
		{
			get
			{
				return options;
			}
			set
			{
				options = value;
			}
		}
		/// <summary>
		/// I/O address of the chosen parallel port.
		/// </summary>
		private int portDirection;

		private const int DTRMask = 0x02; //Set DTR Serial Port Line High
		private const int RTSMask = 0x01; //Set RTS Serial Port Line High
		private bool LXSerial; // Usamos puerto serie en vez de paralelo
		public WebCamLX()
		{
		}

		/// <summary>
		/// Closes any open serial port first. Names starting with "COM" open a 9600 baud 8N1 serial
		/// port; any other name selects a parallel port. tPort needs at least three characters
		/// because Substring(0, 3) throws otherwise.
		/// </summary>
		public bool OpenPort(string tPort)
		{
			ClosePort();

			if (tPort.Substring(0, 3) == "COM")
			{
				try
				{
					port = new SerialPort(tPort, 9600, Parity.None, 8, StopBits.One);
					port.Open();
					LXSerial = true;
				}
				catch
				{
					return false;
				}
			}
			else
			{
				LXSerial = false;
				switch (tPort)
				{
					case "LP1": portDirection = 0x378; break;
					case "LP2": portDirection = 0x278; break;
					// An unknown name falls back to the LP1 address 0x378.
					default: portDirection = 0x378; break;
				}
				try
				{
					//fija bits entrada salida
					writeCommand(0x01);
					// Any exception from the native call, such as the DLL failing to load, makes
					// OpenPort return false.
					writeCommand(0x00);
				}
				catch
				{
					return false;
				}
			}
			return true;
		}

		public void ClosePort()
		{
			// Only the serial path holds a resource; the parallel path has nothing to close.
			if (port != null && port.IsOpen)
				port.Close();
		}

		private void writeCommand(int command)
		{
			parallelPort.pOutput(portDirection, command);
			Console.WriteLine("LX Interface: Escrito... " + command.ToString()
				+ " en la dirección " + portDirection);
		}

		/// <summary>
		/// RTS follows bit 0 of cmd, and DTR follows bit 1 only in amp mode. With the default
		/// shutter-on value 3 and amp mode on, DTR goes high, the thread waits LXTurnAMPONlead ms
		/// (20 by default), then RTS goes high. Without amp mode, DTR goes low and RTS goes high
		/// with no wait. Exceptions, for example from a null or closed port, give false.
		/// </summary>
		private bool writeSerialCommand(int cmd)
		{
			try
			{
				bool newDTR = (options.LXAmpMode && ((cmd & DTRMask) != 0));
				bool newRTS = !((cmd & RTSMask) == 0);
				port.DtrEnable = newDTR;
				//si se cambia la línea DTR, esperamos 'LXTurnAMPONlead' ms
				//antes de cambiar la línea RTS
				if (options.LXAmpMode)
					Thread.Sleep(options.LXTurnAMPONlead);
				port.RtsEnable = newRTS;
				return true;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// On the parallel path this clears the even and odd transfer bits, and also the preamp bit
		/// in amp mode. After initLxMode with the defaults, the low byte goes from 0xF7 to 0xF4, or
		/// to 0xF0 in amp mode.
		/// </summary>
		public void startLxExposure()
		{
			if (LXSerial)
			{
				bool ok = writeSerialCommand(options.LXSerialShutterOn);
			}
			else
			{
				/*Ponemos a 0 las líneas de transferencia par e impar*/
				data_out &= ~(1 << options.LXLpEvenLinesTransferOn);
				data_out &= ~(1 << options.LXLpOddLinesTransferOn);
				if (options.LXAmpMode)
					data_out &= ~(1 << options.LXLpPreampOn);

				writeCommand(data_out);

			}
		}

		/// <summary>
		/// In amp mode the preamp bit is set and written first, with a LXTurnAMPONlead pause,
		/// before the transfer bits are set and written. The method returns true whenever it
		/// finishes without an exception.
		/// </summary>
		public bool stopLxExposure()
		{
			if (LXSerial)
			{
				bool ok = writeSerialCommand(options.LXSerialShutterOff);
			}
			else
			{
				if (options.LXAmpMode)
				{
					data_out |= (1 << options.LXLpPreampOn);
					writeCommand(data_out);
					Thread.Sleep(options.LXTurnAMPONlead);
				}
				data_out |= (1 << options.LXLpEvenLinesTransferOn);
				data_out |= (1 << options.LXLpOddLinesTransferOn);
				writeCommand(data_out);

			}
			return true;
		}


		/// <summary>
		/// On the parallel path nothing is written here. data_out becomes all ones except the
		/// shutter bit (low byte 0xF7 for the default bit 3), and the next exposure call writes it.
		/// </summary>
		public void initLxMode()
		{
			Console.WriteLine("LX Interface: Inicializando webcam en modo LX");
			if (LXSerial)
				writeSerialCommand(options.LXSerialLxModeOn);
			else
				/*poner a 1 las líneas no usadas*/
				data_out = ~(1 << options.LXLpShutterOn);
		}

		/// <summary>
		/// On the parallel path this sets only the shutter, even, odd and preamp bits and clears
		/// every other bit. With the default bit numbers that gives 0x0F.
		/// </summary>
		public void endLxMode()
		{
			Console.WriteLine("LX Interface: Finalizando modo LX");
			if (LXSerial)
				writeSerialCommand(options.LXSerialLxModeOff);
			else
			{
				/*poner a 1 las líneas no usadas*/
				data_out = (1 << options.LXLpShutterOn);
				data_out |= (1 << options.LXLpEvenLinesTransferOn);
				data_out |= (1 << options.LXLpOddLinesTransferOn);
				data_out |= (1 << options.LXLpPreampOn);
				writeCommand(data_out);
			}

		}

	}

	public class LXOptions
	{

		/// <summary>
		/// Only the parameterless constructor sets this path; copies made with the copy constructor
		/// have none.
		/// </summary>
		string configfile;
		/// <summary>
		/// True when no config file existed at construction.
		/// </summary>
		bool firstTime;

		public bool SCModCam;
		public string LXLpSPort;
		public int LXPostLXTime;
		public int LXTurnAMPONlead;
		public bool LXAmpMode;
		public int LXSerialLxModeOn;
		public int LXSerialShutterOn;
		public int LXSerialShutterOff;
		public int LXSerialLxModeOff;
		public int LXLpShutterOn;
		public int LXLpEvenLinesTransferOn;
		public int LXLpOddLinesTransferOn;
		public int LXLpPreampOn;
		public double pixelSizeX;
		public double pixelSizeY;

		public LXOptions()
		{
			configfile = Path.GetDirectoryName(Application.ExecutablePath) + "\\DXCam.cfg";
			// LoadOptions applies the defaults first and writes the file when it is missing.
			firstTime = !LoadOptions();
		}

		public LXOptions(LXOptions opt)
		{
			FromLXOptions(opt);
		}

		/// <summary>
		/// SCModCam, the pixel sizes and configfile are not copied; they keep the target's current
		/// values.
		/// </summary>
		public void FromLXOptions(LXOptions opt)
		{
			LXLpSPort = opt.LXLpSPort;
			LXPostLXTime = opt.LXPostLXTime;
			LXTurnAMPONlead = opt.LXTurnAMPONlead;
			LXAmpMode = opt.LXAmpMode;
			LXSerialLxModeOn = opt.LXSerialLxModeOn;
			LXSerialShutterOn = opt.LXSerialShutterOn;
			LXSerialShutterOff = opt.LXSerialShutterOff;
			LXSerialLxModeOff = opt.LXSerialLxModeOff;
			LXLpShutterOn = opt.LXLpShutterOn;
			LXLpEvenLinesTransferOn = opt.LXLpEvenLinesTransferOn;
			LXLpOddLinesTransferOn = opt.LXLpOddLinesTransferOn;
			LXLpPreampOn = opt.LXLpPreampOn;
		}

		public void SaveOptions()
		{
			SaveOptions(configfile);
		}

		/// <summary>
		/// Uses en-US number formatting so the pixel sizes always use '.' and two decimals, e.g.
		/// 5.2 is written as "5.20". Booleans are written as True/False, which Boolean.Parse reads
		/// back.
		/// </summary>
		public void SaveOptions(string path)
		{
			NumberFormatInfo nfi = new CultureInfo("en-US", false).NumberFormat;
			using (StreamWriter wr = new StreamWriter(path))
			{
				wr.WriteLine("[Settings]");
				wr.WriteLine("SCModCam=" + SCModCam.ToString());
				wr.WriteLine("LXLpSPort=" + LXLpSPort);
				wr.WriteLine("LXPostLXTime=" + LXPostLXTime.ToString());
				wr.WriteLine("LXTurnAMPONlead=" + LXTurnAMPONlead.ToString());
				wr.WriteLine("LXAmpMode=" + LXAmpMode.ToString());
				wr.WriteLine("LXSerialLxModeOn=" + LXSerialLxModeOn.ToString());
				wr.WriteLine("LXSerialShutterOn=" + LXSerialShutterOn.ToString());
				wr.WriteLine("LXSerialShutterOff=" + LXSerialShutterOff.ToString());
				wr.WriteLine("LXSerialLxModeOff=" + LXSerialLxModeOff.ToString());
				wr.WriteLine("LXLpShutterOn=" + LXLpShutterOn.ToString());
				wr.WriteLine("LXLpEvenLinesTransferOn=" + LXLpEvenLinesTransferOn.ToString());
				wr.WriteLine("LXLpOddLinesTransferOn=" + LXLpOddLinesTransferOn.ToString());
				wr.WriteLine("LXLpPreampOn=" + LXLpPreampOn.ToString());
				wr.WriteLine("PixelSizeX=" + pixelSizeX.ToString("F2", nfi));
				wr.WriteLine("PixelSizeY=" + pixelSizeY.ToString("F2", nfi));
			}
		}


		/// <summary>
		/// Because the defaults are set first, keys missing from the file keep their default
		/// values. If the file is missing, the defaults are saved and false is returned.
		/// </summary>
		public bool LoadOptions()
		{

			Default();
			bool ret = LoadOptions(configfile);
			if (!ret)
			{
				SaveOptions();
			}

			return ret;
		}

		/// <summary>
		/// Returns true whenever the file exists, even if no line parses. Keys match exactly and
		/// are case-sensitive, so "[Settings]", unknown keys and keys with surrounding spaces are
		/// skipped. A bad value, or a known key with no '=', throws inside the try block, so only
		/// that field keeps its earlier value and later lines still load.
		/// </summary>
		public bool LoadOptions(string path)
		{
			bool ret = false;
			NumberFormatInfo nfi = new CultureInfo("en-US", false).NumberFormat;

			if (File.Exists(path))
			{
				using (StreamReader reader = new StreamReader(path))
				{
					string line;
					int lnum = 0;
					while ((line = reader.ReadLine()) != null)
					{
						lnum++;
						try
						{
							// Only the text between the first and second '=' is used, so
							// "LXLpSPort=a=b" reads as "a".
							string[] data = line.Split('=');
							switch (data[0])
							{
								case "SCModCam":
									SCModCam = Boolean.Parse(data[1]);
									break;
								case "LXLpSPort":
									LXLpSPort = data[1];
									break;
								case "LXPostLXTime":
									LXPostLXTime = Int32.Parse(data[1]);
									break;
								case "LXTurnAMPONlead":
									LXTurnAMPONlead = Int32.Parse(data[1]);
									break;
								case "LXAmpMode":
									LXAmpMode = Boolean.Parse(data[1]);
									break;
								case "LXSerialLxModeOn":
									LXSerialLxModeOn = Int32.Parse(data[1]);
									break;
								case "LXSerialShutterOn":
									LXSerialShutterOn = Int32.Parse(data[1]);
									break;
								case "LXSerialShutterOff":
									LXSerialShutterOff = Int32.Parse(data[1]);
									break;
								case "LXSerialLxModeOff":
									LXSerialLxModeOff = Int32.Parse(data[1]);
									break;
								case "LXLpShutterOn":
									LXLpShutterOn = Int32.Parse(data[1]);
									break;
								case "LXLpEvenLinesTransferOn":
									LXLpEvenLinesTransferOn = Int32.Parse(data[1]);
									break;
								case "LXLpOddLinesTransferOn":
									LXLpOddLinesTransferOn = Int32.Parse(data[1]);
									break;
								case "LXLpPreampOn":
									LXLpPreampOn = Int32.Parse(data[1]);
									break;
								case "PixelSizeX":
									pixelSizeX = Double.Parse(data[1], nfi);
									break;
								case "PixelSizeY":
									pixelSizeY = Double.Parse(data[1], nfi);
									break;
								default:
									break;
							}

						}
						catch (Exception e)
						{
							string err = e.Message;
						}
					}
				}
				ret = true;
			}
			return ret;
		}

		/// <summary>
		/// The default parallel bit numbers 0 to 3 give even transfer, odd transfer, preamp and
		/// shutter. The serial shutter-on value 3 sets both the RTS and the DTR bits.
		/// </summary>
		private void Default()
		{
			SCModCam = false;
			LXLpSPort = "COM1";
			LXPostLXTime = 50;
			LXTurnAMPONlead = 20;
			LXAmpMode = false;
			LXSerialLxModeOn = 0;
			LXSerialShutterOn = 3;
			LXSerialShutterOff = 0;
			LXSerialLxModeOff = 0;
			LXLpShutterOn = 3;
			LXLpEvenLinesTransferOn = 0;
			LXLpOddLinesTransferOn = 1;
			LXLpPreampOn = 2;
			pixelSizeX = 5.2;
			pixelSizeY = 5.2;
		}
	}
}
