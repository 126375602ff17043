/*
 * Reads a sensor's settings one query at a time, passing WriteToStream as the handler for each
 * read, in sections headed General, Subs, Com, Motor, TEC, Filters, Gain Ctrl, Constituents,
 * Analogue, Temperature, PSU and Calibrations. The method first calls CollectData for the
 * calibration count. It then issues a long sequence of ReadStr calls in a set order, so moving a
 * block moves that section in the output. Each call carries a StreamStruct with the label, header
 * and flags that go with that value. Some blocks depend on whether the computer connector's unit
 * version compares at or above "4.0", and a negative CollectData result skips every read and goes
 * to ExitTree.
 */
using System;
using System.Collections.Concurrent;
using System.Windows.Forms;
using System.Diagnostics;
using weldaRix;
using RequestListHandling = weldaRix.RequestListHandling;
using ClassDef;
using ImperialMetric;
using CustomIO;

namespace DraroRio
{
    public partial class CommsInterface
    {
        /// <summary>
        /// Each query string is a command name followed by SensorControlSettingsGlobal.QueryFormat
        /// and, for indexed settings, a decimal index. For example, the third filter wavelength is
        /// requested as "WAVE" + QueryFormat + "2", because indices start at 0.
        /// </summary>
        private void DownloadSensorStream_(int intCount = -1, int ErrCode = (int)Errors.tctNoError, object Response = null)
        {
            // CallDets is the parent context for the whole download. It is passed to CollectData,
            // every ReadStr gets a new CallDetails built from it plus that request's StreamStruct,
            // and ExitTree receives it on failure.
            RequestListHandling.CallDetails CallDets = new RequestListHandling.CallDetails();

            // RequestEntry is reassigned before every read. Each ReadStr is given its own
            // StreamStruct constructed from it, not the RequestEntry value itself.
            StreamStruct RequestEntry;
            // Stays empty until the calibration section, where it holds the result of
            // GetCustomArray and is attached only to the first PROD request.
            string strCustAryCals = string.Empty;
            // Receives the calibration count from CollectData through ref. It is used only after
            // CollectData has returned zero or more.
            int intCalRets = 0;

            // A negative return from CollectData means the download cannot start, so control skips
            // every query and goes to the else branch.
            if (CollectData(ref intCalRets, CallDets) >= 0)
            {
                // MaxNoOfCals sets how many calibrations the final loop reads. It is stored before
                // any query is issued, so LastCal below is computed from this sensor's count.
                MaxNoOfCals = intCalRets;
                // Each header name is passed as the third StreamStruct argument on the first entry
                // of a group only. Later entries in that group pass string.Empty, so one header
                // precedes each run of settings.
                const string UnitHeaderType = "General";
                const string ComHeaderType = "Com";
                const string MotorHeaderType = "Motor";
                const string TECHeaderType = "TEC";
                const string FiltHeaderType = "Filters";
                const string GainHeaderType = "Gain Ctrl";
                const string ConstituentHeaderType = "Constituents";
                const string AnalogueHeaderType = "Analogue";
                const string TemperatureHeaderType = "Temperature";
                const string PSUHeaderType = "PSU";
                const string CalibrationHeaderType = "Calibrations";

                const string VERtxt = "VER";
                // VER opens the General group, so it is the entry that carries UnitHeaderType.
                // Settings that yield one value pass true in the sixth position, while multi-index
                // runs such as SINT or BAUD pass it only on their last index.
                RequestEntry = new StreamStruct(string.Empty, VERtxt, UnitHeaderType, true, string.Empty, true, false, false, false, 0);
                // Every ReadStr here passes 1 and null first, WriteToStream as the handler and a
                // new CallDetails combining CallDets with this entry. Only NAME and PROD replace
                // the final 1 with a byte taken from NeedsHexPrefix.
                ReadStr(1, null, VERtxt + SensorControlSettingsGlobal.QueryFormat, WriteToStream, (int)Errors.tctNoError, new RequestListHandling.CallDetails(CallDets, new StreamStruct(RequestEntry)), 1);

                const string UNAMEtxt = "UNAME";
                RequestEntry = new StreamStruct(string.Empty, UNAMEtxt, string.Empty, false, string.Empty, true, false, false, false, 0);
                ReadStr(1, null, UNAMEtxt + SensorControlSettingsGlobal.QueryFormat, WriteToStream, (int)Errors.tctNoError, new RequestListHandling.CallDetails(CallDets, new StreamStruct(RequestEntry)), 1);

                const string SERtxt = "SER";
                // VER, SER, BTYPE and COMPILETIME pass true as the fourth StreamStruct argument,
                // while UNAME passes false.
                RequestEntry = new StreamStruct(string.Empty, SERtxt, string.Empty, true, string.Empty, true, false, false, false, 0);
                ReadStr(1, null, SERtxt + SensorControlSettingsGlobal.QueryFormat, WriteToStream, (int)Errors.tctNoError, new RequestListHandling.CallDetails(CallDets, new StreamStruct(RequestEntry)), 1);

                const string BTYPEtxt = "BTYPE";
                RequestEntry = new StreamStruct(string.Empty, BTYPEtxt, string.Empty, true, string.Empty, true, false, false, false, 0);
                ReadStr(1, null, BTYPEtxt + SensorControlSettingsGlobal.QueryFormat, WriteToStream, (int)Errors.tctNoError, new RequestListHandling.CallDetails(CallDets, new StreamStruct(RequestEntry)), 1);

                const string COMPILETIMEtxt = "COMPILETIME";
                RequestEntry = new StreamStruct(string.Empty, COMPILETIMEtxt, string.Empty, true, string.Empty, true, false, false, false, 0);
                ReadStr(1, null, COMPILETIMEtxt + SensorControlSettingsGlobal.QueryFormat, WriteToStream, (int)Errors.tctNoError, new RequestListHandling.CallDetails(CallDets, new StreamStruct(RequestEntry)), 1);

                const string PcenTxt = "PCEN";
                // PCEN starts a run headed by the literal "Subs", which is not among the header
                // constants above.
                RequestEntry = new StreamStruct(string.Empty, PcenTxt, "Subs", false, string.Empty, true, false, false, false, 0);
                ReadStr(1, null, PcenTxt + SensorControlSettingsGlobal.QueryFormat, WriteToStream, (int)Errors.tctNoError, new RequestListHandling.CallDetails(CallDets, new StreamStruct(RequestEntry)), 1);

                const string PcfuncTxt = "PCFUNC";
                RequestEntry = new StreamStruct(string.Empty, PcfuncTxt, string.Empty, false, string.Empty, true, false, false, false, 0);
                ReadStr(1, null, PcfuncTxt + SensorControlSettingsGlobal.QueryFormat, WriteToStream, (int)Errors.tctNoError, new RequestListHandling.CallDetails(CallDets, new StreamStruct(RequestEntry)), 1);

                const string EmaskTxt = "EMASK";
                RequestEntry = new StreamStruct(string.Empty, EmaskTxt, string.Empty, false, string.Empty, true, false, false, false, 0);
                ReadStr(1, null, EmaskTxt + SensorControlSettingsGlobal.QueryFormat, WriteToStream, (int)Errors.tctNoError, new RequestListHandling.CallDetails(CallDets, new StreamStruct(RequestEntry)), 1);

                const string TALRLOtxt = "TALRLO";
                // TALRLO and TALRHI pass TextFilePrecision instead of 0 as the last StreamStruct
                // argument. The same is done for ANSPAN, the supply alarm levels, F1, F2 and the
                // calibration matrix entries.
                RequestEntry = new StreamStruct(string.Empty, TALRLOtxt, string.Empty, false, string.Empty, true, false, false, false, TextFilePrecision);
                ReadStr(1, null, TALRLOtxt + SensorControlSettingsGlobal.QueryFormat, WriteToStream, (int)Errors.tctNoError, new RequestListHandling.CallDetails(CallDets, new StreamStruct(RequestEntry)), 1);

                const string TALRHItxt = "TALRHI";
                RequestEntry = new StreamStruct(string.Empty, TALRHItxt, string.Empty, false, string.Empty, true, false, false, false, TextFilePrecision);
                ReadStr(1, null, TALRHItxt + SensorControlSettingsGlobal.QueryFormat, WriteToStream, (int)Errors.tctNoError, new RequestListHandling.CallDetails(CallDets, new StreamStruct(RequestEntry)), 1);

                const string SINTtxt = "SINT";
                // The bound is inclusive, so SINT is read for MaxNoOfConstits + 1 indices, 0
                // through MaxNoOfConstits. With MaxNoOfConstits of 4 that is five reads, and the
                // sixth-position flag is true only for index 4. The constituent loop and the F1
                // and F2 loops further down stop one index earlier.
                for (int i = 0; i <= MaxNoOfConstits; i++)
                {
                    // Only index 0 is labelled SINT; the rest pass an empty label, so the values
                    // follow under one name.
                    RequestEntry = new StreamStruct(string.Empty, i == 0 ? SINTtxt : string.Empty, string.Empty, false, string.Empty, i == MaxNoOfConstits, false, false, false, 0);
                    ReadStr(1, null, SINTtxt + SensorControlSettingsGlobal.QueryFormat + i.ToString(), WriteToStream, (int)Errors.tctNoError, new RequestListHandling.CallDetails(CallDets, new StreamStruct(RequestEntry)), 1);
                }


                const string MODEtxt = "MODE";
                // MODE, BTIME, SPIT, PREC, PRT and HMODE pass no header of their own, so they
                // follow in the run opened by PCEN.
                RequestEntry = new StreamStruct(string.Empty, MODEtxt, string.Empty, false, string.Empty, true, false, false, false, 0);
                ReadStr(1, null, MODEtxt + SensorControlSettingsGlobal.QueryFormat, WriteToStream, (int)Errors.tctNoError, new RequestListHandling.CallDetails(CallDets, new StreamStruct(RequestEntry)), 1);

                const string BTIMEtxt = "BTIME";
                RequestEntry = new StreamStruct(string.Empty, BTIMEtxt, string.Empty, false, string.Empty, true, false, false, false, 0);
                ReadStr(1, null, BTIMEtxt + SensorControlSettingsGlobal.QueryFormat, WriteToStream, 0, new RequestListHandling.CallDetails(CallDets, new StreamStruct(RequestEntry)), 1);

                const string SPITtxt = "SPIT";
                RequestEntry = new StreamStruct(string.Empty, SPITtxt, string.Empty, false, string.Empty, true, false, false, false, 0);
                ReadStr(1, null, SPITtxt + SensorControlSettingsGlobal.QueryFormat, WriteToStream, (int)Errors.tctNoError, new RequestListHandling.CallDetails(CallDets, new StreamStruct(RequestEntry)), 1);

                const string PRECtxt = "PREC";
                RequestEntry = new StreamStruct(string.Empty, PRECtxt, string.Empty, false, string.Empty, true, false, false, false, 0);
                ReadStr(1, null, PRECtxt + SensorControlSettingsGlobal.QueryFormat, WriteToStream, (int)Errors.tctNoError, new RequestListHandling.CallDetails(CallDets, new StreamStruct(RequestEntry)), 1);

                const string PRTxt = "PRT";
                RequestEntry = new StreamStruct(string.Empty, PRTxt, string.Empty, false, string.Empty, true, false, false, false, 0);
                ReadStr(1, null, PRTxt + SensorControlSettingsGlobal.QueryFormat, WriteToStream, (int)Errors.tctNoError, new RequestListHandling.CallDetails(CallDets, new StreamStruct(RequestEntry)), 1);

                const string HMODEtxt = "HMODE";
                RequestEntry = new StreamStruct(string.Empty, HMODEtxt, string.Empty, false, string.Empty, true, false, false, false, 0);
                ReadStr(1, null, HMODEtxt + SensorControlSettingsGlobal.QueryFormat, WriteToStream, (int)Errors.tctNoError, new RequestListHandling.CallDetails(CallDets, new StreamStruct(RequestEntry)), 1);


                const string IDtxt = "ID";
                // ID opens the Com group, followed by the 232 setting and the per-port BAUD
                // values.
                RequestEntry = new StreamStruct(string.Empty, IDtxt, ComHeaderType, false, string.Empty, true, false, false, false, 0);
                ReadStr(1, null, IDtxt + SensorControlSettingsGlobal.QueryFormat, WriteToStream, (int)Errors.tctNoError, new RequestListHandling.CallDetails(CallDets, new StreamStruct(RequestEntry)), 1);

                const string Chan232txt = "232";
                RequestEntry = new StreamStruct(string.Empty, Chan232txt, string.Empty, false, string.Empty, true, false, false, false, 0);
                ReadStr(1, null, Chan232txt + SensorControlSettingsGlobal.QueryFormat, WriteToStream, (int)Errors.tctNoError, new RequestListHandling.CallDetails(CallDets, new StreamStruct(RequestEntry)), 1);

                const string BAUDtxt = "BAUD";
                // BAUD is read for indices 0 to MaxNoOfSensorComs - 1, with the label on index 0,
                // the fourth flag true on every index and the closing sixth flag only on the last.
                // With MaxNoOfSensorComs of 2, the commands end in 0 and 1.
                for (int i = 0; i < MaxNoOfSensorComs; i++)
                {
                    RequestEntry = new StreamStruct(string.Empty, i == 0 ? BAUDtxt : string.Empty, string.Empty, true, string.Empty, i == MaxNoOfSensorComs - 1, false, false, false, 0);
                    ReadStr(1, null, BAUDtxt + SensorControlSettingsGlobal.QueryFormat + i.ToString(), WriteToStream, (int)Errors.tctNoError, new RequestListHandling.CallDetails(CallDets, new StreamStruct(RequestEntry)), 1);
                }


                const string RTARGtxt = "RTARG";
                // RTARG is the only setting in the Motor group.
                RequestEntry = new StreamStruct(string.Empty, RTARGtxt, MotorHeaderType, false, string.Empty, true, false, false, false, 0);
                ReadStr(1, null, RTARGtxt + SensorControlSettingsGlobal.QueryFormat, WriteToStream, (int)Errors.tctNoError, new RequestListHandling.CallDetails(CallDets, new StreamStruct(RequestEntry)), 1);

                const string COOLtxt = "COOL";
                // COOL, THRZERO and CTARG make up the TEC group; THRZERO alone passes true as its
                // fourth argument.
                RequestEntry = new StreamStruct(string.Empty, COOLtxt, TECHeaderType, false, string.Empty, true, false, false, false, 0);
                ReadStr(1, null, COOLtxt + SensorControlSettingsGlobal.QueryFormat, WriteToStream, (int)Errors.tctNoError, new RequestListHandling.CallDetails(CallDets, new StreamStruct(RequestEntry)), 1);

                const string THRZEROtxt = "THRZERO";
                RequestEntry = new StreamStruct(string.Empty, THRZEROtxt, string.Empty, true, string.Empty, true, false, false, false, 0);
                ReadStr(1, null, THRZEROtxt + SensorControlSettingsGlobal.QueryFormat, WriteToStream, (int)Errors.tctNoError, new RequestListHandling.CallDetails(CallDets, new StreamStruct(RequestEntry)), 1);

                const string CTARGtxt = "CTARG";
                RequestEntry = new StreamStruct(string.Empty, CTARGtxt, string.Empty, false, string.Empty, true, false, false, false, 0);
                ReadStr(1, null, CTARGtxt + SensorControlSettingsGlobal.QueryFormat, WriteToStream, (int)Errors.tctNoError, new RequestListHandling.CallDetails(CallDets, new StreamStruct(RequestEntry)), 1);

                const string FMASKtxt = "FMASK";
                // FMASK opens the Filters group. Its fourth argument is true only when A_Minus_B
                // of the computer connector's unit version and "4.0" is negative, so the flag
                // follows the unit version rather than being fixed.
                RequestEntry = new StreamStruct(string.Empty, FMASKtxt, FiltHeaderType, weldaRix.CommsCommonSettings.A_Minus_B(UnitDetails[(int)Enums.Connector.Computer].Version, "4.0") < 0, string.Empty, true, false, false, false, 0);
                ReadStr(1, null, FMASKtxt + SensorControlSettingsGlobal.QueryFormat, WriteToStream, (int)Errors.tctNoError, new RequestListHandling.CallDetails(CallDets, new StreamStruct(RequestEntry)), 1);

                const string WAVEtxt = "WAVE";
                // WAVE is read once per filter, indices 0 to MaxNoOfFilters - 1, continuing the
                // Filters group under one label.
                for (int i = 0; i < MaxNoOfFilters; i++)
                {
                    RequestEntry = new StreamStruct(string.Empty, i == 0 ? WAVEtxt : string.Empty, string.Empty, false, string.Empty, i == MaxNoOfFilters - 1, false, false, false, 0);
                    ReadStr(1, null, WAVEtxt + SensorControlSettingsGlobal.QueryFormat + i.ToString(), WriteToStream, (int)Errors.tctNoError, new RequestListHandling.CallDetails(CallDets, new StreamStruct(RequestEntry)), 1);
                }

                const string AGCENtxt = "AGCEN";
                // AGCEN, FGAIN and PGAIN form the Gain Ctrl group.
                RequestEntry = new StreamStruct(string.Empty, AGCENtxt, GainHeaderType, false, string.Empty, true, false, false, false, 0);
                ReadStr(1, null, AGCENtxt + SensorControlSettingsGlobal.QueryFormat, WriteToStream, (int)Errors.tctNoError, new RequestListHandling.CallDetails(CallDets, new StreamStruct(RequestEntry)), 1);

                const string FGAINtxt = "FGAIN";
                RequestEntry = new StreamStruct(string.Empty, FGAINtxt, string.Empty, false, string.Empty, true, false, false, false, 0);
                ReadStr(1, null, FGAINtxt + SensorControlSettingsGlobal.QueryFormat, WriteToStream, (int)Errors.tctNoError, new RequestListHandling.CallDetails(CallDets, new StreamStruct(RequestEntry)), 1);

                const string PGAINtxt = "PGAIN";
                RequestEntry = new StreamStruct(string.Empty, PGAINtxt, string.Empty, false, string.Empty, true, false, false, false, 0);
                ReadStr(1, null, PGAINtxt + SensorControlSettingsGlobal.QueryFormat, WriteToStream, (int)Errors.tctNoError, new RequestListHandling.CallDetails(CallDets, new StreamStruct(RequestEntry)), 1);

                const string CENtxt = "CEN";
                // CEN and BAND open the Constituents group before the per-constituent loop, which
                // covers indices 0 to MaxNoOfConstits - 1.
                RequestEntry = new StreamStruct(string.Empty, CENtxt, ConstituentHeaderType, false, string.Empty, true, false, false, false, 0);
                ReadStr(1, null, CENtxt + SensorControlSettingsGlobal.QueryFormat, WriteToStream, (int)Errors.tctNoError, new RequestListHandling.CallDetails(CallDets, new StreamStruct(RequestEntry)), 1);

                const string BANDtxt = "BAND";
                RequestEntry = new StreamStruct(string.Empty, BANDtxt, string.Empty, false, string.Empty, true, false, false, false, 0);
                ReadStr(1, null, BANDtxt + SensorControlSettingsGlobal.QueryFormat, WriteToStream, (int)Errors.tctNoError, new RequestListHandling.CallDetails(CallDets, new StreamStruct(RequestEntry)), 1);

                for (int i = 0; i < MaxNoOfConstits; i++)
                {
                    const string NAMEtxt = "NAME";
                    // NeedsHexPrefix is called with an empty string on each pass. Item1 is
                    // prepended to the NAME command, and Item3 replaces the usual final 1 in the
                    // ReadStr call.
                    Tuple<string, string, byte> NamePrefix = NeedsHexPrefix(string.Empty);
                    // Each constituent's NAME entry takes its header from
                    // HeadingType.Constituent[i]. That collection needs an entry for every index
                    // up to MaxNoOfConstits - 1, or the lookup throws.
                    RequestEntry = new StreamStruct(string.Empty, NAMEtxt, DraroRio.UnitSettings.SettingsFile.HeadingType.Constituent[i], false, string.Empty, true, false, false, false, 0);
                    ReadStr(1, null, NamePrefix.Item1 + NAMEtxt + SensorControlSettingsGlobal.QueryFormat + i.ToString(), WriteToStream, (int)Errors.tctNoError, new RequestListHandling.CallDetails(CallDets, new StreamStruct(RequestEntry)), NamePrefix.Item3);
                    const string UNITStxt = "UNITS";
                    RequestEntry = new StreamStruct(string.Empty, UNITStxt, string.Empty, false, string.Empty, true, false, false, false, 0);
                    // UNITS, DAMP and LOG follow NAME for the same constituent, each with the
                    // constituent index appended.
                    ReadStr(1, null, UNITStxt + SensorControlSettingsGlobal.QueryFormat + i.ToString(), WriteToStream, (int)Errors.tctNoError, new RequestListHandling.CallDetails(CallDets, new StreamStruct(RequestEntry)), 1);
                    const string DAMPtxt = "DAMP";
                    RequestEntry = new StreamStruct(string.Empty, DAMPtxt, string.Empty, false, string.Empty, true, false, false, false, 0);
                    ReadStr(1, null, DAMPtxt + SensorControlSettingsGlobal.QueryFormat + i.ToString(), WriteToStream, (int)Errors.tctNoError, new RequestListHandling.CallDetails(CallDets, new StreamStruct(RequestEntry)), 1);
                    const string LOGtxt = "LOG";
                    RequestEntry = new StreamStruct(string.Empty, LOGtxt, string.Empty, false, string.Empty, true, false, false, false, 0);
                    ReadStr(1, null, LOGtxt + SensorControlSettingsGlobal.QueryFormat + i.ToString(), WriteToStream, (int)Errors.tctNoError, new RequestListHandling.CallDetails(CallDets, new StreamStruct(RequestEntry)), 1);
                   
                    // DRY and LIN are requested only for the first constituent, so they appear
                    // once, inside constituent 0's block, with index 0 appended.
                    if (i == 0)
                    {
                        const string DRYtxt = "DRY";
                        RequestEntry = new StreamStruct(string.Empty, DRYtxt, string.Empty, false, string.Empty, true, false, false, false, 0);
                        ReadStr(1, null, DRYtxt + SensorControlSettingsGlobal.QueryFormat + i.ToString(), WriteToStream, (int)Errors.tctNoError, new RequestListHandling.CallDetails(CallDets, new StreamStruct(RequestEntry)), 1);
                        const string LINtxt = "LIN";
                        RequestEntry = new StreamStruct(string.Empty, LINtxt, string.Empty, false, string.Empty, true, false, false, false, 0);
                        ReadStr(1, null, LINtxt + SensorControlSettingsGlobal.QueryFormat + i.ToString(), WriteToStream, (int)Errors.tctNoError, new RequestListHandling.CallDetails(CallDets, new StreamStruct(RequestEntry)), 1);
                    }

                    const string Ctxt = "C";
                    // C and K each read MaxNoOfConstants constants for the current constituent.
                    // The constant number goes before QueryFormat and the constituent number after
                    // it, so constant 2 of constituent 1 is queried as "C2" + QueryFormat + "1".
                    // The label sits on constant 0 and the closing flag on the last.
                    for (int c = 0; c < MaxNoOfConstants; c++)
                    {
                        RequestEntry = new StreamStruct(string.Empty, (c == 0) ? Ctxt : string.Empty, string.Empty, false, string.Empty, c == MaxNoOfConstants - 1, false, false, false, 0);
                        ReadStr(1, null, Ctxt + c.ToString() + SensorControlSettingsGlobal.QueryFormat + i.ToString(), WriteToStream, (int)Errors.tctNoError, new RequestListHandling.CallDetails(CallDets, new StreamStruct(RequestEntry)), 1);
                    }
                    const string Ktxt = "K";
                    for (int c = 0; c < MaxNoOfConstants; c++)
                    {
                        RequestEntry = new StreamStruct(string.Empty, (c == 0) ? Ktxt : string.Empty, string.Empty, false, string.Empty, c == MaxNoOfConstants - 1, false, false, false, 0);
                        ReadStr(1, null, Ktxt + c.ToString() + SensorControlSettingsGlobal.QueryFormat + i.ToString(), WriteToStream, (int)Errors.tctNoError, new RequestListHandling.CallDetails(CallDets, new StreamStruct(RequestEntry)), 1);
                    }
                }

                // Units whose version compares at or above "4.0" get an ANDET entry that opens the
                // Analogue group, and ANSPAN follows without a header. Older units skip ANDET, so
                // the header moves onto the first ANSPAN in the else branch.
                if (weldaRix.CommsCommonSettings.A_Minus_B(UnitDetails[(int)Enums.Connector.Computer].Version, "4.0") >= 0)
                {
                    const string ANDETtxt = "ANDET";
                    RequestEntry = new StreamStruct(string.Empty, ANDETtxt, AnalogueHeaderType, true, string.Empty, true, false, false, false, 0);
                    ReadStr(1, null, ANDETtxt + SensorControlSettingsGlobal.QueryFormat, WriteToStream, (int)Errors.tctNoError, new RequestListHandling.CallDetails(CallDets, new StreamStruct(RequestEntry)), 1);
                    const string ANSPANtxt = "ANSPAN";
                    for (int i = 0; i < MaxNoOfSensorAnalogs; i++)
                    {
                        // ANSPAN is read per analogue input, with the fourth flag true on each one
                        // and TextFilePrecision as the last argument.
                        RequestEntry = new StreamStruct(string.Empty, i == 0 ? ANSPANtxt : string.Empty, string.Empty, true, string.Empty, i == MaxNoOfSensorAnalogs - 1, false, false, false, TextFilePrecision);
                        ReadStr(1, null, ANSPANtxt + SensorControlSettingsGlobal.QueryFormat + i.ToString(), WriteToStream, (int)Errors.tctNoError, new RequestListHandling.CallDetails(CallDets, new StreamStruct(RequestEntry)), 1);
                    }
                }
                else
                {
                    const string ANSPANtxt = "ANSPAN";
                    for (int i = 0; i < MaxNoOfSensorAnalogs; i++)
                    {
                        // Debug.Assert only runs in debug builds, where it reports the message if
                        // MaxNoOfSensorAnalogs is not 2. The loop itself still runs
                        // MaxNoOfSensorAnalogs times either way.
                        Debug.Assert(MaxNoOfSensorAnalogs == 2, "MaxNoOfSensorAnalogs is not equal to 2");
                        if (i == 0)
                        {
                            // On the first analogue input the entry carries both the ANSPAN label
                            // and AnalogueHeaderType. Its sixth-position flag is false unless
                            // MaxNoOfSensorAnalogs is 1.
                            RequestEntry = new StreamStruct(string.Empty, ANSPANtxt, AnalogueHeaderType, true, string.Empty, i == MaxNoOfSensorAnalogs - 1, false, false, false, TextFilePrecision);
                        }
                        else
                        {
                            // Later inputs pass no label and no header, continuing the ANSPAN run.
                            RequestEntry = new StreamStruct(string.Empty, string.Empty, string.Empty, true, string.Empty, i == MaxNoOfSensorAnalogs - 1, false, false, false, TextFilePrecision);
                        }
                        ReadStr(1, null, ANSPANtxt + SensorControlSettingsGlobal.QueryFormat + i.ToString(), WriteToStream, (int)Errors.tctNoError, new RequestListHandling.CallDetails(CallDets, new StreamStruct(RequestEntry)), 1);
                    }
                }

                const string ANZEROtxt = "ANZERO";
                // ANZERO, ANHI and ANLO each run over the same analogue indices as ANSPAN. Only
                // ANZERO sets both the fourth and the eighth StreamStruct arguments to true.
                for (int i = 0; i < MaxNoOfSensorAnalogs; i++)
                {
                    RequestEntry = new StreamStruct(string.Empty, i == 0 ? ANZEROtxt : string.Empty, string.Empty, true, string.Empty, i == MaxNoOfSensorAnalogs - 1, false, true, false, 0);
                    ReadStr(1, null, ANZEROtxt + SensorControlSettingsGlobal.QueryFormat + i.ToString(), WriteToStream, (int)Errors.tctNoError, new RequestListHandling.CallDetails(CallDets, new StreamStruct(RequestEntry)), 1);
                }
                const string ANHItxt = "ANHI";
                for (int i = 0; i < MaxNoOfSensorAnalogs; i++)
                {
                    RequestEntry = new StreamStruct(string.Empty, i == 0 ? ANHItxt : string.Empty, string.Empty, false, string.Empty, i == MaxNoOfSensorAnalogs - 1, false, false, false, 0);
                    ReadStr(1, null, ANHItxt + SensorControlSettingsGlobal.QueryFormat + i.ToString(), WriteToStream, (int)Errors.tctNoError, new RequestListHandling.CallDetails(CallDets, new StreamStruct(RequestEntry)), 1);
                }
                const string ANLOtxt = "ANLO";
                for (int i = 0; i < MaxNoOfSensorAnalogs; i++)
                {
                    RequestEntry = new StreamStruct(string.Empty, i == 0 ? ANLOtxt : string.Empty, string.Empty, false, string.Empty, i == MaxNoOfSensorAnalogs - 1, false, false, false, 0);
                    ReadStr(1, null, ANLOtxt + SensorControlSettingsGlobal.QueryFormat + i.ToString(), WriteToStream, (int)Errors.tctNoError, new RequestListHandling.CallDetails(CallDets, new StreamStruct(RequestEntry)), 1);
                }

                const string TDAMPtxt = "TDAMP";
                // TDAMP opens the Temperature group, followed by TZERO, TSPAN, TNAME, INTYPE and
                // TUNITS, each a single unindexed query.
                RequestEntry = new StreamStruct(string.Empty, TDAMPtxt, TemperatureHeaderType, false, string.Empty, true, false, false, false, 0);
                ReadStr(1, null, TDAMPtxt + SensorControlSettingsGlobal.QueryFormat, WriteToStream, (int)Errors.tctNoError, new RequestListHandling.CallDetails(CallDets, new StreamStruct(RequestEntry)), 1);

                const string TZEROtxt = "TZERO";
                RequestEntry = new StreamStruct(string.Empty, TZEROtxt, string.Empty, false, string.Empty, true, false, false, false, 0);
                ReadStr(1, null, TZEROtxt + SensorControlSettingsGlobal.QueryFormat, WriteToStream, (int)Errors.tctNoError, new RequestListHandling.CallDetails(CallDets, new StreamStruct(RequestEntry)), 1);

                const string TSPANtxt = "TSPAN";
                RequestEntry = new StreamStruct(string.Empty, TSPANtxt, string.Empty, false, string.Empty, true, false, false, false, 0);
                ReadStr(1, null, TSPANtxt + SensorControlSettingsGlobal.QueryFormat, WriteToStream, (int)Errors.tctNoError, new RequestListHandling.CallDetails(CallDets, new StreamStruct(RequestEntry)), 1);

                const string TNAMEtxt = "TNAME";
                RequestEntry = new StreamStruct(string.Empty, TNAMEtxt, string.Empty, false, string.Empty, true, false, false, false, 0);
                ReadStr(1, null, TNAMEtxt + SensorControlSettingsGlobal.QueryFormat, WriteToStream, (int)Errors.tctNoError, new RequestListHandling.CallDetails(CallDets, new StreamStruct(RequestEntry)), 1);

                const string INTYPEtxt = "INTYPE";
                RequestEntry = new StreamStruct(string.Empty, INTYPEtxt, string.Empty, false, string.Empty, true, false, false, false, 0);
                ReadStr(1, null, INTYPEtxt + SensorControlSettingsGlobal.QueryFormat, WriteToStream, (int)Errors.tctNoError, new RequestListHandling.CallDetails(CallDets, new StreamStruct(RequestEntry)), 1);

                const string TUNITStxt = "TUNITS";
                RequestEntry = new StreamStruct(string.Empty, TUNITStxt, string.Empty, false, string.Empty, true, false, false, false, 0);
                ReadStr(1, null, TUNITStxt + SensorControlSettingsGlobal.QueryFormat, WriteToStream, (int)Errors.tctNoError, new RequestListHandling.CallDetails(CallDets, new StreamStruct(RequestEntry)), 1);

                const string VCCtxt = "VCC";
                // VCC opens the PSU group. VCC, VP and VN all pass true as the fourth argument.
                RequestEntry = new StreamStruct(string.Empty, VCCtxt, PSUHeaderType, true, string.Empty, true, false, false, false, 0);
                ReadStr(1, null, VCCtxt + SensorControlSettingsGlobal.QueryFormat, WriteToStream, (int)Errors.tctNoError, new RequestListHandling.CallDetails(CallDets, new StreamStruct(RequestEntry)), 1);

                const string VPtxt = "VP";
                RequestEntry = new StreamStruct(string.Empty, VPtxt, string.Empty, true, string.Empty, true, false, false, false, 0);
                ReadStr(1, null, VPtxt + SensorControlSettingsGlobal.QueryFormat, WriteToStream, (int)Errors.tctNoError, new RequestListHandling.CallDetails(CallDets, new StreamStruct(RequestEntry)), 1);

                const string VNtxt = "VN";
                // VN also sets the eighth argument to true, as ANZERO and CEF do.
                RequestEntry = new StreamStruct(string.Empty, VNtxt, string.Empty, true, string.Empty, true, false, true, false, 0);
                ReadStr(1, null, VNtxt + SensorControlSettingsGlobal.QueryFormat, WriteToStream, (int)Errors.tctNoError, new RequestListHandling.CallDetails(CallDets, new StreamStruct(RequestEntry)), 1);

                // This uses the same version test as the analogue block. The six supply alarm
                // levels, high and low for VCC, VP and VN, are requested only from units at or
                // above "4.0", each with TextFilePrecision.
                if (weldaRix.CommsCommonSettings.A_Minus_B(UnitDetails[(int)Enums.Connector.Computer].Version, "4.0") >= 0)
                {
                    const string VCCALRHtxt = "VCCALRH";
                    RequestEntry = new StreamStruct(string.Empty, VCCALRHtxt, string.Empty, false, string.Empty, true, false, false, false, TextFilePrecision);
                    ReadStr(1, null, VCCALRHtxt + SensorControlSettingsGlobal.QueryFormat, WriteToStream, (int)Errors.tctNoError, new RequestListHandling.CallDetails(CallDets, new StreamStruct(RequestEntry)), 1);

                    const string VCCALRLtxt = "VCCALRL";
                    RequestEntry = new StreamStruct(string.Empty, VCCALRLtxt, string.Empty, false, string.Empty, true, false, false, false, TextFilePrecision);
                    ReadStr(1, null, VCCALRLtxt + SensorControlSettingsGlobal.QueryFormat, WriteToStream, (int)Errors.tctNoError, new RequestListHandling.CallDetails(CallDets, new StreamStruct(RequestEntry)), 1);

                    const string VPALRHtxt = "VPALRH";
                    RequestEntry = new StreamStruct(string.Empty, VPALRHtxt, string.Empty, false, string.Empty, true, false, false, false, TextFilePrecision);
                    ReadStr(1, null, VPALRHtxt + SensorControlSettingsGlobal.QueryFormat, WriteToStream, (int)Errors.tctNoError, new RequestListHandling.CallDetails(CallDets, new StreamStruct(RequestEntry)), 1);

                    const string VPALRLtxt = "VPALRL";
                    RequestEntry = new StreamStruct(string.Empty, VPALRLtxt, string.Empty, false, string.Empty, true, false, false, false, TextFilePrecision);
                    ReadStr(1, null, VPALRLtxt + SensorControlSettingsGlobal.QueryFormat, WriteToStream, (int)Errors.tctNoError, new RequestListHandling.CallDetails(CallDets, new StreamStruct(RequestEntry)), 1);

                    const string VNALRHtxt = "VNALRH";
                    RequestEntry = new StreamStruct(string.Empty, VNALRHtxt, string.Empty, false, string.Empty, true, false, false, false, TextFilePrecision);
                    ReadStr(1, null, VNALRHtxt + SensorControlSettingsGlobal.QueryFormat, WriteToStream, (int)Errors.tctNoError, new RequestListHandling.CallDetails(CallDets, new StreamStruct(RequestEntry)), 1);

                    const string VNALRLtxt = "VNALRL";
                    RequestEntry = new StreamStruct(string.Empty, VNALRLtxt, string.Empty, false, string.Empty, true, false, false, false, TextFilePrecision);
                    ReadStr(1, null, VNALRLtxt + SensorControlSettingsGlobal.QueryFormat, WriteToStream, (int)Errors.tctNoError, new RequestListHandling.CallDetails(CallDets, new StreamStruct(RequestEntry)), 1);
                }

                const string CALCNTtxt = "CALCNT";
                // CALCNT opens the Calibrations group, and DIG follows it.
                RequestEntry = new StreamStruct(string.Empty, CALCNTtxt, CalibrationHeaderType, true, string.Empty, true, false, false, false, 0);
                ReadStr(1, null, CALCNTtxt + SensorControlSettingsGlobal.QueryFormat, WriteToStream, (int)Errors.tctNoError, new RequestListHandling.CallDetails(CallDets, new StreamStruct(RequestEntry)), 1);

                const string DIGtxt = "DIG";
                RequestEntry = new StreamStruct(string.Empty, DIGtxt, string.Empty, false, string.Empty, true, false, false, false, 0);
                ReadStr(1, null, DIGtxt + SensorControlSettingsGlobal.QueryFormat, WriteToStream, (int)Errors.tctNoError, new RequestListHandling.CallDetails(CallDets, new StreamStruct(RequestEntry)), 1);

                const string F1txt = "F1";
                // F1 and F2 are each read per constituent, indices 0 to MaxNoOfConstits - 1,
                // unlike SINT, which also reads index MaxNoOfConstits.
                for (int f1s = 0; f1s < MaxNoOfConstits; f1s++)
                {
                    RequestEntry = new StreamStruct(string.Empty, f1s == 0 ? F1txt : string.Empty, string.Empty, false, string.Empty, f1s == MaxNoOfConstits - 1, false, false, false, TextFilePrecision);
                    ReadStr(1, null, F1txt + SensorControlSettingsGlobal.QueryFormat + f1s.ToString(), WriteToStream, (int)Errors.tctNoError, new RequestListHandling.CallDetails(CallDets, new StreamStruct(RequestEntry)), 1);
                }

                const string F2txt = "F2";
                for (int f2s = 0; f2s < MaxNoOfConstits; f2s++)
                {
                    RequestEntry = new StreamStruct(string.Empty, f2s == 0 ? F2txt : string.Empty, string.Empty, false, string.Empty, f2s == MaxNoOfConstits - 1, false, false, false, TextFilePrecision);
                    ReadStr(1, null, F2txt + SensorControlSettingsGlobal.QueryFormat + f2s.ToString(), WriteToStream, (int)Errors.tctNoError, new RequestListHandling.CallDetails(CallDets, new StreamStruct(RequestEntry)), 1);
                }

                // GetCustomArray builds a string from strCustSensorArrayCals. That string is
                // attached, through the fifth StreamStruct argument, to the first PROD entry only.
                strCustAryCals = GetCustomArray(strCustSensorArrayCals, true);
                // ProdPrefix is computed once, outside the loop, and reused for every PROD request
                // in the same way NAME uses its prefix.
                Tuple<string, string, byte> ProdPrefix = NeedsHexPrefix(string.Empty);
                int intCalCount;
                // Calibration numbers start at INDEX_OFFSET, so the last one is MaxNoOfCals +
                // INDEX_OFFSET - 1. With three calibrations and an offset of 1 the loop covers 1,
                // 2 and 3. With MaxNoOfCals of zero, LastCal falls below INDEX_OFFSET and no
                // calibration is read.
                int LastCal = MaxNoOfCals + INDEX_OFFSET - 1;

                for (int Cal = INDEX_OFFSET; Cal <= LastCal; Cal++)
                {
                    const string PRODtxt = "PROD";
                    // The first calibration's PROD entry carries the "Cal Settings" header and the
                    // custom array string. PROD passes false in the sixth position, unlike the
                    // unindexed settings earlier.
                    RequestEntry = new StreamStruct(string.Empty, PRODtxt, Cal == INDEX_OFFSET ? "Cal Settings" : string.Empty, false, Cal == INDEX_OFFSET ? strCustAryCals : string.Empty, false, false, false, false, 0);
                    ReadStr(1, null, ProdPrefix.Item1 + PRODtxt + SensorControlSettingsGlobal.QueryFormat + Cal.ToString(), WriteToStream, (int)Errors.tctNoError, new RequestListHandling.CallDetails(CallDets, new StreamStruct(RequestEntry)), ProdPrefix.Item3);

                    // intCalCount is the number of entries in strCustSensorArrayCals, one query
                    // per entry for each row below. It is reassigned on every calibration but
                    // comes from the same array each time.
                    intCalCount = strCustSensorArrayCals.Length;
                    // Each calibration reads MaxNoOfConstits + 1 rows, f from 0 through
                    // MaxNoOfConstits, of intCalCount values each. With MaxNoOfConstits of 3 and
                    // four array entries, that is four rows of four, sixteen reads per
                    // calibration.
                    for (int f = 0; f <= MaxNoOfConstits; f++)
                    {
                        for (int MEA = 0; MEA < intCalCount; MEA++)
                        {
                            // Row 0 starts with no label, and every later row starts with two tab
                            // characters. The sixth flag closes each row on its last entry, and
                            // the ninth flag is true only for the first two entries of the final
                            // row.
                            RequestEntry = new StreamStruct(string.Empty, MEA == 0 & f > 0 ? "\t\t" : string.Empty, string.Empty, false, string.Empty, MEA == (intCalCount - 1), false, false, MEA < 2 && f == MaxNoOfConstits, TextFilePrecision);
                            // The command is the array entry followed by QueryFormat, the
                            // calibration number, a space and the row number. So entry 0 of row 2
                            // in calibration 1 is strCustSensorArrayCals[0] + QueryFormat + "1 2".
                            ReadStr(1, null, strCustSensorArrayCals[MEA] + SensorControlSettingsGlobal.QueryFormat + Cal.ToString() + " " + f.ToString(), WriteToStream, (int)Errors.tctNoError, new RequestListHandling.CallDetails(CallDets, new StreamStruct(RequestEntry)), 1);
                        }
                    }

                    const string CEFTxt = "CEF";
                    // CEF ends each calibration. Its seventh argument is true only for LastCal,
                    // which marks the final calibration's CEF entry apart from the rest, and its
                    // eighth argument is set as for ANZERO and VN.
                    RequestEntry = new StreamStruct(string.Empty, CEFTxt, string.Empty, false, string.Empty, true, Cal == LastCal, true, false, 0);
                    ReadStr(1, null, CEFTxt + SensorControlSettingsGlobal.QueryFormat + Cal.ToString(), WriteToStream, (int)Errors.tctNoError, new RequestListHandling.CallDetails(CallDets, new StreamStruct(RequestEntry)), 1);
                }
            }
            else
            {
                // When CollectData fails, ExitTree gets the same call details that would otherwise
                // seed every request, and the method returns without reading anything.
                ExitTree(CallDets);
                return;
            }

        }
    }
}
