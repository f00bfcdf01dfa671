using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.General;

namespace CalroVex.VelroLio.SupportClasses.ScalarWrappers
{
    /// <summary>
    /// List of scalar wrappers that views and view models also index by scalar name, as in
    /// ValidatableProperties["ProcedureOscAcqMode"].
    /// </summary>
    public class ScalarPropertyList<T> : List<T> where T : IScalarProperty
    {
        /// <summary>
        /// The wrapper whose scalar's definition has this name (compared without case, as the
        /// scalar manager does), or the default when none has.
        /// </summary>
        public T this[string name]
        {
            get
            {
                foreach (var item in this)
                {
                    var scalar = item?.ScalarReference;
                    if (scalar == null)
                    {
                        continue;
                    }

                    var definition = ScalarManager2.Instance.GetScalarDefinition(scalar.Id);
                    if (definition != null && string.Equals(definition.Name, name, StringComparison.OrdinalIgnoreCase))
                    {
                        return item;
                    }
                }

                return default(T);
            }
        }
    }
}
