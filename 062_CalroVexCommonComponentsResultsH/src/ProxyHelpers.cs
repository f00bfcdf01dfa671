using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using static CalroVex.Utils.MainApp;

using System;
using System.Collections.Generic;
using TANotificationCenter;
using CalroVex.Common.RenmeDor;


namespace CalroVex.CommonComponents.ResultsHandler
{
    /// <summary>
    /// A set of static methods to help identify and validate data values.
    /// Intended mainly for plug-ins and components whose data sources are unknown.
    /// </summary>
    public class ProxyHelpers
    {
        #region Static Methods

        /// <summary>
        /// Invokes the given method for the main window application.
        /// </summary>
        /// <param name="method"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public static object InvokeForUIRtn(Delegate method, params object[] args)
        {
            // Returns null if there is no main form, the form has no child controls, or Invoke
            // throws. A null result therefore cannot be told apart from a delegate that returned
            // null.
            object retVal = null;
            System.Windows.Forms.Form mainform = App.MainForm as System.Windows.Forms.Form;

            if (mainform != null && mainform.Controls.Count > 0)
            {
                try
                {
                    // Invoke blocks until the delegate has run on the UI thread. Exceptions thrown
                    // by the delegate are swallowed here.
                    retVal = mainform.Invoke(method, args);
                }
                catch (Exception)
                {}
            }

            return retVal;
        }

        /// <summary>
        /// Invokes the given method for the main window application.
        /// </summary>
        /// <param name="method"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public static object BeginInvokeForUIRtn(Delegate method, params object[] args)
        {
            // On success this returns the IAsyncResult from BeginInvoke, not the delegate's
            // result. It returns null under the same conditions as InvokeForUIRtn.
            object retVal = null;
            System.Windows.Forms.Form mainform = App.MainForm as System.Windows.Forms.Form;

            if (mainform != null && mainform.Controls.Count > 0)
            {
                try
                {
                    retVal = mainform.BeginInvoke(method, args);
                }
                catch (Exception)
                { }
            }

            return retVal;
        }

        /// <summary>
        /// Sets the given data value to the data type specified in the object. 
        /// Fails if the object type is indeterminate or not supported.
        /// </summary>
        /// <param name="s"></param>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static bool setScalarValue(Scalar s, object obj)
        {
            // Types are matched exactly. A boxed long, short, decimal or bool returns false, and a
            // null obj throws at GetType.
            Type t = obj.GetType();
            if (t == typeof(double))
                s.SetValue((double)obj);
            else if (t == typeof(float))
                s.SetValue((float)obj);
            else if (t == typeof(int))
                s.SetValue((int)obj);
            else if (t == typeof(string))
                s.SetValue((string)obj);
            else
                return false;
            return true;
        }

        /// <summary>
        /// Sets the given data display value.  Interpretation is the same as for "setScalarValue",
        /// but the data is assumed to be given in display units.
        /// </summary>
        /// <param name="s"></param>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static bool setScalarDisplayValue(Scalar s, object obj)
        {
            // The input must be a boxed int when storage is Int and a boxed double otherwise. Any
            // other boxed type throws InvalidCastException on unboxing.
            if (s.IsNumeric)
            {
                double data = double.NaN;
                if (s.StorageType == ValueStorageType.Int)
                    data = (int)obj;
                else
                    data = (double)obj;

                // If no variable is registered for the id, obj keeps the caller's value
                // unconverted.
                Variable v = VariablesManager.Instance.FindVariable(s.VariableId);
                if (v != null)
                    obj = v.ConvertFromDisplay(data, (CalroVex.Utils.MainApp.App as IVariablesApp)
                                                        .VariablesHandler.VariablePreferences, null);
            }

            // If a conversion happened, obj now holds whatever ConvertFromDisplay returned, and
            // this type dispatch decides whether it can be stored.
            Type t = obj.GetType();
            if (t == typeof(double))
                s.SetValue((double)obj);
            else if (t == typeof(float))
                s.SetValue((float)obj);
            else if (t == typeof(int))
                s.SetValue((int)obj);
            else if (t == typeof(string))
                s.SetValue((string)obj);
            else
                return false;
            return true;
        }

        /// <summary>
        /// Returns the data value of the object, boxed.
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static object getScalarValue(Scalar s)
        {
            // Storage types not listed here fall back to the numeric value.
            switch (s.StorageType)
            {
                case ValueStorageType.Int:
                    return s.GetInt();
                case ValueStorageType.Float:
                    return s.GetFloat();
                case ValueStorageType.Double:
                    return s.GetDouble();
                case ValueStorageType.String:
                    return s.GetString();
            }
            return s.GetNumericValue();
        }

        /// <summary>
        /// Returns the value of the object, suitable for display
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static object getScalarDisplayValue(Scalar s)
        {
            if (s.IsNumeric)
            {
                double data = double.NaN;
                if (s.StorageType == ValueStorageType.Int)
                    data = (int)getScalarValue(s);
                else
                    data = Convert.ToDouble(getScalarValue(s));

                // Without a registered variable, the raw value is returned as a double, and an Int
                // is widened.
                Variable v = VariablesManager.Instance.FindVariable(s.VariableId);
                return v != null ?
                    v.ConvertToDisplay(data, (CalroVex.Utils.MainApp.App as IVariablesApp)
                                                        .VariablesHandler.VariablePreferences, null)
                        : data;
            }
            else
                return getScalarValue(s);
        }

        /// <summary>
        /// Looks-up and returns the registered variable Id for a variable whose name is given.
        /// </summary>
        /// <param name="shortName"></param>
        /// <returns></returns>
        public static Guid GetVariableIdFromShortName(string shortName)
        {
            // A short-name match counts only if it is unique, is case-insensitive and excludes
            // user-defined variables. No match or several matches fall through to a full-name
            // lookup, which takes the first hit. Guid.Empty means neither lookup found anything.
            VariableCollection matches = VariablesManager.Instance.FindVariableExactMatchingShortName(
                                                shortName, 
                                                VariablesManager.IgnoreCase.Yes, 
                                                VariablesManager.IgnoreUserDefinedVariables.Yes);
            if (matches.Count == 1)
                return matches.VariableIds[0];
            else
            {
                matches = VariablesManager.Instance.FindVariableExactMatchingName(shortName, true);
                if (matches.Count > 0)
                    return matches.VariableIds[0];
            }

            return Guid.Empty;
        }

        /// <summary>
        /// Returns, as a list, all the items given in rhe "obj" parameter.  
        /// Items should be strings or arrays of strings.  If the parameter represents a variable ID,
        /// then strings need to be the variable short names.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static List<string> BuildVarStringList(object obj)
        {
            var varList = new List<string>();
            if (obj != null)
            {
                Type t = obj.GetType();
                // The exact type must be string or object[]. A string[] is a different type and
                // yields an empty list, and a null element inside object[] throws at ToString.
                if (t == typeof(string))
                    varList.Add(obj.ToString());
                else if (t == typeof(object[]))
                {
                    var data = obj as object[];
                    foreach (var item in data)
                        varList.Add(item.ToString());
                }
            }
            return varList;
        }

        /// <summary>
        /// Looks up the list of given strings and returns a list of associated variable Ids.
        /// Item strings are expected to be variable short name strings.
        /// </summary>
        /// <param name="varList"></param>
        /// <returns></returns>
        public static List<Guid> BuildVarGuidList(List<string> varList)
        {
            var retVal = new List<Guid>();
            // Names that do not resolve are dropped silently, so the result can be shorter than
            // varList and positions do not line up.
            foreach (string item in varList)
            {
                Guid id = GetVariableIdFromShortName(item);
                if (id != Guid.Empty)
                    retVal.Add(id);
            }
            return retVal;
        }

        /// <summary>
        /// Builds a list of dictionary objects into a string.  Mostly intended for error-reporting in catch-blocks
        /// where the notification dictionary contains an exception as part of its parameters. The dictionary name
        /// and sender name are also writen to the string.
        /// </summary>
        /// <param name="note"></param>
        /// <returns></returns>
        public static string BuildNotificationDictString(INotification note)
        {
            var builder = new System.Text.StringBuilder();
            // Values in info are concatenated, so a null value prints as empty. Values in infoEx
            // call ToString, so a null value there throws.
            builder.AppendLine("Name: " + note.name);
            if (note.sender != null)
                builder.AppendLine("Sender: " + note.sender.ToString());

            if (note.info != null)
            {
                foreach (var item in note.info)
                    builder.AppendLine(item.Key + " : " + item.Value);
            }    
            if (note.infoEx != null)
            {
                foreach (var item in note.infoEx)
                    builder.AppendLine(item.Key + " : " + item.Value.ToString());
            }    

            return builder.ToString();
        }

        #endregion
    }
}
