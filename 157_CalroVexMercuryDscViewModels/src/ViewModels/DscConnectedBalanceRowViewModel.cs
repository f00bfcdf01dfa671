/*
 * One row of the balance table, with pan number, pan type, sample name, masses, completion and
 * measure state, each as a change-notifying property. The short constructor builds the pan-type
 * choices, then sets the default name and type. The long constructor runs the short one first and
 * then writes stored values over those defaults. The delete command raises RowDeletionRequested
 * with RowId, and every set of IsRowComplete raises RowCompleteChanged, so the owner can find and
 * track rows by id.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using CalroVex.Common.PrismUtility;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport.TrayAndPans;

namespace CalroVex.MercuryDscViewModels.ViewModels
{
    public class DscConnectedBalanceRowViewModel : ViewModelBase
    {
        /// <summary>
        /// Raised only by DeleteRowCommand; the payload is this row's RowId, not an index into any
        /// list.
        /// </summary>
        public event EventHandler<int> RowDeletionRequested;
        public event EventHandler<bool> RowCompleteChanged;

        public int RowId { get; }

        private int _panNumber;

        public int PanNumber
        {
            get => _panNumber;
            set => SetProperty(ref _panNumber, value);
        }

        private bool _isReferencePan;
        /// <summary>
        /// Keeps the name from before the row became a reference pan, so unmarking can restore it.
        /// </summary>
        private string _lastPanName;

        public bool IsReferencePan
        {
            get => _isReferencePan;
            set
            {
                // Without this guard, setting true twice would save "Reference" as the last name
                // and lose the real one. Example: name "Sample 2", set true, then _lastPanName is
                // "Sample 2" and SampleName is "Reference"; set false and SampleName is "Sample 2"
                // again.
                if (_isReferencePan == value) return;
                SetProperty(ref _isReferencePan, value);
                if (value)
                {
                    _lastPanName = _sampleName;
                    SampleName = "Reference";
                }
                else
                {
                    // Any edit made to the name while the row was a reference pan is replaced by
                    // the saved name here.
                    SampleName = _lastPanName;
                }
            }
        }

        private ObservableCollection<MercuryPanTypeViewModel> _panTypes;

        public ObservableCollection<MercuryPanTypeViewModel> PanTypes
        {
            get => _panTypes;
            set => SetProperty(ref _panTypes, value);
        }

        private MercuryPanTypeViewModel _selectedPanType;

        public MercuryPanTypeViewModel SelectedPanType
        {
            get => _selectedPanType;
            set => SetProperty(ref _selectedPanType, value);
        }

        private string _sampleName;

        public string SampleName
        {
            get => _sampleName;
            set => SetProperty(ref _sampleName, value);
        }

        private double _sampleMass;

        public double SampleMass
        {
            get => _sampleMass;
            set => SetProperty(ref _sampleMass, value);
        }

        private double _panMass;

        public double PanMass
        {
            get => _panMass;
            set => SetProperty(ref _panMass, value);
        }

        private bool _isRowComplete;

        public bool IsRowComplete
        {
            get => _isRowComplete;
            set
            {
                // The event sits outside SetProperty's change check, so it fires on every
                // assignment, even when the value does not change.
                SetProperty(ref _isRowComplete, value);
                RowCompleteChanged?.Invoke(this, value);
            }
        }

        private bool _isSampleNameReadOnly;

        public bool IsSampleNameReadOnly
        {
            get => _isSampleNameReadOnly;
            set => SetProperty(ref _isSampleNameReadOnly, value);
        }

        private bool _isPanTypeReadOnly;

        public bool IsPanTypeReadOnly
        {
            get => _isPanTypeReadOnly;
            set => SetProperty(ref _isPanTypeReadOnly, value);
        }

        private DscConnectedBalanceRowMeasureState _rowMeasureState;

        public DscConnectedBalanceRowMeasureState RowMeasureState
        {
            get => _rowMeasureState;
            set => SetProperty(ref _rowMeasureState, value);
        }

        private bool _isSelected;

        public bool IsSelected
        {
            get => _isSelected;
            set => SetProperty(ref _isSelected, value);
        }

        public System.Windows.Input.ICommand DeleteRowCommand { get; set; }

        /// <summary>
        /// A null panTypes throws in PopulatePanTypes. Names are one-based: rowId 0 gives "Sample
        /// 1". SelectedPanType is null when the list is empty.
        /// </summary>
        public DscConnectedBalanceRowViewModel(int rowId, List<MercuryPanType> panTypes, int panNumber)
        {
            RowId = rowId;
            SetupCommands();
            // Must run before the next two lines, because they read PanTypes.
            PopulatePanTypes(panTypes);
            SampleName = $"Sample {rowId + 1}";
            SelectedPanType = PanTypes.FirstOrDefault();
            PanNumber = panNumber;
        }

        /// <summary>
        /// IsReferencePan is set before SampleName. A reference row therefore ends with the stored
        /// sampleName, while _lastPanName keeps the default "Sample N". Unmarking that row later
        /// restores the default name, not the stored one.
        /// </summary>
        public DscConnectedBalanceRowViewModel(int rowId, List<MercuryPanType> panTypes, int panNumber,
            bool isReferencePan, MercuryPanTypesEnum panType, string sampleName, double sampleMass, double panMass,
            bool isRowComplete, DscConnectedBalanceRowMeasureState rowMeasureState) : this(rowId, panTypes, panNumber)
        {
            IsReferencePan = isReferencePan;
            // Becomes null when no listed pan type matches panType, which replaces the default
            // chosen by the short constructor.
            SelectedPanType = PanTypes.FirstOrDefault(x => x.PanType == panType);
            SampleName = sampleName;
            SampleMass = sampleMass;
            PanMass = panMass;
            // No handler can be attached before the constructor returns, so the RowCompleteChanged
            // raised here reaches nobody.
            IsRowComplete = isRowComplete;
            RowMeasureState = rowMeasureState;
        }

        private void SetupCommands()
        {
            DeleteRowCommand = new StrongDelegateCommand<object>(OnDeleteRow, CanDeleteRow);
        }

        private bool CanDeleteRow(object obj)
        {
            return true;
        }

        private void OnDeleteRow(object obj)
        {
            RowDeletionRequested?.Invoke(this, RowId);
        }

        /// <summary>
        /// Writes the field directly, so no PropertyChanged is raised. This is enough during
        /// construction. Each entry pairs the enum value with its display name from
        /// MercuryPanTypes.GetName.
        /// </summary>
        private void PopulatePanTypes(List<MercuryPanType> panTypes)
        {
            _panTypes = new ObservableCollection<MercuryPanTypeViewModel>();

            foreach (var type in panTypes)
            {
                var typeVm = new MercuryPanTypeViewModel(type.PanType, MercuryPanTypes.GetName(type.PanType));
                _panTypes.Add(typeVm);
            }
        }
    }
}
