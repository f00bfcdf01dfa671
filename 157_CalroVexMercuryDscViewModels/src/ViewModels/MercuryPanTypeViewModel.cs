using CalroVex.Thermal.Mercury.InstrumentSupport.TrayAndPans;

namespace CalroVex.MercuryDscViewModels.ViewModels
{
    /// <summary>
    /// ViewModel for Mercury Pan Types, used for the list of pan types
    /// that is sent to the view dict when the user chooses to filter 
    /// pans by type
    /// </summary>
    public class MercuryPanTypeViewModel : ViewModelBase
    {
        /// <summary>
        /// The pan type text
        /// </summary>
        private string _panTypeText;

        /// <summary>
        /// The type of pan for this view model
        /// </summary>
        private MercuryPanTypesEnum _panType;

        /// <summary>
        /// The pan type text
        /// </summary>
        public string PanTypeText
        {
            get { return _panTypeText; }
            set
            {
                // PanTypeText is passed by name because SetProperty is called from the setter,
                // where CallerMemberName would give the same result.
                SetProperty( ref _panTypeText, value, nameof( PanTypeText ));
            }
        }

        /// <summary>
        /// The type of pan for this view model
        /// </summary>
        public MercuryPanTypesEnum PanType
        {
            get { return _panType; }
            set
            {
                // No event is raised when the new pan type equals the current one.
                SetProperty( ref _panType, value, nameof( PanType ));
            }
        }

        /// <summary>
        /// Parameterless constructor
        /// </summary>
        public MercuryPanTypeViewModel()
        {}

        /// <summary>
        /// The constructor
        /// </summary>
        /// <param name="panType">    Type of the pan. </param>
        /// <param name="panTypeText">Text describing the pan type ( constructed from the </param>
        ///                           <see cref="MercuryPanTypesEnum"/> />
        public MercuryPanTypeViewModel( MercuryPanTypesEnum panType, string panTypeText )
        {
            // The properties are set rather than the fields, so any handler attached before this
            // point would be notified; none can be attached yet.
            PanType     = panType;
            PanTypeText = panTypeText;
        }
    }
}
