using System.Collections.Generic;

namespace AutoDiscover
{
    /// <summary>
    /// Factory that hides the concrete discovery class behind ICommUnitDiscover.
    /// </summary>
    public static class CommsUnitFactory
    {
        public static ICommUnitDiscover GetInstance(KeyValuePair<int, string> appVersion, CommUnitDiscoverArgs args)
        {
            return new AutoDiscoverClass(appVersion, args);
        }
    }
}
