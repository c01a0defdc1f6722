/*
 * Holds nested settings objects for a source, a video encoder and an audio encoder inside
 * Appliance, and converts encoder option values to and from the text labels shown for them. Label
 * conversion works in pairs: an enum becomes text either through a fixed table or by stripping its
 * four-character prefix. Text becomes an enum by checking it against a whitelist, re-adding the
 * prefix and calling EnumTryParse with the Default member as fallback, so text outside the
 * whitelist yields Default. Numeric encoder options are kept as strings with "Default" as a
 * sentinel, and their setters clamp any other value into a fixed range. Each settings class
 * compares by value, and the parameterless constructors call Reset to fill in defaults.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Globalization;
using System.Net;
using System.Linq;

namespace NetworkAPI
{
  #region Classes

  public partial class Appliance
  {
    #region SourceSettings

    public partial class SourceSettings : IEquatable<SourceSettings>
    {
      #region Types

      /// <summary>
      /// Members are distinct powers of two so several input kinds can be combined with bitwise OR,
      /// for example VGA | DVI_HDMI gives 48.
      /// </summary>
      [Flags]
      public enum DetectionFilterType
      {
        COMPOSITE = 1,
        SVIDEO = 2,
        COMPONENT_SD = 4,
        COMPONENT_HD = 8,
        VGA = 16,
        DVI_HDMI = 32,
        SDI = 64,
        DEFAULT = 128
      }

      public enum FilteringType
      {
        Undefined = 0,
        Bob = 1,
        Weave = 2,
        SingleFieldTop = 3,
        SingleFieldBottom = 4,
        Adaptive = 5
      }
      public enum DecoderType { Undefined = 0, MJPEG = 1, MPEG4 = 2, H264 = 3 }
      public enum ProtocolType
      {
        Undefined = 0,
        Multicast_RTP_UDP = 1, 
        Unicast_RDP_UDP = 2, 
        Unicast_RTP_RTSP_TCP = 3, 
        Unicast_RTP_RTSP_HTTP_TCP = 4,
        Unicasr_RTP_RTSP_HTTPS_TCP = 5
      }
      public enum RenderingModeType { Undefined = 0, Opaque = 1, Transparent = 2 }
      public enum SourceConnectionType { Undefined = 0, Composite = 1, SVideo = 2, Component = 3, VGA = 4, DVI_HDMI = 5, SDI = 6, HDMI = 7, DisplayPort = 8 }
      public enum InputSourceFormat { Undefined = 0, RGB = 1, YUV = 2 }
      public enum SourceType { Undefined = 0, Input = 1, EdgeDevice = 2, RTSP = 3, VLC = 4, Image = 5, Application = 6, SourceTouring = 7, HTML = 8, IPSource = 9}

      public enum StreamState
      {
        Undefined = 0,
        Playing = 1,
        Paused = 2,
        Stopped = 3
      }

      #endregion

      public int Rotation { get; set; }

      /// <summary>
      /// Describes what to show when a stream is inactive or being detected, and turns that choice
      /// into a command-line switch through GetCommand.
      /// </summary>
      public class InactiveStreamAction: IEquatable<InactiveStreamAction>
      {
        public enum ActionTrigger
        {
          Undefined = 0,
          Detection = 1,
          Inactivity = 2
        }

        public enum ActionType
        {
          Undefined = 0,
          Default = 1,
          ColorFill = 2,
          DefaultImage = 3,
          CustomImage = 4,
          None = 5
        }

        /// <summary>
        /// Starts with empty strings rather than null so that Equals, which calls ColorFill.Equals,
        /// and GetCommand can run on a fresh instance.
        /// </summary>
        public InactiveStreamAction()
        {
          ColorFill = string.Empty;
          ImagePath = string.Empty;
          Trigger = ActionTrigger.Undefined;
          Type = ActionType.Undefined;
        }

        /// <summary>
        /// Copies the four values one by one; the argument must be non-null because its members are
        /// read without a check.
        /// </summary>
        public InactiveStreamAction(InactiveStreamAction inactiveStreamAction)
        {
          ColorFill  = inactiveStreamAction.ColorFill;
          ImagePath  = inactiveStreamAction.ImagePath;
          Trigger    = inactiveStreamAction.Trigger;
          Type       = inactiveStreamAction.Type;
        }

        public ActionTrigger Trigger { get; set; }
        public ActionType    Type    { get; set; }
        public string        ColorFill { get; set; }
        public string        ImagePath { get; set; }
        /// <summary>
        /// Returns an empty string unless both Trigger and Type are set, so callers can append the
        /// result unconditionally. Otherwise the switch starts with a leading space and " /IA:"
        /// followed by the Type and Trigger names. ColorFill adds the colour value, and CustomImage
        /// adds the path wrapped in double quotes so that spaces survive. For example, Type
        /// ColorFill, Trigger Inactivity and ColorFill "X" give " /IA:ColorFill,Inactivity,X".
        /// </summary>
        public string        GetCommand()
        {
          string command = string.Empty;
          if(Trigger!=InactiveStreamAction.ActionTrigger.Undefined && Type!=InactiveStreamAction.ActionType.Undefined)
          {
            switch(Type)
            {
              case InactiveStreamAction.ActionType.Default:
              case InactiveStreamAction.ActionType.None:
                // Default and None need no extra argument, so only the type and trigger names are
                // emitted.
                command = @" /IA:" + Type.ToString() + "," + Trigger.ToString();
              break;
              case InactiveStreamAction.ActionType.DefaultImage:
                command = @" /IA:" + Type.ToString() + "," + Trigger.ToString();
              break;
              case InactiveStreamAction.ActionType.ColorFill:
                command = @" /IA:" + Type.ToString() + "," + Trigger.ToString() + "," + ColorFill;
              break;
              case InactiveStreamAction.ActionType.CustomImage:
                // The quotes around ImagePath keep a path that contains spaces as one argument.
                command = @" /IA:" + Type.ToString() + "," + Trigger.ToString() + "," + "\"" + ImagePath + "\"";
              break;
              default:
                // Only reached for an ActionType value outside the named members, such as one cast
                // from an integer; Undefined never gets here because of the guard above.
                throw new Exception("Not supported");
            }
          }
          
          return command;
        }

        /// <summary>
        /// Compares all four values; ColorFill must be non-null on this instance because it is
        /// compared with an instance call, while ImagePath uses the string operator.
        /// </summary>
        public bool Equals(InactiveStreamAction other)
        {
          return ColorFill.Equals(other.ColorFill) && Type == other.Type && Trigger == other.Trigger && ImagePath == other.ImagePath;
        }
      }

      public SourceType Type { get; set; }
      
      public FilteringType Filtering { get; set; }
      
      
      public RenderingModeType RenderingMode { get; set; }
      
      public bool Interlaced { get; set; }
      
      public int Width { get; set; }
      public int Height { get; set; }
      
      public int CaptureRate { get; set; }
            
      public int RenderRate { get; set; }

      public DecoderType Decoder { get; set; }
      
      public ProtocolType Protocol { get; set; }
      
      public string Channel { get; set; }
      
      public string IPAddress { get; set; }
      
      public int Port { get; set; }
      
      public bool Active { get; set; }
      
      public SourceConnectionType ConnectionType { get; set; }
      
      public InputSourceFormat Format { get; set; }
      
      public Rectangle CroppingRectangle { get; set; }
      
      public int AudioVolume { get; set; }

      public string Path { get; set; }

      public string URL { get; set; }
      
      public string Passphrase { get; set; }
      
      public string Command { get; set; }
      
      public StreamState State { get; set; }

      public DetectionFilterType DetectionFilter { get; set; }

      public byte PhaseAdjustment { get; set; }

      public Point CaptureOffsets { get; set; }

      public bool AutoRecovery { get; set; }

      public int RecoveryAttempts { get; set; }

      public int AttemptDelay { get; set; }

      public bool MultiCast { get; set; }

      public bool Connected { get; set; }
      public bool AudioTrack { get; set; }
      public bool LowLatency { get; set; }

      public bool IsDecodeUsingGpu { get; set; }
      public bool RTSPInterleaved { get; set; }

      /// <summary>
      /// Compares by value across the colour adjustments, InactiveStream and most public
      /// properties. RenderingMode, CaptureRate, RenderRate and Connected are not compared, so two
      /// settings that differ only in those compare equal. InactiveStream is compared with an
      /// instance call, so it must be non-null on this object. Rectangle and Point are compared
      /// with their value equality operators.
      /// </summary>
      public bool Equals(SourceSettings other)
      {
        return this.InactiveStream.Equals(other.InactiveStream) && 
          this.brightness == other.brightness && 
          this.contrast == other.contrast && 
          this.hue == other.hue && 
          this.saturation == other.saturation && 
          this.Filtering == other.Filtering && 
          this.ColorDecimation == other.ColorDecimation && 
          this.Type == other.Type && 
          this.IPAddress == other.IPAddress && 
          this.Port == other.Port && 
          this.Decoder == other.Decoder && 
          this.Protocol == other.Protocol && 
          this.Channel == other.Channel && 
          this.Height == other.Height && 
          this.Width == other.Width && 
          this.Active == other.Active && 
          this.ConnectionType == other.ConnectionType && 
          this.Format == other.Format && 
          this.CroppingRectangle == other.CroppingRectangle && 
          this.Interlaced == other.Interlaced && 
          this.AudioVolume == other.AudioVolume && 
          this.Path == other.Path && 
          this.Command == other.Command && 
          this.State == other.State && 
          this.Rotation == other.Rotation && 
          this.DetectionFilter == other.DetectionFilter &&
          this.PhaseAdjustment == other.PhaseAdjustment &&
          this.URL == other.URL &&
          this.Passphrase == other.Passphrase &&
          this.AutoRecovery == other.AutoRecovery &&
          this.CaptureOffsets == other.CaptureOffsets &&
          this.AttemptDelay == other.AttemptDelay &&
          this.RecoveryAttempts == other.RecoveryAttempts &&
          this.MultiCast == other.MultiCast &&
          this.AudioTrack == other.AudioTrack &&
          this.LowLatency == other.LowLatency &&
          this.IsDecodeUsingGpu == other.IsDecodeUsingGpu &&
          this.RTSPInterleaved == other.RTSPInterleaved;

      }

      /// <summary>
      /// Restores only the four picture adjustments (brightness, contrast and saturation to 50, hue
      /// to 0) and leaves every other property unchanged.
      /// </summary>
      public void Reset()
      {
        brightness = 50;
        contrast = 50;
        hue = 0;
        saturation = 50;
      }
    }

    #endregion

    #region EncoderSettings
    
    /// <summary>
    /// Video encoder configuration. Width, height, bit rates and QP bounds are stored as strings
    /// that are either "Default" or a clamped integer. The other options are enums that the static
    /// helpers map to and from label text.
    /// </summary>
    public class EncoderSettings : IEquatable<EncoderSettings>
    {
      #region Types
      /// <summary>
      /// Holds the four edge values as strings; the fields are readonly, so changing a region means
      /// assigning a new instance to Region.
      /// </summary>
      public struct EncoderRegion
      {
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
      /// <summary>
      /// The values are not in size order (D1_PAL comes before D1_NTSC);
      /// ConvertResolutionToLabelString gives each its pixel size.
      /// </summary>
      public enum EncoderResolution
      {
        Enc_Default = 0,
        Enc_QCIF = 1,
        Enc_CIF = 2,
        Enc_4CIF = 3,
        Enc_D1_PAL = 4,
        Enc_D1_NTSC = 5,
        Enc_HD = 6,
        Enc_FHD = 7,
        Enc_QHD = 8,
        Enc_4K = 9
      }
      public enum EncoderFrameRate
      {
        Enc_Default = 0,
        Enc_5fps = 1,
        Enc_10fps = 2,
        Enc_15fps = 3,
        Enc_24fps = 4,
        Enc_25fps = 5,
        Enc_30fps = 6,
        Enc_50fps = 7,
        Enc_60fps = 8
      }
      public enum EncoderRateControlMode
      {
        Enc_Default = 0,
        Enc_CBR = 1,
        Enc_VBR = 2
      }
      public enum EncoderH264Profile
      {
        Enc_Default = 0,
        Enc_Baseline = 1,
        Enc_Main = 2,
        Enc_High = 3,
        Enc_High10 = 4,
        Enc_High422 = 5,
        Enc_High444 = 6,
        Enc_Cavlv444 = 7
      }
      public enum EncoderBitDepth
      {
        Enc_Default = 0,
        Enc_8 = 1,
        Enc_10 = 2
      }
      public enum EncoderChroma
      {
        Enc_Default = 0,
        Enc_420 = 1,
        Enc_422 = 2,
        Enc_444 = 3
      }
      public enum EncodingMode
      {
        Enc_Default = 0,
        Enc_LowLatency = 1,
        Enc_HighQuality = 2,
        Enc_Desktop = 3
      }
      public enum EncodingState { Enc_Inactive = 0, Enc_Active = 1 }
      #endregion

      #region Methods

      /// <summary>
      /// Maps each resolution member to a label that includes its pixel size, for example Enc_FHD
      /// to "Full HD (1920 x 1080)". Any value outside the named members also gives "Default".
      /// </summary>
      public static string ConvertResolutionToLabelString(EncoderResolution resolution)
      {
        string resolutionString = string.Empty;
        switch (resolution)
        {
          case EncoderResolution.Enc_Default:
            resolutionString = "Default";
          break;

          case EncoderResolution.Enc_QCIF:
            resolutionString = "QCIF (176 x 144)";
          break;

          case EncoderResolution.Enc_CIF:
            resolutionString = "CIF (352 x 288)";
          break;

          case EncoderResolution.Enc_4CIF:
            resolutionString = "4CIF (704 x 576)";
          break;

          case EncoderResolution.Enc_D1_NTSC:
            resolutionString = "D1 NTSC (720 x 480)";
          break;

          case EncoderResolution.Enc_D1_PAL:
            resolutionString = "D1 PAL (720 x 576)";
          break;

          case EncoderResolution.Enc_HD:
            resolutionString = "HD Ready (1280 x 720)";
          break;

          case EncoderResolution.Enc_FHD:
            resolutionString = "Full HD (1920 x 1080)";
          break;

          case EncoderResolution.Enc_QHD:
            resolutionString = "Quad HD (2560 x 1440)";
          break;

          case EncoderResolution.Enc_4K:
            resolutionString = "4K/Ultra HD (3840 x 2160)";
          break;

          default:
            resolutionString = "Default";
          break;
        }

        return resolutionString;
      }

      /// <summary>
      /// Turns an exact width and height string pair back into the same label text that
      /// ConvertResolutionToLabelString produces. The comparison is exact string equality, so
      /// "1920" with "1080" matches Full HD, but "01920" or a swapped pair such as "1080" with
      /// "1920" falls through to "Default".
      /// </summary>
      public static string ConvertWidthHeightStringsToLabelString(string frameWidth, string frameHeight)
      {
        string resolutionString = string.Empty;
        if (frameWidth == "176" && frameHeight == "144")
        {
          resolutionString = "QCIF (176 x 144)";
        }
        else if (frameWidth == "352" && frameHeight == "288")
        {
          resolutionString = "CIF (352 x 288)";
        }
        else if (frameWidth == "704" && frameHeight == "576")
        {
          resolutionString = "4CIF (704 x 576)";
        }
        else if (frameWidth == "720" && frameHeight == "480")
        {
          resolutionString = "D1 NTSC (720 x 480)";
        }
        else if (frameWidth == "720" && frameHeight == "576")
        {
          resolutionString = "D1 PAL (720 x 576)";
        }
        else if (frameWidth == "1280" && frameHeight == "720")
        {
          resolutionString = "HD Ready (1280 x 720)";
        }
        else if (frameWidth == "1920" && frameHeight == "1080")
        {
          resolutionString = "Full HD (1920 x 1080)";
        }
        else if (frameWidth == "2560" && frameHeight == "1440")
        {
          resolutionString = "Quad HD (2560 x 1440)";
        }
        else if (frameWidth == "3840" && frameHeight == "2160")
        {
          resolutionString = "4K/Ultra HD (3840 x 2160)";
        }
        else
        {
          resolutionString = "Default";
        }
        return resolutionString;
      }

      /// <summary>
      /// Inverse of ConvertWidthHeightStringsToLabelString: a known label gives its width and
      /// height strings. Any other label gives "Default" for both, which the FrameWidth and
      /// FrameHeight setters keep as the sentinel instead of parsing it.
      /// </summary>
      public static void ConvertLabelStringToWidthHeightStrings(string labelString, out string frameWidth, out string frameHeight)
      {
        switch(labelString)
        {
          case "QCIF (176 x 144)":
              frameWidth  = "176";
              frameHeight = "144";
          break;

          case "CIF (352 x 288)":
              frameWidth  = "352";
              frameHeight = "288";
          break;

          case "4CIF (704 x 576)":
              frameWidth  = "704";
              frameHeight = "576";
          break;

          case "D1 NTSC (720 x 480)":
              frameWidth  = "720";
              frameHeight = "480";
          break;

          case "D1 PAL (720 x 576)":
              frameWidth  = "720";
              frameHeight = "576";
          break;

          case "HD Ready (1280 x 720)":
              frameWidth  = "1280";
              frameHeight = "720";
          break;

          case "Full HD (1920 x 1080)":
              frameWidth  = "1920";
              frameHeight = "1080";
          break;

          case "Quad HD (2560 x 1440)":
              frameWidth  = "2560";
              frameHeight = "1440";
          break;

          case "4K/Ultra HD (3840 x 2160)":
              frameWidth  = "3840";
              frameHeight = "2160";
          break;

          default:
            frameWidth  = "Default";
            frameHeight = "Default";
          break;
        }
      }
      
      /// <summary>
      /// Every named member goes through Substring(4), which drops the "Enc_" prefix, so Enc_VBR
      /// gives "VBR" and Enc_Default gives "Default". The default branch covers values cast from
      /// integers outside the enum.
      /// </summary>
      public static string ConvertRateControlModeToLabelString(EncoderRateControlMode rateControlMode)
      {
        string rateControlModeString = string.Empty;
        switch (rateControlMode)
        {
          case EncoderRateControlMode.Enc_Default:
          case EncoderRateControlMode.Enc_CBR:
          case EncoderRateControlMode.Enc_VBR:
            rateControlModeString = rateControlMode.ToString().Substring(4);
            break;

          default:
            rateControlModeString = "Default";
            break;
        }

        return rateControlModeString;
      }

      /// <summary>
      /// The switch is case-sensitive, so only "Default", "CBR" and "VBR" reach EnumTryParse as
      /// "Enc_CBR" and similar names; "cbr" or an empty string gives Enc_Default directly.
      /// </summary>
      public static EncoderRateControlMode ConvertLabelStringToRateControlMode(string labelString)
      {
        EncoderRateControlMode rateControlMode = EncoderRateControlMode.Enc_Default;
        switch (labelString)
        {
          case "Default":
          case "CBR":
          case "VBR":
            rateControlMode = EnumTryParse<EncoderRateControlMode>("Enc_" + labelString, EncoderRateControlMode.Enc_Default);
            break;

          default:
            rateControlMode = EncoderRateControlMode.Enc_Default;
            break;
        }

        return rateControlMode;
      }
      /// <summary>
      /// Strips the "Enc_" prefix from every named profile, so Enc_High10 becomes "High10"; this is
      /// the text ConvertLabelStringToH264Profile expects back.
      /// </summary>
      public static string ConvertH264ProfileToLabelString(EncoderH264Profile h264Profile)
      {
        string h264ProfileString = string.Empty;
        switch (h264Profile)
        {
          case EncoderH264Profile.Enc_Default:
          case EncoderH264Profile.Enc_Baseline:
          case EncoderH264Profile.Enc_Main:
          case EncoderH264Profile.Enc_High:
          case EncoderH264Profile.Enc_High10:
          case EncoderH264Profile.Enc_High422:
          case EncoderH264Profile.Enc_High444:
          case EncoderH264Profile.Enc_Cavlv444:
            h264ProfileString = h264Profile.ToString().Substring(4);
            break;

          default:
            h264ProfileString = "Default";            
            break;
        }

        return h264ProfileString;
      }

      /// <summary>
      /// Only the eight exact prefix-stripped names are rebuilt as "Enc_" plus the label and
      /// parsed; anything else, including different casing, gives Enc_Default.
      /// </summary>
      public static EncoderH264Profile ConvertLabelStringToH264Profile(string labelString)
      {
        EncoderH264Profile h264Profile = EncoderH264Profile.Enc_Default;
        switch(labelString)
        {
          case "Default":
          case "Baseline":
          case "Main":
          case "High":
          case "High10":
          case "High422":
          case "High444":
          case "Cavlv444":
            h264Profile = EnumTryParse<EncoderH264Profile>("Enc_" + labelString, EncoderH264Profile.Enc_Default);
          break;

          default:
            h264Profile = EncoderH264Profile.Enc_Default;
          break;
        }

        return h264Profile;
      }

      /// <summary>
      /// The prefix strip leaves only the digits, so Enc_8 gives "8" and Enc_10 gives "10".
      /// </summary>
      public static string ConvertBitDepthToLabelString(EncoderBitDepth bitDepth)
      {
        string bitDepthString = string.Empty;
        switch (bitDepth)
        {
          case EncoderBitDepth.Enc_Default:
          case EncoderBitDepth.Enc_8:
          case EncoderBitDepth.Enc_10:
            bitDepthString = bitDepth.ToString().Substring(4);
            break;

          default:
            bitDepthString = "Default";
            break;
        }

        return bitDepthString;
      }

      /// <summary>
      /// Accepts the digit-only labels produced above; "8" becomes "Enc_8" before parsing, and any
      /// other text gives Enc_Default.
      /// </summary>
      public static EncoderBitDepth ConvertLabelStringToBitDepth(string labelString)
      {
        EncoderBitDepth bitDepth = EncoderBitDepth.Enc_Default;
        switch (labelString)
        {
          case "Default":
          case "8":
          case "10":
            bitDepth = EnumTryParse<EncoderBitDepth>("Enc_" + labelString, EncoderBitDepth.Enc_Default);
            break;

          default:
            bitDepth = EncoderBitDepth.Enc_Default;
            break;
        }

        return bitDepth;
      }

      /// <summary>
      /// Enc_420 gives "420", and the same for 422 and 444, after the four-character prefix is
      /// removed.
      /// </summary>
      public static string ConvertChromaToLabelString(EncoderChroma chroma)
      {
        string chromaString = string.Empty;
        switch (chroma)
        {
          case EncoderChroma.Enc_Default:
          case EncoderChroma.Enc_420:
          case EncoderChroma.Enc_422:
          case EncoderChroma.Enc_444:
            chromaString = chroma.ToString().Substring(4);
            break;

          default:
            chromaString = "Default";
            break;
        }

        return chromaString;
      }

      /// <summary>
      /// Rebuilds "Enc_" plus one of the three digit labels or "Default"; any other text returns
      /// Enc_Default without parsing.
      /// </summary>
      public static EncoderChroma ConvertLabelStringToChroma(string labelString)
      {
        EncoderChroma chroma = EncoderChroma.Enc_Default;
        switch (labelString)
        {
          case "Default":
          case "420":
          case "422":
          case "444":
            chroma = EnumTryParse<EncoderChroma>("Enc_" + labelString, EncoderChroma.Enc_Default);
            break;

          default:
            chroma = EncoderChroma.Enc_Default;
            break;
        }

        return chroma;
      }

      /// <summary>
      /// Default and Desktop use the prefix-stripped name. LowLatency and HighQuality use the short
      /// forms "LL" and "HQ" unless friendlyDisplay asks for the spaced wording.
      /// ConvertLabelStringToEncodingMode accepts all of these forms.
      /// </summary>
      public static string ConvertEncodingModeToLabelString(EncodingMode mode, bool friendlyDisplay = false)
      {
        string encodingModeString = string.Empty;
        switch (mode)
        {
          case EncodingMode.Enc_Default:
          case EncodingMode.Enc_Desktop:
            encodingModeString = mode.ToString().Substring(4);
            break;
          case EncodingMode.Enc_LowLatency:
            encodingModeString = friendlyDisplay ? "Low latency" : "LL";
            break;
          case EncodingMode.Enc_HighQuality:
            encodingModeString = friendlyDisplay ? "High quality" : "HQ";
            break;
          default:
            encodingModeString = "Default";
            break;
        }

        return encodingModeString;
      }

      /// <summary>
      /// Accepts three spellings for each of the two special modes: the bare enum name, the short
      /// form and the friendly wording. Only the bare names go through EnumTryParse, while the
      /// other forms are mapped directly in the later cases.
      /// </summary>
      public static EncodingMode ConvertLabelStringToEncodingMode(string labelString)
      {
        EncodingMode encodingMode = EncodingMode.Enc_Default;
        switch (labelString)
        {
          case "Default":
          case "Desktop":
          case "LowLatency":
          case "HighQuality":
            encodingMode = EnumTryParse<EncodingMode>("Enc_" + labelString, EncodingMode.Enc_Default);
            break;
          case "Low latency":
          case "LL":
            encodingMode = EncodingMode.Enc_LowLatency;
            break;
          case "HQ":
          case "High quality":
            encodingMode = EncodingMode.Enc_HighQuality;
            break;
          default:
            encodingMode = EncodingMode.Enc_Default;
            break;
        }

        return encodingMode;
      }

      /// <summary>
      /// Produces "N fps" labels with a space; ConvertLabelStringToFrameRate removes that
      /// whitespace before adding the "Enc_" prefix.
      /// </summary>
      public static string ConvertFrameRateToLabelString(EncoderFrameRate frameRate)
      {
        string frameRateString = string.Empty;
        switch (frameRate)
        {
          case EncoderFrameRate.Enc_Default:
            frameRateString = "Default";
          break;

          case EncoderFrameRate.Enc_5fps:
            frameRateString = "5 fps";
          break;

          case EncoderFrameRate.Enc_10fps:
            frameRateString = "10 fps";
          break;

          case EncoderFrameRate.Enc_15fps:
            frameRateString = "15 fps";
          break;

          case EncoderFrameRate.Enc_24fps:
            frameRateString = "24 fps";
          break;

          case EncoderFrameRate.Enc_25fps:
            frameRateString = "25 fps";
          break;

          case EncoderFrameRate.Enc_30fps:
            frameRateString = "30 fps";
          break;

          case EncoderFrameRate.Enc_50fps:
            frameRateString = "50 fps";
          break;

          case EncoderFrameRate.Enc_60fps:
            frameRateString = "60 fps";
          break;

          default:
            frameRateString = "Default";
          break;
        }

        return frameRateString;
      }

      /// <summary>
      /// Accepts either an "N fps" label or a decimal rate. A decimal whose integer part is one of
      /// the eight supported rates is truncated and turned into a label first: "29.97" fails the
      /// pattern and ends as Enc_Default, while "30.00" becomes "30 fps". A label that passes the
      /// suffix test has its whitespace removed, so "30 fps" becomes "Enc_30fps" for EnumTryParse,
      /// with Enc_Default as fallback. A null label makes Regex.Match throw.
      /// </summary>
      public static EncoderFrameRate ConvertLabelStringToFrameRate(string labelString)
      {
        EncoderFrameRate frameRate = EncoderFrameRate.Enc_Default;
        // For every float rate, cast it to the integer fps value
        if (Regex.Match(labelString, @"^(5\.\d+|10\.\d+|15\.\d+|24\.\d+|25\.\d+|30\.\d+|50\.\d+|60\.\d+)$").Success)
        {
          // Parses with the invariant culture so that the period in the pattern is always the
          // decimal separator; the cast to int truncates, so "24.5" becomes "24 fps".
          labelString = ((int)(float.Parse(labelString, CultureInfo.InvariantCulture.NumberFormat))).ToString() + " fps";
        }
        
        // The checks use EndsWith, not equality, so any label that ends in a listed suffix reaches
        // EnumTryParse; the rebuilt name still has to match an enum member there.
        if (labelString.EndsWith("Default") ||
            labelString.EndsWith("5 fps") ||
            labelString.EndsWith("10 fps") ||
            labelString.EndsWith("15 fps") ||
            labelString.EndsWith("24 fps") ||
            labelString.EndsWith("25 fps") ||
            labelString.EndsWith("30 fps") ||
            labelString.EndsWith("50 fps") ||
            labelString.EndsWith("60 fps"))
        {
          frameRate = EnumTryParse<EncoderFrameRate>("Enc_" + Regex.Replace(labelString, @"\s+", ""), EncoderFrameRate.Enc_Default);
        }
        else
        {
          frameRate = EncoderFrameRate.Enc_Default;
        }

        return frameRate;
      }

      /// <summary>
      /// Only the exact text "Active" gives Enc_Active; "Inactive" and every other string,
      /// including different casing, give Enc_Inactive.
      /// </summary>
      public static EncodingState ConvertLabelStringToEncodingState(string labelString)
      {
        EncodingState state = EncodingState.Enc_Inactive;

        switch (labelString)
        {
          case "Active":
            state = EncodingState.Enc_Active;
          break;
          case "Inactive":
            state = EncodingState.Enc_Inactive;
          break;
          default:
            state = EncodingState.Enc_Inactive;
          break;
        }

        return state;
      }

      #endregion Methods

      #region Constructor

      /// <summary>
      /// Goes through Reset so that every string property holds a clamped value or "Default" rather
      /// than null.
      /// </summary>
      public EncoderSettings()
      {
        Reset();
      }

      /// <summary>
      /// With a null argument the constructor returns at once and skips Reset, leaving the string
      /// properties null, the enums at zero and Region holding null edges. String values are
      /// assigned through the clamping setters again; because copied values are already clamped or
      /// "Default", they come through unchanged.
      /// </summary>
      public EncoderSettings(EncoderSettings settings)
      {
        if (settings == null)
          return;
        EncoderName = settings.EncoderName;
        SourceName = settings.SourceName;
        Region = settings.Region;
        FrameWidth = settings.FrameWidth;
        FrameHeight = settings.FrameHeight;
        RateControlMode = settings.RateControlMode;
        TargetBitRate = settings.TargetBitRate;
        MaxBitRate = settings.MaxBitRate; 
        QpMin = settings.QpMin; 
        QpMax = settings.QpMax;
        H264Profile = settings.H264Profile; 
        IPeriod = settings.IPeriod; 
        PPeriod = settings.PPeriod; 
        BitDepth = settings.BitDepth; 
        Chroma = settings.Chroma;
        FrameRate = settings.FrameRate; 
        ShowCursor = settings.ShowCursor;  
        State = settings.State;
        Mode = settings.Mode;
      }

      #endregion
      
      #region Properties
      /// <summary>
      /// Backing fields for the properties whose setters normalise input; they hold either
      /// "Default" or an integer rendered as a string.
      /// </summary>
      string frameWidth;
      string frameHeight;
      string targetBitRate;
      string maxBitRate;
      string qpMin;
      string qpMax;

      public string EncoderName { get; set; }
      public string SourceName { get; set; }
      public EncoderRegion Region { get; set; }
      public string FrameWidth
      {
        get { return frameWidth; }
        // "Default" is stored as it is, and any other value is parsed and clamped to 64–4096. For
        // example, "5000" is stored as "4096" and "10" as "64". Non-numeric text makes
        // Convert.ToInt32 throw, and null converts to 0, which is stored as "64".
        set { frameWidth = (value == "Default") ? "Default" : Math.Min(4096, Math.Max(64, Convert.ToInt32(value))).ToString(); }
      }
      public string FrameHeight
      {
        get { return frameHeight; }
        set { frameHeight = (value == "Default") ? "Default" : Math.Min(4096, Math.Max(64, Convert.ToInt32(value))).ToString(); }
      }
      public EncoderRateControlMode RateControlMode { get; set; }
      public string TargetBitRate
      {
        get { return targetBitRate; }
        // Clamps to 100000–200000000, so "50000" is stored as "100000"; values outside the Int32
        // range make Convert.ToInt32 throw.
        set { targetBitRate = (value == "Default") ? "Default" : Math.Min(200000000, Math.Max(100000, Convert.ToInt32(value))).ToString(); }
      }

      public string MaxBitRate
      {
        get { return maxBitRate; }
        // Only an upper cap of 200000000 is applied here, so small or negative numbers are stored
        // as given.
        set { maxBitRate = (value == "Default") ? "Default" : Math.Min(200000000, Convert.ToInt32(value)).ToString(); }
      }

      public string QpMin
      {
        get { return qpMin; }
        // QpMin and QpMax are each clamped to 0–51 on their own; nothing here keeps QpMin at or
        // below QpMax.
        set { qpMin = (value == "Default") ? "Default" : Math.Min(51, Math.Max(0, Convert.ToInt32(value))).ToString(); }
      }

      public string QpMax
      {
        get { return qpMax; }
        set { qpMax = (value == "Default") ? "Default" : Math.Min(51, Math.Max(0, Convert.ToInt32(value))).ToString(); }
      }

      public EncoderH264Profile H264Profile { get; set; }
      public string IPeriod { get; set; }
      public string PPeriod { get; set; }
      public EncoderBitDepth BitDepth { get; set; }
      public EncoderChroma Chroma { get; set; }
      public EncoderFrameRate FrameRate { get; set; }
      public bool ShowCursor { get; set; }
      public EncodingState State { get; set; }
      public EncodingMode Mode { get; set; }

      #endregion

      #region Methods

      /// <summary>
      /// Compares Region edge by edge and every other property by value; the strings use ordinal
      /// ==, so "Default" and an explicit number never match.
      /// </summary>
      public bool Equals(EncoderSettings other)
      {
        return
        this.EncoderName == other.EncoderName &&
        this.SourceName == other.SourceName &&
        this.Region.Left == other.Region.Left &&
        this.Region.Top == other.Region.Top &&
        this.Region.Right == other.Region.Right &&
        this.Region.Bottom == other.Region.Bottom &&
        this.FrameWidth == other.FrameWidth &&
        this.FrameHeight == other.FrameHeight &&
        this.RateControlMode == other.RateControlMode &&
        this.TargetBitRate == other.TargetBitRate &&
        this.MaxBitRate == other.MaxBitRate &&
        this.QpMin == other.QpMin &&
        this.QpMax == other.QpMax &&
        this.H264Profile == other.H264Profile &&
        this.IPeriod == other.IPeriod &&
        this.PPeriod == other.PPeriod &&
        this.BitDepth == other.BitDepth &&
        this.Chroma == other.Chroma &&
        this.FrameRate == other.FrameRate &&
        this.ShowCursor == other.ShowCursor &&
        this.State == other.State &&
        this.Mode == other.Mode;
      }

      /// <summary>
      /// Assigns through the setters, so the string defaults pass the same clamping; "1920" and
      /// "1080" are already inside 64–4096. The MaxBitRate default of 22500000 is 1.5 times the
      /// 15000000 target.
      /// </summary>
      public void Reset()
      {
        EncoderName = string.Empty;
        SourceName = @"Desktop";
        Region = new EncoderRegion("0", "0", "0", "0");
        FrameWidth = "1920";
        FrameHeight = "1080";
        RateControlMode = EncoderRateControlMode.Enc_VBR;
        TargetBitRate = "15000000";
        MaxBitRate = "22500000"; ;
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
      #endregion 
    }
    #endregion

    #region AudioEncoderSettings

    public partial class AudioEncoderSettings : IEquatable<AudioEncoderSettings>
    {
      #region Methods

      /// <summary>
      /// Only "Default", "RAW" and "ADTS" are rebuilt as "Aac_" plus the label for EnumTryParse;
      /// any other text gives Aac_Default without parsing.
      /// </summary>
      public static AacStreamFormat ConvertLabelStringToStreamFormat(string labelString)
      {
        AacStreamFormat format = AacStreamFormat.Aac_Default;

        switch (labelString)
        {
          case "Default":
          case "RAW":
          case "ADTS":
            format = EnumTryParse<AacStreamFormat>("Aac_" + labelString, AacStreamFormat.Aac_Default);
            break;

          default:
            format = AacStreamFormat.Aac_Default;
            break;
        }

        return format;
      }

      /// <summary>
      /// Accepts exactly "Default", "HEV1", "HEV2" and "LC", so "Aac_LC" is the name handed to
      /// EnumTryParse for the last one; other text gives Aac_Default.
      /// </summary>
      public static AacProfile ConvertLabelStringToProfile(string labelString)
      {
        AacProfile profile = AacProfile.Aac_Default;

        switch (labelString)
        {
          case "Default":
          case "HEV1":
          case "HEV2":
          case "LC":
              profile = EnumTryParse<AacProfile>("Aac_" + labelString, AacProfile.Aac_Default);
          break;

          default:
            profile = AacProfile.Aac_Default;
          break;
        }

        return profile;
      }

      #endregion

      #region Constructor

      public AudioEncoderSettings()
      {
        Reset();
      }

      /// <summary>
      /// A null argument returns before Reset, leaving the strings null; BitRate and MaxLatency
      /// pass through their setters again, which leaves already normalised values unchanged.
      /// </summary>
      public AudioEncoderSettings(AudioEncoderSettings settings)
      {
        if (settings == null)
          return;

        AudioEncoderName = settings.AudioEncoderName;
        SourceName       = settings.SourceName;
        BitRate          = settings.BitRate;
        StreamFormat     = settings.StreamFormat;
        Profile          = settings.Profile;
        QualityLevel     = settings.QualityLevel;
        Tns              = settings.Tns;
        MaxLatency       = settings.MaxLatency;
        State            = settings.State;
      }
      #endregion

      #region Properties

      string bitRate;
      string maxLatency;

      public string            AudioEncoderName { get; set; }
      public string            SourceName { get; set; }
      public string BitRate
      {
          get { return bitRate; }
          // Applies only a lower bound, so "16000" is stored as "32000", and larger values are
          // kept as given.
          set { bitRate = (value == "Default") ? "Default" : Math.Max(32000, Convert.ToInt32(value)).ToString(); }
      }

      public AacStreamFormat   StreamFormat { get; set; }
      public AacProfile        Profile { get; set; }
      public AacQualityLevel   QualityLevel { get; set; }
      public AacTns            Tns { get; set; }
      public string MaxLatency {
          get { return maxLatency; }
          // Clamps to 40–5000, so "10" is stored as "40" and "9000" as "5000"; "Default" is kept
          // as the sentinel.
          set { maxLatency = (value == "Default") ? "Default" : Math.Min(5000, Math.Max(40, Convert.ToInt32(value))).ToString(); }
      }
      public AacEncoderStateAudio State { get; set; }
      #endregion
    }
    #endregion
  }

  #endregion
}
