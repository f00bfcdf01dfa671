/*
 * Contract for a validatable numeric property held as both text and a double, bounded by MinValue
 * and MaxValue, that notifies errors and changes and supports cloning, deep copying and disposal.
 */
namespace CalroVex.VelroLio.SupportClasses.Validators
{
    public interface IValidatableProperty : System.ComponentModel.INotifyDataErrorInfo, System.ICloneable,
        CalroVex.CommonComponents.General.IDeepCopyableFrom, System.IDisposable, System.ComponentModel.INotifyPropertyChanged
    {
        string Value { get; set; }
        double DoubleValue { get; set; }
        
        double MaxValue { get; set; }
        double MinValue { get; set; }

        void ReValidate();

        int Precision { get; set; }
        string ValidRangeText { get; }
        bool FormatValue { get; set; }
    }
}
