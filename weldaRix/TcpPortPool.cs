/*
 * Keeps a thread-safe set of free TCP port numbers, built from an inclusive range minus excluded
 * ports. Callers take a port with GetPort and give it back with ReturnPort.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;


namespace weldaRix
{
    public class TcpPortPool
    {
        private ConcurrentBag<Int32> _ports;

        public TcpPortPool(CommDEF.TCPrange tcpRange, Int32[] avoidArry)
        {
            _ports = new ConcurrentBag<Int32>();
            GenerateRange(tcpRange, avoidArry);
        }

        private void GenerateRange(CommDEF.TCPrange tcpr, Int32[] avoid)
        {
            // Both ends are included: 5000 to 5003 avoiding 5001 adds 5003, 5002 and 5000.
            for (int i = tcpr.TcpEnd; i >= tcpr.TcpStart; i--)
            {
                if(!avoid.Contains(i))
                {
                    _ports.Add(i);
                }
            }
        }

        public Int32 GetPort()
        {
            Int32 i = -1;
            if(_ports.TryTake(out i))
            {
                return i;
            }
            // An empty pool yields 0, not -1.
            return 0;
        }

        public void ReturnPort(Int32 port)
        {
            _ports.Add(port); 
        }
    }
}
