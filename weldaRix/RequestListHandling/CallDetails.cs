using System;
using System.Linq;

namespace weldaRix.RequestListHandling
{
    public class CallDetails
    {
        // The class that is calling the Request list
        public object frmSender;

        // Delegate to post method in calling class
        // This method will report to the calling class the result of the response list action
        public RecProcess delMethod;

        // The internal counter within the calling class that is attached to the sent message
        // This counter will be passed back to the calling class as a parameter of the result of the response list action
        public int delCounter;

        // The code for any error message on returning the output of the response list action
        public int ErrorCode;

        // The error message. No message if zero length
        public string ErrorResponse;

        // Confrim to operator before action completes
        public bool DisplayConfirm;

        // A structure holding information specific to the calling class
        public object DataStructure;

        // A response from some action in the response list
        public object Response;

        // Method to update the calling class as to the progress of its request
        public RecProcess StatusUpdate;

        public CallDetails Parent;

        /// <summary>
        /// A delCounter of -1 marks that no counter is attached. The object fields get fresh
        /// placeholders rather than null.
        /// </summary>
        public CallDetails()
        {
            this.delMethod = null;
            this.delCounter = -1;
            this.ErrorCode = 0;
            this.frmSender = new object();
            this.DisplayConfirm = false;
            this.ErrorResponse = String.Empty;
            this.DataStructure = new object();
            this.Response = new object();
            this.StatusUpdate = null;
            this.Parent = null;
        }

        /// <summary>
        /// Copies every field from cd except DataStructure, which takes ds. Reference fields are
        /// shared with cd, not cloned. Parent becomes cd's parent, not cd itself. cd must not be
        /// null.
        /// </summary>
        public CallDetails(CallDetails cd, object ds)
        {
            this.delMethod = cd.delMethod;
            this.delCounter = cd.delCounter;
            this.ErrorCode = cd.ErrorCode;
            this.frmSender = cd.frmSender;
            this.DisplayConfirm = cd.DisplayConfirm;
            this.ErrorResponse = cd.ErrorResponse;
            this.DataStructure = ds;
            this.Response = cd.Response;
            this.StatusUpdate = cd.StatusUpdate;
            this.Parent = cd.Parent;
        }
    }
}
