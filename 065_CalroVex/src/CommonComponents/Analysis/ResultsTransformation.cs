using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Text;
using System.Globalization;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Common.General;
using CalroVex.Common.General.ModalDialogSentinel.WinForms;
using CalroVex.Common.Analysis;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.Analysis
{
	#region class ResultsTransformation

	/// <summary>
	/// Partial implementation of IResultsTransformation.
	/// </summary>
	public abstract class ResultsTransformation : IResultsTransformation
	{
		#region Constructors

		/// <summary>
		/// Protected Constructor to prevent construction outside derived classes.
		/// </summary>
		protected ResultsTransformation( )
		{
		}
		#endregion // Constructors

		#region Properties
		/// <summary>
		/// Name of the transformation (standard overridable property)
		/// </summary>
		public abstract string TransformationName
		{
			get;
		}

		/// <summary>
		/// Modifier to be added to the base file name for any new file that gets created by
		/// the transformation.
		/// </summary>
		public abstract string FileNameModifier
		{
			get;
		}

		/// <summary>
		/// Specificies the kind of transformation (standard overridable property).
		/// </summary>
		public abstract string Type
		{
			get;
		}

		/// <summary>
		/// Parameter of the transformation.
		/// </summary>
		public string Parameter
		{
			get;
			set;
		}

		/// <summary>
		/// Stores any additional text that a transformation could want to place into the results log.
		/// </summary>
		public string AdditionalTextForResultsLog
		{
			get;
			protected set;
		}

		/// <summary>
		/// Returns whether the transformation has a user interface associated with it.
		/// Used to determine whether to call DoSynchronousTransform or DoTransform.
		/// </summary>
		protected virtual bool HasForm
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Gets the default views to use after the transformation is complete, which can be overridden
		/// by derived classes.  Use IResultstrans.DefaultViews to access this property because this
		/// class is abstract.
		/// </summary>
		public virtual ResultsDocDefaultViews DefaultViews
		{
			get
			{
				return new ResultsDocDefaultViews();
			}
		}

		/// <summary>
		/// Property for a transformation to indicate whether graph settings should be copied
		/// from the currently active graph to the context doc it generates or not - used only
		/// for non-graphical transformations
		/// </summary>
		protected bool CopyActiveViewGraphSettings
		{ get; set; }

		/// <summary>
		/// Indicates the Id of the chained Analysis Model this transformation implements. This is used by the framework to
		/// build a graph of analysis operations so that the user can see and recreate the steps used to generate any
		/// results file.
		/// </summary>
		public virtual Guid ChainedAnalysisModel
		{
			get;
		}
		#endregion // Properties

		#region Public Methods

		/// <summary>
		/// Executes the transformation synchronously and returns the results as a TransformationResult object.
		/// </summary>
		/// <param name="results">List of files to perform the transformation on</param>
		/// <returns>A TransformationResult containing the list of new files</returns>
		public virtual TransformationResult DoTransform( List<IResultsFile> results )
		{
			// Cleared first so log text from a previous run never leaks into this result;
			// GetResultsLogAdditionalText only sets it again when the dialog path produced text.
			AdditionalTextForResultsLog = null;
			LimitsActive = false;
			int baseFileIndex;
			List<IResultsFile> newResults = Transform( results, out baseFileIndex );
			// The result reads FileNameModifier, DefaultViews and the log text from this instance
			// now, so Transform must have finished setting them before this line.
			TransformationResult transformationResult = new TransformationResult( this, newResults, baseFileIndex );
			transformationResult.CopyActiveViewGraphSettings = CopyActiveViewGraphSettings;
			return transformationResult;
		}

		/// <summary>
		/// Executes the transformation synchrously and returns the results as a TransformationResult object.
		/// </summary>
		/// <param name="results">File to perform the transformation on</param>
		/// <param name="stepIndices">Step indices to perform the transformation on within the file</param>
		/// <returns>A TransformationResult containing the list of new files</returns>
		public virtual TransformationResult DoTransform( IResultsFile results, List<int> stepIndices )
		{
			AdditionalTextForResultsLog = null;
			LimitsActive = false;
			int baseFileIndex;
			List<IResultsFile> newResults = Transform( results, stepIndices, out baseFileIndex );
			TransformationResult transformationResult = new TransformationResult( this, newResults, baseFileIndex );
			transformationResult.CopyActiveViewGraphSettings = CopyActiveViewGraphSettings;
			return transformationResult;
		}

		/// <summary>
		/// Executes the transformation synchrously and returns the results as a TransformationResult object.
		/// </summary>
		/// <param name="results">File to perform the transformation on</param>
		/// <param name="step">Step to perform the transformation on</param>
		/// <param name="ranges">Ranges to perform the calculations on within the step (can be null)</param>
		/// <param name="xVariable">Id of the x variable to perform the calculations on within the step</param>
		/// <param name="xFactor">Factor to convert the x variable to a base unit (e.g. °C is 273.15, min is 60)</param>
		/// <param name="xLog">True for a logarithmic scale for "pointlog" calculations, otherwise false</param>
		/// <param name="limits">Limits to perform the calculations on within the step (can be null)</param>
		/// <param name="selectedYVariableId">Id of the y variable to perform the calculations on within the step</param>
		/// <returns>A TransformationResult containing the list of new files</returns>
		public virtual TransformationResult DoTransform( IResultsFile results, IResultsZone step, PointRangeCollection ranges, Guid xVariable,
							  double xFactor, bool xLog, AnalysisLimits limits, Guid selectedYVariableId )
		{
			AdditionalTextForResultsLog = null;
			int baseFileIndex;
			List<IResultsFile> newResults = Transform( results, step, ranges, xVariable, xFactor, xLog, limits, selectedYVariableId, out baseFileIndex );
			TransformationResult transformationResult = new TransformationResult( this, newResults, baseFileIndex );
			transformationResult.CopyActiveViewGraphSettings = CopyActiveViewGraphSettings;
			return transformationResult;
		}
		#endregion // Public Methods

		#region Internal Methods

		#region workhorse Transform API's
		/// <summary>
		/// Executes the actual transformation on a file, might or might not create new files.
		/// </summary>
		/// <param name="results">File to perform the transformation on</param>
		/// <param name="baseFileIndex">Out parameter to store the index of the base file</param>
		/// <returns>List of new files that resulted from the transformation</returns>
		public virtual List<IResultsFile> Transform( List<IResultsFile> results, out int baseFileIndex )
		{
			// this is a trivial default implementation, for purposes of demonstration of framework integration.
			// Derived classes should override this method to perform the necessary processing on their data, but they still should call the 
			// base class if they are using the default UI

			List<IResultsFile> newResults = new List<IResultsFile>( );
			baseFileIndex = -1;

			if ( HasForm )
			{
				// The form from CreateForm is handed to the wrapper, which is disposed here;
				// derived classes must not dispose it themselves.
				using ( var sentinelWrapper = DialogWrapper.CreateFromForm( CreateForm() ) )
				{
					// The second lambda supplies data when the dialog is not shown; the default
					// returns Cancel, so no transformation runs on that path unless a derived
					// class overrides it.
					var dialogResultAndData = sentinelWrapper.ShowDialog<TransformationDataBase>(
						MainApp.App.MainForm,
						( res, dlg ) => CreateDataForTransformFromForm( dlg ),
						() => CreateNoShowDialogDataForTransform() );

					var dialogResult = dialogResultAndData.Item1;
					var transformationDataBase = dialogResultAndData.Item2;

					// On Cancel the list stays empty and the log text stays null.
					if ( dialogResult == DialogResult.OK )
					{
						// perform transformation
						foreach ( IResultsFile t in results )
						{
							// One set of dialog data is applied to every file; stepIndices is
							// null, meaning all steps.
							newResults.AddRange( Transform( t, null, transformationDataBase ) );
						}
						GetResultsLogAdditionalText( transformationDataBase );
					}
				}
			}
			else
			{
				foreach ( IResultsFile t in results )
				{
					// The base implementation returns null, and AddRange throws on null, so a
					// derived class without a form must override this overload.
					newResults.AddRange( Transform( t, null ) );
				}
			}

			return newResults;
		}

		/// <summary>
		/// Stores data from TransformationDataBase so it can then be added to the results log.
		/// </summary>
		/// <param name="transformationDataBase">Object storing user provided data and transform results</param>
		protected void GetResultsLogAdditionalText( TransformationDataBase transformationDataBase )
		{
			// Only a non-empty text overwrites the property, so an empty result keeps the null set
			// in DoTransform.
			if ( !string.IsNullOrEmpty( transformationDataBase.AdditionalTextForResultsLog ) )
			{
				AdditionalTextForResultsLog = transformationDataBase.AdditionalTextForResultsLog;
			}
		}

		/// <summary>
		/// Executes the actual transformation on a file and step.
		/// </summary>
		/// <param name="results">File to perform the transformation on</param>
		/// <param name="stepIndices">Steps to perform the transformation on within the file</param>
		/// <param name="baseFileIndex">Out parameter to store the index of the base file</param>
		/// <returns>List of new files that resulted from the transformation</returns>
		public virtual List<IResultsFile> Transform( IResultsFile results, List<int> stepIndices, out int baseFileIndex )
		{
			List<IResultsFile> newResults = new List<IResultsFile>();
			baseFileIndex = -1;

			if ( HasForm )
			{
				using ( var sentinelWrapper = DialogWrapper.CreateFromForm( CreateForm() ) )
				{
					var dialogResultAndData = sentinelWrapper.ShowDialog<TransformationDataBase>(
						MainApp.App.MainForm,
						( res, dlg ) => CreateDataForTransformFromForm( dlg ),
						() => CreateNoShowDialogDataForTransform() );

					var dialogResult = dialogResultAndData.Item1;
					var transformationDataBase = dialogResultAndData.Item2;

					if ( dialogResult == DialogResult.OK )
					{
						// perform transformation
						newResults.AddRange( Transform( results, stepIndices, transformationDataBase ) );
						GetResultsLogAdditionalText( transformationDataBase );
					}
				}

			}
			else
			{
				newResults.AddRange( Transform( results, stepIndices ) );
			}

			return newResults;
		}

		/// <summary>
		/// Executes the actual transformation on a file and step.
		/// </summary>
		/// <param name="results">File to perform the transformation on</param>
		/// <param name="step">Step to perform the transformation on within the file</param>
		/// <param name="ranges">Ranges to perform the calculations on within the step (can be null)</param>
		/// <param name="xVariable">Id of the x variable to perform the calculations on within the step</param>
		/// <param name="xFactor">Factor to convert the x variable to a base unit (e.g. °C is 273.15, min is 60)</param>
		/// <param name="xLog">True for a logarithmic scale for "pointlog" calculations, otherwise false</param>
		/// <param name="limits">Limits to perform the calculations on within the step (can be null)</param>
		/// <param name="yVariable">Id of the y variable to perform the calculations on within the step</param>
		/// <param name="baseFileIndex">Out parameter to store the index of the base file</param>
		/// <returns>List of new files that resulted from the transformation</returns>
		public virtual List<IResultsFile> Transform( IResultsFile results, IResultsZone step, PointRangeCollection ranges, Guid xVariable,
								  double xFactor, bool xLog, AnalysisLimits limits, Guid yVariable, out int baseFileIndex )
		{
			// LimitsActive is recomputed on every call, so it is true only when this call gives
			// ranges or limits.
			LimitsActive = false;
			if ( ranges != null || ( limits != null && !limits.WholeCurve ) )
			{
				LimitsActive = true;
			}
			// Stored on the instance for IncludePoint and ApplyLimits to read during the delegated
			// Transform call below; concurrent calls on one instance would overwrite each other.
			_ranges = ranges;
			_xVariable = xVariable;
			_xLog = xLog;
			_xFactor = xFactor;
			_limits = limits;
			YVariable = yVariable;

			// IndexOf yields -1 if the step is not in the file, and that value is passed on as the
			// single step index.
			List<int> stepIndices = new List<int>() { results.IndexOf( step ) };
			return Transform( results, stepIndices, out baseFileIndex );
		}
		#endregion // workhorse Transform API's

		#region workhorse EventArgs API's
		/// <summary>
		/// Actual transformation handler on the created EventArgs, that should be implemented
		/// by derived classes to execute a transformation.
		/// </summary>
		/// <param name="results">File to perform the transformation on</param>
		/// <returns>List of new files that resulted from the transformation</returns>
		protected virtual List<IResultsFile> Transform( IResultsFile results, List<int> stepIndices )
		{
			// garbage, to force derived classes to do it!
			return null;
		}

		/// <summary>
		/// Actual transformation handler on the created EventArgs, that should be implemented
		/// by derived classes to execute a transformation.
		/// </summary>
		/// <param name="results">File to perform the transformation on</param>
		/// <param name="stepIndices">Steps to perform the transformation on within the file, or null for all steps</param>
		/// <param name="data">TransformationDataBase from the transformation UI containing transformation configuration data</param>
		/// <returns>List of new files that resulted from the transformation</returns>
		protected virtual List<IResultsFile> Transform( IResultsFile results, List<int> stepIndices, TransformationDataBase data )
		{
			// garbage, to force derived classes to do it!
			return null;
		}
		#endregion // workhdorse EventArgs API's

		#region UI APIs

		/// <summary>
		/// Abstract method that must be implemented by the derived classes to extract their TransformationArgs.
		/// Not abstract because this is just here for compatibility of transforms that don't have UI.
		/// </summary>
		/// <param name="form">The form that was displayed to the user as part of the transformation (from CreateForm).</param>
		/// <returns>The event args that were created when the user pressed OK on CreateForm's return value.</returns>
		protected virtual TransformationDataBase CreateDataForTransformFromForm( Form form )
		{
			// garbage, to force derived classes to do it.
			return null;
		}

		/// <summary>
		/// Derived classes should override
		/// if they need to handle this case in a specific way. This method is expected to return a DialogResult named expression PLUS a 
		/// TransformationDataBase object that contains a predefined set of results (e.g. previously user entered data elements).
		/// 
		/// NOTE: Original UX for this method provided only the display dialog path. We now support a no-show path for it when calling into
		/// the transformation API from an automation path.
		/// </summary>
		/// <returns>The event args to use for the transformation</returns>
		protected virtual ( DialogResult, TransformationDataBase ) CreateNoShowDialogDataForTransform()
		{
			// Cancel with null data means an automation call does nothing unless a derived class
			// supplies stored data.
			return ( DialogResult.Cancel, null );
		}

		/// <summary>
		/// Simply returns whether a transformation can be performed on all of the given files.
		/// </summary>
		/// <param name="results"> The files to be transformed</param>
		/// <returns> bool indicating whether a transformation is legal</returns>
		public virtual bool CanTransform( List<IResultsFile> results )
		{
			bool canTransform = true;

			foreach ( IResultsFile file in results )
			{
				// Every file is checked with no early exit; any single failure makes the whole
				// result false, and an empty list returns true.
				if ( !CanTransform( file, null ) )
					canTransform = false;
			}

			return canTransform;
		}

		/// <summary>
		/// Simply returns whether a transformation can be performed on the given set of steps or single step within
		/// the given file.
		/// </summary>
		/// <param name="results"> The file to perform the transformation on </param>
		/// <param name="stepIndices"> The steps to perform the transformation on, or null to indicate a single step </param>
		/// <returns> bool indicating whether a transformation is legal</returns>
		public virtual bool CanTransform( IResultsFile results, List<int> stepIndices )
		{
			// With an explicit list the result starts true and any failing listed step clears it
			// (all must pass); with null it starts false and any passing step sets it (one must
			// pass). An empty list returns true.
			bool transformationSucceeded = stepIndices != null;
			for ( int i = 0; i < results.Count; ++i )
			{
				// primary case is when a steps list was not passed, in which case stepIndices will be null
				if ( stepIndices == null || stepIndices.Contains( i ) )
				{
					if ( CanTransform( results, i ) )
					{
						if ( stepIndices == null )
							transformationSucceeded = true;
					}
					else
					{
						if ( stepIndices != null )
							transformationSucceeded = false;
					}

				}
			}return transformationSucceeded;
		}

		/// <summary>
		/// Simply returns whether a transformation can be performed on the given step within
		/// the given file.  Overridden in derived classes that wish to handle zones other than 
		/// generic steps using internal logic.
		/// </summary>
		/// <param name="results">The recording file</param>
		/// <param name="index">The index of the step to transform</param>
		/// <returns>A bool representing whether a transformation is legal</returns>
		protected virtual bool CanTransform( IResultsFile results, int index )
		{
			// The default refuses every step, so a derived class must override this to allow any
			// transformation.
			return false;
		}
		#endregion // UI APIs
		#endregion // Internal Methods

		#region Protected Methods
		/// <summary>
		/// Abstract method that must be implemented by the derived classes to set up their dialog.
		/// The dialog should contain an OK and Cancel button whose DialogResults are OK and Cancel. This
		/// class will handle disposing the dialog when it is no longer needed.
		/// Not abstract because this is just here for compatibility of transforms that don't have UI.
		/// </summary>
		/// <returns>The dialog used by DoDialogTransform (overriddable behavior)</returns>
		protected virtual Form CreateForm()
		{
			// garbage, must be implemented by a derived class to return a form.
			return null;
		}
		#endregion // Protected Methods

		#region Private Members

		/// <summary>
		/// false unless a range or limits were specified.
		/// </summary>
		protected bool LimitsActive { get; private set; }

		/// <summary>
		/// Not named '_variables' in case an ancestor also uses a member name with this value.
		/// </summary>
		private PointRangeCollection _ranges;

		/// <summary>
		/// Not named '_variables' in case an ancestor also uses a member name with this value.
		/// </summary>
		private Guid _xVariable;

		/// <summary>
		/// Not named '_variables' in case an ancestor also uses a member name with this value.
		/// </summary>
		private double _xFactor;

		/// <summary>
		/// Not named '_variables' in case an ancestor also uses a member name with this value.
		/// </summary>
		private bool _xLog;

		/// <summary>
		/// Not named '_variables' in case an ancestor also uses a member name with this value.
		/// </summary>
		private AnalysisLimits _limits;

		/// <summary>
		/// Not named '_variables' in case an ancestor also uses a member name with this value.
		/// </summary>
		protected Guid YVariable;

		/// <summary>
		/// Returns whether a point should be included in a transformation calc based on the graph settings
		/// with which the transformation was created.
		/// </summary>
		/// <param name="step">Step with the variables referenced by the user's settings.</param>
		/// <param name="pointNumber">Point to test for inclusion.</param>
		/// <returns>True if the point should be included, else false.</returns>
		protected bool IncludePoint( IResultsZone step, int pointNumber )
		{
			bool include = false;
			// A null range collection or null limits means no restriction on that criterion; a
			// point must pass both to be included.
			if ( _ranges == null || _ranges.IsPointInRange( pointNumber ) )
			{
				// The x value is multiplied by _xFactor before comparison, so the limits are in
				// the scaled unit; a factor of 60 turns an x of 2 into 120 before the check.
				if ( _limits == null || _limits.WholeCurve || _limits.Contains( step.Matrix.GetDouble( _xVariable, pointNumber ) * _xFactor ) )
				{
					include = true;
				}
			}

			return include;
		}

		/// <summary>
		/// Given a step, removes all points from the step's zone that are outside the Pointlimits
		/// and/or AnalysisLimits specified by the user when the transformation was created.  If more
		/// than one of those limits was specified, then only points within all limits remain.
		/// </summary>
		/// <param name="step">step to be limited.</param>
		protected void ApplyLimits( IResultsZone step )
		{
			int startSize = step.Matrix.PointCount;

			// Iterates from the last point down so removing point i does not shift the indices
			// still to be tested.
			for ( int i = startSize - 1; i >= 0; --i )
			{
				if ( !IncludePoint( step, i ) )
				{
					// Indirection between matrix or and removePoints unneeded if extra functionality not executed
					step.Matrix.RemovePoint( i );
				}
			}

		}

		/// <summary>
		/// Adds textual values to a list.  E.g. adding int 5 to string "1, 3"
		/// results in the string "1, 3, 5".
		/// </summary>
		/// <param name="name">A textual value to be added to an existing list (e.g. "5")</param>
		/// <param name="list">The list to add an entry too (e.g. "1, 3")</param>
		protected void AddNameToList( string name, StringBuilder list )
		{
			if ( list.Length > 0 )
			{
				// Uses the current culture's list separator, so the output differs by locale, e.g.
				// "1, 3" on one system and "1; 3" on another.
				list.Append( CultureInfo.CurrentCulture.TextInfo.ListSeparator );
			}
			list.Append( name );
		}

		#endregion // Private Members
	}

	#endregion // class ResultsTransformation
}
