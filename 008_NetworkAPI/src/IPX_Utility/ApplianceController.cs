/*
 * Wraps one shared NetworkAPI.Appliance, created in the static constructor, behind static methods
 * that connect, read and write IPX board settings, and disconnect. Connect comes first: it sets
 * address and port, checks that the controller reports IPX device support, and starts the session
 * if needed. GetBoards returns copies tagged with the host and a cleared IsChanged flag. The
 * caller edits them and passes them to SetBoards, which sends only flagged boards and clears the
 * flags whose values read back as sent.
 */
using System.Collections.Generic;
using System.Linq;

namespace IPX_Utility
{
    public static class ApplianceController
    {
        private static NetworkAPI.Appliance appliance;

        static ApplianceController()
        {
            appliance = new NetworkAPI.Appliance();
        }

        /// <summary>
        /// Method used to connect DM 512
        /// </summary>
        /// <param name="host">DM 512 IP</param>
        /// <returns>Returns true if conect is established, else returns false</returns>
        public static bool Connect(string host)
        {
            // Address and port are set before every Connect, so each call replaces the previous
            // host; the port is fixed at 23.
            appliance.Address = host;
            appliance.Port = 23;
            if (appliance.Connect() != NetworkAPI.Appliance.CommandStatus.OK)
                return false;
            // The capability check runs after the connection succeeds and before Start; without
            // IPX support a warning is shown and false is returned, and no Disconnect is called
            // here.
            if (!CheckEssentialCapabilities())
            {
                System.Windows.Forms.MessageBox.Show("IPX Device not found on the controller. Please connect to a different controller.", string.Empty, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                return false;
            }

            if (!appliance.IsStarted)
            {
                if (appliance.Start(syncTime: true, ansicp: false, AdminSession: false, ForceLogin: false, GetCaps: true, applianceEvents: null) != NetworkAPI.Appliance.CommandStatus.OK)
                    return false;
            }

            return true;
        }

        public static bool IsConnected()
        {
            return appliance.IsConnected;
        }

        /// <summary>
        /// Method used to cancel the connection attemp
        /// </summary>
        public static void CancelConnect()
        {
            appliance.CancelConnectionAttempt();
        }

        /// <summary>
        /// Method to retrieve the IPXBoardInformation
        /// </summary>
        public static IPXBoardInformation[] GetBoards()
        {
            NetworkAPI.Appliance.IPXInfo[] boards;
            // A failed read gives an empty array rather than null, so callers can enumerate the
            // result directly.
            if (appliance.GetIPXBoards(out boards) != NetworkAPI.Appliance.CommandStatus.OK)
                return new IPXBoardInformation[] { };

            return boards.Select(i => new IPXBoardInformation(i)
            {
                Host = appliance.Address,
                IsChanged = false
            }).ToArray();
        }

        /// <summary>
        /// Method to set the IPXBoardInformation
        /// </summary>
        public static NetworkAPI.Appliance.CommandStatus SetBoards(List<IPXBoardInformation> boards)
        {
            // If no board has IsChanged set, nothing is sent and UnknownError is returned.
            NetworkAPI.Appliance.CommandStatus status = NetworkAPI.Appliance.CommandStatus.UnknownError;
            if (!appliance.IsStarted)
                appliance.Start(syncTime: true, ansicp: false, AdminSession: false, ForceLogin: false, GetCaps: true, applianceEvents: null);

            foreach (var i in boards)
            {
                if (i.IsChanged)
                {
                    // Boards are sent in list order, and the first non-OK status returns at once,
                    // so later changed boards are not sent and every flag stays set.
                    status = appliance.SetIPXBoards(i);
                    if (status != NetworkAPI.Appliance.CommandStatus.OK)
                        return status;
                }
            }

            NetworkAPI.Appliance.IPXInfo[] ipxBoardArr;
            // After a one-second pause the boards are read back; if that read fails or gives null,
            // the send status is returned with all flags unchanged.
            System.Threading.Thread.Sleep(1000);
            if (appliance.GetIPXBoards(out ipxBoardArr) != NetworkAPI.Appliance.CommandStatus.OK || ipxBoardArr == null)
                return status;
            // Boards are paired by position with the read-back array, and the loop stops at the
            // shorter one: if 3 boards are sent and 2 are read back, only the first 2 are checked.
            for(int i = 0; i < ipxBoardArr.Length && i < boards.Count; i++)
            {
                if (boards[i].IsChanged && boards[i].UseDHCP == ipxBoardArr[i].UseDHCP)
                {
                    // With DHCP on, a matching DHCP setting is enough to clear the flag; with
                    // static addressing all six IPv4 and IPv6 fields must match, or the board
                    // stays flagged.
                    if(!boards[i].UseDHCP)
                    {
                        if (boards[i].IPv4IPAddress == ipxBoardArr[i].IPv4IPAddress
                            && boards[i].IPv4Gateway == ipxBoardArr[i].IPv4Gateway
                            && boards[i].IPv4SubnetMask == ipxBoardArr[i].IPv4SubnetMask
                            && boards[i].IPv6IPAddress == ipxBoardArr[i].IPv6IPAddress
                            && boards[i].IPv6PrefixLength == ipxBoardArr[i].IPv6PrefixLength
                            && boards[i].IPv6Gateway == ipxBoardArr[i].IPv6Gateway
                              )
                        {
                            boards[i].IsChanged = false;
                        }
                    }
                    else
                        boards[i].IsChanged = false;
                }
            }
            return status;
        }

        /// <summary>
        /// Method to disconnect the DM
        /// </summary>
        public static void Disconnect()
        {
            appliance.Disconnect();
        }

        private static bool CheckEssentialCapabilities()
        {
            // Only SupportedStatus.Yes counts; any other value makes Connect fail.
            return appliance.Capabilities.IsSupported(NetworkAPI.Appliance.Capability.IPXDevice) == NetworkAPI.Appliance.SupportedStatus.Yes;
        }
    }
}
