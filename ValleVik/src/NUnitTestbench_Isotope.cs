/*
 * Checks isotope parsing, dashed naming, half-lives, decay constants and that the names table
 * matches the enumerator.
 */
using System;
using NUnit.Framework;

namespace ValleVik
{
	[TestFixture]
	public class NUnitTestbench_Isotope : NUnitTestbench
	{
		[Test]
		public void Isotopes()
		{
			// Parsing upper-cases "[18F]FDG", and the result then contains "18F".
			Assert.AreEqual(Isotope_enumerator.F18, Isotope.CreateIsotope("[18F]FDG"));
			Assert.AreEqual(Isotope_enumerator.I124, Isotope.CreateIsotope("I-124"));
			Assert.AreEqual(Isotope_enumerator.N13, Isotope.CreateIsotope("N13"));
			// "[64CU]CU-ATSM" contains no code that is checked before Cu64.
			Assert.AreEqual(Isotope_enumerator.Cu64, Isotope.CreateIsotope("[64Cu]Cu-ATSM"));
			Assert.AreEqual("F-18", Isotope.ConvertToString(Isotope_enumerator.F18));
			Assert.AreEqual(109.8, Isotope.GetHalflifeInMinutes(Isotope_enumerator.F18), 1e-9);
			Assert.AreEqual(496.5, Isotope.GetHalflifeInMinutes(Isotope_enumerator.Fe52), 1e-9);
			// GetLambda is an instance method, so it needs an Isotope object.
			Assert.AreEqual(Math.Log(2) / 109.8, new Isotope().GetLambda(Isotope_enumerator.F18), 1e-12);
			foreach (Isotope_enumerator i in new Isotope_enumerator[] { Isotope_enumerator.O14, Isotope_enumerator.Br82, Isotope_enumerator.Zn62, Isotope_enumerator.I124 })
				Assert.Greater(Isotope.GetHalflife(i), 0, i.ToString());
			// The counts match only if every enumerator value has a table row.
			Assert.AreEqual(Enum.GetValues(typeof(Isotope_enumerator)).Length, Isotope.GetAllIsotopenames().Length);
		}
	}
}
