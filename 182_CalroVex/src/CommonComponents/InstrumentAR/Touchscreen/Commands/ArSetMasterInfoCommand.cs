/*
 * Sends master information after the base part: MasterType, InstalledKeyedOptions and the four
 * parts of MasterVersion, all as 32-bit ints. When MasterVersion is null, only the base part is
 * written. The data lives in public fields declared at the bottom, which CopyFrom copies and Clone
 * reuses.
 */
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.CommonComponents.InstrumentAR.Touchscreen.Commands
{
    internal class ArSetMasterInfoCommand : ArSetMercuryCommand
    {
        #region Constructor

        public ArSetMasterInfoCommand()
            : base(0x08010139,
                  InstrumentCommandType.None,
                  "ArSetMasterInfoCommand")
        {
        }
        #endregion

        #region Overrides

        public override int CurrentMessageBoxVersion
        {
            get
            {
                return 1;
            }
        }

        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            base.WriteToBinary(writer, instrumentVersion);

            // A null MasterVersion stops the write after the base part, so MasterType and
            // InstalledKeyedOptions are not sent either.
            if (MasterVersion == null)
                return;

            writer.Write(MasterType);
            writer.Write(InstalledKeyedOptions);
            // System.Version reports -1 for parts that were not given, so new Version(2, 1) writes
            // 2, 1, -1, -1.
            writer.Write(MasterVersion.Major);
            writer.Write(MasterVersion.Minor);
            writer.Write(MasterVersion.Build);
            writer.Write(MasterVersion.Revision);
        }


        public override string ToString()
        {
            // With no version set the text ends in a space, as in "ArSetMasterInfoCommand ".
            return "ArSetMasterInfoCommand " + (MasterVersion == null ? "" : MasterVersion.ToString());
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o);
            ArSetMasterInfoCommand command = o as ArSetMasterInfoCommand;
            CheckParameter.ForAsFailure(command);

            // Version is a class, so the clone refers to the same Version object as its source.
            MasterVersion = command.MasterVersion;
            MasterType = command.MasterType;
            InstalledKeyedOptions = command.InstalledKeyedOptions;
        }

        public override object Clone()
        {
            ArSetMasterInfoCommand clone = new ArSetMasterInfoCommand();
            clone.CopyFrom(this);
            return clone;
        }
        #endregion
        #region Public Members

        public System.Version MasterVersion;
        public int MasterType;
        public int InstalledKeyedOptions;
        #endregion
    }
}
