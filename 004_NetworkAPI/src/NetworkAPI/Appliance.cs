using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;

namespace NetworkAPI
{
    /// <summary>
    /// The main class the interacts with the appliance
    /// </summary>
    public partial class Appliance
    {
        #region Properties

        /// <summary>
        /// Connection timeout in milliseconds, spent in 100 ms steps while connecting and reading
        /// the login text.
        /// </summary>
        private const int ConnectionTimeout = 30000;

        /// <summary>
        /// Value reported for a muted state
        /// </summary>
        public const string Muted = "Muted";

        /// <summary>
        /// Value reported for an unmuted state
        /// </summary>
        public const string Unmuted = "Unmuted";

        private EventHandler disconnected;
        /// <summary>
        /// These two start with an empty handler so they can be raised without a null check.
        /// </summary>
        private EventHandler sendingCommandBegin = new EventHandler((sender, e) => { });
        private EventHandler sendingCommandEnd = new EventHandler((sender, e) => { });
        private EventHandler connected;

        private SendEventHandler sendEvent;
        private ReceiveEventHandler receiceEvent;

        private string address;
        private int port;
        private ConnectionType connectionType = ConnectionType.Telnet;

        private IConnectionInterface connectionClient;

        /// <summary>
        /// Starts empty, so the parameterless Connect before any password has been given logs in
        /// with an empty password.
        /// </summary>
        private string lastUsedPassword = string.Empty;

        private object lockObject = new object();
        private object lockConnectionObject = new object();

        private bool isReady;
        private NetworkAPICapabilities capabilities = new NetworkAPICapabilities();

        private bool connectionAttemptCanceled = false;

        /// <summary>
        /// Property with the address of the appliance
        /// </summary>
        public string Address
        {
            get { return address; }
            set
            {
                address = value;
                // Changing the address drops a live connection so the next Connect uses the new
                // value; Port and ConnectType do the same.
                if (IsConnected) Disconnect();
            }
        }

        /// <summary>
        /// Property with the port of the appliance
        /// </summary>
        public int Port
        {
            get { return port; }
            set
            {
                port = value;
                if (IsConnected) Disconnect();
            }
        }

        /// <summary>
        /// Connection type
        /// </summary>
        public ConnectionType ConnectType
        {
            get { return connectionType; }
            set
            {
                connectionType = value;
                if (IsConnected) Disconnect();
            }
        }

        /// <summary>
        /// Property that returns true if the API client is connected to the appliance
        /// </summary>
        public bool IsConnected
        {
            get
            {
                if (connectionClient != null && connectionClient.IsConnected) return true;
                return false;
            }
        }

        /// <summary>
        /// Property that is true if the appliance is connected and in Ready status
        /// </summary>
        public bool IsReady
        {
            get
            {
                return IsConnected && isReady;
            }
        }

        /// <summary>
        /// Property that is true if the appliance is on the same machine
        /// </summary>
        public bool IsLocal
        {
            get
            {
                // This throws when there is no connection client, for example before Connect or
                // after Disconnect.
                return connectionClient.IsLocal;
            }
        }

        /// <summary>
        /// Property that returns true if the SmartDesk services are started
        /// </summary>
        public bool IsStarted
        {
            get
            {
                // IsReady is checked first so no command is sent on a connection that has not
                // logged in.
                if (!IsReady) return false;
                string result = SendCommand("Status");
                if (result == string.Empty) return false;
                if (ErrorFromResult(result) == CommandStatus.InternalError) return false;
                // Only an explicit NotStarted state counts as stopped; a missing State field
                // counts as started.
                if (GetField(result, "State").Equals("NotStarted")) return false;
                return true;
            }
        }

        /// <summary>
        /// Property that returns true if the SmartDesk scheduler is started
        /// </summary>
        public bool IsSchedulerStarted
        {
            get
            {
                if (!IsReady) return false;
                string result = SendCommand("Status");
                if (result == string.Empty) return false;
                if (ErrorFromResult(result) == CommandStatus.InternalError) return false;

                // Both the Scheduler state and the three scheduler capabilities must pass; the
                // same Status reply is read twice.
                if (GetField(result, "Scheduler").Equals("NotStarted") ||
                    GetField(result, "Scheduler").Equals("Undefined") ||
                    capabilities.IsSupported(Capability.Scheduler_Control) != CommandStatus.OK ||
                    capabilities.IsSupported(Capability.Scheduler_Layout) != CommandStatus.OK ||
                    capabilities.IsSupported(Capability.Scheduler_Window) != CommandStatus.OK)
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Property that returns true if is a OPX Board
        /// </summary>
        public bool IsOpxBoard
        {
            get
            {
                bool opxBoard = false;
                // An OPX board is taken to be one whose capabilities support only IP sources among
                // the source types; Supported must be true, so a default capability set never
                // counts.
                opxBoard = capabilities.Supported &&
                capabilities.IsSupported(Capability.Source_Application) != CommandStatus.OK &&
                capabilities.IsSupported(Capability.Source_HTML) != CommandStatus.OK &&
                capabilities.IsSupported(Capability.Source_Image) != CommandStatus.OK &&
                capabilities.IsSupported(Capability.Source_Input) != CommandStatus.OK &&
                capabilities.IsSupported(Capability.Source_VLC) != CommandStatus.OK &&
                capabilities.IsSupported(Capability.Source_IPSource) == CommandStatus.OK;

                return opxBoard;
            }
        }

        /// <summary>
        /// Property that returns true if NTP server is enabled
        /// </summary>
        public bool IsNTPEnabled
        {
            get
            {
                // A reply with no "NTP Enabled" field, or one that is not exactly uppercase YES,
                // is reported as disabled.
                string result = SendCommand(@"GetDateTime");
                string isEnable = GetField(result, @"NTP Enabled");
                if (isEnable == @"YES") return true;
                else return false;
            }
        }

        /// <summary>
        /// Property with the capabilities of the appliance
        /// </summary>
        public NetworkAPICapabilities Capabilities
        { get { return this.capabilities; } }

        #endregion Properties


        #region Events

        /// <summary>
        /// Event raised when the API client is disconnected from the appliance
        /// </summary>
        public event EventHandler Disconnected
        {
            add
            {
                EventHandler disconnectedAux = disconnected;
                EventHandler assume;
                do
                {
                    assume = disconnectedAux;
                    EventHandler newDisconnected = (EventHandler)Delegate.Combine(assume, value);
                    // The handler list is replaced atomically: the change is kept only if no other
                    // thread altered the field since it was read, otherwise the loop retries with
                    // the newer value; the other event accessors use the same pattern.
                    disconnectedAux = System.Threading.Interlocked.CompareExchange<EventHandler>(ref disconnected, newDisconnected, assume);
                }
                while (disconnectedAux != assume);
            }
            remove
            {
                EventHandler disconnectedAux = disconnected;
                EventHandler assume;
                do
                {
                    assume = disconnectedAux;
                    EventHandler newDisconnected = (EventHandler)Delegate.Remove(assume, value);
                    disconnectedAux = System.Threading.Interlocked.CompareExchange<EventHandler>(ref disconnected, newDisconnected, assume);
                }
                while (disconnectedAux != assume);
            }
        }

        /// <summary>
        /// Event raised when the API client is connected to the appliance
        /// </summary>
        public event EventHandler Connected
        {
            add
            {
                EventHandler connectedAux = connected;
                EventHandler assume;
                do
                {
                    assume = connectedAux;
                    EventHandler newConnected = (EventHandler)Delegate.Combine(assume, value);
                    connectedAux = System.Threading.Interlocked.CompareExchange<EventHandler>(ref connected, newConnected, assume);
                }
                while (connectedAux != assume);
            }
            remove
            {
                EventHandler connectedAux = connected;
                EventHandler assume;
                do
                {
                    assume = connectedAux;
                    EventHandler newConnected = (EventHandler)Delegate.Remove(assume, value);
                    connectedAux = System.Threading.Interlocked.CompareExchange<EventHandler>(ref connected, newConnected, assume);
                }
                while (connectedAux != assume);
            }
        }

        /// <summary>
        /// Event raised when the API client will send a command from the appliance
        /// </summary>
        public event EventHandler SendingCommandBegin
        {
            add
            {
                EventHandler sendingCommandBeginAux = sendingCommandBegin;
                EventHandler assume;
                do
                {
                    assume = sendingCommandBeginAux;
                    EventHandler newSendingCommandBegin = (EventHandler)Delegate.Combine(assume, value);
                    sendingCommandBeginAux = System.Threading.Interlocked.CompareExchange<EventHandler>(ref sendingCommandBegin, newSendingCommandBegin, assume);
                }
                while (sendingCommandBeginAux != assume);
            }
            remove
            {
                EventHandler sendingCommandBeginAux = sendingCommandBegin;
                EventHandler assume;
                do
                {
                    assume = sendingCommandBeginAux;
                    EventHandler newSendingCommandBegin = (EventHandler)Delegate.Remove(assume, value);
                    sendingCommandBeginAux = System.Threading.Interlocked.CompareExchange<EventHandler>(ref sendingCommandBegin, newSendingCommandBegin, assume);
                }
                while (sendingCommandBeginAux != assume);
            }
        }

        /// <summary>
        /// Event raised when the API client finished to send a command from the appliance
        /// </summary>
        public event EventHandler SendingCommandEnd
        {
            add
            {
                EventHandler sendingCommandEndAux = sendingCommandEnd;
                EventHandler assume;
                do
                {
                    assume = sendingCommandEndAux;
                    EventHandler newSendingCommandEnd = (EventHandler)Delegate.Combine(assume, value);
                    sendingCommandEndAux = System.Threading.Interlocked.CompareExchange<EventHandler>(ref sendingCommandEnd, newSendingCommandEnd, assume);
                }
                while (sendingCommandEndAux != assume);
            }
            remove
            {
                EventHandler sendingCommandEndAux = sendingCommandEnd;
                EventHandler assume;
                do
                {
                    assume = sendingCommandEndAux;
                    EventHandler newSendingCommandEnd = (EventHandler)Delegate.Remove(assume, value);
                    sendingCommandEndAux = System.Threading.Interlocked.CompareExchange<EventHandler>(ref sendingCommandEnd, newSendingCommandEnd, assume);
                }
                while (sendingCommandEndAux != assume);
            }
        }

        /// <summary>
        /// Event raised when data is sent to the appliance
        /// </summary>
        public event SendEventHandler SendEvent
        {
            add
            {
                SendEventHandler sendEventAux = sendEvent;
                SendEventHandler assume;
                do
                {
                    assume = sendEventAux;
                    SendEventHandler newSend = (SendEventHandler)Delegate.Combine(assume, value);
                    sendEventAux = System.Threading.Interlocked.CompareExchange<SendEventHandler>(ref sendEvent, newSend, assume);
                }
                while (sendEventAux != assume);
            }
            remove
            {
                SendEventHandler sendEventAux = sendEvent;
                SendEventHandler assume;
                do
                {
                    assume = sendEventAux;
                    SendEventHandler newSend = (SendEventHandler)Delegate.Remove(assume, value);
                    sendEventAux = System.Threading.Interlocked.CompareExchange<SendEventHandler>(ref sendEvent, newSend, assume);
                }
                while (sendEventAux != assume);
            }
        }

        /// <summary>
        /// Event raised when data is received from the appliance
        /// </summary>
        public event ReceiveEventHandler ReceiveEvent
        {
            add
            {
                ReceiveEventHandler receiveEventAux = receiceEvent;
                ReceiveEventHandler assume;
                do
                {
                    assume = receiveEventAux;
                    ReceiveEventHandler newReceive = (ReceiveEventHandler)Delegate.Combine(assume, value);
                    receiveEventAux = System.Threading.Interlocked.CompareExchange<ReceiveEventHandler>(ref receiceEvent, newReceive, assume);
                }
                while (receiveEventAux != assume);
            }
            remove
            {
                ReceiveEventHandler receiveEventAux = receiceEvent;
                ReceiveEventHandler assume;
                do
                {
                    assume = receiveEventAux;
                    ReceiveEventHandler newReceive = (ReceiveEventHandler)Delegate.Remove(assume, value);
                    receiveEventAux = System.Threading.Interlocked.CompareExchange<ReceiveEventHandler>(ref receiceEvent, newReceive, assume);
                }
                while (receiveEventAux != assume);
            }
        }

        #endregion Events

        /// <summary>
        /// Gets if using IP v6(true) or IP v4(false)
        /// </summary>
        public bool IsIpv6 { get; set; }

        #region Constructors

        /// <summary>
        /// Default constructor
        /// </summary>
        public Appliance()
        {
        }

        /// <summary>
        /// Constructor that defines the address
        /// </summary>
        /// <param name="address">Appliance address</param>
        /// <remarks>Port is 23 by default</remarks>
        public Appliance(string address) : this(address, 23) { }

        /// <summary>
        /// Constructor that receives the address and the port
        /// </summary>
        /// <param name="address">Appliance address</param>
        /// <param name="port">Appliance port</param>
        public Appliance(string address, int port) : this(address, port, ConnectionType.Telnet) { }

        /// <summary>
        /// Constructor that receives the address, port and connection type
        /// </summary>
        /// <param name="address">Appliance address</param>
        /// <param name="port">Appliance port</param>
        /// <param name="connectType">Connection tyep</param>
        public Appliance(string address, int port, ConnectionType connectType)
        {
            this.address = address;
            this.port = port;
            this.connectionType = connectType;
        }


        #endregion Constructors

        #region EnumTryPrase

        /// <summary>
        /// Converts an input string to an enum. Return defaultValue if enum is not valid.
        /// </summary>
        /// <typeparam name="T">Type of enum,</typeparam>
        /// <param name="input">The string to be converted to an enum.</param>
        /// <param name="defaultValue">The value to return if input is not valid. Should always return an enum type.</param>
        /// <returns></returns>
        public static T EnumTryParse<T>(string input, T defaultValue) where T : struct
        {
            T result;

            // Parsing ignores case, and a numeric string parses even when it is not a defined
            // member of the enum.
            if (Enum.TryParse<T>(input, true, out result))
            {
                return result;
            }

            return defaultValue;
        }

        #endregion EnumTryPrase

        #region GetField

        /// <summary>
        /// Get any returned field of data from a string from an appliance
        /// </summary>
        /// <param name="text">the string returned from an appliance to be parsed (ex result of sendCommand())</param>
        /// <param name="field">the field to set the output to, first instance of after colon (:) and trimmed</param>
        /// <returns>returns the string after the first colon (:) and no spaces</returns>
        public static string GetField(string text, string field)
        {
            // Lines split on CRLF or LFCR only, so a reply that uses bare LF stays one line and
            // only its first colon is looked at.
            string[] lines = text.Split(new string[] { "\r\n", "\n\r" }, StringSplitOptions.RemoveEmptyEntries);

            foreach (string line in lines)
            {
                int index = line.IndexOf(":");
                if (index > -1)
                {
                    string str = line.Substring(0, index);
                    // Names match by prefix without regard to case, so asking for "Mode" also
                    // matches a line labelled "ModeIndex" if that line comes first; the first
                    // match wins.
                    if (str.StartsWith(field, StringComparison.OrdinalIgnoreCase))
                    {
                        // The value is everything after the first colon, trimmed, so "Mode:
                        // 1920x1080@60" gives "1920x1080@60" and a value that itself has colons is
                        // kept whole.
                        return line.Substring(index + 1).Trim();
                    }
                }
            }

            // An empty string means the field was not found; callers cannot tell that apart from a
            // field that is present but empty.
            return string.Empty;
        }

        #endregion GetField

        #region IsValid

        /// <summary>
        /// Quick check for source name validity (length, type)
        /// </summary>
        /// <param name="sourceName">source name to check</param>
        /// <returns>true if valid else false</returns>
        public static bool IsValidSourceName(string sourceName)
        {
            bool validName = IsValidName(sourceName);
            return validName;
        }

        /// <summary>
        /// Quick check for layout name validity (length, type)
        /// </summary>
        /// <param name="layoutName">layout name to check</param>
        /// <returns>true if valid else false</returns>
        public static bool IsValidLayoutName(string layoutName)
        {
            bool validName = IsValidName(layoutName);
            return validName;
        }

        /// <summary>
        /// Quick check for rtsp server name validity (length, type)
        /// </summary>
        /// <param name="rtspServerName">name to check</param>
        /// <returns>true if valid else false</returns>
        public static bool IsValidRtspServerName(string rtspServerName)
        {
            bool validName = IsValidName(rtspServerName);
            return validName;
        }

        /// <summary>
        /// Quick check for streaming server name validity (length, type)
        /// </summary>
        /// <param name="streamingServerName">name to check</param>
        /// <returns>true if valid else false</returns>
        public static bool IsValidStreamingServerName(string streamingServerName)
        {
            bool validName = IsValidName(streamingServerName);
            return validName;
        }

        /// <summary>
        /// Quick check for encoder name validity (length, type)
        /// </summary>
        /// <param name="encoderName">encoder name to check</param>
        /// <returns>true if valid else false</returns>
        public static bool IsValidEncoderName(string encoderName)
        {
            bool validName = IsValidName(encoderName);
            return validName;
        }

        /// <summary>
        /// Quick check for recording name validity (length, type)
        /// </summary>
        /// <param name="recordingName">recording name to check</param>
        /// <returns>true if valid else false</returns>
        public static bool IsValidRecordingName(string recordingName)
        {
            bool validName = IsValidName(recordingName);
            return validName;
        }

        #endregion IsValid

        #region Connect/Disconnect

        /// <summary>
        /// Connect to appliance with default parameters
        /// </summary>
        /// <returns>OK if able to connect else failure</returns>
        public CommandStatus Connect()
        {
            return Connect(lastUsedPassword);
        }

        /// <summary>
        /// Connect to appliance at given IP and port with given password, 23 port is default for Telnet
        /// </summary>
        /// <param name="password">password for telnet</param>
        /// <returns>OK if able to connect else failure</returns>
        public CommandStatus Connect(string password)
        {
            return Connect(password, connectionType);
        }

        /// <summary>
        /// Connect to appliance with given credentials and connection type
        /// </summary>
        /// <param name="password">password</param>
        /// <param name="type">connection type</param>
        /// <returns>OK if able to connect else failure</returns>
        public CommandStatus Connect(string password, ConnectionType type)
        {
            // The connection lock lets only one connect run at a time; Disconnect does not take
            // it.
            lock (lockConnectionObject)
            {
                // The ready flag is cleared first so IsReady stays false throughout a failed or
                // cancelled attempt.
                isReady = false;

                // The password is kept so the parameterless Connect can reconnect with the same
                // password.
                this.lastUsedPassword = password;

                this.connectionType = type;

                connectionAttemptCanceled = false;

                try
                {
                    // A new client is set up for the chosen type on each attempt.
                    ConnectionInitialize(type);

                    // The connection is started here and completes asynchronously, so its result
                    // is found by polling below.
                    connectionClient.Connect(address, port);

                    // Timeout in case if the connection is stucked we can manage.
                    int timeout = ConnectionTimeout; 

                    // Waiting for establish the conenction
                    do
                    {
                        // The cancel flag is checked every 100 ms so a cancel request ends the
                        // wait within one step; it is reset here so the next attempt starts fresh.
                        if (connectionAttemptCanceled)
                        {
                            connectionAttemptCanceled = false;
                            return CommandStatus.ConnectionCanceled;
                        }

                        // The attempt stops early when the client reports the attempt finished
                        // without a connection, instead of waiting out the full timeout.
                        if (timeout <= 0
                            || connectionClient.IsConnectionAttemptComplete && !connectionClient.IsConnected)
                            return CommandStatus.UnableToConnect;

                        System.Threading.Thread.Sleep(100);
                        timeout -= 100;

                    } while (connectionClient == null || !connectionClient.IsConnected);

                    if (connected != null && IsConnected)
                        connected(this, new EventArgs());

                    StringBuilder response = new StringBuilder();
                    do
                    {   // Wait to read some response
                        response.Append(connectionClient.Receive());
                        System.Threading.Thread.Sleep(100);
                        timeout -= 100;

                        // The 30 second budget is shared by the connect wait and this first read,
                        // so a slow connect leaves less time for the greeting.
                        if (timeout <= 0)
                            return CommandStatus.UnableToConnect;
                    } while (!response.ToString().Trim().EndsWith(":")
                          && !response.ToString().Trim().EndsWith(">"));

                    if (response.ToString().TrimEnd().EndsWith("Password:"))
                    {// Still need to send the password
                        // The password is sent only when the appliance asks for it; a reply that
                        // already ends in ">" skips this step.
                        connectionClient.Send(password + "\r\n");
                        response = new StringBuilder();
                        timeout = ConnectionTimeout;
                        do
                        {
                            // This wait is bounded by the connection timeout, so an appliance that
                            // never shows a prompt after the password ends the attempt.
                            response.Append(connectionClient.Receive());
                            System.Threading.Thread.Sleep(100);
                            timeout -= 100;

                            if (timeout <= 0)
                                return CommandStatus.UnableToConnect;
                        } while (!response.ToString().Trim().EndsWith(":")
                              && !response.ToString().Trim().EndsWith(">"));
                    }

                    // A reply ending in ">" is the command prompt; capabilities are read only
                    // after the login succeeds because reading them sends commands.
                    if (response.ToString().TrimEnd().EndsWith(">"))
                    {
                        isReady = true;
                        capabilities = new NetworkAPICapabilities(this);
                        return CommandStatus.OK;
                    }

                    return CommandStatus.InvalidPassword;
                }
                catch
                {
                }

                // Any exception during connection setup or the login exchange is swallowed and
                // reported as UnableToConnect.
                return CommandStatus.UnableToConnect;
            }
        }

        /// <summary>
        /// Disconnect and unsubscribe this client from appliance monitoring
        /// </summary>
        /// <returns>OK</returns>
        public CommandStatus Disconnect()
        {
            // Clearing the ready flag first makes IsReady false even before the client is gone;
            // the Disconnected event is raised even when there was no client.
            isReady = false;

            if (connectionClient != null)
            {
                connectionClient.Disconnect();

                // The handlers are taken off before the client is dropped so the discarded client
                // keeps no reference back to this object.
                connectionClient.ReceiveEvent -= new ReceiveEventHandler(ReceiveEvent_ReFire);
                connectionClient.SendEvent -= new SendEventHandler(SendEvent_ReFire);
                connectionClient = null;
            }

            if (disconnected != null)
                disconnected(this, EventArgs.Empty);

            return CommandStatus.OK;
        }

        #endregion Connect/Disconnect

        #region Output Layout & Size

        /// <summary>
        /// Get the output layout (x by y) of the appliance. Ex 1x1 is single display. 1x2 is two screens in portrait mode
        /// </summary>
        /// <param name="layoutSize">Size representing information on the output layout</param>
        /// <returns>OK on success else failure</returns>
        public CommandStatus GetOutputLayout(out Size layoutSize)
        {
            layoutSize = new Size();

            string result = SendCommand(@"Output");
            CommandStatus status = ErrorFromResult(result);
            // Any status other than UnknownError, OK included, ends the call before parsing,
            // because a data reply is what ErrorFromResult classes as UnknownError.
            if (status != CommandStatus.UnknownError) return status;

            string layout = GetField(result, "OutputLayout");

            // The layout is read as columns x rows, so "2x3" gives width 2 and height 3; only a
            // lowercase x separates the parts.
            string[] layoutSplit = layout.Split(new Char[] { 'x' }, StringSplitOptions.None);
            try
            {
                layoutSize = new Size(Convert.ToInt32(layoutSplit[0]), Convert.ToInt32(layoutSplit[1]));
            }
            catch
            {
                return CommandStatus.InternalError;
            }

            return CommandStatus.OK;
        }

        /// <summary>
        /// Set the output layout of the unit
        /// </summary>
        /// <param name="layoutSize">Size representing the new output layout</param>
        /// <returns>OK on success else failure</returns>
        public CommandStatus SetOutputLayout(Size layoutSize)
        {
            CommandStatus result = capabilities.IsSupported(Capability.OutputLayouts);
            if (result != CommandStatus.OK) return result;

            string command = "SetOutputLayout " + layoutSize.Width + "x" + layoutSize.Height;
            string resultString = SendCommand(command);
            return ErrorFromResult(resultString);
        }

        /// <summary>
        /// Sets the output layout and monitor bezel for Wrap.
        /// </summary>
        /// <param name="layoutSize"></param>
        /// <param name="horizontalBezel"></param>
        /// <param name="verticalBezel"></param>
        /// <returns></returns>
        public CommandStatus SetOutputLayout(Size layoutSize, int horizontalBezel, int verticalBezel)
        {
            CommandStatus result = capabilities.IsSupported(Capability.OutputLayouts);
            if (result != CommandStatus.OK) return result;
            result = capabilities.IsSupported(Capability.OutputLayout_Bezel);
            if (result != CommandStatus.OK) return result;
            // The bezels go in as /HB and /VB switches; for example 2x1 with bezels 10 and 20
            // sends "SetOutputLayout 2x1 /HB:10 /VB:20".
            string command = "SetOutputLayout " + layoutSize.Width + "x" + layoutSize.Height + " /HB:" + horizontalBezel + " /VB:" + verticalBezel;
            string resultString = SendCommand(command);
            return ErrorFromResult(resultString);
        }

        /// <summary>
        /// Get all possible output layouts
        /// </summary>
        /// <param name="layouts">Array with all possible output layouts</param>
        /// <returns>OK if succeeded else failure</returns>
        public CommandStatus GetOutputLayouts(out Size[] layouts)
        {
            layouts = null;
            CommandStatus capability = capabilities.IsSupported(Capability.OutputLayouts);
            if (capability != CommandStatus.OK) return capability;

            string result = SendCommand(@"GetOutputLayouts");
            CommandStatus status = ErrorFromResult(result);
            if (status != CommandStatus.UnknownError) return status;

            try
            {
                string[] layoutStrings = result.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                List<Size> layoutList = new List<Size>(layoutStrings.Length);
                foreach (string layoutString in layoutStrings)
                {
                    // Each line is width x height and either case of x is accepted, so "2x2" and
                    // "2X2" both parse; a line without a separator fails the whole list with
                    // InternalError.
                    string[] layout = layoutString.Split(new char[] { 'x', 'X' }, StringSplitOptions.RemoveEmptyEntries);
                    layoutList.Add(new Size(Convert.ToInt32(layout[0]), Convert.ToInt32(layout[1])));
                }

                layouts = layoutList.ToArray();
            }
            catch
            {
                return CommandStatus.InternalError;
            }

            return CommandStatus.OK;
        }

        #endregion Output Layout & Size


        #region Output Mode and Resolution

        /// <summary>
        /// Gets the current resolution and refresh rate of the output. Appliance needs to be in VGA desktop or resolution may be determined improperly.
        /// </summary>
        /// <param name="resolution">resolution of monitors (should be the same)(XxY format)</param>
        /// <param name="refresh">refresh rate of monitors (Hz)</param>
        /// <returns>true on success else false</returns>
        public CommandStatus GetMode(out Size resolution, out int refresh)
        {
            refresh = 0;
            resolution = new Size(0, 0);

            CommandStatus result = capabilities.IsSupported(Capability.Output);
            if (result != CommandStatus.OK) return result;

            string resultString = SendCommand(@"Output");
            CommandStatus status = ErrorFromResult(resultString);
            // UnknownError means the reply carries data rather than a status, so it is the only
            // status that continues to parsing.
            if (status != CommandStatus.UnknownError) return status;

            try
            {
                string mode = GetField(resultString, "Mode");
                // Mode is read as width x height @ refresh, so "1920x1080@60" gives 1920x1080 and
                // 60 Hz; a missing part makes the index fail and returns InternalError.
                string[] modeStr = mode.Split(new char[] { 'x', '@' }, StringSplitOptions.None);
                resolution = new Size(Convert.ToInt32(modeStr[0]), Convert.ToInt32(modeStr[1]));
                refresh = Convert.ToInt32(modeStr[2]);
            }
            catch
            {
                return CommandStatus.InternalError;
            }

            return CommandStatus.OK;
        }

        /// <summary>
        /// Sets the new mode(out resolution)
        /// </summary>
        /// <param name="modeIndex">New mode width</param>
        /// <returns>OK on success else failure</returns>
        public CommandStatus SetMode(int modeIndex)
        {
            CommandStatus result = capabilities.IsSupported(Capability.Modes);
            if (result != CommandStatus.OK) return result;

            string command = "SetMode " + modeIndex.ToString();
            string resultString = SendCommand(command);
            return ErrorFromResult(resultString);
        }

        /// <summary>
        /// Alternative command to be used with new features that are not supported with the previos API
        /// </summary>
        /// <param name="modeIndex">Modeindex</param>
        /// <param name="colorDecimation">Value to define the color decimation</param>
        /// <param name="tenBitModeEnabled">Enable or Disable ten bit mode</param>
        /// <returns>Command status OK or a fault status</returns>
        public CommandStatus SetMode(int modeIndex, int colorDecimation, bool tenBitModeEnabled)
        {
            // All three capabilities must be supported before anything is sent, so this overload
            // fails on appliances that lack colour decimation or ten-bit mode even when only the
            // base mode is wanted.
            CommandStatus result = capabilities.IsSupported(Capability.Modes);
            if (result != CommandStatus.OK) return result;
            result = capabilities.IsSupported(Capability.Mode_ColorDecimation);
            if (result != CommandStatus.OK) return result;
            result = capabilities.IsSupported(Capability.Mode_TenBitMode);
            if (result != CommandStatus.OK) return result;

            // For example, mode 3 with colour decimation 2 and ten-bit mode on sends "SetMode 3
            // /CD:2 /10Bit".
            string command = "SetMode " + modeIndex.ToString() + " /CD:" + colorDecimation.ToString();
            if (tenBitModeEnabled) command += " /10Bit";

            string resultString = SendCommand(command);
            return ErrorFromResult(resultString);
        }

        /// <summary>
        /// Get all the resolutions and refresh rates supported by the appliance.
        /// </summary>
        /// <param name="modes">Array of strings containing avalaible ouput modes</param>
        /// <returns>OK on success else failure</returns>
        public CommandStatus GetModes(out string[] modes)
        {
            modes = null;
            CommandStatus result = capabilities.IsSupported(Capability.Modes);
            if (result != CommandStatus.OK) return result;

            string resultString = SendCommand(@"GetModes");
            CommandStatus status = ErrorFromResult(resultString);
            if (status != CommandStatus.UnknownError) return status;

            try
            {
                // Each non-empty reply line becomes one mode string, returned as sent; the
                // position of a mode in this array is presumably the index SetMode expects.
                modes = resultString.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            }
            catch
            {
                return CommandStatus.InternalError;
            }

            return CommandStatus.OK;
        }

        #endregion Output Mode and Resolution


        #region Total Size

        /// <summary>
        /// Gets the total size of the output (desktop size)
        /// </summary>
        /// <param name="totalSize">Total size(horizontal + vertical) of the monitors as drawn on desktop</param>
        /// <returns>OK on success else failure</returns>
        public CommandStatus GetTotalSize(out Size totalSize)
        {
            // Output fields are read with GetField, which matches names by prefix, so the first
            // line whose label begins with TotalSize or Position is the one used.
            totalSize = new Size();

            string result = SendCommand(@"Output");
            CommandStatus status = ErrorFromResult(result);
            if (status != CommandStatus.UnknownError) return status;

            // A reply that lists Display sections describes several displays, each with its own
            // position and size, so the canvas is their bounding box.
            if (result.Contains(@"Display"))
            {
                //we have a SP
                string[] displayArray = result.Split(new string[] { "Display" }, StringSplitOptions.RemoveEmptyEntries);
                List<Point> pointList = new List<Point>();
                foreach (string display in displayArray)
                {
                    string posStr = GetField(display, "Position");
                    if (posStr == string.Empty) continue;
                    string[] pos = posStr.Split(new char[] { ',' }, StringSplitOptions.None);
                    // Each Display section must have a Position of the form x,y; any other shape
                    // fails the whole call with InternalError.
                    if (pos.Length == 2)
                    {
                        try
                        {
                            int xPos = Convert.ToInt32(pos[0]);
                            int yPos = Convert.ToInt32(pos[1]);
                            pointList.Add(new Point(xPos, yPos));

                            posStr = GetField(display, "TotalSize");
                            string[] totalSizeStringArray = posStr.Split(new char[] { 'x' }, StringSplitOptions.None);
                            int xEndPos = xPos + Convert.ToInt32(totalSizeStringArray[0]);
                            int yEndPos = yPos + Convert.ToInt32(totalSizeStringArray[1]);
                            // Both corners of each display are added, so its far edge (position
                            // plus size) counts toward the maximum.
                            pointList.Add(new Point(xPos, yPos));
                            pointList.Add(new Point(xEndPos, yEndPos));
                        }
                        catch
                        {
                            return CommandStatus.InternalError;
                        }
                    }
                    else
                    {
                        return CommandStatus.InternalError;
                    }
                }

                //figure out max point and min point
                if (pointList.Count == 0) return CommandStatus.InternalError;
                int maxXPos = pointList[0].X;
                int minXPos = pointList[0].X;
                int maxYPos = pointList[0].Y;
                int minYPos = pointList[0].Y;
                foreach (Point point in pointList)
                {
                    maxXPos = Math.Max(maxXPos, point.X);
                    maxYPos = Math.Max(maxYPos, point.Y);
                    minXPos = Math.Min(minXPos, point.X);
                    minYPos = Math.Min(minYPos, point.Y);
                }

                //calculate the size
                int width = (maxXPos - minXPos);
                int height = (maxYPos - minYPos);
                totalSize = new Size(width, height);
            }
            else
            {
                // This branch covers replies with no Display sections, where one TotalSize field
                // such as 3840x2160 describes the whole canvas.
                string totalSizeString = GetField(result, "TotalSize");
                if (totalSizeString != string.Empty)
                {
                    if (!result.Contains(@"Display"))
                    {
                        string[] totalSizeStringArray = totalSizeString.Split(new char[] { 'x' }, StringSplitOptions.None);
                        try
                        {
                            totalSize = new Size(Convert.ToInt32(totalSizeStringArray[0]), Convert.ToInt32(totalSizeStringArray[1]));
                        }
                        catch
                        {
                            return CommandStatus.InternalError;
                        }
                    }
                    else
                    {
                        string[] daisyChainBoards = result.Split(new string[] { "Display" }, StringSplitOptions.None);
                        string daisyChainBoardTotalSizeString = string.Empty;
                        string daisyChainBoardPositionString = string.Empty;
                        int horizontalBegin = 0;
                        int horizontalEnd = 0;
                        int veticalBegin = 0;
                        int verticalEnd = 0;

                        foreach (string daisyChainBoard in daisyChainBoards)
                        {
                            daisyChainBoardTotalSizeString = GetField(daisyChainBoard, "TotalSize");
                            daisyChainBoardPositionString = GetField(daisyChainBoard, "Position");

                            // Split pieces without both a TotalSize and a Position field, such as
                            // the header before the first Display, are skipped.
                            if (daisyChainBoardTotalSizeString != string.Empty && daisyChainBoardPositionString != string.Empty)
                            {
                                string[] daisyChainBoardTotalSizeStringArray = daisyChainBoardTotalSizeString.Split(new char[] { 'x' }, StringSplitOptions.None);
                                string[] daisyChainBoardPositionStringArray = daisyChainBoardPositionString.Split(new char[] { ',' }, StringSplitOptions.None);

                                try
                                {
                                    if (Convert.ToInt32(daisyChainBoardPositionStringArray[0]) < horizontalBegin)
                                        horizontalBegin = Convert.ToInt32(daisyChainBoardPositionStringArray[0]);
                                    if (Convert.ToInt32(daisyChainBoardPositionStringArray[1]) < veticalBegin)
                                        veticalBegin = Convert.ToInt32(daisyChainBoardPositionStringArray[1]);
                                    if (Convert.ToInt32(daisyChainBoardPositionStringArray[0]) + Convert.ToInt32(daisyChainBoardTotalSizeStringArray[0]) > horizontalEnd)
                                        horizontalEnd = Convert.ToInt32(daisyChainBoardPositionStringArray[0]) + Convert.ToInt32(daisyChainBoardTotalSizeStringArray[0]);
                                    if (Convert.ToInt32(daisyChainBoardPositionStringArray[1]) + Convert.ToInt32(daisyChainBoardTotalSizeStringArray[1]) > verticalEnd)
                                        verticalEnd = Convert.ToInt32(daisyChainBoardPositionStringArray[1]) + Convert.ToInt32(daisyChainBoardTotalSizeStringArray[1]);
                                }
                                catch
                                {
                                    return CommandStatus.InternalError;
                                }
                            }
                        }

                        // Begin values start at 0 and only move lower, so a board at a negative
                        // position widens the canvas; for example boards at x -1920 and x 0, each
                        // 1920 wide, give 1920 - (-1920) = 3840.
                        totalSize = new Size(horizontalEnd - horizontalBegin, verticalEnd - veticalBegin);
                    }
                }
                else               // This is sent in case no TotalSize is obtained.
                {
                    // This path issues two more Output requests through GetMode and
                    // GetOutputLayout, and their status is returned if either fails.
                    Size resolutionSize;
                    int refresh;
                    status = GetMode(out resolutionSize, out refresh);
                    if (status != CommandStatus.OK) return status;

                    Size layoutSize;
                    status = GetOutputLayout(out layoutSize);
                    if (status != CommandStatus.OK) return status;

                    // Without a reported TotalSize, the size is the grid multiplied by each
                    // monitor's resolution; for example a 2x2 layout of 1920x1080 gives 3840x2160.
                    totalSize = new Size(layoutSize.Width * resolutionSize.Width,
                                         layoutSize.Height * resolutionSize.Height);
                }
            }

            return CommandStatus.OK;
        }

        #endregion Total Size


        #region Monitor Positions

        /// <summary>
        /// Gets the monitor positions and size (w,h,x,y). Sizes may be repeated and not drawn, what you'll get is the actual order of the monitor positions
        /// </summary>
        /// <param name="monitorPositions">list of monitor positions that may not be contiguous on the desktop</param>
        /// <returns>OK on success else failure</returns>
        /// <remarks>Compared to GetTotalSize, GetMonitorPositions lists the actual monitor positions, not the total desktop size</remarks>
        public CommandStatus GetMonitorPositions(out List<Rectangle> monitorPositions)
        {
            // The list is created up front so callers always get a list, even when an error cuts
            // the loop short and it holds only some monitors.
            monitorPositions = new List<Rectangle>();
            int monitorIndex = 0;

            // The loop ends only on InvalidIndex, InvalidCommand or a parse failure, so an
            // appliance that accepts every index keeps it running.
            while (true)
            {
                string result = SendCommand(@"GetMonitorPosition " + monitorIndex.ToString());
                CommandStatus status = ErrorFromResult(result);
                // An appliance that does not know this command answers InvalidCommand on the first
                // request, and the whole list is then built by the legacy method.
                if (CommandStatus.InvalidCommand == status)
                {
                    //we are using a legacy appliance,  get the data from the old command (GetTotalSize) and just assume its lined up in horz series
                    return GetMonitorPositionsLegacy(out monitorPositions);
                }

                // Indices are asked for in turn from 0, and the first index the appliance rejects
                // marks the end of the list, so an appliance with no monitors returns OK with an
                // empty list.
                if (CommandStatus.InvalidIndex == status)
                {
                    //nothing left, we've read them all
                    return CommandStatus.OK;
                }

                // Each reply must hold exactly four comma-separated values; any other shape is
                // reported as InternalError.
                string[] xywh = result.Split(new char[] { ',' }, StringSplitOptions.None);
                if (xywh.Length == 4)
                {
                    try
                    {
                        int xPos = Convert.ToInt32(xywh[0]);
                        int yPos = Convert.ToInt32(xywh[1]);
                        // The reply gives left, top, right and bottom edges, and width and height
                        // are derived from them; for example 1920,0,3840,1080 gives a rectangle at
                        // (1920,0) that is 1920 by 1080.
                        int xSize = Convert.ToInt32(xywh[2]) - xPos;
                        int ySize = Convert.ToInt32(xywh[3]) - yPos;
                        monitorPositions.Add(new Rectangle(xPos, yPos, xSize, ySize));
                    }
                    catch
                    {
                        return CommandStatus.InternalError;
                    }
                }
                else
                {
                    return CommandStatus.InternalError;
                }

                monitorIndex++;
            }
        }

        #endregion Monitor Positions


        #region Source

        /// <summary>
        /// Delete a source
        /// </summary>
        /// <param name="sourceName">Source to delete</param>
        /// <returns>OK on success else failure</returns>
        public CommandStatus DeleteSource(string sourceName)
        {
            // A null name passes this check and is sent as an empty quoted argument; names with a
            // quote or line break are refused because they would break the quoted command line.
            if (sourceName != null && sourceName.IndexOfAny(new char[] { '"', '\r', '\n' }) >= 0)
                return CommandStatus.InvalidParameters;

            // The source name is wrapped in double quotes so names containing spaces reach the
            // appliance as a single argument.
            return ErrorFromResult(SendCommand(@"DeleteSource """ + sourceName + @""""));
        }

        /// <summary>
        /// Create a source
        /// </summary>
        /// <param name="sourceName">Source name</param>
        /// <param name="sourceType">Source type</param>
        /// <returns>OK on success else failure</returns>
        public CommandStatus CreateSource(string sourceName, SourceSettings.SourceType sourceType)
        {
            // Each case leaves the type keyword empty unless its capability is supported, and the
            // check at 1163 stops an empty keyword from being sent.
            string type = string.Empty;

            // InvalidParameters is the default status for any source type the switch does not
            // list.
            CommandStatus result = CommandStatus.InvalidParameters;

            switch (sourceType)
            {
                case SourceSettings.SourceType.VLC:
                    result = capabilities.IsSupported(Capability.Source_VLC);
                    type = (result == CommandStatus.OK) ? "VLC" : string.Empty;
                    break;
                case SourceSettings.SourceType.Image:
                    result = capabilities.IsSupported(Capability.Source_Image);
                    type = (result == CommandStatus.OK) ? "Image" : string.Empty;
                    break;
                case SourceSettings.SourceType.Application:
                    result = capabilities.IsSupported(Capability.Source_Application);
                    type = (result == CommandStatus.OK) ? "Application" : string.Empty;
                    break;
                case SourceSettings.SourceType.HTML:
                    result = capabilities.IsSupported(Capability.Source_HTML);
                    type = (result == CommandStatus.OK) ? "HTML" : string.Empty;
                    break;
                case SourceSettings.SourceType.IPSource:
                    result = capabilities.IsSupported(Capability.Source_IPSource);
                    type = (result == CommandStatus.OK) ? "IPSource" : string.Empty;
                    break;
            }

            // An unsupported type returns the capability status unchanged, and a type not handled
            // by the switch keeps InvalidParameters, so nothing is sent in either case.
            if (result != CommandStatus.OK) return result;

            // The name is sent inside double quotes on a single command line, so a quote or line
            // break would end the argument or start a new command; such names are refused before
            // anything is sent.
            if (sourceName != null && sourceName.IndexOfAny(new char[] { '"', '\r', '\n' }) >= 0)
                return CommandStatus.InvalidParameters;

            return ErrorFromResult(SendCommand(@"CreateSource """ + sourceName + @""" " + type));
        }

        /// <summary>
        /// Retrieve all source names
        /// </summary>
        /// <param name="sources">Array with all source names</param>
        /// <returns>OK on success else failure</returns>
        public CommandStatus GetSources(out string[] sources)
        {
            // The Source command reply is expected to hold one quoted source name per line.
            string rtn = SendCommand(@"Source");
            CommandStatus status = ErrorFromResult(rtn);
            // ErrorFromResult reports UnknownError for a reply that carries no recognised status,
            // and this method treats that as the normal data reply; any other status, OK included,
            // is returned as the result.
            if (status != CommandStatus.UnknownError)
            {
                sources = null;
                return status;
            }

            // Splitting on the quote character as well as line breaks strips the quotes around
            // each name, so a line like "Camera 1" yields Camera 1; a name containing a quote
            // would be cut in two.
            sources = rtn.Split(new char[] { '\r', '\n', '\"' }, StringSplitOptions.RemoveEmptyEntries);
            // Sorting here is what makes the binary search in GetSource valid; removing it would
            // make lookups fail at random.
            Array.Sort(sources);
            return CommandStatus.OK;
        }


        /// <summary>
        /// Search a source by its name
        /// </summary>
        /// <param name="sourceName">Source name</param>
        /// <param name="source">Source object</param>
        /// <returns>OK on success else failure</returns>
        public CommandStatus GetSource(string sourceName, out Source source)
        {
            source = null;
            string[] sources;
            if (GetSources(out sources) == CommandStatus.OK)
            {
                // The lookup is case-insensitive under the current culture, so "Clock" finds a
                // source listed as "clock", and the Source is built with the caller's spelling
                // rather than the stored one.
                System.Collections.CaseInsensitiveComparer comparer = new System.Collections.CaseInsensitiveComparer(System.Globalization.CultureInfo.CurrentCulture);

                // Array.BinarySearch only finds a match when the array is sorted in an order
                // consistent with this comparer; GetSources sorts with the default culture
                // comparison, so the two orders must stay compatible or existing names can be
                // missed.
                if (Array.BinarySearch(sources, sourceName, comparer) >= 0)
                {
                    source = new Source(this, sourceName);
                    return CommandStatus.OK;
                }
            }

            return CommandStatus.NotFound;
        }

        #endregion Source
    }
}
