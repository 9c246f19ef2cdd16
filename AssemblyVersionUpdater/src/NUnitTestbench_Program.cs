/*
 * Runs the program's entry point on a temporary project folder, then checks that both version
 * attributes in its AssemblyInfo.cs now end in 1234 (the fourth line of the .svn/entries file
 * written here) and that each change is printed as old -> new.
 */
using System;
using System.IO;
using NUnit.Framework;

namespace AssemblyVersionUpdater
{
    [TestFixture]
    public class NUnitTestbench_Program
    {
        [Test]
        public void Test1_0_UpdatesBothVersionsToRevision()
        {
            // A fresh GUID-named folder keeps test runs from sharing files.
            string dir = Path.Combine(Path.GetTempPath(), "avu_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(dir, "Properties"));
            Directory.CreateDirectory(Path.Combine(dir, ".svn"));
            string info = Path.Combine(dir, "Properties/AssemblyInfo.cs");
            File.WriteAllLines(info, new string[] {
                "using System.Reflection;",
                "[assembly: AssemblyVersion(\"1.2.3.4\")]",
                "[assembly: AssemblyFileVersion(\"1.2.3.4\")]" });
            File.WriteAllLines(Path.Combine(dir, ".svn/entries"), new string[] { "10", "", "dir", "1234", "url" });
            TextWriter stdout = Console.Out;
            StringWriter output = new StringWriter();
            // Console output is captured so the printed changes can be checked, and the finally
            // block restores it even if the program throws.
            Console.SetOut(output);
            try {
                // The entry point is invoked through reflection with the folder as its only
                // argument.
                typeof(Program).Assembly.EntryPoint.Invoke(null, new object[] { new string[] { dir } });
            } finally {
                Console.SetOut(stdout);
            }
            string[] lines = File.ReadAllLines(info);
            Assert.AreEqual("using System.Reflection;", lines[0]);
            Assert.AreEqual("[assembly: AssemblyVersion(\"1.2.3.1234\")]", lines[1]);
            Assert.AreEqual("[assembly: AssemblyFileVersion(\"1.2.3.1234\")]", lines[2]);
            StringAssert.Contains("[[assembly: AssemblyVersion(\"1.2.3.4\")]] -> [[assembly: AssemblyVersion(\"1.2.3.1234\")]]", output.ToString());
            StringAssert.Contains("-> [[assembly: AssemblyFileVersion(\"1.2.3.1234\")]]", output.ToString());
            Directory.Delete(dir, true);
        }
    }
}
