/*
 * Creates and loads method documents by passing calls to BqrMethodDocument. TryLoadCompatible also
 * checks a loaded document's procedure against the procedure factory and may bring it up to date
 * in place.
 */
using System.Collections.Generic;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;

namespace Trios.Bqr
{
    public sealed class BqrMethodDocumentFactory : IBqrMethodDocumentFactory
    {
        public IBqrMethodDocument Create(string methodFilePath, string resultsDirectory)
        {
            return new BqrMethodDocument(methodFilePath, resultsDirectory);
        }

        public IBqrMethodDocument Create(IEnumerable<Scalar> methodScalars, IProcedure procedure, string methodFilePath, string resultsDirectory)
        {
            return new BqrMethodDocument(methodScalars, procedure, methodFilePath, resultsDirectory);
        }

        public bool TryLoad(string methodFilePath, string resultsDirectory, out IBqrMethodDocument doc)
        {
            return BqrMethodDocument.TryLoadDocument(methodFilePath, resultsDirectory, out doc);
        }

        public bool TryLoadCompatible(string methodFilePath, string resultsDirectory, IProcedureFactory procedureFactory, out IBqrMethodDocument doc, out string compatibilityMessage)
        {
            if (!TryLoad(methodFilePath, resultsDirectory, out doc))
            {
                // Both out values must be set before returning, so a failed load reports an empty
                // message.
                compatibilityMessage = string.Empty;
                return false;
            }

            var procedure = doc.Procedure;
            // The procedure takes the file name without its extension as its name before the
            // compatibility check.
            procedure.Name = Path.GetFileNameWithoutExtension(methodFilePath);

            using (var updated = procedureFactory.TryGetLoadableProcedure(procedure, out compatibilityMessage, true))
            {
                // A null result means the procedure cannot be loaded, so the document is dropped
                // and the caller gets false.
                if (updated is null)
                {
                    doc = null;
                    return false;
                }

                // A non-empty message means the factory changed the procedure. The changes are
                // copied into the document's own procedure, because the using block disposes
                // `updated`. The document is then marked dirty.
                if (compatibilityMessage != string.Empty)
                {
                    ((IDeepCopyableFrom)procedure).CopyFrom(updated);
                    ((IDirty)doc).Dirty = true;
                }

                return true;
            }
        }
    }
}
