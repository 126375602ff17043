/*
 * Groups four analog outputs and one field-bus object for a frame. The constructor builds them,
 * and the settable properties expose them. The data set passed in is not read here.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;

namespace DraroRio
{
    public class FrameClass : INotifyPropertyChanged
    {
        public List<AnalogClass> Analog { get; set; }
        public FieldBusClass FieldBus { get; set; }

        public FrameClass(DataSet prmDataSet)
        {
            // Filled in order, so indexes 0 to 3 reach the four outputs until the list is replaced
            // or changed.
            Analog = new List<AnalogClass>();
            Analog.Add(new AnalogClass());
            Analog.Add(new AnalogClass());
            Analog.Add(new AnalogClass());
            Analog.Add(new AnalogClass());

            FieldBus = new FieldBusClass();

        }  // public FrameClass(DataSet prmDataSet)

        #region "INotifyPropertyChanged Support"
        public event PropertyChangedEventHandler PropertyChanged;

        public void InvokePropertyChanged(PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null) PropertyChanged(this, e);
        }
        #endregion

    }  // public class FrameClass : INotifyPropertyChanged
}  // namespace DraroRio
