/*
 * Declares the enumerations nested in the partial Appliance class: a long Capability list, a
 * status list whose zero member is OK, the three connection kinds, key states, overlay alignment,
 * scaling filters and border styles. No member sets an explicit value, so each member's number is
 * its position in its own enum counting from zero, and the default value of every enum here is its
 * first member. Inserting, removing or reordering a member therefore renumbers every member after
 * it, while appending at the end keeps all existing numbers.
 */
using System;
using System.Text;

namespace NetworkAPI
{
    public partial class Appliance
    {
        #region Public Enumerations

        /// <summary>
        /// Members are grouped by name prefix, but only declaration order sets their numbers. The
        /// 17 Source_Input_* entries run from 0 to 16, so Source_VLC_Path is 17. Several groups
        /// hold a setting and its possible choices as sibling members, such as
        /// Source_TextOverlay_BlendingType followed by its _Default, _Solid, _Alpha and
        /// _DstColorKey entries. The type alone cannot tell a setting apart from a choice.
        /// </summary>
        public enum Capability
        {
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
            /// The VLC block runs on into Source_Application_Command and the Source_Image_* entries
            /// with no blank line. The number is still set only by position, not by which group a
            /// name seems to belong to.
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
            /// NetInfo is numbered directly after Source_IPSource_SDP because it sits at the end of
            /// that block, not at the start of the NetSetup entries.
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

            Output,
            OutputLayouts,
            MonitorPosition,
            Modes,
            OutputLayout_Bezel,
            Mode_ColorDecimation,
            Mode_TenBitMode,

            /// <summary>
            /// These bare source-kind names are numbered after Mode_TenBitMode, so each comes later
            /// than the detailed entries that share its prefix, such as Source_Input_* before
            /// Source_Input.
            /// </summary>
            Source,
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

            /// <summary>
            /// Text overlays offer four blending choices, Default, Solid, Alpha and DstColorKey.
            /// The image overlay groups below list seven, from Solid to DstColorKey, and have no
            /// Default.
            /// </summary>
            Source_TextOverlay_BlendingType,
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

            /// <summary>
            /// This group repeats the Source_TextOverlay suffixes up to BlendingType_DstColorKey.
            /// It then ends with InverseSourceColorKeyFlag, where the Source group ends with
            /// DstColorKey, so the two groups do not match suffix for suffix.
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
            /// The Transition_* entries share several suffixes with the Window_* entries, such as
            /// Position, Source, GeometryAngle, Zindex and Brightness. They are separate members
            /// with their own numbers.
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
            SourceClientData,

            WindowClientData,
            LayoutClientData,
            ControllerClientData,

            /// <summary>
            /// Layout image blending lists six choices, from Solid to SrcColorKeyRangeAlpha. Unlike
            /// the window overlay groups, it has no DstColorKey entry.
            /// </summary>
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

            /// <summary>
            /// Window_BlendingType lists Alpha through DstColorKey with no Solid choice. The six
            /// Window_Filtering_* suffixes match the ScalingFiltering members by name, in the same
            /// order.
            /// </summary>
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
            /// The three WindowBorders_Type_* suffixes match the VideoBorder members by name and
            /// order, but not by numeric value.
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
            /// BackgroundAudio is the last member. New capabilities added after it leave every
            /// existing number unchanged.
            /// </summary>
            BackgroundAudio
        }

        /// <summary>
        /// OK is 0, so default(CommandStatus) and any status field never assigned read as OK.
        /// Unsupported (12) and NotSupported (22) are distinct members with different numbers, and
        /// UnknownError (24) is not the last value.
        /// </summary>
        public enum CommandStatus
        {
            OK,
            InvalidPassword,
            InvalidCredential,
            UnableToConnect,
            InvalidParameters,
            InvalidIndex,
            InternalError,
            NotFound,
            AlreadyStarted,
            AlreadyStopped,
            InvalidCommand,
            InvalidIP,
            Unsupported,
            UnsupportedLayout,
            UnsupportedMode,
            AlreadyExist,
            Blocked,
            InvalidImage,
            NoWindow,
            InvalidSource,
            NoImages,
            NeedReboot,
            NotSupported,
            NotSupportedOnAll,
            UnknownError,
            NotStarted,
            UnableToStart,
            ConnectionCanceled,
            InvalidPath,
            InvalidIPV4Format,
            InvalidEncoderType,
            RegionError,
            FrameSizeError,
            ChromaSubSamplingError,
            RateControlModeError,
            TargetBitRateError,
            MaxBitRateError,
            FrameRateError,
            BitDepthError,
            QuantizationError,
            ProfileError,
            GOPError,
            InvalidName,
            ShowCursorError,
            EncoderNotFound,
            EncoderError,
            StreamCreationError,
            SuffixError,
            BasePortError,
            RTSPPortError,
            InvalidSuffix,
            InvalidRouting,
            MCTTLError,
            SuffixAlreadyExists,
            RTSPStartFailed,
            FilePathError,
            FileNameError,
            FileFormatError,
            UsernameError,
            PasswordError,
            FileDestinationAlreadyExists,
            FileSplitLengthError,
            RecordingCreationError,
            RecordingStartFailed,
            MulticastAddressError,
            IPPossiblyChanged,
            DestinationAddressError,
            LatencyError,
            KeyLengthError,
            PassphraseError,
            SRTError,
            StreamingStartFailed,
            StreamingStopFailed
        }

        /// <summary>
        /// Telnet is 0, RS232 is 1 and HTTPs is 2, so Telnet is the default. ConnectForm picks
        /// RS232 whenever neither the Telnet nor the HTTPs button is checked.
        /// </summary>
        public enum ConnectionType { Telnet, RS232, HTTPs }

        /// <summary>
        /// Down is 0, so a KeyState that is never set reads as Down.
        /// </summary>
        public enum KeyState { Down, Up }

        /// <summary>
        /// Values run row by row, three per row, so a value equals 3 × row + column. For example,
        /// MiddleRight is 3 × 1 + 2 = 5 and BottomCenter is 3 × 2 + 1 = 7. The default is TopLeft
        /// (0).
        /// </summary>
        public enum OverlayAlignment
        {
            TopLeft,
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
        /// These six names follow the same order as the Window_Filtering_* capability entries. Here
        /// Nearest is 0 and is the default, which is not its number in Capability.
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
        /// None is 0 and therefore the default. The names follow the WindowBorders_Type_*
        /// capability entries.
        /// </summary>
        public enum VideoBorder
        {
            None,
            Solid,
            Bumped
        }

        #endregion
    }
}
