namespace ValleVik.Curve
{
	using System;
	using System.IO;
	using System.Collections.Generic;
	
	/// <summary>
	/// Base class for all curve file formats.
	/// </summary>
	public abstract class CurveFile : JALTETORFile
	{
		/// <summary>
		/// File format type.
		/// </summary>
		public CurveFileType filetype;
		/// <summary>
		/// The curves objectd.
		/// </summary>
		protected TACTable curves;
		
		/// <summary>
		/// The comments.
		/// </summary>
		public System.Collections.Generic.List<string> Comments;
	
		/// <summary>
		/// Gets or sets the curves.
		/// </summary>
		/// <value>
		/// The curves.
		/// </value>
		public virtual TACTable Curves
		{
			set { curves = value; }
			get { return curves; }
		}
		
		/// <summary>
		/// Resolves what kind of file format the file represents.
		/// </summary>
		/// <returns>
		/// The file format.
		/// </returns>
		/// <param name='filename'>
		/// Filename.
		/// </param>
		/// <exception cref='JALTETORException'>
		/// Is thrown when format is not recognized.
		/// </exception>
		public static CurveFileType resolveFileFormat ( string filename )
		{
			// DFT is checked first, so a file that would match both formats is classified as DFT.
			if ( DFTCurveFile.CheckFormat( filename ) )
				return CurveFileType.DFT;
			else if ( IFCurveFile.checkFormat( filename ) )
				return CurveFileType.IF;
			else 
				throw new JALTETORException( "Failed to recognize file format." );
		}
		
		/// <summary>
		/// Reads the words from line, by assummig that every word is separated by spaces or tabs.
		/// It automatically skips lines that start with # comment characters and stores them as comments.
		/// It skips empty lines.
		/// </summary>
		/// <returns>
		/// Every word in array.
		/// </returns>
		/// <param name='reader'>
		/// Reader.
		/// </param>
		protected string[] readWordsFromLine ( ref StringReader reader )
		{
			string str = "";
			bool b = true;
			char[] chars = new char[] { ' ', '\t' };
			
			do {
				str = reader.ReadLine();
				if ( str == null )
					return null;
				
				str = str.Trim();
				// Lines of one character or less are skipped as if they were empty, not only blank
				// lines.
				if ( str.Length <= 1 ) {
					b = false;
				} 
				else if ( str[ 0 ] == '#' ) {
					// Comments must have been created beforehand, since every '#' line is added to
					// it.
					Comments.Add( str );
					b = false;
				}
				else {
					b = true;
				}
				
			} while ( !b );
			
			// Runs of spaces or tabs count as one separator, so no empty words are returned.
			return str.Split( chars, StringSplitOptions.RemoveEmptyEntries );
		}
	}
}
