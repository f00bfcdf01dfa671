/*
 * Chooses which document tab and which default view settings to build for the TGA UI, and passes
 * anything it does not handle to the Mercury base factory. CreateView maps view types to
 * calibration tabs and to an experiment-details tab, and returns null for a fixed set of view
 * types. The two CreateViewSettings overloads take either a view type or a stored object type id,
 * and both route the three TGA calibration kinds to the matching tab's default settings, so a
 * saved calibration and a newly opened one start from the same settings.
 */
using System;
using CalroVex.Utils;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.General;
using CalroVex.Mercury.General;
using CalroVex.Mercury.GeneralUI;
using CalroVex.ThermalCommonUI;

namespace CalroVex.Mercury.TGAUI
{
    class MercuryTGAAppViewFactory: MercuryAppViewFactory
	{
        public MercuryTGAAppViewFactory(IInstrument instrument)
            : base(instrument)
        {
        }

		public override IDocTab CreateView(IAppDoc document, IAppViewSettings settings)
		{
            // This stays null for the listed types whose cases only break, so those views are not
            // created here and the base is not asked for them.
            IDocTab result = null;

			switch ((AppViewType)settings.Type)
			{
				case AppViewType.CALIBRATION:
					{
                        result = new MercuryCalibrationTab(document, settings);
                        break;
					}

                case AppViewType.TGATempCalibration:
                    {
                        result = new CalibrationDocuments.CurieCal.CurieCalTab(document, settings);
                        break;
                    }

                case AppViewType.TGAMagnetCalibration:
                    {
                        result = new CalibrationDocuments.MagnetCal.MagnetCalTab(document, settings);
                        break;
                    }

                case AppViewType.TGADTACalibration:
                {
                        result = new CalibrationDocuments.DTACalibration.DtaCalTab(document, settings);
                        break;
                    }

				case AppViewType.ExperimentDetails:
					{
						// A results document holding anything other than Mercury results gets the
						// generic experiment tab. Mercury results and documents that are not
						// results documents get the TGA tab.
						if ((document is IResultsDoc) && !((document as IResultsDoc).Results is ResultsFileMercury))
						{
							result = new UAExperimentTab(document, settings);
						}
						else
						{
							result = new MercuryTGAResultsExperimentViewDocTab(document, settings);
						}
						break;
					}

				// HOME, CHART, DATA, SNAP_SHOT and STRESS_VS_STRAIN end with a null result instead
				// of reaching the base implementation.
				case AppViewType.HOME:
					{
						break;
					}
				case AppViewType.CHART:
					{
						break;
					}

				case AppViewType.DATA:
					{
						break;
					}

				case AppViewType.SNAP_SHOT:
					{
						break;
					}
				case AppViewType.STRESS_VS_STRAIN:
					{
						break;
					}

				// Every other view type, including ones not named in this switch, is built by the
				// Mercury base factory.
				default:
					{
                        result = base.CreateView(document, settings);
						break;
					}
			}

            return result;
		}

        public override IAppViewSettings CreateViewSettings(AppViewType type)
        {
            IAppViewSettings theSettings = null;
            switch (type)
            {
                case AppViewType.TGATempCalibration:
                    {
                        theSettings = CalibrationDocuments.CurieCal.CurieCalTab.CreateDefaultViewSettings();
                        break;
                    }

                case AppViewType.TGAMagnetCalibration:
                    {
                        theSettings = CalibrationDocuments.MagnetCal.MagnetCalTab.CreateDefaultViewSettings();
                        break;
                    }

                case AppViewType.TGADTACalibration:
                    {
                        theSettings = CalibrationDocuments.DTACalibration.DtaCalTab.CreateDefaultViewSettings();
                        break;
                    }

                // EXPERIMENT and PROCEDURE, along with the same five types CreateView skips, get
                // null settings rather than the base defaults. CreateView has no case for
                // EXPERIMENT or PROCEDURE, so it sends those two to the base.
                case AppViewType.EXPERIMENT:
                    {
                        break;
                    }

                case AppViewType.PROCEDURE:
                    {
                        break;
                    }

                case AppViewType.HOME:
                    {
                        break;
                    }
                case AppViewType.CHART:
                    {
                        break;
                    }

                case AppViewType.DATA:
                    {
                        break;
                    }

                case AppViewType.SNAP_SHOT:
                    {
                        break;
                    }
                case AppViewType.STRESS_VS_STRAIN:
                    {
                        break;
                    }

                default:
                    {
                        theSettings = base.CreateViewSettings(type);
                        break;
                    }
            }

            return theSettings;
        }

        public override IAppViewSettings CreateViewSettings(short objectTypeId)
        {
            IAppViewSettings theSettings = null;

            // Each calibration object id gives the same defaults as its view type in the other
            // overload; for example, CURIE_CALIBRATION and TGATempCalibration both yield the
            // CurieCalTab defaults.
            switch (objectTypeId)
            {
                case (short)APPLICATION_OBJECT_TYPE.CURIE_CALIBRATION:
                    {
                        theSettings = CalibrationDocuments.CurieCal.CurieCalTab.CreateDefaultViewSettings();
                        break;
                    }

                case (short)APPLICATION_OBJECT_TYPE.MAGNET_CALIBRATION:
                    {
                        theSettings = CalibrationDocuments.MagnetCal.MagnetCalTab.CreateDefaultViewSettings();
                        break;
                    }

                case (short)APPLICATION_OBJECT_TYPE.DTA_CALIBRATION:
                    {
                        theSettings = CalibrationDocuments.DTACalibration.DtaCalTab.CreateDefaultViewSettings();
                        break;
                    }

                default:
                    {
                        // Ids without a case here, including results ids, go to the base, and
                        // unlike the view-type overload this switch forces no id to null.
                        theSettings = base.CreateViewSettings(objectTypeId);
                        break;
                    }
            }

            return theSettings;
        }

	}
}
