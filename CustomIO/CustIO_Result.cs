using System.Linq;

namespace CustomIO
{
    /// <summary>
    /// Represents a result from a function.
    /// Contains a <see cref="CustomIO.CustIO_STATUS"/> and a path.
    /// </summary>
    public class CustIO_Result
    {
        /// <summary>
        /// The status that was received from an operation.
        /// </summary>
        public CustIO_STATUS Status { get; private set; }
        /// <summary>
        /// The path this <see cref="CustIO_Result"/> returns.
        /// </summary>
        public string Path { get; private set; }
        /// <summary>
        /// The error text of a failed operation.
        /// </summary>
        public string ErrMsg { get; private set; }
        /// <summary>
        /// Create a new <see cref="CustIO_Result"/> with the specified Status and Path.
        /// </summary>
        /// <param name="Status">Specified status from the operation.</param>
        /// <param name="Path">The path to contain.</param>
        /// <param name="ErrMsg">The error text, if any.</param>
        public CustIO_Result(CustIO_STATUS Status, string Path, string ErrMsg = "") { this.Status = Status; this.Path = Path; this.ErrMsg = ErrMsg; }
        /// <summary>
        /// A result for an operation that has not finished: ERROR with no path.
        /// </summary>
        public CustIO_Result() : this(CustIO_STATUS.ERROR, string.Empty) { }
    }
}
