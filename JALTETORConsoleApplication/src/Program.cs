using System;

using ValleVik;

namespace JALTETORConsoleApplication
{
	/// <summary>
	/// Static fields inherited from ConsoleProgram (programname, description, usage) and the static
	/// parameter methods are used directly.
	/// </summary>
	class Program : ValleVik.ConsoleProgram
	{
		// global program variables, declared here only!
		private static string filename = "";
		
		public static void Main(string[] args)
		{
			// These texts are set before parameters are declared and resolved, so help output can
			// show them.
			programname = "no program name";
			description = "no description";
			usage = "no usage information";
			
			// program parameters declaration, can be performed in any order BUT BEFORE ResolveParameters
			AddParameter("source_file", "example of string-type parameter", true, CategoryType.STRING);
			// Optional parameter: when it is not supplied, start_val keeps its default of 0.0.
			AddParameter("start_value", "example of number-type parameter", false, CategoryType.NUMBER);
			AddParameter("p", "example of boolean type flag-parameter", true, CategoryType.BOOLEAN);
			AddParameter("u", "example of char type flag-parameter", true, CategoryType.PARAM_CHAR);
			AddParameter("k", "example of number type flag-parameter", true, CategoryType.PARAM_NUMBER);
			AddParameter("f", "example of string type flag-parameter", true, CategoryType.PARAM_STRING);
			
			// the actual resolving of program parameters. this must be run before the program starts
			ConsoleProgram.ResolveParameters(args);
			
			// setting program variables manually
			double start_val = 0.0;
			// These defaults are printed when the matching parameter was not supplied, since each
			// value is read only when HasValue is true.
			bool   given_p_flag = false;
			char   char_p = ' ';
			double double_p = 0.0;
			string string_p = "param_string not set";
			
			// getting resolved parameters. note not all parameters will have a value .. it depends on whether the parameter
			// was actually supplied (i.e. hasvalue==true)
			if ((ConsoleProgram.GetParameter("source_file").HasValue) == true)
				filename = ConsoleProgram.GetParameter("source_file").StringValue;
			
			// A value is read only after HasValue is checked, so an omitted parameter never
			// replaces the default.
			if ((ConsoleProgram.GetParameter("start_value").HasValue) == true)
				start_val = ConsoleProgram.GetParameter("start_value").DoubleValue;
			
			if ((ConsoleProgram.GetParameter("p").HasValue) == true)
				given_p_flag = ConsoleProgram.GetParameter("p").BooleanValue;
			
			if ((ConsoleProgram.GetParameter("u").HasValue) == true)
				char_p = ConsoleProgram.GetParameter("u").CharValue;
			
			if ((ConsoleProgram.GetParameter("k").HasValue) == true)
				double_p = ConsoleProgram.GetParameter("k").DoubleValue;
			
			if ((ConsoleProgram.GetParameter("f").HasValue) == true)
				string_p = ConsoleProgram.GetParameter("f").StringValue;
			
			Console.WriteLine(filename);
			Console.WriteLine(start_val);
			Console.WriteLine(given_p_flag);
			Console.WriteLine(char_p);
			Console.WriteLine(double_p);
			Console.WriteLine(string_p);
				
			return;
		}
	}
}
