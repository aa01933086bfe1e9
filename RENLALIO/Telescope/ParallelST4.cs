using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using RENLALIO.Telescope.Interfaces;
using RENLALIO.Telescope.Drivers;

namespace RENLALIO.Telescope
{
	public class ParallelST4 : GuiderInterface, IDisposable
	{
		bool			isConnected;
		bool			isGuiding;
		ePulseDir	currentPulse;
		readonly object	pulseLock = new object();

		int			goEast;
		int			goWest;
		int			goSouth;
		int			goNorth;
		int			reset;

		int			portDirection;		// Port address to use
		public bool IsConnected
		{
			get { return isConnected; }
		}

		public bool IsGuiding
		{
			get { return isGuiding; }
		}

		public ePulseDir CurrentPulse
		{
			get { return currentPulse; }
		}

		public string Description
		{
			get { return "ParallelST4"; }
		}

		//*********************************************************************************
		//Constructor

		public ParallelST4()
		{
			isConnected = false;
			isGuiding = false;
			currentPulse = ePulseDir.None;
			// The direction bits must be set before SetPort, because SetPort runs HelloWorld,
			// which writes those masks.
			InitGPINTPT();
			SetPort("LP1");	// Set port to LPT1 and do hello world
		}

		public void Dispose()
		{
			Disconnect();
			GC.SuppressFinalize(this);
		}

		~ParallelST4()
		{
			Dispose(); 
        }

		public void Connect()
		{
			try
			{
				// Writing the reset value is the only check that the port responds. Any exception
				// leaves the guider disconnected.
				parallelPort.pOutput(portDirection, reset);
				isConnected = true;
			}
			catch(Exception)
			{
				isConnected = false;
				Console.WriteLine("ParallelGuider Port do not respond. Not connected");
			}
		}

		public void Disconnect()
		{
			// Only a connected port is written to, so disposing an unconnected guider sends
			// nothing.
			if (isConnected)
				ReleaseMove();
			isConnected = false;
		}
		public void StartGuider()
		{
		}
		
		public void StopGuider()
		{
			ReleaseMove();
		}

		/// <summary>
		/// Each axis runs for its own duration. North and South take the declination time, East and
		/// West take the right-ascension time. A zero or negative duration on an axis adds no pulse
		/// for it. Direction None sends nothing.
		/// </summary>
		public void PulseGuide(ePulseDir direction, int durationAR, int durationDC)
		{
			if (!isConnected) return;  
			if (direction == ePulseDir.None) return;

			List<GuidePulse> pulses = new List<GuidePulse>();
			switch (direction)
			{
				case ePulseDir.North:		// Top and bottom pulses are identic
				case ePulseDir.South:
					if (durationDC > 0)
						pulses.Add(new GuidePulse(direction, durationDC));
					break;
				case ePulseDir.East:		// Left and right pulses are identic
				case ePulseDir.West:
					if (durationAR > 0)
						pulses.Add(new GuidePulse(direction, durationAR));
					break;
				default:							// 8 directions
					ePulseDir pulse2 = ePulseDir.None;
					// A diagonal runs both axes together for the shorter time, then the longer
					// axis runs alone. Example: NorthEast with durationAR=300 and durationDC=100
					// gives NorthEast for 100 ms, then East for 200 ms.
					int t1 = Math.Min(durationAR, durationDC);			// Duration of pulses common to doth directions
					int t2 = Math.Max(durationAR, durationDC) - t1;		// Duration of remaining pulse

					if (t2 > 0)
					{
						if (durationAR > durationDC)
						{
							if (direction == ePulseDir.NorthEast || direction == ePulseDir.SouthEast)
								pulse2 = ePulseDir.East;
							else
								pulse2 = ePulseDir.West;
						}
						else
						{
							if (direction == ePulseDir.NorthEast || direction == ePulseDir.NorthWest)
								pulse2 = ePulseDir.North;
							else
								pulse2 = ePulseDir.South;
						}
					}
					if (t1 > 0)
						pulses.Add(new GuidePulse(direction, t1));
					if (t2 > 0)
						pulses.Add(new GuidePulse(pulse2, t2));
					break;
			}
			// If nothing was added, no work item is queued and the port is left alone.
			if (pulses.Count > 0)
				ThreadPool.QueueUserWorkItem(PulseThread, pulses);
		}

		public void PulseGuide(ePulseDir direction, int duration)
		{
			if (!isConnected) return;  
			if (duration <= 0) return;
			if (direction == ePulseDir.None) return;
				// The port is ready and a move is requested
			List<GuidePulse> pulses = new List<GuidePulse>();
			pulses.Add(new GuidePulse(direction, duration));
			ThreadPool.QueueUserWorkItem(PulseThread, pulses);
		}

		public void ReleaseMove()
		{
			currentPulse = ePulseDir.None;
			if (!isConnected) return;  
			writeCommand(reset);
		}

		public void Move(ePulseDir direction)
		{
			if (!isConnected) return;  
				// The port is ready and a move is requested
			int bitw = reset;
			switch(direction)
			{
				case ePulseDir.East:
					bitw = goEast;
					break;
				case ePulseDir.West:
					bitw = goWest;
					break;
				case ePulseDir.South:
					bitw = goSouth;
					break;
				case ePulseDir.North:
					bitw = goNorth;
					break;
				case ePulseDir.NorthEast:
					// OR-ing two masks drives both axes at once. This only works while each
					// direction uses a different bit.
					bitw = goNorth | goEast;
					break;
				case ePulseDir.NorthWest:
					bitw = goNorth | goWest;
					break;
				case ePulseDir.SouthEast:
					bitw = goSouth | goEast;
					break;
				case ePulseDir.SouthWest:
					bitw = goSouth | goWest;
					break;
			}
			writeCommand(bitw);
		}

		public void SetGuideRates(eMoveRate rate)
		{
		}

		/// <summary>
		/// Runs on a thread-pool thread, and the pulses play one after another. The first
		/// ReleaseMove stops any continuous move started by Move. The ReleaseMove after each pulse
		/// drops the lines before the next direction starts.
		/// </summary>
		private void PulseThread(object args)
		{
			lock (pulseLock)
			if (isConnected)
			{
				isGuiding = true;
				ReleaseMove();
				List<GuidePulse> pulses = (List<GuidePulse>)args;
				foreach(GuidePulse pulse in pulses)
				{
					currentPulse = pulse.direction;
					Move(pulse.direction);
					Thread.Sleep(pulse.duration);
					ReleaseMove();
				}
				isGuiding = false;
			}
		}
		//*********************************************************************************
		//
		//HelloWorld
		//
		//Private command for customer to test this module... or a motherboard.
		//*********************************************************************************
		private void HelloWorld()
		{
			writeCommand(reset);
			Thread.Sleep(50);
			writeCommand(goEast);
			Thread.Sleep(200);
			writeCommand(goWest);
			Thread.Sleep(200);
			writeCommand(goNorth);
			Thread.Sleep(200);
			writeCommand(goSouth);
			Thread.Sleep(200);
			writeCommand(reset);
		}

		//*********************************************************************************
		//
		//writeCommand
		//
		//private command to send commands out the ports.
		//*********************************************************************************
		private void writeCommand(int command)
		{
			try
			{
				//************* Write Command ***************
				parallelPort.pOutput(portDirection, command);
			}
			catch (Exception e)
			{
				Console.WriteLine(e.Message);
			}
		}

		//*********************************************************************************
		//
		//InitGPINTPT
		//
		//command to set up the default direction bits.
		//*********************************************************************************
		public void InitGPINTPT()
		{
			SetDirBit(5,4,7,6,0);
		}
		//*********************************************************************************
		//
		//InitGPINTPT
		//
		//command to set up the port and bits.
		//Overloaded
		//*********************************************************************************
		public void InitGPINTPT(int ST4ARMinusBit, int ST4ARPlusBit, int ST4DCMinusBit, int ST4DCPlusBit, int resetcmd, string port)
		{
			SetDirBit(ST4ARPlusBit, ST4ARMinusBit, ST4DCPlusBit, ST4DCMinusBit, resetcmd);
			SetPort(port);			// also calls helloworld
		}

		/// <summary>
		/// Each direction becomes a one-bit mask. With the defaults 5,4,7,6 (the program options'
		/// PPST4RAP, PPST4RAM, PPST4DecP, PPST4DecM) this gives West 0x20, East 0x10, North 0x80 and
		/// South 0x40, with reset 0.
		/// </summary>
		public void SetDirBit(int ST4ARPlusBit, int ST4ARMinusBit, int ST4DCPlusBit, int ST4DCMinusBit, int resetcmd)
		{
			goEast = 1 << ST4ARMinusBit;
			goWest = 1 << ST4ARPlusBit;
			goSouth = 1 << ST4DCMinusBit;
			goNorth = 1 << ST4DCPlusBit;
			reset = resetcmd;
		}

		public void SetPort(string port)
		{
			switch(port)
			{
					// Define hex addresses of parallel ports LPn
				case "LP0":
					portDirection = 0x3BC;
					break;
				case "LP1":
					portDirection = 0x378; // LPT1
					break;
				case "LP2":
					portDirection = 0x278; // LPT2
					break;
				case "LP3":
					portDirection = 0x27C; // LPT3
					break;
				case "LP4":
					portDirection = 0x26C; // LPT4
					break;
				case "LP5":
					portDirection = 0x268; // LPT5
					break;
				default:		// Everything else
					try
					{
						// A decimal address such as "888" (0x378) is accepted. Text that fails to
						// parse falls back to LPT1.
						portDirection = int.Parse(port);		// Maybe the address is given in decimal format
					}
					catch
					{
						portDirection = 0x378; // LPT1
					}
					break;
			}
			HelloWorld();
		}

		public void Config(ref int ST4ARPlusBit, ref int ST4ARMinusBit, ref int ST4DCPlusBit, ref int ST4DCMinusBit, ref string port)
		{
			ParallelST4Config	dlg = new ParallelST4Config();
			dlg.ST4ARPlusBit = ST4ARPlusBit;
			dlg.ST4ARMinusBit = ST4ARMinusBit;
			dlg.ST4DCPlusBit = ST4DCPlusBit;
			dlg.ST4DCMinusBit = ST4DCMinusBit;
			dlg.Port = port;
			if (dlg.ShowDialog() == DialogResult.OK)
			{
				ST4ARPlusBit = dlg.ST4ARPlusBit;
				ST4ARMinusBit = dlg.ST4ARMinusBit;
				ST4DCPlusBit = dlg.ST4DCPlusBit;
				ST4DCMinusBit = dlg.ST4DCMinusBit;
				port = dlg.Port;
				// The reset command is always 0 after the dialog.
				SetDirBit(ST4ARPlusBit, ST4ARMinusBit, ST4DCPlusBit, ST4DCMinusBit, 0);
				SetPort(port);
			}
		}

	}
}
