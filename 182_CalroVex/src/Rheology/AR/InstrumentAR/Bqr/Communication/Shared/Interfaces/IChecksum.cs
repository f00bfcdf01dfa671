using System;
using Immutable2;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.Shared.Interfaces
{
    #region [ Interface ] IChecksum

    /// <summary>
    /// Defines generic interface to a checksum implementation.
    /// </summary>
    public interface IChecksum
    {
        #region [ Properties ]

        #region [ Abstract ]

        /// <summary>
        /// Gets the present value of the computed checksum.
        /// </summary>
        int Value { get; }

        #endregion

        #endregion

        #region [ Methods ]

        #region [ Abstract ]

        /// <summary>
        /// Resets the checksum.
        /// </summary>
        void Reset();

        #region [ Update Overloads ]

        /// <summary>
        /// Updates checksum with specified <paramref name="value"/>.
        /// </summary>
        /// <param name="value"><see cref="Byte">Byte</see> value to use in update.</param>
        void Update(byte value);

        /// <summary>
        /// Updates checksum with specified <paramref name="value"/>.
        /// </summary>
        /// <param name="value"><see cref="Int16">Int16</see> value to use in update.</param>
        /// <remarks>
        /// <para>
        /// If the implementation of this interface does not handle <see cref="Int16"/> as little-endian,
        /// it should override this method so it does.
        /// </para>
        /// </remarks>
        void Update(short value);

        /// <summary>
        /// Updates checksum with specified <paramref name="value"/>.
        /// </summary>
        /// <param name="value"><see cref="Int32">Int32</see> value to use in update.</param>
        /// <remarks>
        /// <para>
        /// If the implementation of this interface does not handle <see cref="Int32"/> as little-endian,
        /// it should override this method so it does.
        /// </para>
        /// </remarks>
        void Update(int value);

        /// <summary>
        /// Updates checksum with specified <paramref name="value"/>.
        /// </summary>
        /// <param name="value"><see cref="Int64">Int64</see> value to use in update.</param>
        /// <remarks>
        /// <para>
        /// If the implementation of this interface does not handle <see cref="Int64"/> as little-endian,
        /// it should override this method so it does.
        /// </para>
        /// </remarks>
        void Update(long value);
        
        /// <summary>
        /// Updates checksum over the given entire <paramref name="buffer"/>.
        /// </summary>
        /// <param name="buffer">Buffer to use in update.</param>
        void Update(IImmutableList<byte> buffer);
        
        /// <summary>
        /// Updates checksum over the given portion of <paramref name="buffer"/>.
        /// </summary>
        /// <param name="buffer">Buffer to use in update.</param>
        /// <param name="offset">Index within the given <paramref name="buffer"/> to start calculation.</param>
        /// <param name="length">Length of data to use in calculation, beginning at the given <paramref name="offset"/>.</param>
        void Update(IImmutableList<byte> buffer, int offset, int length);

        #endregion

        #endregion

        #endregion
    }
    #endregion
}
