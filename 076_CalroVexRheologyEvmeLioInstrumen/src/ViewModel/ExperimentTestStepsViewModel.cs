using System;
using System.Collections.ObjectModel;
using System.Windows;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Ls1Events;
using CalroVex.Rheology.EvmeLio.InstrumentLS1UI.ViewModel.StepTypes;
using CalroVex.Rheology.EvmeLio.Properties;

namespace CalroVex.Rheology.EvmeLio.InstrumentLS1UI.ViewModel
{
    /// <summary>
    /// View model to display list of test steps.
    /// </summary>
    public class ExperimentTestStepsViewModel : UISectionViewModel
    {
        //--------------------------------------------------------
        #region members
        private int _activeStepIndex;
        #endregion members
        /// <summary>
        /// Container of test steps
        /// </summary>
        public ObservableCollection<StepTypeViewModel> ExperimentStepItems { get; set; } =
            new ObservableCollection<StepTypeViewModel>();

        /// <summary>
        /// constructor
        /// </summary>
        public ExperimentTestStepsViewModel(LS1ExperimentViewViewModel parentVm)
        {
            // Relies on the base constructor having created Header; parentVm is not used here.
            Header.HeaderText = Resources.TestSetup;
        }

        /// <summary>
        /// Add step to viewmodel
        /// </summary>
        /// <param name="vm">the view model</param>
        public void AddExperimentStepItem(StepTypeViewModel vm)
        {            
            ExperimentStepItems.Add(vm);
            // Starts at 0, so the first step added is marked in progress; a later step gets the
            // flag only if the active index already points at its position.
            if (ExperimentStepItems.IndexOf(vm) == _activeStepIndex)
            {
                vm.InProgress = true;
            }
        }

        /// <summary>
        /// Sets the step that's active and unsets the prior step as completed
        /// </summary>
        /// <param name="index">the experiment step index to set to active</param>
        public void SetExperimentStepActive(int index)
        {
            // Out-of-range indexes are ignored, leaving the current step active and nothing marked
            // complete.
            if (index >= 0 &&
                index < ExperimentStepItems.Count)
            {
                // Assumes the current active index is valid; any in-range index implies the list
                // is non-empty.
                ExperimentStepItems[_activeStepIndex].InProgress = false;
                ExperimentStepItems[_activeStepIndex].IsStepComplete = true;    //complete
                _activeStepIndex = index;
                ExperimentStepItems[_activeStepIndex].InProgress = true;
            }            
        }

        public void SetTestCompleted()
        {
            foreach (StepTypeViewModel step in ExperimentStepItems)
            {
                step.InProgress = false;
                step.IsStepComplete = true;
            }
            // Points at the last step, or 0 when the list is empty, so it never goes negative.
            _activeStepIndex = Math.Max(0 ,ExperimentStepItems.Count - 1);
        }

        public override void Refresh()
        {
            base.Refresh();
            foreach (StepTypeViewModel step in ExperimentStepItems)
            {
                step.Refresh();
            }
        }
    }
}
