/*
 * Creates a new DMA clamp geometry in three steps. It builds a clamp from the geometry factory
 * with the Standard set and ThreePtBend type, then runs the new-geometry wizard on it. If the
 * wizard ends with OK, it creates a document, stamps it with the current instrument type, names
 * the clamp after a generated file name and saves it. Only a saved document is added to the
 * geometry manager and selected. Any exception is reported through an error notification instead
 * of being rethrown.
 */
using CalroVex.CommonComponents.RheologyGeneral.GeometrySupport;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Utils;
using System;
using System.IO;
using System.Windows.Forms;
using CalroVex.CommonComponents.SimpleStep.Properties;

namespace CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry
{
    public class SimpleStepClampFactory
    {
		private readonly GeometryManager geomMgr;
		private readonly IGeometryFactory geomFactory;
		/// <summary>
		/// Shared with NewGeometry, which expects CreateSimpleStepGeometry to have assigned it
		/// first.
		/// </summary>
		private IDmaClamp dmaClamp;

		public SimpleStepClampFactory(IGeometryManager gm, IGeometryFactory gf)
		{
			geomMgr = gm as GeometryManager;
			geomFactory = gf;
		}

		public void CreateSimpleStepGeometry(IWin32Window parentForm)
		{
			try
			{
				dmaClamp = geomFactory.Create(GeometryType.DMAClamp) as IDmaClamp;
				dmaClamp.GeomSet = SimpleStepGeomSet.Standard;
				dmaClamp.GeomType = SimpleStepGeomType.ThreePtBend;

				IGeometryDoc geometryDoc = NewGeometry(parentForm);
				if (geometryDoc != null)
				{
					geomMgr.AddGeometry(geometryDoc);

					geomMgr.SelectedGeometryDoc = geometryDoc;
				}
			}
			catch (Exception error)
			{
				MainAppNotify.NotifyDialog(NotificationLevel.Error, SimpleStepNotify.ClampCreateException, Resources.Notify_ClampCreateException, error);
			}
		}

		IGeometryDoc NewGeometry(IWin32Window parentForm = null)
		{
			IGeometryDoc geometryDoc = null;

			using (var wiz = new NewSimpleStepGeomWiz(dmaClamp, this))
			{
				// Uses the main application form as the owner when no parent is given.
				if (wiz.ShowDialog(parentForm ?? MainApp.App.MainForm) == DialogResult.OK)
				{
					geometryDoc = (IGeometryDoc)geomMgr.CreateNewDocument(dmaClamp, Guid.NewGuid());

					( geometryDoc as GeometryDoc ).InstrumentType = ( ( IHasInstrument ) MainApp.App).Instrument.InstrumentType;

					// The clamp name comes from the generated file name, so the two match.
					string newFileName = geometryDoc.NewFileName(geomMgr.UserGeometryDirectory);
					string geomName = Path.GetFileNameWithoutExtension(newFileName);
					dmaClamp.Name = geomName;

					// A failed save yields null, so the caller neither adds nor selects the
					// document.
					if (!geometryDoc.SaveAs(newFileName))
						geometryDoc = null;
				}
			}
			return geometryDoc;
		}
    }
}
