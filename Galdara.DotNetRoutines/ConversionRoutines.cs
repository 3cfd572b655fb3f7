/*
 * Converts between decimal degrees and separate degree, minute and second parts, and between
 * single characters and their byte codes. All members are static and keep no state.
 */
using System;

namespace Galdara.DotNetRoutines
{
	public class ConversionRoutines
	{
		public ConversionRoutines()
		{
		}
		/// <summary>
		/// Splits the value with Math.Floor, so 12.5125 gives 12 degrees and 30.75 minutes, kept as
		/// 30, and seconds of 45 (floating error may leave a small fraction). Negative input floors
		/// downward: -1.5 gives -2 degrees and 30 minutes.
		/// </summary>
		public static void ParseDD2DDMMSS(double val, out int degrees, out 
			int minutes, out double seconds)
		{
			degrees = (int)Math.Floor(val);
			double dMinutes = 60 * (val - degrees);
			minutes = (int)Math.Floor(dMinutes);
			seconds = (dMinutes - minutes) * 60;
		}

		public static void ParseDD2DDMM(double val, out int degrees, out 
			double minutes)
		{

			degrees = (int)Math.Floor(val);
			minutes = (val - degrees) * 60;

		}
		/// <summary>
		/// Reverses the split: 12, 30, 45.0 gives dd 12.5125 and min 30.75.
		/// </summary>
		public static void ConstructDDAndDDMM(int degrees, int minutes, 
			double seconds, out double dd, out double min)
		{
			dd = degrees + minutes / 60.0 + seconds / 3600.0; 
			min = minutes + seconds / 60.0; 
		}
		/// <summary>
		/// Non-empty input returns the first byte the ASCII encoder produces. That encoder turns
		/// characters above 127 into '?', so they return 63. Empty input returns -1.
		/// </summary>
		public static int GetASCII(string character)
		{
			if(character.Length>0)
			{
				System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();
				byte[] byteArray = encoding.GetBytes(character);
				return byteArray[0];
			}
			return -1;
		}
		public static string GetCharFromASCII(int asciiValue)
		{
			if(asciiValue>=0 && asciiValue<=255)
			{
				byte[] asciiChar = {(byte)asciiValue};
				// Latin-1 maps every byte to the character of the same code, 128 to 255 included.
				System.Text.Encoding encoding = System.Text.Encoding.GetEncoding("iso-8859-1");
				return encoding.GetString(asciiChar);
			}
			// Codes outside 0 to 255 return this message text in place of a one-character string.
			return "ASCII value is not valid";
		}
	}
}
