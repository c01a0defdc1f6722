/*
 * Drives a networked appliance over a text command connection, which is Telnet on port 23 unless
 * another type or port is given. It connects, answers an optional password prompt, then sends text
 * commands and parses the replies into sizes, modes, monitor rectangles and source lists. Connect
 * creates the client and waits for it. On seeing a '>' prompt it marks the appliance ready and
 * builds the capability set that many command methods check before sending anything. Replies pass
 * through ErrorFromResult, and GetField pulls 'Name: value' lines out of them. Changing address,
 * port or connection type while connected disconnects, and Disconnect drops the client and raises
 * Disconnected.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Threading;

namespace NetworkAPI
{
	public partial class Appliance
	{
		/// <summary>
		/// Leaves address null, port 0 and connectionType at its enum default, so set Address, Port
		/// and ConnectType before calling Connect.
		/// </summary>
		public Appliance() {}

		/// <summary>
		/// Uses port 23 and, through the next overload, a Telnet connection.
		/// </summary>
		public Appliance(string address) : this(address, 23) {}
		public Appliance(string address, int port) : this(address, port, ConnectionType.Telnet) {}
		/// <summary>
		/// Only stores the settings; no connection is made until Connect is called.
		/// </summary>
		public Appliance(string address, int port, ConnectionType connectType)
		{
			this.address = address;
			this.port = port;
			this.connectionType = connectType;
		}

		#region Event Handlers

		// Fired when communications with the appliance has been lost
		public event EventHandler Disconnected
		{
			// Adds without a lock. It combines the handler with the delegate it read and publishes
			// the result only if the field still holds that delegate. If another thread changed
			// the field meanwhile, CompareExchange returns the newer delegate and the loop retries
			// on it, so no concurrent add or remove is lost.
			add
			{
				EventHandler handler;
				EventHandler current = disconnectedHandlers;
				do
				{
					handler = current;
					EventHandler newHandler = (EventHandler)Delegate.Combine(handler, value);
					current = System.Threading.Interlocked.CompareExchange(ref disconnectedHandlers, newHandler, handler);
				} while (current != handler);
			}
			// Same retry loop as add, using Delegate.Remove; removing a handler that was never
			// added leaves the delegate unchanged.
			remove
			{
				EventHandler handler;
				EventHandler current = disconnectedHandlers;
				do
				{
					handler = current;
					EventHandler newHandler = (EventHandler)Delegate.Remove(handler, value);
					current = System.Threading.Interlocked.CompareExchange(ref disconnectedHandlers, newHandler, handler);
				} while (current != handler);
			}
		}
		
		// Fired when communications with the appliance has been established
		public event EventHandler Connected
		{
			// Same compare-and-swap add and remove as Disconnected, applied to connectedHandlers.
			add
			{
				EventHandler handler;
				EventHandler current = connectedHandlers;
				do
				{
					handler = current;
					EventHandler newHandler = (EventHandler)Delegate.Combine(handler, value);
					current = System.Threading.Interlocked.CompareExchange(ref connectedHandlers, newHandler, handler);
				} while (current != handler);
			}
			remove
			{
				EventHandler handler;
				EventHandler current = connectedHandlers;
				do
				{
					handler = current;
					EventHandler newHandler = (EventHandler)Delegate.Remove(handler, value);
					current = System.Threading.Interlocked.CompareExchange(ref connectedHandlers, newHandler, handler);
				} while (current != handler);
			}
		}

		// Fired when a command is being sent to the appliance
		public event EventHandler SendingCommandBegin
		{
			// Same pattern on commandSending, which starts as a no-op delegate.
			add
			{
				EventHandler handler;
				EventHandler current = commandSending;
				do
				{
					handler = current;
					EventHandler newHandler = (EventHandler)Delegate.Combine(handler, value);
					current = System.Threading.Interlocked.CompareExchange(ref commandSending, newHandler, handler);
				} while (current != handler);
			}
			remove
			{
				EventHandler handler;
				EventHandler current = commandSending;
				do
				{
					handler = current;
					EventHandler newHandler = (EventHandler)Delegate.Remove(handler, value);
					current = System.Threading.Interlocked.CompareExchange(ref commandSending, newHandler, handler);
				} while (current != handler);
			}
		}

		// Fired when sending a command to the appliance has completed
		public event EventHandler SendingCommandEnd
		{
			// Same pattern on commandSent2, which starts as a no-op delegate.
			add
			{
				EventHandler handler;
				EventHandler current = commandSent2;
				do
				{
					handler = current;
					EventHandler newHandler = (EventHandler)Delegate.Combine(handler, value);
					current = System.Threading.Interlocked.CompareExchange(ref commandSent2, newHandler, handler);
				} while (current != handler);
			}
			remove
			{
				EventHandler handler;
				EventHandler current = commandSent2;
				do
				{
					handler = current;
					EventHandler newHandler = (EventHandler)Delegate.Remove(handler, value);
					current = System.Threading.Interlocked.CompareExchange(ref commandSent2, newHandler, handler);
				} while (current != handler);
			}
		}

		// Fired when data is being sent to the appliance
		public event SendEventHandler SendEvent
		{
			// Same pattern on commandSent, with the SendEventHandler type.
			add
			{
				SendEventHandler handler;
				SendEventHandler current = commandSent;
				do
				{
					handler = current;
					SendEventHandler newHandler = (SendEventHandler)Delegate.Combine(handler, value);
					current = System.Threading.Interlocked.CompareExchange(ref commandSent, newHandler, handler);
				} while (current != handler);
			}
			remove
			{
				SendEventHandler handler;
				SendEventHandler current = commandSent;
				do
				{
					handler = current;
					SendEventHandler newHandler = (SendEventHandler)Delegate.Remove(handler, value);
					current = System.Threading.Interlocked.CompareExchange(ref commandSent, newHandler, handler);
				} while (current != handler);
			}
		}

		// Fired when data is being received from the appliance
		public event ReceiveEventHandler ReceiveEvent
		{
			// Same pattern on receiveEventDelegate, with the ReceiveEventHandler type.
			add
			{
				ReceiveEventHandler handler;
				ReceiveEventHandler current = receiveEventDelegate;
				do
				{
					handler = current;
					ReceiveEventHandler newHandler = (ReceiveEventHandler)Delegate.Combine(handler, value);
					current = System.Threading.Interlocked.CompareExchange(ref receiveEventDelegate, newHandler, handler);
				} while (current != handler);
			}
			remove
			{
				ReceiveEventHandler handler;
				ReceiveEventHandler current = receiveEventDelegate;
				do
				{
					handler = current;
					ReceiveEventHandler newHandler = (ReceiveEventHandler)Delegate.Remove(handler, value);
					current = System.Threading.Interlocked.CompareExchange(ref receiveEventDelegate, newHandler, handler);
				} while (current != handler);
			}
		}

		#endregion

		#region Delegate Members
		/// <summary>
		/// Backing fields for the events above; Connect and Disconnect invoke the first two
		/// directly after a null check.
		/// </summary>
		private EventHandler disconnectedHandlers;
		private EventHandler connectedHandlers;
		/// <summary>
		/// These two start as empty no-op delegates, so they are non-null from construction, and
		/// outside code never holds that inner delegate to remove it.
		/// </summary>
		private EventHandler commandSending = new EventHandler((param0, param1) => {});
		private EventHandler commandSent2 = new EventHandler((param0, param1) => {});
		private SendEventHandler commandSent;
		private ReceiveEventHandler receiveEventDelegate;

		private static EventHandler changeHandler;
		private static EventHandler staticHandlerTwo;
		private static EventHandler sharedEvent;
		private static EventHandler staticHandlerFour;
		#endregion

		#region Non-delegate Members
		// Muted States
		public const string Muted = "Muted";
		public const string Unmuted = "Unmuted";

		/// <summary>
		/// Milliseconds. Connect spends it in 100 ms steps shared by connecting, reading the prompt
		/// and answering the password, so one attempt polls at most about 300 times.
		/// </summary>
		private const int ConnectionTimeout = 30000;
		#endregion

		#region Member Variables
        private string address;
        /// <summary>
        /// Read by Connect's wait loop; cleared when an attempt starts and again once a cancel has
        /// been acted on.
        /// </summary>
        private bool connectionAttemptCanceled;
        /// <summary>
        /// Updated by every Connect(password, type) call and reused by the parameterless Connect.
        /// </summary>
        private string lastUsedPassword = String.Empty;
        private int port;
        private object lockObject = new object();
        /// <summary>
        /// Serializes Connect calls; Disconnect does not take it.
        /// </summary>
        private object lockConnectionObject = new object();

        private ConnectionType connectionType;
        /// <summary>
        /// Null before the first Connect and after Disconnect; IsConnected treats null as not
        /// connected.
        /// </summary>
        private IConnectionInterface connectionClient;

        /// <summary>
        /// Set only after Connect sees the '&gt;' prompt; cleared at the start of Connect and by
        /// Disconnect.
        /// </summary>
        private bool isReady;
		/// <summary>
		/// Replaced by a set built from this appliance after each successful login.
		/// </summary>
		private NetworkAPICapabilities capabilities = new NetworkAPICapabilities();
		#endregion

		#region Properties

		public string Address
		{
            get
            {
                return this.address;
            }
            // Dropping a live connection makes the next Connect use the new address; nothing
            // reconnects here.
            set
            {
                this.address = value;

                if (IsConnected)
                {
                    Disconnect();
                }
            }
		}

		public int Port
		{
            get
            {
                return this.port;
            }
            // As with Address, a live connection is dropped so the next Connect uses the new port.
            set
            {
                this.port = value;

                if (IsConnected)
                {
                    Disconnect();
                }
            }
		}

        public ConnectionType ConnectType
        {
            get
            {
                return this.connectionType;
            }
            // Drops a live connection; the new type is used by the next Connect that does not pass
            // its own type.
            set
            {
                this.connectionType = value;

                if (IsConnected)
                {
                    Disconnect();
                }
            }
        }

		public bool IsConnected
		{
            get
            {
                if (connectionClient != null && connectionClient.IsConnected)
                {
                    return true;
                }
                return false;
            }
		}

		/// <summary>
		/// Needs both a live client and a finished login, so a link still sitting at the password
		/// prompt is not ready.
		/// </summary>
		public bool IsReady
		{
            get
            {
                return IsConnected && this.isReady;
            }
		}

		/// <summary>
		/// Reports the client's own value, so read it only once Connect has created a client.
		/// </summary>
		public bool IsLocal
        {
            get
            {
                return connectionClient.IsLocal;
            }
        }

        public bool IsStarted
		{
			get
			{
				if (!IsReady)
				{
					// Not connected, we are neither Started nor not Started
					return false;
				}
				// Queries the appliance on every read, so this property costs a round trip.
				string result = SendCommand("Status");

                if (result == String.Empty)
                    return false;

                CommandStatus error = ErrorFromResult(result);
				if (error == CommandStatus.InternalError)
					return false;

				// Any State other than NotStarted counts as started, including an empty value when
				// the field is absent.
				string state = GetField(result, "State");
				if (state.Equals("NotStarted"))
					return false;

				return true;
			}
		}

		public bool IsSchedulerStarted
		{
			get
			{
				if (!IsReady)
				{
					// Not connected, we are neither Started nor not Started
					return false;
				}
				string result = SendCommand("Status");

                if (result == String.Empty)
                    return false;

                CommandStatus error = ErrorFromResult(result);
				if (error == CommandStatus.InternalError)
					return false;

				string state = GetField(result, "Scheduler");
				if (state.Equals("NotStarted") || state.Equals("Undefined"))
					return false;

				// A running scheduler still reads as not started unless all three scheduler
				// capabilities are supported.
				if (capabilities.IsSupported(Capability.Scheduler_Control) != CommandStatus.OK || capabilities.IsSupported(Capability.Scheduler_Layout) != CommandStatus.OK || capabilities.IsSupported(Capability.Scheduler_Window) != CommandStatus.OK)
					return false;

				return true;
			}
		}

		public bool IsOpxBoard
		{
            get
            {
                bool opxBoard = false;

                // True only when capability data is present and IPSource is the one supported
                // source type among the six checked.
                opxBoard = ((capabilities.Supported) &&
                    (capabilities.IsSupported(Capability.Source_Application) != CommandStatus.OK) &&
                    (capabilities.IsSupported(Capability.Source_HTML) != CommandStatus.OK) &&
                    (capabilities.IsSupported(Capability.Source_Image) != CommandStatus.OK) &&
                    (capabilities.IsSupported(Capability.Source_Input) != CommandStatus.OK) &&
                    (capabilities.IsSupported(Capability.Source_VLC) != CommandStatus.OK) &&
                    (capabilities.IsSupported(Capability.Source_IPSource) == CommandStatus.OK));

                return opxBoard;
            }
		}

		public bool IsNTPEnabled
		{
			get
			{
			    string result = SendCommand("GetDateTime");
                // The comparison below is case-sensitive, so 'Yes' or 'yes' gives false.
                string ntpEnabled = GetField(result, "NTP Enabled");

                if (ntpEnabled == "YES")
                {
                    return true;
                }
                return false;
            }
		}

		public NetworkAPICapabilities Capabilities
		{
			get { return capabilities; }
		}

		public bool IsIpv6 { get; set; }
		#endregion Properties

		#region Helpers

		/// <summary>
		/// Parses ignoring case, so 'telnet' matches a member named Telnet; on failure it returns
		/// defaultValue instead of throwing.
		/// </summary>
		public static T EnumTryParse<T>(string input, T defaultValue) where T : struct
		{
			T retVal;
			if (Enum.TryParse<T>(input, true, out retVal))
			{
				return retVal;
			}
			return defaultValue;
		}

        // Gets a string field from the stringified structure output of a Network API command.
        // A field consists of a text description of the field, followed by a ':', ending with a CR LF.
        // Any leading or trailing tabs or spaces are stripped away
        public static string GetField(string text, string field)
        {
            // Only CRLF or LFCR pairs split lines, and empty lines are dropped; a lone LF leaves
            // two lines joined, and their first colon then decides the field.
            string[] textLines = (text.Split(new string[] {"\r\n", "\n\r"}, StringSplitOptions.RemoveEmptyEntries));
            foreach (string textLine in textLines)
            {
                int colonIndex = textLine.IndexOf(":");
                if (colonIndex > -1)
                {
                    string lineField = textLine.Substring(0, colonIndex);
                    // Prefix, case-insensitive match on the untrimmed text before the first colon,
                    // and the first matching line wins. Asking for 'Mode' also matches a
                    // 'ModeList: ...' line that comes earlier, and a line indented before its name
                    // does not match.
                    if (lineField.StartsWith(field, System.StringComparison.OrdinalIgnoreCase))
                    {
                        // The value is everything after the first colon, trimmed: 'Mode:
                        // 1920x1080@60' yields '1920x1080@60', and any later colons stay in the
                        // value.
                        string value = textLine.Substring(colonIndex + 1).Trim();
                        return value;
                    }
                }
            }
            // No match, including for empty text, gives an empty string, which callers such as
            // GetTotalSize test for.
            return string.Empty;
        }

		// Determines if source name is valid
		public static bool IsValidSourceName(string sourceName)
		{
            // All six name checks defer to the same IsValidName rule, so changing it changes them
            // all.
            bool isValid = IsValidName(sourceName);
		    return isValid;
		}
		// Determines if layout name is valid
		public static bool IsValidLayoutName(string layoutName)
		{
		    bool isValid = IsValidName(layoutName);
		    return isValid;
		}
		// Determines if rtspserver name is valid
		public static bool IsValidRtspServerName(string rtspServerName)
		{
		    bool isValid = IsValidName(rtspServerName);
		    return isValid;
		}
		// Determines if streamingserver name is valid
		public static bool IsValidStreamingServerName(string streamingServerName)
		{
		    bool isValid = IsValidName(streamingServerName);
		    return isValid;
		}
		// Determines if encoder name is valid
		public static bool IsValidEncoderName(string encoderName)
		{
		    bool isValid = IsValidName(encoderName);
		    return isValid;
		}
		// Determines if recording name is valid
		public static bool IsValidRecordingName(string recordingName)
		{
		    bool isValid = IsValidName(recordingName);
		    return isValid;
		}
		#endregion Helpers

		#region Abstraction Layer

		// Connect using the last used password
		public CommandStatus Connect()
		{
			return Connect(this.lastUsedPassword);
		}

		// Connect using provided password
		public CommandStatus Connect(string password)
		{
			return Connect(password, this.connectionType);
		}

		// Connect using provided password and connection type
		public CommandStatus Connect(string password, ConnectionType type)
		{
			// Only one connection attempt runs at a time; a second caller blocks here until the
			// first returns.
			lock (lockConnectionObject)
			{
				// Cleared first so IsReady is false throughout the attempt and after every failed
				// exit.
				this.isReady = false;
				this.lastUsedPassword = password;
				this.connectionType = type;
				this.connectionAttemptCanceled = false;
				try
				{
                    // Prepares connectionClient for the chosen type before the Connect call below
                    // uses it.
                    ConnectionInitialize(type);

                    connectionClient.Connect(this.address, this.port);

					int connectionTimeRemaining = ConnectionTimeout;
					do
					{
						// A cancel ends the wait with ConnectionCanceled and is cleared so it does
						// not abort the next attempt.
						if (this.connectionAttemptCanceled)
						{
							this.connectionAttemptCanceled = false;
							return CommandStatus.ConnectionCanceled;
						}
						// Fails when the budget is spent, or as soon as the client reports the
						// attempt finished without a connection rather than waiting out the
						// timeout.
						if (connectionTimeRemaining <= 0 || (this.connectionClient.IsConnectionAttemptComplete && !this.connectionClient.IsConnected))
							return CommandStatus.UnableToConnect;
						// The sleep comes before IsConnected is re-checked, so even an instant
						// connection costs one 100 ms poll.
						Thread.Sleep(100);
						connectionTimeRemaining -= 100;
					} while (this.connectionClient == null || !this.connectionClient.IsConnected);
					// Connected is raised once the link is up, before any login, on this thread
					// and while the connection lock is held.
					if (connectedHandlers != null && this.IsConnected)
                        connectedHandlers(this, new EventArgs());

                    // Reads until the trimmed text ends in ':' (a prompt such as Password:) or '>'
                    // (the command prompt), drawing on the remaining budget. If connecting took 2
                    // s, 28 s remain here.
                    var result = new StringBuilder();
                    do
                    {
                        result.Append(connectionClient.Receive());
                        Thread.Sleep(100);
                        connectionTimeRemaining -= 100;
                        if (connectionTimeRemaining <= 0)
                        {
                            return CommandStatus.UnableToConnect;
                        }

					} while (!result.ToString().Trim().EndsWith(":") && !result.ToString().Trim().EndsWith(">"));

                    // Only a reply ending in 'Password:' gets the password; any other ':' prompt
                    // falls through to InvalidPassword.
                    if (result.ToString().TrimEnd().EndsWith("Password:"))
                    {
                        // Sends the password as one CRLF-terminated line and resets the buffer so
                        // the checks below see only the reply to it.
                        connectionClient.Send(password + "\r\n");
                        result = new StringBuilder();
                        do
                        {
                            result.Append(connectionClient.Receive());
                            // Checks right after each read, so a prompt that arrives at once skips
                            // the sleep.
                            if (result.ToString().Trim().EndsWith(":") || result.ToString().Trim().EndsWith(">"))
                                break;
                            Thread.Sleep(100);
                            connectionTimeRemaining -= 100;
                            if (connectionTimeRemaining <= 0)
                            {
                                return CommandStatus.UnableToConnect;
                            }
                        } while (
                            !result.ToString().Trim().EndsWith(":") && !result.ToString().Trim().EndsWith(">"));
                    }
					// A '>' prompt means logged in. Ready is set and capabilities are rebuilt from
					// this appliance before OK is returned, so capability checks made before this
					// point see the older set.
					if (result.ToString().TrimEnd().EndsWith(">"))
					{
						this.isReady = true;
						capabilities = new NetworkAPICapabilities(this);
						return CommandStatus.OK;
					}
					else
					{
						// Still at a ':' prompt, for example when asked for the password again.
						return CommandStatus.InvalidPassword;
					}
				}
				catch {}
				// Reached after any exception during the attempt; the lock is released when the
				// block exits.
				return CommandStatus.UnableToConnect;
			}
		}

		// Disconnects from the appliance
		public CommandStatus Disconnect()
		{
			// Runs outside the connection lock; clearing isReady first makes IsReady false before
			// the client goes away.
			this.isReady = false;
			if (connectionClient != null)
			{
			    connectionClient.Disconnect();
			    // Unhooks the forwarding handlers so a discarded client no longer raises this
			    // object's receive and send events.
			    connectionClient.ReceiveEvent -= this.ReceiveEvent_ReFire;
			    connectionClient.SendEvent -= this.SendEvent_ReFire;
			    connectionClient = null;
			}

			// Raised on every call, even when there was no client to disconnect.
			if (this.disconnectedHandlers != null)
				this.disconnectedHandlers(this, EventArgs.Empty);

			return CommandStatus.OK;
		}
		#endregion Abstraction Layer

		#region Pan And Scan Commands

		public CommandStatus GetOutputLayout(out Size layoutSize)
		{
			layoutSize = new Size();
			// No capability check here. 'OutputLayout: 3x2' gives Size(3, 2); a value without 'x',
			// or with non-numbers, returns InternalError.
			string result = SendCommand("Output");
			CommandStatus code = ErrorFromResult(result);
			// Parsing goes ahead only on UnknownError, the status taken here to mean the reply is
			// data; any other status is returned unchanged.
			if (CommandStatus.UnknownError != code)
				return code;
			string layout = GetField(result, "OutputLayout");
			string[] layoutSplit = layout.Split('x');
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

		public CommandStatus SetOutputLayout(Size layoutSize)
		{
			CommandStatus capsResult = capabilities.IsSupported(Capability.OutputLayouts);
			if (capsResult != CommandStatus.OK)
				return capsResult;
			// Layout 3x2 sends 'SetOutputLayout 3x2'.
			string command = "SetOutputLayout " + layoutSize.Width + "x" + layoutSize.Height;
			CommandStatus code = ErrorFromResult(SendCommand(command));
			return code;
		}

		public CommandStatus SetOutputLayout(Size layoutSize, int horizontalBezel, int verticalBezel)
		{
			CommandStatus capsResult = capabilities.IsSupported(Capability.OutputLayouts);
			if (capsResult != CommandStatus.OK)
				return capsResult;
			capsResult = capabilities.IsSupported(Capability.OutputLayout_Bezel);
			if (capsResult != CommandStatus.OK)
				return capsResult;
			// Both capabilities must be supported; Size(3, 2) with bezels 10 and 5 sends
			// 'SetOutputLayout 3x2 /HB:10 /VB:5'.
			string command = "SetOutputLayout " + layoutSize.Width + "x" + layoutSize.Height + " /HB:" + horizontalBezel + " /VB:" + verticalBezel;
			CommandStatus code = ErrorFromResult(SendCommand(command));
			return code;
		}

		public CommandStatus GetOutputLayouts(out Size[] layouts)
		{
			layouts = null;
			CommandStatus capsResult = capabilities.IsSupported(Capability.OutputLayouts);
			if (capsResult != CommandStatus.OK)
				return capsResult;
			string result = SendCommand("GetOutputLayouts");
			CommandStatus code = ErrorFromResult(result);
			if (CommandStatus.UnknownError != code)
				return code;
			try
			{
				string[] layoutArray = result.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
				List<Size> layoutList = new List<Size>(layoutArray.Length);
				foreach (string layoutString in layoutArray)
				{
					// Each line is one layout, with either letter case accepted as the separator:
					// '4X1' gives Size(4, 1). Any unparsable line fails the whole call.
					string[] layoutSplit = layoutString.Split(new[] { 'x', 'X' }, StringSplitOptions.RemoveEmptyEntries);
					layoutList.Add(new Size(Convert.ToInt32(layoutSplit[0]), Convert.ToInt32(layoutSplit[1])));
				}
				layouts = layoutList.ToArray();
			}
			catch
			{
				return CommandStatus.InternalError;
			}
			return CommandStatus.OK;
		}

		public CommandStatus GetMode(out Size resolution, out int refresh)
		{
			refresh = 0;
			resolution = new Size(0, 0);
			CommandStatus capsResult = capabilities.IsSupported(Capability.Output);
			if (capsResult != CommandStatus.OK)
				return capsResult;
			string result = SendCommand("Output");
			CommandStatus code = ErrorFromResult(result);
			if (CommandStatus.UnknownError != code)
				return code;
			try
			{
				string mode = GetField(result, "Mode");
				// '1920x1080@60' splits into 1920, 1080 and 60; a value missing the '@' leaves too
				// few parts and returns InternalError.
				string[] modeSplit = mode.Split(new[] { 'x', '@' }, StringSplitOptions.None);
				resolution = new Size(Convert.ToInt32(modeSplit[0]), Convert.ToInt32(modeSplit[1]));
				refresh = Convert.ToInt32(modeSplit[2]);
			}
			catch
			{
				return CommandStatus.InternalError;
			}
			return CommandStatus.OK;
		}

		public CommandStatus SetMode(int modeIndex)
		{
			CommandStatus capsResult = capabilities.IsSupported(Capability.Modes);
			if (capsResult != CommandStatus.OK)
				return capsResult;
			string command = "SetMode " + modeIndex.ToString();
			return ErrorFromResult(SendCommand(command));
		}

		public CommandStatus SetMode(int modeIndex, int colorDecimation, bool tenBitModeEnabled)
		{
			CommandStatus capsResult = capabilities.IsSupported(Capability.Modes);
			if (capsResult != CommandStatus.OK)
				return capsResult;
			capsResult = capabilities.IsSupported(Capability.Mode_ColorDecimation);
			if (capsResult != CommandStatus.OK)
				return capsResult;
			capsResult = capabilities.IsSupported(Capability.Mode_TenBitMode);
			if (capsResult != CommandStatus.OK)
				return capsResult;
			// All three capabilities are required even when tenBitModeEnabled is false; mode 3
			// with decimation 2 and 10-bit sends 'SetMode 3 /CD:2 /10Bit'.
			string command = "SetMode " + modeIndex.ToString() + " /CD:" + colorDecimation.ToString();
			if (tenBitModeEnabled)
				command += " /10Bit";
			return ErrorFromResult(SendCommand(command));
		}

		// Get the Modes of this appliance
		public CommandStatus GetModes(out string[] modes)
		{
			modes = null;
			CommandStatus capsResult = capabilities.IsSupported(Capability.Modes);
			if (capsResult != CommandStatus.OK)
				return capsResult;
			string result = SendCommand("GetModes");
			CommandStatus code = ErrorFromResult(result);
			if (CommandStatus.UnknownError != code)
				return code;
			try
			{
				// Each non-empty line becomes one mode string, kept in reply order.
				modes = result.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
			}
			catch
			{
				return CommandStatus.InternalError;
			}
			return CommandStatus.OK;
		}

		public CommandStatus GetTotalSize(out Size totalSize)
		{
			totalSize = new Size();
			string result = SendCommand("Output");
			CommandStatus code = ErrorFromResult(result);
			if (CommandStatus.UnknownError != code)
				return code;

			if (result.Contains("Display"))
			{
				// Text before the first "Display" is a header chunk and is skipped. Each display chunk
				// must hold a two-part "Position: x,y" or the whole call returns InternalError.
				string[] displayOut = result.Split(new string[] { "Display" }, StringSplitOptions.RemoveEmptyEntries);
				List<Point> pointList = new List<Point>();
				// Skips the header chunk only when the reply does not start with 'Display', since
				// Split drops the empty text before a leading separator.
				foreach (string displayOutput in System.Linq.Enumerable.Skip(displayOut, result.StartsWith("Display") ? 0 : 1))
				{
					// Position holds a display's top-left corner and TotalSize its width by
					// height; both corners are added to the list.
					string posstr = GetField(displayOutput, "Position");
					string[] posArray = posstr.Split(new[] { ',' }, StringSplitOptions.None);
					if (posArray.Length == 2)
					{
						try
						{
							int x = Convert.ToInt32(posArray[0]);
							int y = Convert.ToInt32(posArray[1]);
							pointList.Add(new Point(x, y));
							posstr = GetField(displayOutput, "TotalSize");
							string[] sizeArray = posstr.Split(new[] { 'x' }, StringSplitOptions.None);
							int xadj = x + Convert.ToInt32(sizeArray[0]);
							int yadj = y + Convert.ToInt32(sizeArray[1]);
							pointList.Add(new Point(x, y));
							pointList.Add(new Point(xadj, yadj));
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
                // Takes the bounding box over all corners. Displays at 0,0 and 1920,0, each
                // 1920x1080, give corners spanning 0 to 3840 by 0 to 1080, so totalSize is
                // 3840x1080.
                var point = pointList[0];
                int minX = point.X;
			    point = pointList[0];
				int minY = point.Y;
			    point = pointList[0];
				int maxX = point.X;
				int maxY = pointList[0].Y;

				foreach(Point displayStep in pointList)
				{
					maxX = Math.Max(maxX, displayStep.X);
					maxY = Math.Max(maxY, displayStep.Y);
					minX = Math.Min(minX, displayStep.X);
					minY = Math.Min(minY, displayStep.Y);
				}

				totalSize = new Size(maxX - minX, maxY - minY);
			}
			else
			{
				// Without Display chunks, a single TotalSize field such as '3840x2160' is used
				// directly.
				string totalSizeString = GetField(result, "TotalSize");

				if (totalSizeString != String.Empty)
				{
					string[] totalSizeStringstr = totalSizeString.Split(new[] {'x'}, StringSplitOptions.None);
                    try
                    {
                        totalSize = new Size(Convert.ToInt32(totalSizeStringstr[0]), Convert.ToInt32(totalSizeStringstr[1]));
                    }
                    catch
                    {
                        return CommandStatus.InternalError;
                    }
				}
				else
				{
					//1.3 Network applications do not contain Total Size
					//Build Total Size from Mode and Layout
					Size mode;
					int refresh;
					code = GetMode(out mode, out refresh);
					if (code != CommandStatus.OK)
						return code;
					Size layout;
					code = GetOutputLayout(out layout);
					if (code != CommandStatus.OK)
						return code;
					// For example, mode 1920x1080 with layout 2x2 gives 3840x2160.
					totalSize = new Size(layout.Width * mode.Width, layout.Height * mode.Height);
				}
			}
			return CommandStatus.OK;
		}

		public CommandStatus GetMonitorPositions(out List<Rectangle> monitorPositions)
		{
			monitorPositions = new List<Rectangle>();

			// No upper bound. The index climbs until the appliance answers InvalidIndex, the
			// command is rejected as InvalidCommand, or a reply fails to parse.
			for (int monitor = 0; ; monitor++)
			{
                string result = SendCommand("GetMonitorPosition " + monitor.ToString());
				CommandStatus code = ErrorFromResult(result);
				if (CommandStatus.InvalidCommand == code)
				{ // fall back to legacy command
					// Positions gathered so far are dropped; the legacy method assigns
					// monitorPositions itself.
					return GetMonitorPositionsLegacy(out monitorPositions);
				}
				else if (CommandStatus.InvalidIndex == code)
				{ // no more returned data
					// InvalidIndex at index 0 returns OK with an empty list.
					return CommandStatus.OK;
				}

				// The reply is two corners, 'left,top,right,bottom': '1920,0,3840,1080' becomes a
				// rectangle at 1920,0 sized 1920x1080. Anything other than four integers returns
				// InternalError.
				var words = result.Split(',');
				if (words.Length == 4)
				{
					try
					{
						int x = Convert.ToInt32(words[0]);
						int y = Convert.ToInt32(words[1]);
						int width = Convert.ToInt32(words[2]) - x;
						int height = Convert.ToInt32(words[3]) - y;

						monitorPositions.Add(new Rectangle(x, y, width, height));
					}
					catch
					{
						return CommandStatus.InternalError;
					}
				}
				else
					return CommandStatus.InternalError;
			}
		}

		#endregion

		#region Sources

		// Delete a source
		public CommandStatus DeleteSource(string sourceName)
		{
			// Quotes, CR and LF are refused because the name is sent inside quotes on one command
			// line. A null name passes this test and concatenates as empty, sending 'DeleteSource
			// ""'.
			if (sourceName != null && sourceName.IndexOfAny(new[] { '"', '\r', '\n' }) >= 0)
				return CommandStatus.InvalidParameters;
			return ErrorFromResult(SendCommand("DeleteSource \"" + sourceName + "\""));
		}

		// Create a source
		public CommandStatus CreateSource(string sourceName, SourceSettings.SourceType sourceType)
		{
            var test = String.Empty;
		    var isNotValidCommand = CommandStatus.InvalidParameters;
			// Each case both checks the capability and picks the type keyword for the command. A
			// type with no case keeps InvalidParameters and is returned below.
			switch (sourceType)
			{
                case SourceSettings.SourceType.VLC:
			        isNotValidCommand = capabilities.IsSupported(Capability.Source_VLC);

                    test = isNotValidCommand == CommandStatus.OK ? "VLC" :String.Empty;
			        break;
                case SourceSettings.SourceType.Image:
			        isNotValidCommand = capabilities.IsSupported(Capability.Source_Image);
			        test = isNotValidCommand == CommandStatus.OK ? "Image" : String.Empty;
			        break;
                case SourceSettings.SourceType.Application:
			        isNotValidCommand = capabilities.IsSupported(Capability.Source_Application);
			        test = isNotValidCommand == CommandStatus.OK ? "Application" : String.Empty;
			        break;
                case SourceSettings.SourceType.HTML:
			        isNotValidCommand = capabilities.IsSupported(Capability.Source_HTML);
			        test = isNotValidCommand == CommandStatus.OK ? "HTML" : String.Empty;
			        break;
                case SourceSettings.SourceType.IPSource:
			        isNotValidCommand = capabilities.IsSupported(Capability.Source_IPSource);
			        test = isNotValidCommand == CommandStatus.OK ? "IPSource" : String.Empty;
			        break;
			}

            // The capability is checked before the name, so an unsupported type is reported even
            // when the name is also bad.
            if (isNotValidCommand != CommandStatus.OK)
            {
                return isNotValidCommand;
            }

            if (sourceName != null && sourceName.IndexOfAny(new[] { '"', '\r', '\n' }) >= 0)
                return CommandStatus.InvalidParameters;

            // Name 'Cam 1' with type VLC sends 'CreateSource "Cam 1" VLC'.
            return ErrorFromResult(SendCommand("CreateSource \"" + sourceName + "\" " + test));
		}

		// Get the sources
		public CommandStatus GetSources(out string[] sources)
		{
			string result = SendCommand("Source");
			CommandStatus code = ErrorFromResult(result);
			if (CommandStatus.UnknownError != code)
			{
				// On a status reply the caller gets null, not an empty array.
				sources = null;
				return code;
			}
			// Strip CR/LF to get the list of source names, sort them, then return the names in alphabetical order
			sources = result.Split(new[] { '\r', '\n', '"' }, StringSplitOptions.RemoveEmptyEntries);
			Array.Sort(sources);
			return CommandStatus.OK;
		}

		// Get a source
		public CommandStatus GetSource(string sourceName, out Source source)
		{
			source = null;
			string[] sources;
			// Fetches the full list on every call; a failure there is reported as NotFound, like a
			// missing name.
			if (GetSources(out sources) == CommandStatus.OK)
			{
				// The match ignores case, so 'cam 1' finds 'Cam 1'; the Source is built with the
				// name as passed, not as listed.
				if (Array.BinarySearch(sources, sourceName, new CaseInsensitiveComparer(System.Globalization.CultureInfo.CurrentCulture)) >= 0)
				{
					source = new Source(this, sourceName);
					return CommandStatus.OK;
				}
			}
			return CommandStatus.NotFound;
		}

		#endregion

	}
}
