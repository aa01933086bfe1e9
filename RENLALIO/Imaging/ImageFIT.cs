/*
 * Loads and saves single-plane FITS images as FloatImage data scaled to about 0 to 1, and keeps
 * the header as a list of FITheaderItem cards. Open reads cards until END, then reads big-endian
 * pixels from the next 2880-byte boundary and applies BZERO, BSCALE and a bit-depth factor. Save
 * writes the cards and then 16-bit pixels stored with BZERO 32768. It uses InitHeader for a new
 * header, or AddItem to overwrite the data cards of a loaded one. The property getters look their
 * values up in the header and store what they find in the backing fields, which InitHeader later
 * writes out.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Globalization;

namespace RENLALIO.Imaging
{
	public class ImageFIT
	{
        private double focalLenght;
		private double pixelSizeX;
		private double pixelSizeY;
		private int binningX;
		private int binningY;
		private double RA;
		private double DC;
		private DateTime dateObs;
		/// <summary>
		/// Pixel data; Open replaces it, and Save reads it.
		/// </summary>
		public FloatImage image;

		public double FocalLenght
		{
			set
			{
				focalLenght = value;
			}
			get
			{
                // The field is reset before the lookup, so a value passed to the setter does not
                // survive a later read. The card value is truncated to an int: 1234.7 becomes
                // 1234.
                focalLenght = 0f;
                try
                {
                    // Reading this getter before InitHeader overwrites the field that InitHeader
                    // writes out.
                    int i = IndexOfHeader("FOCALLEN");
                    if (i >= 0)
                    {
                        focalLenght = (int)(double)header[i].value;
                    }
                }
                catch
                {
                    focalLenght = 0;
                }
                return focalLenght;
			}
		}

		public double PixelSizeX
		{
			set
			{
				pixelSizeX = value;
			}
			get
			{
                try
                {
                    // XPIXSZ is checked first, then XPIXELSZ; if neither exists, the field keeps
                    // its current value.
                    int i = IndexOfHeader("XPIXSZ");
                    if (i < 0)
                    {
                        i = IndexOfHeader("XPIXELSZ");
                    }
                    if (i >= 0)
                    {
                        pixelSizeX = (double)header[i].value;
                    }
                    else if ((i = IndexOfHeader("PIXWIDTH")) >= 0)
                    {
                        // PIXWIDTH is scaled by 1000, so a card value of 0.009 gives 9.
                        pixelSizeX = (double)header[i].value * 1000;
                    }
                }
                catch
                {
                    pixelSizeX = 0;
                }
                return pixelSizeX;
			}
		}

		public double PixelSizeY
		{
			set
			{
				pixelSizeY = value;
			}
			get
			{
                try
                {
                    // Same order as PixelSizeX: YPIXSZ, then YPIXELSZ, then PIXHEIGH times 1000.
                    int i = IndexOfHeader("YPIXSZ");
                    if (i < 0)
                    {
                        i = IndexOfHeader("YPIXELSZ");
                    }
                    if (i >= 0)
                    {
                        pixelSizeY = (double)header[i].value;
                    }
                    else if ((i = IndexOfHeader("PIXHEIGH")) >= 0)
                    {
                        pixelSizeY = (double)header[i].value * 1000;
                    }
                }
                catch
                {
                    pixelSizeY = 0;
                }
                return pixelSizeY;
			}
		}

        public int BinningX
        {
            set
            {
                binningX = value;
            }
            get
            {
                try
                {
                    int i = IndexOfHeader("XBINNING");
                    if (i >= 0)
                    {
                        // Convert.ToInt32 turns the Double that SetHeader stored, such as 2.0,
                        // into 2; a failed conversion sets the field to 1.
                        binningX = Convert.ToInt32(header[i].value);
                    }
                }
                catch
                {
                    binningX = 1;
                }
                return binningX;
            }
        }

        public int BinningY
        {
            set
            {
                binningY = value;
            }
            get
            {
                try
                {
                    int i = IndexOfHeader("YBINNING");
                    if (i >= 0)
                    {
                        binningY = Convert.ToInt32(header[i].value);
                    }
                }
                catch
                {
                    binningY = 1;
                }
                return binningY;
            }
        }

        public double RightAscention
		{
			set
			{
				RA = value;
			}
			get
			{
                // -1 marks an unknown right ascension; InitHeader writes coordinates only when RA
                // is not -1 and DC is not 100.
                RA = -1;
                int i = IndexOfHeader("OBJCTRA");
                if (i >= 0)
                {
                    try
                    {
                        // Parses "HH MM SS.s" by fixed positions: "05 34 31.9" gives 5 + 34/60 +
                        // 31.9/3600, about 5.5755 hours.
                        string valueStr = (string)header[i].value;
                        RA = double.Parse(valueStr.Substring(0, 2));
                        RA += double.Parse(valueStr.Substring(3, 2)) / 60;
                        valueStr = valueStr.Substring(6);
                        valueStr = valueStr.Replace(".", NumberFormatInfo.CurrentInfo.CurrencyDecimalSeparator).Trim();
                        RA += double.Parse(valueStr, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent) / 3600;
                    }
                    catch
                    {
                        try
                        {
                            // If the string parse fails, a card stored as a number is used as it
                            // is; otherwise RA stays -1.
                            RA = (double)header[i].value;
                        }
                        catch
                        {
                        }
                    }
                }
                return RA;
			}
		}

		public double Declination
		{
			set
			{
				DC = value;
			}
			get
			{
                // 100 marks an unknown declination, since it lies outside the range -90 to 90.
                DC = 100;
                int i = IndexOfHeader("OBJCTDEC");
                if (i >= 0)
                {
                    try
                    {
                        string valueStr;
                        double sign = 1;
                        valueStr = (string)header[i].value;
                        // The sign is removed before the fixed-position parse and applied at the
                        // end: "-22 00 36" gives -(22 + 0/60 + 36/3600) = -22.01.
                        if (valueStr[0] == '+')
                        {
                            valueStr = valueStr.Substring(1);
                        }
                        else if (valueStr[0] == '-')
                        {
                            sign = -1;
                            valueStr = valueStr.Substring(1);
                        }
                        DC = double.Parse(valueStr.Substring(0, 2));
                        DC += double.Parse(valueStr.Substring(3, 2)) / 60;
                        valueStr = valueStr.Substring(6);
                        valueStr = valueStr.Replace(".", NumberFormatInfo.CurrentInfo.CurrencyDecimalSeparator).Trim();
                        DC += double.Parse(valueStr, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent) / 3600;
                        DC *= sign;
                    }
                    catch
                    {
                        try
                        {
                            DC = (double)header[i].value;
                        }
                        catch
                        {
                        }
                    }
                }
                return DC;
			}
		}

		public DateTime DateObs
		{
			set
			{
				dateObs = value;
			}
			get
			{
                // 1900-01-01 marks an unknown date; InitHeader skips DATE-OBS when it sees this
                // value.
                dateObs = new DateTime(1900, 1, 1);
                int i = IndexOfHeader("DATE-OBS");
                if (i >= 0)
                {
                    try
                    {
                        if (header[i].type == typeof(double))
                        {
                            // A numeric DATE-OBS is read as a year only, and the date is set to
                            // the first of January of that year.
                            dateObs = new DateTime((int)(double)header[i].value, 1, 1);
                        }
                        else
                        {
                            int yyyy;
                            int mm;
                            int dd;
                            int h;
                            int m;
                            int s;
                            string valueStr;
                            valueStr = (string)header[i].value;
                            // The year comes from characters 0 to 3, the month from 5 to 6, and
                            // the day from 8 to 9.
                            yyyy = int.Parse(valueStr.Substring(0, 2 + 2));
                            mm = int.Parse(valueStr.Substring(5, 2));
                            dd = int.Parse(valueStr.Substring(8, 2));
                            h = 0;
                            m = 0;
                            s = 0;
                            // A value of 19 characters or more is a full "yyyy-MM-ddTHH:mm:ss", maybe
                            // with fractional seconds. Otherwise the time comes from TIME-OBS as "HH:MM:SS".
                            if (valueStr.Length >= 19)
                            {
                                h = int.Parse(valueStr.Substring(11, 2));
                                m = int.Parse(valueStr.Substring(14, 2));
                                s = int.Parse(valueStr.Substring(17, 2));
                            }
                            else if ((i = IndexOfHeader("TIME-OBS")) > 0)
                            {
                                valueStr = (string)header[i].value;
                                h = int.Parse(valueStr.Substring(0, 2));
                                m = int.Parse(valueStr.Substring(3, 2));
                                s = int.Parse(valueStr.Substring(6, 2));
                            }
                            // A DateTime that cannot be built, or any parse error, is caught below
                            // and leaves the 1900 default.
                            dateObs = new DateTime(yyyy, mm, dd, h, m, s);
                        }
                    }
                    catch
                    {
                    }
                }
                return dateObs;
			}
		}

		/// <summary>
		/// Card list in file order; InitHeader starts it with SIMPLE and ends it with END, and
		/// AddItem relies on END being last.
		/// </summary>
		private List<FITheaderItem> header;

		public ImageFIT()
		{
			// These defaults are the same "unknown" values that the getters and InitHeader compare
			// against.
			dateObs = new DateTime(1900, 1, 1);
			RA = -1;
			DC = 100;
			pixelSizeX = 0;
			pixelSizeY = 0;
            focalLenght = 0;
			binningY = 1;
			binningX = 1;
		}

		public bool Open(string path)
		{
			bool ok = false;
			// The header is replaced even when the file is missing, so a failed Open clears any
			// earlier cards.
			header = new List<FITheaderItem>();
			if (File.Exists(path))
			{
				FileStream fs;
				BinaryReader br;
				fs = File.OpenRead(path);
				br = new BinaryReader(fs);
				try
				{
					// The buffer is 81 bytes but only 80 are filled, so the last byte stays 0 and
					// SetHeader reads the card's columns up to index 79.
					byte[] b = new byte[81];
					int posi = 0;
					while (br.Read(b, 0, 80) == 80)
					{
						posi += 80;
						FITheaderItem headeritem = new FITheaderItem(b);
						if (headeritem.name != "none")
						{
							// A file whose first named card is not SIMPLE stops the read, and the
							// checks below then fail.
							if (header.Count == 0 && headeritem.name != "SIMPLE")
							{
								break;
							}
							header.Add(headeritem);
							if (headeritem.name == "END")
							{
								break;
							}
						}
					}
					// END, NAXIS1 and NAXIS2 must all be found after the first card; a missing
					// BITPIX throws and makes Open return false.
					if (IndexOfHeader("END") > 0 && IndexOfHeader("NAXIS1") > 0 && IndexOfHeader("NAXIS2") > 0)
					{
						int width = (int)(double)header[IndexOfHeader("NAXIS1")].value;
						int height = (int)(double)header[IndexOfHeader("NAXIS2")].value;
						// A negative BITPIX (-32, -64) marks IEEE floats, taken in the 16-bit scale of
						// the camera frames.
						int bitpix = (int)(double)header[IndexOfHeader("BITPIX")].value;
						int bitPerPixel = Math.Abs(bitpix);
						int byteXpixels = bitPerPixel / 8;
						float bscale;
						try
						{
							bscale = (float)(double)header[IndexOfHeader("BSCALE")].value;
						}
						catch
						{
							// A missing BSCALE means a scale of 1.
							bscale = 1;
						}
						float bzero = 0;
						try
						{
							bzero = (float)(double)header[IndexOfHeader("BZERO")].value;
						}
						catch
						{
							// When BZERO is missing, 16-bit data gets 32768, which shifts the
							// signed range to 0 through 65535. Other sizes keep 0.
							switch (byteXpixels)
							{
                                case 1:
                                        bzero = 0;
                                    break;
                                case 2:
                                        bzero = 32768;
                                        break;
                            }
						}
						// For 16-bit data, raw -32768 gives (32768 - 32768) / 65536 = 0, and raw
						// 32767 gives 65535 / 65536, about 0.99998.
						float bFactor = (float)(1.0 / Math.Pow(2.0, bitpix < 0 ? 16 : bitPerPixel));
						// Data starts at the next multiple of 2880. For example, 37 cards take
						// 2960 bytes, so 2800 bytes are skipped and the data starts at 5760.
						int remainPosi = posi % 2880;
						if (remainPosi > 0)
						{
							remainPosi = 2880 - remainPosi;
						}
						posi += remainPosi;
						// The check uses long so that a large width times height cannot overflow
						// an int.
						if (width <= 0 || height <= 0 || (long)width * height * byteXpixels > fs.Length - posi)
						{
							throw new InvalidDataException("Image dimensions do not match the file data length.");
						}
						image = new FloatImage(width, height, 1);
						byte[] b2 = new byte[byteXpixels];
						fs.Seek(posi, SeekOrigin.Begin);
						int r = 0;
						int c2 = 0;
						// The two loops together read width × height values; c2 stores them in
						// file order.
						for (; r < width;r++ )
						{
							for (int s = 0; s < height; s++)
							{
								float aux = 0;
								if (byteXpixels == 1)
								{
									aux = br.ReadByte();
								}
								else if (byteXpixels == 2)
								{
									// FITS integers are big-endian, so the two bytes are swapped
									// before BitConverter reads them.
									b2 = br.ReadBytes(byteXpixels);
									byte b3 = b2[1];
									b2[1] = b2[0];
									b2[0] = b3;
									aux = BitConverter.ToInt16(b2, 0);
								}
								else if (byteXpixels == 4)
								{
									// Big-endian too, so the bytes are reversed as in the 16-bit path.
									b2 = br.ReadBytes(byteXpixels);
									Array.Reverse(b2);
									aux = bitpix < 0 ? BitConverter.ToSingle(b2, 0) : BitConverter.ToInt32(b2, 0);
								}
								else if (byteXpixels == 8)
								{
									b2 = br.ReadBytes(byteXpixels);
									Array.Reverse(b2);
									aux = bitpix < 0 ? (float)BitConverter.ToDouble(b2, 0) : BitConverter.ToInt64(b2, 0);
								}
								image.Data[c2++] = (bzero + aux * bscale) * bFactor;
							}
						}
						ok = true;
					}
				}
				catch
				{
				}
				br.Close();
				fs.Close();
			}
			return ok;
		}

		/// <summary>
		/// Save a FIT file
		/// </summary>
		/// <param name="path">Path of file</param>
		/// <returns></returns>
		public bool Save(string path)
		{
			// There is nothing to write without image data.
			if (image == null)
			{
				return false;
			}
			if (image.ColorPlanes > 1)
			{
				// ToGray(Channel.red) is called for an image with more than one color plane before
				// its Data is written.
				image.ToGray(Channel.red);
			}
			// A header loaded by Open keeps its other cards, but the ones that describe the data
			// are set to the 16-bit layout written below.
			if (header == null)
			{
				InitHeader();
			}
			else
			{
				// AddItem replaces a card with the same name, or inserts it just before the last
				// card, which should be END.
				AddItem(new FITheaderItem("BITPIX", System.Type.GetType("System.Int16"), 16, ""));
				AddItem(new FITheaderItem("NAXIS", System.Type.GetType("System.Int16"), 2, ""));
				AddItem(new FITheaderItem("NAXIS1", System.Type.GetType("System.Int16"), image.Width, ""));
				AddItem(new FITheaderItem("NAXIS2", System.Type.GetType("System.Int16"), image.Height, ""));
				AddItem(new FITheaderItem("BZERO", System.Type.GetType("System.Double"), 32768.0, ""));
				AddItem(new FITheaderItem("BSCALE", System.Type.GetType("System.Double"), 1.0, ""));
			}
			bool ok = true;
			FileStream fs = File.Open(path, FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
			BinaryWriter bw = new BinaryWriter(fs);
			try
			{
				foreach (FITheaderItem item in header)
				{
					bw.Write(item.GetHeader());
				}
				int pos = header.Count * 80;
				int remainPosi = pos % 2880;
				if (remainPosi > 0)
				{
					remainPosi = 2880 - remainPosi;
				}
				pos += remainPosi;
				// The pixel data starts at the next 2880-byte boundary after the cards, matching
				// the offset Open computes.
				fs.Seek(pos, SeekOrigin.Begin);
				int posi = 0;
				for (int c = 0; c < image.Width; c++)
				{
					for (int r = 0; r < image.Height; r++)
					{
						// Clamps value × 65536 to the range 0 to 65535, then subtracts the BZERO
						// of 32768. So 0.5 gives 0, and 1.0 gives 32767; Open maps these back to
						// 0.5 and about 0.99998.
						double t = Math.Max(0, Math.Min(image.Data[posi++] * 65536.0, 65535.0)) - 32768;
						Int16 v16 = (Int16)t;
						// The bytes are swapped so the value is written big-endian.
						byte[] bytes = BitConverter.GetBytes(v16);
						byte aux = bytes[0];
						bytes[0] = bytes[1];
						bytes[1] = aux;
						bw.Write(bytes);
					}
				}
				// Padding to header
				for (int l = 2880 - (image.Width * image.Height * 2) % 2880, i = 0; i < l; i++)
				{
					// BinaryWriter writes a space character as one byte. With 2000 bytes of data,
					// 880 spaces are written here.
					bw.Write(' ');
				}
			}
			catch
			{
				ok = false;
			}
			bw.Close();
			fs.Close();
			return ok;
		}

		/// <summary>
		/// Returns the index of the first card with exactly this name, or -1 when there is no match
		/// or no header.
		/// </summary>
		private int IndexOfHeader(string name)
		{
			if (header != null)
			{
				int i = 0;
				for (; i < header.Count; i++)
				{
					if (header[i].name == name)
					{
						break;
					}
				}
				if (i < header.Count)
				{
					return i;
				}
			}
			return -1;
		}

		private void AddItem(FITheaderItem item)
		{
			int i = IndexOfHeader(item.name);
			if (i >= 0)
			{
				header[i] = item;
			}
			else
			{
				header.Insert(header.Count - 1, item);
			}
		}

		public void InitHeader()
		{
			// Card order matters: SIMPLE must come first for Open and END last for AddItem.
			header = new List<FITheaderItem>();
			header.Add(new FITheaderItem("SIMPLE", System.Type.GetType("System.Boolean"), true, ""));
			if (image != null)
			{
				header.Add(new FITheaderItem("BITPIX", System.Type.GetType("System.Int16"), 16, ""));
				header.Add(new FITheaderItem("NAXIS", System.Type.GetType("System.Int16"), 2, ""));
				header.Add(new FITheaderItem("NAXIS1", System.Type.GetType("System.Int16"), image.Width, ""));
				header.Add(new FITheaderItem("NAXIS2", System.Type.GetType("System.Int16"), image.Height, ""));
			}
			header.Add(new FITheaderItem("CREATOR", System.Type.GetType("System.String"), "MisaLix 2.0", ""));
			header.Add(new FITheaderItem("DATE", System.Type.GetType("System.String"), DateTime.Now.ToString("yyyy-MM-dd"), "File creation date"));
			// The observation date and the coordinates are written only when they differ from the
			// constructor's "unknown" values.
			if (dateObs != new DateTime(1900, 1, 1))
			{
				header.Add(new FITheaderItem("DATE-OBS", System.Type.GetType("System.String"), dateObs.ToString("yyyy-MM-ddTHH:mm:ss"), "Start of exposure"));
				header.Add(new FITheaderItem("UTC", System.Type.GetType("System.String"), "UTC", "Time Scale"));
			}
			header.Add(new FITheaderItem("BZERO", System.Type.GetType("System.Double"), 32768.0, ""));
			header.Add(new FITheaderItem("BSCALE", System.Type.GetType("System.Double"), 1.0, ""));
			
			if (RA != -1 && DC != 100)
			{
				string s;
                s = ValsaRio.Astro.Hours.ToString(RA, true, true, true, 3, " ", " ", " ");
				header.Add(new FITheaderItem("OBJCTRA", System.Type.GetType("System.String"), s, "RA of center of the image"));
                s = ValsaRio.Astro.Grades.ToString(DC, true, true, true, true, 3, " ", " ", " ");
                header.Add(new FITheaderItem("OBJCTDEC", System.Type.GetType("System.String"), s, "DEC of center of the image"));
				header.Add(new FITheaderItem("EQUINOX", System.Type.GetType("System.Double"), 2000.0, "Equinox for coordinates"));
			}
			if (image != null)
			{
				image.GetInfo();
				// GetInfo is called first so that Min and Max of plane 0 are available; they are
				// scaled by 65535 into the 16-bit range used when saving.
				header.Add(new FITheaderItem("CBLACK", System.Type.GetType("System.Double"), image.Min[0] * 65535.0, ""));
				header.Add(new FITheaderItem("CWHITE", System.Type.GetType("System.Double"), image.Max[0] * 65535.0, ""));
				header.Add(new FITheaderItem("DATAMIN", System.Type.GetType("System.Double"), 0.0, ""));
				header.Add(new FITheaderItem("DATAMAX", System.Type.GetType("System.Double"), 65535.0, ""));
			}
			// Pixel sizes are written only when both are nonzero.
			if (pixelSizeX != 0 && pixelSizeY != 0)
			{
				header.Add(new FITheaderItem("XPIXSZ", System.Type.GetType("System.Double"), pixelSizeX, ""));
				header.Add(new FITheaderItem("YPIXSZ", System.Type.GetType("System.Double"), pixelSizeY, ""));
			}
			if (focalLenght != 0)
			{
				header.Add(new FITheaderItem("FOCALLEN", System.Type.GetType("System.Double"), focalLenght, ""));
			}
			// Binning is always written, with the default of 1 if nothing else was set.
			header.Add(new FITheaderItem("XBINNING", System.Type.GetType("System.Int16"), binningX, ""));
			header.Add(new FITheaderItem("YBINNING", System.Type.GetType("System.Int16"), binningY, ""));
			header.Add(new FITheaderItem("SWCREATE", System.Type.GetType("System.String"), "MisaLix 2.0", ""));
			header.Add(new FITheaderItem("END"));
		}
	}
}
