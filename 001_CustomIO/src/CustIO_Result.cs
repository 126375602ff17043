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
        /// Create a new <see cref="CustIO_Result"/> with the specified Status and Path.
        /// </summary>
        /// <param name="Status">Specified status from the operation.</param>
        /// <param name="Path">The path to contain.</param>
        public CustIO_Result(CustIO_STATUS Status, string Path) { this.Status = Status; this.Path = Path; }
    }
}
