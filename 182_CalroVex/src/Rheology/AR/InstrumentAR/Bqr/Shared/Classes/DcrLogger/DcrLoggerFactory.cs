/*
 * Chooses a logger for a requesting type: an exact match on Type in the immutable map wins, and
 * otherwise the shared default logger is returned. The map and the default are both required to be
 * non-null at construction.
 */
using System;

using Immutable2;

using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Interfaces;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes.DcrLogger {
    public sealed class DcrLoggerFactory : IDcrLoggerFactory {
        private readonly IImmutableDictionary<Type, IDcrLogger> _typeLoggerExceptionMap;
        private readonly IDcrLogger                             _defaultLogger;
        private readonly object                                 _lock;

        public DcrLoggerFactory(IImmutableDictionary<Type, IDcrLogger> typeLoggerExceptionMap,
                                IDcrLogger defaultLogger) {
            _typeLoggerExceptionMap = typeLoggerExceptionMap.ThrowIfNull(nameof(typeLoggerExceptionMap));
            _defaultLogger          = defaultLogger.ThrowIfNull(nameof(defaultLogger));
            _lock                   = new object();
        }
        
        public IDcrLogger GetLogger(Type classType) {
            // The lookup matches the exact Type key only, so a derived class with no entry of its
            // own gets the default logger.
            return _typeLoggerExceptionMap.TryGet(classType, out var logger) ? logger : _defaultLogger;
        }
    }
}
