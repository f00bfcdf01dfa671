/*
 * Builds a WPF view for the microscope part of a conditioning procedure and turns its current
 * control states into a line-by-line text summary. The data constructor creates a
 * BaseDHRProcedureViewModel from the results document, scalars, limits and instrument before the
 * XAML controls are built. ToString reads that view model's boolean and validatable properties to
 * pick which controls to report. It first covers the existing-microscope check and live settings,
 * then the recording check and the fields for the selected recording type: 0 normal video, 1 time
 * lapse, 2 3D stack.
 */
using System.Windows;
using System.Windows.Controls;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using System.Collections.Generic;
using CalroVex.VelroLio.Controls;
using CalroVex.VelroLio.SupportClasses.ViewModels;
using CalroVex.InstrumentARUI.ViewModels;

namespace CalroVex.InstrumentARUI.WPFProcedureViews.Conditioning
{
    /// <summary>
    /// Interaction logic for DHRConditioningMicroscope.xaml
    /// </summary>
    public partial class DHRConditioningMicroscope : BaseView
    {
        #region Constructors

        /// <summary>
        /// Designer-style constructor that builds only the XAML controls and assigns no view model
        /// itself.
        /// </summary>
        public DHRConditioningMicroscope()
        {
            InitializeComponent();
        }

        public DHRConditioningMicroscope(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, IInstrumentAr instrument)
        {
            // The view model is assigned before InitializeComponent, so it already exists when the
            // XAML controls are created and loaded.
            ViewModel = new BaseDHRProcedureViewModel(doc, scalars, limits, instrument);
            InitializeComponent();
        }

        #endregion Constructors

        #region Public Methods

        public override string ToString()
        {
            // Each reported control contributes its own ToString text, and most entries end with
            // "\n", so the result reads as one setting per line.
            System.Text.StringBuilder outString = new System.Text.StringBuilder();

            outString.Append(MicroscopeExistChk.ToString());
            outString.Append("\n");

            // Microscope and camera settings are only reported when the existing microscope
            // configuration is not reused.
            if (!ViewModel.BooleanProperties["ArProcedureMicroscopeUseExisting"].Value)
            {
                // UIElement.IsVisible is true only when the panel and all its ancestors are
                // visible and rendered, so collapsed or hidden sections add nothing to the
                // summary.
                if (Microscope.IsVisible)
                {
                    // IsChecked is a nullable bool and .Value is read directly, so this step
                    // expects the radio to be either checked or unchecked. When Off is not
                    // checked, On is reported together with the entered illumination.
                    if (OffRadio.IsChecked.Value)
                    {
                        outString.Append(OffRadio.ToString());
                        outString.Append("\n");
                    }
                    else
                    {
                        outString.Append(OnRadio.ToString());
                        outString.Append("\n");
                        outString.Append(ArMicroscopeIlluminationEntered.ToString());
                        outString.Append("\n");
                    }
                    outString.Append(ArProcedureMicroscopePiezoPosition.ToString());
                    outString.Append("\n");
                    outString.Append(ArProcedureMicroscopeCounterRotationRatio.ToString());
                    outString.Append("\n");
                }
                if (CameraSettings.IsVisible)
                {
                    outString.Append(ArProcedureMicroscopeFrameRate.ToString());
                    outString.Append("\n");
                    outString.Append(ArProcedureMicroscopeExposureTime.ToString());
                    outString.Append("\n");
                }
            }

            outString.Append(RecordChk.ToString());
            outString.Append("\n");

            // With recording disabled, the summary stops after the record checkbox line.
            if (ViewModel.BooleanProperties["ArProcedureMicroscopeRecordingEnabled"].Value)
            {
                // The _D and _L controls of a linked pair are joined by a space on one line, for
                // example "label value".
                outString.Append(Link_ArMicroscopeRecordingType_D.ToString());
                outString.Append(" ");
                outString.Append(Link_ArMicroscopeRecordingType_L.ToString());
                outString.Append("\n");

                //Display total frames recorded
                if (!ViewModel.BooleanProperties["ArProcedureMicroscopeUseExisting"].Value && ViewModel.ValidatableProperties["ArMicroscopeRecordingType"].ValueAsInt != 2)
                {
                    outString.Append(EstFrameCount1.ToString());
                    outString.Append(" ");
                    outString.Append(EstFrameCount2.ToString());
                    outString.Append("\n");
                }
                else if (!ViewModel.BooleanProperties["ArProcedureMicroscopeUseExisting"].Value && ViewModel.ValidatableProperties["ArMicroscopeRecordingType"].ValueAsInt == 2)
                {
                    outString.Append(Est3D1.ToString());
                    outString.Append(" ");
                    outString.Append(Est3D2.ToString());
                    outString.Append("\n");
                }

                // Example trace: type 0 with video format 1 writes length, delay, pre-motor time
                // and the format pair, then the compressed checkbox line.
                if (ViewModel.ValidatableProperties["ArMicroscopeRecordingType"].ValueAsInt == 0) //Normal Video
                {
                    outString.Append(ArMicroscopeRecordingLength.ToString());
                    outString.Append("\n");
                    outString.Append(ArMicroscopeRecordingDelayTime.ToString());
                    outString.Append("\n");
                    outString.Append(ArMicroscopePreMotorRecordTime.ToString());
                    outString.Append("\n");
                    outString.Append(Link_ArMicroscopeVideoFormat_D.ToString());
                    outString.Append(" ");
                    outString.Append(Link_ArMicroscopeVideoFormat_L.ToString());
                    outString.Append("\n");
              
                    // The compressed checkbox is only listed when the video format value is 1.
                    if (ViewModel.ValidatableProperties["ArMicroscopeVideoFormat"].ValueAsInt == 1)
                    {
                        outString.Append(CompressedChkBox.ToString());
                        outString.Append("\n");
                    }
                }
                else if (ViewModel.ValidatableProperties["ArMicroscopeRecordingType"].ValueAsInt == 1) //Time Lapse
                {
                    outString.Append(ArMicroscopeRecordingLengthlapse.ToString());
                    outString.Append("\n");
                    outString.Append(ArMicroscopeRecordingDelayTimelapse.ToString());
                    outString.Append("\n");
                    outString.Append(ArMicroscopeRecordingTimeLapse.ToString());
                    outString.Append("\n");
                    outString.Append(ArMicroscopePreMotorRecordTimelapse.ToString());
                    outString.Append("\n");
                    outString.Append(StrobeChk.ToString());
                    outString.Append("\n");
                 
                    // The image/video radio choice decides whether the image-format pair or the
                    // time-lapse video-format pair is reported.
                    if (ArMicroscopeRecordingTimeLapseImageOrVideo0Radio.IsChecked.Value) //Image Selected
                    {
                        outString.Append(ArMicroscopeRecordingTimeLapseImageOrVideo0Radio.ToString());
                        outString.Append("\n");
                        outString.Append(Link_ArMicroscopeImageFormat_D.ToString());
                        outString.Append(" ");
                        outString.Append(Link_ArMicroscopeImageFormat_L.ToString());
                        outString.Append("\n");
                    }
                    else
                    {
                        outString.Append(ArMicroscopeRecordingTimeLapseImageOrVideo1Radio.ToString());
                        outString.Append("\n");
                        outString.Append(Link_ArMicroscopeVideoFormat__D.ToString());
                        outString.Append(" ");
                        outString.Append(Link_ArMicroscopeVideoFormat__L.ToString());
                        outString.Append("\n");
                    }

                    // This check reads the shared ArMicroscopeVideoFormat property whichever of
                    // image or video was selected above.
                    if (ViewModel.ValidatableProperties["ArMicroscopeVideoFormat"].ValueAsInt == 1)
                    {
                        outString.Append(VidCompressedChk.ToString());
                        outString.Append("\n");
                    }
                }
                else if (ViewModel.ValidatableProperties["ArMicroscopeRecordingType"].ValueAsInt == 2) //3D Stack
                {
                    outString.Append(ArMicroscope3dStackInitialLocation.ToString());
                    outString.Append("\n");
                    outString.Append(ArMicroscope3dStackFinalLocation.ToString());
                    outString.Append("\n");
                    outString.Append(ArMicroscope3dStackStepSize.ToString());
                    outString.Append("\n");
                    outString.Append(ArMicroscope3dStackStepRecordingLength.ToString());
                    outString.Append("\n");
                    outString.Append(ArMicroscope3dStackCount.ToString());
                    outString.Append("\n");
                    outString.Append(ArMicroscopeRecordingDelayTime2.ToString());
                    outString.Append("\n");
                    outString.Append(ArMicroscope3dStackTimeBetween.ToString());
                    outString.Append("\n");
                    outString.Append(ArMicroscopePreMotorRecordTime2.ToString());
                    outString.Append("\n");
                    outString.Append(Link_ArMicroscopeVideoFormat___D.ToString());
                    outString.Append(" ");
                    outString.Append(Link_ArMicroscopeVideoFormat___L.ToString());
                    outString.Append("\n");

                    if (ViewModel.ValidatableProperties["ArMicroscopeVideoFormat"].ValueAsInt == 1)
                    {
                        // Unlike the other entries, this compressed checkbox line has no trailing
                        // "\n" appended, so it ends the text directly.
                        outString.Append(CompressedChkBox.ToString());
                    }
                }  
            }

            // Any recording type value other than 0, 1 or 2 adds nothing beyond the recording type
            // pair and any frame estimate line.
            return outString.ToString();
        }

        #endregion Public Methods
    }
}
