/*
 * Writes a one-plot SVG to the temp folder, reads it back as XML and checks escaping, colour,
 * symbol attributes and tick labels.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using NUnit.Framework;

namespace ValleVik.Model
{
    /// <summary>
    /// Fixture for SVGFile.
    /// </summary>
    [TestFixture]
    public class NUnitTestbench_SVGFile : NUnitTestbench
    {
        [Test]
        public void Test_WriteFile()
        {
            string path = Path.Combine(Path.GetTempPath(), "NUnitTestbench_SVGFile.svg");
            SVGFile.PlotParameters[] plots = {
                new SVGFile.PlotParameters(SVGFile.PlotType.LINE_AND_SYMBOLS, "tac & \"<1>\"", new double[] { 0, 1, 2, 3 }, new double[] { 0, 10, 20, 30 })
            };
            plots[0].plot_color = System.Drawing.Color.FromArgb(0, 128, 0);
            // The title and the plot name both contain & and <, so the SVG only loads below if the
            // writer escapes them.
            new SVGFile(path, plots, "Main & <sub>", "x", "y").WriteFile();

            XmlDocument svg = new XmlDocument();
            svg.Load(path);
            // The file is deleted before any assertion runs, so a failed check leaves no file
            // behind.
            File.Delete(path);
            Assert.AreEqual("svg", svg.DocumentElement.LocalName);
            string text = svg.OuterXml;
            Assert.IsTrue(text.Contains("Main &amp; &lt;sub&gt;"));
            // RGB (0,128,0) is written as the hex string #008000.
            Assert.AreEqual("#008000", ((XmlElement)svg.GetElementsByTagName("g")[0]).GetAttribute("stroke"));
            // The written text must not contain the truncated attribute "heigh=".
            Assert.IsFalse(text.Contains("heigh="));

            // Every point is drawn as a symbol with a width and a height.
            XmlNodeList uses = svg.GetElementsByTagName("use");
            // There are four data points, so four symbols are expected.
            Assert.AreEqual(4, uses.Count);
            foreach (XmlElement use in uses)
                Assert.IsTrue(use.HasAttribute("height"));

            // Each tick label of the axes appears once.
            List<string> labels = new List<string>();
            foreach (XmlElement label in svg.GetElementsByTagName("text"))
                if (label.GetAttribute("font-family") == "Verdana" && label.GetAttribute("text-anchor") == "end")
                {
                    Assert.IsFalse(labels.Contains(label.InnerText), label.InnerText);
                    labels.Add(label.InnerText);
                }
            // At least two distinct labels must be found.
            Assert.Greater(labels.Count, 1);
        }
    }
}
