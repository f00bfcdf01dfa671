using System.Windows;

namespace CalroVex.CommonComponents.FormHelper
{
    /// <summary>
    /// An element of a WPF scalar form whose value is out of range: the element, the name of its
    /// scalar and the text giving the allowed range.
    /// </summary>
    public class WPFScalarFormErrorData
    {
        public WPFScalarFormErrorData(FrameworkElement element, string name, string message)
        {
            Element = element;
            Name = name;
            Message = message;
        }

        public FrameworkElement Element { get; }

        public string Name { get; }

        public string Message { get; }
    }
}
