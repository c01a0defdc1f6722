using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Drawing;
using System.Globalization;
using System.Text;

namespace NetworkAPI
{
    public partial class Appliance
    {
        #region Constants
        /// <summary>
        /// Text for the muted state.
        /// </summary>
        public const string Muted = "Muted";

        /// <summary>
        /// Text for the unmuted state.
        /// </summary>
        public const string Unmuted = "Unmuted";
        #endregion Constants

        #region Public Constructors
        /// <summary>
        /// Initializes a new instance of the Appliance class.
        /// </summary>
        public Appliance()
        {
            // The default timeout of 30000 ms gives about 300 polls of 100 ms in Connect. This
            // constructor leaves the address null and the port 0.
            this.ConnectionTimeout = 30000;
        }

        /// <summary>
        /// Initializes a new instance of the Appliance class.
        /// </summary>
        /// <param name="address">IP address of the unit.</param>
        public Appliance(string address)
            : this(address, 23)
        {
        }

        /// <summary>
        /// Initializes a new instance of the Appliance class.
        /// </summary>
        /// <param name="address">IP address of the unit.</param>
        /// <param name="port">Port for the connection.</param>
        public Appliance(string address, int port)
            : this(address, port, ConnectionType.Telnet)
        {
        }

        /// <summary>
        /// Initializes a new instance of the Appliance class.
        /// </summary>
        /// <param name="address">IP address of the unit.</param>
        /// <param name="port">Port for the connection.</param>
        /// <param name="connectType">Type of the connection.</param>
        public Appliance(string address, int port, ConnectionType connectType)
        {
            // Same default timeout as the parameterless constructor. The overloads above fill in
            // port 23 and Telnet.
            this.ConnectionTimeout = 30000;
			this.address = address;
            this.port = port;
            this.connectionType = connectType;
        }

        #endregion Public Constructors

        #region Events
        /// <summary>
        /// Event that is triggered when disconnected from the unit.
        /// </summary>
        public event EventHandler Disconnected;
        /// <summary>
        /// Event that is triggered when connected to the unit.
        /// </summary>
        public event EventHandler Connected;

        #endregion Events

        #region IConnectionInterface Event Handling
        /// <summary>
        /// Event triggered just prior to a command being sent to the unit
        /// </summary>
        public event SendEventHandler SendEvent;

        /// <summary>
        /// Event triggered after a command is returned from the unit
        /// </summary>
        public event ReceiveEventHandler ReceiveEvent;

        #endregion IConnectionInterface Event Handling

        #region Public Properties

        /// <summary>
        /// Function time to wait for a response from initial connection to unit (in ms)
        /// </summary>
        public int ConnectionTimeout { get; set; }

        /// <summary>
        /// IP address of the unit. Setting the address will close the connection.
        /// </summary>
        public string Address
        {
            get
            {
                return this.address;
            }

            set
            {
                this.address = value;

                // The new address takes effect only on the next Connect. Nothing reconnects here.
                if (this.IsConnected)
                {
                    this.Disconnect();
                }
            }
        }

        /// <summary>
        /// Port of the unit. Setting the port will close the connection.
        /// </summary>
        public int Port
        {
            get
            {
                return this.port;
            }

            set
            {
                this.port = value;

                // The new port takes effect only on the next Connect.
                if (this.IsConnected)
                {
                    this.Disconnect();
                }
            }
        }

        /// <summary>
        /// Type of Connection Used. Setting the type will close the connection.
        /// </summary>
        public ConnectionType ConnectType
        {
            get
            {
                return this.connectionType;
            }

            set
            {
                this.connectionType = value;

                // Connect(password) uses this type, while Connect(password, type) overwrites it.
                if (this.IsConnected)
                {
                    this.Disconnect();
                }
            }
        }

        /// <summary>
        /// True if connected to a unit.
        /// </summary>
        public bool IsConnected
        {
            get
            {
                if (this.connectionClient != null && 
                    this.connectionClient.IsConnected)
                {
                    return true;
                }
                
                return false;
            }
        }

        /// <summary>
        /// True if ready to send commands.
        /// </summary>
        public bool IsReady
        {
            get
            {
                return IsConnected && this.isReady;
            }
        }

        /// <summary>
        /// True if unit is on the local host.
        /// </summary>
        public bool IsLocal
        {
            get
            {
                // Needs a live client. Before Connect or after Disconnect the client is null and
                // this throws.
                return this.connectionClient.IsLocal;
            }
        }

        /// <summary>
        /// Checks to see if Network API has been started in the unit.
        /// Note: Does not check if a license is valid.
        /// </summary>
        public bool IsStarted
        {
            get
            {
                if (!this.IsReady)
                {
                    return false;
                }

                // Each read sends a Status command to the unit. An empty reply or InternalError
                // counts as not started. Only a State of "NotStarted" is false, so a missing State
                // field reads as started.
                string result = this.SendCommand("Status");
                if (result == string.Empty)
                {
                    return false;
                }

                if (ErrorFromResult(result) == CommandStatus.InternalError)
                {
                    return false;
                }

                if (GetField(result, "State").Equals("NotStarted"))
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Checks to see if Network API Scheduler has been started in the unit.
        /// </summary>
        public bool IsSchedulerStarted
        {
            get
            {
                if (!this.IsReady)
                {
                    return false;
                }

                string result = this.SendCommand("Status");
                if (result == string.Empty)
                {
                    return false;
                }

                if (ErrorFromResult(result) == CommandStatus.InternalError)
                {
                    return false;
                }

                // Besides the Scheduler state, all three scheduler capabilities must be supported.
                if (GetField(result, "Scheduler").Equals("NotStarted") || 
                    GetField(result, "Scheduler").Equals("Undefined") ||
                    this.capabilities.IsSupported(Capability.Scheduler_Control) != CommandStatus.OK ||
                    this.capabilities.IsSupported(Capability.Scheduler_Layout) != CommandStatus.OK ||
                    this.capabilities.IsSupported(Capability.Scheduler_Window) != CommandStatus.OK)
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Checks to see if the unit has the OPX Board installed
        /// </summary>
        public bool IsOpxBoard
        {
            get
            {
                // True only when capabilities are known and IPSource is the only source type,
                // among those listed, that the unit supports.
                return (this.capabilities.Supported &&
                        this.capabilities.IsSupported(Capability.Source_Application) != CommandStatus.OK &&
                        this.capabilities.IsSupported(Capability.Source_HTML) != CommandStatus.OK &&
                        this.capabilities.IsSupported(Capability.Source_Image) != CommandStatus.OK &&
                        this.capabilities.IsSupported(Capability.Source_Input) != CommandStatus.OK &&
                        this.capabilities.IsSupported(Capability.Source_VLC) != CommandStatus.OK &&
                        this.capabilities.IsSupported(Capability.Source_IPSource) == CommandStatus.OK);
            }
        }

        /// <summary>
        /// Checks to see if the unit's NTP is enabled.
        /// </summary>
        public bool IsNTPEnabled
        {
            get
            {
                // Unlike IsStarted, this sends without checking IsReady. Only the exact text "YES"
                // counts as enabled.
                string dateTime = this.SendCommand("GetDateTime");

                if (GetField(dateTime, "NTP Enabled") == "YES")
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Reference to the NetworkAPICapabilities object for querying capability.
        /// </summary>
        public Appliance.NetworkAPICapabilities Capabilities
        {
            get
            {
                return this.capabilities;
            }
        }
        
        /// <summary>
        /// Specifies whether to use IPv6.
        /// </summary>
        public bool IsIpv6 { get; set; }
        
        #endregion Public Properties

        #region Public Static Methods

        /// <summary>
        /// Converts text to Enum.
        /// </summary>
        /// <typeparam name="T">Type of Enum.</typeparam>
        /// <param name="input">Text to convert.</param>
        /// <param name="defaultValue">Default value if conversion fails</param>
        public static T EnumTryParse<T>(string input, T defaultValue) where T : struct
        {
            T value;
            // The match ignores case. Enum.TryParse also accepts numeric text, even for values the
            // enum does not define.
            if (Enum.TryParse(input, true, out value))
            {
                return value;
            }
            return defaultValue;
        }

        /// <summary>
        /// Returns the value of a specified field from a specified text.
        /// </summary>
        /// <param name="text">In the text to extract the field from.</param>
        /// <param name="field">The field name to extract.</param>
        public static string GetField(string text, string field)
        {
            // Only "\r\n" and "\n\r" split lines, so a reply using bare "\n" is treated as one
            // line. The key before the first colon is matched by case-insensitive prefix, and the
            // first matching line wins. The value is everything after that colon, trimmed. Returns
            // empty when no line matches. A null text throws.
            foreach (string line in text.Split(new string[] { "\r\n", "\n\r" }, StringSplitOptions.RemoveEmptyEntries))
            {
                int pos = line.IndexOf(":");

                if (pos > -1 && line.Substring(0, pos).StartsWith(field, StringComparison.OrdinalIgnoreCase))
                {
                    return line.Substring(pos + 1).Trim();
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Checks to see if the source name is valid.
        /// </summary>
        /// <param name="sourceName">Source name to validate.</param>
        public static bool IsValidSourceName(string sourceName)
        {
            return IsValidName(sourceName);
        }

        /// <summary>
        /// Checks to see if the layout name is valid.
        /// </summary>
        /// <param name="layoutName">Layout name to validate.</param>
        public static bool IsValidLayoutName(string layoutName)
        {
            return IsValidName(layoutName);
        }

        /// <summary>
        /// Checks to see if the rtsp server name is valid.
        /// </summary>
        /// <param name="rtspServerName">Rtsp server name to validate.</param>
        public static bool IsValidRtspServerName(string rtspServerName)
        {
            return IsValidName(rtspServerName);
        }

        /// <summary>
        /// Checks to see if the streaming server name is valid.
        /// </summary>
        /// <param name="streamingServerName">Streaming server name to validate.</param>
        public static bool IsValidStreamingServerName(string streamingServerName)
        {
            return IsValidName(streamingServerName);
        }

        /// <summary>
        /// Checks to see if the encoder name is valid.
        /// </summary>
        /// <param name="encoderName">Encoder name to validate.</param>
        public static bool IsValidEncoderName(string encoderName)
        {
            return IsValidName(encoderName);
        }

        /// <summary>
        /// Checks to see if the recording name is valid.
        /// </summary>
        /// <param name="recordingName">Recording name to validate.</param>
        public static bool IsValidRecordingName(string recordingName)
        {
            return IsValidName(recordingName);
        }
        #endregion Public Static Methods

        #region Public Methods
        /// <summary>
        /// Connects to the unit. Uses the last used password.
        /// </summary>
        public CommandStatus Connect()
        {
            return this.Connect(lastUsedPassword);
        }

        public CommandStatus Connect(string password)
        {
            return this.Connect(password, this.connectionType);
        }

        /// <summary>
        /// Connects to the unit with a specified password.
        /// </summary>
        public CommandStatus Connect(string password, ConnectionType type)
        {
            // Serializes connection attempts. Disconnect does not take this lock.
            lock (this.lockConnectionObject)
            {
                // One time budget covers both waiting for the link and waiting for the first
                // prompt, polled in 100 ms steps. The default 30000 allows about 300 polls.
                int connectionTime = this.ConnectionTimeout; 
                
                // Already connected means OK is returned at once, with no new login and the
                // password argument ignored.
                while (!IsConnected)
                {
                    this.isReady = false;
                    // Stored before the attempt, so a failed attempt still replaces the password
                    // that Connect() reuses.
                    this.lastUsedPassword = password;
                    this.connectionType = type;
                    // Cancellation is honored only while waiting for the link. The flag is cleared
                    // at the start of each attempt and again when consumed.
                    this.connectionAttemptCanceled = false;
                    
                    try
                    {
                        // setup connection interface
                        this.ConnectionInitialize(type);

                        // start connection attempt
                        this.connectionClient.Connect(address, port);
                        
                        // wait for the connection attempt to finish, with a timeout
                        do
                        {
                            // was attempt canceled
                            if (this.connectionAttemptCanceled)
                            {
                                this.connectionAttemptCanceled = false;
                                return CommandStatus.ConnectionCanceled;
                            }

                            // did attempt timeout
                            if (connectionTime <= 0 || 
                               (this.connectionClient.IsConnectionAttemptComplete && 
                                !this.connectionClient.IsConnected))
                            {
                                // timeout or unable to connect
                                return CommandStatus.UnableToConnect;
                            }

                            // sleep a little and check again
                            Thread.Sleep(100);
                            connectionTime -= 100;

                        } while (this.connectionClient == null || 
                                 !this.connectionClient.IsConnected);


                        // now we are connected
                        if (this.Connected != null && this.IsConnected)
                        {
                            // Raised when the link is up but before login, so handlers cannot rely
                            // on IsReady.
                            this.Connected(this, new EventArgs());
                        }

                        StringBuilder result = new StringBuilder();


                        // receive until the password or the ready prompt is returned, with a timeout
                        do
                        {
                            // Reads until the trimmed text ends in ':' (a prompt such as
                            // "Password:") or '>' (the ready prompt).
                            result.Append(this.connectionClient.Receive()); 
                            Thread.Sleep(100);
                            connectionTime -= 100;
                            if (connectionTime <= 0)
                            {
                                // timeout or unable to connect
                                this.Disconnect();
                                return CommandStatus.UnableToConnect;
                            }
                        } while (!result.ToString().Trim().EndsWith(":") && 
                                 !result.ToString().Trim().EndsWith(">"));
                        
                        // is connected?
                        if (!IsConnected)
                        {
                            // If the link dropped while reading the prompt, the attempt restarts
                            // with a fresh connection interface. It uses whatever is left of
                            // connectionTime, which is not reset.
                            continue;
                        }

                        // password required?
                        if (result.ToString().TrimEnd().EndsWith("Password:"))
                        {
                            // send password
                            this.connectionClient.Send(password + "\r\n");

                            // Discards the password prompt so that the check below sees only the
                            // reply to the password.
                            result = new StringBuilder();

                            // did the received text end in Ready or Password?    
                            do
                            {
                                result.Append(this.connectionClient.Receive());
                                Thread.Sleep(100);
                                connectionTime -= 100;
                                if (connectionTime <= 0)
                                {
                                    // timeout or link closed after the password was sent
                                    this.Disconnect();
                                    return CommandStatus.UnableToConnect;
                                }
                            } while (!result.ToString().Trim().EndsWith(":") && 
                                     !result.ToString().Trim().EndsWith(">"));
                        }

                        // check for the ready prompt
                        if (result.ToString().TrimEnd().EndsWith(">"))
                        {
                            this.isReady = true;
                            // Rebuilt on every successful login with this instance passed in.
                            // Until then the field holds the instance from its initializer.
                            this.capabilities = new NetworkAPICapabilities(this);
                            
                            return CommandStatus.OK;
                        }
                        else
                        {
                            // invalid password
                            this.Disconnect();
                            return CommandStatus.InvalidPassword;
                        }
                    }
                    catch
                    {
                    }

                    // unable to connect
                    return CommandStatus.UnableToConnect;
                }

                return CommandStatus.OK;
            }
        }

        /// <summary>
        /// Disconnects from the unit.
        /// </summary>
        public CommandStatus Disconnect()
        {
            // Cleared first so IsReady is false before the link is torn down.
            this.isReady = false;

            if (this.connectionClient != null)
            {
                this.connectionClient.Disconnect();
                // Unhooked so the old client can no longer re-raise send and receive events on
                // this instance.
                this.connectionClient.ReceiveEvent -= this.ReceiveEvent_ReFire;
                this.connectionClient.SendEvent -= this.SendEvent_ReFire;
                this.connectionClient = null;
            }

            // Raised even when there was no client to close.
            if (this.Disconnected != null)
            {
                this.Disconnected(this, EventArgs.Empty);
            }

            return CommandStatus.OK;
        }

        /// <summary>
        /// Returns the size of the output layout in layout (W X H).
        /// </summary>
        /// <param name="layoutSize">Output layout.</param>
        public CommandStatus GetOutputLayout(out Size layoutSize)
        {
            layoutSize = new Size();

            string result = SendCommand("Output");
            
            CommandStatus status;
            // Query replies count as data only when ErrorFromResult finds no known status
            // (UnknownError). Any other status is returned as-is and the out value stays at its
            // default.
            if (CommandStatus.UnknownError != (status = ErrorFromResult(result)))	
			{
			    return status;
			}

            // Expects "CxR" with a lowercase x. For example, "2x2" gives Size(2,2). Anything else,
            // including an empty field, ends in InternalError.
            string[] sizeArray = GetField(result, "OutputLayout").Split(new char[] { 'x' });

            try
            {
                layoutSize = new Size(Convert.ToInt32(sizeArray[0]), Convert.ToInt32(sizeArray[1]));
            }
            catch
            {
                return CommandStatus.InternalError;
            }

            return CommandStatus.OK;
        }

        /// <summary>
        /// Sets the size of the output layout in layout W x H.
        /// </summary>
        /// <param name="layoutSize">Size of the output layout.</param>
        public CommandStatus SetOutputLayout(Size layoutSize)
        {
            CommandStatus status;

            // verify it is supported
            if (CommandStatus.OK != (status = this.capabilities.IsSupported(Capability.OutputLayouts)))
            {
                return status;
            }

            // Sends for example "SetOutputLayout 2x2".
            string commandString = "SetOutputLayout " + layoutSize.Width.ToString() + "x" + layoutSize.Height.ToString();

            return ErrorFromResult(this.SendCommand(commandString));
        }

        /// <summary>
        /// Sets the size of the output layout in layout W x H with horizontal and vertical bezel.
        /// </summary>
        /// <param name="layoutSize">Size of the output layout.</param>
        /// <param name="horizontalBezel">Horizontal bezel in pixels.</param>
        /// <param name="verticalBezel">Vertical bezel in pixels.</param>
        public CommandStatus SetOutputLayout(Size layoutSize, int horizontalBezel, int verticalBezel)
        {
            CommandStatus status;

            // verify it is supported
            if (CommandStatus.OK != (status = this.capabilities.IsSupported(Capability.OutputLayouts)))
            {
                return status;
            }
            if (CommandStatus.OK != (status = this.capabilities.IsSupported(Capability.OutputLayout_Bezel)))
            {
                return status;
            }

            // Sends for example "SetOutputLayout 2x2 /HB:10 /VB:10". Bezel values go out
            // unchanged, including zero or negative.
            string commandString = "SetOutputLayout " + layoutSize.Width.ToString() + "x" + layoutSize.Height.ToString() + " /HB:" + horizontalBezel.ToString() + " /VB:" + verticalBezel.ToString();

            return ErrorFromResult(this.SendCommand(commandString));
        }

        /// <summary>
        /// Returns list of output layout sizes in layouts. Use GetOuputLayout() to determine the active layout.
        /// </summary>
        /// <param name="layouts">An array where the supported output layouts W x H will be stored.</param>
        public CommandStatus GetOutputLayouts(out Size[] layouts)
        {
            layouts = null;
            CommandStatus status;

            // verify it is supported
            if (CommandStatus.OK != (status = this.capabilities.IsSupported(Capability.OutputLayouts)))
            {
                return status;
            }

            string result = SendCommand("GetOutputLayouts");
			// A reply that is exactly the text of NotSupported is mapped to Unsupported before the
			// generic error check.
			if (result == CommandStatus.NotSupported.ToString())
			{
                return CommandStatus.Unsupported;
			}

			if (CommandStatus.UnknownError != (status = ErrorFromResult(result)))	
			{
			    return status;
			}
            
            try
            {
                string[] layoutArray = result.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                List<Size> layoutList = new List<Size>(layoutArray.Length);

                foreach (string layout in layoutArray)
                {
                    // Each line must be "CxR" with either case of x. For example, "3X2" gives
                    // Size(3,2). One malformed line fails the whole list with InternalError and
                    // leaves layouts null.
                    string[] sizeArray = layout.Split(new char[] { 'x', 'X' }, StringSplitOptions.RemoveEmptyEntries);

                    layoutList.Add(new Size(Convert.ToInt32(sizeArray[0]), Convert.ToInt32(sizeArray[1])));
                }

                layouts = layoutList.ToArray();
            }
            catch
            {
                return CommandStatus.InternalError;
            }

            return CommandStatus.OK;
        }
        
        /// <summary>
        /// Returns the current resolution of each output in resolution and refresh rate in hertz in refresh.
        /// </summary>
        /// <param name="resolution">Resolution of output.</param>
        /// <param name="refresh">Refresh rate in hertz.</param>
        public CommandStatus GetMode(out Size resolution, out int refresh)
        {
            refresh = 0;
            resolution = new Size(0, 0);
            CommandStatus status;

            if (CommandStatus.OK != (status = this.capabilities.IsSupported(Capability.Output)))
            {
                return status;
            }

            string message = this.SendCommand("Output");

            if (CommandStatus.UnknownError != (status = ErrorFromResult(message)))	
			{
			    return status;
			}
            
            try
            {
                // Splits the Mode field on 'x' and '@'. For example, "1920x1080@60" gives
                // 1920x1080 at 60 Hz. Extra text after the rate makes the conversion fail and
                // returns InternalError.
                string[] result = GetField(message, "Mode").Split(new char[] { 'x', '@' });

                resolution = new Size(Convert.ToInt32(result[0]), Convert.ToInt32(result[1]));
                refresh = Convert.ToInt32(result[2]);
            }
            catch
            {
                return CommandStatus.InternalError;
            }

            return CommandStatus.OK;
        }

        /// <summary>
        /// Sets the mode (resolution and refresh rate) of each output based on modeIndex. See the GetModes topic for further details.
        /// </summary>
        /// <param name="modeIndex">Index of mode.</param>
        public CommandStatus SetMode(int modeIndex)
        {
            CommandStatus status;

            // verify it is supported
            if (CommandStatus.OK != (status = this.capabilities.IsSupported(Capability.Modes)))
            {
                return status;
            }

            string commandString = "SetMode " + modeIndex.ToString();

            return ErrorFromResult(this.SendCommand(commandString));
        }

        /// <summary>
        /// Sets the mode (resolution and refresh rate) of each output based on modeIndex. See the GetModes topic for further details.
        /// </summary>
        /// <param name="modeIndex">Index of mode.</param>
        /// <param name="colorDecimation">Color Decimation.</param>
        /// <param name="tenBitModeEnabled">Enable TenBitMode.</param>
        public CommandStatus SetMode(int modeIndex, int colorDecimation, bool tenBitModeEnabled)
        {
            CommandStatus status;

            // verify it is supported
            if (CommandStatus.OK != (status = this.capabilities.IsSupported(Capability.Modes)))
            {
                return status;
            }
            if (CommandStatus.OK != (status = this.capabilities.IsSupported(Capability.Mode_ColorDecimation)))
            {
                return status;
            }
            // All three capabilities are required even when ten-bit mode is off.
            if (CommandStatus.OK != (status = this.capabilities.IsSupported(Capability.Mode_TenBitMode)))
            {
                return status;
            }

            // Sends for example "SetMode 3 /CD:2", with " /10Bit" appended only when enabled.
            string commandString = "SetMode " + modeIndex.ToString() + " /CD:" + colorDecimation.ToString();
            if (tenBitModeEnabled == true)
                commandString += " /10Bit";

            return ErrorFromResult(this.SendCommand(commandString));
        }

        /// <summary>
        /// Gets modes for an output, each containing output dimensions and refresh rate.
        /// Use the GetMode function to determine current dimensions and refresh rate.
        /// Use the SetMode function to set the dimensions and refresh rate.
        /// </summary>
        /// <param name="modes">An array where the modes will be stored.</param>
        public CommandStatus GetModes(out string[] modes)
        {
            modes = null;
            CommandStatus status;

            // verify it is supported
            if (CommandStatus.OK != (status = this.capabilities.IsSupported(Capability.Modes)))
            {
                return status;
            }

            string result = this.SendCommand("GetModes");

            if (CommandStatus.UnknownError != (status = ErrorFromResult(result)))
            {
                return status;
            }

            try
            {
                // One mode per non-empty line. Index positions in this array are what SetMode's
                // modeIndex refers to only if the unit lists them in that order.
                modes = result.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            }
            catch
            {
                return CommandStatus.InternalError;
            }

            return CommandStatus.OK;
        }

        /// <summary>
        /// Gets the total size of the active output (resolution of output * output layout)
        /// </summary>
        /// <param name="totalSize">observed size</param>
        public CommandStatus GetTotalSize(out Size totalSize)
        {
            totalSize = new Size();

            string result = this.SendCommand("Output");

            CommandStatus status;
            if (CommandStatus.UnknownError != (status = ErrorFromResult(result)))
            {
                return status;
            }
            

                                                                                
            // Check if the result contains multiple displays
            // Use the build in displays instead of the array elements
            // and then use position index 0 as the position of the leftest and topest display
            // and take the position indexes of this display and adding the total size, to get 
            // the outer dimensions of the video wall. 
            if (result.Contains("Display"))
                {
                // Every chunk after splitting on "Display" must carry a two-part "Position: x,y".
                // Any text before the first "Display" is skipped. A chunk without one makes the
                // whole call return InternalError.
                string[] displayBlocks = result.Split(new string[] { "Display" }, StringSplitOptions.RemoveEmptyEntries);
                List<Point> oDisplayPointList = new List<Point>();
                                                                    
                foreach (string Display in displayBlocks.Skip(result.StartsWith("Display") ? 0 : 1))
                    {
                        string[] sizePosArray = GetField(Display, "Position").Split(new char[] { ',' });
                        if (sizePosArray.Length == 2)
                        {
                            try
                            {
                                Point oPointTmp = new Point(Convert.ToInt32(sizePosArray[0]), Convert.ToInt32(sizePosArray[1]));
                                oDisplayPointList.Add(oPointTmp);
                                
                                // Because the "negative" indexes are unknown
                                //   we must use the rightest and bottommost displays
                                //   of each single displays
                                //   and get the width and height of the biggest indexes
                                // So we add the known total size
                                //   to get the rightest and bottommost maximum
                                string[] sizeTotalSize = GetField(Display, "TotalSize").Split(new char[] {'x'});
                                int nPointX = Convert.ToInt32(sizeTotalSize[0]) + oPointTmp.X;
                                int nPointY = Convert.ToInt32(sizeTotalSize[1]) + oPointTmp.Y;
                                oDisplayPointList.Add(oPointTmp);
                                        
                                Point oNewPoint2 = new Point(nPointX, nPointY);
                                oDisplayPointList.Add(oNewPoint2);
                            }
                            catch
                            {
                                return CommandStatus.InternalError;
                            }
                        }
                        else
                        {
                            // Something is wrong, Position should have x and y indexes...  
                            return CommandStatus.InternalError;
                        }
                    }
                        
                // Find the minimum and maximum of all x and y indexes in the position list
                // and calculate the difference between them
                int nXMin, nXMax, nYMin, nYMax;
                // Seeds min and max from the first collected point rather than zero, so walls
                // lying entirely at positive coordinates are not stretched back to the origin.
                nXMin = oDisplayPointList.ElementAt(0).X;
                nYMin = oDisplayPointList.ElementAt(0).Y;
                nXMax = oDisplayPointList.ElementAt(0).X;
                nYMax = oDisplayPointList.ElementAt(0).Y;
                foreach (Point oPoint in oDisplayPointList)
                {
                    nXMax = Math.Max(nXMax, oPoint.X);
                    nYMax = Math.Max(nYMax, oPoint.Y);
                                
                    nXMin = Math.Min(nXMin, oPoint.X);
                    nYMin = Math.Min(nYMin, oPoint.Y);
                }
                                
                // Width is max X minus min X, and height likewise. For example, a display at 0,0
                // and another at -1920,0, each with TotalSize 1920x1080, give points (0,0),
                // (1920,1080), (-1920,0) and (0,1080). That yields 1920 - (-1920) = 3840 wide and
                // 1080 - 0 = 1080 high.
                totalSize = new Size(nXMax - nXMin, nYMax - nYMin);
                }                                                                                   
                else
                {
                    // A single-output reply carries "TotalSize: WxH", which is used directly.
                    // Without that field, the size is built from mode times layout. For example,
                    // mode 1920x1080 with layout 2x2 gives 3840x2160.
                    string layoutSize = GetField(result, "TotalSize");
                    if (layoutSize != String.Empty)
                    {
                        if (result.Contains("Display") == false)
                        {
                            // Convert the string to the dimension, like
                            // - 720x480 @30
                            // - 1920*1080@60
                            string[] sizeFields = layoutSize.Split(new char[] { 'x' });

                            try
                            {
                                totalSize = new Size(Convert.ToInt32(sizeFields[0]), Convert.ToInt32(sizeFields[1]));
                            }
                            catch
                            {
                                return CommandStatus.InternalError;
                            }
                        }
                        else
                        {
                            // For more then 1 display and related layout to get the correct total size, we have to perform more logic here



                            // Check if the result contains multiple displays or not
                            // The new parameter separates the single display output by "Display", like
                            //      "Display 1,1 Position 0,0 Window Mode 1920x1080@60-DMT-CEA 16:9 TotalSize 3840x2160 OutputLayout 2x2";
                            string[] displayBlocks = result.Split(new string[] { "Display" }, StringSplitOptions.None);

                            // initialize required variables
                            string sizeTotalSize = String.Empty;
                            string sizePosition = String.Empty;

                            int number_to_min_x = 0;
                            int number_to_max_x = 0;
                            int number_to_min_y = 0;
                            int number_to_max_y = 0;
                            foreach (string display in displayBlocks)
                            {
                                sizeTotalSize = GetField(display, "TotalSize");
                                sizePosition = GetField(display, "Position");
                                if (sizeTotalSize != String.Empty && sizePosition != String.Empty)
                                {
                                    string[] layoutSizeArray = sizeTotalSize.Split(new char[] { 'x' }, StringSplitOptions.None);
                                    string[] positionSizeArray = sizePosition.Split(new char[] { ',' }, StringSplitOptions.None);

                                    try
                                    {
                                        // search the possible smallest 
                                        if (Convert.ToInt32(positionSizeArray[0]) < number_to_min_x)
                                            number_to_min_x = Convert.ToInt32(positionSizeArray[0]);
                                        if (Convert.ToInt32(positionSizeArray[1]) < number_to_min_y)
                                            number_to_min_y = Convert.ToInt32(positionSizeArray[1]);


                                        // search the possible biggest
                                        if (Convert.ToInt32(positionSizeArray[0]) + Convert.ToInt32(layoutSizeArray[0]) > number_to_max_x)
                                            number_to_max_x = Convert.ToInt32(positionSizeArray[0]) + Convert.ToInt32(layoutSizeArray[0]);
                                        if (Convert.ToInt32(positionSizeArray[1]) + Convert.ToInt32(layoutSizeArray[1]) > number_to_max_y)
                                            number_to_max_y = Convert.ToInt32(positionSizeArray[1]) + Convert.ToInt32(layoutSizeArray[1]);

                                    }
                                    catch
                                    {
                                        return CommandStatus.InternalError;
                                    }
                                }
                            }
                            totalSize = new Size(number_to_max_x - number_to_min_x, number_to_max_y - number_to_min_y);
                        }
                    }
                    else 
                    {
                        Size size;
                        int refresh;
                        status = this.GetMode(out size, out refresh);
                        if (CommandStatus.OK != status)
                        {
                            return status;
                        }

                        Size layoutSizeDefault;
                        status = this.GetOutputLayout(out layoutSizeDefault);
                        if (CommandStatus.OK != status)
                        {
                            return status;
                        }

                        // Layout counts outputs across and down, and mode is the per-output
                        // resolution, so the product is the whole wall in pixels.
                        totalSize = new Size(layoutSizeDefault.Width * size.Width, layoutSizeDefault.Height * size.Height);
                    }
                }

            return CommandStatus.OK;
        }

        /// <summary>
        /// Gets list of monitor positions
        /// </summary>
        public CommandStatus GetMonitorPositions(out List<Rectangle> monitorPositions)
        {
            monitorPositions = new List<Rectangle>();

            CommandStatus status;
            string result;
            int index = 0;
            while (true)
            {
                // Indexes are asked for from 0 upward with no upper bound. The loop ends only when
                // the unit answers InvalidIndex or a reply cannot be parsed.
                result = SendCommand("GetMonitorPosition " + index.ToString());

                if (CommandStatus.InvalidCommand == (status = ErrorFromResult(result)))
                {
                    // A unit that rejects the command goes to the legacy query, whose list
                    // replaces any entries already collected here.
                    return GetMonitorPositionsLegacy(out monitorPositions);
                }

                if (CommandStatus.InvalidIndex == status)
                {
                    // InvalidIndex marks the end of the list, so it counts as success. With no
                    // monitors at all, the list is empty.
                    return CommandStatus.OK;
                }

                // The reply is two corners "x1,y1,x2,y2", converted to origin plus size. For
                // example, "1920,0,3840,1080" gives Rectangle(1920,0,1920,1080).
                string[] rect = result.Split(new char[] { ',' });

                if (rect.Length == 4)
                {
                    try
                    {
                        int x = Convert.ToInt32(rect[0]);
                        int y = Convert.ToInt32(rect[1]);
                        int width = Convert.ToInt32(rect[2]) - x;
                        int height = Convert.ToInt32(rect[3]) - y;

                        monitorPositions.Add(new Rectangle(x, y, width, height));
                    }
                    catch
                    {
                        return CommandStatus.InternalError;
                    }
                }
                else
                {
                    // invalid
                    return CommandStatus.InternalError;
                }

                index++;
            }
        }

        #endregion Public Methods

        #region Source Management

        /// <summary>
        /// Deletes a source.
        /// </summary>
        /// <param name="sourceName">Name of source to delete.</param>
        public CommandStatus DeleteSource(string sourceName)
        {
            return ErrorFromResult(SendCommand("DeleteSource \"" + sourceName + "\""));
        }

        /// <summary>
        /// Creates a source.
        /// </summary>
        /// <param name="sourceName">Name of source to create.</param>
        /// <param name="sourceType">Type of source to create.</param>
        public CommandStatus CreateSource(string sourceName, SourceSettings.SourceType sourceType)
        {
            string type = string.Empty;
            // Source types not handled below keep InvalidParameters and nothing is sent.
            CommandStatus status = CommandStatus.InvalidParameters;

            switch (sourceType)
            {
                case SourceSettings.SourceType.VLC:

                    status = this.capabilities.IsSupported(Capability.Source_VLC);
                    type = status == CommandStatus.OK ? "VLC" : string.Empty;
                    break;

                case SourceSettings.SourceType.Image:

                    status = this.capabilities.IsSupported(Capability.Source_Image);
                    type = status == CommandStatus.OK ? "Image" : string.Empty;
                    break;

                case SourceSettings.SourceType.Application:

                    status = this.capabilities.IsSupported(Capability.Source_Application);
                    type = status == CommandStatus.OK ? "Application" : string.Empty;
                    break;

                case SourceSettings.SourceType.HTML:

                    status = this.capabilities.IsSupported(Capability.Source_HTML);
                    type = status == CommandStatus.OK ? "HTML" : string.Empty;
                    break;

                case SourceSettings.SourceType.IPSource:

                    status = this.capabilities.IsSupported(Capability.Source_IPSource);
                    type = status == CommandStatus.OK ? "IPSource" : string.Empty;
                    break;
            }

            if (CommandStatus.OK != status)
            {
                return status;
            }

            // Sends for example CreateSource "Lobby" VLC, with the name wrapped in double quotes.
            return ErrorFromResult(SendCommand("CreateSource \"" + sourceName + "\" " + type));
        }

        /// <summary>
        /// Returns the list of source names/objects in sources.
        /// </summary>
        /// <param name="sources">List of source names.</param>
        public CommandStatus GetSources(out string[] sources)
        {
            string result = SendCommand("Source");

            CommandStatus status;
            if (CommandStatus.UnknownError != (status = ErrorFromResult(result)))
            {
                sources = null;
                return status;
            }

            // Splitting on quotes as well as line breaks leaves bare names, for example "Lobby"
            // becomes Lobby.
            sources = result.Split(new char[] { '\r', '\n', '"' }, StringSplitOptions.RemoveEmptyEntries);

            // sort of list
            Array.Sort(sources);

            return CommandStatus.OK;
        }

        /// <summary>
        /// Returns the source object specified by sourceName
        /// </summary>
        /// <param name="sourceName">Name of source.</param>
        /// <param name="source">Reference to source.</param>
        public CommandStatus GetSource(string sourceName, out Source source)
        {
            source = null;

            string[] sources;

            // Any failure from GetSources is reported as NotFound.
            if (CommandStatus.OK == this.GetSources(out sources))
            {
                CaseInsensitiveComparer comp = new CaseInsensitiveComparer(CultureInfo.CurrentCulture);

                // The search ignores case, so a differently cased name still finds the source. The
                // Source is then built with the name as the caller gave it.
                if (Array.BinarySearch(sources, sourceName, comp) >= 0)
                {
                    source = new Source(this, sourceName);

                    return CommandStatus.OK;
                }
            }

            return CommandStatus.NotFound;
        }

        #endregion Source Management

        #region Private Members
        private object lockObject = new object();
        private object lockConnectionObject = new object();
        private string lastUsedPassword = string.Empty;
        private bool connectionAttemptCanceled;

        // Network API Capabilities
        private Appliance.NetworkAPICapabilities capabilities = new Appliance.NetworkAPICapabilities();

        // Connection Interface
        private string address;
        private int port;
        private Appliance.ConnectionType connectionType;
        private IConnectionInterface connectionClient;
        /// <summary>
        /// Set only after the ready prompt. IsReady also requires a live link.
        /// </summary>
        private bool isReady;

        /// <summary>
        /// Event triggered just prior to a command being sent to the unit
        /// </summary>
        public event EventHandler SendingCommandBegin = delegate { };

        /// <summary>
        /// Event triggered after a command is returned from the unit
        /// </summary>
        public event EventHandler SendingCommandEnd = delegate { };
        #endregion Private Members
    }
}
