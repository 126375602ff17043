/*
 * Keeps a first-in, first-out queue of write requests behind one lock, where the head item is the
 * request in progress. Attempt counting, timestamps, error codes and removal all act only on the
 * head. The FireNextCommand callback starts processing when a request lands in an empty queue. The
 * code that drains the queue must call RemoveRequest and then start the next command itself.
 */
using System;
using System.Collections.Generic;

namespace weldaRix.RequestListHandling
{
    public class RequestListHandler
    {
        public delegate void FireNextCommandDelegate(string strSender);
        /// <summary>
        /// Set by the constructor and called with a short text naming the trigger.
        /// </summary>
        public FireNextCommandDelegate FireNextCommand;

        protected internal List<WriteRequest> Requests = new List<WriteRequest>();
        readonly object RequestListLock = new object();

        internal RequestListHandler(FireNextCommandDelegate fn)
        {
            FireNextCommand = fn;
        }

        /// <summary>
        /// Returns first item on list - needed for write take-this-first
        /// </summary>
        /// <returns>First item in list</returns>
        public WriteRequest ReadRequest()
        {
            lock (RequestListLock)
            {
                if (Requests.Count > 0)
                {
                    return Requests[0];
                }
                // An empty queue yields a new request with wrErrCode 99 instead of null, so
                // callers must check that code.
                return new WriteRequest { wrErrCode = 99 };
            }
        }

        internal void AddRequest(WriteRequest wrLoc)
        {
            int intCount = 0;
            lock (RequestListLock)
            {
                Requests.Add(wrLoc);
                intCount = Requests.Count;
            }

            // Fires only when the queue goes from empty to one item. Later additions wait behind
            // the head. The callback runs after the lock is released.
            if (intCount == 1) FireNextCommand("Add request");
        }

        /// <summary>
        /// A poll is skipped when one of type Poll for the same CallerID is already queued, so each
        /// caller has at most one pending poll from this path.
        /// </summary>
        public void InsertPollRequest(WriteRequest wrLoc, int CallerID)
        {
            int n;
            lock (RequestListLock)
            {
                n = Requests.FindIndex(x => x.RequestType == CommCmds.Poll && x.RequestInstance == CallerID);
                if (n >= 0)
                {
                    return;
                }
            }

            AddRequest(wrLoc);
        }

        /// <summary>
        /// Increments and returns the head's attempt count, or returns 0 when the queue is empty.
        /// </summary>
        internal byte LogRequestAttempt()
        {
            lock (RequestListLock)
            {
                if (Requests.Count > 0)
                {
                    Requests[0].Attempts++;
                    return Requests[0].Attempts;
                }
                return 0;
            }
        }

        /// <summary>
        /// True stamps the send time and false stamps the response time, both on the head request.
        /// </summary>
        internal void TimeStampRequest(bool blWrite)
        {
            lock (RequestListLock)
            {
                if (Requests.Count > 0)
                {
                    if (blWrite) { Requests[0].TimeSent = System.DateTime.Now; }
                    else { Requests[0].TimeResponded = System.DateTime.Now; }
                }
            }
        }

        internal int RequestItems()
        {
            lock (RequestListLock)
            {
                return Requests.Count;
            }
        }

        /// <summary>
        /// Error Code - see CommDEF or CommsError object.
        /// </summary>
        /// <param name="intErr"></param>
        internal void SetRequestError(int intErr)
        {
            lock (RequestListLock)
            {
                if (Requests.Count > 0)
                {
                    // The code goes to the head's wrOuter and is ignored when that is null or the
                    // queue is empty.
                    if (Requests[0].wrOuter != null) Requests[0].wrOuter.ErrorCode = intErr;
                }
            }
        }
        /// <summary>
        /// Removes only the head and does not fire FireNextCommand.
        /// </summary>
        internal void RemoveRequest()
        {
            int intCount;
            lock (RequestListLock)
            {
                if (Requests.Count > 0)
                {
                    intCount = Requests.Count;
                    Requests.RemoveAt(0);
                }
            }
        }

        /// <summary>
        /// Empties the queue without notifying anyone.
        /// </summary>
        public void Clear()
        {
            lock (RequestListLock)
            {
                Requests.Clear();
            }
        }
    }
}
