/*
 * Groups a sensor's three constants objects, four analog outputs and one field-bus object. The
 * constructor builds all of them, and the settable properties expose them.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace DraroRio
{
    public class SensorClass : INotifyPropertyChanged
    {
        public List<ConstantsClass> Constants { get; set; }
        public List<AnalogClass> Analog { get; set; }
        public FieldBusClass FieldBus { get; set; }

        public SensorClass()
        {
            // Three entries, reached by indexes 0 to 2 until the list is replaced or changed.
            Constants = new List<ConstantsClass>();
            Constants.Add(new ConstantsClass());
            Constants.Add(new ConstantsClass());
            Constants.Add(new ConstantsClass());

            // Four outputs in order, indexes 0 to 3, matching the analog list built for the other
            // device classes.
            Analog = new List<AnalogClass>();
            Analog.Add(new AnalogClass());
            Analog.Add(new AnalogClass());
            Analog.Add(new AnalogClass());
            Analog.Add(new AnalogClass());

            FieldBus = new FieldBusClass();
        }  // public SensorClass()

        #region "INotifyPropertyChanged Support"
        public event PropertyChangedEventHandler PropertyChanged;

        public void InvokePropertyChanged(PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null) PropertyChanged(this, e);
        }
        #endregion

    }  // public class SensorClass : INotifyPropertyChanged
}  // namespace DraroRio
