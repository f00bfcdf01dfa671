/*
 * Holds one temperature and cell-constant pair as bindable values for a calibration list, filled
 * once by the constructor and open to later edits through the base class's SetProperty.
 */
namespace CalroVex.MercurySdtViewModels.ViewModels.Calibrations
{
    public class KCellDataItemViewModel : ViewModelBase
    {
        #region members variables

        private float _temperature;
        private float _cellConstant;

        #endregion

        #region properties for binding

        public float Temperature
        {
            get { return _temperature; }
            set
            {
                SetProperty(ref _temperature, value);
            }
        }

        public float CellConstant
        {
            get { return _cellConstant; }
            set
            {
                SetProperty(ref _cellConstant, value);
            }
        }

        #endregion

        #region custom constructors

        /// <summary>
        /// Assigns through the properties rather than the fields, so the starting values pass
        /// through SetProperty the same way as any later change.
        /// </summary>
        public KCellDataItemViewModel(float temperature, float cellConstant)
        {
            Temperature = temperature;
            CellConstant = cellConstant;
        }

        #endregion
    }
}
