/*
 * Exercises the command-line parser of ConsoleProgram through NUnit. Each test registers
 * parameters with AddParameter, fills a string array the way a program's argument list would
 * arrive, passes it to ResolveParameters, and reads the typed result back through GetParameter as
 * StringValue, DoubleValue, BooleanValue or CharValue. Registration has to come first, because the
 * asserts read values that only ResolveParameters sets. The calls go to static members of
 * ConsoleProgram, and nothing shown removes earlier registrations, so in the single-argument tests
 * each step asserts only on the parameter it just added. The first test instead runs a built
 * executable with --help.
 */
using System;
using System.IO;
using ValleVik;
using ValleVik.Image;
using NUnit.Framework;

namespace JALTETORConsoleApplication
{
	[TestFixture]
	public class NUnitTestbench_Program : NUnitTestbench  {
		[Test]
		public void Test1_0_Help()  {
			// The path is the current directory plus the app domain's friendly name with its first
			// twelve characters dropped; it is printed so a failing run shows which file it tried
			// to start.
			Console.WriteLine(Directory.GetCurrentDirectory() + Path.DirectorySeparatorChar + AppDomain.CurrentDomain.FriendlyName.Remove(0, 12));
			// getStdOut comes from the NUnitTestbench base class; it is given the executable path
			// and the argument "--help" and returns text that the assert then checks.
			string output = getStdOut (Directory.GetCurrentDirectory() + Path.DirectorySeparatorChar + AppDomain.CurrentDomain.FriendlyName.Remove(0, 12), "--help");
			Console.WriteLine(output);
			// Only non-empty output is required; the help text itself is not compared.
			Assert.That (output.Length > 0);
		} 
		
			[Test]
		public void Test2_0_STRING () {
			// One slot is reused for every case below, so each ResolveParameters call sees exactly
			// one argument.
			string [] paramsx = new string [1];
			
			// A plain STRING parameter takes a bare argument with no name or prefix in front of
			// it.
			ConsoleProgram.AddParameter("9287", "description", true, ConsoleProgram.CategoryType.STRING);
			paramsx[0] = "file_name";
			ConsoleProgram.ResolveParameters(paramsx);
			Assert.AreEqual (ConsoleProgram.GetParameter("9287").StringValue, "file_name");
			
			// A dot inside the value must not split it or be read as a number.
			ConsoleProgram.AddParameter("123", "description", true, ConsoleProgram.CategoryType.STRING);
			paramsx[0] = "file.name";
			ConsoleProgram.ResolveParameters(paramsx);
			Assert.AreEqual (ConsoleProgram.GetParameter("123").StringValue, "file.name");
			
			// A value with a space arrives as one array element here, so it must stay whole.
			ConsoleProgram.AddParameter("65", "description", true, ConsoleProgram.CategoryType.STRING);
			paramsx[0] = "file name";
			ConsoleProgram.ResolveParameters(paramsx);
			Assert.AreEqual (ConsoleProgram.GetParameter("65").StringValue, "file name");

			// An absolute path is a value, also where it starts with '/'.
			ConsoleProgram.AddParameter("66", "description", true, ConsoleProgram.CategoryType.STRING);
			// GetFullPath resolves against the current directory, so the exact value differs per
			// machine; the expected side makes the same call, so the two always match.
			paramsx[0] = Path.GetFullPath("file_name");
			ConsoleProgram.ResolveParameters(paramsx);
			Assert.AreEqual (ConsoleProgram.GetParameter("66").StringValue, Path.GetFullPath("file_name"));
		}
		
		[Test]
		public void Test2_1_NUMBER () {
			string [] paramsx= new string [1];
			
			// NUMBER parameters are also positional; the text is parsed to a double and compared
			// with ==, so parsing must give the same double as the C# literal.
			ConsoleProgram.AddParameter("first", "description", true, ConsoleProgram.CategoryType.NUMBER);
			paramsx[0] = "12";
			ConsoleProgram.ResolveParameters(paramsx);
			Assert.IsTrue (ConsoleProgram.GetParameter("first").DoubleValue == 12);
			
			ConsoleProgram.AddParameter("second", "description", true, ConsoleProgram.CategoryType.NUMBER);
			// A leading minus must be read as a sign, not as a flag prefix.
			paramsx[0] = "-1.23";
			ConsoleProgram.ResolveParameters(paramsx);
			Assert.IsTrue (ConsoleProgram.GetParameter("second").DoubleValue == -1.23);
			
			ConsoleProgram.AddParameter("third", "description", true, ConsoleProgram.CategoryType.NUMBER);
			paramsx[0] = "0";
			ConsoleProgram.ResolveParameters(paramsx);
			Assert.IsTrue (ConsoleProgram.GetParameter("third").DoubleValue == 0);
			
			ConsoleProgram.AddParameter("fourth", "description", true, ConsoleProgram.CategoryType.NUMBER);
			// A comma is expected to act as the decimal separator, so "47,8978" must equal
			// 47.8978, just as a dot does in "-1.23".
			paramsx[0] = "47,8978";
			ConsoleProgram.ResolveParameters(paramsx);
			Assert.IsTrue (ConsoleProgram.GetParameter("fourth").DoubleValue == 47.8978);
			
			ConsoleProgram.AddParameter("fifth", "description", true, ConsoleProgram.CategoryType.NUMBER);
			paramsx[0] = "-9090.98";
			ConsoleProgram.ResolveParameters(paramsx);
			Assert.IsTrue (ConsoleProgram.GetParameter("fifth").DoubleValue == -9090.98);
			
			ConsoleProgram.AddParameter("sixth", "description", true, ConsoleProgram.CategoryType.NUMBER);
			paramsx[0] = "0,0000000987";
			ConsoleProgram.ResolveParameters(paramsx);
			Assert.IsTrue (ConsoleProgram.GetParameter("sixth").DoubleValue == 0.0000000987);
			
			ConsoleProgram.AddParameter("sss", "description", true, ConsoleProgram.CategoryType.NUMBER);
			// Exponent notation must be accepted: "23.345E-7" parses to 2.3345e-6.
			paramsx[0] = "23.345E-7";
			ConsoleProgram.ResolveParameters(paramsx);
			Assert.IsTrue (ConsoleProgram.GetParameter("sss").DoubleValue == 23.345E-7);
		}
		
		[Test]
		public void Test2_2_PARAM_BOOLEAN () {
			string [] paramsx = new string [1];
			
			ConsoleProgram.AddParameter("b", "description", true, ConsoleProgram.CategoryType.BOOLEAN);
			// A BOOLEAN parameter is a bare flag; being present is enough to make BooleanValue
			// true.
			paramsx[0] = "-b";
			ConsoleProgram.ResolveParameters(paramsx);
			Assert.IsTrue (ConsoleProgram.GetParameter("b").BooleanValue);
			
			ConsoleProgram.AddParameter("c", "description", true, ConsoleProgram.CategoryType.BOOLEAN);
			// Both '-' and '/' are accepted as flag prefixes.
			paramsx[0] = "/c";
			ConsoleProgram.ResolveParameters(paramsx);
			Assert.IsTrue (ConsoleProgram.GetParameter("c").BooleanValue);
		}
		
		[Test]
		public void Test2_3_PARAM_CHAR () {
			string [] paramsx = new string [1];
			
			ConsoleProgram.AddParameter("d", "description", true, ConsoleProgram.CategoryType.PARAM_CHAR);
			// PARAM_CHAR takes its value after '=' and keeps it as a single character.
			paramsx[0] = "-d=K";
			ConsoleProgram.ResolveParameters(paramsx);
			Assert.AreEqual ((int) ConsoleProgram.GetParameter("d").CharValue, (int) 'K');
			
			ConsoleProgram.AddParameter("e", "description", true, ConsoleProgram.CategoryType.PARAM_CHAR);
			paramsx[0] = "/e=l";
			ConsoleProgram.ResolveParameters(paramsx);
			Assert.AreEqual ((int) ConsoleProgram.GetParameter("e").CharValue, (int) 'l');
			
			ConsoleProgram.AddParameter("f", "description", true, ConsoleProgram.CategoryType.PARAM_CHAR);
			// With "/f=-9" the expected char is '-', so only the first character after '=' is
			// kept, even when it looks like a sign.
			paramsx[0] = "/f=-9";
			ConsoleProgram.ResolveParameters(paramsx);
			Assert.AreEqual ((int) ConsoleProgram.GetParameter("f").CharValue, (int) '-');
		}
		
		[Test]
		public void Test2_4_PARAM_NUMBER () {
			string [] paramsx = new string [1];
			
			ConsoleProgram.AddParameter("aa", "description", true, ConsoleProgram.CategoryType.PARAM_NUMBER);
			// PARAM_NUMBER uses the name=value form and is held to the same number rules as
			// NUMBER: signs, comma or dot decimals, and exponents.
			paramsx[0] = "-aa=3";
			ConsoleProgram.ResolveParameters(paramsx);
			Assert.IsTrue (ConsoleProgram.GetParameter("aa").DoubleValue == 3);
			
			ConsoleProgram.AddParameter("bb", "description", true, ConsoleProgram.CategoryType.PARAM_NUMBER);
			paramsx[0] = "/bb=12";
			ConsoleProgram.ResolveParameters(paramsx);
			Assert.IsTrue (ConsoleProgram.GetParameter("bb").DoubleValue == 12);
			
			ConsoleProgram.AddParameter("cc", "description", true, ConsoleProgram.CategoryType.PARAM_NUMBER);
			paramsx[0] = "-cc=-1.23";
			ConsoleProgram.ResolveParameters(paramsx);
			Assert.IsTrue (ConsoleProgram.GetParameter("cc").DoubleValue == -1.23);
			
			ConsoleProgram.AddParameter("dd", "description", true, ConsoleProgram.CategoryType.PARAM_NUMBER);
			paramsx[0] = "-dd=0";
			ConsoleProgram.ResolveParameters(paramsx);
			Assert.IsTrue (ConsoleProgram.GetParameter("dd").DoubleValue == 0);
			
			ConsoleProgram.AddParameter("ee", "description", true, ConsoleProgram.CategoryType.PARAM_NUMBER);
			paramsx[0] = "/ee=47,8978";
			ConsoleProgram.ResolveParameters(paramsx);
			Assert.IsTrue (ConsoleProgram.GetParameter("ee").DoubleValue == 47.8978);
			
			ConsoleProgram.AddParameter("ff", "description", true, ConsoleProgram.CategoryType.PARAM_NUMBER);
			paramsx[0] = "/ff=-9090.98";
			ConsoleProgram.ResolveParameters(paramsx);
			Assert.IsTrue (ConsoleProgram.GetParameter("ff").DoubleValue == -9090.98);
			
			ConsoleProgram.AddParameter("gg", "description", true, ConsoleProgram.CategoryType.PARAM_NUMBER);
			paramsx[0] = "-gg=0,0000000987";
			ConsoleProgram.ResolveParameters(paramsx);
			Assert.IsTrue (ConsoleProgram.GetParameter("gg").DoubleValue == 0.0000000987);
			
			ConsoleProgram.AddParameter("ggg", "description", true, ConsoleProgram.CategoryType.PARAM_NUMBER);
			paramsx[0] = "-ggg=23.345E-7";
			ConsoleProgram.ResolveParameters(paramsx);
			Assert.IsTrue (ConsoleProgram.GetParameter("ggg").DoubleValue == 23.345E-7);
		}
		
		[Test]
		public void Test2_5_PARAM_STRING () {
			string [] paramsx = new string [1];
			
			// PARAM_STRING keeps everything after '=', including dots and spaces.
			ConsoleProgram.AddParameter("xx", "description", true, ConsoleProgram.CategoryType.PARAM_STRING);
			paramsx[0] = "-xx=file_name";
			ConsoleProgram.ResolveParameters(paramsx);
			Assert.AreEqual (ConsoleProgram.GetParameter("xx").StringValue, "file_name");
			
			ConsoleProgram.AddParameter("yy", "description", true, ConsoleProgram.CategoryType.PARAM_STRING);
			paramsx[0] = "/yy=file.name";
			ConsoleProgram.ResolveParameters(paramsx);
			Assert.AreEqual (ConsoleProgram.GetParameter("yy").StringValue, "file.name");
			
			ConsoleProgram.AddParameter("zz", "description", true, ConsoleProgram.CategoryType.PARAM_STRING);
			paramsx[0] = "-zz=file name";
			ConsoleProgram.ResolveParameters(paramsx);
			Assert.AreEqual (ConsoleProgram.GetParameter("zz").StringValue, "file name");
		}

		[Test]
		public void Test3_0_MULTIPLE_PARAMETERS () {
			// Ten arguments are given for eleven registered parameters; k is left without an
			// argument and is never asserted on.
			string [] paramsx = new string [10];

			// Registration order matters for positional parameters. The STRING ones (source_file,
			// result_file) and the NUMBER ones (start_value, middle_value, end_value) are filled
			// in the order they are added here.
			ConsoleProgram.AddParameter("g", "description", true, ConsoleProgram.CategoryType.PARAM_STRING);
			ConsoleProgram.AddParameter("source_file", "description", false, ConsoleProgram.CategoryType.STRING);
			ConsoleProgram.AddParameter("start_value", "description", true, ConsoleProgram.CategoryType.NUMBER);
			ConsoleProgram.AddParameter("hh", "description", true, ConsoleProgram.CategoryType.BOOLEAN);
			ConsoleProgram.AddParameter("i", "description", false, ConsoleProgram.CategoryType.PARAM_CHAR);			
			ConsoleProgram.AddParameter("j", "description", true, ConsoleProgram.CategoryType.PARAM_NUMBER);
			ConsoleProgram.AddParameter("middle_value", "description", true, ConsoleProgram.CategoryType.NUMBER);
			ConsoleProgram.AddParameter("result_file", "description", false, ConsoleProgram.CategoryType.STRING);		
			ConsoleProgram.AddParameter("k", "description", true, ConsoleProgram.CategoryType.BOOLEAN);
			ConsoleProgram.AddParameter("l", "description", false, ConsoleProgram.CategoryType.PARAM_STRING);
			ConsoleProgram.AddParameter("end_value", "description", false, ConsoleProgram.CategoryType.NUMBER);	
			
			// Named flags come in any order and are matched by name. The remaining bare arguments
			// go to positional parameters by type: "6,8795", "-1000" and "-0.0001" go to the three
			// NUMBER slots in order, and "filename.001" and "file_containing_results.XXX" go to
			// the two STRING slots.
			paramsx[0] = "-l=testing parameter... string";
			paramsx[1] = "6,8795";
			paramsx[2] = "/j=-700";
			paramsx[3] = "filename.001";
			// "-1000" starts like a flag but is expected to land in middle_value, so a leading
			// minus followed by digits must count as a number.
			paramsx[4] = "-1000";
			paramsx[5] = "/hh";
			// The '.' and '-' inside the value after '=' must not end it or split it.
			paramsx[6] = "-g=Text.-file090293x";
			paramsx[7] = "file_containing_results.XXX";
			paramsx[8] = "-0.0001";
			paramsx[9] = "-i=Q";
					
			// All ten arguments are resolved in one call, so this checks that named and positional
			// forms work together.
			ConsoleProgram.ResolveParameters(paramsx);	
			
			Assert.AreEqual (ConsoleProgram.GetParameter("g").StringValue, "Text.-file090293x");
			Assert.AreEqual (ConsoleProgram.GetParameter("source_file").StringValue, "filename.001");
			Assert.AreEqual (ConsoleProgram.GetParameter("result_file").StringValue, "file_containing_results.XXX");
			Assert.AreEqual (ConsoleProgram.GetParameter("l").StringValue, "testing parameter... string");
			
			// middle_value, the second NUMBER registered, gets the second bare number even though
			// a STRING argument comes between them.
			Assert.IsTrue (ConsoleProgram.GetParameter("middle_value").DoubleValue == -1000);
			Assert.IsTrue (ConsoleProgram.GetParameter("end_value").DoubleValue == -0.0001);
			// start_value receives "6,8795" from the second array slot, because it is the first
			// NUMBER registered.
			Assert.IsTrue (ConsoleProgram.GetParameter("start_value").DoubleValue == 6.8795);
			Assert.IsTrue (ConsoleProgram.GetParameter("j").DoubleValue == -700);
			
			// hh is passed as "/hh", so the slash prefix also works when several flags are mixed.
			Assert.IsTrue (ConsoleProgram.GetParameter("hh").BooleanValue);

			// i was registered with false as its third argument, unlike the other flags, yet it is
			// still expected to take 'Q' from "-i=Q".
			Assert.AreEqual ((int) ConsoleProgram.GetParameter("i").CharValue, (int) 'Q');			
		}
	}
}
