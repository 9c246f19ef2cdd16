/*
 * Rewrites the AssemblyVersion and AssemblyFileVersion attributes in a project's
 * Properties/AssemblyInfo.cs so that their fourth number becomes a revision read from the
 * project's .svn/entries file. Main takes the project directory as its first argument. It reads
 * the revision first, edits matching lines in memory, logs each old and new line to the console,
 * and writes the file back.
 */
using System;
using System.IO;
namespace AssemblyVersionUpdater
{
    class Program
    {
        static void Main(string[] args)
        {
            string assemblyInfoFileName = args[0] + "/Properties/AssemblyInfo.cs";
            var code = File.ReadAllLines(assemblyInfoFileName);
            var lastRevision = ResolveLastRevision(args[0] + "/.svn/entries");
            for (int i = 0; i < code.Length; i++)
            {
                if (code[i].StartsWith("[assembly: AssemblyVersion("))
                {
                    string version = code[i].Split(new string[] { "[assembly: AssemblyVersion(" }, StringSplitOptions.None)[1];
                    version = version.Substring(1);
                    version = version.Remove(version.Length - 3);

                    // replace the last number by revision
                    Console.Write("[" + code[i] + "] -> ");
                    // Needs at least three dot-separated parts; any fourth part is discarded and
                    // replaced by the revision text exactly as read.
                    var parts = version.Split('.');
                    version = parts[0] + "." + parts[1] + "." + parts[2] + "." + lastRevision;
                    code[i] = "[assembly: AssemblyVersion(\"" + version + "\")]";
                    Console.WriteLine("[" + code[i] + "]");
                }
                if (code[i].StartsWith("[assembly: AssemblyFileVersion("))
                {
                    string version = code[i].Split(new string[] { "[assembly: AssemblyFileVersion(" }, StringSplitOptions.None)[1];
                    version = version.Substring(1);
                    version = version.Remove(version.Length - 3);

                    // replace the last number by revision
                    Console.Write("[" + code[i] + "] -> ");
                    var parts = version.Split('.');
                    version =
                        parts[0] + "." +
                        parts[1] + "." +
                        parts[2] + "." +
                        lastRevision;
                    code[i] = "[assembly: AssemblyFileVersion(\"" + version + "\")]";
                    Console.WriteLine("[" + code[i] + "]");
                }
            }
            // Writes every line back over the same file, including the ones left unchanged.
            File.WriteAllLines(assemblyInfoFileName, code);
        }
        private static string ResolveLastRevision(string svn_entry_filename)
        {
            var lines = File.ReadAllLines(svn_entry_filename);
            // The revision is the fourth line (index 3) of the entries file, returned without
            // parsing.
            return lines[3];
        }
    }
}
