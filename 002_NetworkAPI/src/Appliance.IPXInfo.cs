/*
 * Holds an appliance's identifying strings as plain settable properties, with no parsing or checks
 * of its own.
 */
namespace NetworkAPI
{
	public partial class Appliance
	{
		public partial class IPXInfo
		{
            public string SerialNumber { get; set; }
            public string ProductName { get; set; }
            public string HardwareRevision { get; set; }
            public string FirmwareRevision { get; set; }
		    public string BiosVersion { get; set; }
		}
	}
}
