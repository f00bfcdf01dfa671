/*
 * Builds a status block whose SBParameters fields are each filled with a new, named value set at
 * construction. The constructor reflects over the public instance fields declared directly on
 * SBParameters, creates each field's value with its type's parameterless constructor, and for
 * TADoubleSet, TAIntSet, TABoolSet and TAStringSet fields sets the value's Name to the field name.
 * Any other field type throws NotImplementedException, so adding a field of another type to
 * SBParameters makes every StatusBlock construction fail.
 */
using System;
using CalroVex.XmlRpc.BaseInterface;
using System.Reflection;

namespace CalroVex.ThermalGeneral
{
	[Serializable]
    public class StatusBlock : ExperimentBase
    {
        public SBParameters StatusParameters;
        public StatusBlock()
        {
            StatusParameters = new SBParameters();
            // DeclaredOnly skips fields that SBParameters inherits, so those keep whatever its own
            // constructor gave them.
            FieldInfo[] fs = StatusParameters.GetType().GetFields( BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public);
            foreach (FieldInfo f in fs)
            {
                object o = Activator.CreateInstance(f.FieldType);
                // must set name here because we need it for reflection to connect
                // TAXmlRpcHelper.StatusBlock_TAToXml_TADoubleSet to se the  Value
                if (f.FieldType == typeof(TADoubleSet))
                {
                    TADoubleSet ds = o as TADoubleSet;
                    if (ds != null)
                    {
                        ds.Name = f.Name;
                    }
                }
                else if (f.FieldType == typeof(TAIntSet))
                {
                    TAIntSet ds = o as TAIntSet;
                    if (ds != null)
                    {
                        ds.Name = f.Name;
                    }
                }
                else if(f.FieldType == typeof(TABoolSet))
                {
                    TABoolSet ds = o as TABoolSet;
                    if (ds != null)
                    {
                        ds.Name = f.Name;
                    }
                }
                else if (f.FieldType == typeof(TAStringSet))
                {
                    TAStringSet ds = o as TAStringSet;
                    if (ds != null)
                    {
                        ds.Name = f.Name;
                    }
                }
                else
                {
                    throw new NotImplementedException(CalroVex.XmlRpc.Properties.Resources.StatusBlock_StatusBlock_The_data_type_has_not_been_implemented);
                }
                // The value is assigned only after its Name is set, so every stored set already
                // carries its field name.
                f.SetValue(StatusParameters, o);
            }
        }
    }
}
