/*
 * Extends the library's IPXInfo with the host a board was read from and an IsChanged flag that
 * marks which boards SetBoards sends.
 */
using System.Linq;

namespace IPX_Utility
{
    public class IPXBoardInformation : NetworkAPI.Appliance.IPXInfo
    {
        /// <summary>
        /// Default Constructor
        /// </summary>
        public IPXBoardInformation()
        {
            Host = string.Empty;
        }

        /// <summary>
        /// Constructor used to create IPXBoardInformation from the existing IPXInfo object
        /// </summary>
        public IPXBoardInformation(NetworkAPI.Appliance.IPXInfo parent)
        {
            // Host and IsChanged are not set here; GetBoards fills them in its object initializer.
            SerialNumber = parent.SerialNumber;
            ProductName = parent.ProductName;
            HardwareRevision = parent.HardwareRevision;
            FirmwareRevision = parent.FirmwareRevision;
            BiosVersion = parent.BiosVersion;
            VideoInputs = parent.VideoInputs;
            IPv4Gateway = parent.IPv4Gateway;
            IPv4IPAddress = parent.IPv4IPAddress;
            IPv4SubnetMask = parent.IPv4SubnetMask;
            IPv6Gateway = parent.IPv6Gateway;
            IPv6IPAddress = parent.IPv6IPAddress;
            IPv6PrefixLength = parent.IPv6PrefixLength;
            UseDHCP = parent.UseDHCP;
            MacAddress = parent.MacAddress;
            // Null or empty Temperature, CPUUsage, MemoryUsage and VideoCodecUsage become N/A,
            // while the network fields are copied as they are.
            Temperature = string.IsNullOrEmpty(parent.Temperature) ? "N/A" : parent.Temperature;
            CPUUsage = string.IsNullOrEmpty(parent.CPUUsage) ? "N/A" : parent.CPUUsage;
            MemoryUsage = string.IsNullOrEmpty(parent.MemoryUsage) ? "N/A" : parent.MemoryUsage;
            VideoCodecUsage = string.IsNullOrEmpty(parent.VideoCodecUsage) ? "N/A" : parent.VideoCodecUsage;
            NameServer = parent.NameServer;
            TimeServer = parent.TimeServer;
            IpMode = parent.IpMode;
        }

        public string Host { get; set; }
        /// <summary>
        /// SetBoards sends only boards with this flag set and clears it once the read-back values
        /// match.
        /// </summary>
        public bool IsChanged { get; set; }
    }
}
