/*
 * Creates instrument objects by name under a WinForms parent control and reads their properties,
 * returning the types through out parameters.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public interface IOwnerDrawInstrument
    {
        /// <summary>
        /// [Localizable(false)] marks nameOfObject as text that is not to be translated.
        /// </summary>
        object CreateInstrumentObject(Control parentControl, [Localizable(false)] string nameOfObject, out Type retType, object[] arguments);
        object GetObjectProperty(object obj, Type objType, string propertyName, out Type propertyType);
    }
}
