/*
 * Holds one encoder's configuration and converts each setting between its enum or numeric string
 * form and the label text used for display. Numeric settings are stored as strings that are either
 * the literal "Default" or a number clamped into range by the property setter, so every writer
 * goes through the same bounds. The static Convert methods come in pairs. One turns a value into a
 * label, usually by dropping the four-character "Enc_" prefix of the member name. The other
 * rebuilds the enum by adding that prefix back and passing it to EnumTryParse with Enc_Default as
 * the fallback.
 */
using System;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Globalization;

namespace NetworkAPI
{
  public partial class Appliance
  {
    public partial class EncoderSettings : IEquatable<EncoderSettings>
    {
      /// <summary>
      /// Takes all starting values from Reset, so a change to those starting values belongs there
      /// rather than here.
      /// </summary>
      public EncoderSettings()
      {
        this.Reset();
      }

      public EncoderSettings(EncoderSettings settings)
      {
        // A null source leaves every property at its type default (null strings, zero-valued
        // enums, false), because Reset is not called on this path.
        if (settings == null)
          return;

        // The numeric string properties run through their setters again, which leaves in-range
        // values unchanged. A null width from the source parses as 0 and is stored as "64". Region
        // is assigned, not rebuilt, so whether both objects then share it depends on whether
        // EncoderRegion is a class or a struct.
        this.EncoderName = settings.EncoderName;
        this.SourceName = settings.SourceName;
        this.Region = settings.Region;
        this.FrameWidth = settings.FrameWidth;
        this.FrameHeight = settings.FrameHeight;
        this.RateControlMode = settings.RateControlMode;
        this.TargetBitRate = settings.TargetBitRate;
        this.MaxBitRate = settings.MaxBitRate;
        this.QpMin = settings.QpMin;
        this.QpMax = settings.QpMax;
        this.H264Profile = settings.H264Profile;
        this.IPeriod = settings.IPeriod;
        this.PPeriod = settings.PPeriod;
        this.BitDepth = settings.BitDepth;
        this.Chroma = settings.Chroma;
        this.FrameRate = settings.FrameRate;
        this.ShowCursor = settings.ShowCursor;
        this.State = settings.State;
        this.Mode = settings.Mode;
      }

      public string EncoderName { get; set; }

      public string SourceName { get; set; }

      public EncoderRegion Region { get; set; }

      /// <summary>
      /// Holds "Default" or a decimal integer string between 64 and 4096; only the FrameWidth
      /// setter writes it.
      /// </summary>
      private string frameWidth;

      public string FrameWidth
      {
        get { return this.frameWidth; }
        // Any value other than "Default" is parsed with Convert.ToInt32 and clamped: "32" becomes
        // "64", "5000" becomes "4096", and "1920" stays. A null value parses as 0 and so becomes
        // "64", while text that is not an integer throws FormatException. The test against
        // "Default" is case-sensitive, so "default" is parsed and throws.
        set { this.frameWidth = value == "Default" ? "Default" : Math.Min(4096, Math.Max(64, Convert.ToInt32(value))).ToString(); }
      }

      private string frameHeight;

      public string FrameHeight
      {
        get { return this.frameHeight; }
        // Same rule as FrameWidth: "Default" is kept and anything else is clamped to 64..4096,
        // e.g. "2160" stays and "10" becomes "64".
        set { this.frameHeight = value == "Default" ? "Default" : Math.Min(4096, Math.Max(64, Convert.ToInt32(value))).ToString(); }
      }

      public EncoderRateControlMode RateControlMode { get; set; }

      private string targetBitRate;

      public string TargetBitRate
      {
        get { return this.targetBitRate; }
        // Clamped to 100000..200000000: "50000" is stored as "100000" and "300000000" as
        // "200000000".
        set { this.targetBitRate = value == "Default" ? "Default" : Math.Min(200000000, Math.Max(100000, Convert.ToInt32(value))).ToString(); }
      }

      private string maxBitRate;

      public string MaxBitRate
      {
        get { return this.maxBitRate; }
        // Only the upper bound of 200000000 applies here, with no lower clamp, so "50000" is
        // stored as given; nothing ties this value to TargetBitRate.
        set { this.maxBitRate = value == "Default" ? "Default" : Math.Min(200000000, Convert.ToInt32(value)).ToString(); }
      }

      private string qpMin;

      public string QpMin
      {
        get { return this.qpMin; }
        // Clamped to 0..51, e.g. "-3" becomes "0" and "60" becomes "51".
        set { this.qpMin = value == "Default" ? "Default" : Math.Min(51, Math.Max(0, Convert.ToInt32(value))).ToString(); }
      }

      private string qpMax;

      public string QpMax
      {
        get { return this.qpMax; }
        // Clamped to the same 0..51 range independently of QpMin; neither setter compares the two
        // values.
        set { this.qpMax = value == "Default" ? "Default" : Math.Min(51, Math.Max(0, Convert.ToInt32(value))).ToString(); }
      }

      public EncoderH264Profile H264Profile { get; set; }
      /// <summary>
      /// IPeriod and PPeriod are stored as given, with no parsing or clamping.
      /// </summary>
      public string IPeriod { get; set; }
      public string PPeriod { get; set; }
      public EncoderBitDepth BitDepth { get; set; }
      public EncoderChroma Chroma { get; set; }
      public EncoderFrameRate FrameRate { get; set; }
      public bool ShowCursor { get; set; }
      public EncodingState State { get; set; }
      public EncodingMode Mode { get; set; }

      /// <summary>
      /// Maps each resolution member to a label that includes its pixel size. The default branch
      /// covers values cast from integers outside the named members and returns "Default".
      /// </summary>
      public static string ConvertResolutionToLabelString(EncoderResolution resolution)
      {
        string convertedString = string.Empty;

        switch (resolution)
        {
          case EncoderResolution.Enc_Default:
            convertedString = "Default";
            break;
          case EncoderResolution.Enc_QCIF:
            convertedString = "QCIF (176 x 144)";
            break;
          case EncoderResolution.Enc_CIF:
            convertedString = "CIF (352 x 288)";
            break;
          case EncoderResolution.Enc_4CIF:
            convertedString = "4CIF (704 x 576)";
            break;
          case EncoderResolution.Enc_D1_NTSC:
            convertedString = "D1 NTSC (720 x 480)";
            break;
          case EncoderResolution.Enc_D1_PAL:
            convertedString = "D1 PAL (720 x 576)";
            break;
          case EncoderResolution.Enc_HD:
            convertedString = "HD Ready (1280 x 720)";
            break;
          case EncoderResolution.Enc_FHD:
            convertedString = "Full HD (1920 x 1080)";
            break;
          case EncoderResolution.Enc_QHD:
            convertedString = "Quad HD (2560 x 1440)";
            break;
          case EncoderResolution.Enc_4K:
            convertedString = "4K/Ultra HD (3840 x 2160)";
            break;
          default:
            convertedString = "Default";
            break;
        }

        return convertedString;
      }

      /// <summary>
      /// Matches exact strings, so both values must be the plain decimal text the setters produce.
      /// ("1920", "1080") gives "Full HD (1920 x 1080)", while ("1920", "1200") or ("Default",
      /// "Default") give "Default". The labels are the same text ConvertResolutionToLabelString
      /// returns.
      /// </summary>
      public static string ConvertWidthHeightStringsToLabelString(string frameWidth, string frameHeight)
      {
        string convertedString = string.Empty;

        if (frameWidth == "176" && frameHeight == "144")
        {
          convertedString = "QCIF (176 x 144)";
        }
        else if (frameWidth == "352" && frameHeight == "288")
        {
          convertedString = "CIF (352 x 288)";
        }
        else if (frameWidth == "704" && frameHeight == "576")
        {
          convertedString = "4CIF (704 x 576)";
        }
        else if (frameWidth == "720" && frameHeight == "480")
        {
          convertedString = "D1 NTSC (720 x 480)";
        }
        else if (frameWidth == "720" && frameHeight == "576")
        {
          convertedString = "D1 PAL (720 x 576)";
        }
        else if (frameWidth == "1280" && frameHeight == "720")
        {
          convertedString = "HD Ready (1280 x 720)";
        }
        else if (frameWidth == "1920" && frameHeight == "1080")
        {
          convertedString = "Full HD (1920 x 1080)";
        }
        else if (frameWidth == "2560" && frameHeight == "1440")
        {
          convertedString = "Quad HD (2560 x 1440)";
        }
        else if (frameWidth == "3840" && frameHeight == "2160")
        {
          convertedString = "4K/Ultra HD (3840 x 2160)";
        }
        else
        {
          convertedString = "Default";
        }

        return convertedString;
      }

      /// <summary>
      /// Inverse of ConvertWidthHeightStringsToLabelString: a label from that method returns its
      /// width and height. Any other text, including "Default" or null, sets both outputs to
      /// "Default", which the FrameWidth and FrameHeight setters store unchanged.
      /// </summary>
      public static void ConvertLabelStringToWidthHeightStrings(string labelString, out string frameWidth, out string frameHeight)
      {
        switch (labelString)
        {
          case "QCIF (176 x 144)":
            frameWidth = "176";
            frameHeight = "144";
            break;
          case "CIF (352 x 288)":
            frameWidth = "352";
            frameHeight = "288";
            break;
          case "4CIF (704 x 576)":
            frameWidth = "704";
            frameHeight = "576";
            break;
          case "D1 NTSC (720 x 480)":
            frameWidth = "720";
            frameHeight = "480";
            break;
          case "D1 PAL (720 x 576)":
            frameWidth = "720";
            frameHeight = "576";
            break;
          case "HD Ready (1280 x 720)":
            frameWidth = "1280";
            frameHeight = "720";
            break;
          case "Full HD (1920 x 1080)":
            frameWidth = "1920";
            frameHeight = "1080";
            break;
          case "Quad HD (2560 x 1440)":
            frameWidth = "2560";
            frameHeight = "1440";
            break;
          case "4K/Ultra HD (3840 x 2160)":
            frameWidth = "3840";
            frameHeight = "2160";
            break;
          default:
            frameWidth = "Default";
            frameHeight = "Default";
            break;
        }
      }

      public static string ConvertRateControlModeToLabelString(EncoderRateControlMode rateControlMode)
      {
        string convertedString = string.Empty;

        switch (rateControlMode)
        {
          case EncoderRateControlMode.Enc_Default:
          case EncoderRateControlMode.Enc_CBR:
          case EncoderRateControlMode.Enc_VBR:
            // Substring(4) drops the "Enc_" prefix of the member name, so Enc_CBR gives "CBR";
            // this relies on each listed member keeping that prefix.
            convertedString = rateControlMode.ToString().Substring(4);
            break;
          default:
            convertedString = "Default";
            break;
        }

        return convertedString;
      }

      /// <summary>
      /// Only the three labels produced by ConvertRateControlModeToLabelString are passed on, each
      /// given its "Enc_" prefix back ("VBR" becomes "Enc_VBR"). Any other text, including
      /// lower-case forms, yields Enc_Default.
      /// </summary>
      public static EncoderRateControlMode ConvertLabelStringToRateControlMode(string labelString)
      {
        EncoderRateControlMode convertedMode = EncoderRateControlMode.Enc_Default;

        switch (labelString)
        {
          case "Default":
          case "CBR":
          case "VBR":
            convertedMode = EnumTryParse<EncoderRateControlMode>("Enc_" + labelString, EncoderRateControlMode.Enc_Default);
            break;
          default:
            convertedMode = EncoderRateControlMode.Enc_Default;
            break;
        }

        return convertedMode;
      }

      public static string ConvertH264ProfileToLabelString(EncoderH264Profile h264Profile)
      {
        string convertedString = string.Empty;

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
            // Drops the "Enc_" prefix, e.g. Enc_High10 gives "High10";
            // ConvertLabelStringToH264Profile accepts exactly these results.
            convertedString = h264Profile.ToString().Substring(4);
            break;
          default:
            convertedString = "Default";
            break;
        }

        return convertedString;
      }

      public static EncoderH264Profile ConvertLabelStringToH264Profile(string labelString)
      {
        EncoderH264Profile convertedProfile = EncoderH264Profile.Enc_Default;

        // The case list matches the member names after the prefix, so a new profile needs a case
        // here and one in ConvertH264ProfileToLabelString.
        switch (labelString)
        {
          case "Default":
          case "Baseline":
          case "Main":
          case "High":
          case "High10":
          case "High422":
          case "High444":
          case "Cavlv444":
            convertedProfile = EnumTryParse<EncoderH264Profile>("Enc_" + labelString, EncoderH264Profile.Enc_Default);
            break;
          default:
            convertedProfile = EncoderH264Profile.Enc_Default;
            break;
        }

        return convertedProfile;
      }

      public static string ConvertBitDepthToLabelString(EncoderBitDepth bitDepth)
      {
        string convertedString = string.Empty;

        switch (bitDepth)
        {
          case EncoderBitDepth.Enc_Default:
          case EncoderBitDepth.Enc_8:
          case EncoderBitDepth.Enc_10:
            // Enc_8 gives "8" and Enc_10 gives "10".
            convertedString = bitDepth.ToString().Substring(4);
            break;
          default:
            convertedString = "Default";
            break;
        }

        return convertedString;
      }

      public static EncoderBitDepth ConvertLabelStringToBitDepth(string labelString)
      {
        EncoderBitDepth convertedBitDepth = EncoderBitDepth.Enc_Default;

        switch (labelString)
        {
          case "Default":
          case "8":
          case "10":
            convertedBitDepth = EnumTryParse<EncoderBitDepth>("Enc_" + labelString, EncoderBitDepth.Enc_Default);
            break;
          default:
            convertedBitDepth = EncoderBitDepth.Enc_Default;
            break;
        }

        return convertedBitDepth;
      }

      public static string ConvertChromaToLabelString(EncoderChroma chroma)
      {
        string convertedString = string.Empty;

        switch (chroma)
        {
          case EncoderChroma.Enc_Default:
          case EncoderChroma.Enc_420:
          case EncoderChroma.Enc_422:
          case EncoderChroma.Enc_444:
            // Enc_420 gives "420"; the label is the digits only.
            convertedString = chroma.ToString().Substring(4);
            break;
          default:
            convertedString = "Default";
            break;
        }

        return convertedString;
      }

      public static EncoderChroma ConvertLabelStringToChroma(string labelString)
      {
        EncoderChroma convertedChroma = EncoderChroma.Enc_Default;

        switch (labelString)
        {
          case "Default":
          case "420":
          case "422":
          case "444":
            convertedChroma = EnumTryParse<EncoderChroma>("Enc_" + labelString, EncoderChroma.Enc_Default);
            break;
          default:
            convertedChroma = EncoderChroma.Enc_Default;
            break;
        }

        return convertedChroma;
      }

      /// <summary>
      /// With friendlyDisplay the latency and quality modes get spaced words, otherwise the short
      /// codes "LL" and "HQ". Default and Desktop have a single form from their member names either
      /// way.
      /// </summary>
      public static string ConvertEncodingModeToLabelString(EncodingMode mode, bool friendlyDisplay = false)
      {
        string convertedString = string.Empty;

        switch (mode)
        {
          case EncodingMode.Enc_LowLatency:
            convertedString = friendlyDisplay ? "Low latency" : "LL";
            break;
          case EncodingMode.Enc_HighQuality:
            convertedString = friendlyDisplay ? "High quality" : "HQ";
            break;
          case EncodingMode.Enc_Default:
          case EncodingMode.Enc_Desktop:
            convertedString = mode.ToString().Substring(4);
            break;
          default:
            convertedString = "Default";
            break;
        }

        return convertedString;
      }

      public static EncodingMode ConvertLabelStringToEncodingMode(string labelString)
      {
        EncodingMode convertedMode = EncodingMode.Enc_Default;

        // Accepts three spellings for the latency and quality modes: the member name without
        // prefix ("LowLatency"), the short code ("LL") and the friendly text ("Low latency").
        // Output of ConvertEncodingModeToLabelString in either display style therefore converts
        // back.
        switch (labelString)
        {
          case "Default":
          case "LowLatency":
          case "HighQuality":
          case "Desktop":
            convertedMode = EnumTryParse<EncodingMode>("Enc_" + labelString, EncodingMode.Enc_Default);
            break;
          case "LL":
          case "Low latency":
            convertedMode = EncodingMode.Enc_LowLatency;
            break;
          case "HQ":
          case "High quality":
            convertedMode = EncodingMode.Enc_HighQuality;
            break;
          default:
            convertedMode = EncodingMode.Enc_Default;
            break;
        }

        return convertedMode;
      }

      /// <summary>
      /// Labels are the number followed by " fps"; ConvertLabelStringToFrameRate relies on that
      /// shape when it strips whitespace to rebuild the member name.
      /// </summary>
      public static string ConvertFrameRateToLabelString(EncoderFrameRate frameRate)
      {
        string convertedString = string.Empty;

        switch (frameRate)
        {
          case EncoderFrameRate.Enc_Default:
            convertedString = "Default";
            break;
          case EncoderFrameRate.Enc_5fps:
            convertedString = "5 fps";
            break;
          case EncoderFrameRate.Enc_10fps:
            convertedString = "10 fps";
            break;
          case EncoderFrameRate.Enc_15fps:
            convertedString = "15 fps";
            break;
          case EncoderFrameRate.Enc_24fps:
            convertedString = "24 fps";
            break;
          case EncoderFrameRate.Enc_25fps:
            convertedString = "25 fps";
            break;
          case EncoderFrameRate.Enc_30fps:
            convertedString = "30 fps";
            break;
          case EncoderFrameRate.Enc_50fps:
            convertedString = "50 fps";
            break;
          case EncoderFrameRate.Enc_60fps:
            convertedString = "60 fps";
            break;
          default:
            convertedString = "Default";
            break;
        }

        return convertedString;
      }

      public static EncoderFrameRate ConvertLabelStringToFrameRate(string labelString)
      {
        EncoderFrameRate convertedRate = EncoderFrameRate.Enc_Default;

        // Accepts a decimal form of one of the supported rates and truncates it to the whole
        // number, so "24.5" becomes "24 fps" and "30.00" becomes "30 fps". A decimal with any
        // other integer part, like "29.97", does not match and goes on unchanged to the checks
        // below.
        if (Regex.Match(labelString, @"^(5\.\d+|10\.\d+|15\.\d+|24\.\d+|25\.\d+|30\.\d+|50\.\d+|60\.\d+)$").Success)
        {
          labelString = Math.Truncate(float.Parse(labelString, CultureInfo.InvariantCulture)).ToString() + " fps";
        }

        // The suffix test passes any text ending in a label. Whitespace is then removed and "Enc_"
        // prepended, so "30 fps" becomes "Enc_30fps" and "Default" becomes "Enc_Default". Text
        // that merely ends in a label, like "at 30 fps", is passed to EnumTryParse as
        // "Enc_at30fps" with Enc_Default as the fallback.
        if (labelString.EndsWith("Default") || labelString.EndsWith("5 fps") || labelString.EndsWith("10 fps") || labelString.EndsWith("15 fps") || labelString.EndsWith("24 fps") || labelString.EndsWith("25 fps") || labelString.EndsWith("30 fps") || labelString.EndsWith("50 fps") || labelString.EndsWith("60 fps"))
        {
          convertedRate = EnumTryParse<EncoderFrameRate>("Enc_" + Regex.Replace(labelString, @"\s+", ""), EncoderFrameRate.Enc_Default);
        }
        else
        {
          convertedRate = EncoderFrameRate.Enc_Default;
        }

        return convertedRate;
      }

      /// <summary>
      /// Only the exact text "Active" gives Enc_Active; everything else, including "active", gives
      /// Enc_Inactive.
      /// </summary>
      public static EncodingState ConvertLabelStringToEncodingState(string labelString)
      {
        EncodingState convertedState = EncodingState.Enc_Inactive;

        switch (labelString)
        {
          case "Inactive":
            convertedState = EncodingState.Enc_Inactive;
            break;
          case "Active":
            convertedState = EncodingState.Enc_Active;
            break;
          default:
            convertedState = EncodingState.Enc_Inactive;
            break;
        }

        return convertedState;
      }

      /// <summary>
      /// Compares every property with ==, which for the strings is ordinal and case-sensitive, so
      /// "Default" and "default" differ. Region is compared through its four edge values rather
      /// than its own equality. other must not be null, since it is dereferenced directly.
      /// </summary>
      public bool Equals(EncoderSettings other)
      {
        bool equal = false;

        equal = this.EncoderName == other.EncoderName &&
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

        return equal;
      }
    }
  }
}
