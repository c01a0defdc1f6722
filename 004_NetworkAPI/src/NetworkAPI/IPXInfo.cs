namespace NetworkAPI
{
    public partial class Appliance
    {
        /// <summary>
        /// Helper class to store details about hardware.
        /// </summary>        
        public partial class IPXInfo
        {
            /// <summary>
            /// Serial number, one per box.
            /// </summary>
            public string SerialNumber
            {
                // Like every property in this class, this is an unchecked auto-property that stays
                // null until a caller assigns it.
                get;
                set;
            }

            /// <summary>
            /// Hardware Product name.
            /// </summary>
            public string ProductName
            {
                get;
                set;
            }

            /// <summary>
            /// Hardware Revision
            /// </summary>
            public string HardwareRevision
            {
                get;
                set;
            }

            /// <summary>
            /// Firmware Revision
            /// </summary>
            public string FirmwareRevision
            {
                get;
                set;
            }

            /// <summary>
            /// Bios Revision
            /// </summary>
            public string BiosVersion
            {
                get;
                set;
            }
        }
    }
}
