/*
 * Contract offering OK and Cancel commands plus a SaveChanges flag.
 */
using System.Windows.Input;

namespace CalroVex.VelroLio
{
    public interface ISupportOkCancel
    {
        ICommand OkButton { get; }
        ICommand CancelButton { get; }
        bool SaveChanges { get; }
    }
}
