using weldaRix;
using System;
using DraroRio.UnitStructures;

namespace DraroRio.CommsUnitObjects
{
    using RequestListHandling = weldaRix.RequestListHandling;

    /// <summary>
    /// Absract base class for ProductCal commands which are not the same for the different product families.
    /// </summary>
    public abstract class absProductCalSource
    {
        /// <summary>
        /// Abstract base class for ProductCal commands that differ between product families.
        /// </summary>
        protected CommsInterface ci;
        /// <summary>
        /// A reference to the class holding all the properties of the Sensor.
        /// </summary>
        protected SensorClass Sensor;

        /// <summary>
        /// Each concrete family implements these calls over the shared comms link and the sensor
        /// state.
        /// </summary>
        public absProductCalSource(CommsInterface commsInterface, SensorClass Sensor)
        {
            this.ci = commsInterface;
            this.Sensor = Sensor;
        }

        /// <summary>
        /// Sends LoadBlockCals command and processes the response.
        /// </summary>
        /// <param name="intIndex">The number index of the Cal block to retrieve.</param>
        /// <param name="obj">
        /// <para>The object which will handle the command response.</para>
        /// <para>Normally a form.</para>
        /// </param>
        /// <param name="outCall">
        /// <para>The method which the response object should call when it recieves the response.</para>
        /// <para>Normally SetSampleValues.</para>
        /// </param>
        /// <param name="intCount">For information only. The number of times the command has been sent, in case of error.</param>
        /// <param name="ProgressMethod">For information only. Method to call to return progress information to, if taking a while.</param>
        public abstract void BlockLoadCal(int intIndex, object obj = null, RecProcess outCall = null, int intCount = 0, RecProcess ProgressMethod = null, bool ConfirmCommand = false);
        /// <summary>
        /// Sends DeleteProductCal command and processes the response.
        /// </summary>
        /// <param name="intIndex">As that stored in the calibration record.</param>
        /// <param name="obj">
        /// <para>The object which will handle the command response.</para>
        /// <para>Normally a form.</para>
        /// </param>
        /// <param name="outCall">
        /// <para>The method which the response object should call when it recieves the response.</para>
        /// <para>Normally SetSampleValues.</para>
        /// </param>
        /// <param name="intCount">For information only. The number of times the command has been sent, in case of error.</param>
        public abstract void DeleteCal(int intIndex, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false);
        /// <summary>
        /// Sends GetProductCalCount command and processes the response.
        /// </summary>
        /// <param name="obj">
        /// <para>The object which will handle the command response.</para>
        /// <para>Normally a form.</para>
        /// </param>
        /// <param name="outCall">
        /// <para>The method which the response object should call when it recieves the response.</para>
        /// <para>Normally SetSampleValues.</para>
        /// </param>
        /// <param name="intCount">For information only. The number of times the command has been sent, in case of error.</param>
        public abstract void GetCalCount(object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false);
        /// <summary>
        /// Sends Get Product Calibration Index command and processes the response.
        /// </summary>
        /// <param name="obj">
        /// <para>The object which will handle the command response.</para>
        /// <para>Normally a form.</para>
        /// </param>
        /// <param name="outCall">
        /// <para>The method which the response object should call when it recieves the response.</para>
        /// <para>Normally SetSampleValues.</para>
        /// </param>
        /// <param name="intCount">For information only. The number of times the command has been sent, in case of error.</param>
        /// <param name="cdParent">The parent to refresh.</param>
        public abstract void GetCalIndex(object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false, weldaRix.RequestListHandling.CallDetails cdParent = null);
        /// <summary>
        /// Sends GetProductCalList command and processes the response.
        /// </summary>
        /// <param name="obj">
        /// <para>The object which will handle the command response.</para>
        /// <para>Normally a form.</para>
        /// </param>
        /// <param name="outCall">
        /// <para>The method which the response object should call when it recieves the response.</para>
        /// <para>Normally SetSampleValues.</para>
        /// </param>
        /// <param name="intCount">For information only. The number of times the command has been sent, in case of error.</param>
        public abstract void GetCalList(object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false);

        /// <summary>
        /// Sends GetProductCalName command and processes the response.
        /// </summary>
        /// <param name="intIndex">The number index of the Cal block to retrieve.</param>
        /// <param name="obj">
        /// <para>The object which will handle the command response.</para>
        /// <para>Normally a form.</para>
        /// </param>
        /// <param name="outCall">
        /// <para>The method which the response object should call when it recieves the response.</para>
        /// <para>Normally SetSampleValues.</para>
        /// </param>
        /// <param name="intCount">For information only. The number of times the command has been sent, in case of error.</param>
        public abstract void GetCalName(int intIndex, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false);

        /// <summary>
        /// Sends GetCEF command and processes the response.
        /// </summary>
        /// <param name="intCalIndex">Index number in command.</param>
        /// <param name="obj">
        /// <para>The object which will handle the command response.</para>
        /// <para>Normally a form.</para>
        /// </param>
        /// <param name="outCall">
        /// <para>The method which the response object should call when it recieves the response.</para>
        /// <para>Normally SetSampleValues.</para>
        /// </param>
        /// <param name="intCount">For information only. The number of times the command has been sent, in case of error.</param>
        /// <param name="cdParent">The parent to refresh.</param>
        public abstract void GetCEF(int intCalIndex, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false, RequestListHandling.CallDetails cdParent = null);
        /// <summary>
        /// Sends GetOffset command and processes the response.
        /// </summary>
        /// <param name="intCalIndex">Index number in command.</param>
        /// <param name="obj">
        /// <para>The object which will handle the command response.</para>
        /// <para>Normally a form.</para>
        /// </param>
        /// <param name="outCall">
        /// <para>The method which the response object should call when it recieves the response.</para>
        /// <para>Normally SetSampleValues.</para>
        /// </param>
        /// <param name="intCount">For information only. The number of times the command has been sent, in case of error.</param>
        public abstract void GetOffset(int intCalIndex, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false);
        /// <summary>
        /// Sends Get Constituent Alarm command and processes the response.
        /// </summary>
        /// <param name="bytHiLo">FEh/FFh read low/high.</param>
        /// <param name="calIndex">Index number in command.</param>
        /// <param name="constIndex">Index number in constituent (Oxygen/Carbon Monoxide)</param>
        /// <param name="obj">
        /// <para>The object which will handle the command response.</para>
        /// <para>Normally a form.</para>
        /// </param>
        /// <param name="outCall">
        /// <para>The method which the response object should call when it recieves the response.</para>
        /// <para>Normally SetSampleValues.</para>
        /// </param>
        /// <param name="intCount">For information only. The number of times the command has been sent, in case of error.</param>
        public abstract void GetSensorAlarm(byte bytHiLo, int calIndex, sbyte constIndex, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false);
        /// <summary>
        /// Sends GetConstitAlert command and processes the response.
        /// </summary>
        /// <param name="bytHiLo">FEh/FFh read low/high.</param>
        /// <param name="calIndex">Index number in command.</param>
        /// <param name="constIndex">Index number in constituent</param>
        /// <param name="obj">
        /// <para>The object which will handle the command response.</para>
        /// <para>Normally a form.</para>
        /// </param>
        /// <param name="outCall">
        /// <para>The method which the response object should call when it recieves the response.</para>
        /// <para>Normally SetSampleValues.</para>
        /// </param>
        /// <param name="intCount">For information only. The number of times the command has been sent, in case of error.</param>
        public abstract void GetSensorAlert(byte bytHiLo, int calIndex, sbyte constIndex, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false);
        /// <summary>
        /// Sends Get Product Cal Range command and processes the response.
        /// </summary>
        /// <param name="bytHiLo">FEh/FFh read low/high.</param>
        /// <param name="calIndex">Index number in command.</param>
        /// <param name="constIndex">Index number in constituent</param>
        /// <param name="obj">
        /// <para>The object which will handle the command response.</para>
        /// <para>Normally a form.</para>
        /// </param>
        /// <param name="outCall">
        /// <para>The method which the response object should call when it recieves the response.</para>
        /// <para>Normally SetSampleValues.</para>
        /// </param>
        /// <param name="intCount">For information only. The number of times the command has been sent, in case of error.</param>
        public abstract void GetSensorRange(byte bytHiLo, int calIndex, sbyte constIndex, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false);
        /// <summary>
        /// Sends GetCalSpan command and processes the response.
        /// </summary>
        /// <param name="intEditIndex">Index in controller dictionary.</param>
        /// <param name="obj">
        /// <para>The object which will handle the command response.</para>
        /// <para>Normally a form.</para>
        /// </param>
        /// <param name="outCall">
        /// <para>The method which the response object should call when it recieves the response.</para>
        /// <para>Normally SetSampleValues.</para>
        /// </param>
        /// <param name="intCount">For information only. The number of times the command has been sent, in case of error.</param>
        public abstract void GetSpan(sbyte Constituent, int intEditIndex = 1, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false);
        /// <summary>
        /// Sends GetCalZero command and processes the response.
        /// </summary>
        /// <param name="intEditIndex">Index in controller dictionary.</param>
        /// <param name="obj">
        /// <para>The object which will handle the command response.</para>
        /// <para>Normally a form.</para>
        /// </param>
        /// <param name="outCall">
        /// <para>The method which the response object should call when it recieves the response.</para>
        /// <para>Normally SetSampleValues.</para>
        /// </param>
        /// <param name="intCount">For information only. The number of times the command has been sent, in case of error.</param>
        public abstract void GetZero(sbyte Constituent, int intEditIndex = 1, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false);
        /// <summary>
        /// Sends Set Product Calibration Index command and processes the response.
        /// </summary>
        /// <param name="Index">The new index for product calibration.</param>
        /// <param name="ReturnForm">
        /// <para>The object which will handle the command response.</para>
        /// <para>Normally a form.</para>
        /// </param>
        /// <param name="ReturnMethod">
        /// <para>The method which the response object should call when it recieves the response.</para>
        /// <para>Normally SetSampleValues.</para>
        /// </param>
        /// <param name="intCount">For information only. The number of times the command has been sent, in case of error.</param>
        public abstract void SetCalIndex( int Index, object ReturnForm = null, RecProcess ReturnMethod = null, int intCount = 0, bool ConfirmCommand = false, weldaRix.RequestListHandling.CallDetails cdParent = null );
        /// <summary>
        /// Sets the calibration gas names of up to four consituents, one at a time.
        /// </summary>
        /// <param name="strValue">The new name.</param>
        /// <param name="intEditIndex">The number index of the Cal block to change.</param>
        /// <param name="obj">
        /// <para>The object which will handle the command response.</para>
        /// <para>Normally a form.</para>
        /// </param>
        /// <param name="outCall">
        /// <para>The method which the response object should call when it recieves the response.</para>
        /// <para>Normally SetSampleValues.</para>
        /// </param>
        /// <param name="intCount">For information only. The number of times the command has been sent, in case of error.</param>
        public abstract void SetCalName(string strValue, int intEditIndex, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false);
        /// <summary>
        /// Sends SetCEF command and processes the response.
        /// </summary>
        /// <param name="Enable">Set calibration factor enable/disable.</param>
        /// <param name="intCalIndex">Index number in command.</param>
        /// <param name="obj">
        /// <para>The object which will handle the command response.</para>
        /// <para>Normally a form.</para>
        /// </param>
        /// <param name="outCall">
        /// <para>The method which the response object should call when it recieves the response.</para>
        /// <para>Normally SetSampleValues.</para>
        /// </param>
        /// <param name="intCount">For information only. The number of times the command has been sent, in case of error.</param>
        /// <param name="cdParent">The parent to refresh.</param>
        public abstract void SetCEF(int intCalIndex, sbyte Constituent, bool Enable, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false, RequestListHandling.CallDetails cdParent = null);

        /// <summary>
        /// Calibration CEF is saved when a new GAS index number is sent.
        /// </summary>
        public abstract void SetNewCal(object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false, string CalName = "");
        /// <summary>
        /// Sends SetOffset command and processes the response.
        /// </summary>
        /// <param name="intCalIndex">Index number in command.</param>
        /// <param name="fltValue">Offset value.</param>
        /// <param name="obj">
        /// <para>The object which will handle the command response.</para>
        /// <para>Normally a form.</para>
        /// </param>
        /// <param name="outCall">
        /// <para>The method which the response object should call when it recieves the response.</para>
        /// <para>Normally SetSampleValues.</para>
        /// </param>
        /// <param name="intCount">For information only. The number of times the command has been sent, in case of error.</param>
        public abstract void SetOffset(float fltValue, int intCalIndex, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false);
        /// <summary>
        /// Sends Set Constituent Alarm command and processes the response.
        /// </summary>
        /// <param name="bytHiLo">FEh/FFh read low/high.</param>
        /// <param name="fltValue">Offset value.</param>
        /// <param name="intEditIndex">Index in controller dictionary.</param>
        /// <param name="Constituent">Index number in constituent (Oxygen/Carbon Monoxide)</param>
        /// <param name="obj">
        /// <para>The object which will handle the command response.</para>
        /// <para>Normally a form.</para>
        /// </param>
        /// <param name="outCall">
        /// <para>The method which the response object should call when it recieves the response.</para>
        /// <para>Normally SetSampleValues.</para>
        /// </param>
        /// <param name="intCount">For information only. The number of times the command has been sent, in case of error.</param>
        public abstract void SetSensorAlarm(byte bytHiLo, float fltValue, int intEditIndex, sbyte Constituent, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false);
        /// <summary>
        /// Sends Set Sensor Alert command and processes the response.
        /// </summary>
        /// <param name="bytHiLo">FEh/FFh read low/high.</param>
        /// <param name="fltValue">Offset value.</param>
        /// <param name="intEditIndex">Index in controller dictionary.</param>
        /// <param name="Constituent">Index number in constituent (Oxygen/Carbon Monoxide)</param>
        /// <param name="obj">
        /// <para>The object which will handle the command response.</para>
        /// <para>Normally a form.</para>
        /// </param>
        /// <param name="outCall">
        /// <para>The method which the response object should call when it recieves the response.</para>
        /// <para>Normally SetSampleValues.</para>
        /// </param>
        /// <param name="intCount">For information only. The number of times the command has been sent, in case of error.</param>
        public abstract void SetSensorAlert(byte bytHiLo, float fltValue, int intEditIndex, sbyte Constituent, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false);
        /// <summary>
        /// Sends Set Sensor Range command and processes the response.
        /// </summary>
        /// <param name="bytHiLo">FEh/FFh read low/high.</param>
        /// <param name="fltValue">Offset value.</param>
        /// <param name="intEditIndex">Index in controller dictionary.</param>
        /// <param name="Constituent">Index number in constituent (Oxygen/Carbon Monoxide)</param>
        /// <param name="obj">
        /// <para>The object which will handle the command response.</para>
        /// <para>Normally a form.</para>
        /// </param>
        /// <param name="outCall">
        /// <para>The method which the response object should call when it recieves the response.</para>
        /// <para>Normally SetSampleValues.</para>
        /// </param>
        /// <param name="intCount">For information only. The number of times the command has been sent, in case of error.</param>
        public abstract void SetSensorRange(byte bytHiLo, float fltValue, int intEditIndex, sbyte Constituent, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false);
        /// <summary>
        /// Sends SetCalSpan command and processes the response.
        /// </summary>
        /// <param name="fltValue">Span to set.</param>
        /// <param name="intEditIndex">Index in controller dictionary.</param>
        /// <param name="obj">
        /// <para>The object which will handle the command response.</para>
        /// <para>Normally a form.</para>
        /// </param>
        /// <param name="outCall">
        /// <para>The method which the response object should call when it recieves the response.</para>
        /// <para>Normally SetSampleValues.</para>
        /// </param>
        /// <param name="intCount">For information only. The number of times the command has been sent, in case of error.</param>
        public abstract void SetSpan(float fltValue, sbyte Constituent, int intEditIndex = 1, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false);
        /// <summary>
        /// Sends SetCalZero command and processes the response.
        /// </summary>
        /// <param name="fltValue">Zero to set.</param>
        /// <param name="intEditIndex">Index in controller dictionary.</param>
        /// <param name="obj">
        /// <para>The object which will handle the command response.</para>
        /// <para>Normally a form.</para>
        /// </param>
        /// <param name="outCall">
        /// <para>The method which the response object should call when it recieves the response.</para>
        /// <para>Normally SetSampleValues.</para>
        /// </param>
        /// <param name="intCount">For information only. The number of times the command has been sent, in case of error.</param>
        public abstract void SetZero(float fltValue, sbyte Constituent, int intEditIndex = 1, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false);

        /// <summary>
        /// Adds VALRIVIA_Product Group that has been created
        /// </summary>
        public abstract long AddProductGrouping(int CalIndex, string CalName,
            int ParentNode, DraroRio.Database.enNodeType NodeType, int Branch, DraroRio.Database.DatabaseLite db = null);
        /// <summary>
        /// Renames the folder node NodeID; the return value comes from the database call.
        /// </summary>
        public abstract long EditFolderName(int NodeID, string strFolderName, DraroRio.Database.DatabaseLite db = null);
        /// <summary>
        /// Requests the log path for the calibration at intCalIndex, using the same response and
        /// retry parameters as the other commands.
        /// </summary>
        public abstract void GetLogPath(int intCalIndex, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false);
        /// <summary>
        /// Moves the node NodeID under ParentNode in the product grouping tree.
        /// </summary>
        public abstract long UpdateProductGrouping(int NodeID, int ParentNode, int Branch, int MaxFolderDepth, DraroRio.Database.DatabaseLite db = null);
        /// <summary>
        /// Removes the folder node NodeID from the database.
        /// </summary>
        public abstract long DeleteFolderDatabase(int NodeID);
    }
}
