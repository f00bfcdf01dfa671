/*
 * Resolves a variable name to its id through ElectroForceOscDictionary at construction, records
 * whether it was found, and writes a trace line when it was not. ScaleValue applies a linear
 * transform whose scale is fixed at 1.0 and offset at 0.0, so it returns its input unchanged.
 * ToString returns the name as given.
 */
using System;
using System.Diagnostics;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.InstrumentElectroForce
{
    internal class VariableParser
    {
        public VariableParser(string varName)
        {
            _varName = varName;
            _scaleFactor = 1.0;
            _offsetFactor = 0.0;

            VarId = ElectroForceOscDictionary.Instance.GetId(_varName);
            // An empty id is treated as not found, so checkFound then traces the missing name.
            Found = (VarId != Guid.Empty);

            checkFound();
        }

        public bool Found { get; set; }

        public Guid VarId { get; set; }

        public Guid UnitsId { get; set; }

        public double ScaleValue(double x)
        {
            return _scaleFactor * x + _offsetFactor;
        }

        public override string ToString()
        {
            return _varName;
        }

        private void dump()
        {
            System.Diagnostics.Trace.WriteLine("Variable <" + _varName + "> id: " + VarId.ToString());
            if (Found)
            {
                CalroVex.CommonComponents.Variables.Variable var = VariablesManager.Instance.FindVariable(VarId);
                if (var != null)
                    System.Diagnostics.Trace.WriteLine("   Name: " + var.Name + " TypeId : " + var.TypeId);
                else
                    System.Diagnostics.Trace.WriteLine("  null variable");
            }
        }

        private void checkFound()
        {
            if (!Found)
            {
                System.Diagnostics.Trace.WriteLine("Missing variable <" + _varName + ">");
            }
        }

        private readonly string _varName;
        private readonly double _scaleFactor;
        private readonly double _offsetFactor;
    }
}
