using System;
using weldaRix.Delegates;
using RowLogging;

namespace weldaRix.Structures
{
    /// <summary>
    /// Serializable enum naming four discovery steps: CONNECT, READ, RESPONSE and ADD.
    /// </summary>
    [Serializable]
    public enum DiscoverStatus { CONNECT, READ, RESPONSE, ADD }

}
