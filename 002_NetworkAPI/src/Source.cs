using System;
using System.Text;

namespace NetworkAPI
{
    public partial class Appliance
    {
        public partial class Source
        {
            /// <summary>
            ///   <para>Sets a new source in the Appliance.</para>
            /// </summary>
            /// <param name="settings">
            /// A SourceSettings object containing properties and values to apply to the source.
            /// </param>
            /// <returns>Returns the status of the command.</returns>
            public Appliance.CommandStatus SetSource(SourceSettings settings)
            {
                // The command is built in two parts: sCommand holds the verb, the quoted source
                // name and the type, and commandStr collects the optional switches so that an
                // empty set can be detected before sending.
                StringBuilder sCommand = new StringBuilder();
                StringBuilder commandStr = new StringBuilder();
                NetworkAPICapabilities supportedapis = appliance.capabilities;

                // The name goes inside double quotes as it is, so a source name must not itself
                // contain a double quote.
                sCommand.Append("SetSource \"" + Name + "\" ");
                sCommand.Append(settings.Type.ToString());

                // this is required by Application
                if (settings.Type == SourceSettings.SourceType.Application)
                {
                    // If the appliance does not support this property, leave it out of the command. 
                    if (supportedapis.IsSupported(Capability.Source_Application_Command) == 0)
                    {
                        commandStr.Append(" /CMD:\"" + settings.Command + "\"");
                    }

                }
                // Picture adjustments are never sent for Application, Image or HTML sources. For
                // every other type, each adjustment is also gated by its own per-type capability
                // check.
                if ((settings.Type != SourceSettings.SourceType.Application) && (settings.Type != SourceSettings.SourceType.Image) && (settings.Type != SourceSettings.SourceType.HTML))
                {
                    // If the appliance does not support this property, leave it out of the command. 
                    if (supportedapis.IsSupported_SourceBrightness(settings.Type) == 0)
                    {
                        commandStr.Append(" /B:" + settings.Brightness);
                    }

                    // If the appliance does not support this property, leave it out of the command. 
                    if (supportedapis.IsSupported_SourceContrast(settings.Type) == 0)
                    {
                        commandStr.Append(" /CO:" + settings.Contrast);
                    }

                    // If the appliance does not support this property, leave it out of the command. 
                    if (supportedapis.IsSupported_SourceHue(settings.Type) == 0)
                    {
                        commandStr.Append(" /H:" + settings.Hue);
                    }

                    // If the appliance does not support this property, leave it out of the command. 
                    if (supportedapis.IsSupported_SourceSaturation(settings.Type) == 0)
                    {
                        commandStr.Append(" /S:" + settings.Saturation);
                    }
                }

                // If the appliance does not support this property, leave it out of the command. 
                if (supportedapis.IsSupported_SourceRotation(settings.Type) == 0)
                {
                    // Rotation is checked for every source type, including the types that skip the
                    // picture adjustments above.
                    commandStr.Append(" /R:" + settings.Rotation);
                }

                if (settings.Type == SourceSettings.SourceType.Input)
                {
                    // If the appliance does not support this property, leave it out of the command.
                    if (supportedapis.IsSupported(Capability.Source_Input_ColorDecimation) == 0)
                    {
                        commandStr.Append(" /CD:" + (settings.ColorDecimation ? "On" : "Off"));
                    }

                    // If the filtering is off, leave it out.  Filtering Off is the standard default.  Filtering is not in all appliances.
                    if (settings.Filtering != SourceSettings.FilteringMode.Off && supportedapis.IsSupported(Capability.Source_Input_Filtering) == 0)
                    {
                        commandStr.Append(" /F:" + settings.Filtering);
                    }

                    // If the appliance does not support this property, leave it out of the command. 
                    if (supportedapis.IsSupported(Capability.Source_Input_DetectionFilters) == 0)
                    {
                        // When no detection flags are set, the helper returns an empty string, so
                        // the switch is sent as a bare " /DF:".
                        commandStr.Append(" /DF:" + GetDetectionFilterString(settings.DetectionFilter));
                    }

                    // If the appliance does not support this property, leave it out of the command. 
                    if (supportedapis.IsSupported(Capability.Source_Input_InactiveAction) == 0)
                    {
                        commandStr.Append(settings.InactiveStream.GetCommand());
                    }
                }


                // If the appliance does not support this property, leave it out of the command. 
                if (supportedapis.IsSupported_SourceCropping(settings.Type) == 0)
                {
                    // Cropping is sent as left,top,right,bottom rather than x,y,width,height. For
                    // example, Rectangle(10, 20, 100, 50) becomes "10,20,110,70".
                    commandStr.Append(" /CR:" + settings.CroppingRectangle.X + ",");
                    commandStr.Append(settings.CroppingRectangle.Y + ",");
                    commandStr.Append(settings.CroppingRectangle.Right + ",");
                    commandStr.Append(settings.CroppingRectangle.Bottom);
                }

                if (settings.Type == SourceSettings.SourceType.VLC || settings.Type == SourceSettings.SourceType.Image || settings.Type == SourceSettings.SourceType.HTML)
                {
                    // Path is quoted and sent for VLC, Image and HTML sources without any
                    // capability check.
                    commandStr.Append(" /P:\"" + settings.Path + "\"");
                }
                if (settings.Type == SourceSettings.SourceType.HTML)
                {
                    // Render size and rendering mode are sent together only when both capabilities
                    // are present. If either one is missing, neither switch is sent.
                    if ((supportedapis.IsSupported(Capability.Source_HTML_RenderSize) == 0)
                        && (supportedapis.IsSupported(Capability.Source_HTML_RenderMode) == 0))
                    {
                        commandStr.Append(" /RS:" + settings.Width.ToString() + "," + settings.Height.ToString());
                        commandStr.Append(" /TR:" + settings.RenderingMode.ToString());
                    }
                }

                if (settings.Type == SourceSettings.SourceType.VLC)
                {
                    // If the appliance does not support this property, leave it out of the command. 
                    if (supportedapis.IsSupported(Capability.Source_VLC_AudioVolume) == 0)
                    {
                        commandStr.Append(" /V:" + settings.AudioVolume);
                    }
                    // Leave the state out of the command when it is Undefined or the appliance does
                    // not support this property.
                    if (settings.State != SourceSettings.StreamState.Undefined && supportedapis.IsSupported(Capability.Source_VLC_State) == 0)
                        commandStr.Append(" /M:" + settings.State.ToString());
                }


                if (settings.Type == SourceSettings.SourceType.Input)
                {
                    // Phase adjustment and capture offsets apply only to inputs whose connection
                    // type is VGA.
                    if (settings.ConnectionType == SourceSettings.SourceConnectionType.VGA)
                    {
                        // If the appliance does not support this property, leave it out of the command.
                        if (supportedapis.IsSupported(Capability.Source_Input_PhaseAdjustment) == 0)
                        {
                            commandStr.Append(" /PA:" + settings.PhaseAdjustment);
                        }
                        // If the appliance does not support this property, leave it out of the command.
                        if (supportedapis.IsSupported(Capability.Source_Input_CaptureOffsets) == 0)
                        {
                            commandStr.Append(" /OFF:" + settings.CaptureOffsets.X + "," + settings.CaptureOffsets.Y);
                        }
                    }

                }

                if (settings.Type == SourceSettings.SourceType.IPSource)
                {
                    // A URL that starts with "v=0" (case ignored) is sent as an SDP description
                    // with /SDP instead of /URL.
                    if (settings.URL.StartsWith("v=0", StringComparison.InvariantCultureIgnoreCase))
                        commandStr.Append(" /SDP:\"" + settings.URL + "\"");
                    else
                        commandStr.Append(" /URL:\"" + settings.URL + "\"");

                    // A null Passphrase leaves the switch out, even when the device supports it.
                    if (supportedapis.IsSupported(Capability.Source_IPSource_Passphrase) == 0 && settings.Passphrase != null)
                    {
                        commandStr.Append(" /Passphrase:\"" + settings.Passphrase + "\"");
                    }

                    if (supportedapis.IsSupported(Capability.Source_IPSource_AutoRecovery) == 0)
                    {
                        commandStr.Append(" /AR:" + (settings.AutoRecovery ? "Enabled" : "Disabled"));
                    }

                    if (supportedapis.IsSupported(Capability.Source_IPSource_MultiCast) == 0)
                    {
                        commandStr.Append(" /MC:" + (settings.MultiCast ? "On" : "Off"));
                    }

                    // A RecoveryAttempts of 0 leaves the switch out, -1 sends "Default", and any
                    // other value is sent as its number. For example, 5 gives " /ARA:5".
                    if (supportedapis.IsSupported(Capability.Source_IPSource_AutoRecoveryAttempts) == 0 && settings.RecoveryAttempts != 0)
                    {
                        commandStr.Append(" /ARA:" + (settings.RecoveryAttempts == -1 ? "Default" : settings.RecoveryAttempts.ToString()));
                    }

                    // AttemptDelay follows the same rule: 0 omits the switch, -1 sends "Default",
                    // and other values are sent as numbers.
                    if (supportedapis.IsSupported(Capability.Source_IPSource_AutoRecoveryDelay) == 0 && settings.AttemptDelay != 0)
                    {
                        commandStr.Append(" /ARD:" + (settings.AttemptDelay == -1 ? "Default" : settings.AttemptDelay.ToString()));
                    }

                    if (supportedapis.IsSupported(Capability.Source_IPSource_LowLatency) == 0)
                    {
                        commandStr.Append(" /LL:" + (settings.LowLatency ? "On" : "Off"));
                    }
                }

                // If no optional switch was added, nothing is sent and Unsupported is returned,
                // even though the name and type alone were built.
                if (commandStr.ToString().Length > 0)
                {
                    sCommand.Append(commandStr.ToString());

                }
                else
                {
                    return Appliance.CommandStatus.Unsupported;
                }

                // Only the status derived by ErrorFromResult is used; no other part of the reply
                // is read.
                string result = appliance.SendCommand(sCommand.ToString());

                return Appliance.ErrorFromResult(result);
            }

            public Appliance.CommandStatus Rename(string newName)
            {
                string sCommand = "RenameSource \"" + Name + "\" \"" + newName + "\"";

                string result = appliance.SendCommand(sCommand);

                Appliance.CommandStatus retVal = Appliance.ErrorFromResult(result);

                // Do not change own name.  This is necessary to keep a reference to the object.

                return retVal;
            }

            public Appliance.CommandStatus GetClientData(string clientName, string valueName, out string value)
            {
                // value is cleared first so it is empty on every failure path.
                value = string.Empty;
                // The source name, client name and value name are each wrapped in double quotes as
                // they are.
                string command = "GetSourceClientData \"" + Name + "\" \"" + clientName + "\" \"" + valueName + "\"";

                string result = appliance.SendCommand(command);

                // successful result is strings surrounded by quotes.
                if (result.StartsWith("\"") && result.EndsWith("\""))
                {
                    value = result.Remove(result.Length - 1, 1).Remove(0, 1);
                    return Appliance.CommandStatus.OK;
                }

                return Appliance.ErrorFromResult(result);
            }

            public Appliance.CommandStatus SetClientData(string clientName, string valueName, string value)
            {
                // The value is always sent in quotes, so an empty value goes out as an empty
                // quoted argument.
                string command = "SetSourceClientData \"" + Name + "\" \"" + clientName + "\" \"" + valueName + "\" \"" + (value ?? string.Empty).Replace("\"", "\"\"") + "\"";

                string result = appliance.SendCommand(command);

                return Appliance.ErrorFromResult(result);
            }

            /// <summary>
            /// Joins the set flags with "+" in a fixed order, whatever order the value was built
            /// in. For example, VGA | COMPOSITE gives "COMPOSITE+VGA".
            /// </summary>
            private String GetDetectionFilterString(SourceSettings.DetectionFilterType detectionFilterType)
            {
                string detectionStr = String.Empty;

                if ((detectionFilterType & SourceSettings.DetectionFilterType.COMPOSITE) == SourceSettings.DetectionFilterType.COMPOSITE)
                {
                    detectionStr += SourceSettings.DetectionFilterType.COMPOSITE.ToString() + "+";
                }

                if ((detectionFilterType & SourceSettings.DetectionFilterType.COMPONENT_HD) == SourceSettings.DetectionFilterType.COMPONENT_HD)
                {
                    detectionStr += SourceSettings.DetectionFilterType.COMPONENT_HD.ToString() + "+";
                }

                if ((detectionFilterType & SourceSettings.DetectionFilterType.COMPONENT_SD) == SourceSettings.DetectionFilterType.COMPONENT_SD)
                {
                    detectionStr += SourceSettings.DetectionFilterType.COMPONENT_SD.ToString() + "+";
                }

                if ((detectionFilterType & SourceSettings.DetectionFilterType.SVIDEO) == SourceSettings.DetectionFilterType.SVIDEO)
                {
                    detectionStr += SourceSettings.DetectionFilterType.SVIDEO.ToString() + "+";
                }

                if ((detectionFilterType & SourceSettings.DetectionFilterType.VGA) == SourceSettings.DetectionFilterType.VGA)
                {
                    detectionStr += SourceSettings.DetectionFilterType.VGA.ToString() + "+";
                }

                if ((detectionFilterType & SourceSettings.DetectionFilterType.DVI_HDMI) == SourceSettings.DetectionFilterType.DVI_HDMI)
                {
                    detectionStr += SourceSettings.DetectionFilterType.DVI_HDMI.ToString() + "+";
                }

                if ((detectionFilterType & SourceSettings.DetectionFilterType.SDI) == SourceSettings.DetectionFilterType.SDI)
                {
                    detectionStr += SourceSettings.DetectionFilterType.SDI.ToString() + "+";
                }

                // With no flags set, the string is empty, so the trailing-plus trim below must be
                // skipped.
                if (String.IsNullOrEmpty(detectionStr))
                {
                    return detectionStr;
                }

                //remove the last character which is the "+"
                return detectionStr.Substring(0, detectionStr.Length - 1);
            }
        }
    }
}
