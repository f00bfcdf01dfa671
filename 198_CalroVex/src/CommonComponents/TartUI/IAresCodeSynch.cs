using System.Collections.Generic;
using CalroVex.AresLink;
using TartDBWrapper = CalroVex.AresLink.TartDBWrapper;

namespace CalroVex.CommonComponents.TartUI
{
	/// <summary>
	/// These are used to help the synch state flow smoothly with proper notification.
	/// </summary>
	public interface IAresCodeSynch
	{
		/// <summary>
		/// Current stage of the synch flow; see SynchState for the possible stages.
		/// </summary>
		SynchState SynchStatus { get; set; }

		void RefreshStatus();

		int PICUpdateCount { get; set; }
		/// <summary>
		/// PICUpdateCount is kept beside this call so callers can track how many PIC updates have
		/// run.
		/// </summary>
		void DoPICUpdate();
		void DoKernelUpdate();
		List<UpdateClassItem> UpdateList { get; }
		void NotifyMsg();

		/// <summary>
		/// Main upload function for file copies.
		/// </summary>
		/// <param name="fileName"></param>
		/// <returns></returns>
		bool UploadFile( string fileName );


		/// <summary>
		/// Upload and validate one (1) file
		/// Used for full destructive updates (destructive on instruments).
		/// </summary>
		/// <param name="fileName">Full path to source file</param>
		/// <returns>Synch status of the file</returns>
		TartDBWrapper.FileSynchStatus ValidateFile( string fileName );

		void FlushTempFiles();


		/// <summary>
		/// Indicates the message indicating synch activity on a full copy/flush.
		/// </summary>
		/// <returns>Message for UI</returns>
		string SynStateMsg { get; }
	}
}
