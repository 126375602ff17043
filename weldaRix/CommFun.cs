using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace weldaRix
{
    /// <summary>
    /// Text translation and network adaptor look-ups for the comms classes.
    /// </summary>
    public static class CommFun
    {
        /// <summary>
        /// The translation of an English text from weldaRixTranslations, or the text itself when
        /// there is none.
        /// </summary>
        public static string Translate(string strEnglish)
        {
            try
            {
                string strText = weldaRixTranslations.ResourceManager.GetString(strEnglish);
                return string.IsNullOrEmpty(strText) ? strEnglish : strText;
            }
            catch (Exception)
            {
                return strEnglish;
            }
        }

        /// <summary>
        /// The IPv4 address of the network adaptor with this id, or an empty string.
        /// </summary>
        public static string AddressFromNicID(string NicID)
        {
            if (string.IsNullOrEmpty(NicID)) return string.Empty;
            foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (nic.Id == NicID)
                {
                    return IPv4Address(nic);
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// The IPv4 address of the first working adaptor other than loopback; loopback when
        /// there is none.
        /// </summary>
        public static string LocalIPAddress()
        {
            foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (nic.OperationalStatus == OperationalStatus.Up && nic.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                {
                    string strIP = IPv4Address(nic);
                    if (strIP.Length > 0) return strIP;
                }
            }
            return System.Net.IPAddress.Loopback.ToString();
        }

        /// <summary>
        /// Adaptors with an IPv4 address: key is the adaptor id, value its description and address.
        /// </summary>
        public static List<KeyValuePair<string, string>> NetworkAdaptors()
        {
            List<KeyValuePair<string, string>> adaptors = new List<KeyValuePair<string, string>>();
            foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
            {
                string strIP = IPv4Address(nic);
                if (strIP.Length > 0)
                {
                    adaptors.Add(new KeyValuePair<string, string>(nic.Id, nic.Description + " (" + strIP + ")"));
                }
            }
            return adaptors;
        }

        private static string IPv4Address(NetworkInterface nic)
        {
            foreach (UnicastIPAddressInformation ip in nic.GetIPProperties().UnicastAddresses)
            {
                if (ip.Address.AddressFamily == AddressFamily.InterNetwork)
                {
                    return ip.Address.ToString();
                }
            }
            return string.Empty;
        }
    }
}
