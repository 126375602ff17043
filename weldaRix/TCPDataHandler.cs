/*
 * Serves one connected client. It holds the socket, an assembly buffer and a stored poll reply.
 * The constructor chooses one of two poll strategies from the connection object byte. USB devices
 * match the "SD?" pattern and have a scan flag digit written into the reply. Other sensors match a
 * five-byte pattern and get their stored data back unchanged. PollDataRecieved stores the latest
 * reply, GetPollImage returns it, and both take SdLock. Debug text goes to the shared trace and to
 * a per-handler log file, depending on the CommsCommonSettings switches.
 */
using System;
using System.Net.Sockets;

using RowLogging;

namespace weldaRix
{
    public class TCPDataHandler
    {
        private const string NewLineChar = "\r";
        public Socket wSocket;
        /// <summary>
        /// Holds this client's message being assembled across receives (TCP_Server); a receive
        /// that would push past its 3025 bytes discards everything gathered so far.
        /// </summary>
        public byte[] SummingBuffer = new byte[3025];
        public int SummingBufferIndex = 0;
        public CommDEF.DataType DataType = CommDEF.DataType.NotSet;
        /// <summary>
        /// Bound once in the constructor to the USB or the sensor routine, and used through
        /// GetPollImage and PollDataRecieved.
        /// </summary>
        private GetPollImageDelegate _GetPollImage;
        private PollReadDelegate _PollDataRecieved;

        private delegate void PollDataRecievedDelegate(Byte[] btAry, Int32 num);
        private delegate byte[] GetPollImageDelegate();

        #region UDP Internals

        private int HandlerID;
        private LogFileHandler CommsTrace;

        private Byte[] PollPattern;
        private byte _ScanFlag;
        private static readonly Byte[] ScanSdBytes = new Byte[4] {83,68,63,13}; // {"SD?\r"}

        private static readonly Byte[] SensorSdBytes = new Byte[5] { 1, 10, 1, 1, 13 };
        /// <summary>
        /// The number of spaces that precede the flag byte. Each USB reply overwrites it with the
        /// index the caller supplies.
        /// </summary>
        private byte ScanFlagIndex = 5;

        #endregion

        #region Constructors

        public TCPDataHandler(TCPDataHandlerArgs dhArgs)
        {
            wSocket = dhArgs.Skt;
            string strType = string.Empty;

            this.HandlerID = dhArgs.Id;

            if (dhArgs.ConObj == (Byte)DeviceType.USBdev)
            {
                // used for USB sensors - measurement units. 
                _PollDataRecieved = new PollReadDelegate(ScanSdDataRecieved);
                _GetPollImage = new GetPollImageDelegate(GetScanSdImage);
                PollPattern = ScanSdBytes;
                strType = "Frame";
            }
            else
            {
                // used for sensors
                _PollDataRecieved = new PollReadDelegate(SensorSdDataRecieved);
                _GetPollImage = new GetPollImageDelegate(GetSensorSdImage);
                PollPattern = SensorSdBytes;
                strType = "Sensor";
            }

            // The log is named after this class, the chosen strategy ("Frame" or "Sensor") and the
            // handler id.
            LogFileHandlerArgs logArgs = new LogFileHandlerArgs(dhArgs.AppVersion, dhArgs.LogPath, "TCP_DATA_HANDLER", strType, Convert.ToString(this.HandlerID), 0);
            CommsTrace = new LogFileHandler(logArgs);
            CommsTrace.DisplayMessageEvent += DisplayEvent;
        }

        #endregion

        #region Members, Properties

        private object SdLock = new object();
        private byte[] SDdata = new byte[1024];

        private byte ScanFlag
        {
            get { return _ScanFlag; }
            set { _ScanFlag = value; }
        }

        #endregion

        #region Public Interface

        public void PollDataRecieved(Byte[] bytAry, Int32 num, byte scanFlagIndex)
        {
            this._PollDataRecieved(bytAry, num, scanFlagIndex);
        }

        public byte[] GetPollImage()
        {
            return this._GetPollImage();
        }

        #endregion

        /// <summary>
        /// Test byte array for poll request
        /// </summary>
        /// <param name="bytArr"></param>
        /// <returns></returns>
        public bool IsPollRequest(Byte[] bytArr)
        {
            // Prefix match: the array must be at least as long as the pattern and begin with it,
            // and any later bytes are ignored. Example: "SD?\r" followed by more data matches,
            // while a 3-byte array never does.
            int intLen = PollPattern.Length;

            if (bytArr.Length < intLen) { return false; }

            for (int i = 0; i < intLen; i++)
            {
                if (bytArr[i] != PollPattern[i]) { return false; }
            }

            return true;
        }

        /// <summary>
        /// Copies the first num bytes, finds the flag byte and keeps its low two bits. Example: '3'
        /// (0x33) &amp; 0x03 = 3 is stored, while '0' (0x30) gives 0 and leaves any earlier flag in
        /// place. A stored flag therefore survives replies that report none.
        /// </summary>
        private void ScanSdDataRecieved(byte[] btAry, int num, byte scanFlagIndex)
        {
            int intFlagIndex;
            byte bytFlag;

            lock (SdLock)
            {
                ScanFlagIndex = scanFlagIndex;

                // Resized to exactly num bytes, so the flag search and the returned image cover
                // only this reply.
                SDdata = new byte[num];
                Buffer.BlockCopy(btAry, 0, SDdata, 0, num);

                intFlagIndex = GetFlagByteIndex();

                // 0 means not found. A real flag position is at least 1 because it follows a
                // space.
                if (intFlagIndex > 0)
                {
                    bytFlag = (byte)(SDdata[intFlagIndex] & 0x03);
                    if (bytFlag > 0)
                    {
                        ScanFlag = bytFlag;
                    }
                }
            }
        }

        /// <summary>
        /// Counts spaces (32) and returns the position just after the ScanFlagIndex-th one.
        /// Example: with ScanFlagIndex 2 and data "A B C", the spaces are at 1 and 3, so it returns
        /// 4. If that space is the last byte, or ScanFlagIndex is 0, the result is 0.
        /// </summary>
        private int GetFlagByteIndex()
        {
            int intSpaceCount = 0;

            for (int i = 0; i < SDdata.Length; i++)
            {
                if (SDdata[i] == 32)
                {
                    intSpaceCount++;

                    if (intSpaceCount == ScanFlagIndex)
                    {
                        if (i + 1 < SDdata.Length)
                        {
                            return i + 1;
                        }
                    }
                }
            }

            return 0;
        }
        /// <summary>
        /// Logs a hex dump of the reply and stores a copy. No flag handling happens on this path.
        /// </summary>
        private void SensorSdDataRecieved(byte[] btAry, int num, byte scanFlagIndex)
        {
            string strTest;

            lock (SdLock)
            {
                strTest = ByteArrayToString(btAry, num);
                DisplayStatusMessage(1, "Sensor data received " + strTest, 1);

                SDdata = new byte[num];
                Buffer.BlockCopy(btAry, 0, SDdata, 0, num);
            }
        }

        private byte[] GetScanSdImage()
        {
            int m_intFlagBytePos;

            lock (SdLock)
            {
                m_intFlagBytePos = GetFlagByteIndex();
                
                if (m_intFlagBytePos > 0)
                {
                    // Adding 48 turns the flag value into an ASCII digit, so 2 becomes '2' (50).
                    // Resetting to 0 means a flag is written once until a new reply sets it again.
                    SDdata[m_intFlagBytePos] = (byte)(ScanFlag + 48);
                    ScanFlag = 0;
                }
               
                // Returns the stored array itself, with the flag digit written in place.
                return SDdata;
            }
        }

        /// <summary>
        /// Finishes the trace log. The socket is not touched here.
        /// </summary>
        public void Close()
        {
            CommsTrace.CompleteLog();
        }

        private byte[] GetSensorSdImage()
        {
            lock (SdLock)
            {
                return SDdata;
            }
        }

        public void DisplayEvent(DisplayEventArgs e)
        {
            DisplayStatusMessage(e.InterfaceInstance, e.Message, e.Type, e.DisplayTrace, e.LogToFile);
        }

        public void DisplayStatusMessage(int InterfaceInstance, string msg, byte id, bool DispDebug = true, bool writeToFile=true)
        {
            // Output is produced only when the debug window is shown or UDP logging is on, always
            // in colour 7.
            if(CommsCommonSettings.DebugWindowShown || CommsCommonSettings.LogUDPComms)
            {
                DisplayDebugString(InterfaceInstance, "TCP Data Handler", msg, 7, writeToFile);                      
            }
        }

        private void DisplayDebugString(int InterfaceInstance, string strType, string strDisplay, byte bytTextColour=2, bool WriteToFile=true)
        {
            string strLinefeed = NewLineChar;

            string strCon = "(" + this.HandlerID + ")";
            // Uses the 12-hour "hh" format with milliseconds, followed by the handler id and
            // source.
            string strId = "\r\r" + System.DateTime.Now.ToString("hh:mm:ss.fff") + strCon + ":" + strType + ":";
            string strUnknown = string.Empty;

            // The shared trace and the file log have separate switches, so either, both or neither
            // may be written.
            if (CommsCommonSettings.DebugEventSet)
            {
                CommsCommonSettings.CollectCommsTrace(strId + strDisplay + strLinefeed, bytTextColour);
            }

            if (CommsCommonSettings.LogUDPComms)
            {
                CommsTrace.Record(strId + ":" + strUnknown + strLinefeed + ":" + strDisplay, false);
            }
        }

        /// <summary>
        /// Two uppercase hex digits plus a space per byte, with length capped at the array size.
        /// Example: {0x01, 0x0A} gives "01 0A ".
        /// </summary>
        private string ByteArrayToString(byte[] bytArray, int length)
        {
            string strTemp = string.Empty;
            if (length > bytArray.Length)
            {
                length = bytArray.Length;
            }

            for (int i = 0; i < length; i++)
            {                
                strTemp = strTemp + bytArray[i].ToString("X2") + " ";
            }

            return strTemp;
        }

    }
}
