using System;
using System.IO;

using CalroVex.CommonComponents.General.Properties;

using PublicInterfaces = CalroVex.Common.PublicInterfaces;

namespace CalroVex.CommonComponents.General.FastSerialization
{
    /// <summary>
    /// Helper for reading an object. This class declares the structure of the stream.
    /// </summary>
    public sealed class FastSerializationReadHelper2 : IFastSerializationReadHelper2
    {
        private readonly short _objectTypeId;
        private readonly byte _version;
        private readonly BinaryReader _reader;
        private readonly IFastSerializationLog _log;
        private readonly object _o;

        private int _thisByteCount;
        private long _startPosition;

        public FastSerializationReadHelper2(short objectTypeId, byte version, BinaryReader reader,
                                            IFastSerializationLog log, object o
            )
        {
            CheckParameter.ForNull(reader, "reader");
            _objectTypeId = objectTypeId;
            _version = version;
            _reader = reader;
            _log = log;
            _o = o;
        }


        public bool PreRead(out byte thisVersion, out int thisByteCount)
        {
            bool retVal = true;
            thisVersion = 0;
            thisByteCount = 0;

            // Object / Length / Version
            short checkNumber = _reader.ReadInt16();
            if (checkNumber != _objectTypeId)
            {
                _reader.BaseStream.Seek(-2, System.IO.SeekOrigin.Current);
                if (_log != null)
                {
                    _log.Add(FastSerializationResources.BadCheckNumber,
                             FastSerializationLogEventType.Error, _o);
                }
                retVal = false;
            }
            else
            {
                thisVersion = _reader.ReadByte();
                if (thisVersion < 1)
                {
                    // Version 0 is invalid.
                    if (_log != null)
                    {
                        _log.Add(FastSerializationResources.BadVersion, FastSerializationLogEventType.Error,
                                 _o);
                    }
                }
                else if (thisVersion > _version)
                {
                    if (_log != null)
                    {
                        if (!_log.ContainsText(FastSerializationResources.NewVersion))
                        {
                            _log.Add(FastSerializationResources.NewVersion,
                                     FastSerializationLogEventType.Note, _o);
                        }
                    }
                }

                _thisByteCount = _reader.ReadInt32();
                _startPosition = _reader.BaseStream.Position;
            }

            return retVal;
        }

        public void PostRead()
        {
            long endPosition = _reader.BaseStream.Position;

            long byteCount = endPosition - _startPosition;
            if (byteCount < _thisByteCount)
            {
                _reader.BaseStream.Seek(_thisByteCount - byteCount, System.IO.SeekOrigin.Current);
                if (_log != null)
                {
                    _log.Add(FastSerializationResources.ContentSkipped, FastSerializationLogEventType.Warning,
                             _o);
                }
            }

            short checkNumber = _reader.ReadInt16();
            if (checkNumber != 1)   // End of object
            {
                if (_log != null)
                {
                    _log.Add(FastSerializationResources.NoEndOfObject,
                             FastSerializationLogEventType.Error, _o);
                }
            }
        }
    }
}
