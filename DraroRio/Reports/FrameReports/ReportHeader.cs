using System.Collections.Generic;
using System.Data;

namespace DraroRio.Reports.FrameReports
{
  /// <summary>
  /// Determines the values stored in the report header table
  /// List<int> NoOfProfiles -> gives list of Channels that have profiles
  /// int StaticChannel -> Determines whether a channel is measured static or otherwise
  /// </summary>
  public class ReportHeader
  {
    DataTable Header;
    public ReportHeader(DataTable Header)
    {
      this.Header = Header;
      Valid = Validate();
    }

    public bool Valid { get; private set; }
    public int ReportType { get; private set; }
    public List<int> NoOfProfiles { get; private set; }
    public int StaticChannel { get; private set; }
    public int ExpectedTables { get; private set; }

    /// <summary>
    /// Reads only the first header row. Fields are parsed in order and the first missing or
    /// non-numeric value stops validation and returns false, leaving later properties at their
    /// defaults.
    /// </summary>
    bool Validate()
    {
      // Created before any check, so NoOfProfiles is never null, even for an empty table.
      NoOfProfiles = new List<int>();
      int tVal;
      if (Header.Rows.Count > 0 && int.TryParse(Header.Rows[0]["ReportType"].ToString(), out tVal))
      {
        //check if the report has 3 channel profiles
        ReportType = tVal;
        if (int.TryParse(Header.Rows[0]["Channel1Profile"].ToString(), out tVal))
        {
          // Channel numbers are stored zero based: Channel1Profile maps to 0, Channel3Profile to
          // 2.
          CheckIfProfile(tVal, 0);

          if (int.TryParse(Header.Rows[0]["Channel2Profile"].ToString(), out tVal))
          {
            CheckIfProfile(tVal, 1);

            if (int.TryParse(Header.Rows[0]["Channel3Profile"].ToString(), out tVal))
            {
              CheckIfProfile(tVal, 2);

              if (int.TryParse(Header.Rows[0]["StaticChannel"].ToString(), out tVal))
              {
                StaticChannel = tVal;
                return true;
              }
            }
          }
        }
      }
      return false;
    }

    void CheckIfProfile(int Profile, int ChanelNo)
    {
      // Zero or negative means no profile; a channel is added at most once per validation.
      if (Profile > 0)
        NoOfProfiles.Add(ChanelNo);
    }
  }
}
