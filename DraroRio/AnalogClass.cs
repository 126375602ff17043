using System.ComponentModel;

namespace DraroRio
{
    /// <summary>
    /// One analog output: its range, the value it puts out (Source) and its output current.
    /// </summary>
    public class AnalogClass : INotifyPropertyChanged
    {
        public float Hi;
        public float Lo;
        public sbyte Source;
        public float OutputCurrent;

        public AnalogClass(sbyte sbytIndex)
        {
            // Output x starts out driven by source x, over a 0 to 100 range.
            Source = sbytIndex;
            Hi = 100f;
            Lo = 0f;
        }

        #region "INotifyPropertyChanged Support"
        public event PropertyChangedEventHandler PropertyChanged;

        public void InvokePropertyChanged(PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null) PropertyChanged(this, e);
        }
        #endregion

    }  // public class AnalogClass : INotifyPropertyChanged
}  // namespace DraroRio
