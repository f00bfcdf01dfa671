/*
 * Contract for a text box exposing its text and two error flags.
 */
using System.Windows;

namespace CalroVex.VelroLio.Controls
{
    public interface IScalarTextBox
    {
        string Text { get; set; }

        bool HasError { get; }
        bool HasErrorIgnoreVisibility { get; }
    }
}
