using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Drawing;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Xml.Xsl;

namespace NetworkAPI
{
    public partial class Appliance
    {
        /// <summary>
        /// A group of settings associated with the encoder.
        /// </summary>
        public partial class EncoderSettings : IEquatable<EncoderSettings>
        {
            /// <summary>
            /// Cropped Region structure to hold the Cropped Region values.
            /// </summary>
            public struct EncoderRegion
            {
                /// <summary>
                /// These fields are readonly, so changing any edge means constructing a new
                /// EncoderRegion. The values are kept as strings.
                /// </summary>
                public readonly string Left;
                public readonly string Top;
                public readonly string Right;
                public readonly string Bottom;

                public EncoderRegion(string left, string top, string right, string bottom)
                {
                    Left = left;
                    Top = top;
                    Right = right;
                    Bottom = bottom;
                }
            }

            public enum EncodingState { Enc_Inactive, Enc_Active }
            public enum EncodingMode { Enc_Default, Enc_LowLatency, Enc_HighQuality, Enc_Desktop} // no spaces in these values as they are used in command strings
            public enum EncoderResolution { Enc_Default, Enc_QCIF, Enc_CIF, Enc_4CIF, Enc_D1_PAL, Enc_D1_NTSC, Enc_HD, Enc_FHD, Enc_QHD, Enc_4K } // no spaces in these values as they are used in command strings
            public enum EncoderRateControlMode { Enc_Default, Enc_CBR, Enc_VBR } // no spaces in these values as they are used in command strings
            public enum EncoderH264Profile { Enc_Default, Enc_Baseline, Enc_Main, Enc_High, Enc_High10, Enc_High422, Enc_High444, Enc_Cavlv444 } // no spaces in these values as they are used in command strings
            public enum EncoderBitDepth { Enc_Default, Enc_8, Enc_10}
            public enum EncoderChroma { Enc_Default, Enc_420, Enc_422, Enc_444}
            public enum EncoderFrameRate { Enc_Default, Enc_5fps, Enc_10fps, Enc_15fps, Enc_24fps, Enc_25fps, Enc_30fps, Enc_50fps, Enc_60fps }

            /// <summary>
            /// Resets all properties to their default constructor value.
            /// </summary>
            public void Reset()
            {
                EncoderName = string.Empty;
                SourceName = "Desktop";
                // Region is immutable, so a reset assigns a fresh all-zero instance instead of
                // clearing fields.
                Region = new EncoderRegion("0", "0", "0", "0");
                FrameWidth = "1920";
                FrameHeight = "1080";
                RateControlMode = EncoderRateControlMode.Enc_VBR;
                TargetBitRate = "15000000";
                // MaxBitRate defaults to 1.5 times TargetBitRate: 15000000 × 1.5 = 22500000.
                MaxBitRate = "22500000";
                QpMin = "15";
                QpMax = "42";
                H264Profile = EncoderH264Profile.Enc_Default;
                IPeriod = "Default";
                PPeriod = "Default";
                BitDepth = EncoderBitDepth.Enc_8;
                Chroma = EncoderChroma.Enc_420;
                FrameRate = EncoderFrameRate.Enc_Default;
                ShowCursor = false;
                State = EncodingState.Enc_Inactive;
                Mode = EncodingMode.Enc_Default;
            }
        }
        /// <summary>
        /// A group of settings associated with an RTSP server.
        /// </summary>
        public class RtspServerSettings : IEquatable<RtspServerSettings>
        {
            public enum RtspServerState { Rtsp_Inactive, Rtsp_Active } // no spaces in these values as they are used in command strings
            public enum RtspRoutingScheme { Rtsp_Multicast, Rtsp_Unicast } // no spaces in these values as they are used in command strings

            /// <summary>
            /// Constructor for RtspServerSettings
            /// </summary>
            public RtspServerSettings()
            {
                Reset();
            }
            /// <summary>
            /// A null argument returns before any assignment. The properties then keep their type
            /// defaults (null strings, the first enum member, zero ports, a null EncoderSettings),
            /// not the values Reset sets.
            /// </summary>
            public RtspServerSettings(RtspServerSettings settings)
            {
                if (settings == null)
                    return;

                RtspServerName = settings.RtspServerName;
                URL = settings.URL;
                State = settings.State;
                BasePort = settings.BasePort;
                RtspPort = settings.RtspPort;
                Suffix = settings.Suffix;
                RoutingScheme = settings.RoutingScheme;                
                MulticastAddress = settings.MulticastAddress;
                TimeToLive = settings.TimeToLive;

                // A new EncoderSettings is built from the original's, so the copy never shares
                // that instance with the original.
                EncoderSettings = new EncoderSettings(settings.EncoderSettings);
            }

            public string RtspServerName { get; set; }
            public string URL { get; set; }
            public RtspServerState State { get; set; }
            public int BasePort { get; set; }
            public int RtspPort { get; set; }
            public string Suffix { get; set; }
            public RtspRoutingScheme RoutingScheme { get; set; }
            public string MulticastAddress { get; set; }
            public int TimeToLive { get; set; }
            public EncoderSettings EncoderSettings { get; set; }

            /// <summary>
            /// Converts the supplied RTSP Server routing scheme to its string property label equivalent.
            /// </summary>
            /// <param name="routingScheme"></param>
            /// <returns>Converted value.</returns>
            public static string ConvertRoutingSchemeToLabelString(RtspRoutingScheme routingScheme)
            {
                string value = string.Empty;

                switch (routingScheme)
                {
                    case RtspRoutingScheme.Rtsp_Multicast:
                    case RtspRoutingScheme.Rtsp_Unicast:
                        // This strips the "Rtsp_" prefix, so Rtsp_Multicast becomes "Multicast".
                        // Every member must keep that prefix, or the label loses its first
                        // characters.
                        value = routingScheme.ToString().Substring("Rtsp_".Length);
                        break;
                    // This is reached only by a value outside the enum, such as a cast integer.
                    default:
                        value = "Unicast";
                        break;
                }

                return value;
            }

            /// <summary>
            /// Converts the supplied property label string to its RTSP Server routing scheme equivalent.
            /// </summary>
            /// <param name="labelString"></param>
            /// <returns>Converted value.</returns>
            public static RtspRoutingScheme ConvertLabelStringToRoutingScheme(string labelString)
            {
                RtspRoutingScheme value = RtspRoutingScheme.Rtsp_Unicast;

                // Labels match exactly and are case-sensitive. Any other text, null included, maps
                // to Rtsp_Unicast, so every member round-trips through
                // ConvertRoutingSchemeToLabelString.
                switch (labelString)
                {
                    case "Unicast":
                    case "Multicast":
                        value = EnumTryParse("Rtsp_" + labelString, RtspRoutingScheme.Rtsp_Unicast);
                        break;
                    default:
                        value = RtspRoutingScheme.Rtsp_Unicast;
                        break;
                }

                return value;
            }

            /// <summary>
            /// Converts the supplied RTSP Server state to its string property label equivalent.
            /// </summary>
            /// <param name="state"></param>
            /// <returns>Converted value.</returns>
            public static string ConvertStateToLabelString(RtspServerState state)
            {
                string value = string.Empty;

                switch (state)
                {
                    case RtspServerState.Rtsp_Inactive:
                    case RtspServerState.Rtsp_Active:
                        value = state.ToString().Substring("Rtsp_".Length);
                        break;
                    default:
                        value = "Inactive";
                        break;
                }

                return value;
            }

            /// <summary>
            /// Converts the supplied property label string to its RTSP Server state equivalent.
            /// </summary>
            /// <param name="labelString"></param>
            /// <returns>Converted value.</returns>
            public static RtspServerState ConvertLabelStringToState(string labelString)
            {
                RtspServerState value = RtspServerState.Rtsp_Inactive;

                // Labels match exactly and are case-sensitive. Any other text, null included, maps
                // to Rtsp_Inactive.
                switch (labelString)
                {
                    case "Inactive":
                    case "Active":
                        value = EnumTryParse("Rtsp_" + labelString, RtspServerState.Rtsp_Inactive);
                        break;
                    default:
                        value = RtspServerState.Rtsp_Inactive;
                        break;
                }

                return value;
            }

            /// <summary>
            /// Every property is compared. other and both EncoderSettings instances must be
            /// non-null, since no null check is made.
            /// </summary>
            public bool Equals( RtspServerSettings other )
            {
                bool value;
                value = ( RtspServerName == other.RtspServerName ) &&
                         ( URL == other.URL ) &&
                         ( State == other.State ) &&
                         ( BasePort == other.BasePort ) &&
                         ( RtspPort == other.RtspPort ) &&
                         ( Suffix == other.Suffix ) &&
                         ( RoutingScheme == other.RoutingScheme ) &&
                         ( MulticastAddress == other.MulticastAddress ) &&
                         ( TimeToLive == other.TimeToLive ) &&
                         ( EncoderSettings.Equals(other.EncoderSettings) );
                return value;
            }

            /// <summary>
            /// Resets all properties to their default constructor value.
            /// </summary>
            public void Reset()
            {
                RtspServerName = string.Empty;
                URL = string.Empty;
                State = RtspServerState.Rtsp_Inactive;
                BasePort = 8646;
                RtspPort = 3049;
                Suffix = string.Empty;
                RoutingScheme = RtspRoutingScheme.Rtsp_Unicast;
                MulticastAddress = string.Empty;
                TimeToLive = -1;
                EncoderSettings = new EncoderSettings();
            }
        }

        /// <summary>
        /// A group of settings associated with a streaming server.
        /// </summary>
        public class StreamingServerSettings : IEquatable<StreamingServerSettings>
        {
            public enum StreamingServerState { Stream_Inactive, Stream_Active }       // no spaces in these values as they are used in command strings
            public enum StreamingServerType { Stream_SRT } // no spaces in these values as they are used in command strings
            public enum StreamingServerKeyLength {Stream_Default, Stream_0, Stream_16, Stream_24, Stream_32}       // no spaces in these values as they are used in command strings

            public const int LengthOfStreamingServerSuffix = 7;

            /// <summary>
            /// Constructor for StreamingServerSettings
            /// </summary>
            public StreamingServerSettings()
            {
                Reset();
            }
            /// <summary>
            /// A null argument returns before any assignment. The properties then keep their type
            /// defaults, including a null EncoderSettings, not the values Reset sets.
            /// </summary>
            public StreamingServerSettings(StreamingServerSettings settings)
            {
                if (settings == null)
                    return;

                StreamingServerName = settings.StreamingServerName;
                Type = settings.Type;
                URL = settings.URL;
                BasePort = settings.BasePort;
                DestinationAddress = settings.DestinationAddress;
                Latency = settings.Latency;
                KeyLength = settings.KeyLength;
                CurrentPassphrase = settings.CurrentPassphrase;
                NewPassphrase = settings.NewPassphrase;
                State = settings.State;

                // A new EncoderSettings is built from the original's, so the copy never shares
                // that instance with the original.
                EncoderSettings = new EncoderSettings(settings.EncoderSettings);
            }

            public string StreamingServerName { get; set; }
            public StreamingServerType Type { get; set; }
            public string URL { get; set; }
            public string BasePort { get; set; }
            public string DestinationAddress { get; set; }
            public string Latency { get; set; }
            public StreamingServerKeyLength KeyLength { get; set; }
            public string CurrentPassphrase { get; set; }
            public string NewPassphrase { get; set; }
            public StreamingServerState State { get; set; }
            public EncoderSettings EncoderSettings { get; set; }

            /// <summary>
            /// Converts the supplied streaming server type to its string property label equivalent.
            /// </summary>
            /// <param name="type"></param>
            /// <returns>Converted value.</returns>
            public static string ConvertTypeToLabelString(StreamingServerType type)
            {
                string value = string.Empty;

                switch (type)
                {
                    case StreamingServerType.Stream_SRT:
                        value = type.ToString().Substring("Stream_".Length);
                        break;
                    default:
                        value = "SRT";
                        break;
                }

                return value;
            }

            /// <summary>
            /// Converts the supplied property label string to its streaming server type equivalent.
            /// </summary>
            /// <param name="labelString"></param>
            /// <returns>Converted value.</returns>
            public static StreamingServerType ConvertLabelStringToType(string labelString)
            {
                StreamingServerType value = StreamingServerType.Stream_SRT;

                // Only the exact label "SRT" is recognized, but every input, null included, yields
                // Stream_SRT because it is the only member.
                switch (labelString)
                {
                    case "SRT":
                        value = EnumTryParse("Stream_" + labelString, StreamingServerType.Stream_SRT);
                        break;
                    default:
                        value = StreamingServerType.Stream_SRT;
                        break;
                }

                return value;
            }

            /// <summary>
            /// Converts the supplied streaming server state to its string property label equivalent.
            /// </summary>
            /// <param name="state"></param>
            /// <returns>Converted value.</returns>
            public static string ConvertStateToLabelString(StreamingServerState state)
            {
                string value = string.Empty;

                switch (state)
                {
                    case StreamingServerState.Stream_Inactive:
                    case StreamingServerState.Stream_Active:
                        value = state.ToString().Substring("Stream_".Length);
                        break;
                    default:
                        value = "Inactive";
                        break;
                }

                return value;
            }

            /// <summary>
            /// Converts the supplied property label string to its streaming server state equivalent.
            /// </summary>
            /// <param name="labelString"></param>
            /// <returns>Converted value.</returns>
            public static StreamingServerState ConvertLabelStringToState(string labelString)
            {
                StreamingServerState value = StreamingServerState.Stream_Inactive;

                // Labels match exactly and are case-sensitive. Any other text, null included, maps
                // to Stream_Inactive.
                switch (labelString)
                {
                    case "Inactive":
                    case "Active":
                        value = EnumTryParse("Stream_" + labelString, StreamingServerState.Stream_Inactive);
                        break;
                    default:
                        value = StreamingServerState.Stream_Inactive;
                        break;
                }

                return value;
            }

            /// <summary>
            /// Converts the supplied streaming server key length to its string property label equivalent.
            /// </summary>
            /// <param name="keyLength"></param>
            /// <returns>Converted value.</returns>
            public static string ConvertKeyLengthToLabelString(StreamingServerKeyLength keyLength)
            {
                string value = string.Empty;

                switch (keyLength)
                {
                    case StreamingServerKeyLength.Stream_Default:
                    case StreamingServerKeyLength.Stream_0:
                    case StreamingServerKeyLength.Stream_16:
                    case StreamingServerKeyLength.Stream_24:
                    case StreamingServerKeyLength.Stream_32:
                        // For example, Stream_16 gives "16" and Stream_Default gives "Default".
                        // This numeric form differs from ConvertKeyLengthToEncryptionString, which
                        // gives "AES-128" for the same value.
                        value = keyLength.ToString().Substring("Stream_".Length);
                        break;
                    default:
                        value = "Default";
                        break;
                }

                return value;
            }

            /// <summary>
            /// Converts the supplied streaming server key length to its encryption string equivalent.
            /// </summary>
            /// <param name="keyLength"></param>
            /// <returns>Converted value.</returns>
            public static string ConvertKeyLengthToEncryptionString(StreamingServerKeyLength keyLength)
            {
                string value = string.Empty;

                // Key lengths 16, 24 and 32 are bytes and map to AES key sizes in bits, for
                // example 16 × 8 = 128. Stream_0 maps to "Unencrypted".
                switch (keyLength)
                {
                    case StreamingServerKeyLength.Stream_0:
                        value = "Unencrypted";
                        break;
                    case StreamingServerKeyLength.Stream_16:
                        value = "AES-128";
                        break;
                    case StreamingServerKeyLength.Stream_24:
                        value = "AES-192";
                        break;
                    case StreamingServerKeyLength.Stream_32:
                        value = "AES-256";
                        break;
                    case StreamingServerKeyLength.Stream_Default:
                    default:
                        value = "Default";
                        break;
                }

                return value;
            }

            /// <summary>
            /// Converts the supplied property label string to its streaming server key length equivalent.
            /// </summary>
            /// <param name="labelString"></param>
            /// <returns>Converted value.</returns>
            public static StreamingServerKeyLength ConvertLabelStringToKeyLength(string labelString)
            {
                StreamingServerKeyLength value = StreamingServerKeyLength.Stream_Default;

                // Only these exact numeric labels or "Default" are recognized. An encryption
                // string such as "AES-128" is not, and it falls back to Stream_Default.
                switch (labelString)
                {
                    case "Default":
                    case "0":
                    case "16":
                    case "24":
                    case "32":
                        value = EnumTryParse("Stream_" + labelString, StreamingServerKeyLength.Stream_Default);
                        break;
                    default:
                        value = StreamingServerKeyLength.Stream_Default;
                        break;
                }

                return value;
            }

            /// <summary>
            /// Converts the supplied property label string to its streaming server key length equivalent.
            /// </summary>
            /// <param name="labelString"></param>
            /// <returns>Converted value.</returns>
            public static StreamingServerKeyLength ConvertEncryptionStringToKeyLength(string labelString)
            {
                StreamingServerKeyLength value = StreamingServerKeyLength.Stream_Default;

                // This is the inverse of ConvertKeyLengthToEncryptionString. Unknown or
                // differently cased text, null included, falls back to Stream_Default rather than
                // failing.
                switch (labelString)
                {
                    case "Unencrypted":
                        value = StreamingServerKeyLength.Stream_0;
                        break;
                    case "AES-128":
                        value = StreamingServerKeyLength.Stream_16;
                        break;
                    case "AES-192":
                        value = StreamingServerKeyLength.Stream_24;
                        break;
                    case "AES-256":
                        value = StreamingServerKeyLength.Stream_32;
                        break;
                    case "Default":
                    default:
                        value = StreamingServerKeyLength.Stream_Default;
                        break;
                }

                return value;
            }

            /// <summary>
            /// This compares neither URL, State nor CurrentPassphrase. other and both
            /// EncoderSettings instances must be non-null, since no null check is made.
            /// </summary>
            public bool Equals( StreamingServerSettings other )
            {
                bool value;
                value = ( StreamingServerName == other.StreamingServerName ) &&
                        ( Type == other.Type ) &&
                        ( BasePort == other.BasePort ) &&
                        ( DestinationAddress == other.DestinationAddress ) &&
                        ( Latency == other.Latency ) &&
                        ( KeyLength == other.KeyLength ) &&
                        ( NewPassphrase == other.NewPassphrase ) &&
                        ( EncoderSettings.Equals(other.EncoderSettings) );
                return value;
            }

            /// <summary>
            /// A call with one argument binds to the single-parameter overload above, so this
            /// overload runs only when withStateAndUrlCompare is passed explicitly. When it is
            /// true, State and URL must match as well.
            /// </summary>
            public bool Equals(StreamingServerSettings other, bool withStateAndUrlCompare = false)
            {
                bool value;
                value = (StreamingServerName == other.StreamingServerName) &&
                        (Type == other.Type) &&
                        (BasePort == other.BasePort) &&
                        (DestinationAddress == other.DestinationAddress) &&
                        (Latency == other.Latency) &&
                        (KeyLength == other.KeyLength) &&
                        (NewPassphrase == other.NewPassphrase) &&
                        (EncoderSettings.Equals(other.EncoderSettings));
                if (withStateAndUrlCompare)
                {
                    value = value && (State == other.State) &&
                            (URL == other.URL);
                }
                return value;
            }

            /// <summary>
            /// Resets all properties to their default constructor value.
            /// </summary>
            public void Reset()
            {
                StreamingServerName = string.Empty;
                Type = StreamingServerType.Stream_SRT;
                URL = string.Empty;
                // BasePort and Latency are strings here, unlike the int ports of
                // RtspServerSettings, so they can hold "Default" instead of a number.
                BasePort = "Default";
                DestinationAddress = string.Empty;
                Latency = "Default";
                KeyLength = StreamingServerKeyLength.Stream_Default;
                CurrentPassphrase = string.Empty;
                NewPassphrase = string.Empty;
                State = StreamingServerState.Stream_Inactive;
                EncoderSettings = new EncoderSettings();
            }
        }

        /// <summary>
        /// A group of settings associated with recording.
        /// </summary>
        public class RecordingSettings : IEquatable<RecordingSettings>
        {
            public enum RecordingState { Rec_Inactive, Rec_Active }       // no spaces in these values as they are used in command strings

            /// <summary>
            /// Constructor for RecordingSettings
            /// </summary>
            public RecordingSettings()
            {
                Reset();
            }
            /// <summary>
            /// A null argument returns before any assignment. The properties then keep their type
            /// defaults, including a null EncoderSettings and a FileSplitLengthTime of 0.
            /// </summary>
            public RecordingSettings(RecordingSettings settings)
            {
                if (settings == null)
                    return;

                RecordingName = settings.RecordingName;
                FilePath = settings.FilePath;
                FileName = settings.FileName;
                FileSplitLengthTime = settings.FileSplitLengthTime;
                Username = settings.Username;
                Password = settings.Password;
                State = settings.State;

                EncoderSettings = new EncoderSettings(settings.EncoderSettings);
            }

            public string RecordingName { get; set; }
            public string FilePath { get; set; }
            public string FileName { get; set; }
            public int FileSplitLengthTime { get; set; }
            public string Username { get; set; }
            public string Password { get; set; }
            public RecordingState State { get; set; }
            public EncoderSettings EncoderSettings { get; set; }

            /// <summary>
            /// Converts the supplied recording state to its string property label equivalent.
            /// </summary>
            /// <param name="state"></param>
            /// <returns>Converted value.</returns>
            public static string ConvertStateToLabelString(RecordingState state)
            {
                string value = string.Empty;

                switch (state)
                {
                    case RecordingState.Rec_Inactive:
                    case RecordingState.Rec_Active:
                        value = state.ToString().Substring("Rec_".Length);
                        break;
                    default:
                        value = "Inactive";
                        break;
                }

                return value;
            }

            /// <summary>
            /// Converts the supplied property label string to its recording state equivalent.
            /// </summary>
            /// <param name="labelString"></param>
            /// <returns>Converted value.</returns>
            public static RecordingState ConvertLabelStringToState(string labelString)
            {
                RecordingState value = RecordingState.Rec_Inactive;

                // Labels match exactly and are case-sensitive. Any other text, null included, maps
                // to Rec_Inactive.
                switch (labelString)
                {
                    case "Inactive":
                    case "Active":
                        value = EnumTryParse("Rec_" + labelString, RecordingState.Rec_Inactive);
                        break;
                    default:
                        value = RecordingState.Rec_Inactive;
                        break;
                }

                return value;
            }

            /// <summary>
            /// State is not compared. other and both EncoderSettings instances must be non-null,
            /// since no null check is made.
            /// </summary>
            public bool Equals( RecordingSettings other )
            {
                bool value;
                value = ( RecordingName == other.RecordingName ) &&
                        ( FilePath == other.FilePath ) &&
                        ( FileName == other.FileName ) &&
                        ( FileSplitLengthTime == other.FileSplitLengthTime ) &&
                        ( Username == other.Username ) &&
                        ( Password == other.Password ) &&
                        ( EncoderSettings.Equals(other.EncoderSettings) );
                return value;
            }

            /// <summary>
            /// A call with one argument binds to the single-parameter overload above, so this
            /// overload runs only when withStateCompare is passed explicitly. When it is true,
            /// State must match as well.
            /// </summary>
            public bool Equals(RecordingSettings other, bool withStateCompare = false)
            {
                bool value;
                value = (RecordingName == other.RecordingName) &&
                        (FilePath == other.FilePath) &&
                        (FileName == other.FileName) &&
                        (FileSplitLengthTime == other.FileSplitLengthTime) &&
                        (Username == other.Username) &&
                        (Password == other.Password) &&
                        (EncoderSettings.Equals(other.EncoderSettings));
                if (withStateCompare)
                {
                    value = value && (State == other.State);
                }
                return value;
            }

            /// <summary>
            /// Resets all properties to their default constructor value.
            /// </summary>
            public void Reset()
            {
                RecordingName = string.Empty;
                FilePath = string.Empty;
                FileName = string.Empty;
                FileSplitLengthTime = 0;
                Username = string.Empty;
                Password = string.Empty;

                State = RecordingState.Rec_Inactive;

                EncoderSettings = new EncoderSettings();
            }

        }
        //definition of audio overlay
        public class AudioTrackSettings : IEquatable<AudioTrackSettings>
        {
            /// <summary>
            /// Constructor for AudioTrackSettings
            /// </summary>
            public AudioTrackSettings()
            {
                Reset();
            }

            /// <summary>
            /// A null argument returns before any assignment. The properties then keep their type
            /// defaults (null names, Volume 0, Muted and Active false), whereas Reset leaves the
            /// track muted.
            /// </summary>
            public AudioTrackSettings(AudioTrackSettings settings)
            {
                if (settings == null)
                    return;
                AudioTrackName = settings.AudioTrackName;
                SourceName = settings.SourceName;
                Volume = settings.Volume;
                Muted = settings.Muted;
                Active = settings.Active;
            }
            public string AudioTrackName { get; set; }
            
            public string SourceName { get; set; }
            public Int32 Volume { get; set; }
            public Boolean Muted { get; set; }
            public Boolean Active { get; set; }

            /// <summary>
            /// All five properties are compared. other must be non-null.
            /// </summary>
            public bool Equals(AudioTrackSettings other)
            {
                var value = (AudioTrackName == other.AudioTrackName) &&
                             (SourceName == other.SourceName) &&
                             (Volume == other.Volume) &&
                             (Muted == other.Muted) &&
                             (Active == other.Active)
                             ;
                return value;
            }

            /// <summary>
            /// Sets all the properties of AudioTrackSettings structure to the default constructor value
            /// </summary>
            public void Reset()
            {
                AudioTrackName = string.Empty;
                Active = false;
                SourceName = string.Empty;
                Volume = 0;
                // A reset track is inactive, muted and at volume 0.
                Muted = true;
            }
        }

        /// <summary>
        /// Sources are the basis of a Live Production appliance workflow.
        /// </summary>
        /// <remarks>
        /// Sources operate and are defined differently depending on the version of the fabric
        /// appliance model being used.
        /// </remarks>
        public partial class Source
        {
            /// <summary>
            /// Every command this source issues goes through this appliance, and its capabilities
            /// decide which overlay switches are sent.
            /// </summary>
            private Appliance appliance;

            /// <summary>
            /// Constructs a Source and stores the appliance and name information
            /// of the source.
            /// </summary>
            /// <param name="appliance">The appliance involved in the Source.</param>
            /// <param name="name">The name of the Source.</param>
            public Source(Appliance appliance, string name)
            {
                Name = name;
                this.appliance = appliance;
            }

            /// <summary>
            /// Returns the name of the Source.
            /// </summary>
            public string Name { get; private set; }

            public static bool HasFlag(SourceSettings.DetectionFilterType flag, SourceSettings.DetectionFilterType enumValue)
            {
                // Unboxing through object only works when the enum's underlying type is int. Any
                // other underlying type makes this cast throw InvalidCastException.
                int _flag = (int)(object)flag;
                int _enumValue = (int)(object)enumValue;

                // This is true when the two values share at least one bit, not only when every bit
                // of enumValue is set. For example, flag 0b0110 with enumValue 0b0010 gives true,
                // and an enumValue of 0 always gives false.
                return (_flag & _enumValue) != 0;
            }

            /// <summary>
            /// Obtains the resolution of a source.
            /// </summary>
            /// <param name="size">A rectangle object which the width and height will
            /// be assigned the resolution.  The resolution is returned using the
            /// command CommandStatus using this method.</param>
            /// <returns>The status of the command.</returns>
            public CommandStatus GetSize(out Size size)
            {
                size = new Size();

                //send command
                string result = appliance.SendCommand("Source \"" + Name + "\"");

                CommandStatus error = ErrorFromResult(result);
                // Parsing goes on only when ErrorFromResult yields UnknownError. Every other
                // status, OK included, is returned as is and size stays 0x0.
                if (error != CommandStatus.UnknownError)
                    return error;


                //parse results 
                string[,] parsed = GetFields(result);


                SourceSettings.SourceType type;
                // Row 0 of the parsed matrix carries the source type. The match ignores case, and
                // Enum.TryParse also accepts numeric text. A value that does not parse returns
                // UnknownError.
                if (Enum.TryParse(parsed[0, 0], true, out type))
                {
                    // Only these six source types report a size. RTSP, Application, SourceTouring
                    // and any other value return UnknownError.
                    switch (type)
                    {
                        case SourceSettings.SourceType.Input:
                        case SourceSettings.SourceType.EdgeDevice:
                        case SourceSettings.SourceType.VLC:
                        case SourceSettings.SourceType.Image:
                        case SourceSettings.SourceType.HTML:
                        case SourceSettings.SourceType.IPSource:
                            break;

                        case SourceSettings.SourceType.RTSP:
                        case SourceSettings.SourceType.Application:
                        case SourceSettings.SourceType.SourceTouring:
                        default:
                            return CommandStatus.UnknownError;
                    }
                }
                else
                    return CommandStatus.UnknownError;

                //extracts settings from the string matrix and sets to default 
                int width = 0, height = 0;

                try
                {
                    // The loop starts at row 1 to skip the type row. A missing Width or Height row
                    // leaves that dimension at 0, and a repeated label keeps the last value.
                    for (int i = 1; i < parsed.GetLength(0); i++)
                    {
                        switch (parsed[i, 0])
                        {
                            case "Width":
                                width = Convert.ToInt32(parsed[i, 1]);
                                break;
                            case "Height":
                                height = Convert.ToInt32(parsed[i, 1]);
                                break;
                        }
                    }
                }
                catch
                {
                    // Non-numeric or out-of-range Width or Height text ends here. Because size is
                    // assigned only after the loop, the caller still sees 0x0.
                    return CommandStatus.InternalError;
                }
                size.Width = width;
                size.Height = height;


                return CommandStatus.OK;
            }

            /// <summary>
            /// Gets the filename of the image asset currently in the image overlay
            /// associated with this source.
            /// </summary>
            /// <param name="image">The returned filename of the image.</param>
            /// <param name="location">The returned location in the source that the
            /// overlay image occupies.</param>
            /// <returns>The command's status.</returns>
            public CommandStatus GetImageOverlay(out string image, out Point location)
            {
                BlendingType blendingType;
                string sourceColorKey;
                string destinationColorKey;
                int alpha;


                // The extra out values are discarded. The same command is sent and the same fields
                // are parsed as in the full overload.
                return GetImageOverlay(out image, out location, out blendingType, out sourceColorKey, out destinationColorKey, out alpha);
            }

            /// <summary>
            /// Gets the filename of the image asset currently in the image overlay
            /// associated with this source with grapch.
            /// </summary>
            /// <param name="image">The returned filename of the image.</param>
            /// <param name="location">The returned location in the source that the
            /// overlay image occupies.</param>
            /// <returns>The command's status.</returns>
            public CommandStatus GetImageOverlay(out string image,
            out Point location, out BlendingType blendingType, out string sourceColorKey,
            out string destinationColorKey, out int alpha)
            {
                // These defaults match the ones the two-argument SetSourceImageOverlay sends.
                image = string.Empty;
                location = new Point(0, 0);
                blendingType = BlendingType.Default;
                sourceColorKey = "0x00000000";
                destinationColorKey = "0x00000000";
                alpha = 255;
                //parse results 
                string result = appliance.SendCommand("Source \"" + Name + "\"");
                string OverlayImage = GetField(result, "OverlayImage");

                // The field holds comma-separated values in this order: x, y, quoted file name,
                // then optionally blending type, alpha, source color key and destination color
                // key. For example 10,20,"logo.png",Alpha,128,0x00FF00FF gives location (10,20),
                // image logo.png, Alpha, alpha 128 and that source key, and destinationColorKey
                // keeps its default. RemoveEmptyEntries drops empty fields, so an empty field
                // shifts every later one left by one place.
                string[] parsed = OverlayImage.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                // With fewer than three fields, image and location keep their defaults. int.Parse
                // throws on non-numeric coordinates, and nothing here catches it.
                if (parsed.Length >= 3)
                {
                    location = new Point(int.Parse(parsed[0]), int.Parse(parsed[1]));
                    image = parsed[2].Replace("\"", string.Empty);
                }
                // Blending data is read only when at least six fields are present. The seventh
                // field, the destination color key, is optional.
                if(parsed.Length >= 6)
                {
                    blendingType = EnumTryParse(parsed[3], BlendingType.Default);
                    alpha = Convert.ToInt32(parsed[4]);
                    sourceColorKey = parsed[5];
                    if (parsed.Length >= 7)
                    {
                        destinationColorKey = parsed[6];
                    }
                }
                // The reply is never passed to ErrorFromResult, so this method either returns OK
                // or throws.
                return CommandStatus.OK;
            }

            /// <summary>
            /// Sets the image for an overlay for this source.  Image overlays are
            /// superimposed over a source's output.  The image will be stretched or
            /// compressed to fit the dimensions specified for it by its location
            /// specified in this method.
            /// </summary>
            /// <param name="image">The filename of the image.  The image must have
            /// been loaded to the appliance's asset repository with
            /// Appliance.AssetTransfer prior to setting.</param>
            /// <param name="location">The location of the overlay within the source
            /// on the Live Production appliance video bus.</param>
            /// <returns>The command's status.</returns>
            public CommandStatus SetSourceImageOverlay(string image, Point location)
            {
                // This sends Default blending with zero color keys and alpha 255. Default adds
                // only /BT, and only when the blending capability is Supported.
                return SetSourceImageOverlay(image, location, BlendingType.Default, "0x00000000", "0x00000000", 255);
            }

            /// <summary>
            /// Sets the image for an overlay with graph for this source. Image overlays are
            /// superimposed over a source's output. The image will be stretched or compressed
            /// to fit the dimensions specified for it by its location specified in this method.
            /// </summary>
            /// <param name="image">The filename of the image. The image must have
            /// been loaded to the appliance's asset repository with
            /// Appliance.AssetTransfer prior to setting.</param>
            /// <param name="location">Point in Source where the overlay will be on the Live Production appliance video bus.</param>
            /// <param name="blendingType">Blending type to be applied to the image overlay.</param>
            /// <param name="sourceColorKey">Source color key value to be applied while applying overlay.</param>
            /// <param name="destinationColorKey">Destination color key value to be applied while applying overlay.</param>
            /// <param name="alpha">Alpha value to be applied while applying overlay.</param>
            /// <returns>Overlay status success or failure.</returns>
            public CommandStatus SetSourceImageOverlay(string image, Point location, BlendingType blendingType, string sourceColorKey,
            string destinationColorKey, int alpha)
            {
                StringBuilder builder = new StringBuilder("SetSourceImageOverlay " + "\"" + Name + "\"" + " ");
                // Only string.Empty takes this branch, and it sends 0,0 whatever location holds. A
                // null image goes to the else branch instead: since null concatenates as empty, it
                // sends the given location with an empty quoted name.
                if (string.Empty == image)
                {
                    builder.Append("0,0 " + "\"\"");
                }
                else
                {
                    builder.Append(location.X + "," + location.Y + " " + "\"" + image + "\"");
                }
                var rep = appliance.capabilities;

                // Every blending type except DstColorKey depends on one capability, while
                // DstColorKey needs two. When a required capability is not Supported, no blending
                // switches are appended and the command carries only position and image.
                if (BlendingType.DstColorKey != blendingType)
                {
                    if (CapabilityStatus.Supported == rep.IsSupported(Capability.Source_ImageOverlay_BlendingType))
                    {
                        builder.Append(" /BT:" + blendingType.ToString());
                        // Only Alpha and the source color key types add switches beyond /BT.
                        // Default, Undefined, Solid and any value not listed send /BT alone. For
                        // example, Alpha with alpha 128 appends " /BT:Alpha /BA:128".
                        switch (blendingType)
                        {
                            case BlendingType.Default:
                            case BlendingType.Undefined:
                            case BlendingType.Solid:
                                break;
                            case BlendingType.Alpha:
                                builder.Append(" /BA:" + alpha.ToString());
                                break;
                            case BlendingType.SrcColorKey:
                                builder.Append(" /SCK:" + sourceColorKey);
                                break;
                            case BlendingType.SrcColorKeyAlpha:
                                builder.Append(" /BA:" + alpha.ToString() + " /SCK:" + sourceColorKey);
                                break;
                        }
                    }
                }
                else if (CapabilityStatus.Supported == rep.IsSupported(Capability.Source_ImageOverlay_BlendingType_DstColorKey)
                            && CapabilityStatus.Supported == rep.IsSupported(Capability.Source_ImageOverlay_DstColorKey))
                {
                    // For DstColorKey only the destination key is sent; sourceColorKey and alpha
                    // are ignored.
                    builder.Append(" /BT:" + blendingType.ToString());
                    builder.Append(" /DCK:" + destinationColorKey);
                }

                string result = appliance.SendCommand(builder.ToString());
                return ErrorFromResult(result);
            }

            /// <summary>
            /// Gets a list of text overlays on this source.
            /// </summary>
            /// <param name="textOverlays">The textOverlayId of the text overlays currently applied.</param>
            /// <returns>The command's status.</returns>
            public CommandStatus GetSourceTextOverlays(out List<TextOverlay> textOverlays)
            {
                textOverlays = new List<TextOverlay>();
                //parse results 
                string result = appliance.SendCommand("Source \"" + Name + "\"");

                string[,] source = GetFields(result);

                // Length of a two-dimensional array counts every element, so dividing by two gives
                // the row count only while GetFields returns exactly two columns per row.
                for (int x = 0; x < source.Length / 2; x++)
                {
                    string label = source[x, 0];

                    // Unlike GetSize, row 0 is scanned too. Labels match regardless of case, so
                    // "OverlayText" and "overlaytext" both count. Each matching row becomes one
                    // TextOverlay, in reply order.
                    if (label.ToLower().Equals("overlaytext"))
                    {
                        textOverlays.Add(TextOverlay.FromString(source[x, 1]));
                    }
                }

                // The reply is never passed to ErrorFromResult, so this method either returns OK
                // or throws.
                return CommandStatus.OK;
            }

   
            /// <summary>
            /// Sets the textual overlay on this source.  Text overlays are
            /// superimposed over a source's output. The overlay text will be left aligned
            /// within the given limits specified by the location and bounds, and will be
            /// rendered with the supplied typeface and size if possible, and shrunk to fit
            /// otherwise.
            /// </summary>
            /// <param name="textOverlay">The text overlay to be applied.</param>
            /// <returns>The command's status.</returns>
            public CommandStatus AddSourceTextOverlay(TextOverlay textOverlay)
            {
                // textOverlay must not be null. Its command text is produced with the appliance
                // passed in.
                string command = "AddSourceTextOverlay \"" + Name + "\" " +
                    textOverlay.ToString(appliance);

                string result = appliance.SendCommand(command);

                return ErrorFromResult(result);
            }

            /// <summary>Clears all applied overlays on the selected source.</summary>
            /// <returns>The command's status.</returns>
            public CommandStatus ClearSourceOverlays()
            {
                string result = appliance.SendCommand("ClearSourceOverlay " +
                    " \"" + Name + "\"");

                return ErrorFromResult(result);
            }

            /// <summary>
            /// Request the current settings for the source.
            /// </summary>
            /// <param name="settings">A source settings structure.  The appliance response
            /// is returned into this structure.
            /// </param>
            /// <returns>The status of the command</returns>
            public CommandStatus GetSettings(out SourceSettings settings)
            {
                // This delegates to the appliance by source name. settings is whatever that call
                // returns.
                return appliance.GetSettings(Name, out settings);
            }
        }
    }
}
