/*
 * Dialog view model that exposes the segment list offered while a method is running and forwards
 * segment additions to the test service model. UpdateCollectionToTestService takes the test
 * service's modified segment source and, when a running procedure has no GoToInMethodSegment,
 * drops a GoToInMethodSegment from the list before publishing it through Collection. AddSegment
 * passes segments on only while the instrument's run status is EditingProcedure.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonTestService.Enums;
using CalroVex.MercuryCommonTestService.Model;
using CalroVex.MercuryCommonTestService.Model.Enums;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.Common.PrismUtility;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using Prism.Regions;

namespace CalroVex.MercuryCommonViewModels.ViewModel
{
    class RunningMethodSegmentSelectionViewModel: DialogAwareViewModel<ITestService>, IRunningMethodSegmentSelectionViewModel
    {
        public RunningMethodSegmentSelectionViewModel(IApplicationService applicationService)
        {            
        }
        /// <summary>
        /// Update method segment collection
        /// </summary>
        public void UpdateCollectionToTestService()
        {
            var collection = new ObservableCollection<ISegment>(Model.SegmentSource.Select(x => x as ISegment));
            collection = Model.Current.TestService.ModifiedSegmentSource();
            // if no running segment, nothing to concatenate
            if (Model.Running == null)
            {
                Collection = collection;
                return;
            }
            // if running, and contains go to class, don't concatenate
            if(Model.Running.Procedure.Segments.Any(x=>x.Type == SegmentType.GoToInMethodSegment))
            {
                Collection = collection;
                return;
            }
            // if going to class on datasource but not on running method, remove it
            if(collection.Any(x => x.Type.Equals(SegmentType.GoToInMethodSegment)))
            {
                // Only the first GoToInMethodSegment found is removed.
                collection.Remove(collection.FirstOrDefault(x => x.Type.Equals(SegmentType.GoToInMethodSegment)));
            }
            Collection = collection;
        }
        /// <summary>
        /// When dialog is opened
        /// </summary>
        /// <param name="parameters"></param>
        public override void OnDialogOpened(Prism.Services.Dialogs.IDialogParameters parameters)
        {
            base.OnDialogOpened(parameters);
        }
        /// <summary>
        /// When dialog is closed, do nothig
        /// </summary>
        public override void OnDialogClosed()
        {
            base.OnDialogClosed();
        }
        /// <summary>
        /// Starts empty until UpdateCollectionToTestService first runs.
        /// </summary>
        private ObservableCollection<ISegment> _collection = new ObservableCollection<ISegment>();
        public ObservableCollection<ISegment> Collection 
        {
            get
            {
                return _collection;
            }
            set
            {
                _collection = value;
                // Collection is replaced as a whole rather than edited in place, so this
                // notification is what makes bindings switch to the new list.
                RaisePropertyChanged();
            }
        }

        public void AddSegment(Segment segment)
        {
            // Any other run status ignores the request silently.
            if(Model.InstrumentService.Cortex.ProcedureRunStatus != MercuryProcedureRunStatus.EditingProcedure)
            {
                return;
            }
            // New segments always go into the ProcedureHolder collection.
            Model.AddSegment(segment, SegmentCollection.ProcedureHolder);
        }
    }
}
