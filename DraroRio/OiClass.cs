/*
 * Groups four analog outputs and one field-bus object. The constructor builds them and exposes
 * them through settable properties.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;

namespace DraroRio
{
    public class OiClass : INotifyPropertyChanged
    {
        private DataRow Row;

        public List<AnalogClass> Analog { get; set; }
        public FieldBusClass FieldBus { get; set; }

        public OiClass()
        {
            Analog = new List<AnalogClass>();
            // Each output gets its list index as Source, so Analog[2].Source starts at 2.
            // AnalogClass also starts each one with Lo 0 and Hi 100.
            Analog.Add(new AnalogClass(0));
            Analog.Add(new AnalogClass(1));
            Analog.Add(new AnalogClass(2));
            Analog.Add(new AnalogClass(3));

            FieldBus = new FieldBusClass();

        }  // public OiClass()

        #region "INotifyPropertyChanged Support"
        public event PropertyChangedEventHandler PropertyChanged;

        public void InvokePropertyChanged(PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null) PropertyChanged(this, e);
        }
        #endregion

    }  // public class OiClass : INotifyPropertyChanged
}  // namespace DraroRio
