using System.Collections.Generic;
using CalroVex.Rheology.ARES.TartDBWrapperG3;
using CalroVex.ISLCode.BinOp;

namespace CalroVex.CommonComponents.TartUI.G3.CodeWrapper
{
    /// <summary>
    /// Interface for Tart based codewrapping system
    /// </summary>
    public interface ITartCodeWrapper : ICodeWrapper
    {
        /// <summary>
        /// The database this wrapper reads its programs from.
        /// </summary>
        ISuperTartDB Tart
        {
            get;
        }

        /// <summary>
        /// Gets a list of names of programs
        /// </summary>
        IList<string> ProgNames
        {
            get;
        }

        /// <summary>
        /// Sets and gets the base register based
        /// </summary>
        int BaseReg
        {
            // Changing the base register changes which program ActiveProgName points to.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets he active program name (Base register based)
        /// </summary>
        string ActiveProgName
        {
            // Follows BaseReg, so setting one affects the other.
            get;
            set;
        }

        /// <summary>
        /// Call to set the bin ops of the exterior editor.  THIS WRAPPER WILL USE THE LIST.  MAY GET CONFUSING IF YOU ARE
        /// In Serialize mode and not Run mode!
        /// </summary>
        IBinOpList ProgOps
        {
            // The wrapper works on the list it is given rather than its own, so the caller has to
            // keep it valid.
            get;
            set;
        }

        /// <summary>
        /// Call to set a selected bin op that the container is pointed at.  THIS WRAPPER WILL USE THE SINGLE BIN OP!
        /// </summary>
        IBinOp SelectedOp
        {
            get;
            set;
        } 
        /// <summary>
        /// Raised when the login status for the database changes.
        /// </summary>
        event TartCodeWrapper.TartLoginStatusChng OnTartLoginChange;


        // Run mode? : true run mode, false means not
        bool DebugFlag
        {
            get; 
            set;
        }

        /// <summary>
        /// Command action
        /// </summary>
        /// <param name="id"></param>
        bool HandleCmd(TartCodeWrapDebugCmdId id);

        /// for the handle cmd on the code window and remote panel debug cmds
        bool CmdStop();
        bool CmdRun();
        bool CmdPause();
        bool CmdStep();
        bool CmdSetBkPoint();
        bool CmdUpload();
        bool CmdDownload();
        bool CmdFlush();
        /// <summary>
        /// Call this right after the wrapper is created to put it in the default debug state.
        /// </summary>
        bool CmdStopRemote();  // used right after cw creation to set default debug state
        bool CmdRunRemote();
        bool CmdPauseRemote();
        bool CmdStepRemote();
        bool CmdSetBkPointRemote();
        /// <summary>
        /// Needed when reprogramming.
        /// </summary>
        bool CmdDumpTrace();   //added for Phoenix, needed for reprogram

    }
}
