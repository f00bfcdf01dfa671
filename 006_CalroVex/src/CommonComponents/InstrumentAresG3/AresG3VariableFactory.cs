namespace CalroVex.CommonComponents.InstrumentAresG3
{
    using CalroVex.CommonComponents.Variables;
    using CalroVex.Rheology.ARES.TartDBWrapperG3;
    /// <summary>
    /// Defines AresG3 Variable classes that are added to the variable manager/
    /// </summary>
    public class AresG3VariableFactory
    {
        /// <summary>
        /// Additional build method so we can slim down Hardware.BuildVariables, and extend its use to buildinig an array of scalars from the instruments.
        /// </summary>
        public static void BuildVariables()
        {
            // One variable is registered for each tart guid definition, so each call adds the
            // whole set again to the variable manager.
            foreach (TocGuidDef tgd in CalroVex.Rheology.ARES.TartDBWrapperG3.TocGuid.TartGuidID)
                VariablesManager.Instance.AddVariable(new AresG3TartVariable(tgd));
        }
    }
    
    /// <summary>
    /// Base class for the AresG3 Variables.
    /// </summary>
    public class AresG3TartVariable : Variable
    {
        /// <summary>
        /// Constructor for a variable built from a tart guid definition
        /// </summary>
        public AresG3TartVariable(TocGuidDef tgd)
        {
        }
    }
}
