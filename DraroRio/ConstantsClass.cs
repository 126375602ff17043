/*
 * Holds no values of its own; it only raises PropertyChanged through InvokePropertyChanged, which
 * does nothing while no handler is attached.
 */
using System.ComponentModel;

namespace DraroRio
{
    public class ConstantsClass : INotifyPropertyChanged
    {
        #region "INotifyPropertyChanged Support"
        public event PropertyChangedEventHandler PropertyChanged;

        public void InvokePropertyChanged(PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null) PropertyChanged(this, e);
        }
        #endregion

    }  // public class ConstantsClass : INotifyPropertyChanged
}  // namespace DraroRio
