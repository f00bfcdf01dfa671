using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using QuadaRio;
using StandIns;

namespace CalroVex.Tests.DatabaseViewer
{
    /// <summary>
    /// What the tests of the small programs share: discovery of the stand-in instrument on the
    /// loopback, the programs' own members by name, and a user who answers their modal dialogs.
    /// </summary>
    internal static class Programs
    {
        /// <summary>Discovery as the programs run it (listener, query, listening time), with the
        /// query pointed at the stand-in instrument, until both its instruments are heard.</summary>
        public static void Discover(NetworkInstrument instrument)
        {
            UDPMessageListener.DiscoveryAddress = "127.0.0.1";
            ConnectionHelper.StopListeningThreads(); // a listener another test left behind
            ConnectionHelper.CreateListener(true);
            var heard = ConnectionHelper.GetInstSerialDataDictionary();
            for (int i = 0; i < 50 && !(heard.ContainsKey(instrument.ThermalSerial) && heard.ContainsKey(instrument.RheometerSerial)); i++)
            {
                ConnectionHelper.QueryInstrumentAll();
                Thread.Sleep(100);
            }
            ConnectionHelper.StopListeningThreads();
        }

        public static T Get<T>(object owner, string name)
        {
            Type type = owner as Type ?? owner.GetType();
            const BindingFlags all = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
            return (T)(type.GetField(name, all)?.GetValue(owner as Type == null ? owner : null)
                       ?? type.GetProperty(name, all).GetValue(owner as Type == null ? owner : null));
        }

        public static void Set(object owner, string name, object value)
        {
            owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(owner, value);
        }

        public static object Call(object owner, string name, params object[] args)
        {
            Type type = owner as Type ?? owner.GetType();
            MethodInfo method = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            return method.Invoke(owner as Type == null ? owner : null, args);
        }

        /// <summary>Runs <paramref name="action"/> on this thread while a user answers the dialogs it
        /// opens, one step a dialog in turn: a step gets the newest open form and says whether it acted
        /// on it. Returns the number of steps that found no dialog.</summary>
        public static int Answering(Action action, params Func<Form, bool>[] steps)
        {
            int next = 0;
            bool posted = false;
            DateTime giveUp = DateTime.Now.AddSeconds(60);
            using (var timer = new System.Windows.Forms.Timer { Interval = 200 })
            {
                timer.Tick += (sender, e) =>
                {
                    Form top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible);
                    if (top != null && DateTime.Now > giveUp)
                        top.Close(); // a dialog no step answers fails the test instead of stopping it
                    if (top == null || next == steps.Length || posted)
                        return;
                    // The step runs from the message loop, not from the tick: the timer ticks on
                    // while a dialog that the step opens waits for the next step.
                    posted = true;
                    top.BeginInvoke((Action)(() =>
                    {
                        posted = false;
                        if (!steps[next++](top))
                            next--;
                    }));
                };
                timer.Start();
                action();
            }
            return steps.Length - next;
        }

        /// <summary>A step that presses the button of the given text on a form of the given title.</summary>
        public static Func<Form, bool> Press(string title, string button)
        {
            return form =>
            {
                if (form.Text != title)
                    return false;
                Button found = All(form).OfType<Button>().FirstOrDefault(b => b.Text.Replace("&", "") == button);
                if (found != null)
                    found.PerformClick();
                else
                    form.DialogResult = (DialogResult)Enum.Parse(typeof(DialogResult), button);
                return true;
            };
        }

        public static IEnumerable<Control> All(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control grandChild in All(child))
                    yield return grandChild;
            }
        }
    }
}
