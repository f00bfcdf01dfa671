using System;
using System.Collections.Generic;
using System.Net;
using System.Reflection;
using System.Runtime.Serialization;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;
using CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService;
using CalroVex.InstrumentMercury;
using CalroVex.InstrumentMercurySdt;
using CalroVex.InstrumentMercuryTga;
using CalroVex.MercurySdtViewModels.ViewModels;
using CalroVex.MercurySdtViewModels.ViewModels.Calibrations.AutoCalibrations;
using CalroVex.MercuryDeviceSupport;
using CalroVex.MercuryTgaViewModels.ViewModels;
using CalroVex.Stubs;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using Prism.Regions;
using Xunit;
using Answers = System.Collections.Generic.Dictionary<string, System.Func<object[], object>>;
using Service = CalroVex.Tests.Mercury.MercuryRunFileTests.Service;

namespace CalroVex.Tests.Mercury
{
    /// <summary>
    /// Mercury pages' view models at the handlers their views' buttons and loads reach: the TGA service
    /// page's Get DTA, the SDT auto calibration tab's load, and the SDT tare page's commands' CanExecute.
    /// Mono goes no lower than the handler: a view model's constructor stops in its base (077's
    /// ViewModel reads WPF's Application.Current), so each view model here is one whose constructor has
    /// not run, holding what its constructor would have resolved (the services standing aside).
    /// </summary>
    public class MercuryViewModelTests
    {
        private static readonly IPAddress Address = IPAddress.Parse("127.0.0.213");

        private static void Connect(MercuryInstrument instrument)
        {
            var connect = Task.Run(() => instrument.Connect(Address.ToString(), ConnectAs.Normal, out _, out _, true, WindowsIdentity.GetCurrent().Name));
            Assert.True(connect.Wait(30000), "the connect did not finish");
            Assert.Equal(InstrumentConnectResult.Ok, connect.Result);
        }

        private static object Call(object target, string method, object arg = null) =>
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, new[] { arg });

        // Not MercuryRunFileTests.Set: its class's static constructor answers WPF for the whole process.
        internal static void Set(object target, string field, object value)
        {
            FieldInfo info = null;
            for (Type type = target.GetType(); info == null; type = type.BaseType)
                info = type.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic);
            info.SetValue(target, value);
        }

        /// <summary>Job: Get DTA on a TGA whose cortex holds no DTA calibration leaves the page's instrument copy empty.</summary>
        [Fact]
        public void GetDtaOnATgaHoldingNoDtaCalibrationLeavesTheInstrumentCopyEmpty()
        {
            using (new MercuryInstrumentStandIn(Address, "TGA"))
            {
                var tga = new TGAInstrument();
                Connect(tga);
                var page = (TgaServicePageViewModel)FormatterServices.GetUninitializedObject(typeof(TgaServicePageViewModel));
                Set(page, "_model", tga);
                Set(page, "_notificationService", Service.Of<INotificationService>());
                Call(page, "OnGetDta");
                Assert.Null(page.DtaCalOnInstrument);
                // The cortex's Init, which Get DTA starts, reads on in the background: the TGA is let go once it has finished.
                var until = DateTime.Now.AddSeconds(20);
                while (!tga.Cortex.NodeInitialized && DateTime.Now < until)
                    Thread.Sleep(20);
                tga.Disconnect();
            }
        }

        /// <summary>Job: the SDT auto calibration tab, first loaded while disconnected, fills its regions on a load once connected.</summary>
        [Fact]
        public void TheSdtAutoCalibrationTabFillsItsRegionsOnALoadOnceConnected()
        {
            using (new MercuryInstrumentStandIn(Address, "SDT"))
            {
                var sdt = new SDTInstrument();
                var regions = new List<string>();
                var tab = (SdtAutoCalibrationTabViewModel)FormatterServices.GetUninitializedObject(typeof(SdtAutoCalibrationTabViewModel));
                Set(tab, "_instrument", sdt);
                Set(tab, "_regionManager", Service.Of<IRegionManager>(new Answers { ["RequestNavigate"] = call => { regions.Add((string)call[0]); return null; } }));
                Call(tab, "OnViewLoaded");
                Assert.Empty(regions);

                Connect(sdt);
                Call(tab, "OnViewLoaded");
                Assert.Equal(new[] { "BaselineRegion", "CellConstantRegion", "TemperatureRegion", "HeatFlowRegion", "WeightCalRegion" }, regions);
                sdt.Disconnect();
            }
        }

        /// <summary>Job: the SDT tare page's commands, made while the selected instrument is not an SDT (no SDT instrument or cortex), are unavailable.</summary>
        [Fact]
        public void TheSdtTareCommandsAreUnavailableWhenTheInstrumentIsNotAnSdt()
        {
            var tare = FormatterServices.GetUninitializedObject(typeof(ITareViewModel).Assembly.GetType("CalroVex.MercurySdtViewModels.ViewModels.TareViewModel"));
            foreach (var canExecute in new[] { "CanTare", "CanClearAll", "CanStop" })
                Assert.False((bool)Call(tare, canExecute));
        }
    }
}
