namespace ValleVik
{
    using System;
	using System.Collections.Generic;
	using System.Globalization;
	using System.Reflection;
	
	/// <summary>
	/// Base class for all terminal programs.
	/// It does have a method for resolving different useful parameters.
	/// </summary>
	public abstract class ConsoleProgram
	{
		/// <summary>
		/// Program name
		/// </summary>
		public static string programname = "consoleprogram";
		/// <summary>
		/// Program copyrights
		/// </summary>
		public static string copyright = "";
		/// <summary>
		/// Program description
		/// </summary>
		public static string description = "no description";
		/// <summary>
		/// Program usage info
		/// </summary>
		public static string usage = "no usage information";
		
		/// <summary>
		/// List of program parameter configurations.
		/// </summary>
		private static List<Parameter> parameters = new List<Parameter>();
		/// <summary>
		/// Verbose flag.
		/// </summary>
		public static bool verbose = false;
		
		/// <summary>
		/// Parameter configuration type.
		/// </summary>
		public enum CategoryType { 
            STRING = 0, 
            NUMBER = 1, 
            PARAM_BOOL = 2,
            PARAM_NUMBER = 3,
			PARAM_CHAR = 4,
			PARAM_STRING = 5
		};
		
		/// <summary>
		/// Numerical parameter amount.
		/// </summary>
		private static int numerical_parameters = 0;
		/// <summary>
		/// String parameter amount.
		/// </summary>
		private static int string_parameters = 0;

        /// <summary>
        /// Call this method to get a current library version.
        /// </summary>
        public static string Version
        {
            get
            {
                // This reports the version of the running executable, not of this library; the
                // library version is printed separately in PrintInfo.
                return Assembly.GetEntryAssembly().GetName().Version.ToString();
            }
        }

        /// <summary>
        /// Creates a new parameter configuration.
        /// </summary>
        /// <param name="name">Name of the parameter.</param>
        /// <param name="description">Description of the parameter.</param>
        /// <param name="optional">
        /// Optional flag.
        /// True if parameter is optional. False if parameter is obligatory.
        /// </param>
        /// <param name="c_type">Type of the parameter.</param>
		public static void AddParameter ( string name, string description, bool optional, CategoryType c_type )
		{
			// Only bare NUMBER and STRING parameters are counted, because they are filled by
			// position; named parameters are matched by name.
			parameters.Add( new Parameter( name, description, optional, c_type ) );
			if ( c_type.Equals( CategoryType.NUMBER ) )
				numerical_parameters++;
			if ( c_type.Equals( CategoryType.STRING ) )
				string_parameters++;
		}

        /// <summary>
        /// Gets the parameter configuration.
        /// By using a parameter name, method tests all parameter
        /// configurations.
        /// </summary>
        /// <param name="name">Name of the parameter.</param>
        /// <returns>
        /// Parameter configuration.
        /// </returns>
        /// <exception cref="JALTETORException">
        /// Is thrown when parameter configuration with the parameter name cannot be found.
        /// </exception>
		public static Parameter GetParameter( string name )
		{
			// Names are compared case-sensitively, and the first match wins when names repeat.
			foreach ( Parameter prm in parameters ) {
				if ( prm.name.Equals( name ) )
					return prm;
			}
			throw new JALTETORException( "No parameter set for given name." );
		}
		
		/// <summary>
		/// Gets all parameter configurations.
		/// </summary>
		/// <returns>
		/// Parameter configurations as an array.
		/// </returns>
		public static Parameter[] GetParameters()
		{
			return parameters.ToArray();
		}
		
		/// <summary>
		/// Prints the program information.
		/// Generally call it when wrong type of parameters are given.
		/// </summary>
		public static void PrintInfo()
		{
			Console.WriteLine();
			Console.WriteLine( programname + " " + Version + " " + copyright );
			Console.WriteLine();
			Console.WriteLine( description );
			Console.WriteLine();
			Console.WriteLine( usage );
			Console.WriteLine();
			// With no parameters, this stays at int.MinValue; the loop below then does not run, so
			// the value is never used.
			int maxstrlen = int.MinValue;

            for (int i = 0; i < parameters.Count; i++)
            {
                if (parameters[i].name.Length > maxstrlen)
                    maxstrlen = parameters[i].name.Length;
            }

            for (int i = 0; i < parameters.Count; i++)
            {
                string str = parameters[i].name;
                if (parameters[i].category_type.Equals(CategoryType.PARAM_BOOL))
                    str = "-" + str;
                if (parameters[i].category_type.Equals(CategoryType.NUMBER))
                    str = "<" + str + ">";
                if (parameters[i].category_type.Equals(CategoryType.STRING))
                    str = "<" + str + ">";
				if (parameters[i].category_type.Equals(CategoryType.PARAM_CHAR))
					str = "-" + str + "=<character>";
				if (parameters[i].category_type.Equals(CategoryType.PARAM_NUMBER))
					str = "-" + str + "=<number>";
				if (parameters[i].category_type.Equals(CategoryType.PARAM_STRING))
					str = "-" + str + "=<value>";
                
				// Names are padded to the longest name plus 5. The prefixes and suffixes added
				// above are not included in that length, so decorated names can run past the
				// column.
				str = str.PadRight(maxstrlen + 5, ' ');
				str = str + ":    ";
				Console.Write(str);
                // The first description line follows the name on the same row; any further lines
                // start at column zero.
                foreach (string descs in parameters[i].description)
				{
                    Console.WriteLine(descs);
                }
            }
            Console.WriteLine();
            Console.WriteLine("library version:" + ValleVik.Version.GetVersionInformation());
        }

        /// <summary>
        /// Resolves the parameters.
        /// </summary>
        /// <param name="args">Parameters as an array.</param>
        public static void ResolveParameters(string[] args)
        { 
            // The argument is split at every '='; only the first two parts are used, so a value
            // that contains '=' is cut short.
            char[] splitc = new char[] { '=' };		// split char '='
            bool read = false;						// read flag

            int realnumparms = 0;					// counter for real self-contained
                                                    // numerical parameters
            int realstrparms = 0;					// counter for real self-contained
                                                    // string parameters

            for (int i = 0; i < args.Length; i++)
            {
                #region help
				// print help parameter
                if (args[i].Equals("--help") || args[i].Equals("--h") 	// -help|-h
                    || args[i].Equals("-help") || args[i].Equals("-h")
					|| args[i].Equals("/help") || args[i].Equals("/h")
                    )
                {
                    // Help is recognised at any position and exits before later arguments are
                    // parsed or required ones are checked.
                    PrintInfo();
                    Environment.Exit(0);
                }
                #endregion
                #region number
				// check if the value can be parsed to a double
                string strc = args[i];
                // A '.' is replaced with the current culture's decimal separator before parsing,
                // and TryParse uses the current culture.
                if (strc.Contains("."))
                    strc = strc.Replace(".", NumberFormatInfo.CurrentInfo.NumberDecimalSeparator);
                double dc = 0;
                // An argument that parses as a number is always taken as positional, so a negative
                // value such as "-5" never reaches the dash branch.
                if (double.TryParse(strc, out dc))	//***** it is a numerical parameter
                {
                    for (int ii = 0; ii < parameters.Count && !read; ii++)
                    {
						// This check runs inside the search loop, so it also rejects a number once
						// all numerical slots are filled.
						if ( realnumparms >= numerical_parameters ) {
							PrintInfo ();
							Console.WriteLine ();
							Console.WriteLine( "Wrong type of parameter " + args[i] + ". Program takes only " + numerical_parameters + " numerical parameter(s).");
							Environment.Exit( 1 );
						}
						// try to find next free numerical parameter
                        if (parameters[ii].category_type.Equals(CategoryType.NUMBER) && !parameters[ii].HasValue)
                        {
							// set value
                            parameters[ii].SetValue(dc);
                            realnumparms++;	// add to counter
                            read = true;	// set flag
                        }
                    }
                }
                #endregion
                #region parameter
				// a parameter starting with -	or / (where / is no path, or names a parameter)
                else if (args[i].StartsWith("-") || (args[i].StartsWith("/") && (System.IO.Path.DirectorySeparatorChar != '/' || parameters.Exists(p => p.name.Equals(args[i].Substring(1).Split(splitc)[0])))))
                {
                    // The flag is reset at the end of each argument, so this is always true when
                    // the branch is entered.
                    if (!read)
                    {
                        string[] substr;
                        string parmname, parmstr;
						// e.g. a parameter with '=' character
                        if (args[i].Contains("="))
                        {
							// split parameter, remove dash
                            substr = args[i].Split(splitc);
                            // Only the first character is removed, so "--name" is looked up as
                            // "-name".
                            parmname = substr[0].Remove(0, 1);
                            parmstr = substr[1];
                            // "not set" marks a missing value; a real value spelled exactly "not
                            // set" is treated the same way.
                            if (parmstr.Equals(""))
                                parmstr = "not set";
                        }
                        else
                        {
							// remove dash
                            parmname = args[i].Remove(0, 1);
                            parmstr = "not set";
                        }
						// try to find matching parameter configurations
                        foreach (Parameter prm in parameters)
                        {
                            if (prm.name.Equals(parmname) && !read)
                            {
								// set parameter value according to datatype and 
								// print info when parameter value cannot be parsed.
                                if (prm.category_type.Equals(CategoryType.PARAM_BOOL))
                                {
                                    // A boolean flag is set to true whenever it is present, and
                                    // any text after '=' is ignored.
                                    prm.SetValue(true);
                                    read = true;
                                }

                                if (prm.category_type.Equals(CategoryType.PARAM_CHAR))
                                {
                                    if (parmstr.Equals("not set"))
                                    {
                                        PrintInfo();
                                        Console.WriteLine();
                                        Console.WriteLine("Parameter -" + parmname + " uses only character values");
                                        Environment.Exit(1);
                                    }
                                    // Only the first character of the value is kept.
                                    prm.SetValue(parmstr.ToCharArray(0, 1)[0]);
                                    read = true;
                                }

                                if (prm.category_type.Equals(CategoryType.PARAM_NUMBER))
                                {
                                    if (parmstr.Contains("."))
                                        parmstr = parmstr.Replace(".", NumberFormatInfo.CurrentInfo.NumberDecimalSeparator);
                                    double pf = 0;
                                    if (double.TryParse(parmstr, out pf))
                                        prm.SetValue(pf);
                                    else
                                    {
                                        PrintInfo();
                                        Console.WriteLine();
                                        Console.WriteLine("Parameter -" + parmname + " uses only numerical values");
                                        Environment.Exit(1);
                                    }
                                    read = true;
                                }

                                if (prm.category_type.Equals(CategoryType.PARAM_STRING))
                                {
                                    if (parmstr.Equals("not set")) {
                                        PrintInfo();
                                        Console.WriteLine();
                                        Console.WriteLine("Parameter -" + parmname + " uses only string values");
                                        Environment.Exit(1);
                                    }

                                    prm.SetValue(parmstr);
                                    read = true;
                                }
                            }
                        }
                        // A name that is not configured ends the program with exit code 1.
                        if (!read)
                        {
                            PrintInfo();
                            Console.WriteLine();
                            Console.WriteLine("Parameter -" + parmname + " not recognised");
                            Environment.Exit(1);
                        }
                    }
				}
				#endregion
				#region other
				// ****** assume STRING parameter, e.g. a file path
                else
                {
					// assume it is an self-contained string parameter type
                    for (int ii = 0; ii < parameters.Count && !read; ii++)
                    {
                        // The check comes before the slot search, so one extra positional string
                        // stops the program.
                        if (realstrparms >= string_parameters)
                        {
                            PrintInfo();
                            Console.WriteLine();
                            Console.WriteLine("Wrong type of parameter " + args[i] + ". Program takes only " + string_parameters + " string parameter(s).");
                            Environment.Exit(1);
                        }
                        if (parameters[ii].category_type.Equals(CategoryType.STRING)
                            && !parameters[ii].HasValue)
                        {
                            parameters[ii].SetValue(args[i]);
                            realstrparms++;
                            read = true;
                        }
                    }
				}
				#endregion
                // The flag is cleared so that the next argument is matched from the start.
                read = false;
            }
			// test for missing program parameters
			foreach ( Parameter prm in parameters ) {
				// Every required parameter must have a value, or the program exits with code 1
				// after printing usage.
				if ( !prm.optional && !prm.HasValue ) {
					PrintInfo ();
					Console.WriteLine();
					Console.WriteLine( "Every compulsory parameters have not value(s)." );
					Environment.Exit( 1 );
				}
			}
        }

        /// <summary>
        /// Parameter configuration class.
        /// </summary>
        public class Parameter
        {
            /// <summary>
            /// Name of the parameter.
            /// </summary>
            public string name;
            /// <summary>
            /// Description of the parameter.
            /// </summary>
            public string[] description;
            /// <summary>
            /// Optional flag.
            /// True if parameter is optional. False if parameter is obligatory.
            /// </summary>
            public bool optional;
            /// <summary>
            /// Parameter type.
            /// </summary>
            private TypeCode type;
            /// <summary>
            /// Parameter category type.
            /// </summary>
            public CategoryType category_type;
            /// <summary>
            /// Parameter object.
            /// Can be a string, a double, a character or a boolean.
            /// </summary>
            private object value;

            /// <summary>
            /// Sets the parameter value.
            /// </summary>
            /// <param name="o">Parameter value.</param>
            public void SetValue(object o)
            {
                // No type check is done here; the typed getters check the declared TypeCode when
                // the value is read.
                this.value = o;
            }

            /// <summary>
            /// Get flag of value availability.
            /// </summary>
            /// <returns>True if value has been set. Otherwise returns false.</returns>
            public bool HasValue
            {
                get
                {
                    // A value counts as set once anything other than null has been stored,
                    // including false or 0.
                    if (this.value == null)
                        return false;
                    return true;
                }
            }

            /// <summary>
            /// Gets the value as a string.
            /// </summary>
            /// <exception cref='JALTETORException'>
            /// Represents the exception that's thrown when value hasn't been set and
            /// when parameter is not a string type.
            /// </exception>
            public string StringValue
            {
                get
                {
					if ( this.value == null )
						throw new JALTETORException( "Parameter's value has not been set." );
					// The type comes from the category chosen at construction, not from the stored
					// object.
					if (this.type != TypeCode.String)
						throw new JALTETORException( "Parameter type is not string" );
                    return (String)this.value;
                }
            }

            /// <summary>
            /// Gets the value as a double.
            /// </summary>
            /// <exception cref='JALTETORException'>
            /// Represents the exception that's thrown when value hasn't been set and
            /// when parameter is not a double type.
            /// </exception>
            public double DoubleValue
            {
                get
                {
					if ( this.value == null )
						throw new JALTETORException( "Parameter's value has not been set." );
					if (this.type != TypeCode.Double)
						throw new JALTETORException( "Parameter type is not double" );
                    // Unboxing needs the stored object to be a double; ResolveParameters stores
                    // doubles for both numeric categories.
                    return (double)this.value;
                }
            }
			
			/// <summary>
            /// Gets the value as a character.
            /// </summary>
            /// <exception cref='JALTETORException'>
            /// Represents the exception that's thrown when value hasn't been set and
            /// when parameter is not a char type.
            /// </exception>
            public char CharValue
            {
                get
                {
					if ( this.value == null )
						throw new JALTETORException( "Parameter's value has not been set." );
					if (this.type != TypeCode.Char)
						throw new JALTETORException( "Parameter type is not char" );
                    return (char)this.value;
                }
            }
			
			/// <summary>
			/// Gets the boolean value.
			/// </summary>
			/// <value>
			/// The bolean value.
			/// </value>
			public bool BooleanValue
			{
				get 
				{
                    if (this.value == null)
						throw new JALTETORException( "Parameter's value has not been set." );
					if (this.type != TypeCode.Boolean)
						throw new JALTETORException( "Parameter type is not boolean" );
                    return (bool)this.value;
				}
			}

            /// <summary>
            /// Creates a new instance of parameter configuration class.
            /// </summary>
            /// <param name="name">Name of the parameter.</param>
            /// <param name="description">Description of the parameter.</param>
            /// <param name="optional">
            /// Optional flag.
            /// True if parameter is optional. False if parameter is obligatory.
            /// </param>
            /// <param name="c_type">Type of the parameter.</param>
            public Parameter(string name, string description, bool optional, CategoryType c_type)
            {
                this.name = name;
                // A single description is wrapped in a one-element array so that PrintInfo handles
                // both constructors alike.
                this.description = new String[] { description };
                this.optional = optional;
                this.category_type = c_type;
                // NUMBER and PARAM_NUMBER both map to Double, and STRING and PARAM_STRING both map
                // to String.
                if (c_type.Equals(CategoryType.NUMBER))
                    this.type = TypeCode.Double;
                if (c_type.Equals(CategoryType.PARAM_BOOL))
                    this.type = TypeCode.Boolean;
				if (c_type.Equals(CategoryType.PARAM_CHAR))
                    this.type = TypeCode.Char;
                if (c_type.Equals(CategoryType.PARAM_NUMBER))
                    this.type = TypeCode.Double;
				if (c_type.Equals(CategoryType.PARAM_STRING))
                    this.type = TypeCode.String;
                if (c_type.Equals(CategoryType.STRING))
                    this.type = TypeCode.String;
            }

            /// <summary>
            /// Creates a new instance of parameter configuration class.
            /// </summary>
            /// <param name="name">Name of the parameter.</param>
            /// <param name="description">Description of the parameter.</param>
            /// <param name="optional">
            /// Optional flag.
            /// True if parameter is optional. False if parameter is obligatory.
            /// </param>
            /// <param name="c_type">Type of the parameter.</param>
            public Parameter(string name, string[] description, bool optional, CategoryType c_type)
            {
                this.name = name;
                this.description = description;
                this.optional = optional;
                this.category_type = c_type;
                if (c_type.Equals(CategoryType.NUMBER))
                    this.type = TypeCode.Double;
                if (c_type.Equals(CategoryType.PARAM_BOOL))
                    this.type = TypeCode.Boolean;
				if (c_type.Equals(CategoryType.PARAM_CHAR))
                    this.type = TypeCode.Char;
                if (c_type.Equals(CategoryType.PARAM_NUMBER))
                    this.type = TypeCode.Double;
				if (c_type.Equals(CategoryType.PARAM_STRING))
                    this.type = TypeCode.String;
                if (c_type.Equals(CategoryType.STRING))
                    this.type = TypeCode.String;
            }
        }
    }
}
