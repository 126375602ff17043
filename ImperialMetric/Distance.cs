/*
 * Converts distances between a metric base and imperial display units, choosing the direction from
 * one Metric flag. That flag follows the current OS region unless the setter has pinned it.
 * Display_ methods turn stored values into the shown unit, rounded to two decimals. Set_ methods
 * turn user-entered imperial values into metric values, rounded to three decimals. In metric mode
 * both pass values through unchanged, except Display_m. The label properties read the same flag,
 * and all state is static and shared across the process.
 */
using System;
using System.Globalization;

namespace ImperialMetric
{
  public static class Distance
  {
    /// <summary>
    /// Once the Metric setter runs, this becomes true and nothing resets it, so the region is never
    /// consulted again.
    /// </summary>
    static bool ManualOverride = false;
    static bool Metric_;

    /// <summary>
    /// An empty value means no override, so Language and DisplayName fall back to the current
    /// culture or region.
    /// </summary>
    static string Language_ = string.Empty;
    static string DisplayName_ = string.Empty;
    //Constants for conversion

    const float mm_To_inches = 0.03937008F;
    const float cm_To_inches = 0.39370078F;
   

    /// <summary>
    /// Inches to millimetres; for example, 2 in gives 50.8 in Set_mm.
    /// </summary>
    const float _To_millimeters = 25.4F;

    const float m_To_feet = 3.28084F;
    const float feet_To_m = 0.3048F;


    public static string DisplayFeet
    {
      get { return Metric ? "m" : "ft."; }
    }

    public static string DisplayInches
    {
      get { return Metric ? "mm" : "in."; }
    }

    public static string DisplayCm
    {
      get { return Metric ? "cm" : "in"; }
    }

    public static bool Metric
    {
      get
      {
        // While not overridden, RegionInfo.CurrentRegion is read on every call, so a change of
        // current culture is picked up.
        if (ManualOverride)
          return Metric_;
        else
        {
          RegionInfo region = RegionInfo.CurrentRegion;
          return region.IsMetric;
        }
      }

      set
      {
        Metric_ = value;
        ManualOverride = true;
      }
    }

    public static string Region
    {
      get
      {
        return CultureInfo.CurrentCulture.Name;
      }
    }

    public static string Language
    {
      get
      {
        return Language_ == string.Empty ? CultureInfo.CurrentCulture.EnglishName : Language_;
      }

      set
      {
        Language_ = value;
      }
    }

    public static string DisplayName
    {

      get
      {
        return DisplayName_ == string.Empty ? RegionInfo.CurrentRegion.DisplayName : DisplayName_;
      }

      set
      {
        DisplayName_ = value;
      }

    }

    /// <summary>
    /// Imperial example: 25.4 mm * 0.03937008 = 1.0000000, rounded to 1.0 in.
    /// </summary>
    public static double Display_mm(double dblValue)
    {
      if (Metric)
        return dblValue; 
      else
      {
        double res = Math.Round(dblValue * mm_To_inches,2);
        return res;
      }

      
    }

    public static float Display_mm(float flValue)
    {
      if (Metric)
        return flValue;
      else
      {
        float res =(float)Math.Round(flValue * mm_To_inches,2);
        return res;
      }

    }

    public static float Display_cm(float flValue)
    {
      if (Metric)
        return flValue;
      else
      {
        float res = (float)Math.Round(flValue * cm_To_inches,2);
        return res;
      }

    }

    public static double Display_cm(double dblValue)
    {
      if (Metric)
        return dblValue;
      else
      {
        double res = Math.Round(dblValue * cm_To_inches, 2);
        return res;
      }
    }

    /// <summary>
    /// In metric mode the input is divided by 1000 and rounded, whereas the other Display_ methods
    /// return metric values untouched.
    /// </summary>
    public static float Display_m(float flValue)
    {
      //All Math will be done in mm
      if (Metric)
        return (float)Math.Round((flValue / 1000.0f),2);
      else
      {
        float res = (float)Math.Round(flValue * m_To_feet,2);
        return res;
      }
    }

    public static double Display_m(double dblValue)
    {
      //All Math will be done in mm
      if (Metric)
      {
        return Math.Round(dblValue / 1000.0,2);
      }
      else
      {
        double res = Math.Round(dblValue * m_To_feet,2);
        return res;
      }
    }


    /// <summary>
    /// Reverses Display_mm for entered values; three decimals keep more precision than the two used
    /// for display.
    /// </summary>
    public static double Set_mm(double dblValue)
    {
      if (Metric)
        return dblValue; 
      else
      {
       double res = Math.Round((dblValue * _To_millimeters),3);
        return res;
      }
    }

    public static float Set_mm(float fltValue)
    {
      if (Metric)
        return fltValue;
      else
       return (float)Math.Round((fltValue * _To_millimeters),3);
    }

    public static double Set_mm(string strValue)
    {
      // double.Parse uses the current culture and throws on null or non-numeric text; nothing here
      // catches it.
      double dblValue = double.Parse(strValue);

      if (Metric)
        return dblValue; 
      else
        return Math.Round(dblValue * _To_millimeters,3);
    }

    /// <summary>
    /// Imperial example: 10 ft * 0.3048 = 3.048 m.
    /// </summary>
    public static double Set_Feet_to_m(double dblValue)
    {
      if (Metric)
        return dblValue;
      else
      {
        double res = Math.Round(dblValue * feet_To_m, 3);
        return res;
      }
    }

    public static float Set_Feet_to_m(float fltValue)
    {
      if (Metric)
        return fltValue;
      else
        return (float)Math.Round(fltValue * feet_To_m, 3); 
    }

    public static double Set_Feet_to_m(string strValue)
    {
      double dblValue = double.Parse(strValue);

      if (Metric)
        return dblValue;
      else
        return Math.Round(dblValue * feet_To_m, 3);
    }
  }
}
