/*
 * Extends the numeric validatable property with a list of doubles that callers can add to, remove
 * from, clear or replace as a whole.
 */
namespace CalroVex.VelroLio.SupportClasses.Validators
{
    using System.Collections.Generic;

    public interface IValidatablePropertyInclusions : IValidatableProperty
    {
        List<double> Inclusions { get; }

        void AddInclusion(double value);
        void RemoveInclusion(double value);
        void ClearInclusions();

        void SetInclusions(List<double> values);
    }
}
