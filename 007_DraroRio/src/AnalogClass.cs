using System.ComponentModel;

namespace DraroRio
{
    /// <summary>
    /// Declares no values of its own; only the change event for bound controls.
    /// </summary>
    public class AnalogClass : INotifyPropertyChanged
    {
        #region "INotifyPropertyChanged Support"
        public event PropertyChangedEventHandler PropertyChanged;

        public void InvokePropertyChanged(PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null) PropertyChanged(this, e);
        }
        #endregion

    }  // public class AnalogClass : INotifyPropertyChanged
}  // namespace DraroRio
