/*
 * Base for chart axis scaling: each subclass implements Calculate to turn a data maximum and
 * optional inputs into AxisSettings. It uses the protected helpers to split a range into divisions
 * and to round bounds to a given number of decimal places. IndicatorMax defaults to 10 and
 * IndicatorMin to 0.
 */
using System;

namespace DraroRio.ChartManager
{
  public abstract class ChartAxisBase
  {
    protected float _IndicatorMax = 10.0F;
    protected float _IndicatorMin;
    protected byte Divisor;

    public ChartAxisBase(byte Divisor)
    {
      this.Divisor = Divisor;
    }

    public string Title { get; set; }

    public float IndicatorMax { get { return _IndicatorMax; } }

    public float IndicatorMin { get { return _IndicatorMin; } }

    protected float CalculateInterval(float range, float divisions)
    {
      try
      {
        return (range / divisions);
      }
      catch
      {
        return 1;
      }
    }

    /// <summary>
    /// Scales by 10^places, floors, then scales back: 3.147 with places 2 gives 314.7, floors to
    /// 314, and returns 3.14.
    /// </summary>
    protected float RoundDown(Double number, int places)
    {
      number = number * Math.Pow(10, places);
      number = Math.Floor(number);
      number = number / Math.Pow(10, places);
      return (float)number;
    }

    /// <summary>
    /// Same scaling as RoundDown but with a ceiling, so 3.141 with places 2 becomes 3.15.
    /// </summary>
    protected float RoundUp(Double number, int places)
    {
      number = number * Math.Pow(10, places);
      number = Math.Ceiling(number);
      number = number / Math.Pow(10, places);
      return (float)number;
    }

    /// <summary>
    /// When blUp is true, the value is ceiled, or returned as is if round is false. When blUp is
    /// false, a value at or above fltCompareValue becomes fltCompareValue minus 10 (50 against 40
    /// gives 30); otherwise it is floored.
    /// </summary>
    protected float RoundRange(float fltChangeValue, int places, bool blUp = true, Double fltCompareValue = 0, bool round = true)
    {
      try
      {
        if (blUp)
        {
          if (round)
          {
            return RoundUp(fltChangeValue, places);
          }
          else
          {
            return fltChangeValue;
          };
        }
        else
        {
          if (fltChangeValue >= fltCompareValue)
          {
            return (float)(fltCompareValue - 10.0);
          }
          else
          {
            if (round)
            {
              return RoundDown(fltChangeValue, places);
            }
            else
            {
              return fltChangeValue;
            }
          }
        }
      }
      catch
      {
        return 0;
      }
    }

    public abstract AxisSettings Calculate(float Maximum, int Samples = 0, float DisplayWidth = 0, float MinDisplayWidth = 0, bool Round = true, float Minimum = 0, float Target = 0);

    public abstract void ResetTitle();
  }
}
