/*
 * Converts an end-of-test procedure step by stamping only the common G3 instrument and version
 * scalars onto its bucket. The end-of-test type given to the constructor changes no values and is
 * used only as the reported ramp type name.
 */
using AresG2ToG3ProcedureConverter.XmlObjects;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils.AresG2ProcToG3;
using CalroVex.Utils.AresG2ToG3ProcedureStepConverters;

namespace AresG2ToG3ProcedureConverter.ProcedureTypeConverters
{
    public class EndOfTestStepTypeConverter : BaseProcedureTypeConverter 
    {
        public EndOfTestStepTypeConverter(EndOfTestType testType)
        {  
            _testType = testType;
        }
        public override string GetRampType()
        {
             return _testType.ToString();
        }
        public override bool Convert(ScalarBucket sb)
        {
            try
            {
                AddAndSetCommonG3Scalars(sb);
                return true;
            }
            catch (System.Exception ex)
            {
                // Any exception from the scalar updates is caught and reported as false. Scalars
                // written before the failure stay as they were set.
                return false;
            }
        }
        EndOfTestType _testType;
    }
}
