using System;
using System.Collections.Generic;
using System.Reflection;

namespace ValleVik {
  /// <summary>
  /// This class takes care of (command line) parameters of the program. It resolves each parameters given
  /// to the program according to its definition (see the mandatory methods in the classes that extends
  /// ConsoleProgram). The static field <code>verbose</code> tells, if the program should write out as
  /// much additional status messages as possible.
  /// </summary>
  public abstract class ConsoleProgram {

    /// <value>Retunrs the version of the program</value>
    public static  string Version {
      get {
        // This reports the version of the entry assembly, that is the tool itself. The library's
        // own version is printed separately by ValleVik.Version.
        return (Assembly.GetEntryAssembly()).GetName().Version.ToString();
      }
    }


    /// <summary>
    /// STRING and NUMBER are positional values filled in registration order. The PARAM_* kinds are
    /// named options given as -name or /name, with PARAM_CHAR, PARAM_NUMBER and PARAM_STRING taking
    /// "=value".
    /// </summary>
    public enum CategoryType { STRING, NUMBER, PARAM_BOOL, PARAM_NUMBER, PARAM_CHAR, PARAM_STRING, BOOLEAN = PARAM_BOOL };

    /// <summary>
    /// Parameters of the program
    /// </summary>
    private static List<Parameter> parameters = new List<Parameter>();

    /// <summary>
    /// Each NUMBER or STRING registration adds one positional slot. ResolveParameters rejects extra
    /// positional values beyond these counts, so all parameters must be registered before it runs.
    /// </summary>
    public static void AddParameter(string name, string description, bool optional, CategoryType c_type) {
      ConsoleProgram.parameters.Add(new Parameter(name, description, optional, c_type));
      if ((c_type).Equals(CategoryType.NUMBER)) {
        ConsoleProgram.numerical_parameters++;
      }
      if ((c_type).Equals(CategoryType.STRING)) {
        ConsoleProgram.string_parameters++;
      }
    }
    public static void AddParameter(string name, string[] description, bool optional, CategoryType c_type) {
      ConsoleProgram.parameters.Add(new Parameter(name, description, optional, c_type));
      if ((c_type).Equals(CategoryType.NUMBER)) {
        ConsoleProgram.numerical_parameters++;
      }
      if ((c_type).Equals(CategoryType.STRING)) {
        ConsoleProgram.string_parameters++;
      }
    }

    public static bool HasParameter(string name) {
      foreach (Parameter p in ConsoleProgram.parameters) {
        if (p.name.Equals(name)) {
          return true;
        }
      }
      return false; // nothing found
    }

    /// <summary>
    /// When names repeat, the first registered match is returned. Use HasParameter first to avoid
    /// the exception.
    /// </summary>
    public static Parameter GetParameter(string name) {
      foreach (Parameter p in ConsoleProgram.parameters) {
        if (p.name.Equals(name)) {
          return p;
        }
      }
      throw new JALTETORException("No parameter set for given name.");
    }

    public static Parameter[] GetParameters() {
      return ConsoleProgram.parameters.ToArray();
    }


    /// <summary>
    /// This nief class stands for storing all needed information about the parameter of the console program.
    /// </summary>
    public class Parameter {
      // the (command line) name of the parameter, without - or / etc
      public string name;
      // short description of the parameter
      public string[] description;
      // optional or compulsory parameter
      public bool optional;
      // the type of the parameter
      private TypeCode type;
      public CategoryType category_type;
      // the value of the parameter
      private object value;


      /// <summary>
      /// Set the value of the parameter.
      /// </summary>
      /// <param name="o">one of C#'s basic value types: bool, char, double,...</param>
      public void SetValue(object o) {
        // A null value means "not set" to HasValue and the typed getters. The getters cast to the
        // type chosen in the constructor, so the stored object must match that type.
        this.value = o;
      }

      /// <value>Is true, if the value of the parameter has been set.</value>
      public bool HasValue {
        get {
          if (this.value == null) {
            return false;
          }
          else {
            return true;
          }
        }
      }

      /// <value>If the paramter is string type, then returns the value; otherwise throws an exception</value>
      public string StringValue {
        get {
          if (this.value == null) {
            throw new JALTETORException("Parameter's value has not been set.");
          }
          if (this.type != TypeCode.String) {
            throw new JALTETORException("Parameter type is not string");
          }
          return (string)this.value;
        }
      }

      /// <value>If the paramter is double type, then returns the value; otherwise throws an exception</value>
      public double DoubleValue {
        get {
          if (this.value == null) {
            throw new JALTETORException("Parameter's value has not been set.");
          }
          if (this.type != TypeCode.Double) {
            throw new JALTETORException("Parameter type is not double");
          }
          return (double)this.value;
        }
      }

      /// <value>If the paramter is char type, then returns the value; otherwise throws an exception</value>
      public char CharValue {
        get {
          if (this.value == null) {
            throw new JALTETORException("Parameter's value has not been set.");
          }
          if (this.type != TypeCode.Char) {
            throw new JALTETORException("Parameter type is not char");
          }
          return (char)this.value;
        }
      }

      /// <value>If the paramter is boolean type, then returns the value; otherwise throws an exception</value>
      public bool BooleanValue {
        get {
          if (this.value == null) {
            throw new JALTETORException("Parameter's value has not been set.");
          }
          if (this.type != TypeCode.Boolean) {
            throw new JALTETORException("Parameter type is not boolean");
          }
          return (bool)this.value;
        }
      }


      /// <summary>
      /// NUMBER and PARAM_NUMBER both hold a double, and STRING and PARAM_STRING both hold a
      /// string.
      /// </summary>
      public Parameter(string name, string description, bool optional, CategoryType c_type) {
        this.name = name;
        this.description = new string[] { description };
        this.optional = optional;
        this.category_type = c_type;
        if (c_type.Equals(CategoryType.NUMBER)) {
          this.type = TypeCode.Double;
        }
        if (c_type.Equals(CategoryType.PARAM_BOOL)) {
          this.type = TypeCode.Boolean;
        }
        if (c_type.Equals(CategoryType.PARAM_CHAR)) {
          this.type = TypeCode.Char;
        }
        if (c_type.Equals(CategoryType.PARAM_NUMBER)) {
          this.type = TypeCode.Double;
        }
        if (c_type.Equals(CategoryType.PARAM_STRING)) {
          this.type = TypeCode.String;
        }
        if (c_type.Equals(CategoryType.STRING)) {
          this.type = TypeCode.String;
        }
      }

      public Parameter(string name, string[] description, bool optional, CategoryType c_type) {
        this.name = name;
        this.description = description;
        this.optional = optional;
        this.category_type = c_type;
        if (c_type.Equals(CategoryType.NUMBER)) {
          this.type = TypeCode.Double;
        }
        if (c_type.Equals(CategoryType.PARAM_BOOL)) {
          this.type = TypeCode.Boolean;
        }
        if (c_type.Equals(CategoryType.PARAM_CHAR)) {
          this.type = TypeCode.Char;
        }
        if (c_type.Equals(CategoryType.PARAM_NUMBER)) {
          this.type = TypeCode.Double;
        }
        if (c_type.Equals(CategoryType.PARAM_STRING)) {
          this.type = TypeCode.String;
        }
        if (c_type.Equals(CategoryType.STRING)) {
          this.type = TypeCode.String;
        }
      }

    };


    // command line name
    public static string programname = "consoleprogram";
    // copyright information
    public static string copyright = "";
    // short description about the program
    public static string description = "no description";
    // short information about how to use the program
    public static string usage = "no usage information";
    /// <summary>
    /// If this flag is set, the program should write out as much additional status information
    /// as possible.
    /// </summary>
    public  static bool verbose = false;

    /// <summary>
    /// Print out copyright and other information about the program.
    /// </summary>
    public static void PrintInfo() {
      System.Console.WriteLine();
      System.Console.WriteLine(ConsoleProgram.programname + " " + ConsoleProgram.Version + " " + ConsoleProgram.copyright);
      System.Console.WriteLine();
      System.Console.Write(ConsoleProgram.description);
      System.Console.WriteLine("\r\n");
      System.Console.Write(ConsoleProgram.usage);
      System.Console.WriteLine("\r\n");
      // Find the longest string in the parameter names
      int max_param_length = Int32.MinValue;
      // With no parameters this loop never runs, and neither does the printing loop, so the
      // MinValue start is never used for padding.
      for (int j = 0; j < ConsoleProgram.parameters.Count; j++) {
        if (ConsoleProgram.parameters[j].name.Length > max_param_length) {
          max_param_length = ConsoleProgram.parameters[j].name.Length;
        }
      }
      for (int j = 0; j < ConsoleProgram.parameters.Count; j++) {
        string name = ConsoleProgram.parameters[j].name;
        if ((ConsoleProgram.parameters[j].category_type).Equals(CategoryType.PARAM_BOOL)) {
          name = '-' + name;
        }
        if ((ConsoleProgram.parameters[j].category_type).Equals(CategoryType.PARAM_CHAR)) {
          name = '-' + name + "=<character>";
        }
        if ((ConsoleProgram.parameters[j].category_type).Equals(CategoryType.PARAM_NUMBER)) {
          name = '-' + name + "=<number>";
        }
        if ((ConsoleProgram.parameters[j].category_type).Equals(CategoryType.PARAM_STRING)) {
          name = '-' + name + "=<value>";
        }
        // Positional NUMBER and STRING parameters are not listed. Only named options appear in the
        // help.
        if (!(ConsoleProgram.parameters[j].category_type).Equals(CategoryType.NUMBER)
            &&!(ConsoleProgram.parameters[j].category_type).Equals(CategoryType.STRING)) {
          // The name column is max_param_length + 6 wide, followed by the 5-character ":    ". For
          // a longest name of 7, the description therefore starts at column 18.
          name = name.PadRight(max_param_length + 6, ' ') + ":    "; // right padding & separator
          System.Console.Write(name);
          System.Console.WriteLine(ConsoleProgram.parameters[j].description[0]);
          if (ConsoleProgram.parameters[j].description.Length > 1) {
            // print out the parameter description row-by-row, padded by spaces
            for (int l = 1; l < ConsoleProgram.parameters[j].description.Length; l++) {
              string desc = ConsoleProgram.parameters[j].description[l];
              // Continuation lines are indented by max_param_length + 6 + 5 so they line up under
              // the first description line (column 18 in the example above).
              desc = desc.PadLeft(max_param_length + 5 + 6 + desc.Length, ' '); // left padding
              System.Console.WriteLine(desc);
            }
          }
        }
      }
      System.Console.WriteLine();
      System.Console.WriteLine("library version:" + ValleVik.Version.GetVersionInformation());
    }

    private static int numerical_parameters = 0;
    private static int string_parameters = 0;

    public static int num_param_set = 0, string_param_set = 0;

    /// <summary>
    /// Resolve the command line parameters to be used by the program. All of parameters should be
    /// defined in the constructor of the extended class.
    /// </summary>
    /// <param name="args">The command line parameters of the program</param>
    public static void ResolveParameters(string[] args) {
      string[] parts;
      string name, value;
      char[] sep = { '=' };
      bool set = false;
      // numerical value of a parameter
      double val;

      // Only the counters are reset here. Values already stored in parameters are kept, so a
      // repeated call treats those slots as filled.
      ConsoleProgram.num_param_set = 0;
      ConsoleProgram.string_param_set = 0;

      for (int i = 0; i < args.Length; i++) {
        // Print help information
        if (args[i].Equals("--help") || args[i].Equals("--h") || args[i].Equals("-help")
            || args[i].Equals("-h") || args[i].Equals("/help") || args[i].Equals("/h")) {
          ConsoleProgram.PrintInfo();
          // Arguments are handled left to right. An invalid argument before -h ends the program
          // with code 1 before help is reached.
          Environment.Exit(0);
        }
        // Print version and copyright info
        if (args[i].Equals("--build") || args[i].Equals("-build")) {
          System.Console.WriteLine();
          System.Console.WriteLine(ConsoleProgram.programname + " " + ConsoleProgram.Version);
          System.Console.WriteLine();
          System.Console.WriteLine(ConsoleProgram.copyright);
          System.Console.WriteLine();
          System.Console.WriteLine("library version:" + ValleVik.Version.GetVersionInformation());
          Environment.Exit(0);
        }
        if (args[i].Equals("-verbose") || args[i].Equals("--verbose")) {
          ConsoleProgram.verbose = true;
          // Marking it as set makes every later branch skip this argument.
          set = true; // set this parameter -> do not resolve it any more
        }

        // try to parse the parameter as a number
        string arg = args[i]; // store args[i], because I do not want to do permanent changes to it
        // ',' and '.' both stand for the decimal point, whatever the machine's culture
        arg = arg.Replace(',', '.');
        // is the argument numerical ?
        if (Double.TryParse(arg, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out val)) {
          for (int j = 0; j < ConsoleProgram.parameters.Count && set == false; j++) {
            // More numerical values than fields in the parameters array 
            if (ConsoleProgram.num_param_set >= ConsoleProgram.numerical_parameters) {
              ConsoleProgram.PrintInfo();
              System.Console.WriteLine();
              System.Console.WriteLine("Wrong type of parameter " + args[i] + ". Program takes only "
                      + ConsoleProgram.numerical_parameters + " numerical parameter(s).");
              Environment.Exit(1);
            }
            // The empty space of the parameters-array to store the value which is in the args[i].
            if ((ConsoleProgram.parameters[j].category_type).Equals(CategoryType.NUMBER)
                  && !ConsoleProgram.parameters[j].HasValue) {
              ConsoleProgram.parameters[j].SetValue(val);
              ConsoleProgram.num_param_set++;
              set = true; // set this parameter
            }
          }
        } else if (args[i].StartsWith("-") || (args[i].StartsWith("/") && (System.IO.Path.DirectorySeparatorChar != '/' || parameters.Exists(p => p.name.Equals(args[i].Substring(1).Split(sep)[0]))))) {
          // Let's assume that we found a parameter flagged by  -  or  /  (where / is no path, or names a parameter)
          if (set == false) {
            // Check if the parameter has also a value parameter: -one=two
            if (args[i].Contains("=")) {
              // Only the text between the first and second '=' is kept. "-a=b=c" gives the value
              // "b".
              parts = args[i].Split(sep);
              // Only one leading character is removed, so "--name" looks up "-name".
              name = parts[0].Remove(0, 1);
              value = parts[1];
              // An empty value after '=' counts as missing, so "-c=" is rejected for char and
              // string options.
              if (value.Equals("")) {
                value = "not set";
              }
            } else {
              name = args[i].Remove(0, 1);
              value = "not set";
            }

            // The set check means only the first registered parameter with this name is filled.
            foreach (Parameter p in ConsoleProgram.parameters) {
              if (p.name.Equals(name) && set == false) {
                if ((p.category_type).Equals(CategoryType.PARAM_BOOL)) {
                  // Any value after '=' is ignored, so "-x=false" still stores true.
                  p.SetValue(true);
                  set = true;
                }
                if ((p.category_type).Equals(CategoryType.PARAM_CHAR)) {
                  if (value.Equals("not set")) {
                    ConsoleProgram.PrintInfo();
                    System.Console.WriteLine();
                    System.Console.WriteLine("Parameter -" + name + " uses only character values");
                    Environment.Exit(1);
                  }
                  // Only the first character is kept. "-c=abc" stores 'a'.
                  p.SetValue(value.ToCharArray(0, 1)[0]);
                  set = true;
                }
                if ((p.category_type).Equals(CategoryType.PARAM_NUMBER)) {
                  value = value.Replace(',', '.');
                  if (Double.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out val)) {
                    p.SetValue(val);
                  } else {
                    ConsoleProgram.PrintInfo();
                    System.Console.WriteLine();
                    System.Console.WriteLine("Parameter -" + name + " uses only numerical values");
                    Environment.Exit(1);
                  }
                  set = true;
                }
                if ((p.category_type).Equals(CategoryType.PARAM_STRING)) {
                  if (value.Equals("not set")) {
                    ConsoleProgram.PrintInfo();
                    System.Console.WriteLine();
                    System.Console.WriteLine("Parameter -" + name + " uses only string values");
                    Environment.Exit(1);
                  }
                  p.SetValue(value);
                  set = true;
                }
              }
            }
            // An option whose name matches no registered parameter ends the program with code 1.
            if (!set) {
              ConsoleProgram.PrintInfo();
              System.Console.WriteLine();
              System.Console.WriteLine("Parameter -" + name + " not recognised");
              Environment.Exit(1);
            }
          }
        } else {
          // Parameter is not numerical or it does not start with - or /
          // => Assume the least significant - most general - type is string
          for (int j = 0; j < ConsoleProgram.parameters.Count && set == false; j++) {
            // More string values than fields in the parameters array 
            if (ConsoleProgram.string_param_set >= ConsoleProgram.string_parameters) {
              ConsoleProgram.PrintInfo();
              System.Console.WriteLine();
              System.Console.WriteLine("Wrong type of parameter " + args[i] + ". Program takes only "
                      + ConsoleProgram.string_parameters + " string parameter(s).");
              Environment.Exit(1);
            }
            // The empty space of the parameters-array to store the value which is in the args[i].
            if ((ConsoleProgram.parameters[j].category_type).Equals(CategoryType.STRING)
                  && !ConsoleProgram.parameters[j].HasValue) {
              // The untouched args[i] is stored, not arg, so dots in string values are kept.
              ConsoleProgram.parameters[j].SetValue(args[i]);
              ConsoleProgram.string_param_set++;
              set = true; // set this parameter
            }
          }
        }

              // Reset for the next argument. Without it, every argument after the first one that
              // is set would be skipped.
              set = false;
      } // for each command line parameter

      // Check that all compulsory parameters have a value
      foreach (Parameter p in ConsoleProgram.parameters) {
        // This runs after all arguments are read. It rejects both named and positional parameters
        // that were registered as non-optional and got no value.
        if ((p.optional == false) && (p.HasValue == false)) {
          ConsoleProgram.PrintInfo();
          System.Console.WriteLine();
          System.Console.WriteLine("Every compulsory parameters have not value(s).");
          Environment.Exit(1);
        }
      }
    }

  }

}
