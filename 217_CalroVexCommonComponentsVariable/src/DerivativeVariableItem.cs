using System;

namespace CalroVex.CommonComponents.Variables
{
    /// <summary>
    /// Informação sobre uma variável derivada
    /// </summary>
    internal class DerivativeVariableItem
    {
        /// <summary>
        /// Derivativa
        /// </summary>
        public DerivativeType Type
        {
            get;
            protected set;
        }

        /// <summary>
        /// Guid em y
        /// </summary>
        public Guid YVariable
        {
            get;
            protected set;
        }

        /// <summary>
        /// Guid em x
        /// </summary>
        public Guid XVariable
        {
            get;
            protected set;
        }

        /// <summary>
        /// Unidade
        /// </summary>
        public string Units
        {
            get;
            protected set;
        }

        /// <summary>
        /// Construtor geral
        /// </summary>
        /// <param name="type">derivativa</param>
        /// <param name="yVariable">variável em y</param>
        /// <param name="xVariable">variável em x</param>
        /// <param name="units">unidade</param>
        public DerivativeVariableItem(DerivativeType type, Guid yVariable, Guid xVariable, string units)
        {
            this.Type = type;
            this.YVariable = yVariable;
            this.XVariable = xVariable;
            this.Units = units;
        }

        /// <summary>
        /// Compara com outra instância
        /// </summary>
        /// <param name="obj">Objecto a comparar com</param>
        /// <returns>Um valor booleano</returns>
        public override bool Equals(object obj)
        {
            DerivativeVariableItem item = obj as DerivativeVariableItem;
            // Units take no part in equality; only type and the two variable ids count.
            return item != null && this.Type == item.Type && this.YVariable == item.YVariable && this.XVariable == item.XVariable;
        }

        /// <summary>
        /// Calculates the hash code of the instance
        /// </summary>
        /// <returns>Um valor inteiro</returns>
        public override int GetHashCode()
        {
            // Hash code uses the same fields as Equals, so equal items hash alike in sets or dictionary keys.
            return unchecked((this.Type.GetHashCode() * 397) ^ (this.YVariable.GetHashCode() * 31) ^ this.XVariable.GetHashCode());
        }
    }
}
