/*
 * Static helpers shared by the results handler. One pair runs a delegate on the main form's UI
 * thread. Others move values in and out of a Scalar, optionally through the owning variable's
 * display-unit conversion. The rest resolve variable short names to Guids, turn a string or object
 * array into a name list and then into an id list, and format a notification as text.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using TANotificationCenter;
using static CalroVex.Utils.MainApp;

namespace CalroVex.CommonComponents.ResultsHandler
{
    public class ProxyHelpers
    {
        /// <summary>
        /// Runs the delegate synchronously on the main form's thread and returns its result. It
        /// returns null when there is no main form, when the form has no controls, or when the call
        /// throws, because exceptions are swallowed here.
        /// </summary>
        public static Object InvokeForUIRtn(Delegate method, params object[] args)
        {
            Form form = App.MainForm;
            Object rtnObj = null;

            if (form != null && form.Controls.Count > 0)
            {
                try
                {
                    rtnObj = form.Invoke(method, args);
                }
                catch (Exception) { }
            }

            return rtnObj;
        }
        /// <summary>
        /// Queues the delegate without waiting. The returned object is the IAsyncResult from
        /// BeginInvoke, not the delegate's result, and it is null on the same conditions as
        /// InvokeForUIRtn.
        /// </summary>
        public static Object BeginInvokeForUIRtn(Delegate method, params object[] args)
        {
            Form form = App.MainForm;
            Object rtnObj = null;

            if (form != null && form.Controls.Count > 0)
            {
                try
                {
                    rtnObj = form.BeginInvoke(method, args);
                }
                catch (Exception) { }
            }

            return rtnObj;
        }

        public static Boolean setScalarValue(Scalar s, Object obj)
        {
            // Compares exact runtime types, so a boxed long or decimal returns false and leaves
            // the scalar unchanged. A null obj throws here.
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
        public static Boolean setScalarDisplayValue(Scalar s, Object obj)
        {
            if (s.IsNumeric)
            {
                // Get the actual value for non-text types
                double doubleVal = Double.NaN;
                // Unboxing must match the boxed type exactly. A boxed float passed for a non-int
                // numeric scalar throws InvalidCastException.
                if (s.StorageType == ValueStorageType.Int)
                    doubleVal = (int)obj;
                else
                    doubleVal = (double)obj;

                // If the variable is not registered, obj keeps the value as passed and is stored
                // without unit conversion.
                Variable v = VariablesManager.Instance.FindVariable(s.VariableId);
                if (v != null)
                    obj = v.ConvertFromDisplay(doubleVal, (App as IVariablesApp).VariablesHandler.VariablePreferences, null);
            }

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

        public static Object getScalarValue(Scalar s)
        {
            switch (s.StorageType)
            {
#pragma warning disable 618 // The [obsolete] in the Scalar Type enum wants to force you to use the Get methods (GetInt, GetFloat, ...) rather than this Type. The problem is that we are the only one translating sometimes.
                // Each case boxes the scalar's native type, so callers get an int, float, double
                // or string object. Other storage types fall back to the numeric value.
                case ValueStorageType.Int:
                    return s.GetInt();
                case ValueStorageType.Float:
                    return s.GetFloat();
                case ValueStorageType.Double:
                    return s.GetDouble();
                case ValueStorageType.String:
                    return s.GetString();
                default:
                    return s.GetNumericValue();
#pragma warning restore 618
            }
        }

        public static Object getScalarDisplayValue(Scalar s)
        {
            if (s.IsNumeric)
            {
                double doubleVal = Double.NaN;
                // Non-int storage types are converted to double, whatever their boxed type.
                if (s.StorageType == ValueStorageType.Int)
                    doubleVal = (int)getScalarValue(s);
                else
                    doubleVal = Convert.ToDouble(getScalarValue(s));
                Variable v = VariablesManager.Instance.FindVariable(s.VariableId);
                // With no registered variable, the raw stored number is returned unconverted.
                return (v != null) ? v.ConvertToDisplay(doubleVal, (App as IVariablesApp).VariablesHandler.VariablePreferences, null) : doubleVal;
            }
            else
                return getScalarValue(s);
        }

        public static Guid GetVariableIdFromShortName(String shortName)
        {
            // first try an exact shortname match
            VariableCollection ids = VariablesManager.Instance.FindVariableExactMatchingShortName(shortName, VariablesManager.IgnoreCase.True, VariablesManager.IgnoreUserDefinedVariables.True);
            // An exact match counts only when it is unique. Two or more exact hits fall through to
            // the broader name search below.
            if (ids.Count == 1)
                return ids.VariableIds[0].Id;
            else
            {
                // look for any name match
                ids = VariablesManager.Instance.FindVariableAnyMatchingName(shortName, true);
                // The broader search may match several variables, and the first one is taken.
                if (ids.Count > 0)
                    return ids.VariableIds[0].Id;
                else
                {
                    // no match found
                    System.Diagnostics.Debug.Assert(false);
                    // Debug builds stop on the assert. Release builds return Guid.Empty, which
                    // BuildVarGuidList filters out.
                    return Guid.Empty;
                }
            }
        }

        public static List<String> BuildVarStringList(Object obj)
        {
            List<String> varList = new List<String>();
            if (obj != null)
            {
                Type t = obj.GetType();
                if (t == typeof(string))
                    varList.Add(obj.ToString());
                else if (t == typeof(Object[]))
                {
                    Object[] arrayObj = obj as Object[];
                    foreach (Object o in arrayObj)
                        varList.Add(o.ToString());
                }
            }

            return varList;
        }

        public static List<Guid> BuildVarGuidList(List<String> varList)
        {
            List<Guid> guidList = new List<Guid>();
            foreach (String s in varList)
            {
                Guid id = GetVariableIdFromShortName(s);
                // Names that do not resolve are dropped, so the result can be shorter than varList
                // and positions may not line up.
                if (id != Guid.Empty)
                    guidList.Add(id);
            }

            return guidList;
        }

        /// <summary>
        /// Produces one line per field: the name, then the sender if present, then the string info
        /// pairs, then the object info pairs. A null value in infoEx throws on ToString.
        /// </summary>
        public static String BuildNotificationDictString(INotification note)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.AppendLine("Name: " + note.name);
            if (note.sender != null)
                sb.AppendLine("Sender: " + note.sender.ToString());

            if (note.info != null)
            {
                foreach (KeyValuePair<String, String> kp in note.info)
                    sb.AppendLine(kp.Key + " : " + kp.Value);
            }

            if (note.infoEx != null)
            {
                foreach (KeyValuePair<String, Object> kp in note.infoEx)
                    sb.AppendLine(kp.Key + " : " + kp.Value.ToString());
            }

            return sb.ToString();
        }
    }
}
