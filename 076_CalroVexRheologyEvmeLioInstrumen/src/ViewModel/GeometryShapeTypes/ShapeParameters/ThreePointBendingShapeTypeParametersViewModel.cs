/*
 * Validates and publishes the dimensions of a three-point bending specimen. Four bindable values
 * (length, width, thickness and Poisson's ratio) are stored through SetProperty and checked one at
 * a time by the IDataErrorInfo indexer. GetSpecimenData packs them into a
 * SpecimenParameterEventArgs. The indexer also triggers notification: whenever a queried property
 * passes its range check, it calls HandleSpecimenDataChanged from the base class. Refresh
 * announces all four values again so bound views redisplay them.
 */
using System.ComponentModel;
using CalroVex.Rheology.EvmeLio.ElectroForceData;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Ls1EventArgs;
using CalroVex.Rheology.EvmeLio.Properties;

namespace CalroVex.Rheology.EvmeLio.InstrumentLS1UI.ViewModel.GeometryShapeTypes.ShapeParameters
{
    public class ThreePointBendingShapeTypeParametersViewModel : ParametersViewModelBase, IDataErrorInfo
    {
        private double _length;
        private double _width;
        private double _thickness;
        private double _poissonsRatio;

        public double Length
        {
            get { return _length; }
            set { SetProperty(ref _length, value); }
        }

        public double Width
        {
            get { return _width; }
            set { SetProperty(ref _width, value); }
        }

        public double Thickness
        {
            get { return _thickness; }
            set { SetProperty(ref _thickness, value); }
        }

        public double PoissonsRatio
        {
            get { return _poissonsRatio; }
            set { SetProperty(ref _poissonsRatio, value); }
        }


        /// <summary>
        /// Always null, so no object-level error is reported and every message comes from the
        /// per-property indexer.
        /// </summary>
        public string Error
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Returns an error message for one named property, or null when it is valid. Each of the
        /// four values must lie in the range (0, 999], so 0 or 999.5 fails while 0.001 and 999
        /// pass.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                string errorMessage = null;

                switch (columnName)
                {
                    case nameof(Length):
                        if (_length <= 0.0 || _length > 999.0)
                            errorMessage = Resources.SpecimentLengthParameterOutOfRangeMessage;
                        break;

                    case nameof(Width):
                        if (_width <= 0.0 || _width > 999.0)
                            errorMessage = Resources.SpecimentWidthParameterOutOfRangeMessage;
                        break;

                    case nameof(Thickness):
                        if (_thickness <= 0.0 || _thickness > 999.0)
                            errorMessage = Resources.SpecimenThicknessParameterOutOfRangesMessage;
                        break;
                    
                    case nameof(PoissonsRatio):
                        if (_poissonsRatio <= 0.0 || _poissonsRatio > 999.0)
                            errorMessage = Resources.SpecimenPoissonsRatioParameterOutOfRangeMessage;
                        break;
                }

                //if no errors then dimension change has been made this is when we should notify
                if (string.IsNullOrEmpty(errorMessage))
                {
                    // Runs on every valid query, not only after an edit. It also runs for any name
                    // outside the four cases, because errorMessage then stays null.
                    HandleSpecimenDataChanged();
                }

                return errorMessage;          
            }
        }

        /// <summary>
        /// use this refresh for the formatting of the numbers to change
        /// </summary>
        public override void Refresh()
        {
            base.Refresh();
            NotifyPropertyChanged(nameof(Length));
            NotifyPropertyChanged(nameof(Width));
            NotifyPropertyChanged(nameof(Thickness));
            NotifyPropertyChanged(nameof(PoissonsRatio));
        }

        /// <summary>
        /// Packs the current values with the ThreePointBend shape type. The four argument slots
        /// this shape doesn't use are passed as zero, and PoissonsRatio goes in the seventh
        /// argument.
        /// </summary>
        protected override SpecimenParameterEventArgs GetSpecimenData()
        {
            var specimenDimensions = 
                new SpecimenParameterEventArgs(ShapeTypeEnum.ThreePointBend, 
                    Length, 
                    Width, 
                    Thickness, 
                    0,
                    0,
                    PoissonsRatio,
                    0,
                    0);
            return specimenDimensions;
        }
    }
}
