/*
 * Checks the program's start-up tables in the folder where the test assembly was built.
 * InstrumentDlls, once initialized, should map each catalogued instrument name to the
 * InstrumentFactory of that catalog's namespace. It should also map each results extension,
 * save-as filter and object type id to the loader, saver or file factory of the same namespace.
 * The alias service should resolve its maps, and each Prism module catalog XAML should name only
 * concrete IModule types from that assembly.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using CalroVex.AliasService.Classes;
using CalroVex.AliasService.Interfaces;
using CalroVex.CommonComponents.ApplicationSupport.Instrument;
using CalroVex.CommonComponents.InstrumentAres;
using Prism.Modularity;
using Xunit;

namespace CalroVex.Tests.MainProgram
{
    /// <summary>
    /// The main program's start up to a created instrument: the instrument catalogs the build copies
    /// beside the program, the alias maps and the Prism module catalogs.
    /// </summary>
    public class MainProgramStartTests
    {
        /// <summary>
        /// The catalog XML files sit beside the assembly that holds InstrumentDlls, so every test
        /// reads its catalogs from that assembly's folder.
        /// </summary>
        private static readonly string ProgramFolder = Path.GetDirectoryName(typeof(InstrumentDlls).Assembly.Location);

        /// <summary>
        /// Drops the last extension, so a name such as "X.Y.dll" gives "X.Y", the namespace the
        /// factories are expected in.
        /// </summary>
        private static string Namespace(string catalogName)
        {
            return Path.GetFileNameWithoutExtension(catalogName);
        }

        [Fact]
        public void EachCataloguedInstrumentTypeGetsTheFactoryOfItsOwnCatalog()
        {
            var dlls = new InstrumentDlls(ProgramFolder);
            dlls.EnsureInitialized();
            // Only catalogs with at least one Instrument element are kept; the count check below
            // depends on this filter.
            var catalogs = Directory.GetFiles(ProgramFolder, "Instrument*.xml").Select(XDocument.Load)
                .Where(catalog => catalog.Root.Elements("Instrument").Any()).ToList();
            Assert.Equal(18, catalogs.Count);

            var factoryTypes = catalogs.Select(catalog =>
            {
                string name = catalog.Root.Element("Name").Value;
                // Every instrument name in one catalog should resolve to the same factory type. An
                // unresolved name gives null, which Distinct keeps as its own entry.
                var types = catalog.Root.Elements("Instrument").Select(i => dlls.GetInstrumentFactory(i.Value)?.GetType()).Distinct().ToList();
                // Assert.Single fails if a catalog's names map to two types. A null entry has no
                // FullName and fails the equality.
                Assert.Equal(Namespace(name) + ".InstrumentFactory", Assert.Single(types)?.FullName);
                return types[0];
            });
            // Select is lazy, so the per-catalog asserts above run only here, when Distinct
            // enumerates it. Equal counts mean no two catalogs share a factory type.
            Assert.Equal(catalogs.Count, factoryTypes.Distinct().Count());
            // An uncatalogued name yields null rather than throwing.
            Assert.Null(dlls.GetInstrumentFactory("NoSuchInstrument"));
        }

        /// <summary>
        /// The instrument type names the start sets for a results file it opens offline
        /// (EuphylliaHelpers.GetInstrumentTypeFromFirstFileToLoad) each find their instrument's factory.
        /// </summary>
        [Fact]
        public void EachInstrumentTypeTheStartSetsGetsItsInstrumentsFactory()
        {
            var dlls = new InstrumentDlls(ProgramFolder);
            dlls.EnsureInitialized();
            var expected = new[]
            {
                "NGDSC NGDSC", "NGTGA NGTGA", "DHR1 AR", "DHR2 AR", "DHR3 AR", "HR10 AR", "HR20 AR", "HR30 AR",
                "MercuryDSC MercuryDsc", "MercuryDSCMultiSample MercuryDscMultiSample", "MercuryTGA MercuryTga",
                "MercurySDT MercurySdt", "MercurySA MercurySa", "MercuryTMA Tma", "HPTGA RuboTga", "NGDMA Tart",
                "AresG3 Tart.G3", "ElectroForce ElectroForce",
            };
            foreach (var pair in expected.Select(e => e.Split(' ')))
            {
                // Each entry is "name namespace"; for example, "DHR1 AR" splits into "DHR1" and
                // "AR" and expects CalroVex.Instruments.AR.InstrumentFactory.
                Assert.Equal("CalroVex.Instruments." + pair[1] + ".InstrumentFactory", dlls.GetInstrumentFactory(pair[0])?.GetType().FullName);
            }
        }

        [Theory]
        [InlineData("ElectroForce", ".tdf", "CalroVex.Instruments.ElectroForce")]
        [InlineData("DHR", ".rsl", "CalroVex.Instruments.AR")]
        public void AResultsFileGetsTheLoaderOfItsInstrumentsCatalog(string instrument, string extension, string expectedNamespace)
        {
            // The file is written under the system temp folder with the tested extension, and the
            // finally block deletes it even when an assertion fails.
            string file = Path.Combine(Path.GetTempPath(), "MainProgramStart" + extension);
            File.WriteAllText(file, "data");
            try
            {
                var dlls = new InstrumentDlls(ProgramFolder);
                dlls.EnsureInitialized();
                // This confirms the instrument is catalogued before the loader and
                // legacy-extension checks run.
                Assert.NotNull(dlls.GetInstrumentFactory(instrument));

                Assert.Equal(expectedNamespace + ".ResultsFileLoaderFactory", dlls.GetResultsFileLoader(file)?.GetType().FullName);
                Assert.Contains(extension, dlls.GetLegacyExtensions());
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void EachSaveAsFilterAndResultsObjectTypeIdGetsItsCatalogsFactory()
        {
            var dlls = new InstrumentDlls(ProgramFolder);
            dlls.EnsureInitialized();
            foreach (var catalog in Directory.GetFiles(ProgramFolder, "Instrument*.xml").Select(XDocument.Load))
            {
                string ns = Namespace(catalog.Root.Element("Name").Value);
                foreach (var filter in catalog.Root.Elements("ResultsSaveAsFilter"))
                {
                    Assert.Equal(ns + ".ResultsFileSaverFactory", dlls.GetResultsFileSaver(filter.Value)?.GetType().FullName);
                }
                foreach (var id in catalog.Root.Elements("ResultsFileObjectTypeId"))
                {
                    // Catalog ids are stored as text and parsed as short; a non-numeric or
                    // out-of-range id throws and fails the test.
                    Assert.Equal(ns + ".ResultsFileFactory", dlls.GetResultsFileFactory(short.Parse(id.Value))?.GetType().FullName);
                }
            }
        }

        [Fact]
        public void TheAliasServiceLoadsItsMaps()
        {
            var aliases = (IAliasService)Factory.Resolve<IAliasService>();

            // Asking the "aresg2" map for ScriptVersionId's own string gives that same id back.
            Assert.Equal(TartScalarIds.ScriptVersionId, aliases.Get("aresg2", TartScalarIds.ScriptVersionId.ToString()));
            // The name "FileParameters" gives Guid.Empty from this map.
            Assert.Equal(Guid.Empty, aliases.Get("aresg2", "FileParameters"));
        }

        [Theory]
        [InlineData("025_CalroVex/src/MercuryCommonBootstrapper/ModulesCatalog.xaml")]
        [InlineData("060_CalroVexMercuryDscBootstrapper/src/ModulesCatalog.xaml")]
        [InlineData("060_CalroVexMercuryDscBootstrapper/src/ModulesCatalogCoinCell.xaml")]
        [InlineData("016_CalroVexInstrumentTriosMercuryTG/src/CalroVex/MercuryTgaBootstrapper/ModulesCatalog.xaml")]
        [InlineData("166_CalroVexInstrumentTriosMercurySD/src/CalroVex/MercurySdtBootstrapper/ModulesCatalog.xaml")]
        [InlineData("020_CalroVex/src/CalroVex/MercurySaBootstrapper/ModulesCatalog.xaml")]
        [InlineData("055_CalroVexInstrumentTriosTma/src/CalroVex/TmaBootstrapper/ModulesCatalog.xaml")]
        [InlineData("041_CalroVex/src/CalroVex/JalraRixBootstrapper/ModulesCatalog.xaml")]
        public void EachModuleCatalogNamesOnlyModulesTheAssemblyHolds(string catalogPath)
        {
            string root = ProgramFolder;
            // The catalog paths are relative to the first ancestor folder that holds
            // CalroVex.csproj, found by climbing parent folders from the build folder.
            while (!File.Exists(Path.Combine(root, "CalroVex.csproj")))
            {
                root = Path.GetDirectoryName(root);
            }
            var catalog = XDocument.Load(Path.Combine(root, catalogPath)).Root;
            // XAML names Prism types under a "clr-namespace:N;assembly=A" namespace, built here
            // from ModuleCatalog's own namespace and assembly.
            XNamespace modularity = "clr-namespace:" + typeof(ModuleCatalog).Namespace + ";assembly=" + typeof(ModuleCatalog).Assembly.GetName().Name;

            Assert.Equal(modularity + nameof(ModuleCatalog), catalog.Name);
            Assert.NotEmpty(catalog.Elements(modularity + nameof(ModuleInfo)));
            foreach (var module in catalog.Elements())
            {
                Assert.Equal(modularity + nameof(ModuleInfo), module.Name);
                // ModuleType reads "TypeName, AssemblyName": index 0 is the type and index 1 is
                // the assembly, trimmed of the space after the comma.
                string[] names = module.Attribute(nameof(ModuleInfo.ModuleType)).Value.Split(',');
                Assert.Equal(typeof(InstrumentDlls).Assembly.GetName().Name, names[1].Trim());
                Type type = typeof(InstrumentDlls).Assembly.GetType(names[0]);
                // The type must exist in that assembly, implement IModule and not be abstract; on
                // failure, the message shows the type name.
                Assert.True(type != null && typeof(IModule).IsAssignableFrom(type) && !type.IsAbstract, names[0]);
            }
        }
    }
}
