using System.Security.Permissions;
using CalroVex;
using CalroVex.Utils;
using CalroVex.Utils.PyThunk.Units;
using PublicInterfaces;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    /*This is an interface that an Instrument can also implement to
     * provide ParamSchemaName attribouted files.
     */
	/// <summary>
	/// Classsorting file names based on associated .PARM values
	/// </summary>
    public interface IProcRecord
    {
        /// <summary>
        /// Category the procedure record belongs to.
        /// </summary>
        ProcedureType ProcType
        {
            get;
        }
        int FormID
        {
            get;
        }
        string ProcName
        {
            get;
        }
        string SubName
        {
            get;
        }
        string TestName
        {
            get;
        }
        /// <summary>
        /// Records with Valid false should not be offered.
        /// </summary>
        bool Valid
        {
            get;
        }
    }
}
