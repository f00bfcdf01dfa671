/*
 * Holds one screen of the sample workflow as a value that cannot change after construction: gap,
 * title, instructions, image, action and a flag for applying the geometry gap. Equality compares
 * the cached hash codes first, then all six fields. A null matches only another null.
 */
using System;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;

namespace Trios.Bqr.TouchscreenLink.Handlers.SampleWorkflowScreenInformation
{
    /// <summary>
    /// A DTO/model to hold the information for screen that has been viewed in the sample workflow
    /// </summary>
    public class WorkflowScreenDTO : IEquatable<WorkflowScreenDTO>
    {
        /// <summary>
        /// Computed on the first GetHashCode call from all six properties; every setter is private
        /// and set only in the constructor, so it stays valid.
        /// </summary>
        private int?  _hashCode;

        public WorkflowScreenDTO(double? gap, string title, string instructions, string image, string action, bool applyGeometryGapValue)
        {
            Gap = gap;
            Title = title;
            Instructions = instructions;
            Image = image;
            Action = action;
            ApplyGeometryGapValue = applyGeometryGapValue;
        }

        public double? Gap { get; private set; }
        public string Title { get; private set; }
        public string Instructions { get; private set; }
        public string Image { get; private set; }
        public string Action { get; private set; }
        public bool ApplyGeometryGapValue { get; private set; }

        public bool Equals(WorkflowScreenDTO other)
        {
            // A mismatched hash ends the check early. After that, each field needs both values
            // null or an equal value. For example, Title null against Title "Gap" fails, and null
            // against null passes. String fields use ordinal, case-sensitive comparison. Gap uses
            // Nullable<double>.Equals, so 1.0 against null is false.
            return other != null && GetHashCode().Equals(other.GetHashCode()) && (
                (Gap == null && other.Gap == null || (Gap != null && Gap.Equals(other.Gap))) &&
                (Title == null && other.Title == null || (Title != null && Title.Equals(other.Title))) &&
                (Instructions == null && other.Instructions == null || (Instructions != null && Instructions.Equals(other.Instructions))) &&
                (Image == null && other.Image == null || (Image != null && Image.Equals(other.Image))) &&
                (Action == null && other.Action == null || (Action != null && Action.Equals(other.Action))) &&
                ApplyGeometryGapValue == other.ApplyGeometryGapValue);
        }

        public override bool Equals(object obj)
        {
            return obj is WorkflowScreenDTO info && Equals(info);
        }

        public override int GetHashCode()
        {
            // Includes ApplyGeometryGapValue, so two DTOs that differ only in the flag usually get
            // different hashes and fail fast in Equals.
            return _hashCode ?? (_hashCode = HashCodeHelper.Combine(Gap, Title, Instructions, Image, Action, ApplyGeometryGapValue)).Value;
        }

        public static bool operator ==(WorkflowScreenDTO leftSide, WorkflowScreenDTO rightSide)
        {
            return leftSide is null ? rightSide is null : leftSide.Equals(rightSide);
        }

        public static bool operator !=(WorkflowScreenDTO leftSide, WorkflowScreenDTO rightSide)
        {
            return !(leftSide == rightSide);
        }
    }
}
