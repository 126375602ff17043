#region AssemblyHeader
///*****************
///
/// Class: ScanStateStrings.cs
/// 
/// Purpose: This class has static strings for the enum scanstate.
/// 
/// Date: 31/10/16
/// 
///*****************

#endregion AssemblyHeader

namespace DraroRio
{
    /// <summary>
    /// Each field is a static initializer, so it runs once, the first time the class is used, and
    /// holds the translation current at that moment. Every field is public and not readonly, so any
    /// code can reassign it later.
    /// </summary>
    public static class ScanStateStrings
    {
        /// <summary>
        /// The heading label; the remaining fields are the texts for the individual scan states.
        /// </summary>
        public static string State =                          Language.Translate("State");
        public static string Unknown =                        Language.Translate("unknown");
        /// <summary>
        /// The limit-finding states come first: initialise, motor-side limit, idler-side limit,
        /// then home.
        /// </summary>
        public static string ScanningLimits =                 Language.Translate("Scanning Limits");
        public static string InitialiseLimits =               Language.Translate("Initialise Limits");
        public static string ScanMotorLimit =                 Language.Translate("Scan Motor Limit");
        public static string ScanIdlerLimit =                 Language.Translate("Scan Idler Limit");
        public static string ScanHome =                       Language.Translate("Scan Home");
        public static string ScannerIdle =                    Language.Translate("Scanner Idle");
        public static string Online =                         Language.Translate("Online");
        public static string FixedScan =                      Language.Translate("Fixed Scan");
        /// <summary>
        /// The fixed-scan sequence: find the motor edge, then alternate scan in and scan out, each
        /// followed by its end-of-scan state.
        /// </summary>
        public static string FindMotorEdge =                  Language.Translate("Find Motor Edge");
        public static string ScanIn =                         Language.Translate("Scan In");
        public static string EndOfScanOut =                   Language.Translate("End of Scan Out");
        public static string ScanOut =                        Language.Translate("Scan Out");
        public static string EndOfScanIn =                    Language.Translate("End of Scan In");
        public static string AutoScan =                       Language.Translate("Auto Scan");
        public static string Manual =                         Language.Translate("Manual");
        public static string Pause =                          Language.Translate("Pause");
        public static string ScanParking =                    Language.Translate("Scan Parking");
        public static string ScanParked =                     Language.Translate("Scan Parked");
        /// <summary>
        /// The three error texts, for sensor, web and limit faults.
        /// </summary>
        public static string SensorError =                    Language.Translate("Sensor Error");
        public static string WebError =                       Language.Translate("Web Error");
        public static string LimitError =                     Language.Translate("Limit Error");
        /// <summary>
        /// Shorter action words, likely combined with the scan texts by callers: move, park, delay,
        /// back.
        /// </summary>
        public static string MoveAndPark =                    Language.Translate("Move and Park");
        public static string Home =                           Language.Translate("Home");
        public static string Move =                           Language.Translate("Move");
        public static string Park =                           Language.Translate("Park");
        public static string Delay =                          Language.Translate("Delay");
        public static string Back =                           Language.Translate("Back");
        public static string BackDelay =                      Language.Translate("Back Delay");
        public static string Error =                          Language.Translate("Error");
        /// <summary>
        /// General status words, kept with the scan states so that all translated scan texts live
        /// in one class.
        /// </summary>
        public static string OK =                             Language.Translate("OK");
        public static string Offline =                        Language.Translate("Offline");
    }
}
