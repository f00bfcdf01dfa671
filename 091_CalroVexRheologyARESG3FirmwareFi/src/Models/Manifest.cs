using System;
using Immutable2;
using CalroVex.CommonComponents.General;
using CalroVex.Rheology.ARES.Common.InstrumentAres;

namespace CalroVex.Rheology.ARES.G3.Firmware.FirmwareShared.Models
{
    // This class is a firmware manifest that is fairly immutable.  This object provided a central means for storing
    // ARES firmware manifest information in a high performance model useful for comparison and validity extensions.
    public sealed class Manifest : IEquatable<Manifest>
    {
        /// <summary>
        /// The component dictionary is keyed by FirmwareComponents. It may be null, and null takes
        /// part in equality and hashing like any other value.
        /// </summary>
        public Manifest(INSTRUMENTID instrument, DateTime releaseDate, bool instrumentRebootRequired, uint version,
                        IImmutableDictionary<FirmwareComponents, FirmwareComponent> firmwareComponents)
        {
            Instrument = instrument;
            ReleaseDate = releaseDate;
            InstrumentRebootRequired = instrumentRebootRequired;
            // This is the manifest's own format version, separate from each component's four-part
            // Version.
            Version = version;
            FirmwareComponents = firmwareComponents;
        }

        public INSTRUMENTID Instrument { get; private set; }

        public DateTime ReleaseDate { get; private set; }

        public bool InstrumentRebootRequired { get; private set; }

        public uint Version { get; private set; }

        public IImmutableDictionary<FirmwareComponents, FirmwareComponent> FirmwareComponents { get; private set; }

        //***** Object and IEquatable<T> methodology *****

        #region IEqutable<T> Methodology

        public bool Equals(Manifest other)
        {
            // Two manifests are equal when the instrument, release date, reboot flag, version and
            // component dictionary all match. The dictionary comparison is left to the
            // dictionary's own Equals.
            return other != null &&
                   GetHashCode().Equals(other.GetHashCode()) &&
                   Instrument.Equals(other.Instrument) &&
                   ReleaseDate.Equals(other.ReleaseDate) &&
                   InstrumentRebootRequired.Equals(other.InstrumentRebootRequired) &&
                   Version.Equals(other.Version) &&
                   (FirmwareComponents == null && other.FirmwareComponents == null ||
                    FirmwareComponents?.Equals(other.FirmwareComponents) == true);
        }

        #endregion

        /// <summary>
        /// The cached hash assumes that no member is reassigned after construction.
        /// </summary>
        private int? _hashCode;
        //***** Object Helpers *****

        #region Object Helpers

        public override bool Equals(object obj) => obj is Manifest ? Equals((Manifest) obj) : false;

        public override int GetHashCode()
        {
            // Note: This code may need to be updated in the future as more members are added or removed in the class.

            _hashCode = _hashCode ?? HashCodeHelper.Combine(Instrument, ReleaseDate, InstrumentRebootRequired, Version, FirmwareComponents);
            return (int) _hashCode;
        }

        public static bool operator ==(Manifest leftSide, Manifest rightSide) => leftSide?.Equals(rightSide) ?? rightSide is null;

        public static bool operator !=(Manifest leftSide, Manifest rightSide) => !(leftSide == rightSide);

        #endregion
    }
}
