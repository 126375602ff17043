/*
 * Lazily creates and caches one CommsInterface per connector type (serial, Ethernet, USB and demo)
 * in static fields. Repeated requests for a type return the same cached object, so all its callers
 * share it.
 */
using weldaRix;				//Needed to add reference for interface

namespace DraroRio
{
    public static class DORDANOR_DeviceManeger
    {
        /// <summary>
        /// Stays null until SerialPort first runs, and nothing in this class resets it.
        /// </summary>
        private static CommsInterface mclsSerial;
        private static CommsInterface mclsEthernet;
        private static CommsInterface mclsUsb;
        private static CommsInterface mclsDemo;

        public static CommsInterface SerialPort()
        {
            if (mclsSerial == null)
            {
                mclsSerial = new CommsInterface(ConnectorType.Serial);
            }
            return mclsSerial;
        }

        public static CommsInterface EthernetPort()
        {
            if (mclsEthernet == null)
            {
                mclsEthernet = new CommsInterface(ConnectorType.Ethernet);
            }
            return mclsEthernet;
        }

        public static CommsInterface UsbPort()
        {
            if (mclsUsb == null)
            {
                mclsUsb = new CommsInterface(ConnectorType.USB);
            }
            return mclsUsb;
        }

        public static CommsInterface DemoPort()
        {
            if (mclsDemo == null)
            {
                // The demo connector is built by the same constructor as the others, with only the
                // ConnectorType differing.
                mclsDemo = new CommsInterface(ConnectorType.Demo);
            }
            return mclsDemo;
        }
    }
}
