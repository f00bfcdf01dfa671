/*
 * Loads a geometry document from a file and reports failures to the user. On success the geometry
 * is named after the file without its extension, the factory set for loading is cleared from the
 * document, and the document is returned. On failure the load log's text, or the exception
 * message, is reported and null is returned.
 */
using System;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral.GeometrySupport;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General.FastSerialization;
using System.Diagnostics;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Utils;
using CalroVex.CommonComponents.RheologyGeneral;
using Properties = CalroVex.CommonComponents.RheologyGeneral.Properties;


namespace CalroVex.Rheology.Common.RheologyGeneral.GeometrySupport
{
    public sealed class GeometryDocLoader : IGeometryDocLoader
    {
        #region IGeometryDocLoader Members

        public IGeometryDoc Load(string fileName, IGeometryFactory geometryFactory)
        {
            GeometryDoc doc = new GeometryDoc();
            IFastSerializationLog log = new FastSerializationLog();

            doc.GeometryFactory = geometryFactory;

            string msg;
            // Starts as true so that an exception, which never reaches the log check, is reported
            // through an error dialog.
            bool hasErrorsOrFatalErrors = true;
            Exception exception;

            try
            {
                if (doc.Load(fileName, log))
                {
                    // A file named plate.geom gives a geometry named plate.
                    doc.Geometry.Name = System.IO.Path.GetFileNameWithoutExtension(fileName);

                    doc.GeometryFactory = null;
                    return doc;
                }
                msg = log.ToString();
                hasErrorsOrFatalErrors = log.HasErrorsOrFatalErrors;
                exception = null;
            }
            catch(Exception e)
            {
                msg = e.Message;
                exception = e;
            }

            Trace.WriteLine("Failed to load geometry " + fileName);

            // A load that returned false with no errors in the log is reported as a warning
            // without a dialog, while log errors or an exception open an error dialog.
            if (hasErrorsOrFatalErrors)
            {
                MainAppNotify.NotifyDialog(NotificationLevel.Error, 39001, string.Format(Properties.Resources.NotifyGeometryFailLoadFile, fileName, msg), exception);
            }
            else
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.Warning, 39001, string.Format(Properties.Resources.NotifyGeometryFailLoadFile, fileName, msg), exception, false);
            }
            
            return null;
        }

        #endregion
    }
}
