/*
 * Shared comms types: callback delegates for responses, received data, stream extraction and
 * connection changes, enums for response status, return formats and connector kinds, and
 * error-code constants.
 */
using System.IO.Ports;
using System.Windows;
using RowLogging;
using System.Net.Sockets;
using weldaRix.ConnectionHandling;

namespace weldaRix
{
    #region Properties
    #region Delegates
    /// <summary>
    /// With its defaults, a call with no arguments passes intCount -1, ErrCode 0 (equal to
    /// CommError.NO_ERROR) and a null Response.
    /// </summary>
    public delegate void RecProcess(int intCount=-1, int ErrCode = 0, object Response = null);
    public delegate void DataReceivedEventDelegate(weldaRix.ResponseHandling.DataReceivedArgs dataRec);
    public delegate DataResponse ExtractStream(byte[] bytBuffer, int intStart, int intNoBytes);
    public delegate void PollReadDelegate(byte[] bytArr, int noBytes, byte ScanFlagIndex);
    public delegate void DataRecievedDelegate(byte[] btAry, int num, int ClientNo, string ServerID, CommDEF.DataType dataType);
    public enum DataResponseStatus { Complete, Partial, Error, Busy }
    public enum ReturnType
    {
        AscString, BinString, AscBool, BinBool,
        BinByteArr, AscByte, AscSByte, AscUInt16,
        BinUInt16, AscInt32, AscSingle, AscSingleArr,
        BinSingleArr, BinUInt16Arr, BinFourFloatsTwoWords,
        BinWordAndByte, BinCalStruct
    };
    /// <summary>
    /// NotSet is listed first, so an unassigned ConnectorType field reads as NotSet.
    /// </summary>
    public enum ConnectorType { NotSet, Serial, Ethernet, USB, Demo, PSRV }
    
    public delegate void ConnectionChangeEvenDelegate(weldaRix.ConnectionHandling.ConnectionChangedArgs connInfo);
    #endregion Delegates
    #region General Structures  
    #endregion General Structures
    #region CommError Trace
    public static class CommError
    {
        public const int NO_ERROR = 0;
        /// <summary>
        /// Error codes are plain ints, with zero meaning no error.
        /// </summary>
        public const int RECEIVE_TIMEOUT = 100;
    }
    #endregion CommError Trace
    #endregion Properties

}
