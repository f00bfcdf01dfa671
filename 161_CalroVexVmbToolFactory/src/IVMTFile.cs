using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.ISLCode.ISLRecords;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using System;

namespace CalroVex.Vmb.ToolFactory
{
    /// <summary>
    /// A tool that is also a versioned, writable file readable in the legacy format.
    /// </summary>
    public interface IVMTFile : IVMTool, IVersionable, IWritable, ILegacyFormatReadable
    {
        /// <summary>
        /// File Name of the associated ISIL file.
        /// Used to reference the ISIL parameter(Vmb_1) that stores the results file pointer
        /// </summary>
        string IsiFilename { get; set; }

        /// <summary>
        /// The disk file name/source of this object
        /// Used to know where to save this object when we get a save command
        /// </summary>
        string FileName { get; set; }

        /// <summary>
        /// Saves this file to FileName
        /// </summary>
        /// <returns></returns>
        bool Save();

        /// <summary>
        /// The ISIL records used to invoke exec(file, *, params[]);
        /// used by a dll to run this VMB
        /// </summary>
        IIslRecordList IslRec { get; }

        /// <summary>
        /// Instrument, procedure and sub-mode are read-only here; implementers fix them.
        /// </summary>
        InstrumentType InstrType { get; }
        ProcedureType ProcType { get; }
        int TestSubMode { get; }
        /// <summary>
        /// Enum type that gives meaning to the integer TestSubMode value.
        /// </summary>
        Type TestSubModeEnumType { get; }

        //Save ID of the form that was used to create this
        int FormCntrlID { get; set; }

        /// <summary>
        /// Scalars belonging to this file's procedure, with the pool they come from.
        /// </summary>
        ScalarBucket ProcScalars { get; }
        ScalarPool ProcScalarPool { get; }

        /// <summary>
        /// Registers a scalar by its Guid and returns an integer for it; preferred over setting
        /// RegOffset directly.
        /// </summary>
        int RegScalar(Guid id);

        // Try to not use this. use RegScalar(..) method
        int RegOffset { get; set; }
    }
}
