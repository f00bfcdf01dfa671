/*
 * Checks that a buffer read from a data stream parses as a chain of well-formed records.
 */
namespace CalroVex.Rheology.ARES.TartDBWrapperG3.DataStreamManager
{
    internal class BufferValidate
    {
        private const int MAX_RECORD_SIZE = 1000;

        /// <summary>
        /// Walks the records back to back: each header's DataSize counts 4-byte words, so DataSize
        /// 6 advances 24 bytes. It fails on a size of zero or less, a size over 1000 bytes, or a
        /// low-nibble ident outside the five listed record types; an empty read (bytesRead 0)
        /// passes. The walk stops once the pointer reaches the end, so the last record may run past
        /// bytesRead without failing.
        /// </summary>
        internal static bool Validate(DataChannel channel, byte[] buffer, long bytesRead)
        {
            int nTest = 0;
            unsafe
            {
                fixed (byte* uiByte = buffer)
                {
                    byte* current = uiByte;
                    byte* final = uiByte + bytesRead;

                    while (current < final)
                    {
                        TdbZoneDef* def = (TdbZoneDef*)(current);
                        // Only the low four bits select the record type; the upper bits are
                        // ignored here.
                        IdentType ident = (IdentType)(def->Header.Ident & 0x0f);

                        long iSize = def->Header.DataSize * 4;
                        if (iSize <= 0)
                        {
                            // bad record
                            return false;
                        }
                        else if (iSize > MAX_RECORD_SIZE)
                        {
                            // bad record
                            return false;
                        }

                        switch (ident)
                        {
                            case IdentType.Zone:
                            case IdentType.Event:
                            case IdentType.Data:
                            case IdentType.WaveData:
                            case IdentType.EndZone:
                                break;
                            default:
                                // bad record
                                return false;
                        }

                        nTest++;
                        current += iSize;
                    }

                    return true;
                }
            }
        }
    }
}
