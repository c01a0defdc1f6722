using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;

/// <summary>
/// Provides a class to send a request to a device using the Network API
/// </summary>
namespace NetworkAPI
{
    /// <summary>
    /// Class to hold an appliance
    /// </summary>
    public partial class Appliance
    {
        /// <summary>
        /// A class for storing AAC encoder settings
        /// </summary>
        public partial class AudioEncoderSettings : IEquatable<AudioEncoderSettings>
        {
            /// <summary>
            /// Enum for the state of the encoder
            /// </summary>
            public enum AacEncoderStateAudio
            {
                /// <summary>
                /// Inactive state
                /// </summary>
                Aac_Inactive,

                /// <summary>
                /// Active state
                /// </summary>
                Aac_Active
            }

            /// <summary>
            /// Enum for the profile
            /// </summary>
            public enum AacProfile
            {
                /// <summary>
                /// Default
                /// </summary>
                Aac_Default,

                /// <summary>
                /// LC
                /// </summary>
                Aac_LC,

                /// <summary>
                /// HE-AAC v1
                /// </summary>
                Aac_HEV1,

                /// <summary>
                /// HE-AAC v2
                /// </summary>
                Aac_HEV2
            }

            /// <summary>
            /// Enum for the quality level
            /// </summary>
            public enum AacQualityLevel
            {
                /// <summary>
                /// Default
                /// </summary>
                Aac_Default,

                /// <summary>
                /// Level 0
                /// </summary>
                Aac_Level0,

                /// <summary>
                /// Level 1
                /// </summary>
                Aac_Level1,

                /// <summary>
                /// Level 2
                /// </summary>
                Aac_Level2
            }

            /// <summary>
            /// Enum for the stream format
            /// </summary>
            public enum AacStreamFormat
            {
                /// <summary>
                /// Default
                /// </summary>
                Aac_Default,

                /// <summary>
                /// Raw
                /// </summary>
                Aac_RAW,

                /// <summary>
                /// ADTS
                /// </summary>
                Aac_ADTS
            }

            /// <summary>
            /// Enum for TNS
            /// </summary>
            public enum AacTns
            {
                /// <summary>
                /// Default
                /// </summary>
                Aac_Default,

                /// <summary>
                /// Disable
                /// </summary>
                Aac_Disable,

                /// <summary>
                /// Enable
                /// </summary>
                Aac_Enable
            }

            /// <summary>
            /// Converts a string to the enum representation of the quality level
            /// </summary>
            /// <param name="labelString">String to convert</param>
            /// <returns>Enumerated representation of the quality level string</returns>
            public static AacQualityLevel ConvertLabelStringToQualityLevel(string labelString)
            {
                // Every label maps to a member, and unknown or null labels give Aac_Default, so
                // the caller never sees an error.
                AacQualityLevel result = AacQualityLevel.Aac_Default;

                switch (labelString)
                {
                    case "Default":
                        // "Aac_Default" is always a member name, so this parse always returns
                        // Aac_Default.
                        result = Appliance.EnumTryParse("Aac_" + labelString, AacQualityLevel.Aac_Default);
                        break;

                    // The appliance labels contain a space ("Level 0"), so they are matched one by
                    // one instead of by building a member name.
                    case "Level 0":
                        result = AacQualityLevel.Aac_Level0;
                        break;

                    case "Level 1":
                        result = AacQualityLevel.Aac_Level1;
                        break;

                    case "Level 2":
                        result = AacQualityLevel.Aac_Level2;
                        break;

                    default:
                        result = AacQualityLevel.Aac_Default;
                        break;
                }

                return result;
            }

            /// <summary>
            /// Converts a string to the enum representation of TNS
            /// </summary>
            /// <param name="labelString">String to convert</param>
            /// <returns>Enumerated representation of the TNS string</returns>
            public static AacTns ConvertLabelStringToTns(string labelString)
            {
                AacTns result = AacTns.Aac_Default;

                // Both label styles are accepted: "Enable"/"Disable" parse through the member
                // name, while "On"/"Off" are mapped directly.
                switch (labelString)
                {
                    case "Default":
                    case "Enable":
                    case "Disable":
                        result = Appliance.EnumTryParse("Aac_" + labelString, AacTns.Aac_Default);
                        break;

                    case "On":
                        result = AacTns.Aac_Enable;
                        break;

                    case "Off":
                        result = AacTns.Aac_Disable;
                        break;

                    default:
                        result = AacTns.Aac_Default;
                        break;
                }

                return result;
            }

            /// <summary>
            /// Converts a string to the enum representation of the encoder state
            /// </summary>
            /// <param name="labelString">String to convert</param>
            /// <returns>Enumerated representation of the encoder state string</returns>
            public static AacEncoderStateAudio ConvertLabelStringToState(string labelString)
            {
                AacEncoderStateAudio result = AacEncoderStateAudio.Aac_Inactive;

                // Only the two exact labels are parsed, so an unknown label, a different case or
                // null gives Aac_Inactive.
                if (labelString == "Inactive" || labelString == "Active")
                {
                    result = Appliance.EnumTryParse("Aac_" + labelString, AacEncoderStateAudio.Aac_Inactive);
                }
                else
                {
                    result = AacEncoderStateAudio.Aac_Inactive;
                }

                return result;
            }

            /// <summary>
            /// Determines whether the specified <see cref="AudioEncoderSettings" /> is equal to this one.
            /// </summary>
            /// <param name="other">The <see cref="AudioEncoderSettings" /> object to compare with the current one.</param>
            /// <returns>
            ///   <c>true</c> if the specified <see cref="AudioEncoderSettings" /> are equal; otherwise, <c>false</c>.
            /// </returns>
            public bool Equals(AudioEncoderSettings other)
            {
                // Any mismatch makes the settings unequal. Calling this with a null other throws,
                // because its members are read without a check.
                return AudioEncoderName == other.AudioEncoderName &&
                    SourceName == other.SourceName &&
                    BitRate == other.BitRate &&
                    StreamFormat == other.StreamFormat &&
                    Profile == other.Profile &&
                    QualityLevel == other.QualityLevel &&
                    Tns == other.Tns &&
                    MaxLatency == other.MaxLatency &&
                    State == other.State;
            }

            /// <summary>
            /// Resets to the default values
            /// </summary>
            public void Reset()
            {
                // Reset is the only code here that sets default values on this class.
                AudioEncoderName = string.Empty;
                SourceName = string.Empty;
                // The bit rate and latency are stored as text, and "0" is the value after a reset.
                BitRate = "0";
                StreamFormat = AacStreamFormat.Aac_Default;
                Profile = AacProfile.Aac_Default;
                QualityLevel = AacQualityLevel.Aac_Default;
                Tns = AacTns.Aac_Default;
                MaxLatency = "0";
                State = AacEncoderStateAudio.Aac_Inactive;
            }
        }

        /// <summary>
        /// A class for storing RTSP server settings
        /// </summary>
        public class RtspServerSettings : IEquatable<RtspServerSettings>
        {
            /// <summary>
            /// Enum for the state of the RTSP server
            /// </summary>
            public enum RtspServerState
            {
                /// <summary>
                /// Inactive state
                /// </summary>
                Rtsp_Inactive,

                /// <summary>
                /// Active state
                /// </summary>
                Rtsp_Active
            }

            /// <summary>
            /// Enum for the routing scheme
            /// </summary>
            public enum RtspRoutingScheme
            {
                /// <summary>
                /// Multicast
                /// </summary>
                Rtsp_Multicast,

                /// <summary>
                /// Unicast
                /// </summary>
                Rtsp_Unicast
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="RtspServerSettings" /> class.
            /// </summary>
            public RtspServerSettings()
            {
                // Reset gives every field a value, including new encoder objects, so Equals can
                // compare the nested settings without null checks.
                this.Reset();
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="RtspServerSettings" /> class.
            /// </summary>
            /// <param name="settings">The settings.</param>
            public RtspServerSettings(RtspServerSettings settings)
            {
                // With a null argument, nothing is copied and Reset is not called, so the string
                // fields and both nested settings stay null. Equals on such an instance throws
                // when it reaches the nested settings.
                if (settings == null)
                {
                    return;
                }

                this.RtspServerName = settings.RtspServerName;
                this.URL = settings.URL;
                this.State = settings.State;
                this.BasePort = settings.BasePort;
                this.DynamicBasePort = settings.DynamicBasePort;
                this.RtspPort = settings.RtspPort;
                this.Suffix = settings.Suffix;
                this.RoutingScheme = settings.RoutingScheme;
                this.MulticastAddress = settings.MulticastAddress;
                this.TimeToLive = settings.TimeToLive;
                // The nested settings are copied into new objects so later changes to the copy do
                // not reach the original.
                this.EncoderSettings = new EncoderSettings(settings.EncoderSettings);
                this.AudioEncoderSettings = new AudioEncoderSettings(settings.AudioEncoderSettings);
            }

            /// <summary>
            /// Gets or sets the name of the RTSP server
            /// </summary>
            public string RtspServerName
            {
                get;
                set;
            }

            /// <summary>
            /// Gets or sets the URL
            /// </summary>
            public string URL
            {
                get;
                set;
            }

            /// <summary>
            /// Gets or sets the state
            /// </summary>
            public RtspServerState State
            {
                get;
                set;
            }

            /// <summary>
            /// Gets or sets the base port
            /// </summary>
            public int BasePort
            {
                get;
                set;
            }

            /// <summary>
            /// Gets or sets a value indicating whether to use a dynamic base port
            /// </summary>
            public bool DynamicBasePort
            {
                get;
                set;
            }

            /// <summary>
            /// Gets or sets the RTSP port
            /// </summary>
            public int RtspPort
            {
                get;
                set;
            }

            /// <summary>
            /// Gets or sets the suffix
            /// </summary>
            public string Suffix
            {
                get;
                set;
            }

            /// <summary>
            /// Gets or sets the routing scheme
            /// </summary>
            public RtspRoutingScheme RoutingScheme
            {
                get;
                set;
            }

            /// <summary>
            /// Gets or sets the multicast address
            /// </summary>
            public string MulticastAddress
            {
                get;
                set;
            }

            /// <summary>
            /// Gets or sets the time to live
            /// </summary>
            public int TimeToLive
            {
                get;
                set;
            }

            /// <summary>
            /// Gets or sets the encoder settings
            /// </summary>
            public EncoderSettings EncoderSettings
            {
                get;
                set;
            }

            /// <summary>
            /// Gets or sets the audio encoder settings
            /// </summary>
            public AudioEncoderSettings AudioEncoderSettings
            {
                get;
                set;
            }

            /// <summary>
            /// Converts a routing scheme to a string
            /// </summary>
            /// <param name="routingScheme">Routing scheme to convert</param>
            /// <returns>String representation of the routing scheme</returns>
            public static string ConvertRoutingSchemeToLabelString(RtspRoutingScheme routingScheme)
            {
                string result = string.Empty;

                switch (routingScheme)
                {
                    case RtspRoutingScheme.Rtsp_Multicast:
                    case RtspRoutingScheme.Rtsp_Unicast:
                        // Substring(5) removes the "Rtsp_" prefix, so Rtsp_Multicast gives
                        // "Multicast"; the prefix and this length must change together.
                        result = routingScheme.ToString().Substring(5);
                        break;

                    default:
                        // Values outside the enum, such as a cast integer, are shown as "Unicast",
                        // matching the parse fallback.
                        result = "Unicast";
                        break;
                }

                return result;
            }

            /// <summary>
            /// Converts a string to the enum representation of the routing scheme
            /// </summary>
            /// <param name="labelString">String to convert</param>
            /// <returns>Enumerated representation of the routing scheme string</returns>
            public static RtspRoutingScheme ConvertLabelStringToRoutingScheme(string labelString)
            {
                RtspRoutingScheme result = RtspRoutingScheme.Rtsp_Unicast;

                // Only the exact labels are parsed; unknown, mixed-case or null labels fall back
                // to Unicast.
                if (labelString == "Unicast" || labelString == "Multicast")
                {
                    result = Appliance.EnumTryParse("Rtsp_" + labelString, RtspRoutingScheme.Rtsp_Unicast);
                }
                else
                {
                    result = RtspRoutingScheme.Rtsp_Unicast;
                }

                return result;
            }

            /// <summary>
            /// Converts the state to a string
            /// </summary>
            /// <param name="state">State to convert</param>
            /// <returns>String representation of the state</returns>
            public static string ConvertStateToLabelString(RtspServerState state)
            {
                string result = string.Empty;

                switch (state)
                {
                    case RtspServerState.Rtsp_Active:
                    case RtspServerState.Rtsp_Inactive:
                        // Substring(5) removes "Rtsp_", so Rtsp_Active gives "Active".
                        result = state.ToString().Substring(5);
                        break;

                    default:
                        result = "Inactive";
                        break;
                }

                return result;
            }

            /// <summary>
            /// Converts a string to the enum representation of the state
            /// </summary>
            /// <param name="labelString">String to convert</param>
            /// <returns>Enumerated representation of the state string</returns>
            public static RtspServerState ConvertLabelStringToState(string labelString)
            {
                RtspServerState result = RtspServerState.Rtsp_Inactive;

                if (labelString == "Inactive" || labelString == "Active")
                {
                    result = Appliance.EnumTryParse("Rtsp_" + labelString, RtspServerState.Rtsp_Inactive);
                }
                else
                {
                    result = RtspServerState.Rtsp_Inactive;
                }

                return result;
            }

            /// <summary>
            /// Determines whether the specified <see cref="RtspServerSettings" /> is equal to this one.
            /// </summary>
            /// <param name="other">The <see cref="RtspServerSettings" /> object to compare with the current one.</param>
            /// <returns>
            ///   <c>true</c> if the specified <see cref="RtspServerSettings" /> are equal; otherwise, <c>false</c>.
            /// </returns>
            public bool Equals(RtspServerSettings other)
            {
                // Both nested settings are compared too, so this throws if either side holds a
                // null nested settings object.
                return this.RtspServerName == other.RtspServerName &&
                    this.URL == other.URL &&
                    this.State == other.State &&
                    this.BasePort == other.BasePort &&
                    this.DynamicBasePort == other.DynamicBasePort &&
                    this.RtspPort == other.RtspPort &&
                    this.Suffix == other.Suffix &&
                    this.RoutingScheme == other.RoutingScheme &&
                    this.MulticastAddress == other.MulticastAddress &&
                    this.TimeToLive == other.TimeToLive &&
                    this.EncoderSettings.Equals(other.EncoderSettings) &&
                    this.AudioEncoderSettings.Equals(other.AudioEncoderSettings);
            }

            /// <summary>
            /// Resets to the default values
            /// </summary>
            public void Reset()
            {
                this.RtspServerName = string.Empty;
                this.URL = string.Empty;
                this.State = RtspServerState.Rtsp_Inactive;
                this.BasePort = 0;
                // After a reset the base port is dynamic, and BasePort 0 stands for no fixed port.
                this.DynamicBasePort = true;
                // The RTSP port resets to 3049, not 0.
                this.RtspPort = 3049;
                this.Suffix = string.Empty;
                this.RoutingScheme = RtspRoutingScheme.Rtsp_Unicast;
                this.MulticastAddress = string.Empty;
                // A time to live of -1 marks it as not set after a reset.
                this.TimeToLive = -1;
                this.EncoderSettings = new EncoderSettings();
                this.AudioEncoderSettings = new AudioEncoderSettings();
            }
        }

        /// <summary>
        /// A class for storing Streaming server settings
        /// </summary>
        public class StreamingServerSettings : IEquatable<StreamingServerSettings>
        {
            /// <summary>
            /// Length of the Streaming server suffix
            /// </summary>
            public const int LengthOfStreamingServerSuffix = 7;

            /// <summary>
            /// Enum for the streaming server's key length
            /// </summary>
            public enum StreamingServerKeyLength
            {
                /// <summary>
                /// Default (not set)
                /// </summary>
                Stream_Default,

                /// <summary>
                /// 0 (unsecured)
                /// </summary>
                Stream_0,

                /// <summary>
                /// 16 (128 bit secure passphrase)
                /// </summary>
                Stream_16,

                /// <summary>
                /// 24 (192 bit secure passphrase)
                /// </summary>
                Stream_24,

                /// <summary>
                /// 32 (256 bit secure passphrase)
                /// </summary>
                Stream_32
            }

            /// <summary>
            /// Enum for the state of the SRT streaming server
            /// </summary>
            public enum StreamingServerState
            {
                /// <summary>
                /// Inactive state
                /// </summary>
                Stream_Inactive,

                /// <summary>
                /// Active state
                /// </summary>
                Stream_Active
            }

            /// <summary>
            /// Enum for the type of streaming server
            /// </summary>
            public enum StreamingServerType
            {
                /// <summary>
                /// SRT
                /// </summary>
                Stream_SRT
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="StreamingServerSettings" /> class.
            /// </summary>
            public StreamingServerSettings()
            {
                this.Reset();
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="StreamingServerSettings" /> class.
            /// </summary>
            /// <param name="settings">The settings.</param>
            public StreamingServerSettings(StreamingServerSettings settings)
            {
                // A null argument leaves every field at its default, with null strings and a null
                // EncoderSettings, and Equals then throws on that instance.
                if (settings == null)
                {
                    return;
                }

                this.StreamingServerName = settings.StreamingServerName;
                this.Type = settings.Type;
                this.URL = settings.URL;
                this.BasePort = settings.BasePort;
                this.DestinationAddress = settings.DestinationAddress;
                this.Latency = settings.Latency;
                this.KeyLength = settings.KeyLength;
                this.CurrentPassphrase = settings.CurrentPassphrase;
                this.NewPassphrase = settings.NewPassphrase;
                this.State = settings.State;
                // Only the video encoder is copied; this class has no audio encoder settings.
                this.EncoderSettings = new EncoderSettings(settings.EncoderSettings);
            }

            /// <summary>
            /// Gets or sets the name
            /// </summary>
            public string StreamingServerName
            {
                get;
                set;
            }

            /// <summary>
            /// Gets or sets the type
            /// </summary>
            public StreamingServerType Type
            {
                get;
                set;
            }

            /// <summary>
            /// Gets or sets the URL
            /// </summary>
            public string URL
            {
                get;
                set;
            }

            /// <summary>
            /// Gets or sets the base port
            /// </summary>
            public string BasePort
            {
                get;
                set;
            }

            /// <summary>
            /// Gets or sets the destination address
            /// </summary>
            public string DestinationAddress
            {
                get;
                set;
            }

            /// <summary>
            /// Gets or sets the latency
            /// </summary>
            public string Latency
            {
                get;
                set;
            }

            /// <summary>
            /// Gets or sets the key length
            /// </summary>
            public StreamingServerKeyLength KeyLength
            {
                get;
                set;
            }

            /// <summary>
            /// Gets or sets the current passphrase
            /// </summary>
            public string CurrentPassphrase
            {
                get;
                set;
            }

            /// <summary>
            /// Gets or sets the new passphrase
            /// </summary>
            public string NewPassphrase
            {
                get;
                set;
            }

            /// <summary>
            /// Gets or sets the state
            /// </summary>
            public StreamingServerState State
            {
                get;
                set;
            }

            /// <summary>
            /// Gets or sets the encoder settings
            /// </summary>
            public EncoderSettings EncoderSettings
            {
                get;
                set;
            }

            /// <summary>
            /// Converts a server type to a string
            /// </summary>
            /// <param name="type">Server type to convert</param>
            /// <returns>String representation of the server type</returns>
            public static string ConvertTypeToLabelString(StreamingServerType type)
            {
                string result = string.Empty;

                switch (type)
                {
                    case StreamingServerType.Stream_SRT:
                        // Removing the 7-character "Stream_" prefix turns Stream_SRT into "SRT".
                        result = type.ToString().Substring(LengthOfStreamingServerSuffix);
                        break;

                    default:
                        result = "SRT";
                        break;
                }

                return result;
            }

            /// <summary>
            /// Converts a string to the enum representation of the server type
            /// </summary>
            /// <param name="labelString">String to convert</param>
            /// <returns>Enumerated representation of the server type string</returns>
            public static StreamingServerType ConvertLabelStringToType(string labelString)
            {
                StreamingServerType result = StreamingServerType.Stream_SRT;

                // SRT is the only type, so every label, including unknown ones, gives Stream_SRT.
                if (labelString == "SRT")
                {
                    result = Appliance.EnumTryParse("Stream_" + labelString, StreamingServerType.Stream_SRT);
                }
                else
                {
                    result = StreamingServerType.Stream_SRT;
                }

                return result;
            }

            /// <summary>
            /// Converts the state to a string
            /// </summary>
            /// <param name="state">State to convert</param>
            /// <returns>String representation of the state</returns>
            public static string ConvertStateToLabelString(StreamingServerState state)
            {
                string result = string.Empty;

                switch (state)
                {
                    case StreamingServerState.Stream_Active:
                    case StreamingServerState.Stream_Inactive:
                        result = state.ToString().Substring(LengthOfStreamingServerSuffix);
                        break;

                    default:
                        result = "Inactive";
                        break;
                }

                return result;
            }

            /// <summary>
            /// Converts a string to the enum representation of the state
            /// </summary>
            /// <param name="labelString">String to convert</param>
            /// <returns>Enumerated representation of the state string</returns>
            public static StreamingServerState ConvertLabelStringToState(string labelString)
            {
                StreamingServerState result = StreamingServerState.Stream_Inactive;

                if (labelString == "Inactive" || labelString == "Active")
                {
                    result = Appliance.EnumTryParse("Stream_" + labelString, StreamingServerState.Stream_Inactive);
                }
                else
                {
                    result = StreamingServerState.Stream_Inactive;
                }

                return result;
            }

            /// <summary>
            /// Converts a length to a string
            /// </summary>
            /// <param name="keyLength">Key length to convert</param>
            /// <returns>String representation of the key length</returns>
            public static string ConvertKeyLengthToLabelString(StreamingServerKeyLength keyLength)
            {
                string result = string.Empty;

                switch (keyLength)
                {
                    case StreamingServerKeyLength.Stream_Default:
                    case StreamingServerKeyLength.Stream_0:
                    case StreamingServerKeyLength.Stream_16:
                    case StreamingServerKeyLength.Stream_24:
                    case StreamingServerKeyLength.Stream_32:
                        // The key length labels are the numeric part of the member names, e.g.
                        // Stream_24 gives "24" and Stream_Default gives "Default".
                        result = keyLength.ToString().Substring(LengthOfStreamingServerSuffix);
                        break;

                    default:
                        result = "Default";
                        break;
                }

                return result;
            }

            /// <summary>
            /// Converts a length to an encryption string
            /// </summary>
            /// <param name="keyLength">Key length to convert</param>
            /// <returns>Encryption string representation of the key length</returns>
            public static string ConvertKeyLengthToEncryptionString(StreamingServerKeyLength keyLength)
            {
                // This maps a key length to the cipher label; 0 means no encryption, and 16, 24
                // and 32 are byte counts matching AES-128, AES-192 and AES-256.
                string result = string.Empty;

                switch (keyLength)
                {
                    case StreamingServerKeyLength.Stream_0:
                        result = "Unencrypted";
                        break;
                    case StreamingServerKeyLength.Stream_16:
                        result = "AES-128";
                        break;
                    case StreamingServerKeyLength.Stream_24:
                        result = "AES-192";
                        break;
                    case StreamingServerKeyLength.Stream_32:
                        result = "AES-256";
                        break;
                    case StreamingServerKeyLength.Stream_Default:
                    default:
                        result = "Default";
                        break;
                }

                return result;
            }

            /// <summary>
            /// Converts a string to the enum representation of the key length
            /// </summary>
            /// <param name="labelString">String to convert</param>
            /// <returns>Enumerated representation of the key length string</returns>
            public static StreamingServerKeyLength ConvertLabelStringToKeyLength(string labelString)
            {
                StreamingServerKeyLength result = StreamingServerKeyLength.Stream_Default;

                // Numeric labels become member names only with the "Stream_" prefix, e.g. "16"
                // gives Stream_16. Any other number, such as "8", gives Stream_Default.
                if (labelString == "Default" ||
                    labelString == "0" ||
                    labelString == "16" ||
                    labelString == "24" ||
                    labelString == "32")
                {
                    result = Appliance.EnumTryParse("Stream_" + labelString, StreamingServerKeyLength.Stream_Default);
                }
                else
                {
                    result = StreamingServerKeyLength.Stream_Default;
                }

                return result;
            }

            /// <summary>
            /// Converts an encryption string to an enum representation of the key length
            /// </summary>
            /// <param name="labelString">String to convert</param>
            /// <returns>Enumerated representation of the key length string</returns>
            public static StreamingServerKeyLength ConvertEncryptionStringToKeyLength(string labelString)
            {
                StreamingServerKeyLength result = StreamingServerKeyLength.Stream_Default;

                // This is the reverse of ConvertKeyLengthToEncryptionString; an unknown cipher
                // label, or null, gives Stream_Default.
                switch (labelString)
                {
                    case "Unencrypted":
                        result = StreamingServerKeyLength.Stream_0;
                        break;
                    case "AES-128":
                        result = StreamingServerKeyLength.Stream_16;
                        break;
                    case "AES-192":
                        result = StreamingServerKeyLength.Stream_24;
                        break;
                    case "AES-256":
                        result = StreamingServerKeyLength.Stream_32;
                        break;
                    case "Default":
                    default:
                        result = StreamingServerKeyLength.Stream_Default;
                        break;
                }

                return result;
            }

            /// <summary>
            /// Determines whether the specified <see cref="StreamingServerSettings" /> is equal to this one.
            /// </summary>
            /// <param name="other">The <see cref="StreamingServerSettings" /> object to compare with the current one.</param>
            /// <returns>
            ///   <c>true</c> if the specified <see cref="StreamingServerSettings" /> are equal; otherwise, <c>false</c>.
            /// </returns>
            public bool Equals(StreamingServerSettings other)
            {
                // URL, State and CurrentPassphrase are not compared, so two servers differing only
                // in these are equal.
                return this.StreamingServerName == other.StreamingServerName &&
                    this.Type == other.Type &&
                    this.BasePort == other.BasePort &&
                    this.DestinationAddress == other.DestinationAddress &&
                    this.Latency == other.Latency &&
                    this.KeyLength == other.KeyLength &&
                    this.NewPassphrase == other.NewPassphrase &&
                    this.EncoderSettings.Equals(other.EncoderSettings);
            }

            /// <summary>
            /// Determines whether the specified <see cref="StreamingServerSettings" /> is equal to this one.
            /// </summary>
            /// <param name="other">The <see cref="StreamingServerSettings" /> object to compare with the current one.</param>
            /// <param name="withStateAndUrlCompare">Whether to compare the state and the URL as well</param>
            /// <returns>
            ///   <c>true</c> if the specified <see cref="StreamingServerSettings" /> are equal; otherwise, <c>false</c>.
            /// </returns>
            public bool Equals(StreamingServerSettings other, bool withStateAndUrlCompare = false)
            {
                // CurrentPassphrase is never compared; State and URL are compared only when
                // requested.
                bool result = this.StreamingServerName == other.StreamingServerName &&
                    this.Type == other.Type &&
                    this.BasePort == other.BasePort &&
                    this.DestinationAddress == other.DestinationAddress &&
                    this.Latency == other.Latency &&
                    this.KeyLength == other.KeyLength &&
                    this.NewPassphrase == other.NewPassphrase &&
                    this.EncoderSettings.Equals(other.EncoderSettings);

                if (withStateAndUrlCompare)
                {
                    result = result && this.State == other.State &&
                        this.URL == other.URL;
                }

                return result;
            }

            /// <summary>
            /// Resets to the default values
            /// </summary>
            public void Reset()
            {
                this.StreamingServerName = string.Empty;
                this.Type = StreamingServerType.Stream_SRT;
                this.URL = string.Empty;
                // The base port and latency are text, and "Default" is their value after a reset.
                this.BasePort = "Default";
                this.DestinationAddress = string.Empty;
                this.Latency = "Default";
                this.KeyLength = StreamingServerKeyLength.Stream_Default;
                this.CurrentPassphrase = string.Empty;
                this.NewPassphrase = string.Empty;
                this.State = StreamingServerState.Stream_Inactive;
                this.EncoderSettings = new EncoderSettings();
            }
        }

        /// <summary>
        /// A class for storing recording settings
        /// </summary>
        public class RecordingSettings : IEquatable<RecordingSettings>
        {
            /// <summary>
            /// Enum for the recording state
            /// </summary>
            public enum RecordingState
            {
                /// <summary>
                /// Inactive state
                /// </summary>
                Rec_Inactive,

                /// <summary>
                /// Active state
                /// </summary>
                Rec_Active
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="RecordingSettings" /> class.
            /// </summary>
            public RecordingSettings()
            {
                this.Reset();
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="RecordingSettings" /> class.
            /// </summary>
            /// <param name="settings">The settings.</param>
            public RecordingSettings(RecordingSettings settings)
            {
                // A null argument leaves strings and both nested settings null, so Equals on the
                // result throws.
                if (settings == null)
                {
                    return;
                }

                this.RecordingName = settings.RecordingName;
                this.FilePath = settings.FilePath;
                this.FileName = settings.FileName;
                this.FileSplitLengthTime = settings.FileSplitLengthTime;
                this.Username = settings.Username;
                this.Password = settings.Password;
                this.State = settings.State;
                this.EncoderSettings = new EncoderSettings(settings.EncoderSettings);
                this.AudioEncoderSettings = new AudioEncoderSettings(settings.AudioEncoderSettings);
            }

            /// <summary>
            /// Gets or sets the name of the recording
            /// </summary>
            public string RecordingName
            {
                get;
                set;
            }

            /// <summary>
            /// Gets or sets the file path
            /// </summary>
            public string FilePath
            {
                get;
                set;
            }

            /// <summary>
            /// Gets or sets the file name
            /// </summary>
            public string FileName
            {
                get;
                set;
            }

            /// <summary>
            /// Gets or sets the file split length time
            /// </summary>
            public int FileSplitLengthTime
            {
                get;
                set;
            }

            /// <summary>
            /// Gets or sets the username
            /// </summary>
            public string Username
            {
                get;
                set;
            }

            /// <summary>
            /// Gets or sets the password
            /// </summary>
            public string Password
            {
                get;
                set;
            }

            /// <summary>
            /// Gets or sets the state
            /// </summary>
            public RecordingState State
            {
                get;
                set;
            }

            /// <summary>
            /// Gets or sets the encoder settings
            /// </summary>
            public EncoderSettings EncoderSettings
            {
                get;
                set;
            }

            /// <summary>
            /// Gets or sets the audio encoder settings
            /// </summary>
            public AudioEncoderSettings AudioEncoderSettings
            {
                get;
                set;
            }

            /// <summary>
            /// Converts the state to a string
            /// </summary>
            /// <param name="state">State to convert</param>
            /// <returns>String representation of the state</returns>
            public static string ConvertStateToLabelString(RecordingState state)
            {
                string result = string.Empty;

                switch (state)
                {
                    case RecordingState.Rec_Active:
                    case RecordingState.Rec_Inactive:
                        {
                            // Substring(4) removes the "Rec_" prefix, so Rec_Active gives
                            // "Active".
                            result = state.ToString().Substring(4);
                            break;
                        }

                    default:
                        result = "Inactive";
                        break;
                }

                return result;
            }

            /// <summary>
            /// Converts a string to the enum representation of the state
            /// </summary>
            /// <param name="labelString">String to convert</param>
            /// <returns>Enumerated representation of the state string</returns>
            public static RecordingState ConvertLabelStringToState(string labelString)
            {
                RecordingState result = RecordingState.Rec_Inactive;

                // Only the exact labels are parsed; anything else gives Rec_Inactive.
                if (labelString == "Inactive" || labelString == "Active")
                {
                    result = Appliance.EnumTryParse("Rec_" + labelString, RecordingState.Rec_Inactive);
                }
                else
                {
                    result = RecordingState.Rec_Inactive;
                }

                return result;
            }

            /// <summary>
            /// Determines whether the specified <see cref="RecordingSettings" /> is equal to this one.
            /// </summary>
            /// <param name="other">The <see cref="RecordingSettings" /> object to compare with the current one.</param>
            /// <returns>
            ///   <c>true</c> if the specified <see cref="RecordingSettings" /> are equal; otherwise, <c>false</c>.
            /// </returns>
            public bool Equals(RecordingSettings other)
            {
                // State is left out of this comparison, so recordings that differ only in state
                // are equal.
                return this.RecordingName == other.RecordingName &&
                    this.FilePath == other.FilePath &&
                    this.FileName == other.FileName &&
                    this.FileSplitLengthTime == other.FileSplitLengthTime &&
                    this.Username == other.Username &&
                    this.Password == other.Password &&
                    this.EncoderSettings.Equals(other.EncoderSettings) &&
                    this.AudioEncoderSettings.Equals(other.AudioEncoderSettings);
            }

            /// <summary>
            /// Determines whether the specified <see cref="RecordingSettings" /> is equal to this one.
            /// </summary>
            /// <param name="other">The <see cref="RecordingSettings" /> object to compare with the current one.</param>
            /// <param name="withStateCompare">Whether to compare the state or not</param>
            /// <returns>
            ///   <c>true</c> if the specified <see cref="RecordingSettings" /> are equal; otherwise, <c>false</c>.
            /// </returns>
            public bool Equals(RecordingSettings other, bool withStateCompare = false)
            {
                // State is included only when withStateCompare is true; all other fields are
                // always compared.
                bool result = this.RecordingName == other.RecordingName &&
                    this.FilePath == other.FilePath &&
                    this.FileName == other.FileName &&
                    this.FileSplitLengthTime == other.FileSplitLengthTime &&
                    this.Username == other.Username &&
                    this.Password == other.Password &&
                    this.EncoderSettings.Equals(other.EncoderSettings) &&
                    this.AudioEncoderSettings.Equals(other.AudioEncoderSettings);

                if (withStateCompare)
                {
                    result = result && this.State == other.State;
                }

                return result;
            }

            /// <summary>
            /// Resets to the default values
            /// </summary>
            public void Reset()
            {
                this.RecordingName = string.Empty;
                this.FilePath = string.Empty;
                this.FileName = string.Empty;
                this.FileSplitLengthTime = 0;
                this.Username = string.Empty;
                this.Password = string.Empty;
                this.State = RecordingState.Rec_Inactive;
                this.EncoderSettings = new EncoderSettings();
                this.AudioEncoderSettings = new AudioEncoderSettings();
            }
        }

        /// <summary>
        /// A class for storing audio track settings
        /// </summary>
        public class AudioTrackSettings : IEquatable<AudioTrackSettings>
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="AudioTrackSettings" /> class.
            /// </summary>
            public AudioTrackSettings()
            {
                this.Reset();
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="AudioTrackSettings" /> class.
            /// </summary>
            /// <param name="settings">The settings.</param>
            public AudioTrackSettings(AudioTrackSettings settings)
            {
                // With a null argument, the strings stay null and the numbers and flags keep their
                // type defaults, not the values Reset would give.
                if (settings == null)
                {
                    return;
                }

                this.AudioTrackName = settings.AudioTrackName;
                this.SourceName = settings.SourceName;
                this.AudioOutputDescriptor = settings.AudioOutputDescriptor;
                this.AudioOutputIndex = settings.AudioOutputIndex;
                this.Volume = settings.Volume;
                this.Muted = settings.Muted;
                this.Active = settings.Active;
            }

            /// <summary>
            /// Gets or sets the name of the audio track
            /// </summary>
            public string AudioTrackName
            {
                get;
                set;
            }

            /// <summary>
            /// Gets or sets the name of the source
            /// </summary>
            public string SourceName
            {
                get;
                set;
            }

            /// <summary>
            /// Gets or sets the audio output descriptor
            /// </summary>
            public string AudioOutputDescriptor
            {
                get;
                set;
            }

            /// <summary>
            /// Gets or sets the audio output index
            /// </summary>
            public int AudioOutputIndex
            {
                get;
                set;
            }

            /// <summary>
            /// Gets or sets the volume
            /// </summary>
            public int Volume
            {
                get;
                set;
            }

            /// <summary>
            /// Gets or sets a value indicating whether to mute
            /// </summary>
            public bool Muted
            {
                get;
                set;
            }

            /// <summary>
            /// Gets or sets a value indicating whether active
            /// </summary>
            public bool Active
            {
                get;
                set;
            }

            /// <summary>
            /// Determines whether the specified <see cref="AudioTrackSettings" /> is equal to this one.
            /// </summary>
            /// <param name="other">The <see cref="AudioTrackSettings" /> object to compare with the current one.</param>
            /// <returns>
            ///   <c>true</c> if the specified <see cref="AudioTrackSettings" /> are equal; otherwise, <c>false</c>.
            /// </returns>
            public bool Equals(AudioTrackSettings other)
            {
                // Every field is compared, including Active and Muted.
                return this.AudioTrackName == other.AudioTrackName &&
                    this.SourceName == other.SourceName &&
                    this.AudioOutputDescriptor == other.AudioOutputDescriptor &&
                    this.AudioOutputIndex == other.AudioOutputIndex &&
                    this.Volume == other.Volume &&
                    this.Muted == other.Muted &&
                    this.Active == other.Active;
            }

            /// <summary>
            /// Resets to the default values
            /// </summary>
            public void Reset()
            {
                this.AudioTrackName = string.Empty;
                this.Active = false;
                this.SourceName = string.Empty;
                this.AudioOutputDescriptor = string.Empty;
                this.AudioOutputIndex = 0;
                this.Volume = 0;
                // A reset track is muted and inactive, at volume 0.
                this.Muted = true;
            }
        }

        /// <summary>
        /// Class to handle querying and setting sources remotely
        /// </summary>
        public partial class Source
        {
            /// <summary>
            /// The appliance the source belongs to
            /// </summary>
            private Appliance appliance;

            /// <summary>
            /// Initializes a new instance of the <see cref="Source" /> class.
            /// </summary>
            /// <param name="appliance">The appliance being used</param>
            /// <param name="name">The name of the source</param>
            public Source(Appliance appliance, string name)
            {
                // Nothing about the source is checked or loaded here; every query and change goes
                // to the appliance by name when the call is made.
                this.Name = name;
                this.appliance = appliance;
            }

            /// <summary>
            /// Gets or sets the name of the source
            /// </summary>
            public string Name
            {
                // The name cannot change after construction because every command uses it to
                // address the source.
                get; private set;
            }

            /// <summary>
            /// Determines whether the value of enumValue is set within flag
            /// </summary>
            /// <param name="flag">The flag to test</param>
            /// <param name="enumValue">The value to test for</param>
            /// <returns>true if the value in enumValue is set inside flag, false otherwise</returns>
            public static bool HasFlag(SourceSettings.DetectionFilterType flag, SourceSettings.DetectionFilterType enumValue)
            {
                // Nonzero means any bit of enumValue is set in flag, not all of them; with a
                // combined enumValue this is true if even one of its bits matches. A zero
                // enumValue always gives false.
                return ((int)flag & (int)enumValue) != 0;
            }

            /// <summary>
            /// Gets the size of a source
            /// </summary>
            /// <param name="size">Holds the size of the source</param>
            /// <returns>Status of the command</returns>
            public CommandStatus GetSize(out Size size)
            {
                size = new Size();

                // The appliance answers one "Source" query with all of the source's fields, so
                // size is read from that reply rather than a dedicated size command.
                string result = appliance.SendCommand("Source \"" + this.Name + "\"");
                CommandStatus status = Appliance.ErrorFromResult(result);
                
                // ErrorFromResult yields UnknownError when the reply carries no recognised error,
                // so only that value means the reply holds source fields; any other status is
                // returned to the caller unchanged.
                if (status != CommandStatus.UnknownError)
                {
                    return status;
                }

                // parse the source fields
                string[,] resultArray = Appliance.GetFields(result);
                SourceSettings.SourceType sourceTypeEnum;
                // The first field of the reply names the source type, matched case-insensitively;
                // a type name that does not parse ends the call with UnknownError and size stays
                // at 0 x 0.
                if (Enum.TryParse(resultArray[0, 0], true, out sourceTypeEnum))
                {
                    switch (sourceTypeEnum)
                    {
                        // Only these source types are handled as having a width and height; every
                        // other parsed type returns UnknownError.
                        case SourceSettings.SourceType.Input:
                        case SourceSettings.SourceType.EdgeDevice:
                        case SourceSettings.SourceType.VLC:
                        case SourceSettings.SourceType.Image:
                        case SourceSettings.SourceType.HTML:
                        case SourceSettings.SourceType.IPSource:
                            break;

                        default:
                            // not a size source type
                            return CommandStatus.UnknownError;
                    }
                }
                else
                {
                    return CommandStatus.UnknownError;
                }

                int width = 0, height = 0;
                try
                {
                    // Row 0 holds the source type, so the search for Width and Height starts at
                    // row 1. Fields may come in any order, and a missing one leaves that dimension
                    // at 0.
                    for (int currentRow = 1; currentRow < resultArray.GetLength(0); ++currentRow)
                    {
                        switch (resultArray[currentRow, 0])
                        {
                            case "Width":
                                // A Width or Height value that is not a valid integer throws here
                                // and the catch turns it into InternalError, so a partly parsed
                                // size is never returned.
                                width = Convert.ToInt32(resultArray[currentRow, 1]);
                                break;

                            case "Height":
                                height = Convert.ToInt32(resultArray[currentRow, 1]);
                                break;
                        }
                    }
                }
                catch
                {
                    return CommandStatus.InternalError;
                }

                // The out size is filled only after both values parsed, so on every error path the
                // caller still sees an empty Size.
                size.Width = width;
                size.Height = height;
                return CommandStatus.OK;
            }

            /// <summary>
            /// Gets the image overlay located at this source
            /// </summary>
            /// <param name="image">Path of the image</param>
            /// <param name="location">Location of the top left corner of the image overlay</param>
            /// <returns>Status of the command</returns>
            public CommandStatus GetImageOverlay(out string image, out Point location)
            {
                BlendingType blendingType;
                string sourceColorKey, destinationColorKey;
                int alpha;
                return GetImageOverlay(out image, out location, out blendingType, out sourceColorKey, out destinationColorKey, out alpha);
            }

            /// <summary>
            /// Gets the image overlay and blending info located at this source
            /// </summary>
            /// <param name="image">Path of the image</param>
            /// <param name="location">Location of the top left corner of the image overlay</param>
            /// <param name="blendingType">Blending type defined in BlendingType enum</param>
            /// <param name="alpha">Value between 0 (fully transparent) and 255 (fully blended)</param>
            /// <param name="sourceColorKey">The source color key</param>
            /// <param name="destinationColorKey">The destination color key</param>
            /// <returns>Status of the command</returns>
            public CommandStatus GetImageOverlay(out string image, out Point location, out BlendingType blendingType, out string sourceColorKey, out string destinationColorKey, out int alpha)
            {
                // These defaults are returned when the source has no OverlayImage field or it has
                // fewer than three parts; the call still reports OK, so OK does not mean an
                // overlay exists.
                image = string.Empty;
                location = new Point(0, 0);
                blendingType = BlendingType.Default;
                sourceColorKey = "0x00000000";
                destinationColorKey = "0x00000000";
                alpha = 255;

                string result = appliance.SendCommand("Source \"" + this.Name + "\"");
                string overlayImageValue = Appliance.GetField(result, "OverlayImage");

                // The OverlayImage value is comma separated: X, Y, quoted image path, then
                // optionally blending type, alpha, source color key and destination color key.
                // Empty entries are dropped, so an empty value gives no parts at all.
                string[] strValues = overlayImageValue.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                if (strValues.Length >= 3)
                {
                    // A non-numeric X or Y throws from int.Parse; nothing here catches it, so the
                    // exception reaches the caller.
                    location = new Point(int.Parse(strValues[0]), int.Parse(strValues[1]));
                    // The quotes around the path are removed, so "0,0,\"logo.png\"" gives location
                    // (0,0) and image logo.png. A path containing a comma would be split across
                    // parts.
                    image = strValues[2].Replace("\"", string.Empty);
                }

                // Blending type, alpha and source color key are read only when all three are
                // present; with four or five parts they keep their defaults.
                if (strValues.Length >= 6)
                {
                    // Blending type, alpha and source color key follow the image path
                    blendingType = Appliance.EnumTryParse(strValues[3], BlendingType.Default);
                    // Convert.ToInt32 throws on a non-numeric alpha, and that exception is not
                    // caught here.
                    alpha = Convert.ToInt32(strValues[4]);
                    sourceColorKey = strValues[5];

                    if (strValues.Length >= 7)
                    {
                        // The destination color key is optional
                        destinationColorKey = strValues[6];
                    }
                }

                return CommandStatus.OK;
            }

            /// <summary>
            /// Set the source image overlay using default colorKey methodology
            /// </summary>
            /// <param name="image">Path of the image (empty string to clear overlay)</param>
            /// <param name="location">Location of the top left corner of the image overlay</param>
            /// <returns>Status of the command</returns>
            public CommandStatus SetSourceImageOverlay(string image, Point location)
            {
                // Defaults match what GetImageOverlay reports when no blending info is present:
                // Default blending, zero color keys and alpha 255.
                return SetSourceImageOverlay(image, location, BlendingType.Default, "0x00000000", "0x00000000", byte.MaxValue);
            }

            /// <summary>
            /// Sets the source image overlay and blending information
            /// </summary>
            /// <param name="image">Path of the image (empty string to clear overlay)</param>
            /// <param name="location">Location of the top left corner of the image overlay</param>
            /// <param name="blendingType">Blending type defined in BlendingType enum</param>
            /// <param name="alpha">Value between 0 (fully transparent) and 255 (fully blended)</param>
            /// <param name="sourceColorKey">The source color key</param>
            /// <param name="destinationColorKey">The destination color key</param>
            /// <returns>Status of the command</returns>
            public CommandStatus SetSourceImageOverlay(string image, Point location, BlendingType blendingType, string sourceColorKey, string destinationColorKey, int alpha)
            {
                StringBuilder command = new StringBuilder("SetSourceImageOverlay \"" + this.Name + "\" ");

                // An empty image path clears the overlay; the location is then sent as 0,0
                // whatever was passed. Only the empty string takes this branch, so a null path
                // goes to the other branch.
                if (string.Empty == image)
                {
                    command.Append("0,0 \"\"");
                }
                else
                {
                    // The path is wrapped in quotes so spaces in it stay one argument; a quote
                    // inside the path is not escaped.
                    command.Append(location.X.ToString() + "," + location.Y.ToString() + " \"" + image + "\"");
                }

                // Blending switches are appended only when the appliance reports support for them,
                // so a device without the capability gets a plain command and applies its own
                // blending.
                NetworkAPICapabilities capabilities = appliance.capabilities;
                // Destination color key blending depends on two separate capabilities, so it is
                // handled apart from every other blending type.
                if (BlendingType.DstColorKey != blendingType)
                {
                    // Don't add BlendingType parameter unless it is supported
                    if (capabilities.IsSupported(Capability.Source_ImageOverlay_BlendingType) == CommandStatus.OK)
                    {
                        // The blending type goes out as its enum name, so renaming a BlendingType
                        // member changes the text sent to the appliance.
                        command.Append(" /BT:" + blendingType.ToString());

                        switch (blendingType)
                        {
                            // These types take no extra argument, so only /BT is sent for them.
                            case BlendingType.Undefined:
                            case BlendingType.Default:
                            case BlendingType.Solid:
                            default:
                                break;

                            // Alpha is sent as given, with no clamping to the 0-255 range.
                            case BlendingType.Alpha:
                                command.Append(" /BA:" + alpha.ToString());
                                break;

                            case BlendingType.SrcColorKey:
                                command.Append(" /SCK:" + sourceColorKey);
                                break;

                            // Color key with alpha needs both the alpha and the source color key.
                            case BlendingType.SrcColorKeyAlpha:
                                command.Append(" /BA:" + alpha.ToString() + " /SCK:" + sourceColorKey);
                                break;
                        }
                    }
                }
                else
                {
                    // Don't add these parameters if DestinationColorKey is not supported
                    if (capabilities.IsSupported(Capability.Source_ImageOverlay_BlendingType_DstColorKey) == CommandStatus.OK &&
                        capabilities.IsSupported(Capability.Source_ImageOverlay_DstColorKey) == CommandStatus.OK)
                    {
                        command.Append(" /BT:" + blendingType.ToString());
                        command.Append(" /DCK:" + destinationColorKey);
                    }
                }

                // The device's answer is turned into a CommandStatus here; the overlay is not read
                // back to check it.
                string result = appliance.SendCommand(command.ToString());
                return Appliance.ErrorFromResult(result);
            }

            /// <summary>
            /// Gets the text overlays located at the source
            /// </summary>
            /// <param name="textOverlays">The list of text overlays of a source</param>
            /// <returns>Status of the command</returns>
            public CommandStatus GetSourceTextOverlays(out List<TextOverlay> textOverlays)
            {
                textOverlays = new List<TextOverlay>();
                // The source's fields come back as a two-column table of name and value.
                string[,] result = Appliance.GetFields(appliance.SendCommand("Source \"" + this.Name + "\""));
                // Length of a two-column array is twice its row count, so Length / 2 is the number
                // of rows.
                for (int currentRow = 0; currentRow < result.Length / 2; ++currentRow)
                {
                    // Field names are matched case-insensitively, and each OverlayText row becomes
                    // its own overlay, so a source can return several or none; none still reports
                    // OK.
                    if (result[currentRow, 0].ToLower().Equals("overlaytext"))
                    {
                        textOverlays.Add(TextOverlay.FromString(result[currentRow, 1]));
                    }
                }

                return CommandStatus.OK;
            }

            /// <summary>
            /// Adds a text overlay to the source
            /// </summary>
            /// <param name="textOverlay">The text overlay object to add</param>
            /// <returns>Status of the command</returns>
            public CommandStatus AddSourceTextOverlay(TextOverlay textOverlay) 
            {
               // The overlay is serialized with the appliance passed in, so the text it produces
               // can depend on that appliance.
               string command = "AddSourceTextOverlay \"" + this.Name + "\" " + textOverlay.ToString(this.appliance);
               string result = appliance.SendCommand(command);
               return Appliance.ErrorFromResult(result);
            }

            /// <summary>
            /// Clears overlays located at this source
            /// </summary>
            /// <returns>Status of the command</returns>
            public CommandStatus ClearSourceOverlays()
            {
                // One command removes every overlay on the source, image and text alike; the
                // double space before the name is part of the command text as sent.
                return Appliance.ErrorFromResult(appliance.SendCommand("ClearSourceOverlay  \"" + this.Name + "\""));
            }

            /// <summary>
            /// Return the settings of the source
            /// </summary>
            /// <param name="settings">out parameter holding the settings of the source</param>
            /// <returns>Status of the command</returns>
            public CommandStatus GetSettings(out SourceSettings settings)
            {
                // The lookup goes through the owning appliance by source name, so it reflects the
                // appliance's current state for that name.
                return this.appliance.GetSettings(this.Name, out settings);
            }
        }
    }
}
