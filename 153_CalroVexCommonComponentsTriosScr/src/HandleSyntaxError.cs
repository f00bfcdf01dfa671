/*
 * Shows an exception's message in a dialog titled "Python Syntax Error", through the form handler
 * from the running app's PyThunk interface factory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.Common.RenmeDor.PyThunk;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.TriosScripting
{
    class HandleSyntaxError
    {
        public static void HandleException(IPythonScriptHost host, Exception ex)
        {
            var messages = new List<string>() { ex.Message };

            FormHelper.DisplayException("Python Syntax Error", messages.ToArray());
        }

        protected static IFormHandler FormHelper
        {
            get
            {
                // Cast on every access, so an app that does not implement
                // IHasPyThunkInterfaceFactory throws InvalidCastException here.
                return ((IHasPyThunkInterfaceFactory)MainApp.App).PyThunkInterfaceFactory.FormHandler;
            }
        }
    }
}
