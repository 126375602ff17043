using System;
using DraroRio.UnitStructures;
using weldaRix;
using RequestListHandling = weldaRix.RequestListHandling;

namespace DraroRio
{
    public partial class CommsInterface
    {
        #region Sampler Comms

        //Call back app with mode required

        /// <summary>
        /// Loads photocell input function into sensor class
        /// </summary>
        /// <param name="Count"></param>
        /// <param name="ErrCode"></param>
        /// <param name="Response"></param>
        private void ReturnPhotocellInputFunction(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            byte bytval= 0;
            RequestListHandling.CallDetails objCallDetails = new RequestListHandling.CallDetails();
            if (CollectData(ref bytval, objCallDetails) >= 0)
            {
                // A value attached to the call details takes priority over the byte read from the
                // reply.
                if (objCallDetails.DataStructure != null)
                    bytval = (byte)objCallDetails.DataStructure;
                // The photocell function is stored only when collection succeeded, but the caller
                // is called back either way.
                Sensor.PhotocellInputFunction = bytval;
            }
            CallbackApp(objCallDetails);
        }



        /// <summary>
        /// Get's Sampler Delay Limits
        /// </summary>
        /// <param name="obj">Background process object for progress bar</param>
        /// <param name="outCall">Parent calling method called at the end of this method</param>
        public void GetSamplerLimits(object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            //Create new callback app object
            RequestListHandling.CallDetails objCallDetails = CallBacks(obj, outCall, intCount, ConfirmCommand, null, null, null);

            //Read value
            ReadStr(1, null, "SINT?*", ReturnSamplerLimits, 0, objCallDetails, 1);
        }
        /// <summary>
        /// Loads device rep into sampler limits
        /// </summary>
        /// <param name="Count"></param>
        /// <param name="ErrCode"></param>
        /// <param name="Response"></param>
        private void ReturnSamplerLimits(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            string strVal = string.Empty;

            //Create new callback app object
            RequestListHandling.CallDetails objCallDetails = new RequestListHandling.CallDetails();

            //collect data
            if (CollectData(ref strVal, objCallDetails) >= 0)
            {
                //write limits to sensor class
               Sensor.Sampler.Limits = GetFloatLimits(strVal);

                //if limits are not present then throw error
               if (Sensor.Sampler.Limits.Default)
                   objCallDetails.ErrorCode = 2;
            }

            // The caller is called back even when collection fails or the limits are missing.
            CallbackApp(objCallDetails);
        }

        /// <summary>
        /// Sets Sampler Purge
        /// </summary>
        /// <param name="intVal">Int Value to write to device</param>
        /// <param name="obj">Background process object for progress bar</param>
        /// <param name="outCall">Parent calling method called at the end of this method</param>
        public void SetSamplerPurge(int intVal, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            //Create new callback app object
            RequestListHandling.CallDetails objCallDetails = CallBacks(obj, outCall, intCount, ConfirmCommand, intVal, null, null);

            //Write value
            WriteInt(1, null, "SINT=" + (int)SamplerObject.Type.Purge + " ", intVal, ReturnSampler,
                (int)SamplerObject.Type.Purge, objCallDetails);
        }
        /// <summary>
        /// Gets Sampler Purge
        /// </summary>
        /// <param name="obj">Background process object for progress bar</param>
        /// <param name="outCall">Parent calling method called at the end of this method</param>
        public void GetSamplerPurge(object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            //Create new callback app object
            RequestListHandling.CallDetails objCallDetails = CallBacks(obj, outCall, intCount, ConfirmCommand, null, null, null);

            //Read value
            ReadInt(1, null, "SINT?" + (int)SamplerObject.Type.Purge, ReturnSampler, (int)SamplerObject.Type.Purge, objCallDetails);
        }

        /// <summary>
        /// Sets Sampler Fill
        /// </summary>
        /// <param name="intVal">Int Value to write to device</param>
        /// <param name="obj">Background process object for progress bar</param>
        /// <param name="outCall">Parent calling method called at the end of this method</param>
        public void SetSamplerFill(int intVal, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            //Create new callback app object
            RequestListHandling.CallDetails objCallDetails = CallBacks(obj, outCall, intCount, ConfirmCommand, intVal, null, null);

            //Write value
            WriteInt(1, null, "SINT=" + (int)SamplerObject.Type.Fill + " ", intVal, ReturnSampler, (int)SamplerObject.Type.Fill,
                objCallDetails);
        }
        /// <summary>
        /// Gets Sampler Fill
        /// </summary>
        /// <param name="obj">Background process object for progress bar</param>
        /// <param name="outCall">Parent calling method called at the end of this method</param>
        public void GetSamplerFill(object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            //Create new callback app object
            RequestListHandling.CallDetails objCallDetails = CallBacks(obj, outCall, intCount, ConfirmCommand, null, null, null);

            //Read value
            ReadInt(1, null, "SINT?" + (int)SamplerObject.Type.Fill, ReturnSampler, (int)SamplerObject.Type.Fill,
                objCallDetails);
        }

        /// <summary>
        /// Sets Sampler Measure
        /// </summary>
        /// <param name="intVal">Int Value to write to device</param>
        /// <param name="obj">Background process object for progress bar</param>
        /// <param name="outCall">Parent calling method called at the end of this method</param>
        public void SetSamplerMeasure(int intVal, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            //Create new callback app object
            RequestListHandling.CallDetails objCallDetails = CallBacks(obj, outCall, intCount, ConfirmCommand, intVal, null, null);

            //Write value
            WriteInt(1, null, "SINT=" + (int)SamplerObject.Type.Measure + " ", intVal, ReturnSampler, (int)SamplerObject.Type.Measure,
                objCallDetails);
        }
        /// <summary>
        /// Gets Sampler Measure
        /// </summary>
        /// <param name="obj">Background process object for progress bar</param>
        /// <param name="outCall">Parent calling method called at the end of this method</param>
        public void GetSamplerMeasure(object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            //Create new callback app object
            RequestListHandling.CallDetails objCallDetails = CallBacks(obj, outCall, intCount, ConfirmCommand, null, null, null);

            //Read value
            ReadInt(1, null, "SINT?" + (int)SamplerObject.Type.Measure, ReturnSampler, (int)SamplerObject.Type.Measure,
                objCallDetails);
        }

        /// <summary>
        /// Sets Sampler Delay
        /// </summary>
        /// <param name="intVal">Int Value to write to device</param>
        /// <param name="obj">Background process object for progress bar</param>
        /// <param name="outCall">Parent calling method called at the end of this method</param>
        public void SetSamplerDelay(int intVal, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            //Create new callback app object
            RequestListHandling.CallDetails objCallDetails = CallBacks(obj, outCall, intCount, ConfirmCommand, intVal, null, null);

            //Write value
            WriteInt(1, null, "SINT=" + (int)SamplerObject.Type.Delay + " ", intVal, ReturnSampler, (int)SamplerObject.Type.Delay,
                objCallDetails);
        }
        /// <summary>
        /// Gets Sampler Delay
        /// </summary>
        /// <param name="obj">Background process object for progress bar</param>
        /// <param name="outCall">Parent calling method called at the end of this method</param>
        public void GetSamplerDelay(object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            //Create new callback app object
            RequestListHandling.CallDetails objCallDetails = CallBacks(obj, outCall, intCount, ConfirmCommand, null, null, null);

            //Read value
            ReadInt(1, null, "SINT?" + (int)SamplerObject.Type.Delay, ReturnSampler, (int)SamplerObject.Type.Delay,
                objCallDetails);
        }

        /// <summary>
        /// Loads sampler value into sensor class
        /// </summary>
        /// <param name="Count"></param>
        /// <param name="ErrCode"></param>
        /// <param name="Response"></param>
        private void ReturnSampler(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            int intVal = 0;

            //Create new callback app object
            RequestListHandling.CallDetails objCallDetails = new RequestListHandling.CallDetails();

            //collect data
            if (CollectData(ref intVal, objCallDetails) >= 0)
            {
                // When a value is attached to the call details, as the Set methods do with intVal,
                // it replaces the value read from the reply.
                if (objCallDetails.DataStructure != null)
                    intVal = (int)objCallDetails.DataStructure;
                //Load value into sampler object
                switch ((SamplerObject.Type)intCount)
                {
                    case SamplerObject.Type.Purge:
                        Sensor.Sampler.Purge = intVal;
                        break;
                    case SamplerObject.Type.Fill:
                        Sensor.Sampler.Fill = intVal;
                        break;
                    case SamplerObject.Type.Measure:
                        Sensor.Sampler.Measure = intVal;
                        break;
                    case SamplerObject.Type.Delay:
                        Sensor.Sampler.Delay = intVal;
                        break;
                }
            }

            // The caller is always called back, whether or not the data was collected, so it must
            // check the error code.
            CallbackApp(objCallDetails);
        }

        #endregion

        #region Transmission Comms

        /// <summary>
        /// Sets Sensor damp band
        /// </summary>
        /// <param name="fltVal">Float value</param>
        /// <param name="obj">Background process for progress bar</param>
        /// <param name="outCall">Method in calling class for return value</param>
        public void SetDampBand(float fltVal, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            //Create new callback app object
            RequestListHandling.CallDetails objCallDetails = CallBacks(obj, outCall, intCount, ConfirmCommand, null, null, null);

            //Write value
            WriteFloat(1, null, "BAND=", fltVal, DefaultReply, 4, objCallDetails);
        }
        /// <summary>
        /// Gets Sensor damp band
        /// </summary>
        /// <param name="obj">Background process for progress bar</param>
        /// <param name="outCall">Method in calling class for return value</param>
        public void GetDampBand(object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            //Create new callback app object
            RequestListHandling.CallDetails objCallDetails = CallBacks(obj, outCall, intCount, ConfirmCommand, null, null, null);

            //Read Value
            ReadFloat(1, null, "BAND?", GetDampBand_, 0, objCallDetails);
        }
        /// <summary>
        /// Writes value to sensor band - Method holder
        /// </summary>
        /// <param name="Count"></param>
        /// <param name="ErrCode"></param>
        /// <param name="Response"></param>
        private void GetDampBand_(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            float fltVal = 0;

            //Create new callback app object
            RequestListHandling.CallDetails objCallDetails = new RequestListHandling.CallDetails();

            //collect data
            if (CollectData(ref fltVal, objCallDetails) >= 0)
            {
                // The damp band is kept on this class, not on Sensor.
                DampBand = fltVal;
            }

            CallbackApp(objCallDetails);
        }

        /// <summary>
        /// Gets Sensor damp band limits
        /// </summary>
        /// <param name="obj">Background process for progress bar</param>
        /// <param name="outCall">Method in calling class for return value</param>
        public void GetDampBandLimits(object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            //Create new callback app object
            RequestListHandling.CallDetails objCallDetails = CallBacks(obj, outCall, intCount, ConfirmCommand, null, null, null);

            //Read Value
            ReadStr(1, null, "BAND?*", GetDampBandLimits_, 0, objCallDetails, 1);
        }
        /// <summary>
        /// Writes value to sensor band -Limits - Method holder
        /// </summary>
        /// <param name="Count"></param>
        /// <param name="ErrCode"></param>
        /// <param name="Response"></param>
        private void GetDampBandLimits_(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            string strLimits = string.Empty;

            //Create new callback app object
            RequestListHandling.CallDetails objCallDetails = new RequestListHandling.CallDetails();

            //collect data
            if (CollectData(ref strLimits, objCallDetails) >= 0)
            {
                // Missing limits are reported to the caller as error code 2.
                DampBandLimit = GetFloatLimits(strLimits);

                //if limits are not present then throw error
                if (DampBandLimit.Default)
                    objCallDetails.ErrorCode = 2;
            }

            CallbackApp(objCallDetails);
        }

        /// <summary>
        /// Sets Sensor wave length
        /// </summary>
        /// <param name="strWave">Wave length value</param>
        /// <param name="intIndex">Index of wave length to write</param>
        /// <param name="obj">Background process for progress bar</param>
        /// <param name="outCall">Method in calling class for return value</param>
        public void SetWaveLengths(string strWave, int intIndex, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            //Create new callback app object
            RequestListHandling.CallDetails objCallDetails = CallBacks(obj, outCall, intCount, ConfirmCommand, strWave, null, null);

            //Write value
            WriteCmd(1, null, "WAVE=" + intIndex.ToString() + " " + strWave, ReturnWaveLengths, intIndex, objCallDetails, 1);
        }
        /// <summary>
        /// Gets Sensor wave length
        /// </summary>
        /// <param name="obj">Background process for progress bar</param>
        /// <param name="outCall">Method in calling class for return value</param>
        public void GetWaveLengths(object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            //Create new callback app object
            RequestListHandling.CallDetails objCallDetails = CallBacks(obj, outCall, intCount, ConfirmCommand, null, null, null);

            //Read Values
            for (int i = 0; i < 6; i++)
            {
                // Passing i as the count tells ReturnWaveLengths which slot each reply belongs to.
                // The loop bound of 6 must match the index-5 check in that handler.
                ReadStr(1, null, "WAVE?" + i.ToString(), ReturnWaveLengths, i, objCallDetails, 1);
            }
        }
        /// <summary>
        /// Writes wave length value to sensor band - Method holder
        /// </summary>
        /// <param name="Count"></param>
        /// <param name="ErrCode"></param>
        /// <param name="Response"></param>
        private void ReturnWaveLengths(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            string strVal = string.Empty;

            //Create new callback app object
            RequestListHandling.CallDetails objCallDetails = new RequestListHandling.CallDetails();

            //collect data
            if (CollectData(ref strVal, objCallDetails) >= 0)
            {
                // When a value is attached to the call details, as SetWaveLengths does with
                // strWave, it is stored instead of the reply text.
                if (objCallDetails.DataStructure != null)
                    strVal = objCallDetails.DataStructure.ToString();
                    
                // The wavelength index travels in intCount, so the reply is stored in its own slot
                // of Sensor.Wavelength.
                Sensor.Wavelength[intCount] = strVal;
            }

            // GetWaveLengths queues six reads, one per index from 0 to 5, and each reply lands
            // here, so the caller is called back only once, after index 5. A reply for an earlier
            // index never reaches the caller, even if it failed. A write from SetWaveLengths
            // carries its value in the call details and is always called back.
            if (intCount == 5 || objCallDetails.DataStructure != null)
                CallbackApp(objCallDetails);
        }

        /// <summary>
        /// Sets Sensor filter mask
        /// </summary>
        /// <param name="wrdVal">Filter mask, written as hex string</param>
        /// <param name="obj">Background process for progress bar</param>
        /// <param name="outCall">Method in calling class for return value</param>
        public void SetFilterMask(ushort wrdVal, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            //Create new callback app object
            RequestListHandling.CallDetails objCallDetails = CallBacks(obj, outCall, intCount, ConfirmCommand, null, null, null);

            // The mask is sent as four upper-case hex digits, for example 0x00A5 becomes
            // "FMASK=00A5", which matches the hex parse on read-back.
            WriteCmd(1, null, "FMASK=" + wrdVal.ToString("X4"), DefaultReply, 0, objCallDetails, 1);
        }
        /// <summary>
        /// Gets Sensor filter mask
        /// </summary>
        /// <param name="obj">Background process for progress bar</param>
        /// <param name="outCall">Method in calling class for return value</param>
        public void GetFilterMask(object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            //Create new callback app object
            RequestListHandling.CallDetails objCallDetails = CallBacks(obj, outCall, intCount, ConfirmCommand, null, null, null);

            //Read Value
            ReadStr(1, null, "FMASK?", GetFilterMask_, 0, objCallDetails, 1);
        }
        /// <summary>
        /// Writes value to filter mask - Method holder
        /// </summary>
        /// <param name="Count"></param>
        /// <param name="ErrCode"></param>
        /// <param name="Response"></param>
        private void GetFilterMask_(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            string strMask = string.Empty;
            ushort wrdMask = 0;

            //Create new callback app object
            RequestListHandling.CallDetails objCallDetails = new RequestListHandling.CallDetails();

            //collect data
            if (CollectData(ref strMask, objCallDetails) >= 0)
            {
                // The mask comes back as hex text. Text that does not parse leaves a mask of 0, so
                // bad input clears every filter bit.
                if (!ushort.TryParse(strMask, System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.CurrentCulture, out wrdMask))
                {
                    wrdMask = 0;
                }
                Sensor.FilterMask = wrdMask;
            }

            CallbackApp(objCallDetails);
        }

        /// <summary>
        /// Sets Sensor fixed gain
        /// </summary>
        /// <param name="fltGain">Float value</param>
        /// <param name="obj">Background process for progress bar</param>
        /// <param name="outCall">Method in calling class for return value</param>
        public void SetFixedGain(float fltGain, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            //Create new callback app object
            RequestListHandling.CallDetails objCallDetails = CallBacks(obj, outCall, intCount, ConfirmCommand, fltGain, null, null);

            //Write value
            WriteFloat(1, null, "FGAIN=", fltGain, ReturnFixedGain, 0, objCallDetails);
        }
        /// <summary>
        /// Gets Sensor fixed gain
        /// </summary>
        /// <param name="obj">Background process for progress bar</param>
        /// <param name="outCall">Method in calling class for return value</param>
        public void GetFixedGain(object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            //Create new callback app object
            RequestListHandling.CallDetails objCallDetails = CallBacks(obj, outCall, intCount, ConfirmCommand, null, null, null);

            //Read Value
            ReadFloat(1, null, "FGAIN?", ReturnFixedGain, 0, objCallDetails);
        }
        /// <summary>
        /// Writes value to fixed gain - Method holder
        /// </summary>
        /// <param name="Count"></param>
        /// <param name="ErrCode"></param>
        /// <param name="Response"></param>
        private void ReturnFixedGain(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            float fltGain = 0;

            //Create new callback app object
            RequestListHandling.CallDetails objCallDetails = new RequestListHandling.CallDetails();

            //collect data
            if (CollectData(ref fltGain, objCallDetails) >= 0)
            {
                // On a write, the gain attached to the call details is stored instead of the
                // reply.
                if (objCallDetails.DataStructure != null)
                    fltGain = (float)objCallDetails.DataStructure;
                Sensor.FixedGain = fltGain;
            }

            CallbackApp(objCallDetails);
        }

        /// <summary>
        /// Gets Sensor fixed gain Limits
        /// </summary>
        /// <param name="obj">Background process for progress bar</param>
        /// <param name="outCall">Method in calling class for return value</param>
        public void GetFixedGainLimits(object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            //Create new callback app object
            RequestListHandling.CallDetails objCallDetails = CallBacks(obj, outCall, intCount, ConfirmCommand, null, null, null);

            //Read Value
            ReadStr(1, null, "FGAIN?*", GetFixedGainLimits_, 0, objCallDetails, 1);
        }
        /// <summary>
        /// Writes value to fixed gain limits - Method holder
        /// </summary>
        /// <param name="Count"></param>
        /// <param name="ErrCode"></param>
        /// <param name="Response"></param>
        private void GetFixedGainLimits_(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            string strData = string.Empty;

            //Create new callback app object
            RequestListHandling.CallDetails objCallDetails = new RequestListHandling.CallDetails();

            //collect data
            if (CollectData(ref strData, objCallDetails) >= 0)
            {
                //write limits to sensor class
                Sensor.FixedGainLimits = GetFloatLimits(strData);

                //if limits are no present then throw error
                if (Sensor.FixedGainLimits.Default)
                    objCallDetails.ErrorCode = 2;
            }

            CallbackApp(objCallDetails);
        }

        /// <summary>
        /// Get's sample of automatic gain curve stored in "FILTER_OBJ" Object
        /// </summary>
        /// <param name="obj">Background process for progress bar</param>
        /// <param name="outCall">Method in calling class for return value</param>
        /// <param name="ProgressMethod">Method for increasing progress bar</param>
        public void GetAGCTrace(object obj = null, RecProcess outCall = null, int intCount = 0, RecProcess ProgressMethod = null, bool ConfirmCommand = false)
        {
            //Create new callback app object
            RequestListHandling.CallDetails objCallDetails = CallBacks(obj, outCall, intCount, ConfirmCommand, null, ProgressMethod, null);

            //Read Object
            BinReadWordArray(1, null, 14,
                1, "FILTER_OBJ",
                GetAGCTrace_, 0, objCallDetails);
        }
        /// <summary>
        /// Loads AGC curve into "FilterTracE"
        /// </summary>
        /// <param name="Count"></param>
        /// <param name="ErrCode"></param>
        /// <param name="Response"></param>
        private void GetAGCTrace_(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            //UInt16 array of 85 words
            ushort[] wrdData = new ushort[85];

            //Create new callback app object
            RequestListHandling.CallDetails objCallDetails = new RequestListHandling.CallDetails();

            //collect data
            if (CollectData(ref wrdData, objCallDetails) >= 0)
            {
                //write AGC curve data to tx filter object
                for (int i = 0; i < 85; i++)
                    FilterTrace[i] = (double)wrdData[i] / 819;
            }

            // Each of the 85 words has been divided by 819 before being stored, for example 819
            // gives 1.0 and 4095 gives 5.0. The caller is called back whether or not the trace was
            // read.
            CallbackApp(objCallDetails);
        }

        /// <summary>
        /// Gets the current automatic gain status - i.e is the device in filter setting mode or is it finished
        /// </summary>
        /// <param name="obj">Background process object for progress bar</param>
        /// <param name="outCall">Callback method if required</param>
        /// <param name="ProgressMethod">Method for increasing progress bar</param>
        public void GetAGCstatus(object obj = null, RecProcess outCall = null, int intCount = 0, RecProcess ProgressMethod = null, bool ConfirmCommand = false)
        {
            //Create new callback app object
            RequestListHandling.CallDetails objCallDetails = CallBacks(obj, outCall, intCount, ConfirmCommand, null, ProgressMethod, null);

            //Read Value
            ReadByte(1, null, "GSTATE?", GetAGCstatus_, 0, objCallDetails);
        }

        /// <summary>
        /// Loads AGC status into sensor class
        /// </summary>
        /// <param name="Count"></param>
        /// <param name="ErrCode"></param>
        /// <param name="Response"></param>
        private void GetAGCstatus_(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            //is a byte - but translate to a meaning string
            byte bytStatus = 0;

            //Create new callback app object
            RequestListHandling.CallDetails objCallDetails = new RequestListHandling.CallDetails();

            //collect data
            if (CollectData(ref bytStatus, objCallDetails) >= 0)
            {
                // Only 0, 1, 2 and 4 are mapped. Any other status byte, such as 3, leaves the
                // previous AGCstatus text in place.
                switch (bytStatus)
                {
                    case 0:
                        Sensor.AGCstatus = "Setting";
                        break;
                    case 1:
                        Sensor.AGCstatus = "Low Sig";
                        break;
                    case 2:
                        Sensor.AGCstatus = "Hi Sig";
                        break;
                    case 4:
                        Sensor.AGCstatus = "AGC Locked";
                        break;
                }
            }

            CallbackApp(objCallDetails);   
        }
        #endregion

        #region Instrument Comms

        #region Mode Change Functions

        /// <summary>
        /// Gets the anybus network type the device is using at present
        /// </summary>
        /// <param name="obj">Background process object for progress bar</param>
        /// <param name="outCall">Method in calling class for return value</param>
        public void GetAbNetworkType(object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            //Create new callback app object
            RequestListHandling.CallDetails objCallDetails = CallBacks(obj, outCall, intCount, ConfirmCommand, null, null, null);

            //Read Value
           ReadStr(1, null, "ABCC?", GetAbNetworkType_, 0, objCallDetails, 1);
            
        }
        /// <summary>
        /// Loads Anybus network type into Comms Interface Class
        /// </summary>
        /// <param name="Count"></param>
        /// <param name="ErrCode"></param>
        /// <param name="Response"></param>
        private void GetAbNetworkType_(int intCount = -1, int ErrCode = 0, object Response = null)
        {            
            string strStatus = string.Empty;
            ushort wrdStat = 0;

            //Create new callback app object
            RequestListHandling.CallDetails objCallDetails = new RequestListHandling.CallDetails();

            //collect data
            if (CollectData(ref strStatus, objCallDetails) >= 0)
            {
                // The network type is read as hex text and falls back to 0 when it does not parse.
                if (!ushort.TryParse(strStatus, System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.CurrentCulture, out wrdStat))
                {
                    wrdStat = 0;
                }
                 
                // The node address commands below choose their command from this cached value, so
                // GetAbNetworkType must have completed first for the right command to be used.
                AbNetworkType = wrdStat;
            }

            CallbackApp(objCallDetails);
        }
        /// <summary>
        /// Gets the anybus node address the device is using at present
        /// </summary>
        /// <param name="obj">Background process object for progress bar</param>
        /// <param name="outCall">Method in calling class for return value</param>
        public void GetAbNodeAddress(object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {

            //Create new callback app object
            RequestListHandling.CallDetails objCallDetails = CallBacks(obj, outCall, intCount, ConfirmCommand, null, null, null);

            // Type 0x05 uses the PBADR command and every other type, including 0 from a failed
            // parse, uses DNADR.
            string strCommand = string.Empty;
            //Get node address 
            if (AbNetworkType == 0x05)
                strCommand = "PBADR?";
            else
                strCommand = "DNADR?";
            //Read Value string only for now
            ReadStr(4, null, strCommand, GetAbNodeAddress_, 0, objCallDetails, 1);
            
        }
        /// <summary>
        /// Loads Anybus node address into Comms Interface Class
        /// </summary>
        /// <param name="Count"></param>
        /// <param name="ErrCode"></param>
        /// <param name="Response"></param>
        private void GetAbNodeAddress_(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            string strVal = string.Empty;

            //Create new callback app object
            RequestListHandling.CallDetails objCallDetails = new RequestListHandling.CallDetails();

            //collect data
            if (CollectData(ref strVal, objCallDetails) >= 0)
            {
                AbNodeAddress = strVal;
            }

            CallbackApp(objCallDetails);
        }
        /// <summary>
        /// Sets the anybus node address the device is using at present
        /// </summary>
        /// <param name="obj">Background process object for progress bar</param>
        /// <param name="outCall">Method in calling class for return value</param>
        public void SetAbNodeAddress(string strAddr, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {

            //Create new callback app object
            RequestListHandling.CallDetails objCallDetails = CallBacks(obj, outCall, intCount, ConfirmCommand, null, null, null);

            //Get node address
            string strCommand = string.Empty;

            //write node address 
            if (AbNetworkType == 0x05)
                strCommand = "PBADR=" + strAddr;
            else
                strCommand = "DNADR=" + strAddr;
            //Send command
            ReadByte(4, null, strCommand, GetAbNodeAddress_, 0, objCallDetails);
        }

        /// <summary>
        /// Gets the anybus status from the device
        /// </summary>
        /// <param name="obj">Background process object for progress bar</param>
        /// <param name="outCall">Method in calling class for return value</param>
        public void GetAbStatus(object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            //Create new callback app object
            RequestListHandling.CallDetails objCallDetails = CallBacks(obj, outCall, intCount, ConfirmCommand, null, null, null);

            //Read Value
            ReadByte(4, null, "ABDR?", GetAbStatus_, 0, objCallDetails);
        }
        /// <summary>
        /// Loads Anybus status into Comms Interface Class - Method holder
        /// </summary>
        /// <param name="Count"></param>
        /// <param name="ErrCode"></param>
        /// <param name="Response"></param>
        private void GetAbStatus_(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            //is a byte
            byte bytStatus = 0;

            //Create new callback app object
            RequestListHandling.CallDetails objCallDetails = new RequestListHandling.CallDetails();

            //collect data
            if (CollectData(ref bytStatus, objCallDetails) >= 0)
            {
                // The raw status byte is cached without any translation.
                AbStatus = bytStatus;
            }

            CallbackApp(objCallDetails);

        }

        /// <summary>
        /// Gets the anybus IP Addresss from the device
        /// </summary>
        /// <param name="obj">Background process object for progress bar</param>
        /// <param name="outCall">Method in calling class for return value</param>
        public void GetAbIpAddress(object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            //Create new callback app object
            RequestListHandling.CallDetails objCallDetails = CallBacks(obj, outCall, intCount, ConfirmCommand, null, null, null);

            //Read Value
            ReadStr(4, null, "IPADR?", GetAbIpAddress_, 0, objCallDetails, 1);

        }
        /// <summary>
        /// Loads Anybus IP Address into Comms Interface Class - Method holder
        /// </summary>
        /// <param name="Count"></param>
        /// <param name="ErrCode"></param>
        /// <param name="Response"></param>
        private void GetAbIpAddress_(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            string strVal = string.Empty;

            //Create new callback app object
            RequestListHandling.CallDetails objCallDetails = new RequestListHandling.CallDetails();

            //collect data
            if (CollectData(ref strVal, objCallDetails) >= 0)
            {
                AbIpAddress = strVal;
            }

            CallbackApp(objCallDetails);
        }
        /// <summary>
        /// Sets the anybus IP Addresss on the device
        /// </summary>
        /// <param name="obj">Background process object for progress bar</param>
        /// <param name="outCall">Method in calling class for return value</param>
        public void SetAbIpAddress(string strAddr, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            //Create new callback app object
            RequestListHandling.CallDetails objCallDetails = CallBacks(obj, outCall, intCount, ConfirmCommand, strAddr, null, null);

            //Write Value
            WriteCmd(4, null, "IPADR=" + strAddr.Replace(" ", string.Empty), SetAbIpAddress_, 0, objCallDetails, 1);
        }
        /// <summary>
        /// Loads Anybus IP Address into Comms Interface Class - Method holder
        /// </summary>
        /// <param name="Count"></param>
        /// <param name="ErrCode"></param>
        /// <param name="Response"></param>
        private void SetAbIpAddress_(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            string strVal = string.Empty;

            //Create new callback app object
            RequestListHandling.CallDetails objCallDetails = new RequestListHandling.CallDetails();

            //collect data
            if (CollectData(ref strVal, objCallDetails) >= 0)
            {
                // This stores the value attached to the call details, which is the address given
                // to SetAbIpAddress with its spaces still in it, not the reply text. The command
                // sent had the spaces stripped.
                AbIpAddress = objCallDetails.DataStructure.ToString();
            }

            CallbackApp(objCallDetails);
        }

        /// <summary>
        /// Gets the anybus SubNet from the device
        /// </summary>
        /// <param name="obj">Background process object for progress bar</param>
        /// <param name="outCall">Method in calling class for return value</param>
        public void GetAbSubNet(object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            //Create new callback app object
            RequestListHandling.CallDetails objCallDetails = CallBacks(obj, outCall, intCount, ConfirmCommand, null, null, null);

            //Read Value
            ReadStr(4, null, "SUBNET?", GetAbSubNet_, 0, objCallDetails, 1);
        }
        /// <summary>
        /// Loads Anybus SubNet into Comms Interface Class - Method holder
        /// </summary>
        /// <param name="Count"></param>
        /// <param name="ErrCode"></param>
        /// <param name="Response"></param>
        private void GetAbSubNet_(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            string strVal = string.Empty;

            //Create new callback app object
            RequestListHandling.CallDetails objCallDetails = new RequestListHandling.CallDetails();

            //collect data
            if (CollectData(ref strVal, objCallDetails) >= 0)
            {
                AbSubnet = strVal;
            }

            CallbackApp(objCallDetails);
            
        }

        /// <summary>
        /// Sets the anybus SubNet on the device
        /// </summary>
        /// <param name="obj">Background process object for progress bar</param>
        /// <param name="outCall">Method in calling class for return value</param>
        public void SetAbSubNet(string strAddr, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            //Create new callback app object
            RequestListHandling.CallDetails objCallDetails = CallBacks(obj, outCall, intCount, ConfirmCommand, strAddr, null, null);

            //Write Value
            WriteCmd(4, null, "SUBNET=" + strAddr.Replace(" ", string.Empty), SetAbSubNet_, 0, objCallDetails, 1);

        }
        /// <summary>
        /// Loads Anybus SubNet into Comms Interface Class - Method holder
        /// </summary>
        /// <param name="Count"></param>
        /// <param name="ErrCode"></param>
        /// <param name="Response"></param>
        private void SetAbSubNet_(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            string strVal = string.Empty;

            //Create new callback app object
            RequestListHandling.CallDetails objCallDetails = new RequestListHandling.CallDetails();

            //collect data
            if (CollectData(ref strVal, objCallDetails) >= 0)
            {
                // As with the IP address, the stored subnet is the value given to the setter, not
                // the reply.
                AbSubnet = objCallDetails.DataStructure.ToString();
            }

            CallbackApp(objCallDetails); 
        }
   
        /// <summary>
        /// Gets the anybus DHCP setting from the device
        /// </summary>
        /// <param name="obj">Background process object for progress bar</param>
        /// <param name="outCall">Method in calling class for return value</param>
        public void GetAbDHCP(object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            //Create new callback app object
            RequestListHandling.CallDetails objCallDetails = CallBacks(obj, outCall, intCount, ConfirmCommand, null, null, null);

            //Read Value
            ReadByte(4, null, "DHCP?", GetAbDHCP_, 0, objCallDetails);
        }
        /// <summary>
        /// Loads Anybus DHCP into Comms Interface Class - Method holder
        /// </summary>
        /// <param name="Count"></param>
        /// <param name="ErrCode"></param>
        /// <param name="Response"></param>
        private void GetAbDHCP_(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            byte bytVal = 0;

            //Create new callback app object
            RequestListHandling.CallDetails objCallDetails = new RequestListHandling.CallDetails();

            //collect data
            if (CollectData(ref bytVal, objCallDetails) >= 0)
            {
                AbDHCP = bytVal;
            }

            CallbackApp(objCallDetails);
        }
        /// <summary>
        /// Sets the anybus DHCP setting on the device
        /// </summary>
        /// <param name="obj">Background process object for progress bar</param>
        /// <param name="outCall">Method in calling class for return value</param>
        public void SetAbDHCP(bool blEnable, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            //convert to byte
            byte bytVal = 0;
            // The flag goes to the device as 1 or 0.
            if (blEnable)
                bytVal = 1;

            //Create new callback app object
            RequestListHandling.CallDetails objCallDetails = CallBacks(obj, outCall, intCount, ConfirmCommand, bytVal, null, null);

            //Write Value
            WriteCmd(4, null, "DHCP=" + bytVal.ToString(), SetAbDHCP_, 0, objCallDetails, 1);
        }
        /// <summary>
        /// Loads Anybus DHCP into Comms Interface Class - Method holder
        /// </summary>
        /// <param name="Count"></param>
        /// <param name="ErrCode"></param>
        /// <param name="Response"></param>
        private void SetAbDHCP_(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            string strVal = string.Empty;

            //Create new callback app object
            RequestListHandling.CallDetails objCallDetails = new RequestListHandling.CallDetails();

            //collect data
            if(CollectData(ref strVal, objCallDetails)>=0)
                AbDHCP = (byte)objCallDetails.DataStructure;

            CallbackApp(objCallDetails);
        }

        /// <summary>
        /// Gets the anybus IO Map from the device
        /// </summary>
        /// <param name="obj">Background process object for progress bar</param>
        /// <param name="outCall">Method in calling class for return value</param>
        public void GetAbIoMap(object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            //Create new callback app object
            RequestListHandling.CallDetails objCallDetails = CallBacks(obj, outCall, intCount, ConfirmCommand, null, null, null);

            //Read Value
            ReadByte(4, null, "IOMAP?", GetAbIoMap_, 0, objCallDetails);
        }
        /// <summary>
        /// Loads Anybus IO Map into Comms Interface Class - Method holder
        /// </summary>
        /// <param name="Count"></param>
        /// <param name="ErrCode"></param>
        /// <param name="Response"></param>
        private void GetAbIoMap_(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            byte bytVal = 0;

            //Create new callback app object
            RequestListHandling.CallDetails objCallDetails = new RequestListHandling.CallDetails();

            //collect data
            if (CollectData(ref bytVal, objCallDetails) >= 0)
            {
                AbIoMap = bytVal;
            }

            CallbackApp(objCallDetails);
        }
        /// <summary>
        /// Gets the anybus IO Map limits from the device
        /// </summary>
        /// <param name="obj">Background process object for progress bar</param>
        /// <param name="outCall">Method in calling class for return value</param>
        public void GetAbIoMapLimits(object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            //Create new callback app object
            RequestListHandling.CallDetails objCallDetails = CallBacks(obj, outCall, intCount, ConfirmCommand, null, null, null);

            //Read Value
            ReadStr(4, null, "IOMAP?*", GetAbIoMapLimits_, 0, objCallDetails, 1);
        }
        /// <summary>
        /// Loads Anybus IO Map Limtis into Comms Interface Class - Method holder
        /// </summary>
        /// <param name="Count"></param>
        /// <param name="ErrCode"></param>
        /// <param name="Response"></param>
        private void GetAbIoMapLimits_(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            string strLimits = string.Empty;

            //Create new callback app object
            RequestListHandling.CallDetails objCallDetails = new RequestListHandling.CallDetails();

            //collect data
            if (CollectData(ref strLimits, objCallDetails) >= 0)
            {
                // IO map limits are parsed with the same float-limit parser as the sensor limits.
                // Missing limits set error code 2.
                AbIoMapLimits = GetFloatLimits(strLimits);

                //if limits are not present then throw error
                if (AbIoMapLimits.Default)
                    objCallDetails.ErrorCode = 2;
            }

            CallbackApp(objCallDetails);
        }
        /// <summary>
        /// Sets the anybus IO Map the device
        /// </summary>
        /// <param name="obj">Background process object for progress bar</param>
        /// <param name="outCall">Method in calling class for return value</param>
        public void SetAbIoMap(byte bytVal, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            //Create new callback app object
            RequestListHandling.CallDetails objCallDetails = CallBacks(obj, outCall, intCount, ConfirmCommand, bytVal, null, null);

            //Write Value
            WriteCmd(4, null, "IOMAP=" + bytVal.ToString(), SetAbIoMap_, 0, objCallDetails, 1);
        }
        /// <summary>
        /// Loads Anybus IO Map into Comms Interface Class - Method holder
        /// </summary>
        /// <param name="Count"></param>
        /// <param name="ErrCode"></param>
        /// <param name="Response"></param>
        private void SetAbIoMap_(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            string strVal = string.Empty;

            //Create new callback app object
            RequestListHandling.CallDetails objCallDetails = new RequestListHandling.CallDetails();

            //collect data
            if (CollectData(ref strVal, objCallDetails) >= 0)
            {
                // The cached IO map is the byte given to SetAbIoMap, taken from the call details.
                AbIoMap = (byte)objCallDetails.DataStructure;
            }

            CallbackApp(objCallDetails);
        }


        /// <summary>
        /// Gets the anybus Endian from the device
        /// </summary>
        /// <param name="obj">Background process object for progress bar</param>
        /// <param name="outCall">Method in calling class for return value</param>
        public void GetAbEndian(object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            //Create new callback app object
            RequestListHandling.CallDetails objCallDetails = CallBacks(obj, outCall, intCount, ConfirmCommand, null, null, null);

            //Read Value
            ReadByte(4, null, "ENDIAN?", GetAbEndian_, 0, objCallDetails);

        }
        /// <summary>
        /// Loads IO Endian into Comms Interface Class - Method holder
        /// </summary>
        /// <param name="Count"></param>
        /// <param name="ErrCode"></param>
        /// <param name="Response"></param>
        private void GetAbEndian_(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            byte bytVal = 0;

            //Create new callback app object
            RequestListHandling.CallDetails objCallDetails = new RequestListHandling.CallDetails();

            //collect data
            if (CollectData(ref bytVal, objCallDetails) >= 0)
            {
                AbEndian = bytVal;
            }

            CallbackApp(objCallDetails);
        }
        /// <summary>
        /// Sets the anybus Endian on the device
        /// </summary>
        /// <param name="obj">Background process object for progress bar</param>
        /// <param name="outCall">Method in calling class for return value</param>
        public void SetAbEndian(bool blEnable, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            //convert to byte
            byte bytVal = 0;
            // The flag goes to the device as 1 or 0.
            if (blEnable)
                bytVal = 1;

            //Create new callback app object
            RequestListHandling.CallDetails objCallDetails = CallBacks(obj, outCall, intCount, ConfirmCommand, bytVal, null, null);

            //Write Value
            WriteCmd(4, null, "ENDIAN=" + bytVal.ToString(), SetAbEndian_, 0, objCallDetails, 1);
        }
        /// <summary>
        /// Loads IO Endian into Comms Interface Class - Method holder
        /// </summary>
        /// <param name="Count"></param>
        /// <param name="ErrCode"></param>
        /// <param name="Response"></param>
        private void SetAbEndian_(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            string strVal = string.Empty;

            //Create new callback app object
            RequestListHandling.CallDetails objCallDetails = new RequestListHandling.CallDetails();

            //collect data
            if (CollectData(ref strVal, objCallDetails) >= 0)
            {
                // The cached byte order is the 1 or 0 built from the flag in SetAbEndian.
                AbEndian = (byte)objCallDetails.DataStructure;
            }

            CallbackApp(objCallDetails);
        }

        #endregion

        #region Version functions

        /// <summary>
        /// Gets Version information string
        /// </summary>
        /// <param name="obj">Background process object for progress bar</param>
        /// <param name="outCall">Callback method if required</param>
        public void GetVersion(byte destObj, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            //Create new callback app object
            RequestListHandling.CallDetails objCallDetails = CallBacks(obj, outCall, intCount, ConfirmCommand, null, null, null);

            //Read value
            ReadStr(destObj, null, "VER?", GetVersion_, destObj, objCallDetails, 1);

        }
        /// <summary>
        /// Loads version string into unit details - Method holder
        /// </summary>
        /// <param name="Count"></param>
        /// <param name="ErrCode"></param>
        /// <param name="Response"></param>
        private void GetVersion_(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            string strVal = string.Empty;

            //Create new callback app object
            RequestListHandling.CallDetails objCallDetails = new RequestListHandling.CallDetails();

            //collect data
            if (CollectData(ref strVal, objCallDetails) >= 0)
            {
                // The destination object number was passed as the count, so it picks which
                // UnitDetails entry receives the version string.
                UnitDetails[intCount].Version = strVal;
            }

            CallbackApp(objCallDetails);
        }

        #endregion

        #region Constituent Algorithm

        /// <summary>
        /// Sets Sensor Constituent Algorithm
        /// </summary>
        /// <param name="bytIndex">Index of Constituent to Change</param>
        /// <param name="blEnable">Constituent Algorithm on or off</param>
        /// <param name="obj">Background process object for progress bar</param>
        /// <param name="outCall">Parent calling method called at the end of this method</param>
        public void SetConstituentAlgorithm(sbyte bytIndex, bool blEnable, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            // The device takes the flag as the integer 1 or 0.
            int intVal = (blEnable) ? 1 : 0;

            //Create new callback app object
            RequestListHandling.CallDetails objCallDetails = CallBacks(obj, outCall, intCount, ConfirmCommand, intVal, null, null);

            //Set string of command (which constituent being changed)
            string strCmd = "LOG=" + bytIndex.ToString() + " ";

            //Write value
            WriteInt(1, null, strCmd, intVal, ReturnConstituentAlgorithm, bytIndex, objCallDetails);
        }
        /// <summary>
        /// Gets Sensor Constituent Algorithm
        /// </summary>
        /// <param name="bytIndex">Index of Constituent to Requested</param>
        /// <param name="obj">Background process object for progress bar</param>
        /// <param name="outCall">Parent calling method called at the end of this method</param>
        public void GetConstituentAlgorithm(sbyte bytIndex, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            //Create new callback app object
            RequestListHandling.CallDetails objCallDetails = CallBacks(obj, outCall, intCount, ConfirmCommand, null, null, null);

            //Set command tree
            string strCmd = "LOG?" + bytIndex.ToString();

            //Read value
            ReadInt(1, null, strCmd, ReturnConstituentAlgorithm, bytIndex, objCallDetails);
        }
        /// <summary>
        /// Loads Constituent Algorithm into Sensor Class
        /// </summary>
        /// <param name="Count"></param>
        /// <param name="ErrCode"></param>
        /// <param name="Response"></param>
        private void ReturnConstituentAlgorithm(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            int intVal = 0;

            //Create new callback app object
            RequestListHandling.CallDetails objCallDetails = new RequestListHandling.CallDetails();

            //collect data
            if (CollectData(ref intVal, objCallDetails) >= 0)
            {
                // On a write, the 1 or 0 attached to the call details is used in place of the
                // reply.
                if (objCallDetails.DataStructure != null)
                    intVal = (int)objCallDetails.DataStructure;
                // Only a value of exactly 1 counts as enabled, and any other number reads as
                // disabled.
                Sensor.Constituent[intCount].Algorithm = (intVal == 1) ? true : false;
            }

            CallbackApp(objCallDetails);
        }

        #endregion

        #region Functional Priromex
        
        /// <summary>
        /// Sets Dry Features of Priromex
        /// </summary>
        /// <param name="blEnable">Dry Features of Priromex on or off</param>
        /// <param name="obj">Background process object for progress bar</param>
        /// <param name="outCall">Parent calling method called at the end of this method</param>
        public void SetFunctPriromex(bool blEnable, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            // The dry setting is sent as 1 or 0. Its reply goes to ReturnFunctPriromex.
            int intVal = (blEnable) ? 1 : 0;

            //Create new callback app object
            RequestListHandling.CallDetails objCallDetails = CallBacks(obj, outCall, intCount, ConfirmCommand, intVal, null, null);

            //Write value
            WriteInt(1, null, "DRY=", intVal, ReturnFunctPriromex, 0, objCallDetails);
        }
        /// <summary>
        /// Gets Dry Features of Priromex
        /// </summary>
        /// <param name="obj">Background process object for progress bar</param>
        /// <param name="outCall">Parent calling method called at the end of this method</param>
        public void GetFunctPriromex(object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            //Create new callback app object
            RequestListHandling.CallDetails objCallDetails = CallBacks(obj, outCall, intCount, ConfirmCommand, null, null, null);

            //Read value
            ReadInt(1, null, "DRY?", ReturnFunctPriromex, 0, objCallDetails);
        }
        #endregion

        #endregion
    }
}
