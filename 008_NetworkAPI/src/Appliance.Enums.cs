/*
 * Declares the nested enum types of the partial Appliance class: the long Capability list, the
 * numbered CommandStatus codes, the three connection kinds, and small value sets for key state,
 * overlay alignment, scaling filter and border style. The types hold no logic, so their meaning
 * lies in the numbers they carry. Capability, OverlayAlignment and ScalingFiltering get their
 * numbers from declaration order. CommandStatus, ConnectionType, KeyState and VideoBorder set
 * theirs explicitly. Several small enums repeat, in the same order, option names also listed under
 * Capability.
 */
using System;
using System.Text;

namespace NetworkAPI
{
    public partial class Appliance
    {
        /// <summary>
        /// No member has an explicit value, so the first is 0 and each later member is one more.
        /// Source_Input_ColorDecimation is 0, NetInfo is 49 and the last,
        /// HideDistributedWallPattern, is 248, for 249 members. Inserting or removing a member
        /// shifts the value of every member below it, which changes what any stored or exchanged
        /// number means; appending at the end keeps existing values.
        /// </summary>
        public enum Capability
        {
            /// <summary>
            /// The values are consecutive integers, not powers of two, and the type has no Flags
            /// attribute, so members cannot be combined bitwise. For example,
            /// Source_Input_Filtering (1) OR Source_Input_Cropping (2) gives 3, which is
            /// Source_Input_Brightness.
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
            Source_IPSource_GpuDecode,
            Source_IPSource_Cropping,
            Source_IPSource_Prescale,
            Source_IPSource_SDP,
            NetInfo,
            NetSetup_AutoIP,
            NetSetup_AutoDns,
            NetSetup_IPAddress,
            NetSetup_SubNetMask,
            NetSetup_Gateway,
            NetSetup_DNS,
            NetSetup_Host,
            NetSetup_Domain,
            Output,
            OutputLayouts,
            MonitorPosition,
            Modes,
            OutputLayout_Bezel,
            Mode_ColorDecimation,
            Mode_TenBitMode,
            /// <summary>
            /// The parent entries for each source kind, Source_Input (65) through Source_IPSource
            /// (70), come after their own detailed members. Numeric order therefore does not follow
            /// the name hierarchy, and a range check on values cannot select a whole group.
            /// </summary>
            Source_Input,
            Source_VLC,
            Source_Application,
            Source_Image,
            Source_HTML,
            Source_IPSource,
            SourcePreview,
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
            /// <summary>
            /// Option names such as the BlendingType variants are separate members placed next to
            /// the entry they qualify, so features and the choices within them share one flat
            /// sequence.
            /// </summary>
            Source_TextOverlay_BlendingType_Default,
            Source_TextOverlay_BlendingType_Solid,
            Source_TextOverlay_BlendingType_Alpha,
            Source_TextOverlay_BlendingType_DstColorKey,
            Source_TextOverlay_DstColorKey,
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
            Window_Filtering,
            /// <summary>
            /// These six filter names appear in the same order as ScalingFiltering, but here they
            /// run from 178 to 183 while ScalingFiltering runs from 0 to 5. A plain numeric cast
            /// between the two enums therefore gives the wrong member.
            /// </summary>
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
            WindowBorders,
            /// <summary>
            /// WindowBorders_Type_None, Solid and Bumped are 192 to 194 here, while VideoBorder
            /// numbers the same names 0 to 2. Mapping between them needs the name or an offset, not
            /// a plain cast.
            /// </summary>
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
            Start_NoBackground,
            Start_WindowsAlwaysOnTop,
            Start_NoWindowsFrame,
            Start_StaticCapture,
            Start_ShowID,
            Start_NoLayout,
            Start_Primary,
            Start_NoIPAsync,
            Encoder,
            RTSPServer,
            Recording,
            Audio,
            StreamingServer_SRT,
            Audio_Core,
            AudioTracks_Single_Output,
            AudioTracks_Multiple_Outputs,
            BackgroundAudio,
            DistributedWall,
            CreateDistributedWall,
            RenameDistributedWall,
            DeleteDistributedWall,
            SetDistributedWall,
            AddDistributedWallDevice,
            DeleteDistributedWallDevice,
            SetDistributedWallDevice,
            DeviceInfo,
            ShowDistributedWallPattern,
            HideDistributedWallPattern
        }

        /// <summary>
        /// Every member has an explicit value, running without gaps from OK = 0 to
        /// BasePortInUseError = 79. Members can be reordered in source without changing their
        /// numbers, and a new code needs its own unused number. Casting an integer outside 0 to 79
        /// still yields a CommandStatus, but Enum.IsDefined returns false for it and ToString
        /// prints the bare number.
        /// </summary>
        public enum CommandStatus
        {
            OK = 0,
            InvalidPassword = 1,
            InvalidCredential = 2,
            UnableToConnect = 3,
            InvalidParameters = 4,
            InvalidIndex = 5,
            InternalError = 6,
            NotFound = 7,
            AlreadyStarted = 8,
            AlreadyStopped = 9,
            InvalidCommand = 10,
            InvalidIP = 11,
            /// <summary>
            /// Unsupported (12) and NotSupported (22) are separate values, as are SuffixError (53)
            /// and InvalidSuffix (56), so a check against one name does not match the other.
            /// </summary>
            Unsupported = 12,
            UnsupportedLayout = 13,
            UnsupportedMode = 14,
            AlreadyExist = 15,
            Blocked = 16,
            InvalidImage = 17,
            NoWindow = 18,
            InvalidSource = 19,
            NoImages = 20,
            NeedReboot = 21,
            NotSupported = 22,
            NotSupportedOnAll = 23,
            NotSupportedInPrimaryMode = 24,
            PrimaryModeRequired = 25,
            StartFailedDueToDevice = 26,
            StopFailedDueToDevice = 27,
            DisplaySettingsError = 28,
            BezelManagementPreparationError = 29,
            UnknownError = 30,
            NotStarted = 31,
            UnableToStart = 32,
            ConnectionCanceled = 33,
            InvalidPath = 34,
            InvalidIPV4Format = 35,
            InvalidEncoderType = 36,
            RegionError = 37,
            FrameSizeError = 38,
            ChromaSubSamplingError = 39,
            RateControlModeError = 40,
            TargetBitRateError = 41,
            MaxBitRateError = 42,
            FrameRateError = 43,
            BitDepthError = 44,
            QuantizationError = 45,
            ProfileError = 46,
            GOPError = 47,
            InvalidName = 48,
            ShowCursorError = 49,
            EncoderNotFound = 50,
            EncoderError = 51,
            StreamCreationError = 52,
            SuffixError = 53,
            BasePortError = 54,
            RTSPPortError = 55,
            InvalidSuffix = 56,
            InvalidRouting = 57,
            MCTTLError = 58,
            SuffixAlreadyExists = 59,
            RTSPStartFailed = 60,
            FilePathError = 61,
            FileNameError = 62,
            FileFormatError = 63,
            UsernameError = 64,
            PasswordError = 65,
            FileDestinationAlreadyExists = 66,
            FileSplitLengthError = 67,
            RecordingCreationError = 68,
            RecordingStartFailed = 69,
            MulticastAddressError = 70,
            IPPossiblyChanged = 71,
            DestinationAddressError = 72,
            LatencyError = 73,
            KeyLengthError = 74,
            PassphraseError = 75,
            SRTError = 76,
            StreamingStartFailed = 77,
            StreamingStopFailed = 78,
            BasePortInUseError = 79
        }

        /// <summary>
        /// The three members share names with the TelnetClient, RS232Client and HTTPsClient classes
        /// in this namespace, each of which implements IConnectionInterface.
        /// </summary>
        public enum ConnectionType
        {
            Telnet = 0,
            RS232 = 1,
            HTTPs = 2
        }

        /// <summary>
        /// Down is 0 and Up is 1, set explicitly so the numbers stay fixed whatever the declaration
        /// order.
        /// </summary>
        public enum KeyState
        {
            Down = 0,
            Up = 1
        }

        /// <summary>
        /// Only TopLeft is given a value, and the rest count up from it, giving 0 to 8 in row
        /// order. A value therefore equals row times 3 plus column, counting rows and columns from
        /// 0: BottomCenter is 2 * 3 + 1 = 7.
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
            BottomRight
        }
        
        /// <summary>
        /// No values are given, so Nearest is 0 and Anisotropic is 5. The order matches the
        /// Window_Filtering_ options in Capability.
        /// </summary>
        public enum ScalingFiltering
        {
            Nearest,
            Bilinear,
            Constant,
            Gaussian,
            Pyramidal,
            Anisotropic
        }

        /// <summary>
        /// Values are fixed at 0 to 2 and follow the order of the WindowBorders_Type_ members in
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
