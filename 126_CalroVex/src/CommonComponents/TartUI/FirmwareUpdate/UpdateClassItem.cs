using System;
using System.Globalization;
using CalroVex.CommonComponents.General;
using CalroVex.Rheology.ARES.G3.Firmware.FirmwareShared;

namespace CalroVex.CommonComponents.TartUI.FirmwareUpdate
{
    /// <summary>
    /// List entry for one firmware component. The progress fields change during an update and are
    /// locked because both the sync callbacks and painting read them.
    /// </summary>
    public sealed class UpdateClassItem : ICloneable, IEquatable<UpdateClassItem>
    {
        /// <summary>
        /// Creates a new instance with default values.
        /// </summary>
        /// <param name="firmwareComponentId">ID of the firmware component of the instrument that can be updated.</param>
        /// <param name="name">Name of the firmware component.</param>
        /// <param name="fileName">Name of the file that holds the firmware for the update.</param>
        /// <param name="newVersion">The version of the firmware contained in the update file.</param>
        /// <param name="currentVersion">The firmware that the instrument is currently running.</param>
        /// <param name="updateComponent"><see langword="true"/> to update the firmware component, <see langword="false"/> otherwise.</param>
        public UpdateClassItem(FirmwareComponents firmwareComponentId, string name, string fileName, string newVersion,
            string currentVersion, bool updateComponent)
        {
            FirmwareComponentId = firmwareComponentId;
            Name = name;
            FileName = fileName;
            NewVersion = newVersion;
            CurrentVersion = currentVersion;
            UpdateComponent = updateComponent;
            _percentComplete = 0;
            _updateCompleted = false;
            _lock = new object();
        }

        /// <summary>
        /// Gets the ID of the firmware component that can be updated.
        /// </summary>
        public FirmwareComponents FirmwareComponentId { get; private set; }

        /// <summary>
        /// Gets the name of the firmware component.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Gets the name of the file that holds the firmware for the update.
        /// </summary>
        public string FileName { get; private set; }

        /// <summary>
        /// Gets the firmware that the instrument is currently running.
        /// </summary>
        public string CurrentVersion { get; private set; }

        /// <summary>
        /// Gets the version of the firmware contained in the update file.
        /// </summary>
        public string NewVersion { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the firmware component should be updated.
        /// </summary>
        public bool UpdateComponent { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether updating the firwmware for the component has completed.
        /// </summary>
        public bool UpdateCompleted
        {
            get
            {
                lock (_lock)
                {
                    return _updateCompleted;
                }
            }

            set
            {
                lock (_lock)
                {
                    _updateCompleted = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the percentage of the progress of updating the firmware for the component.
        /// </summary>
        public int PercentComplete
        {
            get
            {
                lock(_lock)
                {
                    return _percentComplete;
                }
            }

            set
            {
                lock(_lock)
                {
                    // Clamped to 0..100, so e.g. 130 is stored as 100 and -5 as 0.
                    _percentComplete = Range(value, MIN_PERCENT_COMPLETE, MAX_PERCENT_COMPLETE);
                }
            }
        }

        /// <summary>
        /// Returns a string representation of this <see cref="UpdateClassItem"/> that contains the file name, the current version 
        /// and the new version.
        /// </summary>
        /// <returns>A string representation of this object.</returns>
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0}: {1} {2}: {3} {4}: {5}", nameof(Name), FileName, nameof(CurrentVersion), CurrentVersion, nameof(NewVersion), NewVersion);
        }

        /// <summary>
        /// Clones this <see cref="UpdateClassItem"/> instance.
        /// </summary>
        /// <returns>A shallow copy of this object.</returns>
        public object Clone()
        {
            // Progress is copied through the property setters, so it is clamped again.
            return new UpdateClassItem(FirmwareComponentId, Name, FileName, NewVersion, CurrentVersion, UpdateComponent)
            {
                PercentComplete = PercentComplete,
                UpdateCompleted = UpdateCompleted
            };
        }

        /// <summary>
        /// Compares this instance to the specified <see cref="obj"/>.
        /// </summary>
        /// <param name="obj">The object to compare to.</param>
        /// <returns><see langword="true"/> if the objects are equial; 
        /// <see langword="false"/> if the objects are not equal.</returns>
        public override bool Equals(object obj)
        {
            var other = obj as UpdateClassItem;

            return other != null && Equals(other);
        }
        
        /// <summary>
        /// Compares this instance to the specified <see cref="other"/>.
        /// </summary>
        /// <param name="other">The value to compare to.</param>
        /// <returns><see langword="true"/> if the objects are equial; 
        /// <see langword="false"/> if the objects are not equal.</returns>
        public bool Equals(UpdateClassItem other)
        {
            // Compares the cached hash codes first to rule out unequal items quickly. The hash
            // covers only the fields that never change, so it stays valid when progress changes.
            return other != null
                && GetHashCode().Equals(other.GetHashCode())
                && FirmwareComponentId.Equals(other.FirmwareComponentId)
                && ((Name == null && other.Name == null) || (Name?.Equals(other.Name) ?? false))
                && ((FileName == null && other.FileName == null) || (FileName?.Equals(other.FileName) ?? false))
                && ((CurrentVersion == null && other.CurrentVersion == null) || (CurrentVersion?.Equals(other.CurrentVersion) ?? false))
                && ((NewVersion == null && other.NewVersion == null) || (NewVersion?.Equals(other.NewVersion) ?? false))
                && UpdateComponent.Equals(other.UpdateComponent)
                && UpdateCompleted.Equals(other.UpdateCompleted)
                && PercentComplete.Equals(other.PercentComplete);
        }

        /// <summary>
        /// Returns the hash code for this <see cref="UpdateClassItem"/> instance.
        /// </summary>
        /// <returns>A 32-bit signed integer hash code.</returns>
        public override int GetHashCode()
        {
            // Computed on first use from the fields that never change, and never recomputed afterwards.
            return _hashCode ?? (_hashCode = HashCodeHelper.Combine(FirmwareComponentId, Name, FileName, CurrentVersion, NewVersion,
                       UpdateComponent)).Value;
        }

        /// <summary>
        /// Compares the two specified UpdateClassItem instances for sameness.
        /// </summary>
        /// <param name="leftSide">The left side equality argument.</param>
        /// <param name="rightSide">The right side equality argument.</param>
        /// <returns>True if the two UpdateClassItem instances are equal
        /// or both UpdateClassItem instances are null; otherwise false.</returns>
        public static bool operator ==(UpdateClassItem leftSide, UpdateClassItem rightSide)
        {
            // Casting to object avoids recursing into this operator for the null checks.
            return ((object) leftSide == null) ? ((object) rightSide == null) : leftSide.Equals(rightSide);
        }

        /// <summary>
        /// Compares the two specified UpdateClassItem instances for inequality.
        /// </summary>
        /// <param name="leftSide">The left side equality argument.</param>
        /// <param name="rightSide">The right side equality argument.</param>
        /// <returns>True if the two UpdateClassItem instances are not equal
        /// or one UpdateClassItem instance is null and the other is not;
        /// otherwise false.</returns>
        public static bool operator !=(UpdateClassItem leftSide, UpdateClassItem rightSide)
        {
            return !(leftSide == rightSide);
        }
        
        /// <summary>
        /// Clamps value between the bounds in either order: Range(7, 10, 0) and Range(7, 0, 10)
        /// both return 7, and Range(12, 0, 10) returns 10.
        /// </summary>
        public static T Range<T>(T value, T minValue, T maxValue) where T : IComparable
            => (minValue.CompareTo(maxValue) < 0) ? Max(Min(value, maxValue), minValue) : Max(Min(value, minValue), maxValue);

        /// <summary>
        /// Despite the parameter name, this returns the smaller of the two values.
        /// </summary>
        public static T Min<T>(T value, T minValue) where T : IComparable => value.CompareTo(minValue) > 0 ? minValue : value;

        /// <summary>
        /// Despite the parameter name, this returns the larger of the two values.
        /// </summary>
        public static T Max<T>(T value, T maxValue) where T : IComparable => value.CompareTo(maxValue) < 0 ? maxValue : value;

        private int? _hashCode = null;

        private readonly object _lock;

        /// <summary>
        /// Indicates whether this update is completed.
        /// </summary>
        private volatile bool _updateCompleted;

        /// <summary>
        /// The percentage of the progress of updating the firmware file to the component.
        /// </summary>
        private volatile int _percentComplete;

        public static readonly int MIN_PERCENT_COMPLETE = 0;

        public static readonly int MAX_PERCENT_COMPLETE = 100;

    }
}
