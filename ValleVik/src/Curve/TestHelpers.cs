using System;
using System.Diagnostics;

namespace ValleVik.Curve
{
	/// <summary>
	/// Helpers of the Curve tests: frame times, table cells and table contents, and running
	/// external programs.
	/// </summary>
	public static class TestHelpers
	{
		/// <summary>
		/// Number of frames of generateTimes.
		/// </summary>
		private const int frames = 8;

		/// <summary>
		/// Number of columns fillNumbers and fillstaticNumbers add.
		/// </summary>
		private const int columns = 6;

		/// <summary>
		/// Returns 8 START_END frames of 0.5 each, from 0 to 4.
		/// </summary>
		public static FrameTimeCell[] generateTimes()
		{
			FrameTimeCell[] times = new FrameTimeCell[frames];
			for (int i = 0; i < frames; i++)
			{
				times[i] = new FrameTimeCell(FrameTimeCell.FrameTimetype.START_END);
				times[i].start_time = i * 0.5;
				times[i].end_time = (i + 1) * 0.5;
			}
			return times;
		}

		/// <summary>
		/// Returns one cell per frame of generateTimes, holding first, first + 1, ...
		/// </summary>
		public static TableCell[] generateTableCells(double first)
		{
			TableCell[] cells = new TableCell[frames];
			for (int i = 0; i < frames; i++)
				cells[i] = new TableCell(first + i);
			return cells;
		}

		/// <summary>
		/// Adds 6 columns of random values between 2 and 1000 to a table of frames.
		/// </summary>
		public static void fillNumbers(TACTable t)
		{
			Random random = new Random();
			for (int k = 0; k < columns; k++)
			{
				TableCell[] cells = new TableCell[t.rows];
				for (int j = 0; j < t.rows; j++)
					cells[j] = new TableCell(2 + random.NextDouble() * 998);
				t.AddColumn(cells);
			}
		}

		/// <summary>
		/// Adds 6 columns to a table of frames; column k, row j holds 10 * (k + 1) + j.
		/// </summary>
		public static void fillstaticNumbers(TACTable t)
		{
			for (int k = 0; k < columns; k++)
			{
				TableCell[] cells = new TableCell[t.rows];
				for (int j = 0; j < t.rows; j++)
					cells[j] = new TableCell(10 * (k + 1) + j);
				t.AddColumn(cells);
			}
		}

		/// <summary>
		/// Runs a program, prints what it printed and returns its exit code.
		/// </summary>
		/// <param name="exe">path of the program</param>
		/// <param name="args">its command line</param>
		public static int getStdOut(string exe, string args)
		{
			ProcessStartInfo info = new ProcessStartInfo(exe, args);
			info.UseShellExecute = false;
			info.RedirectStandardOutput = true;
			using (Process process = Process.Start(info))
			{
				Console.WriteLine(process.StandardOutput.ReadToEnd());
				process.WaitForExit();
				return process.ExitCode;
			}
		}
	}
}
