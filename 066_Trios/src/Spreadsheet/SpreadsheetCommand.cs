using System;
using System.Collections;
using Infragistics.Win.UltraWinGrid;
using CalroVex.Utils;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.ResultsLog;

namespace Trios.Spreadsheet
{
	#region class SpreadsheetCommand

	/// <summary>
	/// This command is the sum total of all of the commands that are done by a user through 
	/// interactions with the spreadsheet.
	/// </summary>
	internal class SpreadsheetCommand : IUndoRedoCommand
	{
		#region Constructor

		public SpreadsheetCommand(UltraGrid theGridIn, TASpreadsheetTextData data, string commandNameIn)
		{
			// Entries must be BaseSpreadsheetCommand; the foreach casts each one and throws on any
			// other type.
			this.IndividualCommandList = new ArrayList();
			this.TheGrid = theGridIn;
			this.CommandName = commandNameIn;
            this.SpreadsheetData = data;
        }
        #endregion

        #region Properties
        public ArrayList IndividualCommandList { get; set; }
		public UltraGrid TheGrid { get; set; }
		public string CommandName { get; set; }
        public TASpreadsheetTextData SpreadsheetData { get; set; }
        public string ResultsLogDoCommand { get; set; }
        public ushort ResultsLogDoCommandId { get; set; }
        public string ResultsLogUndoCommand { get; set; }
        public ushort ResultsLogUndoCommandId{ get; set; }
		#endregion

        #region IUndoRedoCommand Interface methods

        /// <summary>
        /// Execute the command.
        /// </summary>
        /// <returns>true if the command was successful, false otherwise.</returns>
        public bool Do()
        {
            // Do, Undo and Redo share one pattern: with no data or no Results they change nothing,
            // write no log, and return false.
            if (this.SpreadsheetData != null && this.SpreadsheetData.Results != null)
            {
                // All individual commands are applied inside one transaction on Results, which is
                // disposed before the log record is written.
                using (Transaction t = Transaction.On(this.SpreadsheetData.Results))
                {
                    foreach (BaseSpreadsheetCommand individualCommand in this.IndividualCommandList)
                    {
                        individualCommand.ApplyState(this.TheGrid, SpreadsheetData, false);
                    }
                }
                this.AddResultsLogRecord(false);
                return true;
            }
            return false;
        }
        /// <summary>
		/// Unexecute the command and restore the previous state.
		/// </summary>
		/// <returns>true if the command was successful, false otherwise.</returns>
		public bool Undo()
		{
            if (this.SpreadsheetData != null && this.SpreadsheetData.Results != null)
            {
                using (Transaction t = Transaction.On(this.SpreadsheetData.Results))
                {
                    // Undo applies the commands in reverse order of Do, so two commands touching
                    // the same property end on the first one's Before value.
                    for (int i = this.IndividualCommandList.Count - 1; i >= 0; i--)
                    {
                        BaseSpreadsheetCommand individualCommand = (BaseSpreadsheetCommand)this.IndividualCommandList[i];
                        individualCommand.ApplyState(this.TheGrid, SpreadsheetData, true);
                    }
                }
                this.AddResultsLogRecord(true);
                return true;
            }
            return false;
		}

		/// <summary>
		/// Redo the command after it has had Undo called on it.
		/// </summary>
		/// <returns>true if the command was successful, false otherwise.</returns>
        public bool Redo()
        {
            if (this.SpreadsheetData != null && this.SpreadsheetData.Results != null)
            {
                using (Transaction t = Transaction.On(this.SpreadsheetData.Results))
                {
                    foreach (BaseSpreadsheetCommand individualCommand in this.IndividualCommandList)
                    {
                        individualCommand.ApplyState(this.TheGrid, SpreadsheetData, false);
                    }
                }
                this.AddResultsLogRecord(false);
                return true;
            }
            return false;
        }
        #endregion
        #region ICommand
        /// <summary>
        /// Gets the name of the command
        /// </summary>
        /// <returns></returns>
        public string Name()
		{
			return this.CommandName;
		}

		/// <summary>
		/// Not supported by this command.
		/// </summary>
		public void Execute()
		{
			// Calling Execute always throws; use Do, Undo or Redo instead.
			throw new Exception("The method or operation is not implemented.");
		}
        #endregion
        #region ResultsLog
        /// <summary>
        /// Adds information to the results log
        /// </summary>
        /// <param name="isUndo"></param>
        protected void AddResultsLogRecord(bool isUndo)
        {
            ISpreadsheetData spreadsheetData = this.SpreadsheetData;
            if (spreadsheetData!=null)
            {
                // A record is written only when the message for that direction is non-empty; an
                // empty message leaves the log untouched.
                if ((isUndo && !string.IsNullOrEmpty(this.ResultsLogUndoCommand)) || (!isUndo && !string.IsNullOrEmpty(this.ResultsLogDoCommand)) )
                {
                    string message=(isUndo)?this.ResultsLogUndoCommand:this.ResultsLogDoCommand;
                    ushort messageId = (isUndo) ? this.ResultsLogUndoCommandId : this.ResultsLogDoCommandId;
                    this.AddResultsLogRecord(isUndo, message, messageId, spreadsheetData);
                }
            }
        }
        /// <summary>
        /// Adds the text to the results log
        /// </summary>
        /// <param name="isUndo"></param>
        /// <param name="message"></param>
        /// <param name="messageId"></param>
        /// <param name="spreadsheetData"></param>
        protected virtual void AddResultsLogRecord(bool isUndo, string message, ushort messageId, ISpreadsheetData spreadsheetData)
        {
            CheckParameter.ForNull(spreadsheetData);
            CheckParameter.ForNullOrEmpty(message);

            if(spreadsheetData!=null)
            {
                // One record per ILogAction command, each formatted with the same message;
                // commands that don't log are skipped.
                foreach (BaseSpreadsheetCommand individualCommand in this.IndividualCommandList)
                {
                    ILogAction cmd = individualCommand as ILogAction;
                    if (cmd != null)
                    {
                        string logText = string.Format(message, cmd.ResultsLogText);
						spreadsheetData.AddResultsLogRecord(ResultsLogItemType.Action, messageId, logText);
                    }
                }
            }
        }
        #endregion

    }
	#endregion
}
