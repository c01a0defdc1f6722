/*
 * Holds the settings of one video source: its kind, how it connects, image adjustments, stream
 * recovery options and the action taken while the stream is inactive. The four image adjustments
 * are clamped by their setters, and Reset puts them back to their starting values. The copy
 * constructor builds a new InactiveStreamAction so the nested object is not shared. Equals
 * compares most fields one by one, starting with that nested action. InactiveStreamAction also
 * turns its type, trigger and parameter into a " /IA:" command fragment.
 */
using System;
using System.Drawing;

namespace NetworkAPI
{
  public partial class Appliance
  {
    public class SourceSettings : IEquatable<SourceSettings>
    {
      /// <summary>
      /// Writes through the clamping setters. The starting values 50, 50, 0 and 50 for brightness,
      /// contrast, hue and saturation match those Reset restores.
      /// </summary>
      public SourceSettings()
      {
        this.Type = SourceType.Undefined;
        this.Active = true;
        this.Decoder = DecoderType.Undefined;
        this.Protocol = ProtocolType.Undefined;
        this.ConnectionType = SourceConnectionType.Undefined;
        this.Format = InputSourceFormat.Undefined;
        this.Filtering = FilteringType.Undefined;
        this.Interlaced = false;
        this.AudioVolume = 0;
        this.Path = string.Empty; // prevent Null type
        this.Command = string.Empty; // prevent Null type
        this.State = StreamState.Undefined;
        this.Brightness = 50;
        this.Contrast = 50;
        this.Hue = 0;
        this.Saturation = 50;
        this.RenderingMode = RenderingModeType.Undefined;
        this.DetectionFilter = DetectionFilterType.DEFAULT;
        this.InactiveStream = new SourceSettings.InactiveStreamAction();
        this.CaptureOffsets = new Point();
        this.URL = string.Empty;  // prevent Null type
        // Equals compares Passphrase with !=, so this null and an empty string read from a device
        // count as different settings.
        this.Passphrase = null; // Don't break this one please. On Edge Devices, a Passphrase will equal "" as opposed to null.
        this.AutoRecovery = false;
        this.AttemptDelay = 1;
        this.RecoveryAttempts = 1;
        this.MultiCast = false;
        this.Connected = false;
        this.ColorDecimation = false;
        this.Rotation = 0;
        this.Width = 0;
        this.Height = 0;
        this.CaptureRate = 0;
        this.RenderRate = 0;
        // Channel and IPAddress start as null, not empty, unlike Path, Command and URL.
        this.Channel = null;
        this.IPAddress = null;
        this.Port = 0;
        this.CroppingRectangle = new Rectangle();
        this.PhaseAdjustment = 0;
        this.AudioTrack = false;
        this.LowLatency = false;
      }

      /// <summary>
      /// A null argument leaves every field at its type default: zero, false, null and the value-0
      /// enum members, with DetectionFilter at 0, which is no named flag. InactiveStream is also
      /// left null, so this result differs from the parameterless constructor, and Equals on it
      /// needs InactiveStream set first.
      /// </summary>
      public SourceSettings(SourceSettings settings)
      {
        if (settings == null)
          return;

        // The four image adjustments are copied into the backing fields directly; the source
        // already holds clamped values, so skipping the setters changes nothing.
        this.brightness = settings.brightness;
        this.contrast = settings.contrast;
        this.hue = settings.hue;
        this.saturation = settings.saturation;
        this.Filtering = settings.Filtering;
        this.ColorDecimation = settings.ColorDecimation;
        this.Type = settings.Type;
        this.IPAddress = settings.IPAddress;
        this.Port = settings.Port;
        this.Decoder = settings.Decoder;
        this.Protocol = settings.Protocol;
        this.Channel = settings.Channel;
        this.RenderRate = settings.RenderRate;
        this.CaptureRate = settings.CaptureRate;
        this.Height = settings.Height;
        this.Width = settings.Width;
        this.Active = settings.Active;
        this.ConnectionType = settings.ConnectionType;
        this.Format = settings.Format;
        this.Rotation = settings.Rotation;
        this.Interlaced = settings.Interlaced;
        // Rectangle is a struct, so this copies the value and the two objects do not share it.
        this.CroppingRectangle = settings.CroppingRectangle;
        this.AudioVolume = settings.AudioVolume;
        this.Path = settings.Path;
        this.Command = settings.Command;
        this.State = settings.State;
        this.RenderingMode = settings.RenderingMode;
        this.DetectionFilter = settings.DetectionFilter;
        this.PhaseAdjustment = settings.PhaseAdjustment;
        // This makes a separate InactiveStreamAction object, so a change made through one
        // settings object is not seen by the other.
        this.InactiveStream = settings.InactiveStream == null ? null : new InactiveStreamAction(settings.InactiveStream);
        this.CaptureOffsets = new Point(settings.CaptureOffsets.X, settings.CaptureOffsets.Y);
        this.URL = settings.URL;
        this.Passphrase = settings.Passphrase;
        this.AttemptDelay = settings.AttemptDelay;
        this.AutoRecovery = settings.AutoRecovery;
        this.RecoveryAttempts = settings.RecoveryAttempts;
        this.MultiCast = settings.MultiCast;
        this.Connected = settings.Connected;
        this.AudioTrack = settings.AudioTrack;
        this.LowLatency = settings.LowLatency;
      }

      public InactiveStreamAction InactiveStream { get; set; }

      private int brightness;
      public int Brightness
      {
        get { return this.brightness; }
        // Clamped to 0..100: 120 is stored as 100 and -5 as 0.
        set { this.brightness = Math.Min(100, Math.Max(0, value)); }
      }

      private int contrast;
      public int Contrast
      {
        get { return this.contrast; }
        set { this.contrast = Math.Min(100, Math.Max(0, value)); }
      }

      public bool ColorDecimation { get; set; }

      private int hue;
      public int Hue
      {
        get { return this.hue; }
        // Clamped to -180..180, so 200 is stored as 180 and -200 as -180.
        set { this.hue = Math.Min(180, Math.Max(-180, value)); }
      }

      private int saturation;
      public int Saturation
      {
        get { return this.saturation; }
        set { this.saturation = Math.Min(100, Math.Max(0, value)); }
      }

      /// <summary>
      /// Rotation, Width, Height, CaptureRate and RenderRate are stored without range checks.
      /// </summary>
      public int Rotation { get; set; }

      public enum SourceType
      {
        Undefined = 0,
        Input,
        EdgeDevice,
        RTSP,
        VLC,
        Image,
        Application,
        SourceTouring,
        HTML,
        IPSource
      };
      public SourceType Type { get; set; }

      public enum FilteringType
      {
        Undefined = 0,
        Bob,
        Weave,
        SingleFieldTop,
        SingleFieldBottom,
        Adaptive
      };
      public FilteringType Filtering { get; set; }

      public enum RenderingModeType
      {
        Undefined = 0,
        Opaque,
        Transparent,
      };
      public RenderingModeType RenderingMode { get; set; }

      public bool Interlaced { get; set; }
      public int Width { get; set; }
      public int Height { get; set; }
      public int CaptureRate { get; set; }
      public int RenderRate { get; set; }
      public enum DecoderType
      {
        Undefined = 0,
        MJPEG,
        MPEG4,
        H264
      };
      public DecoderType Decoder { get; set; }

      public enum ProtocolType
      {
        Undefined = 0,
        Multicast_RTP_UDP,
        Unicast_RDP_UDP,
        Unicast_RTP_RTSP_TCP,
        Unicast_RTP_RTSP_HTTP_TCP,
        Unicasr_RTP_RTSP_HTTPS_TCP
      };
      public ProtocolType Protocol { get; set; }


      public string Channel { get; set; }
      public string IPAddress { get; set; }
      public int Port { get; set; }
      public bool Active { get; set; }

      public enum SourceConnectionType
      {
        Undefined = 0,
        Composite,
        SVideo,
        Component,
        VGA,
        DVI_HDMI,
        SDI,
        HDMI,
        DisplayPort
      };
      public SourceConnectionType ConnectionType { get; set; }

      public enum InputSourceFormat
      {
        Undefined = 0,
        RGB,
        YUV
      };
      public InputSourceFormat Format { get; set; }

      public System.Drawing.Rectangle CroppingRectangle { get; set; }

      public int AudioVolume { get; set; }
      public string Path { get; set; }
      public string URL { get; set; }
      public string Passphrase { get; set; }
      public string Command { get; set; }

      public enum StreamState
      {
        Undefined = 0,
        Playing,
        Paused,
        Stopped
      };
      public StreamState State { get; set; }

      /// <summary>
      /// Values can be combined with |, e.g. VGA | DVI_HDMI is 48; the parameterless constructor
      /// starts from DEFAULT alone.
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
        DEFAULT = 128,
      };
      public DetectionFilterType DetectionFilter { get; set; }

      public byte PhaseAdjustment { get; set; }
      public System.Drawing.Point CaptureOffsets { get; set; }
      public bool AutoRecovery { get; set; }
      public int RecoveryAttempts { get; set; }
      public int AttemptDelay { get; set; }
      public bool MultiCast { get; set; }
      public bool Connected { get; set; }
      public bool AudioTrack { get; set; }
      public bool LowLatency { get; set; }

      #region Implement Equatable

      /// <summary>
      /// Returns false at the first differing field. RenderingMode, CaptureRate, RenderRate and
      /// Connected are not compared, so two settings that differ only there are equal. other and
      /// this.InactiveStream must not be null, as both are dereferenced.
      /// </summary>
      public bool Equals(SourceSettings other)
      {
        if (this.InactiveStream.Equals(other.InactiveStream) == false
          // Image Processing Settings
          || this.brightness != other.brightness
          || this.contrast != other.contrast
          || this.hue != other.hue
          || this.saturation != other.saturation
          || this.Filtering != other.Filtering
          || this.ColorDecimation != other.ColorDecimation
          // Source Connected
          || this.Type != other.Type
          || this.IPAddress != other.IPAddress
          || this.Port != other.Port
          || this.Decoder != other.Decoder
          || this.Protocol != other.Protocol
          || this.Channel != other.Channel
          || this.Height != other.Height
          || this.Width != other.Width
          // Input Source Connected
          || this.Active != other.Active
          || this.ConnectionType != other.ConnectionType
          || this.Format != other.Format
          || this.CroppingRectangle != other.CroppingRectangle
          || this.Interlaced != other.Interlaced
          || this.AudioVolume != other.AudioVolume
          // App/Image Source Connected
          || this.Path != other.Path
          || this.URL != other.URL
          || this.Passphrase != other.Passphrase
          || this.Command != other.Command
          || this.State != other.State
          || this.Rotation != other.Rotation
          || this.DetectionFilter != other.DetectionFilter
          || this.PhaseAdjustment != other.PhaseAdjustment
          || this.AutoRecovery != other.AutoRecovery
          || this.CaptureOffsets != other.CaptureOffsets
          || this.AttemptDelay != other.AttemptDelay
          || this.RecoveryAttempts != other.RecoveryAttempts
          || this.MultiCast != other.MultiCast
          || this.AudioTrack != other.AudioTrack
          || this.LowLatency != other.LowLatency)
        {
          return false;
        }

        return true;
      }

      #endregion

      # region Member Functions
      /// <summary>
      /// Writes the backing fields directly and touches only the four image adjustments; every
      /// other setting keeps its value.
      /// </summary>
      public void Reset()
      {
        this.brightness = 50;
        this.contrast = 50;
        this.hue = 0;
        this.saturation = 50;
      }
      #endregion

      #region Inner Class InactiveStreamAction

      public class InactiveStreamAction : IEquatable<InactiveStreamAction>
      {
        /// <summary>
        /// ColorFill and ImagePath start empty; Equals calls ColorFill.Equals, which needs a
        /// non-null receiver.
        /// </summary>
        public InactiveStreamAction()
        {
          this.ColorFill = string.Empty;    // prevent Null type
          this.ImagePath = string.Empty;    // prevent Null type
          this.Trigger = ActionTrigger.Undefined;
          this.Type = ActionType.Undefined;
        }

        /// <summary>
        /// Copies the four values, and the argument must not be null; the SourceSettings copy
        /// constructor checks for null before calling here.
        /// </summary>
        public InactiveStreamAction(InactiveStreamAction inactiveStreamAction)
        {
          this.ColorFill = inactiveStreamAction.ColorFill;
          this.ImagePath = inactiveStreamAction.ImagePath;
          this.Trigger = inactiveStreamAction.Trigger;
          this.Type = inactiveStreamAction.Type;
        }

        public enum ActionTrigger
        {
          Undefined = 0,
          Detection,
          Inactivity
        };
        public ActionTrigger Trigger { get; set; }

        public enum ActionType
        {
          Undefined,
          Default,
          ColorFill,
          DefaultImage,
          CustomImage,
          None
        };
        public ActionType Type { get; set; }

        public string ColorFill { get; set; }
        public string ImagePath { get; set; }

        public string GetCommand()                                  // " /IA:Type,Trigger[,ColorFill | ,"ImagePath"]"
        {
          // Both trigger and type must be set, otherwise the result is an empty string.
          if ((Trigger != ActionTrigger.Undefined) && (Type != ActionType.Undefined))
          {
            // The leading space lets the fragment be appended to another argument string. Default,
            // None and DefaultImage give only type and trigger, e.g. " /IA:None,Detection".
            // ColorFill appends its value unquoted, and CustomImage puts the path as is between
            // double quotes, e.g. " /IA:CustomImage,Inactivity,"x.png"".
            switch (Type)
            {
              case ActionType.Default:
              case ActionType.None:
                return " /IA:" + this.Type.ToString() + "," + this.Trigger.ToString();

              case ActionType.DefaultImage:
                return " /IA:" + this.Type.ToString() + "," + this.Trigger.ToString();

              case ActionType.ColorFill:
                return " /IA:" + this.Type.ToString() + "," + this.Trigger.ToString() + "," + this.ColorFill;

              case ActionType.CustomImage:
                return " /IA:" + this.Type.ToString() + "," + this.Trigger.ToString() + ",\"" + this.ImagePath + "\"";

              // Undefined is excluded by the check above and every other named member has a case,
              // so only a value cast from an integer outside the enum reaches here and throws.
              default:
                throw new Exception("Not supported");
            }
          }

          return string.Empty;
        }

        #region Implement Equatable

        /// <summary>
        /// other must not be null. ColorFill is compared with string.Equals and ImagePath with !=,
        /// so both string comparisons are ordinal and case-sensitive.
        /// </summary>
        public bool Equals(InactiveStreamAction other)
        {
          if (!this.ColorFill.Equals(other.ColorFill)
            || this.Type != other.Type
            || this.Trigger != other.Trigger
            || this.ImagePath != other.ImagePath)
          {
            return false;
          }

          return true;
        }

        #endregion
      }
      #endregion

    }
  }
}
