using System;
using Immutable2;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Models.BqrMethod;

namespace Trios.Bqr.TouchscreenLink.Handlers.MethodWorkflowInformation
{
    /// <summary>
    /// Encapsulates all the geometry metric of MethodWorkflowInformationRequest
    /// </summary>
    public sealed class GeometryInformationDTO : IEquatable<GeometryInformationDTO>
    {
        /// <summary>
        /// Cached on the first GetHashCode call; all the properties that feed it are set only in
        /// the constructor.
        /// </summary>
        private int? _hashCode;
        /// <summary>
        /// Initializes a new instance of the <see cref="GeometryInformationDTO"/> class.
        /// </summary>
        /// <param name="isCorrect"></param>
        /// <param name="geometry"></param>
        /// <param name="geometryImageId"></param>
        /// <param name="geometryGap"></param>
        /// <param name="trimGap"></param>
        /// <param name="backoffDistance"></param>
        public GeometryInformationDTO(bool isCorrect, IImmutableDictionary<GeometryValidationItem, String> geometry, String geometryImageId, double geometryGap, double trimGap, double backoffDistance)
        {
            IsCorrect = isCorrect;
            // The dictionary reference is stored as given. Equality below relies on the
            // dictionary's own Equals, which may be reference equality.
            Geometry = geometry;
            GeometryImageId = geometryImageId;
            GeometryGap = geometryGap;
            TrimGap = trimGap;
            BackoffDistance = backoffDistance;
        }
        
        /// <summary>
        /// IsCorrect
        /// </summary>
        public bool IsCorrect{get; private set;}
        /// <summary>
        /// Geometry
        /// </summary>
        public IImmutableDictionary<GeometryValidationItem, string> Geometry{get; private set;}

        /// <summary>
        /// GeometryImageId
        /// </summary>
        public String GeometryImageId{get; private set;}
        /// <summary>
        /// GeometryGap
        /// </summary>
        public double GeometryGap{get; private set;}
        /// <summary>
        /// TrimGap
        /// </summary>
        public double TrimGap{get; private set;}
        /// <summary>
        /// BackoffDistance
        /// </summary>
        public double BackoffDistance{get; private set;}
        
        /// <inheritdoc />
        public bool Equals(GeometryInformationDTO other) => other != null
                                                   && GetHashCode().Equals(other.GetHashCode())
                                                   && IsCorrect.Equals(other.IsCorrect)
                                                   && (Geometry == null && other.Geometry == null || Geometry?.Equals(other.Geometry) == true)
                                                   && (GeometryImageId == null && other.GeometryImageId == null || GeometryImageId?.Equals(other.GeometryImageId) == true);
        /// <inheritdoc />
        public override bool Equals(object obj) => obj is GeometryInformationDTO geometryInformationDTO
                                             && Equals(geometryInformationDTO);

        /// <inheritdoc />
        public override int GetHashCode() => _hashCode ??= HashCodeHelper.Combine(
            IsCorrect,
            Geometry,
            GeometryImageId
        );
        
        /// <summary>
        /// Pre-defined equality operator
        /// </summary>
        /// <param name="leftSide"></param>
        /// <param name="rightSide"></param>
        /// <returns></returns>
        public static bool operator ==(GeometryInformationDTO leftSide, GeometryInformationDTO rightSide) => ReferenceEquals(leftSide, null) 
            ? ReferenceEquals(rightSide, null) 
            : leftSide.Equals(rightSide);

        /// <summary>
        /// Pre-defined inequality operator
        /// </summary>
        /// <param name="leftSide"></param>
        /// <param name="rightSide"></param>
        /// <returns></returns>
        public static bool operator !=(GeometryInformationDTO leftSide, GeometryInformationDTO rightSide) => !(leftSide == rightSide);      
    }
    /// <summary>
    /// Encapsulates all the metric of MethodWorkflowInformationRequest 
    /// </summary>
    public sealed class MethodWorkflowInformationDTO : IEquatable<MethodWorkflowInformationDTO>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MethodWorkflowInformationDTO"/> class.
        /// </summary>
        /// <param name="geometry"></param>
        /// <param name="needsCalibration"></param>
        /// <param name="isHighTemperature"></param>
        public MethodWorkflowInformationDTO(GeometryInformationDTO geometry, bool needsCalibration, bool isHighTemperature)
        {
            // Geometry may be null here; Equals handles a null Geometry.
            Geometry = geometry;
            NeedsCalibration = needsCalibration;
            IsHighTemperature = isHighTemperature;
        }
        /// <summary>
        /// Cached hash; it combines the hash of Geometry, which is itself cached, plus the two
        /// flags.
        /// </summary>
        private int? _hashCode;
        /// <summary>
        /// Geometry
        /// </summary>
        public GeometryInformationDTO Geometry { get; private set;}
        
        /// <summary>
        /// NeedsCalibration
        /// </summary>
        public bool NeedsCalibration { get; private set;}
        /// <summary>
        /// IsHighTemperature
        /// </summary>
        public bool IsHighTemperature { get; private set;}
        
        /// <inheritdoc />
        public bool Equals(MethodWorkflowInformationDTO other) => other != null
                                                        && GetHashCode().Equals(other.GetHashCode())
                                                        && (Geometry == null && other.Geometry == null || Geometry?.Equals(other.Geometry) == true)
                                                        && NeedsCalibration.Equals(other.NeedsCalibration)
                                                        && IsHighTemperature.Equals(other.IsHighTemperature);
        /// <inheritdoc />
        public override bool Equals(object obj) => obj is MethodWorkflowInformationDTO methodWorkflowInformationDTO
                                             && Equals(methodWorkflowInformationDTO);

        /// <inheritdoc />
        public override int GetHashCode() => _hashCode ??= HashCodeHelper.Combine(
            Geometry,
            NeedsCalibration,
            IsHighTemperature
        );
        
        /// <summary>
        /// Pre-defined equality operator
        /// </summary>
        /// <param name="leftSide"></param>
        /// <param name="rightSide"></param>
        /// <returns></returns>
        public static bool operator ==(MethodWorkflowInformationDTO leftSide, MethodWorkflowInformationDTO rightSide) => ReferenceEquals(leftSide, null) 
            ? ReferenceEquals(rightSide, null) 
            : leftSide.Equals(rightSide);

        /// <summary>
        /// Pre-defined inequality operator
        /// </summary>
        /// <param name="leftSide"></param>
        /// <param name="rightSide"></param>
        /// <returns></returns>
        public static bool operator !=(MethodWorkflowInformationDTO leftSide, MethodWorkflowInformationDTO rightSide) => !(leftSide == rightSide);      
    }
}
