using System;

namespace ValleVik.Image
{
	/// <summary>
	/// Class to swap bits in byte array. This is needed by SPM file reading.
	/// For SWAP_BYTES type files.
	/// </summary>  
	public class BitSwapper
	{
		/// <summary>
		/// Swaps bits in byte array between (start and end) or return entire array ('\0' terminated string) <br/>
		/// 
		/// debug: swapLoop(data,0,data.length,2); <br/>
		/// debug: output: 1 &lt;->2, 3 &lt;->4, 5 &lt;->6, 7 &lt;->8
		/// </summary>
		/// <param name="data">data to be swapped </param>
		/// <param name="start">start index (inclusive)</param>
		/// <param name="final">end end index (inclusive)</param>
		/// <param name="step">step size</param>
		public static void SwapLoop(byte[] data, int start, int final, int step) {
			// Each pass reverses one block of step bytes starting at i, so final is the index of
			// the last block start, not the last byte; with data length 8 and step 2, final must
			// be 6 or the last block reads past the array.
			for (int i = start; i <= final; i += step) {
				Swap(data,i,step);
			}
		}
	
		/// <summary> Actual swapping.</summary>
		/// <param name="buf">data array</param>
		/// <param name="start">start index</param>
		/// <param name="length">length of bytes to be swapped</param>
		public static void Swap(byte[] buf, int start, int length)
		{
			// length / 2 is integer division before the conversion, so an odd length leaves the
			// middle byte in place; for length 3 only bytes 0 and 2 trade places.
			decimal half = length / 2;
			int length_half = (int) Math.Floor(half); // floor
			int temp;
		    for (int k = 0; k < length_half; k++) {
		        temp = buf[start + k];
		        buf[start + k] = buf[start + length - 1 - k];
		        buf[start + length - 1 - k] = (byte) temp;
		    }
		}
	}
}
