/*
 * Holds tallies of alarm, alert and OK results plus a state string, all starting at zero or empty.
 */
using System;

namespace DraroRio.ChartManager
{
  public class AlarmCount
  {
    public Int32 Alarm;
    public Int32 Alert;
    public Int32 Ok;
    public string AlarmState;

    public AlarmCount()
    {
      this.Alarm = 0;
      this.Alert = 0;
      this.Ok = 0;
      this.AlarmState = string.Empty;
    }
  }
}
