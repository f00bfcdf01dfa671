/*
 * Contract for a validatable object with Enabled and Compatible flags that notifies errors and
 * changes and supports cloning, deep copying and disposal.
 */
namespace CalroVex.VelroLio.SupportClasses.Validators
{
    
    public interface IHPTGAGasEnableValidatableProperty : System.ComponentModel.INotifyDataErrorInfo, System.ICloneable,
        CalroVex.CommonComponents.General.IDeepCopyableFrom, System.IDisposable, System.ComponentModel.INotifyPropertyChanged
    {
        bool Enabled { get; set; }
        bool Compatible { get; set; }

        void ReValidate();
        string ValidText { get; }
    }
}
