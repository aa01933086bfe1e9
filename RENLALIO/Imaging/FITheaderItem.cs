/*
 * Builds and parses the 80-byte header cards of a FITS file: the name in columns 1 to 8, "=" in
 * column 9, the value from column 11 and an optional "/" comment. GetHeader lays out a card from
 * the name, type, value and comment fields. SetHeader goes the other way and fills those fields
 * from raw bytes, typing every number as Double. The header string holds the card text only for
 * items built through SetValues.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace RENLALIO.Imaging
{
	public class FITheaderItem
	{
		public string name;
		public Type type;
		public object value;
		public string comment;

		/// <summary>
		/// Card text captured by SetValues when the item is built; SetHeader and later changes to
		/// the fields do not update it.
		/// </summary>
		public string header;

		public byte[] GetHeader()
		{
			// The card starts as 80 spaces (byte 32), so every column not written below stays
			// blank.
			byte[] h = new byte[80];
			for (int c = 0; c < 80; c++)
			{
				h[c] = 32;
			}
			// A name longer than 8 characters is cut to its first 8.
			for (int c = 0; c < 8 && c < name.Length; c++)
			{
				h[c] = (byte)name[c];
			}
			// The END card has no "=" and no value, so it is returned with only its name.
			if (name == "END")
			{
				return h;
			}
			h[8] = 61;
			// Index 33 is where the comment text starts; the slash goes two bytes earlier, at
			// index 31.
			int indPos = 10 + 20 + 3;

			if (type == Type.GetType("System.Boolean"))
			{
				try
				{
					// The logical value goes at index 29 (column 30) as T or F; a value that is
					// not a bool is written as F.
					h[29] = (bool)value ? (byte)84 : (byte)70;
				}
				catch
				{
					h[29] = 70;
				}
			}
			else if (type == Type.GetType("System.String"))
			{
				string s;
				try
				{
					s = "'" + (string)value + "'";
				}
				catch
				{
					s = "''";
				}
				if (s.Length > 20)
				{
					// A quoted value longer than 20 characters moves the comment to the right: a
					// 25-character quoted value gives indPos 13 + 25 = 38, with the slash at 36.
					indPos = 10 + 20 + 3 - 20 + s.Length;
				}
				// The value starts at index 10 and is cut off at the end of the card.
				for (int c = 0; c < 70 && c < s.Length; c++)
				{
					h[10 + c] = (byte)s[c];
				}
			}
			else if (type == Type.GetType("System.Double") || type == Type.GetType("System.Int16"))
			{
				string s;
				try
				{
					if (type == Type.GetType("System.Int16"))
					{
						s = value.ToString();
					}
					else
					{
						// The "F" format gives two decimals, and a comma from the current culture
						// is turned into a point.
						s = ((double)value).ToString("F").Replace(",", ".");
					}
				}
				catch
				{
					s = "0";
				}
				// Numbers are right-aligned so they end at index 29; 1.5 formats as "1.50" and
				// fills indices 26 to 29.
				for (int j = s.Length - 1, k = 10 + 20 - 1; j >= 0 && k > 8; j--, k--)
				{
					h[k] = (byte)s[j];
				}
			}
			// The "/" goes two columns before the comment, after a long string too; a string that
			// leaves no room in the card gets no comment.
			if (comment != null && comment != "" && indPos < 80)
			{
				h[indPos - 2] = 47;
				for (int c = 0; c < 80 - indPos && c < comment.Length; c++)
				{
					h[indPos + c] = (byte)comment[c];
				}
			}
			return h;
		}

		public FITheaderItem()
		{
			name = "none";
			type = Type.GetType("System.Boolean");
			value = true;
			comment = "";
			header = "";
		}

		public FITheaderItem(string name)
		{
			SetValues(name, null, null, null);
		}

		public FITheaderItem(string name, Type type, object value, string comment)
		{
			SetValues(name, type, value, comment);
		}

		public FITheaderItem(byte[] info)
		{
			SetHeader(info);
		}

		/// <summary>
		/// All four fields are set before GetHeader runs, because GetHeader reads them.
		/// </summary>
		private void SetValues(string name, Type type, object value, string comment)
		{
			this.name = name;
			this.type = type;
			this.value = value;
			this.comment = comment;

			byte[] h = GetHeader();
			StringBuilder b = new StringBuilder();
			for (int c = 0; c < h.Length; c++)
			{
				b.Append((char)h[c]);
			}
			header = b.ToString();
		}

		public void SetHeader(byte[] info)
		{
			name = "none";
			// A buffer of 11 bytes or fewer leaves the name as "none".
			if (info.Length > 11)
			{
				StringBuilder b = new StringBuilder();
				for (int c = 0; c < 8; c++)
				{
					b.Append((char)info[c]);
				}
				name = b.ToString().Trim();
				if (name == "END")
				{
					return;
				}
				b.Remove(0, 8);
				// The value and comment are read from column 11 (index 10), and the last byte of the
				// buffer is excluded.
				for (int c = 80 - 70; c < info.Length - 1; c++)
				{
					b.Append((char)info[c]);
				}
				string sValue = b.ToString().Trim();
				string s = sValue;
				// A comment is taken only when the text splits into exactly two parts at "/".
				string[] aux = s.Split('/');
				if (aux.Length == 2)
				{
					comment = aux[1];
				}
				if (sValue == "")
				{
					return;
				}
				if (sValue[0] == '\'')
				{
					// The value ends at the closing quote; the comment after it is dropped.
					int q = sValue.IndexOf('\'', 1);
					sValue = q > 0 ? sValue.Substring(1, q - 1) : sValue.Trim('\'');
					type = Type.GetType("System.String");
					value = sValue;
					return;
				}
				// Logicals are recognized by the byte at index 29, the same column GetHeader
				// writes them to.
				if (info[29] == 'T')
				{
					type = Type.GetType("System.Boolean");
					value = true;
					return;
				}
				if (info[29] == 'F')
				{
					type = Type.GetType("System.Boolean");
					value = false;
					return;
				}
				try
				{
					// The point is replaced with the current culture's decimal separator so that
					// double.Parse accepts it. Integers are also stored as Double, which is why
					// callers unbox them with (double).
					sValue = aux[0].Replace(".", NumberFormatInfo.CurrentInfo.CurrencyDecimalSeparator).Trim();
					string ss = sValue;
					sValue = ss.Trim('\'');

					// Text that does not start with a digit or a sign is kept as a string.
					if ("0123456789+-".IndexOf(sValue[0]) == -1)
					{
						type = Type.GetType("System.String");
						value = sValue;
					}
					else if (sValue.IndexOf(NumberFormatInfo.CurrentInfo.CurrencyDecimalSeparator) > 0)
					{
						value = double.Parse(sValue, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent);
						type = Type.GetType("System.Double");
					}
					else
					{
						// Without a decimal separator, only a leading sign is allowed; "16" parses
						// to 16.0.
						value = double.Parse(sValue, NumberStyles.AllowLeadingSign);
						type = Type.GetType("System.Double");
					}
				}
				catch
				{
					// If parsing fails, the trimmed text is kept as a string value.
					type = Type.GetType("System.String");
					value = sValue;
				}
			}
		}
	}
}
