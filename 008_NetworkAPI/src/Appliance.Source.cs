/*
 * Builds the appliance's text commands for one named source and sends them through the owning
 * appliance, turning each reply into a CommandStatus with ErrorFromResult. SetSource is the main
 * path: it starts from the source type, then adds one option switch for each setting that the type
 * and the appliance's capabilities allow. If no switch is added, it returns Unsupported and sends
 * nothing. The other methods are single quoted commands for renaming the source and for reading
 * and writing per-client string data stored against it.
 */
using System;

// Methods and properties for the Source object
namespace NetworkAPI
{
    public partial class Appliance
    {
        public partial class Source
        {
            // Methods for the Source object
            /// <summary>
            /// Sets the Source to the given settings
            /// </summary>
            /// <param name="settings">The settings to apply to the Source</param>
            /// <returns>CommandStatus</returns>
            public CommandStatus SetSource(SourceSettings settings)
            {
                // The command is built in two parts so the method can tell at the end whether any
                // option was added; command holds the fixed prefix and optionsCommand holds only
                // the switches.
                System.Text.StringBuilder command = new System.Text.StringBuilder();
                System.Text.StringBuilder optionsCommand = new System.Text.StringBuilder();
                NetworkAPICapabilities capabilities = appliance.capabilities;

                // The source name is wrapped in quotes but its contents are inserted unchanged,
                // and the type is written as its enum name. The result looks like: SetSource
                // "Name" Input.
                command.Append("SetSource \"" + Name + "\" ");
                command.Append(settings.Type.ToString());

                // Each switch below is added only when its capability check returns OK, so the
                // same settings object can produce different commands on appliances with different
                // capabilities.
                if (settings.Type == SourceSettings.SourceType.Application && capabilities.IsSupported(Capability.Source_Application_Command) == CommandStatus.OK)
                    optionsCommand.Append(" /CMD:\"" + settings.Command + "\"");
                // Brightness, contrast, hue and saturation are skipped for Application, Image and
                // HTML sources even if the capability checks would pass. Those checks are also
                // made per source type.
                if (settings.Type != SourceSettings.SourceType.Application && settings.Type != SourceSettings.SourceType.Image && settings.Type != SourceSettings.SourceType.HTML)
                {
                    if (capabilities.IsSupported_SourceBrightness(settings.Type) == CommandStatus.OK)
                        optionsCommand.Append(" /B:" + settings.Brightness.ToString());
                    if (capabilities.IsSupported_SourceContrast(settings.Type) == CommandStatus.OK)
                        optionsCommand.Append(" /CO:" + settings.Contrast.ToString());
                    if (capabilities.IsSupported_SourceHue(settings.Type) == CommandStatus.OK)
                        optionsCommand.Append(" /H:" + settings.Hue.ToString());
                    if (capabilities.IsSupported_SourceSaturation(settings.Type) == CommandStatus.OK)
                        optionsCommand.Append(" /S:" + settings.Saturation.ToString());
                }

                // Rotation has no type filter here and depends only on the capability check for
                // settings.Type.
                if (capabilities.IsSupported_SourceRotation(settings.Type) == CommandStatus.OK)
                    optionsCommand.Append(" /R:" + settings.Rotation.ToString());

                if (settings.Type == SourceSettings.SourceType.Input)
                {
                    if (capabilities.IsSupported(Capability.Source_Input_ColorDecimation) == CommandStatus.OK)
                        optionsCommand.Append(" /CD:" + (settings.ColorDecimation ? "On" : "Off"));
                    // Filtering is skipped when it is Undefined, so an unset value is left out
                    // rather than sent.
                    if (settings.Filtering != SourceSettings.FilteringType.Undefined && capabilities.IsSupported(Capability.Source_Input_Filtering) == CommandStatus.OK)
                        optionsCommand.Append(" /F:" + settings.Filtering.ToString());
                    // The filter set is sent as names joined by "+". If no flags are set, this
                    // still adds " /DF:" followed by nothing.
                    if (capabilities.IsSupported(Capability.Source_Input_DetectionFilters) == CommandStatus.OK)
                        optionsCommand.Append(" /DF:" + GetDetectionFilterString(settings.DetectionFilter));
                    // Whatever text GetCommand returns is appended as it is, with no separator
                    // added here.
                    if (capabilities.IsSupported(Capability.Source_Input_InactiveAction) == CommandStatus.OK)
                        optionsCommand.Append(settings.InactiveStream.GetCommand());
                }

                // The four numbers are X, Y, Right and Bottom, which are edge positions rather
                // than a width and height. For example, X=10, Y=20, Right=650 and Bottom=500 give
                // " /CR:10,20,650,500".
                if (capabilities.IsSupported_SourceCropping(settings.Type) == CommandStatus.OK)
                {
                    optionsCommand.Append(" /CR:" + settings.CroppingRectangle.X.ToString() + ",");
                    optionsCommand.Append(settings.CroppingRectangle.Y.ToString() + ",");
                    optionsCommand.Append(settings.CroppingRectangle.Right.ToString() + ",");
                    optionsCommand.Append(settings.CroppingRectangle.Bottom);
                }

                // The path is sent for VLC, Image and HTML sources without any capability check,
                // so these types always produce at least one option.
                if (settings.Type == SourceSettings.SourceType.VLC || settings.Type == SourceSettings.SourceType.Image || settings.Type == SourceSettings.SourceType.HTML)
                    optionsCommand.Append(" /P:\"" + settings.Path + "\"");

                // Render size and rendering mode are added together and only when both
                // capabilities are supported; if either is missing, neither switch is sent.
                if (settings.Type == SourceSettings.SourceType.HTML && capabilities.IsSupported(Capability.Source_HTML_RenderSize) == CommandStatus.OK && capabilities.IsSupported(Capability.Source_HTML_RenderMode) == CommandStatus.OK)
                {
                    optionsCommand.Append(" /RS:" + settings.Width.ToString() + "," + settings.Height.ToString());
                    optionsCommand.Append(" /TR:" + settings.RenderingMode.ToString());
                }

                if (settings.Type == SourceSettings.SourceType.VLC)
                {
                    if (capabilities.IsSupported(Capability.Source_VLC_AudioVolume) == CommandStatus.OK)
                        optionsCommand.Append(" /V:" + settings.AudioVolume.ToString());
                    // States Undefined and Stopped both leave out the /M switch, so only other
                    // states are ever requested through SetSource.
                    if (settings.State != SourceSettings.StreamState.Undefined && settings.State != SourceSettings.StreamState.Stopped && capabilities.IsSupported(Capability.Source_VLC_State) == CommandStatus.OK)
                        optionsCommand.Append(" /M:" + settings.State.ToString());
                }

                // Phase adjustment and capture offsets apply only to input sources whose
                // connection type is VGA.
                if (settings.Type == SourceSettings.SourceType.Input && settings.ConnectionType == SourceSettings.SourceConnectionType.VGA)
                {
                    if (capabilities.IsSupported(Capability.Source_Input_PhaseAdjustment) == CommandStatus.OK)
                        optionsCommand.Append(" /PA:" + settings.PhaseAdjustment.ToString());
                    if (capabilities.IsSupported(Capability.Source_Input_CaptureOffsets) == CommandStatus.OK)
                        optionsCommand.Append(" /OFF:" + settings.CaptureOffsets.X.ToString() + "," + settings.CaptureOffsets.Y.ToString());
                }

                // A URL that starts with "v=0", in any letter case, is sent as an /SDP switch. Any
                // other URL goes out as /URL. Both are quoted as they are.
                if (settings.Type == SourceSettings.SourceType.IPSource)
                {
                    // DEPRECATED (12.5.158.014)
                    if (settings.URL.StartsWith("v=0", StringComparison.InvariantCultureIgnoreCase))
                        optionsCommand.Append(" /SDP:\"" + settings.URL.ToString() + "\"");
                    // END DEPRECATED
                    else
                        optionsCommand.Append(" /URL:\"" + settings.URL.ToString() + "\"");

                    // A null passphrase is left out instead of being sent as an empty quoted
                    // string.
                    if (capabilities.IsSupported(Capability.Source_IPSource_Passphrase) == CommandStatus.OK && settings.Passphrase != null)
                        optionsCommand.Append(" /Passphrase:\"" + settings.Passphrase.ToString() + "\"");
                    if (capabilities.IsSupported(Capability.Source_IPSource_AutoRecovery) == CommandStatus.OK)
                        optionsCommand.Append(" /AR:" + (settings.AutoRecovery ? "Enabled" : "Disabled"));

                    if (capabilities.IsSupported(Capability.Source_IPSource_MultiCast) == CommandStatus.OK)
                        optionsCommand.Append(" /MC:" + (settings.MultiCast ? "On" : "Off"));

                    // 0 supported means recovery attempts are configurable
                    if (capabilities.IsSupported(Capability.Source_IPSource_AutoRecoveryAttempts) == CommandStatus.OK && settings.RecoveryAttempts != 0)
                        optionsCommand.Append(" /ARA:" + (settings.RecoveryAttempts == -1 ? "Default" : settings.RecoveryAttempts.ToString()));
                    // 0 supported means recovery delay is configurable
                    if (capabilities.IsSupported(Capability.Source_IPSource_AutoRecoveryDelay) == CommandStatus.OK && settings.AttemptDelay != 0)
                        optionsCommand.Append(" /ARD:" + (settings.AttemptDelay == -1 ? "Default" : settings.AttemptDelay.ToString()));
                    if (capabilities.IsSupported(Capability.Source_IPSource_LowLatency) == CommandStatus.OK)
                        optionsCommand.Append(" /LL:" + (settings.LowLatency ? "On" : "Off"));
                    if (capabilities.IsSupported(Capability.Source_IPSource_GpuDecode) == CommandStatus.OK)
                        optionsCommand.Append(" /HostBoard:" + (settings.IsDecodeUsingGpu ? "GPU" : "Default"));

                    // /IL is added for every IP source with no capability check. Because of this,
                    // an IP source always has options and never hits the Unsupported return below.
                    optionsCommand.Append(" /IL:" + (settings.RTSPInterleaved ? "ON" : "OFF"));
                }

                // With no options, the appliance is never sent a bare type-only command. For
                // example, an Application source on an appliance that supports none of the
                // command, rotation or cropping capabilities returns Unsupported here.
                if (optionsCommand.ToString().Length > 0)
                    command.Append(optionsCommand.ToString());
                else
                    return CommandStatus.Unsupported;

                // The appliance reply is not parsed here; ErrorFromResult maps it to the returned
                // status.
                return ErrorFromResult(appliance.SendCommand(command.ToString()));
            }

            /// <summary>
            /// Rename the source.
            /// </summary>
            /// <param name="newName">The new name of the source.</param>
            /// <returns>CommandStatus</returns>
            public CommandStatus Rename(string newName)
            {
                // Both names are quoted but not escaped. Only the appliance is told about the new
                // name; Name is not changed by this method.
                string command = "RenameSource \"" + this.Name + "\" \"" + newName + "\"";
                return ErrorFromResult(appliance.SendCommand(command));
            }

            /// <summary>
            /// Retrieves the client data registered to a source using a client name parameter and value name parameter.
            /// </summary>
            /// <param name="clientName">The name of the client that registered the value.</param>
            /// <param name="valueName">The name of the value to get.</param>
            /// <param name="value">The value.</param>
            /// <returns>CommandStatus</returns>
            /// <note>This method does not deserialize the value. Serialization and deserialization of the value is the job of the client.</note>
            public CommandStatus GetClientData(string clientName, string valueName, out string value)
            {
                // The out value is set first, so every path that does not return OK leaves it as
                // an empty string.
                value = string.Empty;

                string command = "GetSourceClientData \"" + this.Name + "\" \"" + clientName + "\" \"" + valueName + "\"";
                string result = appliance.SendCommand(command);

                // A reply wrapped in double quotes is treated as the stored value, and anything
                // else is passed to ErrorFromResult as a status reply.
                if (result.StartsWith("\"") && result.EndsWith("\""))
                {
                    // Only the outer quotes are removed, one character from each end. For example,
                    // "abc" becomes abc, and inner characters are left unchanged.
                    value = result.Remove(result.Length - 1, 1).Remove(0, 1);
                    return CommandStatus.OK;
                }

                return ErrorFromResult(result);
            }

            /// <summary>
            /// Sets the client data registered to a source using a client name parameter and value name parameter.
            /// </summary>
            /// <param name="clientName">The name of the client that is registering the value.</param>
            /// <param name="valueName">The name of the value to set.</param>
            /// <param name="value">The value.</param>
            /// <returns>CommandStatus</returns>
            /// <note>This method does not serialize the value. Serialization and deserialization of the value is the job of the client.</note>
            public CommandStatus SetClientData(string clientName, string valueName, string value)
            {
                // A null value is sent as an empty quoted string, and each embedded quote is
                // doubled. For example, the value a"b is sent as "a""b".
                string command = "SetSourceClientData \"" + this.Name + "\" \"" + clientName + "\" \"" + valueName + "\" \"" + (value ?? string.Empty).Replace("\"", "\"\"") + "\"";

                return ErrorFromResult(appliance.SendCommand(command));
            }

            // Private utilities
            private string GetDetectionFilterString(SourceSettings.DetectionFilterType detectionFilterType)
            {
                // The names are added in a fixed order that does not depend on how the flags are
                // combined. Each name is followed by "+", and the trailing one is removed at the
                // end.
                string detectionFilterString = string.Empty;

                // HasFlag is called once per known flag, so bits outside these seven are ignored.
                // For example, COMPOSITE together with VGA gives "COMPOSITE+VGA".
                if (HasFlag(detectionFilterType, SourceSettings.DetectionFilterType.COMPOSITE))
                    detectionFilterString += SourceSettings.DetectionFilterType.COMPOSITE.ToString() + "+";
                if (HasFlag(detectionFilterType, SourceSettings.DetectionFilterType.COMPONENT_HD))
                    detectionFilterString += SourceSettings.DetectionFilterType.COMPONENT_HD.ToString() + "+";
                if (HasFlag(detectionFilterType, SourceSettings.DetectionFilterType.COMPONENT_SD))
                    detectionFilterString += SourceSettings.DetectionFilterType.COMPONENT_SD.ToString() + "+";
                if (HasFlag(detectionFilterType, SourceSettings.DetectionFilterType.SVIDEO))
                    detectionFilterString += SourceSettings.DetectionFilterType.SVIDEO.ToString() + "+";
                if (HasFlag(detectionFilterType, SourceSettings.DetectionFilterType.VGA))
                    detectionFilterString += SourceSettings.DetectionFilterType.VGA.ToString() + "+";
                if (HasFlag(detectionFilterType, SourceSettings.DetectionFilterType.DVI_HDMI))
                    detectionFilterString += SourceSettings.DetectionFilterType.DVI_HDMI.ToString() + "+";
                if (HasFlag(detectionFilterType, SourceSettings.DetectionFilterType.SDI))
                    detectionFilterString += SourceSettings.DetectionFilterType.SDI.ToString() + "+";

                // If no listed flag is set, the empty string is returned before the trim, because
                // Substring with length -1 would throw.
                if (string.IsNullOrEmpty(detectionFilterString))
                    return detectionFilterString;

                // This drops the final "+" left by the last flag that was added.
                return detectionFilterString.Substring(0, detectionFilterString.Length - 1);
            }
        }
    }
}
