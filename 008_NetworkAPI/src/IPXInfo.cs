namespace NetworkAPI
{
    public partial class Appliance
    {
        public partial class IPXInfo
        {
            /// <summary>
            /// Serial number of device
            /// </summary>
            public string SerialNumber { get; set; }
            /// <summary>
            /// Product name of device
            /// </summary>
            public string ProductName { get; set; }
            /// <summary>
            /// Hardware Revision level
            /// </summary>
            public string HardwareRevision { get; set; }
            /// <summary>
            /// Firmware family and version
            /// </summary>
            public string FirmwareRevision { get; set; }
            /// <summary>
            /// Bios version of device
            /// </summary>
            public string BiosVersion { get; set; }
            /// <summary>
            /// Maximum number of VideoInput sources that the device supports
            /// </summary>
            public int VideoInputs { get; set; }
            /// <summary>
            /// Indicates whether device will/does use DHCP when it acquires an IP address
            /// </summary>
            public bool UseDHCP { get; set; }
            /// <summary>
            /// Device's MAC address.
            /// </summary>
            public string MacAddress { get; set; }
            /// <summary>
            /// Device's current temp
            /// </summary>
            public string Temperature { get; set; }
            /// <summary>
            /// Device's IPv4 address
            /// </summary>
            public string IPv4IPAddress { get; set; }
            /// <summary>
            /// Device's IPv4 subnet mask
            /// </summary>
            public string IPv4SubnetMask { get; set; }
        }
    }
}
