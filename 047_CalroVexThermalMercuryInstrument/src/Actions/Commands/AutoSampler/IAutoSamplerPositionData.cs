/*
 * Defines the contract for one set of autosampler positions and gripper settings, exposed as
 * read-write properties. Each named location is a triple of signed integer X, Y and Z coordinates,
 * while the gripper opening and closing settings are unsigned and the gripper offsets are signed.
 * Extending INotifyPropertyChanged lets implementers raise change notifications so that bound
 * views and settings code can follow edits.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.AutoSampler
{
    /// <summary>
    /// Interface to access a set of AutoSamplerPosition properties.  All the get type get/set methods in MercuryAppSettings that use this type
    /// of object will only get the data that is required and the type will not be instantiated twice.
    /// </summary>
    public interface IAutoSamplerPositionData : INotifyPropertyChanged
    {
        /// <summary>
        /// Each location keeps its X, Y and Z as three separate properties, so adding a location
        /// means adding all three together to match the other triples.
        /// </summary>
        int ParkX { get; set; }
        int ParkY { get; set; }
        int ParkZ { get; set; }

        int Tray1X { get; set; }
        int Tray1Y { get; set; }
        int Tray1Z { get; set; }

        int SampleX { get; set; }
        int SampleY { get; set; }
        int SampleZ { get; set; }

        int ReferenceX { get; set; }
        int ReferenceY { get; set; }
        int ReferenceZ { get; set; }

        int OpenLidX { get; set; }
        int OpenLidY { get; set; }
        int OpenLidZ { get; set; }

        /// <summary>
        /// These gripper settings are uint, so they cannot hold negative values, unlike the signed
        /// coordinates around them.
        /// </summary>
        uint GripOpenCell { get; set; }
        uint GripOpenTray { get; set; }
        uint GripClose { get; set; }

        int GrpLsrCalStrtX { get; set; }
        int GrpLsrCalStrtY { get; set; }
        int GrpLsrCalStrtZ { get; set; }

        int GrpLsrOffsetX { get; set; }
        int GrpLsrOffsetY { get; set; }
        int GrpLsrOffsetZ { get; set; }

        int TrayCalStartX { get; set; }
        int TrayCalStartY { get; set; }
        int TrayCalStartZ { get; set; }

        int CellCalStartX { get; set; }
        int CellCalStartY { get; set; }
        int CellCalStartZ { get; set; }

        int CalGrpStartX { get; set; }
        int CalGrpStartY { get; set; }
        int CalGrpStartZ { get; set; }

        int LsrSetupStartX { get; set; }
        int LsrSetupStartY { get; set; }
        int LsrSetupStartZ { get; set; }

        uint GrpFxtrCal { get; set; }
        uint GrpOpenWide { get; set; }
        uint GrpOpenMin { get; set; }

        /// <summary>
        /// These gripper offsets are signed int, unlike the uint gripper settings above, so they
        /// may be negative.
        /// </summary>
        int GrpOffsetOc { get; set; }
        int GrpOffsetOt { get; set; }
        int GrpOffsetCls { get; set; }

        int VertCalX { get; set; }
        int VertCalY { get; set; }
        int VertCalZ { get; set; }

        int WasteBinX { get; set; }
        int WasteBinY { get; set; }
        int WasteBinZ { get; set; }

    }
}
