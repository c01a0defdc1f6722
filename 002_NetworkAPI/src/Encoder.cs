using System;
using System.Text;

namespace NetworkAPI
{
    public partial class Appliance
    {   
        /// <summary>
        /// Handle for a named encoder. Every call checks the Encoder capability first and returns
        /// that status, without contacting the device, when it is not OK.
        /// </summary>
        public class Encoder
        {
            private Appliance appliance;

            public Encoder(Appliance appliance, String name)
            {
                this.Name = name;
                this.appliance = appliance;
            }

            /// <summary>
            /// The setter is private and Rename updates it, so after a successful rename this
            /// object addresses the new name.
            /// </summary>
            public String Name { get; private set; }

            /// <summary>
            ///   <para>Gets the settings of an encoder.</para>
            /// </summary>
            /// <param name="settings">If the function returns Appliance.CommandStatus.OK, it will return a EncoderSettings object containing the settings of the encoder.</param>
            public Appliance.CommandStatus GetSettings(out EncoderSettings settings)
            {
                // Cleared before the capability check so settings is null whenever a non-OK status
                // is returned early.
                settings = null;

                Appliance.CommandStatus status = appliance.capabilities.IsSupported(Capability.Encoder);

                if (status != Appliance.CommandStatus.OK)
                    return status;

                return appliance.GetEncoderSettings(Name, out settings);
            }

            /// <summary>
            ///   <para>Sets the settings of an encoder.</para>
            /// </summary>
            /// <param name="settings">An encoder settings object with required values set. If the command is successful these values are unmodified. If any settings are not supported by the device the values in the object will still be applied prior to the function's return.</param>
            public Appliance.CommandStatus SetSettings(EncoderSettings settings)
            {
                Appliance.CommandStatus status = appliance.capabilities.IsSupported(Capability.Encoder);

                if (status != Appliance.CommandStatus.OK)
                    return status;

                // The ref lets the appliance call replace only this method's local reference; the
                // caller's own variable keeps its object.
                return appliance.SetEncoderSettings(Name, ref settings);
            }

            /// <summary>
            ///   <para>Renames Encoder.</para>
            /// </summary>
            /// <param name="newName">New name of the encoder or output pipe. Only alphanumeric characters, the dash "-" and underscore "_" character allowed.</param>
            /// <returns>An appliance status result</returns>
            public Appliance.CommandStatus Rename(string newName)
            {
                Appliance.CommandStatus status = appliance.capabilities.IsSupported(Capability.Encoder);

                if (status != Appliance.CommandStatus.OK)
                    return status;

                status = appliance.RenameEncoder(Name, newName);

                if (status == Appliance.CommandStatus.OK)
                    Name = newName;

                return status;
            }
        }
    }
}
