/*
 * Defines the enumerations shared by the Appliance class: command result codes, capability
 * identifiers, connection kinds, key states, overlay alignment, scaling filters and border styles.
 * CommandStatus, ConnectionType and VideoBorder give every member an explicit value. Capability,
 * KeyState and ScalingFiltering, and every OverlayAlignment member after the first, take their
 * numbers from declaration order starting at 0. In those enums a member's position is its value,
 * so inserting or reordering members changes the number of everything after them.
 */
using System;

namespace NetworkAPI
{
    public partial class Appliance
    {
        /// <summary>
        /// Result codes are numbered explicitly from 0 to 72 with no gaps or duplicates, so
        /// reordering the declarations never changes a value and the next new code would continue
        /// at 73.
        /// </summary>
        public enum CommandStatus
        {
            /// <summary>
            /// OK is 0, the default value of any CommandStatus field or element that was never
            /// assigned, so an unset status reads as OK.
            /// </summary>
            OK                  = 0,
            InvalidPassword     = 1,
            InvalidCredential   = 2,
            UnableToConnect     = 3,
            InvalidParameters   = 4,
            InvalidIndex        = 5,
            InternalError       = 6,
            NotFound            = 7,
            AlreadyStarted      = 8,
            AlreadyStopped      = 9,
            InvalidCommand      = 10,
            InvalidIP           = 11,
            /// <summary>
            /// Unsupported (12), NotSupported (22) and NotSupportedOnAll (23) are three distinct
            /// values, so a check against one of them does not match the others.
            /// </summary>
            Unsupported         = 12,
            UnsupportedLayout   = 13,
            UnsupportedMode     = 14,
            AlreadyExist        = 15,
            Blocked             = 16,
            InvalidImage        = 17,
            NoWindow            = 18,
            InvalidSource       = 19,
            NoImages            = 20,
            NeedReboot          = 21,
            NotSupported        = 22,
            NotSupportedOnAll   = 23,
            UnknownError        = 24,
            NotStarted          = 25,
            UnableToStart       = 26,
            ConnectionCanceled	= 27,
            InvalidPath         = 28,
			InvalidIPV4Format	= 29,
			InvalidEncoderType	= 30,
            /// <summary>
            /// RegionError through GOPError take the consecutive values 31 to 41.
            /// </summary>
            RegionError         = 31,
            FrameSizeError      = 32,
            ChromaSubSamplingError   = 33,
            RateControlModeError = 34,
            TargetBitRateError  = 35,
            MaxBitRateError     = 36,
            FrameRateError      = 37,
            BitDepthError       = 38,
            QuantizationError   = 39,
            ProfileError        = 40,
            GOPError            = 41,
            InvalidName         = 42,
            ShowCursorError     = 43,
            EncoderNotFound     = 44,
            EncoderError        = 45,
            StreamCreationError = 46,
            SuffixError         = 47,
            BasePortError       = 48,
            RTSPPortError       = 49,
            InvalidSuffix       = 50,
            InvalidRouting      = 51,
            MCTTLError          = 52,
            SuffixAlreadyExists = 53,
            RTSPStartFailed     = 54,
            FilePathError       = 55,
            FileNameError       = 56,
            FileFormatError     = 57,
            UsernameError       = 58,
            PasswordError       = 59,
            FileDestinationAlreadyExists = 60,
            FileSplitLengthError= 61,
            RecordingCreationError= 62,
            RecordingStartFailed= 63,
            MulticastAddressError = 64,
            IPPossiblyChanged	  = 65,
            DestinationAddressError	= 66,
            LatencyError                = 67,
            KeyLengthError              = 68,
            PassphraseError             = 69,
            SRTError                    = 70,
            StreamingStartFailed        = 71,
            /// <summary>
            /// StreamingStopFailed is the highest value, 72, and the trailing comma lets a new
            /// member be appended without editing this line.
            /// </summary>
            StreamingStopFailed         = 72,
        }

        /// <summary>
        /// Capability members have no explicit numbers: the first is 0 and each later one is one
        /// more than the one before, so a value equals the member's position in this list. Adding a
        /// member anywhere but the end shifts every value after it, which matters wherever these
        /// values are stored or compared as integers.
        /// </summary>
        public enum Capability
        {
            /// <summary>
            /// Source_Input_ColorDecimation is 0, and the Source_Input group ends with
            /// Source_Input_Interlaced at 16.
            /// </summary>
            Source_Input_ColorDecimation,
            Source_Input_Filtering,
            Source_Input_Cropping,
            Source_Input_Brightness,
            Source_Input_Contrast,
            Source_Input_Hue,
            Source_Input_Saturation,
            Source_Input_Rotation,
            Source_Input_AutoDetection,
            Source_Input_InactiveAction,
            Source_Input_PhaseAdjustment,
            Source_Input_DetectionFilters,
            Source_Input_CaptureOffsets,
            Source_Input_ForceNoCopyProtect,
            Source_Input_Prescale,
            Source_Input_Format,
            Source_Input_Interlaced,
            /// <summary>
            /// Source_VLC_Path is 17, directly after the Source_Input group.
            /// </summary>
            Source_VLC_Path,
            Source_VLC_Cropping,
            Source_VLC_Brightness,
            Source_VLC_Contrast,
            Source_VLC_Hue,
            Source_VLC_Saturation,
            Source_VLC_AudioVolume,
            Source_VLC_State,
            Source_VLC_VideoFormat,
            Source_Application_Command,
            Source_Image_Path,
            Source_Image_Cropping,
            Source_HTML_Path,
            Source_HTML_Cropping,
            Source_HTML_RenderSize,
            Source_HTML_RenderMode,
            Source_IPSource_Brightness,
            Source_IPSource_Contrast,
            Source_IPSource_Hue,
            Source_IPSource_Saturation,
            Source_IPSource_Rotation,
            Source_IPSource_URL,
            Source_IPSource_Passphrase,
            Source_IPSource_AutoRecovery,
            Source_IPSource_AutoRecoveryAttempts,
            Source_IPSource_AutoRecoveryDelay,
            Source_IPSource_MultiCast,
            Source_IPSource_LowLatency,
            Source_IPSource_Cropping,
            Source_IPSource_Prescale,
            Source_IPSource_SDP,
            /// <summary>
            /// NetInfo is 48, and the NetSetup members follow it at 49 to 56.
            /// </summary>
            NetInfo,
            NetSetup_AutoIP,
            NetSetup_AutoDns,
            NetSetup_IPAddress,
            NetSetup_SubNetMask,
            NetSetup_Gateway,
            NetSetup_DNS,
            NetSetup_Host,
            NetSetup_Domain,
            /// <summary>
            /// Output is 57, followed by OutputLayouts at 58 and MonitorPosition at 59.
            /// </summary>
            Output,
            OutputLayouts,
            MonitorPosition,
            Modes,
            OutputLayout_Bezel,
            Mode_ColorDecimation,
            Mode_TenBitMode,
            /// <summary>
            /// Source is 64. The bare source-kind members Source_Input to Source_IPSource follow at
            /// 65 to 70, after the longer names that share those prefixes, and SourcePreview comes
            /// next at 71.
            /// </summary>
            Source,
            Source_Input,
            Source_VLC,
            Source_Application,
            Source_Image,
            Source_HTML,
            Source_IPSource,
            SourcePreview,
            /// <summary>
            /// Source_TextOverlay is 72. Each BlendingType member in the overlay groups is directly
            /// followed by one member per option (here Default, Solid, Alpha and DstColorKey), so
            /// the options sit just above it. For example, Source_TextOverlay_BlendingType is 82
            /// and its Solid option is 84.
            /// </summary>
            Source_TextOverlay,
            Source_TextOverlay_Alignment,
            Source_TextOverlay_TextColor,
            Source_TextOverlay_BackgroundMode,
            Source_TextOverlay_BackgroundColor,
            Source_TextOverlay_FaceName,
            Source_TextOverlay_FontSize,
            Source_TextOverlay_ProportionalMode,
            Source_TextOverlay_ScrollSpeed, 
            Source_TextOverlay_Blink, 
            Source_TextOverlay_BlendingType, 
            Source_TextOverlay_BlendingType_Default,
            Source_TextOverlay_BlendingType_Solid,
            Source_TextOverlay_BlendingType_Alpha,
            Source_TextOverlay_BlendingType_DstColorKey,
            Source_TextOverlay_DstColorKey, 
            /// <summary>
            /// Source_ImageOverlay is 88; the image overlay groups list no Default blending option,
            /// unlike the text overlay groups.
            /// </summary>
            Source_ImageOverlay,
            Source_ImageOverlay_x, 
            Source_ImageOverlay_y, 
            Source_ImageOverlay_BlendingType, 
            Source_ImageOverlay_BlendingType_Solid, 
            Source_ImageOverlay_BlendingType_Alpha, 
            Source_ImageOverlay_BlendingType_SrcColorKey, 
            Source_ImageOverlay_BlendingType_SrcColorKeyRange,
            Source_ImageOverlay_BlendingType_SrcColorKeyAlpha, 
            Source_ImageOverlay_BlendingType_SrcColorKeyRangeAlpha, 
            Source_ImageOverlay_BlendingType_DstColorKey,
            Source_ImageOverlay_InverseSCKFlag, 
            Source_ImageOverlay_DstColorKey,
            /// <summary>
            /// Window_TextOverlay (101) starts the window-level overlay groups, whose members share
            /// suffixes with the Source_ ones but have their own values.
            /// </summary>
            Window_TextOverlay,
            Window_TextOverlay_Alignment,
            Window_TextOverlay_TextColor, 
            Window_TextOverlay_BackgroundMode,
            Window_TextOverlay_BackgroundColor, 
            Window_TextOverlay_FaceName,
            Window_TextOverlay_FontSize, 
            Window_TextOverlay_ProportionalMode,
            Window_TextOverlay_ScrollSpeed,
            Window_TextOverlay_Blink, 
            Window_TextOverlay_BlendingType,
            Window_TextOverlay_BlendingType_Default,
            Window_TextOverlay_BlendingType_Solid,
            Window_TextOverlay_BlendingType_Alpha,
            Window_TextOverlay_BlendingType_DstColorKey, 
            Window_TextOverlay_InverseSourceColorKeyFlag,
            Window_ImageOverlay,
            Window_ImageOverlay_x, 
            Window_ImageOverlay_y, 
            Window_ImageOverlay_BlendingType,
            Window_ImageOverlay_BlendingType_Solid, 
            Window_ImageOverlay_BlendingType_Alpha,
            Window_ImageOverlay_BlendingType_SrcColorKey, 
            Window_ImageOverlay_BlendingType_SrcColorKeyRange,
            Window_ImageOverlay_BlendingType_SrcColorKeyAlpha, 
            Window_ImageOverlay_BlendingType_SrcColorKeyRangeAlpha, 
            Window_ImageOverlay_BlendingType_DstColorKey, 
            Window_ImageOverlay_InverseSCKFlag, 
            Window_ImageOverlay_DstColorKey,
            /// <summary>
            /// Transition_Position is 130, and the Transition members run to
            /// Transition_ResumeAutostart at 145.
            /// </summary>
            Transition_Position,
            Transition_Source,
            Transition_Crop,
            Transition_GeometryPosition,
            Transition_GeometryCenter,
            Transition_GeometryAngle, 
            Transition_Zindex,
            Transition_Alpha,
            Transition_Brightness,
            Transition_Contrast,
            Transition_Hue,
            Transition_Saturation, 
            Transition_AutoDelete,
            Transition_StartAfter,
            Transition_SuspendAutostart,
            Transition_ResumeAutostart, 
            /// <summary>
            /// SourceClientData is 146, with the other ClientData members at 147 to 149.
            /// </summary>
            SourceClientData,
            WindowClientData,
            LayoutClientData,
            ControllerClientData,
            LayoutColor,
            LayoutImage,
            LayoutImage_BlendingType,
            LayoutImage_BlendingType_Solid,
            LayoutImage_BlendingType_Alpha,
            LayoutImage_BlendingType_SrcColorKey,
            LayoutImage_BlendingType_SrcColorKeyRange,
            LayoutImage_BlendingType_SrcColorKeyAlpha,
            LayoutImage_BlendingType_SrcColorKeyRangeAlpha,
            LayoutImage_InverseSourceColorKeyFlag,
            Layout_DateTime,
            /// <summary>
            /// ImageType_BMP, ImageType_JPG and ImageType_PNG are 161, 162 and 163.
            /// </summary>
            ImageType_BMP,
            ImageType_JPG,
            ImageType_PNG,
            Window_Position,
            Window_Source,
            Window_Caption,
            Window_Zindex,
            Window_BackgroundColor,
            Window_BlendingType,
            Window_BlendingType_Alpha,
            Window_BlendingType_SrcColorKey,
            Window_BlendingType_SrcColorKeyRange,
            Window_BlendingType_SrcColorKeyAlpha, 
            Window_BlendingType_SrcColorKeyRangeAlpha,
            Window_BlendingType_DstColorKey,
            Window_InverseSourceColorKeyFlag,
            /// <summary>
            /// Window_Filtering is 177. Its six options at 178 to 183 follow the same order as the
            /// ScalingFiltering enum, so each option's offset from Window_Filtering_Nearest equals
            /// its ScalingFiltering value: Gaussian is 181, which is 178 plus 3.
            /// </summary>
            Window_Filtering,
            Window_Filtering_Nearest,
            Window_Filtering_Bilinear,
            Window_Filtering_Constant,
            Window_Filtering_Gaussian,
            Window_Filtering_Pyramidal,
            Window_Filtering_Anisotropic,
            Window_GeometryPosition,
            Window_GeometryCenter,
            Window_GeometryAngle,
            Window_Brightness,
            Window_Contrast,
            Window_Hue,
            Window_Saturation,
            /// <summary>
            /// WindowBorders is 191. Its None, Solid and Bumped types at 192 to 194 follow
            /// VideoBorder's order, so each equals the matching VideoBorder value plus 192.
            /// </summary>
            WindowBorders,
            WindowBorders_Type_None,
            WindowBorders_Type_Solid,
            WindowBorders_Type_Bumped,
            WindowBordersOverride,
            WindowBorders_Negative,
            CustomFields,
            Shutdown,
            Reboot,
            Keyboard,
            Mouse,
            Focus,
            GetInstalledApps,
            Dir,
            Proxy_Auto,
            Proxy_ConfigFile,
            Proxy_ProxyServer,
            Proxy_Credentials,
            Proxy_Clear,
            Password,
            FaceNames,
            Images,
            IPXDevice,
            CopyDatabase,
            DateTime,
            AutoStart,
            EventMonitoring,
            Scheduler_Window,
            Scheduler_Layout,
            Scheduler_Control, 
            /// <summary>
            /// The Start_ members run from Start_NoBackground at 221 to Start_NoIPAsync at 227.
            /// </summary>
            Start_NoBackground,
            Start_WindowsAlwaysOnTop,
            Start_NoWindowsFrame,
            Start_StaticCapture,
            Start_ShowID,
            Start_NoLayout,
            Start_NoIPAsync, 
            Encoder,
            RTSPServer,
            Recording,
            StreamingServer_SRT,
            Audio_Core,
            /// <summary>
            /// BackgroundAudio is the last member, at 233; appending after it keeps every existing
            /// value unchanged.
            /// </summary>
            BackgroundAudio,
        }

        /// <summary>
        /// Values are explicit, and Telnet (0) is also the default of an unassigned ConnectionType.
        /// </summary>
        public enum ConnectionType
        {
            Telnet  = 0,
            RS232   = 1,
            HTTPs   = 2,
        }

        /// <summary>
        /// Down is 0 and Up is 1 by declaration order, so an unassigned KeyState reads as Down.
        /// </summary>
        public enum KeyState
        {
            Down,
            Up,
        }

        /// <summary>
        /// Only TopLeft is numbered explicitly; the rest count up from it in row order over a 3 by
        /// 3 grid, so value equals row times 3 plus column. For example, MiddleCenter is 1 times 3
        /// plus 1, which is 4, and BottomRight is 8.
        /// </summary>
        public enum OverlayAlignment
        {
            TopLeft = 0,
            TopCenter,
            TopRight,
            MiddleLeft,
            MiddleCenter,
            MiddleRight,
            BottomLeft,
            BottomCenter,
            BottomRight,
        }

        /// <summary>
        /// Nearest is 0 through Anisotropic at 5, in the same order as the Window_Filtering options
        /// in Capability.
        /// </summary>
        public enum ScalingFiltering
        {
            Nearest,
            Bilinear,
            Constant,
            Gaussian,
            Pyramidal,
            Anisotropic,
        }

        /// <summary>
        /// The explicit values 0 to 2 follow the same order as the WindowBorders_Type options in
        /// Capability.
        /// </summary>
        public enum VideoBorder
        {
            None = 0,
            Solid = 1,
            Bumped = 2
        }
    }
}
