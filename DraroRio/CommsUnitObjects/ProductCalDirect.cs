namespace DraroRio.CommsUnitObjects

{
    using System;
    using System.Globalization;

    using DraroRio.Database;
    using DraroRio.UnitStructures;

    using weldaRix;
    using SqLiteInterface;
    using RequestListHandling = weldaRix.RequestListHandling;

    /// <summary>
    /// Contain calls for the comms handling of calibration routines
    /// </summary>
    public class ProductCalDirect : absProductCalSource
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ProductCalDirect"/> class.
        /// </summary>
        /// <param name="commsInterface"></param>
        /// <param name="Sensor">
        /// The sensor.
        /// </param>
        public ProductCalDirect(CommsInterface commsInterface, SensorClass Sensor) : base (commsInterface, Sensor)
        {
        }

        /// <summary>
        /// Will request to upload an entire calibration or block of calibration in a single API call
        /// </summary>
        /// <param name="intIndex">
        /// Index of the calibration being uploaded
        /// </param>
        /// <param name="obj">
        /// The object.
        /// </param>
        /// <param name="outCall">
        /// The out Call.
        /// </param>
        /// <param name="intCount">
        /// The int Count.
        /// </param>
        public override void BlockLoadCal(int intIndex, object obj = null, RecProcess outCall = null, int intCount = 0, RecProcess ProgressMethod = null, bool ConfirmCommand = false)
        {
            // A result of zero or above means the unit reports version 4.01 or later and can
            // return a whole calibration in one binary transfer. Older units need one command per
            // value.
            if (CommsCommonSettings.A_Minus_B(ci.UnitDetails[(int)UnitIndex.Reflectance].Version, "4.01") >= 0)
            {
                //FW V 4.01 uses bin transfer to move whole cal
                GetZero(3, intIndex);
                GetSpan(3, intIndex);

                RequestListHandling.CallDetails cd = ci.CallBacks(obj, outCall, intCount, ConfirmCommand, null, ProgressMethod);
                byte[] bytData = { (byte)intIndex };
                // The calibration index goes in as the count so BlockLoadCal_ gets it back as
                // intCount. It is also sent as a single byte, so an index above 255 wraps.
                ci.BinReadCalStruct(1, null, 26, 2, "PRODCAL_OBJ", BlockLoadCal_, intIndex, cd, bytData);
                return;
            }

            //FW pre-V 4.01 required a call per value
            ci.ReadStr(1, null, "PROD?" + intIndex, LoadCal_, (int)CalValType.PROD, ci.CallBacks(obj, outCall, intCount, ConfirmCommand, new ConstitCalPair(0, intIndex), ProgressMethod), 1);
            ci.ReadFloat(1, null, "OFSET?" + intIndex,LoadCal_, (int)CalValType.OFSET, ci.CallBacks(obj, outCall, intCount, ConfirmCommand, new ConstitCalPair(0, intIndex), ProgressMethod));

            // Constituents 0 to 2 each get range, alarm and alert. Span and zero are read per
            // constituent only for 0 and 1. On the pass for 2, the unit-wide TSPAN/TZERO are read
            // instead.
            for (sbyte s = 0; s < 3; s++)
            {
                string Suffix = intIndex + " " + s;
                ci.ReadFloat(1, null, "RNGHI?" + Suffix,LoadCal_, (int)CalValType.RNGHI, ci.CallBacks(obj, outCall, intCount, ConfirmCommand, new ConstitCalPair(s, intIndex), ProgressMethod));
                ci.ReadFloat(1, null, "RNGLO?" + Suffix,LoadCal_, (int)CalValType.RNGLO, ci.CallBacks(obj, outCall, intCount, ConfirmCommand, new ConstitCalPair(s, intIndex), ProgressMethod));
                ci.ReadFloat(1, null, "ALRHI?" + Suffix,LoadCal_, (int)CalValType.ALRHI, ci.CallBacks(obj, outCall, intCount, ConfirmCommand, new ConstitCalPair(s, intIndex), ProgressMethod));
                ci.ReadFloat(1, null, "ALRLO?" + Suffix,LoadCal_, (int)CalValType.ALRLO, ci.CallBacks(obj, outCall, intCount, ConfirmCommand, new ConstitCalPair(s, intIndex), ProgressMethod));
                ci.ReadFloat(1, null, "ALEHI?" + Suffix,LoadCal_, (int)CalValType.ALEHI, ci.CallBacks(obj, outCall, intCount, ConfirmCommand, new ConstitCalPair(s, intIndex), ProgressMethod));
                ci.ReadFloat(1, null, "ALELO?" + Suffix,LoadCal_, (int)CalValType.ALELO, ci.CallBacks(obj, outCall, intCount, ConfirmCommand, new ConstitCalPair(s, intIndex), ProgressMethod));

                if (s < 2)
                {
                    // NaN marks these as reads. LoadCal_ stores the reply directly.
                    ci.ReadFloat(1, null, "SPAN?" + Suffix,LoadCal_, (int)CalValType.SPAN, ci.CallBacks(obj, outCall, intCount, ConfirmCommand, new ConstitCalPair(s, intIndex, float.NaN), ProgressMethod));
                    ci.ReadFloat(1, null, "ZERO?" + Suffix,LoadCal_,(int)CalValType.ZERO, ci.CallBacks(obj, outCall, intCount, ConfirmCommand, new ConstitCalPair(s, intIndex, float.NaN), ProgressMethod));
                }
                else
                {
                    ci.ReadFloat(1, null, "TSPAN?",LoadCal_, (int)CalValType.TSPAN, ci.CallBacks(obj, outCall, intCount, ConfirmCommand, new ConstitCalPair(s, intIndex, float.NaN), ProgressMethod));
                    ci.ReadFloat(1, null, "TZERO?",LoadCal_, (int)CalValType.TZERO, ci.CallBacks(obj, outCall, intCount, ConfirmCommand, new ConstitCalPair(s, intIndex, float.NaN), ProgressMethod));
                }
            }
        }

        void BlockLoadCal_(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            // CollectData fills the structure with the binary calibration. Nothing is copied when
            // it returns a negative result.
            CalStruct clsCS = new CalStruct();
            RequestListHandling.CallDetails cdDetails = new RequestListHandling.CallDetails();

            if (ci.CollectData(ref clsCS, cdDetails) >= 0)
            {
                // intCount holds the calibration index handed to BinReadCalStruct, not a counter.
                int intIndex = intCount;
                Sensor.CAL[intIndex].Name = clsCS.ProductText;
                Sensor.CAL[intIndex].Offset = clsCS.Offset;

                // Range, alarm and alert are copied for four constituents, but span and zero only
                // for the first three. The fourth pair lives in the analogue input span and zero
                // instead. Both the CalStruct arrays and the Constituent array must hold at least
                // four entries.
                for (sbyte X = 0; X < 4; X++)
                {

                    if (X < 3)
                    {
                        Sensor.CAL[intIndex].Constituent[X].Span = clsCS.Span[X];
                        Sensor.CAL[intIndex].Constituent[X].Zero = clsCS.Zero[X];
                    }

                    Sensor.CAL[intIndex].Constituent[X].RangeHi = clsCS.RangeHi[X];
                    Sensor.CAL[intIndex].Constituent[X].RangeLo = clsCS.RangeLo[X];
                    Sensor.CAL[intIndex].Constituent[X].AlarmHi = clsCS.AlarmHi[X];
                    Sensor.CAL[intIndex].Constituent[X].AlarmLo = clsCS.AlarmLo[X];
                    Sensor.CAL[intIndex].Constituent[X].AlertHi = clsCS.AlertHi[X];
                    Sensor.CAL[intIndex].Constituent[X].AlertLo = clsCS.AlertLo[X];
                }
            }
            // The app is called back whether or not the block was read.
            ci.CallbackApp(cdDetails);
        }


        void LoadCal_(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            float fltValue = 0;
            string strValue = string.Empty;
            int intRes;
            RequestListHandling.CallDetails cdDetails = new RequestListHandling.CallDetails();

            // intCount carries the CalValType of the request. It decides whether the reply is
            // collected as text (product name) or as a float.
            if (intCount == (int)CalValType.PROD)
            {
                intRes = ci.CollectData(ref strValue, cdDetails);
            }
            else
            {
                intRes = ci.CollectData(ref fltValue, cdDetails);

            }

            if (intRes >= 0)
            {

                ConstitCalPair cp = (ConstitCalPair)cdDetails.DataStructure;

                switch ((CalValType)intCount)
                {
                    case CalValType.PROD:
                        Sensor.CAL[cp.CalIndex].Name = strValue;
                        break;
                    case CalValType.SPAN:
                        Sensor.CAL[cp.CalIndex].Constituent[cp.Constituent].Span = fltValue;
                        break;
                    case CalValType.ZERO:
                        Sensor.CAL[cp.CalIndex].Constituent[cp.Constituent].Zero = fltValue;
                        break;
                    case CalValType.OFSET:
                        Sensor.CAL[cp.CalIndex].Offset = fltValue;
                        break;
                    case CalValType.RNGHI:
                        Sensor.CAL[cp.CalIndex].Constituent[cp.Constituent].RangeHi = fltValue;
                        break;
                    case CalValType.RNGLO:
                        Sensor.CAL[cp.CalIndex].Constituent[cp.Constituent].RangeLo = fltValue;
                        break;
                    case CalValType.ALRHI:
                        Sensor.CAL[cp.CalIndex].Constituent[cp.Constituent].AlarmHi = fltValue;
                        break;
                    case CalValType.ALRLO:
                        Sensor.CAL[cp.CalIndex].Constituent[cp.Constituent].AlarmLo = fltValue;
                        break;
                    case CalValType.ALEHI:
                        Sensor.CAL[cp.CalIndex].Constituent[cp.Constituent].AlertHi = fltValue;
                        break;
                    case CalValType.ALELO:
                        Sensor.CAL[cp.CalIndex].Constituent[cp.Constituent].AlertLo = fltValue;
                        break;
                    case CalValType.TSPAN:
                        Sensor.AnalogInputSpan = fltValue;
                        break;
                    case CalValType.TZERO:
                        Sensor.AnalogInputZero = fltValue;
                        // TZERO is the last read queued by the per-value path, so only its reply
                        // completes the call to the app. Every earlier value only reports
                        // progress. Reordering the reads in BlockLoadCal would fire the completion
                        // early.
                        ci.CallbackApp(cdDetails);
                        return;
                }
                // Progress only. The final callback comes from TZERO or from a failure.
                if (cdDetails.StatusUpdate != null)
                    cdDetails.StatusUpdate(-1, 0, null);
            }
            else
                ci.CallbackApp(cdDetails);
        }

        /// <summary>
        /// Names a calibration by sending Cal Index & Name
        /// </summary>
        /// <param name="strValue">
        /// The calibration new name 
        /// </param>
        /// <param name="ReturnForm">
        /// The return form.
        /// </param>
        /// <param name="ReturnMethod">
        /// The return method.
        /// </param>
        /// <param name="intCount">
        /// The int count.
        /// </param>
        /// <param name="ConfirmCommand">
        /// The confirm command.
        /// </param>
        /// <param name="intEditIndex">
        /// Calibration number
        /// </param>
        public override void SetCalName(string strValue, int intEditIndex, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            RequestListHandling.CallDetails cdCalName = ci.CallBacks(obj, outCall, intCount, ConfirmCommand, strValue);
            // Item1 is prepended to the command, Item2 replaces the raw name in the text sent, and
            // Item3 is passed through to WriteCmd.
            Tuple<string, string, byte> PreFix = ci.NeedsHexPrefix(strValue);
            ci.WriteCmd(1, null, PreFix.Item1 + "PROD=" + intEditIndex + " " + PreFix.Item2, ReturnCalName, intEditIndex, cdCalName, PreFix.Item3);

        }

        public override void GetCalName(int intIndex, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            RequestListHandling.CallDetails cdCalName = ci.CallBacks(obj, outCall, intCount, ConfirmCommand);
            string strIndex = intIndex.ToString();
            // Called with an empty string only to get the prefix and trailing byte for a read.
            // Item2 is not used.
            Tuple<string, string, byte> PreFix = ci.NeedsHexPrefix(string.Empty);
            ci.ReadStr(1, null, PreFix.Item1 + "PROD?" + strIndex, ReturnCalName, intIndex, cdCalName, PreFix.Item3);
        }
        void ReturnCalName(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            RequestListHandling.CallDetails cdCalName = new RequestListHandling.CallDetails();
            string strName = string.Empty;

            if (ci.CollectData(ref strName, cdCalName) >= 0)
            {
                // On a write, the name that was sent is stored in place of the reply text. On a
                // read DataStructure is null and the reply is stored.
                if (cdCalName.DataStructure != null)
                    strName = cdCalName.DataStructure.ToString();

                // intCount is the value passed as the fourth argument of the request. GetCalName
                // and SetCalName pass the calibration index there.
                Sensor.CAL[intCount].Name = strName;
                cdCalName.Response = strName;
            }

            ci.CallbackApp(cdCalName);
        }
        #region SetCalIndex

        /// <summary>
        /// Sends new active CALIB index
        ///     S15  CAL=<new index> <cr>
        ///     r   CAL=<new index><cr>
        ///     or
        ///     e   CAL?<cr>
        /// </summary>
        public override void SetCalIndex(int Index, object ReturnForm = null, RecProcess ReturnMethod = null, int intCount = 0, bool ConfirmCommand = false, RequestListHandling.CallDetails cdParent = null)
        {
            RequestListHandling.CallDetails cdCalIndex = ci.CallBacks(ReturnForm, ReturnMethod, intCount, ConfirmCommand, null, null, cdParent);
            // The requested index is passed as the count so ReturnCalIndex stores it rather than
            // the reply.
            ci.WriteInt(1, null, "CAL=", Index, ReturnCalIndex, Index, cdCalIndex);
        }
        /// <summary>
        /// Gets active CALIB index
        /// S1  CAL?<cr>
        /// r   CAL=<index><cr>
        /// </summary>
        public override void GetCalIndex(object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false, RequestListHandling.CallDetails cdParent = null)
        {
            RequestListHandling.CallDetails cdCalIndex = ci.CallBacks(obj, outCall, intCount, ConfirmCommand, null, null, cdParent);
            // -1 tells ReturnCalIndex to store the unit's reply.
            ci.ReadInt(1, null, "CAL?", ReturnCalIndex, -1, cdCalIndex);

        }
        private void ReturnCalIndex(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            int intRet = 0;
            RequestListHandling.CallDetails cdCalIndex = new RequestListHandling.CallDetails();

            if (ci.CollectData(ref intRet, cdCalIndex) >= 0)
            {
                // -1 comes from GetCalIndex and means the unit's reply is stored. SetCalIndex
                // passes the requested index, and that value is stored instead of the reply.
                if (intCount != -1)
                    intRet = intCount;

                Sensor.CalIndex = intRet;
            }

            // Returning the parent lets a caller that chained this request through cdParent
            // continue from it.
            cdCalIndex.Response = cdCalIndex.Parent;
            ci.CallbackApp(cdCalIndex);
        }

        #endregion
        #region GetCalCount
        /// <summary>
        /// Is used to get the number of calibrations currently available on the active sensor
        /// </summary>
        /// <param name="ReturnForm">
        /// The app form that will be should be returned to
        /// </param>
        /// <param name="ReturnMethod">
        /// The method to call when execution is returned
        /// </param>
        /// <param name="intPackage">
        /// package parameter to be returned
        /// </param>
        public override void GetCalCount(object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            RequestListHandling.CallDetails cdGetCount = ci.CallBacks(obj, outCall, intCount, ConfirmCommand);
            // The count of 0 is not used by GetCalCount_.
            ci.ReadInt(1, null, "CALCNT?", GetCalCount_, 0, cdGetCount);
        }

        private void GetCalCount_(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            int intCounter = 0;
            RequestListHandling.CallDetails cdGetCalCount = new RequestListHandling.CallDetails();

            // CalCount keeps its old value when the read fails. GetCalList relies on it for the
            // number of names to read.
            if (ci.CollectData(ref intCounter, cdGetCalCount) >= 0)
                Sensor.CalCount = intCounter;

            ci.CallbackApp(cdGetCalCount);
        }
        #endregion

        #region GetCEF
        /// <summary>
        /// Gets a 4 bit value in which each bit represents if a constituent is enabled in a unit.
        /// </summary>
        /// <param name="intCalIndex"></param>
        /// <param name="obj"></param>
        /// <param name="outCall"></param>
        /// <param name="intCount"></param>
        /// <param name="ConfirmCommand"></param>
        /// <param name="cdParent"></param>
        public override void GetCEF(int intCalIndex, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false, RequestListHandling.CallDetails cdParent = null)
        {
            // Only the calibration is set. The handler uses it to pick the entry whose mask it
            // fills.
            ConstitEnable ce = new ConstitEnable { Calibration = intCalIndex };
            RequestListHandling.CallDetails cdEff = ci.CallBacks(obj, outCall, intCount, ConfirmCommand, ce, null, cdParent);

            ci.ReadStr(1, null, "CEF?" + intCalIndex, ReturnGetCEF, 0, cdEff, 1);
        }

        private void ReturnGetCEF(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            byte intRet = 0;
            RequestListHandling.CallDetails cdGetCEF = new RequestListHandling.CallDetails();
            string strValue = string.Empty;

            int intRet2 = ci.CollectData(ref strValue,cdGetCEF);
            // DataStructure is the ConstitEnable built by GetCEF or SetCEF and carries the
            // calibration index.
            ConstitEnable ce = (ConstitEnable)cdGetCEF.DataStructure;
            cdGetCEF.Response = cdGetCEF.Parent;

            int intCal = ce.Calibration;


            if (intRet2 >= 0)
            {
                // A positive count means SetCEF just wrote this mask. Otherwise the reply is
                // parsed as hex. Convert.ToByte throws on empty or non-hex text and on values
                // above FF.
                if (intCount > 0)
                    intRet = (byte)intCount;
                else
                    intRet = Convert.ToByte(strValue, 16);

                Sensor.CAL[intCal].ConstituentMask = intRet;
                // One bit per constituent, as the calibration screen shows and toggles it.
                for (int i = 0; i < Sensor.CAL[intCal].Constituent.Length; i++)
                    Sensor.CAL[intCal].Constituent[i].Enabled = (intRet & (1 << i)) != 0;
            }
            ci.CallbackApp(cdGetCEF);
        }
        #endregion

        #region SetCEF
        /// <summary>
        /// Sets (enables/disables) an individual constituent
        /// </summary>
        /// <param name="intCalIndex">Index of the calibration</param>
        /// <param name="Constituent">Constituent to be enabled/disable</param>
        /// <param name="Enable">New state</param>
        public override void SetCEF(int intCalIndex, sbyte Constituent, bool Enable, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false, RequestListHandling.CallDetails cdParent = null)
        {
            // Constituent and Enable are carried to Repsonse_ReadCEF, which builds the new mask
            // from them.
            ConstitEnable ce = new ConstitEnable { Calibration = intCalIndex, Constituent = Constituent, Enable = Enable };
            RequestListHandling.CallDetails cdSetCEF = ci.CallBacks(obj, outCall, intCount, ConfirmCommand, ce, null, cdParent);
            // The current mask is read first because CEF= replaces the whole mask. Only one bit is
            // changed from what the unit reports.
            ci.ReadByte(1, null, "CEF?" + intCalIndex.ToString(), Repsonse_ReadCEF, 0, cdSetCEF);
        }


        private void Repsonse_ReadCEF(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            string strEn = string.Empty;
            int intEn;
            RequestListHandling.CallDetails cdSetCEF = new RequestListHandling.CallDetails();
            int intRes = ci.CollectData(ref strEn, cdSetCEF);
            ConstitEnable ce = (ConstitEnable)cdSetCEF.DataStructure;
            cdSetCEF.Response = cdSetCEF.Parent;

            if (intRes >= 0)
            {
                int intCal = ce.Calibration;
                // The unit answers the mask in hex, as ReturnGetCEF parses it.
                byte bytEn = Convert.ToByte(strEn, 16);

                // One bit per constituent, so constituent 0 is 0x1 and constituent 3 is 0x8.
                // Enabling constituent 2 on mask 0x3 gives 0x7.
                int intCEF = 1 << ce.Constituent;
                if (ce.Enable)
                    intEn = intCEF | bytEn;
                else
                {
                    // Flipping the low four bits turns the single bit into a clear mask. For
                    // constituent 2: 0x4 ^ 0xF = 0xB, and 0xF & 0xB = 0xB drops constituent 2.
                    // Only bits 0 to 3 can survive a disable.
                    intCEF ^= 0xf;
                    intEn = (intCEF) & bytEn;
                }

                // A mask with no constituent enabled is refused with error 3 and nothing is
                // written, so the last enabled constituent can never be turned off.
                if (intEn == 0)
                {
                    cdSetCEF.ErrorCode = 3;
                    ci.CallbackApp(cdSetCEF);
                    return;
                }

                // "X1" writes the mask as hex, e.g. calibration 2 with mask 0xB sends "CEF=2 B".
                string strCEF = intCal + " " + intEn.ToString("X1");

                // The new mask is passed as the count, so ReturnGetCEF stores the written mask
                // instead of parsing the reply. A zero mask never reaches this point.
                ci.WriteCmd(1, null, "CEF=" + strCEF, ReturnGetCEF, intEn, cdSetCEF, 1);
            }
            else
            {
                ci.CallbackApp(cdSetCEF);
                return;
            }
        }

        #endregion

        #region Set/GetOffset

        /// <summary>
        /// Sets the offset
        /// 
        ///     S73 OFSET=<index><cr>
        ///     r   OFSET=<index> <offset><cr>
        ///     or
        ///     e   OFSET?<cr>
        /// </summary>
        public override void SetOffset(float fltValue, int intCalIndex, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            RequestListHandling.CallDetails cdCalIndex = ci.CallBacks(obj, outCall, intCount, ConfirmCommand, fltValue);
            ci.WriteFloat(1, null, "OFSET=" + intCalIndex + " ", fltValue, ReturnOffset, intCalIndex, cdCalIndex);
        }
        /// <summary>
        /// Gets the current offset
        /// 
        ///     S71 OFSET?<cr>
        ///     r   OFSET=<index><offset><cr>
        /// </summary>
        public override void GetOffset(int intCalIndex, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            RequestListHandling.CallDetails cdOffset = ci.CallBacks(obj, outCall, intCount, ConfirmCommand);
            ci.ReadFloat(1, null, "OFSET?" + intCalIndex, ReturnOffset, intCalIndex, cdOffset);
        }

        private void ReturnOffset(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            float fltOffset = 0f;
            RequestListHandling.CallDetails cdOffset = new RequestListHandling.CallDetails();
            // Both SetOffset and GetOffset pass the calibration index as the count.
            int intCalIndex = intCount;

            if (ci.CollectData(ref fltOffset, cdOffset) >= 0)
            {
                // SetOffset stores the sent value as a boxed float, so after a write the sent
                // offset is kept. GetOffset passes none, so the reply is kept.
                if (cdOffset.DataStructure != null)
                    fltOffset = (float)cdOffset.DataStructure;
                Sensor.CAL[intCalIndex].Offset = fltOffset;
            }
            ci.CallbackApp(cdOffset);
        }

        #endregion

        /// <summary>
        /// Sends new calibration command
        /// 
        ///     S80  NEWCAL<cr>
        ///     r   NEWCAL#<cr>
        ///     </summary>
        public override void SetNewCal(object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false, string CalName = "")
        {
            RequestListHandling.CallDetails cdNewCal = ci.CallBacks(obj, outCall, intCount, ConfirmCommand);
            ci.WriteCmd(1, null, "NEWCAL", SetNewCal_, 0, cdNewCal, 1);
        }

        private void SetNewCal_(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            string strCal = string.Empty;

            RequestListHandling.CallDetails cdNewCal = new RequestListHandling.CallDetails();

            if (ci.CollectData(ref strCal, cdNewCal) < 0)
                cdNewCal.ErrorCode = 2;
            else
                Sensor.CalCount++;

            ci.CallbackApp(cdNewCal);
        }

        #region Delete Cal

        /// <summary>
        /// Used to delete a calibration
        /// S8  CALDEL=<index><cr>
        /// r   CALDEL=<index><cr>
        /// </summary>
        /// <param name="intEditIndex">
        /// Index of the cal to be deleted
        /// </param>
        public override void DeleteCal(int intIndex, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            RequestListHandling.CallDetails cdDeleteCal = ci.CallBacks(obj, outCall, intCount, ConfirmCommand);
            ci.WriteCmd(1, null, "CALDEL=" + intIndex, DeleteCal_, 1, cdDeleteCal, 1);
        }

        private void DeleteCal_(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            RequestListHandling.CallDetails cdDeleteCal = new RequestListHandling.CallDetails();
            string strSuccess = string.Empty;

            if (ci.CollectData(ref strSuccess, cdDeleteCal) < 0)
                cdDeleteCal.ErrorCode = 2;
            else
                Sensor.CalCount--;

            ci.CallbackApp(cdDeleteCal);
        }

        #endregion

        #region GetCalList

        /// <summary>
        /// This is a blanket call to get each calibration's name and add them to the property in the object below
        /// </summary>
        public override void GetCalList(object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            RequestListHandling.CallDetails cdGetCalList = ci.CallBacks(obj, outCall, intCount, ConfirmCommand);

            // Guards against a second list request while one is running. That call is answered at
            // once, and no reads are queued.
            if (!ci.SortableCalibrationList.Updating)
            {
                ci.SortableCalibrationList.Updating = true;
                ci.SortableCalibrationList.Clear();

                Tuple<string, string, byte> PreFix = ci.NeedsHexPrefix(string.Empty);

                for (int X = 0; X < Sensor.CalCount; X++)
                {
                    // Calibrations on the unit are numbered from 1, so X = 0 reads PROD?1.
                    int intIndex = X + 1;
                    // Every read shares one CallDetails. Only the reply that completes the list
                    // calls back to the app.
                    ci.ReadStr(1, null, PreFix.Item1 + "PROD?" + intIndex, ReturnCalList, 0, cdGetCalList, PreFix.Item3);
                }
                // With no calibrations no reply will complete the list, so it completes here.
                if (Sensor.CalCount <= 0)
                {
                    ci.SortableCalibrationList.Updating = false;
                    ci.CallbackApp(cdGetCalList);
                }
            }
            else
                ci.CallbackApp(cdGetCalList);
        }

        private void ReturnCalList(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            string strResponse = string.Empty;

            RequestListHandling.CallDetails cdGetCalList = new RequestListHandling.CallDetails();

            if (ci.CollectData(ref strResponse, cdGetCalList) >= 0)
                ci.SortableCalibrationList.Add(strResponse);

            // Failed reads are counted too, so one bad reply does not stop the list from
            // completing.
            ci.SortableCalibrationList.Attempts++;

            // Completes once as many replies as CalCount have arrived. Names are added in arrival
            // order.
            if (ci.SortableCalibrationList.Attempts >= Sensor.CalCount)
            {
                ci.SortableCalibrationList.Updating = false;
                ci.CallbackApp(cdGetCalList);
            }
        }

        #endregion

        /// <summary>
        /// Parses with the invariant culture so "1.5" reads the same whatever the PC locale. Null
        /// or unparseable input gives 0. NumberStyles.Number accepts sign and thousands separators
        /// but not an exponent.
        /// </summary>
        private float GetInvariantFloat(object objFloat)
        {
            float fltValue;

            if (objFloat != null && float.TryParse(objFloat.ToString(), NumberStyles.Number, CultureInfo.InvariantCulture, out fltValue))
                return fltValue;

            return 0f;
        }

        #region SetSensorAlarm
        /// <summary>
        /// Sends new alarm attributes regarding a gas type
        /// ALRHI=NN <constituent> <alarm level>
        ///     ALRLO=NN <constituent> <alarm level>
        /// </summary>
        /// <param name="bytHiLo">
        /// The byt Hi Lo.
        /// </param>
        /// <param name="fltValue">
        /// The flt Value.
        /// </param>
        /// <param name="intEditIndex">
        /// The int Edit Index.
        /// </param>
        /// <param name="Constituent">
        /// Sensor gas type
        /// </param>
        /// <param name="ReturnForm">
        /// The return form.
        /// </param>
        /// <param name="ReturnMethod">
        /// The return method.
        /// </param>
        /// <param name="intCount">
        /// The int count.
        /// </param>
        /// <param name="ConfirmCommand">
        /// The confirm command.
        /// </param>
        public override void SetSensorAlarm(byte bytHiLo, float fltValue, int intEditIndex, sbyte Constituent, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            // NewValue holds the sent value, so the handler stores it rather than the echo.
            ConstitCalPair cp = new ConstitCalPair(Constituent,intEditIndex,fltValue);
            RequestListHandling.CallDetails cdSetAlarm = ci.CallBacks(obj, outCall, intCount, ConfirmCommand, cp);
            // A value of 1 selects the high limit. Any other value selects the low one.
            string strCmd = (bytHiLo == 1) ? "ALRHI" : "ALRLO";
            // For calibration 2, constituent 1 this gives "ALRHI=2 1 ", and WriteFloat appends the
            // value.
            strCmd += "=" + intEditIndex + " " + Constituent + " ";
            // bytHiLo is passed as the count so the reply handler knows which limit to store.
            ci.WriteFloat(1, null, strCmd, fltValue, ReturnSensorAlarm, bytHiLo, cdSetAlarm);
        }

        public override void GetSensorAlarm(byte bytHiLo, int calIndex, sbyte constIndex, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            ConstitCalPair cp = new ConstitCalPair(constIndex, calIndex, float.NaN);
            RequestListHandling.CallDetails cdSetAlarm = ci.CallBacks(obj, outCall, intCount, ConfirmCommand, cp);

            string strCmd = ((bytHiLo == 1) ? "ALRHI" : "ALRLO") + "?";

            strCmd += calIndex + " " + constIndex;

            ci.ReadFloat(1, null, strCmd, ReturnSensorAlarm, bytHiLo, cdSetAlarm);
        }

        private void ReturnSensorAlarm(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            float fltRet = 0f;
            RequestListHandling.CallDetails cdRet = new RequestListHandling.CallDetails();

            if (ci.CollectData(ref fltRet, cdRet) >= 0)
            {
                // Response always holds the unit's reply, even when a sent value is what gets
                // stored.
                cdRet.Response = fltRet;
                ConstitCalPair cp = (ConstitCalPair)cdRet.DataStructure;

                // A set request carries the sent value, which is stored. A get carries NaN, so the
                // reply is stored.
                if (!float.IsNaN(cp.NewValue))
                    fltRet = cp.NewValue;

                // The count is the bytHiLo given to the request. 1 stores the high limit, and
                // anything else stores the low one.
                byte bytHiLo = (byte)intCount;

                if (bytHiLo == 1)
                    Sensor.CAL[cp.CalIndex].Constituent[cp.Constituent].AlarmHi = fltRet;
                else
                    Sensor.CAL[cp.CalIndex].Constituent[cp.Constituent].AlarmLo = fltRet;

            }

            ci.CallbackApp(cdRet);
        }

        #endregion

        #region SetSensorAlert
        /// <summary>
        /// Sends new alert attributes regarding a gas type
        /// ALEHI=NN <constituent> <alert level>
        /// ALELO=NN <constituent> <alert level>
        /// </summary>
        /// <param name="bytHiLo">
        /// The byt Hi Lo.
        /// </param>
        /// <param name="fltValue">
        /// The flt Value.
        /// </param>
        /// <param name="intEditIndex">
        /// The int Edit Index.
        /// </param>
        /// <param name="Constituent">
        /// Sensor gas type
        /// </param>
        /// <param name="ReturnForm">
        /// The return form.
        /// </param>
        /// <param name="ReturnMethod">
        /// The return method.
        /// </param>
        /// <param name="intCount">
        /// The int count.
        /// </param>
        /// <param name="ConfirmCommand">
        /// The confirm command.
        /// </param>
        public override void SetSensorAlert(byte bytHiLo, float fltValue, int intEditIndex, sbyte Constituent, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            ConstitCalPair cp = new ConstitCalPair(Constituent, intEditIndex, fltValue);
            RequestListHandling.CallDetails cdSetAlert = ci.CallBacks(obj, outCall, intCount, ConfirmCommand, cp);

            // A value of 1 selects ALEHI. Any other value selects ALELO.
            string strCmd = (bytHiLo == 1) ? "ALEHI" : "ALELO";

            strCmd += "=" + intEditIndex + " " + Constituent + " ";

            ci.WriteFloat(1, null, strCmd, fltValue, ReturnSensorAlert, bytHiLo, cdSetAlert);
        }

        public override void GetSensorAlert(byte bytHiLo, int calIndex, sbyte constIndex, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            ConstitCalPair cp = new ConstitCalPair(constIndex, calIndex, float.NaN);
            RequestListHandling.CallDetails cdSetAlarm = ci.CallBacks(obj, outCall, intCount, ConfirmCommand, cp);

            string strCmd = ((bytHiLo == 1) ? "ALEHI" : "ALELO") + "?";

            strCmd += calIndex + " " + constIndex;

            ci.ReadFloat(1, null, strCmd, ReturnSensorAlert, bytHiLo, cdSetAlarm);
        }

        private void ReturnSensorAlert(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            float fltRet = 0f;
            RequestListHandling.CallDetails cdRet = new RequestListHandling.CallDetails();

            if (ci.CollectData(ref fltRet, cdRet) >= 0)
            {
                cdRet.Response = fltRet;
                ConstitCalPair cp = (ConstitCalPair)cdRet.DataStructure;

                // Set requests store the sent value. Get requests carry NaN and store the reply.
                if (!float.IsNaN(cp.NewValue))
                    fltRet = cp.NewValue;

                byte bytHiLo = (byte)intCount;

                if (bytHiLo == 1)
                    Sensor.CAL[cp.CalIndex].Constituent[cp.Constituent].AlertHi = fltRet;
                else
                    Sensor.CAL[cp.CalIndex].Constituent[cp.Constituent].AlertLo = fltRet;

            }

            ci.CallbackApp(cdRet);
        }

        #endregion

        #region SetSensorRange
        /// <summary>
        /// Sends new range attributes
        ///     RNGHI=NN <constituent> <range>
        /// RNGLO=NN <constituent> <range>
        /// </summary>
        /// <param name="bytHiLo">
        /// The byt Hi Lo.
        /// </param>
        /// <param name="fltValue">
        /// The flt Value.
        /// </param>
        /// <param name="intEditIndex">
        /// The int Edit Index.
        /// </param>
        /// <param name="Constituent">
        /// Sensor Gas type
        /// </param>
        /// <param name="ReturnForm">
        /// The return form.
        /// </param>
        /// <param name="ReturnMethod">
        /// The return method.
        /// </param>
        /// <param name="intCount">
        /// The int count.
        /// </param>
        /// <param name="ConfirmCommand">
        /// The confirm command.
        /// </param>
        public override void SetSensorRange(byte bytHiLo, float fltValue, int intEditIndex, sbyte Constituent, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {

            ConstitCalPair cp = new ConstitCalPair(Constituent,intEditIndex, fltValue);
            RequestListHandling.CallDetails cdSetRange = ci.CallBacks(obj, outCall, intCount, ConfirmCommand, cp);

            // A value of 1 selects RNGHI. Any other value selects RNGLO.
            string strCmd = (bytHiLo == 1) ? "RNGHI" : "RNGLO";

            strCmd += "=" + intEditIndex + " " + Constituent + " ";

            ci.WriteFloat(1, null, strCmd, fltValue, ReturnSensorRange, bytHiLo, cdSetRange);
        }

        public override void GetSensorRange(byte bytHiLo, int calIndex, sbyte constIndex, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            ConstitCalPair cp = new ConstitCalPair(constIndex, calIndex, float.NaN);
            RequestListHandling.CallDetails cdSetAlarm = ci.CallBacks(obj, outCall, intCount, ConfirmCommand, cp);

            string strCmd = ((bytHiLo == 1) ? "RNGHI" : "RNGLO") + "?";

            strCmd += calIndex + " " + constIndex;

            ci.ReadFloat(1, null, strCmd, ReturnSensorRange, bytHiLo, cdSetAlarm);
        }

        void ReturnSensorRange(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            float fltRet = 0f;
            RequestListHandling.CallDetails cdRet = new RequestListHandling.CallDetails();

            if (ci.CollectData(ref fltRet, cdRet) >= 0)
            {
                cdRet.Response = fltRet;
                ConstitCalPair cp = (ConstitCalPair)cdRet.DataStructure;

                // Set requests store the sent value. Get requests carry NaN and store the reply.
                if (!float.IsNaN(cp.NewValue))
                    fltRet = cp.NewValue;

                byte bytHiLo = (byte)intCount;

                if (bytHiLo == 1)
                    Sensor.CAL[cp.CalIndex].Constituent[cp.Constituent].RangeHi = fltRet;
                else
                    Sensor.CAL[cp.CalIndex].Constituent[cp.Constituent].RangeLo = fltRet;

            }

            ci.CallbackApp(cdRet);
        }

        #endregion

        #region Span
        /// <summary>
        /// Sends new span value
        ///     r   SPAN=<edit dex><constituent#><span><cr> 
        /// </summary>
        /// <param name="fltSpan">
        /// new span value
        /// </param> 
        /// <param name="ReturnForm">
        /// The return form.
        /// </param>
        /// <param name="ReturnMethod">
        /// The return method.
        /// </param>
        /// <param name="intCount">
        /// The int count.
        /// </param>
        /// <param name="ConfirmCommand">
        /// The confirm command.
        /// </param>
        /// <param name="intEditIndex">
        /// Calibration number
        /// </param>
        public override void SetSpan(float fltValue, sbyte Constituent, int intEditIndex = 1, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            // The sent span is kept in the pair so ReturnSpan stores it on success.
            ConstitCalPair cp = new ConstitCalPair(Constituent, intEditIndex, fltValue);
            RequestListHandling.CallDetails cdSetSpan = ci.CallBacks(obj, outCall, intCount, ConfirmCommand, cp);
            // The conditional binds the whole concatenation to its false branch, so constituent 3
            // sends a bare "TSPAN=" with no calibration index or constituent, while constituent 1
            // of calibration 2 sends "SPAN=2 1 " ahead of the value. Bracketing the conditional
            // would change the TSPAN command.
            string strCmd = (Constituent == 3) ? "TSPAN=" : "SPAN=" + intEditIndex + " " + Constituent + " ";
            ci.WriteFloat(1, null, strCmd, fltValue, ReturnSpan, 0, cdSetSpan);
        }
        /// <summary>
        /// Gets SPAN
        ///     S23 SPAN?<cr>
        ///     r   SPAN? <edit index><constituent#><span><cr> 
        /// </summary>
        /// <param name="intEditIndex">
        /// Index of the calibration data to read
        /// </param>
        /// <param name="ReturnForm">
        /// The return form.
        /// </param>
        /// <param name="ReturnMethod">
        /// The return method.
        /// </param>
        /// <param name="intCount">
        /// The int count.
        /// </param>
        /// <param name="ConfirmCommand">
        /// The confirm command.
        /// </param>
        public override void GetSpan(sbyte Constituent, int intEditIndex = 1, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            ConstitCalPair cp = new ConstitCalPair(Constituent, intEditIndex, float.NaN);
            RequestListHandling.CallDetails cdGetSpan = ci.CallBacks(obj, outCall, intCount, ConfirmCommand, cp);
            // Constituent 3 reads the unit-wide "TSPAN?" with no index. Otherwise the calibration
            // and constituent follow, e.g. "SPAN?2 1".
            string strCmd = (Constituent == 3) ? "TSPAN?" : "SPAN?" + intEditIndex + " " + Constituent;
            ci.ReadFloat(1, null, strCmd, ReturnSpan, 0, cdGetSpan);
        }

        private void ReturnSpan(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            float fltRet = 0f;
            RequestListHandling.CallDetails cdRet = new RequestListHandling.CallDetails();

            if (ci.CollectData(ref fltRet, cdRet) >= 0)
            {
                cdRet.Response = fltRet;

                ConstitCalPair cp = (ConstitCalPair)cdRet.DataStructure;

                // Set requests store the sent value. Get requests carry NaN and store the reply.
                if (!float.IsNaN(cp.NewValue))
                    fltRet = cp.NewValue;

                // Constituent 3 is the unit-wide analogue input span, not an entry of the
                // calibration.
                if (cp.Constituent == 3)
                    Sensor.AnalogInputSpan = fltRet;
                else
                    Sensor.CAL[cp.CalIndex].Constituent[cp.Constituent].Span = fltRet;
            }

            ci.CallbackApp(cdRet);
        }

        #endregion

        #region Zero
        /// <summary>
        /// Sends new zero value
        ///     r   ZERO=<edit index><constituent#><zero><cr> 
        /// </summary>
        /// <param name="fltZero">
        /// new zero value
        /// </param>
        /// <param name="ReturnForm">
        /// The return form.
        /// </param>
        /// <param name="ReturnMethod">
        /// The return method.
        /// </param>
        /// <param name="intCount">
        /// The int count.
        /// </param>
        /// <param name="ConfirmCommand">
        /// The confirm command.
        /// </param>
        /// <param name="intEditIndex">
        /// Calibration number
        /// </param>
        public override void SetZero(float fltValue, sbyte Constituent, int intEditIndex = 1, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            // The sent zero is kept in the pair so ReturnZero stores it on success.
            ConstitCalPair cp = new ConstitCalPair(Constituent,intEditIndex, fltValue);
            RequestListHandling.CallDetails cdSetZero = ci.CallBacks(obj, outCall, intCount, ConfirmCommand, cp);
            // Same binding as SetSpan: constituent 3 sends a bare "TZERO=", and any other
            // constituent sends "ZERO=<cal> <constituent> " ahead of the value.
            string strCmd = (Constituent == 3) ? "TZERO=" : "ZERO=" + intEditIndex + " " + Constituent + " ";
            ci.WriteFloat(1, null, strCmd, fltValue, ReturnZero, 0, cdSetZero);
        }

        /// <summary>
        /// Gets ZERO
        ///     S23 ZERO?<cr>
        ///     r   ZERO=<edit dex><constituent#><zero><cr>
        /// </summary>
        /// <param name="intEditIndex">
        /// Index of the calibration data to read
        /// </param>
        /// <param name="ReturnForm">
        /// The return form.
        /// </param>
        /// <param name="ReturnMethod">
        /// The return method.
        /// </param>
        /// <param name="intCount">
        /// The int count.
        /// </param>
        /// <param name="ConfirmCommand">
        /// The confirm command.
        /// </param>
        public override void GetZero(sbyte Constituent, int intEditIndex = 1, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            ConstitCalPair cp = new ConstitCalPair(Constituent, intEditIndex, float.NaN);
            RequestListHandling.CallDetails cdGetZero = ci.CallBacks(obj, outCall, intCount, ConfirmCommand, cp);
            // Constituent 3 reads the unit-wide "TZERO?". Otherwise it reads e.g. "ZERO?2 1".
            string strCmd = (Constituent == 3) ? "TZERO?" : "ZERO?" + intEditIndex + " " + Constituent;
            ci.ReadFloat(1, null, strCmd, ReturnZero, 0, cdGetZero);
        }

        private void ReturnZero(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            float fltRet = 0f;
            RequestListHandling.CallDetails cdRet = new RequestListHandling.CallDetails();

            if (ci.CollectData(ref fltRet, cdRet) >= 0)
            {
                cdRet.Response = fltRet;

                ConstitCalPair cp = (ConstitCalPair)cdRet.DataStructure;

                // Set requests store the sent value. Get requests carry NaN and store the reply.
                if (!float.IsNaN(cp.NewValue))
                    fltRet = cp.NewValue;

                // Constituent 3 is the unit-wide analogue input zero, not an entry of the
                // calibration.
                if (cp.Constituent == 3)
                    Sensor.AnalogInputZero = fltRet;
                else
                    Sensor.CAL[cp.CalIndex].Constituent[cp.Constituent].Zero = fltRet;
            }

            ci.CallbackApp(cdRet);
        }

        #endregion
        #region "--> Group Box"

        /// <summary>
        /// Grouping is not held on this source. It always returns 0 and leaves db untouched.
        /// </summary>
        public override long AddProductGrouping(int CalIndex, string CalName, int ParentNode, enNodeType NodeType, int Branch, DatabaseLite db = null)
        {
            return 0;
        }

        /// <summary>
        /// Always returns 0 without using db.
        /// </summary>
        public override long UpdateProductGrouping(int NodeID, int ParentNode, int Branch, int MaxFolderDepth, DatabaseLite db = null)
        {
            return 0;
        }

        /// <summary>
        /// Always returns 0.
        /// </summary>
        public override long DeleteFolderDatabase(int NodeID)
        {
            return 0;
        }

        /// <summary>
        /// Always returns 0 without using db.
        /// </summary>
        public override long EditFolderName(int NodeID, string strFolderName, DatabaseLite db = null)
        {
            return 0;
        }
        #endregion

        public override void GetLogPath(int intCalIndex, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            RequestListHandling.CallDetails cdLogPath = ci.CallBacks(obj, outCall, intCount, ConfirmCommand);

            // No request goes to the unit. The log path is cleared, and the app is answered at
            // once with error and response 0.
            Sensor.CAL[intCalIndex].LogPath = string.Empty;
            cdLogPath.ErrorCode = 0;
            cdLogPath.Response = cdLogPath.ErrorCode;
            ci.CallbackApp(cdLogPath);


        }
    }
}
