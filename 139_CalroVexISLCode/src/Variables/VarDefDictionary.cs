using System.Collections.Generic;

namespace CalroVex.ISLCode.Variables
{
    /// <summary>
    /// A named ISL variable and the register that holds it.
    /// </summary>
    public class VarDef
    {
        public VarDef(string name, int regID)
        {
            Name = name;
            RegID = regID;
        }

        public string Name { get; }
        public int RegID { get; }
    }

    /// <summary>
    /// ISL variable definitions by name.
    /// </summary>
    public interface IVarDefDictionary : IDictionary<string, VarDef>
    {
    }

    public class VarDefDictionary : Dictionary<string, VarDef>, IVarDefDictionary
    {
    }
}
