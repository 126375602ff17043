/*
 * Lazily creates one shared CommsAsyncClass and hands that same instance to every caller.
 */
using System.Collections.Generic;

namespace weldaRix
{
    public static class CommsClassSingleton
    {
        private static CommsAsyncClass _miCom;
        public static CommsAsyncClass GetInstance(KeyValuePair<int,string> appVersion, ConnectorType ConnectionType, string LogPath)
        {
            // The arguments are used only on the first call; later calls return the existing
            // object and ignore them.
            if (_miCom==null)
            {
                _miCom = new CommsAsyncClass(appVersion, ConnectionType, LogPath); 
            }
            return _miCom;
        }

        

        



    }
}
