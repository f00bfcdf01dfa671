using System;
using CalroVex.CommonComponents.Variables.Data;

namespace CalroVex.CommonComponents.Variables
{
    /// <summary>
    /// This class is used to store an individual derivative item.
    /// </summary>
    class DerivativeVariableItem
    {
        /// <summary>
        /// Type of derivative (Derivative, Second Derivative, Integral or Sensitivity).
        /// </summary>
        public DerivativeType Type { get; protected set; }
        
        /// <summary>
        /// Variable Id of Y variable.
        /// </summary>
        public Guid YVariable { get; protected set; }
        
        /// <summary>
        /// Variable Id of X variable.
        /// </summary>
        public Guid XVariable { get; protected set; }
       
        /// <summary>
        /// Units name of the derivative.
        /// </summary>
        public String Units { get; protected set; }

        /// <summary>
        /// Constructor for Derivative Variable Item.
        /// </summary>
        /// <param name="type"></param>
        /// <param name="yVariable"></param>
        /// <param name="xVariable"></param>
        /// <param name="units"></param>
        public DerivativeVariableItem(DerivativeType type, Guid yVariable, Guid xVariable, String units)
        {
            // Units are stored for display only.
            Type = type;
            YVariable = yVariable;
            XVariable = xVariable;
            Units = units;
        }

        /// <summary>
        /// True if two derivative variable item are equal.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool  Equals(object obj)
        {
            // Equality uses type, Y and X only, so items that differ just in units compare equal.
            DerivativeVariableItem inputObj = obj as DerivativeVariableItem;
            return (inputObj != null &&
                this.Type == inputObj.Type &&
                this.YVariable == inputObj.YVariable &&
                this.XVariable == inputObj.XVariable);
        }

        public override int GetHashCode()
        {
            // Hashes the fields Equals compares, so equal items hash alike.
            return unchecked((this.Type.GetHashCode() * 397) ^ (this.YVariable.GetHashCode() * 31) ^ this.XVariable.GetHashCode());
        }
    }

}
