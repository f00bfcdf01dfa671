using System;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentARComms;
using CalroVex.Stubs;
using CalroVex.Tests.MainProgram;
using Xunit;

namespace CalroVex.Tests.AR
{
    /// <summary>
    /// An AR rheometer (DHR-2) connected from the connection form: 182's ArInstrument, made by its
    /// factory as 205's ArInstrumentUiWrapper makes it, against the AR stand-in at 127.0.0.64.
    /// </summary>
    [Collection("MainApp")]
    public class ArInstrumentTests
    {
        private const string Address = "127.0.0.64";

        /// <summary>
        /// Mono lacks WPF: ArInstrument's one WPF-typed member (IXAMLFormLoader.PushLimitsIntoNewForms,
        /// never called here) names PresentationFramework's UserControl, so that assembly is answered
        /// with an empty one holding that type, and Mono loads the class.
        /// </summary>
        static ArInstrumentTests()
        {
            AppDomain.CurrentDomain.AssemblyResolve += (sender, e) =>
            {
                if (new AssemblyName(e.Name).Name != "PresentationFramework")
                    return null;
                lock (typeof(ArInstrumentTests))
                {
                    if (presentationFramework == null)
                    {
                        presentationFramework = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName("PresentationFramework"), AssemblyBuilderAccess.Run);
                        presentationFramework.DefineDynamicModule("PresentationFramework")
                            .DefineType("System.Windows.Controls.UserControl", TypeAttributes.Public | TypeAttributes.Class).CreateType();
                    }
                    return presentationFramework;
                }
            };
        }

        private static AssemblyBuilder presentationFramework;

        /// <summary>The instrument's user interface (205's WPF wrapper) stands aside: every call answers a default.</summary>
        private sealed class NoUserInterface : RealProxy
        {
            public NoUserInterface() : base(typeof(IInstrumentArUserInterface)) { }

            public override IMessage Invoke(IMessage message)
            {
                var call = (IMethodCallMessage)message;
                Type type = ((MethodInfo)call.MethodBase).ReturnType;
                object value = type.IsValueType && type != typeof(void) ? Activator.CreateInstance(type) : null;
                return new ReturnMessage(value, null, 0, call.LogicalCallContext, call);
            }
        }

        private static ArInstrument Connect(JobsHost host) => (ArInstrument)ArInstrumentFactory.CreateArInstrument(InstrumentType.DHR2, Address,
            host.Prefs, (IInstrumentArUserInterface)new NoUserInterface().GetTransparentProxy());

        [Fact]
        public void ADhr2ConnectsToTheStandInAndMakesAnExperiment()
        {
            using (var host = new JobsHost())
            using (var device = new ArInstrumentStandIn(IPAddress.Parse(Address)))
            {
                ArInstrument instrument = Connect(host);

                Assert.True(instrument.IsOnline, instrument.Comms.LastError.DisplayText);
                Assert.Equal("5332-4103", instrument.SerialNumber);
                Assert.Equal(new[] { "INIT", "MTYPE", "VER", "CFRID", "GETNAME" }, device.Received.Take(5));
                IProcedure procedure = ((IHasProcedure)instrument.CreateExperiment()).Procedure;
                Assert.Equal(1, procedure.StepCount);
                instrument.Disconnect();
            }
        }

        [Fact]
        public void ACommandTheInstrumentRefusesFailsTheConnectionWithItsError()
        {
            using (var host = new JobsHost())
            using (var device = new ArInstrumentStandIn(IPAddress.Parse(Address)))
            {
                device.Refused.Add("GETNAME");

                ArInstrument instrument = Connect(host);

                Assert.False(instrument.Comms.IsConnected);
                Assert.Equal((ushort)ArCommsErrorCode.CommandError, instrument.Comms.LastErrorCode);
                Assert.Contains("GETNAME", device.Received);
                Assert.DoesNotContain("KEYUNLOCK", device.Received);
            }
        }
    }
}
