/*
 * Picks a file reader from the file name and builds an ESG results file with it. LoadFile pairs
 * that reader with a fresh EsgVariableParser, hands both to ResultsFileEsg and imports the data
 * before returning. The log argument is accepted but not passed on.
 */
using System;
using System.IO;
using CalroVex.CommonComponents.ElectroForceData.Data.Readers.Files;
using CalroVex.CommonComponents.InstrumentElectroForce.ChannelVariables;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.InstrumentElectroForce
{
    public class EsgResultsLoader : IELFResultsLoader
    {
        public IResultsFile LoadFile(string fileName, IFastSerializationLog log)
        {
            // Throws ArgumentException before anything is built if the name matches none of the
            // known patterns.
            var fileBuilder = GetFileBuilderByExtension(fileName);
            var variableParser = new EsgVariableParser();

            var file = new ResultsFileEsg(fileName, fileBuilder, variableParser);
            // Import must run here: it creates the results zone that later reads and live polling
            // write into.
            file.ImportFile();
            return file;
        }

        private IEsgFileBuilder GetFileBuilderByExtension(string fileName)
        {
            // This check must come before the extension switch, because these names also end in
            // ".tdf". For example, "run_RDR.tdf" gets an RdrFileReader and "run.tdf" gets a
            // TdfFileReader.
            if (fileName.EndsWith("_rdr.tdf", StringComparison.OrdinalIgnoreCase))
            {
                return new RdrFileReader();
            }

            // Matching is case-insensitive, so ".PVF" selects PvfFileReader. A name with no
            // extension gives an empty string and falls to the default case.
            var ext = Path.GetExtension(fileName).ToLowerInvariant();
            switch (ext)
            {
                case ".tdf":
                    return new TdfFileReader();
                case ".pvf":
                    return new PvfFileReader();
                case ".lcd":
                    return new LcdFileReader();
                case ".sco":
                    return new ScoFileReader();
                default:
                    throw new ArgumentException("Invalid file name: " + fileName, "fileName");
            }
        }
    }
}
