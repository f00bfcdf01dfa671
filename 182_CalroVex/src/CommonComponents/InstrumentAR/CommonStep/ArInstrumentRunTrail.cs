using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using CalroVex.CommonComponents.InstrumentAR.Accessories;
using CalroVex.CommonComponents.InstrumentAR.Conditioning;
using CalroVex.CommonComponents.InstrumentAR.Flow;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentARComms;
using System.Linq;

namespace CalroVex.CommonComponents.InstrumentAR.CommonStep
{
    /// <summary>
    /// Trailing object that ensures accessories are turned on and off correctly during a run.
    /// </summary>
    public class ArInstrumentRunTrail : IDisposable
    {
        /// <summary>
        /// Private struct to ensure safe checking for which procedure types and ramp types are running
        /// </summary>
        private struct ProcedureAndRampType
        {
            /// <summary>
            /// The procedure type and ramp type together form the key used to deduplicate trail
            /// items within one pass.
            /// </summary>
            private readonly ProcedureType _procedureType;
            private readonly int _rampType;

            public ProcedureAndRampType(ProcedureType procedureType,int rampType)
            {
                _procedureType = procedureType;
                _rampType = rampType;
            }

            public ProcedureType ProcedureType { get { return _procedureType; } }

            public int RampType { get { return _rampType; } }
        }

        #region Properties

        /// <summary>
        /// Trail items list used to trail the objects.
        /// </summary>
        private List<IRunTrailItem> LocalTrailItems { get; set; }

        /// <summary>
        /// File name given to this run trail.
        /// </summary>
        private string FileName { get; set; }
        #endregion Properties

        #region Methods

        /// <summary>
        /// Constructor taking a flat data file name.
        /// </summary>
        /// <param name="fileName">Data file name for the run.</param>
        public ArInstrumentRunTrail(string fileName)
        {
            FileName = fileName;
            LocalTrailItems = new List<IRunTrailItem>();
        }

        /// <summary>
        /// Accesses the trail item streams - used to see loaded accessories during a test
        /// No external method should change any of the loaded properties of the items within the list
        /// So long as the use read only flag is enabled, that warning is redundant
        /// </summary>
        // ReSharper disable once InconsistentNaming
        internal ReadOnlyCollection<IRunTrailItem> TrailItems
        {
            // The wrapper blocks adding or removing items, but the items themselves can still be
            // changed.
            get { return new ReadOnlyCollection<IRunTrailItem>(LocalTrailItems); }
        }

        /// <summary>
        /// Add a trail item to the list items to handle and close during a run.
        /// </summary>
        internal void AddTrailItem(IRunTrailItem item)
        {
            LocalTrailItems.Add(item);
        }

        /// <summary>
        /// Adds accessory variables to a new file.
        /// </summary>
        internal void AddVariablesToZone(IResultsZone zone,ProcedureStep procedureStep)
        {
            // Items are deduplicated by procedure type and ramp type, so only the newest item of
            // each pair adds variables.
            List<ProcedureAndRampType> itemsDone = new List<ProcedureAndRampType>();
            bool added = false;
            // loop backwards to ensure that cameras and temperature are done after other accessories    
            for (int i = LocalTrailItems.Count - 1; i >= 0; i--)
            {
                IRunTrailItem item = LocalTrailItems[i];
                if (!ItemAlreadyProcessed(item, itemsDone))
                {
                    // Marking the zone as changed by any item is enough to trigger the calculated
                    // variable refresh below.
                    if (item.AddVariablesIfRequired(zone,procedureStep))
                    {
                        added = true;
                    }
                    // The pair is recorded even when the item added nothing, so older items with
                    // the same pair are still skipped.
                    itemsDone.Add(new ProcedureAndRampType(item.ProcedureType, item.RampType));
                }
            }

            // add calculated variables for any accessories that were added
            // ReSharper disable once SuspiciousTypeConversion.Global
            if (added)
            {
                ((IResultsZoneMain)zone).Matrix.AddAvailableCalculatedVariables();
            }
        }

        /// <summary>
        /// Gets any data configuration requests that are needed for this sweep type
        /// </summary>
        /// <param name="dataFlags">Base accessory data configuration flags set by the user</param>
        /// <param name="step">Step object the accessories are going to be used to run</param>
        /// <returns>Collection of accessory data configuration item objects requested on the instrument</returns>
        internal virtual List<DataConfigurationToVariable> GetAdditionalDataConfigurationVariables(DataConfigureSettings dataFlags, ProcedureStep step)
        {
            List<DataConfigurationToVariable> configured=new List<DataConfigurationToVariable>();
            List<ProcedureAndRampType> itemsDone = new List<ProcedureAndRampType>();
            // loop backwards to ensure that cameras and temperature are done after other accessories    
            for (int i = LocalTrailItems.Count - 1; i >= 0; i--)
            {
                IRunTrailItem item = LocalTrailItems[i];
                if (!ItemAlreadyProcessed(item, itemsDone))
                {
                    // Only the newest item for each procedure and ramp type adds its configuration
                    // variables, so an older duplicate cannot add them a second time.
                    configured.AddRange(item.GetAdditionalDataConfigurationVariables(dataFlags, step));
                    itemsDone.Add(new ProcedureAndRampType(item.ProcedureType, item.RampType));
                }
            }
            return configured;
        }

        /// <summary>
        /// Checks whether a specific accessory is active during the test
        /// This checks to see the last call for a item, if that has turn on it will be true
        /// Otherwise it will be false if the item does not exist in the list of trailitems
        /// </summary>
        /// <param name="accessoryType">Accessory type to react to</param>
        /// <param name="searchAll">flag to say to search all items rather than the last item (is this item being updated multiple time thought the test</param>
        /// <returns>Returns true if the accessory is enabled (turned on) or false otherwise.</returns>
        internal bool IsAccessoryActive(ArAccessoryType accessoryType, bool searchAll = false)
        {
            bool active = false;
            // loop backwards to ensure that cameras and temperature are done after other accessories    
            for (int i = LocalTrailItems.Count - 1; i >= 0; i--)
            {
                IRunTrailItem item = LocalTrailItems[i];
                // AccessoryType is an int on the item, so the enum is cast before comparing.
                if (item.AccessoryType == (int)accessoryType)
                {
                    // With searchAll, any enabled item of this type makes the result true;
                    // otherwise only the most recent item of that type decides.
                    if (searchAll)
                    {
                        if (item.Enabled)
                        {
                            active = true;
                        }
                    }
                    else
                    {
                        active = item.Enabled;
                        // Stops at the newest item of this type, so its Enabled flag overrides any
                        // earlier state.
                        break;
                    }
                }
            }
            return active;
        }

        /// <summary>
        /// Finds the last item of a specific accessory type.
        /// </summary>
        /// <param name="accessoryType">Accessory type to search for.</param>
        /// <returns>Returns the located object ore null if the accessory does not exist.</returns>
        internal IRunTrailItem FindLastItem(int accessoryType)
        {
            IRunTrailItem located = null;
            // loop backwards to ensure that cameras and temperature are done after other accessories    
            for (int i = LocalTrailItems.Count - 1; i >= 0; i--)
            {
                IRunTrailItem item = LocalTrailItems[i];
                if (item.AccessoryType==accessoryType)
                {
                    located = item;
                    // Because the loop runs from the end, the match is the most recently added
                    // item of this type.
                    break;
                }
            }
            return located;
        }

        /// <summary>
        /// Trail item to process before a step is accepted as ready fort he test - ie instrument ready for pressing start.
        /// This call checks to see if there are items that have already ran on this step or if there are new steps for items we haven't previously run.
        /// </summary>
        /// <param name="step">The step in to setup.</param>
        /// <returns>Returns an error indicating whether the step was successful or not.</returns>
        internal ActualCommsError BeforeStep(ProcedureStep step)
        {
            ActualCommsError error = ActualCommsError.NoError;
            List<ProcedureAndRampType> itemsDone = new List<ProcedureAndRampType>();
            // loop backwards to ensure that cameras and temperature are done after other accessories    
            for (int i = LocalTrailItems.Count - 1; i >= 0 && error.IsNoError; i--)
            {
                IRunTrailItem item = LocalTrailItems[i];
                if (!ItemAlreadyProcessed(item, itemsDone))
                {
                    // Only one item per procedure and ramp type is prepared: the newest one, since
                    // the walk runs from the end.
                    error = item.BeforeStep(step);
                    itemsDone.Add(new ProcedureAndRampType(item.ProcedureType, item.RampType));
                }
            }
            return error;
        }

        /// <summary>
        /// If the test is running and the stop button is pressed then this function is called to ensure that 
        /// all accessories are in the correct safety state. 
        /// </summary>
        /// <param name="step">The step that was configured and initialized for run earlier.</param>
        /// <returns>Returns an error indicating whether the step was successful or not.</returns>
        internal ActualCommsError AfterStep(ProcedureStep step)
        {
            ActualCommsError error = ActualCommsError.NoError;
            List<ProcedureAndRampType> itemsDone = new List<ProcedureAndRampType>();
            // loop backwards to ensure that cameras and temperature are done after other accessories    
            for (int i = LocalTrailItems.Count - 1; i >= 0 && error.IsNoError; i--)
            {
                IRunTrailItem item = LocalTrailItems[i];
                if (!ItemAlreadyProcessed(item, itemsDone))
                {
                    // A failing item stops the walk, so older accessories keep their current state
                    // after an error.
                    error = item.AfterStep(step);
                    itemsDone.Add(new ProcedureAndRampType(item.ProcedureType, item.RampType));
                }
            }
            return error;
        }

        /// <summary>
        /// Last step that should be called during a run. This is a terminating function and must clean up after all
        /// accessories used during the trail, not just the currently experiment procedure (as that may not be a proper 
        /// type and therefore could leave some acceessories in the wrong state.
        /// </summary>
        /// <param name="procedure">The rheology experiment this step was ran for.</param>
        /// <returns>Returns an error indicating whether the step was successful or not.</returns>
        internal ActualCommsError AfterExperiment(IProcedure procedure)
        {
            ActualCommsError error = ActualCommsError.NoError;
            List<ProcedureAndRampType> itemsDone = new List<ProcedureAndRampType>();
            // loop backwards to ensure that cameras and temperature are done after other accessories    
            for (int i = LocalTrailItems.Count - 1; i >= 0 && error.IsNoError; i--)
            {
                IRunTrailItem item = LocalTrailItems[i];
                if (!ItemAlreadyProcessed(item, itemsDone))
                {
                    // This runs for the whole trail, not just the current procedure; the first
                    // error still ends the walk.
                    error = item.AfterExperiement(procedure);
                    itemsDone.Add(new ProcedureAndRampType(item.ProcedureType, item.RampType));
                }
            }
            return error;
        }

        /// <summary>
        /// Gets a copy of the video image from the connected camera.  If the before step has not been run, or there was
        /// no video accessory then this function returns null.
        /// </summary>
        /// <returns>Copy of the connected camera object used for the run.</returns>
        internal Image CreateCopyOfLastCapturedImage(ArInstrument instrument,out bool isGrayScale)
        {
            Image image = null;
            bool camerafound = false;
            isGrayScale = false;
            // loop backwards to ensure that cameras and temperature are done after other accessories    
            for (int i = LocalTrailItems.Count - 1; i >= 0; i--)
            {
                IRunTrailItem item = LocalTrailItems[i];
                // Only the newest camera item is considered; the break below fires whether or not
                // it is enabled.
                ICameraTrailItem camera = item as ICameraTrailItem;
                if (camera != null)
                {
                    if (item.Enabled)
                    {
                        // camerafound reports whether this camera actually had an image, which
                        // decides the fallback below.
                        image = camera.CreateCopyOfLastCapturedImage(out camerafound, out isGrayScale);
                    }
                    break;
                }
            }
            // The instrument's own image is used only when no camera item supplied one; a camera
            // that was found but returned null is not overridden.
            if (image == null && !camerafound)
            {
                image = instrument.CreateCopyOfLastCapturedImage();
                // The instrument image is always reported as colour.
                isGrayScale = false;
            }
            return image;
        }

        /// <summary>
        /// Function to use for transients to say we are about to send a new stream to the motor.
        /// </summary>
        /// <param name="zone">Current results Zone connected data is to be sent to.</param>
        /// <returns><see cref="ActualCommsError"/> indicating whether the update was successful.</returns>
        public ActualCommsError BeforeMotorCommandSent(IResultsZone zone)
        {
            ActualCommsError error = ActualCommsError.NoError;
            // loop backwards to ensure that cameras and temperature are done after other accessories    
            for (int i = LocalTrailItems.Count - 1; i >= 0; i--)
            {
                IRunTrailItem item = LocalTrailItems[i];
                // ReSharper disable once SuspiciousTypeConversion.Global
                IMotorTrailItem motorTrailItem = item as IMotorTrailItem;
                // there can only be one motor item if there is 1 there
                if (motorTrailItem != null && item.Enabled)
                {
                    error = motorTrailItem.BeforeMotorCommandSent(zone);
                    break;
                }
            }
            return error;
        }

        /// <summary>
        /// Function to call after the stream has been sent down to the instrument motor for the current bit of data.
        /// </summary>
        /// <param name="zone">Current results Zone connected data is to be sent to.</param>
        /// <returns><see cref="ActualCommsError"/> indicating whether the update was successful.</returns>
        public ActualCommsError OnMotorCommandSent(IResultsZone zone)
        {
            ActualCommsError error = ActualCommsError.NoError;
            // loop backwards to ensure that cameras and temperature are done after other accessories    
            for (int i = LocalTrailItems.Count - 1; i >= 0; i--)
            {
                IRunTrailItem item = LocalTrailItems[i];
                // ReSharper disable once SuspiciousTypeConversion.Global
                IMotorTrailItem motorTrailItem = item as IMotorTrailItem;
                // there can only be one motor item if there is 1 there
                if (motorTrailItem != null && item.Enabled)
                {
                    // Only the newest enabled motor item is told the command was sent, so it pairs
                    // with the item notified in BeforeMotorCommandSent.
                    error = motorTrailItem.OnMotorCommandSent(zone);
                    break;
                }
            }
            return error;
        }

        /// <summary>
        /// Retrieves the repeat trail item for a given unique step id.  The accessory should have already been added to the
        /// trail.  These are used by conditioning to permit the pre-shear step to reset its delay counter.
        /// </summary>
        /// <param name="stepId">Conditioning step unique identifier.</param>
        internal ConditioningRepeatTrailItem GetRepeatTrailItem(Guid stepId)
        {
            // FindLast returns the newest match, or null when the step has no repeat item in the
            // trail.
            IRunTrailItem item = LocalTrailItems.FindLast(x => x is ConditioningRepeatTrailItem &&((ConditioningRepeatTrailItem)x).StepId==stepId);
            return item ==null? null : (ConditioningRepeatTrailItem)item;
        }
        #endregion Methods

        #region IDisposable Members

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        public void Dispose()
        {
            // ReSharper disable once SuspiciousTypeConversion.Global
            while (LocalTrailItems.Count>0)
            {
                IDisposable disposable= LocalTrailItems[LocalTrailItems.Count - 1] as IDisposable;
                if (disposable!=null)
                {
                    disposable.Dispose();
                }
                LocalTrailItems.RemoveAt(LocalTrailItems.Count - 1);
            }

            // This class has no finalizer, so this call only matters for a subclass that adds one.
            GC.SuppressFinalize(this);
        }
        #endregion

        #region Helper methods

        /// <summary>
        /// helper method to see if we've already processed a specific procedure type and ramp type during this test
        /// </summary>
        /// <param name="item">IRunTrailItem to check</param>
        /// <param name="itemsDone">Collection of already checked procedure types and ramptypes</param>
        /// <returns>Returns whether have checked the item before</returns>
        private static bool ItemAlreadyProcessed(IRunTrailItem item, IEnumerable<ProcedureAndRampType> itemsDone)
        {
            bool isDone = false;
            foreach (ProcedureAndRampType done in itemsDone)
            {
                // Two items match only when both procedure type and ramp type are equal; the
                // accessory type is not compared.
                if (item.ProcedureType == done.ProcedureType && item.RampType == done.RampType)
                {
                    isDone = true;
                    break;
                }
            }
            return isDone;
        }
        #endregion Helper methods
    }
}
