/*
 * An immutable result line holding a name, a three-state success flag, a minimum, maximum and
 * actual value, a decimal count and a unit, compared by value. Equals rejects on a cached hash
 * mismatch before checking every field, and == and != build on it with two nulls counted equal.
 */
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;
using System;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Models.BqrMethod.MethodResults
{
    /// <summary>
    /// Inheriting from an <see cref="IEquatable{T}"/> is intended to simplify equality comparisons.
    /// It also gives a bit of a performance advantage if the value type honours the IEquatable interface.
    /// </summary>
    public sealed class ResultModel : IEquatable<ResultModel>
    {        
        public ResultModel(string name, bool? isSuccess, double minimumValue, double maximumValue, double actualValue, int numberOfDecimals, string unit)
        {
            Name = name;
            IsSuccess = isSuccess;
            MinimumValue = minimumValue;
            MaximumValue = maximumValue;
            ActualValue = actualValue;
            NumberOfDecimals = numberOfDecimals;
            Unit = unit;
        }

        public string Name { get; private set; }
        /// <summary>
        /// Null is a third state apart from true and false, and equality treats two nulls as equal.
        /// </summary>
        public bool? IsSuccess { get; private set; }
        public double MinimumValue { get; private set; }
        public double MaximumValue { get; private set; }
        public double ActualValue { get; private set; }
        public int NumberOfDecimals { get; private set; }
        public string Unit { get; private set; }

        /// <summary>
        /// Compares HashCodes to determine equality between objects.
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public bool Equals(ResultModel other)
        {
            // double.Equals, unlike ==, counts NaN as equal to NaN, so two results whose actual
            // value is NaN still match; strings compare ordinally, with null matching only null.
            return (object)other != null &&
                GetHashCode().Equals(other.GetHashCode()) &&
                (Name == null && other.Name == null || Name?.Equals(other.Name) == true) &&
                IsSuccess.Equals(other.IsSuccess) &&
                MinimumValue.Equals(other.MinimumValue) &&
                MaximumValue.Equals(other.MaximumValue) &&
                ActualValue.Equals(other.ActualValue) &&
                NumberOfDecimals.Equals(other.NumberOfDecimals) &&
                (Unit == null && other.Unit == null || Unit?.Equals(other.Unit) == true);
        }

        public override bool Equals(object obj)
        {
            return obj is ResultModel comparisonObject && Equals(comparisonObject);
        }

        /// <summary>
        /// Cached after the first call; all seven fields are set only in the constructor, so the
        /// value stays correct.
        /// </summary>
        private int? _hashCode;
        
        public override int GetHashCode()
        {
            _hashCode = _hashCode ?? HashCodeHelper.Combine(Name, IsSuccess, MinimumValue, MaximumValue, ActualValue, NumberOfDecimals, Unit);
            return _hashCode.Value;
        }

        public static bool operator ==(ResultModel leftSide, ResultModel rightSide)
        {
            // Object casts avoid calling this operator again while testing for null.
            return (object)leftSide == null ? (object)rightSide == null : leftSide.Equals(rightSide);
        }

        public static bool operator !=(ResultModel leftSide, ResultModel rightSide)
        {
            return !(leftSide == rightSide);
        }
    }
}
