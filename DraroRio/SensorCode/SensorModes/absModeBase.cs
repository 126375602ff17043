using System;
using System.Drawing;
using DraroRio.UnitStructures;

namespace DraroRio.SensorCode.SensorModes
{
    /// <summary>
    /// Called when a mode's measurement has ended; ErrCode 0 means it succeeded.
    /// </summary>
    public delegate void SampleCompleteHandler(int ErrCode);

    /// <summary>
    /// A mode's status text for the screen, in the colour to show it.
    /// </summary>
    public delegate void StatusMessageHandler(string Message, Color TextColour);

    /// <summary>
    /// The sensor's output modes (Sensor.OutputMode, "MODE").
    /// </summary>
    public enum Modes : byte
    {
        ONLINE = 0,
        SAMPLER = 1,
        BENCH = 2,
        RTA = 4
    }

    /// <summary>
    /// Sample mode status of a bench sample (CommsInterface.SampleModeStatus).
    /// </summary>
    public enum BenchStatus : byte
    {
        IDLE = 0,
        INIT = 1,
        SAMPLE = 2
    }

    /// <summary>
    /// Sample mode status of the sampler's cycle (CommsInterface.SampleModeStatus).
    /// </summary>
    public enum SampleStatus : byte
    {
        IDLE = 0,
        PURGE = 1,
        FILL = 2,
        MEASURE = 3,
        DELAY = 4
    }

    /// <summary>
    /// Where online mode's grab average is.
    /// </summary>
    public enum Onlinetatus
    {
        IDLE,
        AVERAGING,
        COMPLETE
    }

    /// <summary>
    /// Base of the sensor's measurement modes (online, sampler, bench, RTA): each follows the
    /// sensor's status for one connected unit, shows its progress through StatusMessageMethod and
    /// reports a finished measurement through SampleCompleteMethod. Dispose unhooks the mode from
    /// the unit.
    /// </summary>
    public abstract class absModeBase : IDisposable
    {
        protected CommsInterface CommsUnit;
        protected byte Mode;
        protected SampleCompleteHandler SampleCompleteMethod;
        protected StatusMessageHandler StatusMessageMethod;
        protected CountDownTimer cntDwn;

        protected absModeBase(CommsInterface CommsUnit, SampleCompleteHandler SampleCompleteMethod, StatusMessageHandler StatusMessageMethod)
        {
            this.CommsUnit = CommsUnit;
            this.SampleCompleteMethod = SampleCompleteMethod;
            this.StatusMessageMethod = StatusMessageMethod;
        }

        /// <summary>
        /// The connected unit's sensor.
        /// </summary>
        protected SensorClass Sensor
        {
            get { return CommsUnit.Sensor; }
        }

        /// <summary>
        /// Starts a measurement; false when the mode cannot start one now.
        /// </summary>
        public abstract bool Initialise();

        public void Dispose()
        {
            DisposeItems();
        }

        protected abstract void DisposeItems();
        protected abstract void MeasurementCompleted(int intCount = -1, int ErrCode = 0, object Response = null);
        protected abstract void ModeStatusChanged(object sender, StatusChangedArgs e);
        protected abstract void ShowStatus(int Counter);
    }
}
