#region References
using System;
using System.Windows.Forms;

using ValleVik.Image;
using ValleVik.ROI;
using ValleVik.Interfaces;
#endregion

namespace ValleVik
{
  [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]
  [System.Runtime.InteropServices.ComSourceInterfaces(typeof(ValleVik.Interfaces.Matlab.Ievent))]
  public sealed class Isotope
  {
    #region Private data members
    /// <summary>
    /// Each isotope code is looked up by linear search in this table, so every enumerator value
    /// needs an entry or the lookups throw. Half-lives are in minutes; a zero entry makes GetLambda
    /// divide by zero and return positive infinity.
    /// </summary>
    private static Isotope_values[] isotopes =  { new Isotope_values(Isotope_enumerator.C11, 20.4,  "Coal-11"),
                                                  new Isotope_values(Isotope_enumerator.O14, 1.1767, "Oxygen-14"),
                                                  new Isotope_values(Isotope_enumerator.O15,     2.05,  "Oxygen-15"),
                                                  new Isotope_values(Isotope_enumerator.F18,     109.8, "Fluor-18"),
                                                  new Isotope_values(Isotope_enumerator.Ge68,    396000,  "Germanium-68"),
                                                  new Isotope_values(Isotope_enumerator.Ga68,    68,    "Gallium-68"),
                                                  new Isotope_values(Isotope_enumerator.Br75,    98,    "Bromine-75"),
                                                  new Isotope_values(Isotope_enumerator.Br76,    978.33,    "Bromine-76"),
                                                  new Isotope_values(Isotope_enumerator.Cu62,    9.7,    "Copper-62"),
                                                  new Isotope_values(Isotope_enumerator.Cu64,   768,   "Copper-64"),
                                                  new Isotope_values(Isotope_enumerator.Fe52,   496.5,   "Iron-52"),
                                                  new Isotope_values(Isotope_enumerator.N13,   10,  "Nitrogen-13"),
                                                  new Isotope_values(Isotope_enumerator.Na22,  1.368e6,   "Natrium-22"),
                                                  new Isotope_values(Isotope_enumerator.Br82,   2116.9,  "Bromine-82"),
                                                  new Isotope_values(Isotope_enumerator.Zn62,   551.2,  "Zinc-62"),
                                                  new Isotope_values(Isotope_enumerator.I124,     6013.4,  "Iodine-124"),
                                                  new Isotope_values(Isotope_enumerator.No_isotope,     0,  "No isotope"),
                                                };
    /// <summary>
    /// One table row: the enumerator code, its half-life in minutes and the display name.
    /// </summary>
    private struct Isotope_values
    {
      public string name;
      public double halflife;
      public Isotope_enumerator isotopeCode;
      public Isotope_values(Isotope_enumerator isotopeCode, double halflife, string name)
      {
        this.halflife = halflife;
        this.isotopeCode = isotopeCode;
        this.name = name;
      }
    }
    #endregion

    #region Public methods

    /// <summary>
    /// Gets the half-life of the isotope.
    /// </summary>
    /// <param name="isotope"></param>
    public static double GetHalflifeInMinutes(Isotope_enumerator isotope)
    {
      return GetHalflife(isotope);
    }
    /// <summary>
    /// Gets the half-life of the isotope.
    /// </summary>
    /// <param name="isotope"></param>
    public static double GetHalflife(Isotope_enumerator isotope)
    {
      foreach (Isotope_values iso in isotopes)
      {
        if (isotope == iso.isotopeCode)
        {
          return iso.halflife;
        }
      }

      // Reached only when the code has no row in the isotopes table.
      throw new Exception("Internal error: all isotope code values are not defined");
    }

    /// <summary>
    /// Changes the isotope number in to more common type. For example, C11 is changed to C-11.
    /// </summary>
    /// <param name="isotope"></param>
    /// <returns></returns>
    public static string ConvertToString(Isotope_enumerator isotope)
    {
      // Inserts a dash before the first digit, so "Ge68" becomes "Ge-68". A name with no digit,
      // such as "No_isotope", is returned unchanged.
      string text = isotope.ToString();
      char[] chars = text.ToCharArray();
      int index = 0;
      for (; index < chars.Length; index++)
      {
        if (Char.IsDigit(chars[index])) break;
      }

      if (index < chars.Length) text = text.Insert(index, "-");
      return text;
    }

    /// <summary>
    /// Creates isotope based on string information. The size or big letters are not checked.
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public static Isotope_enumerator CreateIsotope(string name)
    {
      // Checks run in this order and the first substring match wins, so a name that contains
      // several codes gets the earliest one in this list.
      name = name.ToUpperInvariant();
      // Each isotope is accepted as mass-first ("11C"), dashed ("C-11") or symbol-first ("C11").
      if (name.Contains("11C") || name.Contains("C-11") || name.Contains("C11"))
        return Isotope_enumerator.C11;
      else if (name.Contains("14O") || name.Contains("O-14") || name.Contains("O14"))
        return Isotope_enumerator.O14;
      else if (name.Contains("15O") || name.Contains("O-15") || name.Contains("O15"))
        return Isotope_enumerator.O15;
      else if (name.Contains("18F") || name.Contains("F-18") || name.Contains("F18"))
        return Isotope_enumerator.F18;
      else if (name.Contains("68GE") || name.Contains("GE-68") || name.Contains("GE68"))
        return Isotope_enumerator.Ge68;
      else if (name.Contains("68GA") || name.Contains("GA-68") || name.Contains("GA68"))
        return Isotope_enumerator.Ga68;
      else if (name.Contains("75BR") || name.Contains("BR-75") || name.Contains("BR75"))
        return Isotope_enumerator.Br75;
      else if (name.Contains("76BR") || name.Contains("BR-76") || name.Contains("BR76"))
        return Isotope_enumerator.Br76;
      else if (name.Contains("62CU") || name.Contains("CU-62") || name.Contains("CU62"))
        return Isotope_enumerator.Cu62;
      else if (name.Contains("64CU") || name.Contains("CU-64") || name.Contains("CU64"))
        return Isotope_enumerator.Cu64;
      else if (name.Contains("52FE") || name.Contains("FE-52") || name.Contains("FE52"))
        return Isotope_enumerator.Fe52;
      else if (name.Contains("13N") || name.Contains("N-13") || name.Contains("N13"))
        return Isotope_enumerator.N13;
      else if (name.Contains("22NA") || name.Contains("NA-22") || name.Contains("NA22"))
        return Isotope_enumerator.Na22;
      else if (name.Contains("82BR") || name.Contains("BR-82") || name.Contains("BR82"))
        return Isotope_enumerator.Br82;
      else if (name.Contains("62ZN") || name.Contains("ZN-62") || name.Contains("ZN62"))
        return Isotope_enumerator.Zn62;
      else if (name.Contains("24I") || name.Contains("I-124") )
        return Isotope_enumerator.I124;
      else
        return Isotope_enumerator.No_isotope;
    }

    /// <summary>
    /// Gets all isotope names as strings.
    /// </summary>
    /// <returns></returns>
    public static string[] GetAllIsotopenames()
    {
      // The names come back in table order, which includes the "No isotope" row at the end.
      string[] names = new string[isotopes.Length];
      for (int i = 0; i < isotopes.Length; i++)
      {
        names[i] = isotopes[i].name;
      }
      return names;
    }

    /// <summary>
    /// Returns the decay constant.
    /// </summary>
    /// <param name="isotope"></param>
    /// <returns></returns>
    public double GetLambda(Isotope_enumerator isotope)
    {
      foreach (Isotope_values iso in isotopes)
      {
        if (isotope == iso.isotopeCode)
        {
          // lambda = ln 2 / half-life, in 1/min. For F18 that is 0.6931 / 109.8 ≈ 0.00631.
          return Math.Log(2)/iso.halflife;
        }
      }
      throw new Exception("Internal error: all isotope code values are not defined");
    }
    #endregion
  }
}
