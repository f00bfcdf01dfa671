/*
 * Base unit of the Mercury file system: a tagged record with a length, header bytes and data bytes
 * that can be deep-copied, cloned and written.
 */
#region using

using System;
using System.Collections.Generic;
#endregion

namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    /// <summary>
    /// A replacement for the MercuryMessage as the base element in Mercury file system. 
    /// </summary>
    /// <seealso cref="CalroVex.CommonComponents.General.IDeepCopyableFrom" />
    /// <seealso cref="System.ICloneable" />
    /// <seealso cref="CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.IWritable" />
    public interface IMercuryRecord : CalroVex.CommonComponents.General.IDeepCopyableFrom, System.ICloneable, CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.IWritable
    {
        #region Properties

        CalroVex.Common.MercuryDeviceSupport.InstrumentItemPersistenceContraints InstrumentItemPersistenceContraints { get; set; }

        string Tag { get; set; }
        int Length { get; set; }
        /// <summary>
        /// Data and Header are separate byte lists, and Length is a settable int in its own right,
        /// not derived from them by this contract.
        /// </summary>
        List<byte> Data { get; set; }
        List<byte> Header { get; set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// GetFloat and GetDouble take no arguments, so what each call returns depends on state
        /// held in the record rather than on the caller.
        /// </summary>
        void StartReader();

        float GetFloat();
        double GetDouble();
        #endregion Methods
    }
}
