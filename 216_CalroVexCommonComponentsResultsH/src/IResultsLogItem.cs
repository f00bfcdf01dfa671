using System;

namespace CalroVex.CommonComponents.ResultsHandler
{
	/// <summary>
    /// A software run log event.
	/// </summary>
	public interface IResultsLogItem
	{
        /// <summary>
        /// The item type and message code are narrow (byte and ushort), so codes must fit those
        /// ranges when stored.
        /// </summary>
        byte ItemType { get; set; }
        ushort MessageCode { get; set; }
        string Message { get; set; }
        DateTime Time { get; set; }
        string UserID { get; set; }
        /// <summary>
        /// AnalysisId is set only when the record was added with an analysis id; otherwise it may
        /// be empty or null.
        /// </summary>
        string AnalysisId { get; set; }

		/// <summary>
		/// The step name of the procedure which was executing when this event occurred.
		/// </summary>
		string StepName { get; set; }
		/// <summary>
		/// Free-form extra data carried with the record in addition to the message.
		/// </summary>
		string AdditionalData { get; set; }
	}
}
