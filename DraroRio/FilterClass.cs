/*
 * Gives typed access to the first row of a data table, reading and writing its FMask and F1 to F6
 * columns in place. The class keeps no copy of the values. Each property goes straight to the
 * stored DataRow, so a change shows in the table and in anything else bound to it. Setters of
 * FMask, F4, F5 and F6 then raise PropertyChanged with the property's name.
 */
using System.ComponentModel;
using System.Data;

namespace DraroRio
{
    public class FilterClass : INotifyPropertyChanged
    {
        private DataRow Row;

        public FilterClass(DataTable prmTable)
        {
            // The table must already hold a row, because Rows[0] throws on an empty table; later
            // rows are ignored.
            Row = prmTable.Rows[0];
        }  // public FilterClass()

        public object FMask
        {
            get
            {
                // Returns the raw cell object, so an empty cell comes back as DBNull.Value rather
                // than null.
                return Row["FMask"];
            }
            set
            {
                Row["FMask"] = value;
                InvokePropertyChanged(new PropertyChangedEventArgs("FMask"));
            }

        }  // public object FMask
   
        public string F1
        {
            get
            {
                // ToString turns an empty cell (DBNull) into an empty string, so this getter does
                // not return null for it.
                return Row["F1"].ToString();
            }
            set
            {
                Row["F1"] = value;
            }

        }  // public string F1

          public string F2
        {
            get
            {
                return Row["F2"].ToString();
            }
            set
            {
                Row["F2"] = value;
            }

        }  // public string F2

          public string F3
        {
            get
            {
                return Row["F3"].ToString();
            }
            set
            {
                Row["F3"] = value;
            }

        }  // public string F3

          public string F4
          {
              get
              {
                  return Row["F4"].ToString();
              }
              set
              {
                  Row["F4"] = value;
                  // The event name must match the property name exactly so that bound controls
                  // refresh the right field.
                  InvokePropertyChanged(new PropertyChangedEventArgs("F4"));
              }

          }  // public string F4

              public string F5
          {
              get
              {
                  return Row["F5"].ToString();
              }
              set
              {
                  Row["F5"] = value;
                  InvokePropertyChanged(new PropertyChangedEventArgs("F5"));
              }

          }  // public string F5

              public string F6
          {
              get
              {
                  return Row["F6"].ToString();
              }
              set
              {
                  Row["F6"] = value;
                  InvokePropertyChanged(new PropertyChangedEventArgs("F6"));
              }

          }  // public string F6

        #region "INotifyPropertyChanged Support"
        public event PropertyChangedEventHandler PropertyChanged;

        public void InvokePropertyChanged(PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null) PropertyChanged(this, e);
        }
        #endregion

    }  // public class FilterClass : INotifyPropertyChanged
}  // namespace DraroRio
