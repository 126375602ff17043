/*
 * Holds one discovered device's handle, port, type and names, with a display handle that defaults
 * to the real handle.
 */
namespace weldaRix.Discovery
{
	public class DiscoveryData
	{
		public string Handle; //Could be IP Address
		public int Port; //TCP Only
		public string DeviceType;
		public string DisplayDescription;
		public string Name; //Could be device name
		public string SerialNumber;
		private string virtualHandle;
		public string VirtualHandle
		{
			get { return virtualHandle; }
			set { virtualHandle = value; }
		}
		public string ConnectionDescription
		{
			get { return Name + " - (" + VirtualHandle + "::" + DeviceType + ")"; }
		}
		public DiscoveryData(string Handle, string DeviceType, int Port = 0, string DisplayDescription = "", string Name = "", string SerialNumber = "", string VirtualHandle = "")
		{
			this.Handle = Handle;
			this.Port = Port;
			this.DeviceType = DeviceType;
			this.DisplayDescription = DisplayDescription;
			this.Name = Name;
			this.SerialNumber = SerialNumber;

			// An empty VirtualHandle falls back to Handle, so ConnectionDescription always shows
			// some handle; a null VirtualHandle would throw here.
			if (VirtualHandle.Length > 0)
				this.VirtualHandle = VirtualHandle;
			else
				this.VirtualHandle = Handle;
		}
	}
}
