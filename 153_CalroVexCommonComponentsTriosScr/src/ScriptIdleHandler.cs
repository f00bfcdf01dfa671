/*
 * Runs event scripts on the application's idle ticks. The constructor loads the event set from the
 * user path, or writes a default one when the file is missing, and subscribes to instrument
 * run-state changes. Matching transitions, due idle events and Python files found in a RunOnce
 * folder are put on a queue. FireScriptQueue starts one queued script at a time on the event host
 * when it is Idle. When the host reports Done, it renames a finished RunOnce file and calls
 * SetIdle. Enable is false after construction, so nothing happens until it is switched on.
 */
using System.Collections.Generic;

using CalroVex.CommonComponents.TriosScripting.DebugUI;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

using System.Xml.Serialization;
using CalroVex.Utils;
using System.IO;

namespace CalroVex.CommonComponents.TriosScripting
{
    public class ScriptIdleHandler : IScriptHandler
    {
        /// <summary>
        /// Counts idle ticks only while Enable is true. Used for OnIdle intervals and the
        /// every-10-tick checks.
        /// </summary>
        private int tickCnt = 0;

        private const string scriptFileRoot = "EventSet.pyh";
        /// <summary>
        /// Ends with a backslash so checkRunOnce can append the RunOnce folder by plain
        /// concatenation.
        /// </summary>
        private const string scriptPathRoot = @"ScriptHandler\";
        private const string scriptAutoRunPath = @"RunOnce\";

        private PythonScriptEventSet scriptEventSet = null;

        private string scriptPath = null;
        private string scriptEventFile = null;

        /// <summary>
        /// Pending events, fired one at a time by FireScriptQueue.
        /// </summary>
        private Queue<PythonScriptEvent> scriptEvents = new Queue<PythonScriptEvent>();
        /// <summary>
        /// The event currently running on the event host, or null when none is. checkRunOnce also
        /// requires it to be null before scanning.
        /// </summary>
        private PythonScriptEvent lastScriptEvent = null;
        private IPythonScriptHost _scriptEventHost = null;
        private IPythonScriptHost _scriptDebugHost = null;
        private IScriptToolProvider toolWindowProvider;
        private ScriptCmdConsumer cmdConsumer;

        public ScriptIdleHandler(IPythonScriptHost scriptHost)
        {
            _scriptEventHost = scriptHost;

            // Built after _scriptEventHost is set, because the consumer reads this handler's
            // hosts.
            cmdConsumer = new ScriptCmdConsumer(this);
            
            System.Diagnostics.Trace.WriteLine("SciptIdleHandler ctor");

            toolWindowProvider = new ScriptToolWindowProvider();

            // Currently only listen for RunState Transitions
            if (scriptHost.App is IHasInstrument)
                (scriptHost.App as IHasInstrument).Instrument.RunStateChanged += Instrument_RunStateChanged;

            // The event set lives at UserPath\ScriptHandler\EventSet.pyh.
            scriptPath = Path.Combine(scriptHost.App.Prefs.UserPath, scriptPathRoot);
            scriptEventFile = Path.Combine(scriptPath, scriptFileRoot);

            scriptEventSet = openEventFile(scriptEventFile);
            // Sets each event's ValidFile from files next to the event set.
            scriptEventSet.CheckFileUpdate();

            // We don't want it to run on Open.
            Enable = false;
        }

        /// <summary>
        /// Serializes the scriptEventSet field, not a parameter, so the field must be set before
        /// this is called. FileMode.Create overwrites any existing file.
        /// </summary>
        private void saveEventFile(string fileName)
        {
            System.Diagnostics.Trace.WriteLine("saveEventFile contains " + scriptEventSet.EventList.Count);

            //create preset Folder if needed
            var pathDir = Path.GetDirectoryName(fileName);

            if (!Directory.Exists(pathDir))
                Directory.CreateDirectory(pathDir);


            var xmlProject = new XmlSerializer(typeof(PythonScriptEventSet));
            using (var filestream = new FileStream(fileName, FileMode.Create))
            {
                xmlProject.Serialize(filestream, scriptEventSet);
            }
        }

        private PythonScriptEventSet openEventFile(string fileName)
        {
            PythonScriptEventSet retSet;

            if (File.Exists(fileName))
            {
                var xmlProject = new XmlSerializer(typeof(PythonScriptEventSet));
                using (var filestream = new FileStream(fileName, FileMode.Open))
                {
                    retSet = (PythonScriptEventSet)xmlProject.Deserialize(filestream);
                }
            }
            else
            {
                retSet = new PythonScriptEventSet();
                // Assigned here because saveEventFile writes the field, which is still null while
                // the constructor runs.
                scriptEventSet = retSet;

                createDefaultEvents(retSet);

                saveEventFile(fileName);

            }

            // FileName is ignored by the serializer, so it is restored after both loading and
            // creating.
            retSet.FileName = fileName;

            return retSet;
        }

        /// <summary>
        /// Adds two defaults: idle.py every 50 ticks, and dumpMatrix.py on the transition from
        /// Opening to Undefined. The PythonScriptEvent constructor creates both disabled.
        /// </summary>
        private void createDefaultEvents(PythonScriptEventSet eventSet)
        {
            PythonScriptEvent evt;

            evt = new PythonScriptEvent(ScriptEventType.OnIdle, @"idle.py", 50, RunState.Undefined);
            eventSet.Add(evt);

            evt = new PythonScriptEvent(ScriptEventType.RunStateTransition,
                    @"dumpMatrix.py", 0, RunState.Opening, RunState.Undefined);
            eventSet.Add(evt);
        }


        // We just queue up run state transitions, then we'll process one per Idle time Tick.
        private void Instrument_RunStateChanged(object sender, RunStateEventArgs e)
        {
            // An event is queued only if it is enabled, is a transition event, has its file
            // present, and matches both states of the change. Undefined is compared like any other
            // value.
            foreach(var evt in scriptEventSet.EventList)
            {
                if (!evt.Enabled)
                    continue;

                if (evt.EventType != ScriptEventType.RunStateTransition)
                    continue;

                if (!evt.ValidFile)
                    continue;
                
                if (evt.OldState != e.OldRunState)
                    continue;

                if (evt.NewState != e.NewRunState)
                    continue;

                QueueScriptEvent(evt);
            }
               
        }


        // Process Idle run ticks
        public void OnIdleUpdate(object sender, System.EventArgs e)
        {
            // Nothing happens while Enable is false, not even tick counting.
            if (Enable)
            {
                tickCnt++;

                foreach (var evt in scriptEventSet.EventList)
                {
                    if (!evt.Enabled)
                        continue;

                    if (evt.EventType != ScriptEventType.OnIdle)
                        continue;

                    if (!evt.ValidFile)
                        continue;

                    // With TickCnt 50, the event is queued on ticks 50, 100, 150 and so on.
                    if ((tickCnt % evt.TickCnt) == 0)
                    {
                        QueueScriptEvent(evt);
                    }

                }
                // Check every 10 ticks.
                if ((tickCnt % 10) == 0)
                {
                    // Ticks 10, 20 and so on scan RunOnce, while ticks 11, 21 and so on refresh
                    // ValidFile, so the two never share a tick.
                    checkRunOnce();
                }
                // Check every 10 ticks, offset from checkRunOnce firing...
                if ((tickCnt % 10) == 1)
                {
                    scriptEventSet.CheckFileUpdate();
                }

                // At most one queued script starts per tick.
                FireScriptQueue();

            }
        }


        #region ** Interface Requirements **

        public bool IsRunning { get; set; }

        /// <summary>
        /// Toggled by ScriptToggleEvents, and false after construction.
        /// </summary>
        public bool Enable { get; set; }

        /// <summary>
        /// Read by the post command handler to disable most menu items.
        /// </summary>
        public bool DisableUI { get; set; }

        public IPythonScriptHost ScriptEventHost
        {
            get { return _scriptEventHost; }
        }

        public IPythonScriptHost ScriptDebugHost
        {
            get { return _scriptDebugHost; }
            // The load commands in ScriptCmdConsumer replace this host.
            set { _scriptDebugHost = value; }
        }

        public IScriptToolProvider ScriptToolWindowProvider
        {
            get { return toolWindowProvider; }
        }

        public ICmdConsumer ScriptCmdConsumer
        {
            get { return cmdConsumer; }
        }

        public ICmdConsumer PreCmdConsumer
        {
            get { return cmdConsumer.PreCmdConsumer; }
        }

        public ICmdConsumer PostCmdConsumer
        {
            get { return cmdConsumer.PostCmdConsumer; }
        }

        #endregion

        #region ** EventScript Queue Management **

        private void QueueScriptEvent(PythonScriptEvent evt)
        {
            // The path is built only for the trace line. The event itself is queued unchanged.
            var fileName = Path.Combine(scriptPath, evt.ScriptFile);

            System.Diagnostics.Trace.WriteLine(" ****** QueueScriptEvent Script file: "
                + fileName + " *************** tick :" + tickCnt);

            scriptEvents.Enqueue(evt);
        }

        private void FireScriptQueue()
        {
            // A new script starts only from Idle. A Done host first passes through the else
            // branch, which calls SetIdle, so at least one tick separates consecutive scripts.
            if (_scriptEventHost.DebugState == ScriptDebugState.Idle)
            {
                if (scriptEvents.Count > 0)
                {
                    lastScriptEvent = scriptEvents.Dequeue();

                    var fileName = Path.Combine(scriptPath, lastScriptEvent.ScriptFile);

                    // A queued event whose file vanished is dropped silently and lastScriptEvent
                    // is cleared so later scans and events can proceed.
                    if (File.Exists(fileName))
                    {
                        System.Diagnostics.Trace.WriteLine(" ****** FireScriptQueue Script file: "
                            + fileName + " ***************");

                        _scriptEventHost.FileName = fileName;
                        _scriptEventHost.Execute();
                    }
                    else
                    {
                        lastScriptEvent = null;
                    }
                }
                else
                {
                    // When the queue is empty and the host is idle, a RunOnce scan runs.
                    this.checkRunOnce();
                }
            }
            else
            {
                if (this._scriptEventHost.DebugState == ScriptDebugState.Done)
                {
                    if (lastScriptEvent != null)
                    {
                        // RunOnce scripts are renamed after they finish so later scans skip them.
                        // ScriptFile holds the path returned by the directory scan.
                        if (lastScriptEvent.EventType == ScriptEventType.RunOnce)
                        {
                            // Extension to signal as executed, avoid wildcards, if file exists.
                            if (File.Exists(lastScriptEvent.ScriptFile))
                            {
                                // ChangeExtension turns run.py into run._py, which no longer
                                // matches *.py. Any existing done file is deleted first because
                                // File.Move throws when the target exists.
                                var doneFile = Path.ChangeExtension(lastScriptEvent.ScriptFile, "_py");
                                if (File.Exists(doneFile))
                                    File.Delete(doneFile);
                                File.Move(lastScriptEvent.ScriptFile, doneFile);
                            }
                        }
                        lastScriptEvent = null;
                    }

                    // Allow execution of next script.
                    _scriptEventHost.SetIdle();
                }
            }
        }

        private void checkRunOnce()
        {
            // scriptPath ends in a separator, so this yields the ScriptHandler\RunOnce\ folder
            // under the user path.
            var fileName = scriptPath + scriptAutoRunPath;

            if (System.IO.Directory.Exists(fileName))
            {
                // Skipped while the host is busy or while a finished event still awaits its Done
                // handling.
                if (_scriptEventHost.DebugState == ScriptDebugState.Idle && lastScriptEvent == null)
                {
                    string[] fileList = System.IO.Directory.GetFiles(fileName, "*.py");

                    if (fileList.Length > 0)
                    {
                        foreach (var file in fileList)
                        {
                            System.Diagnostics.Trace.WriteLine("runOnce: " + file);

                            // See if it's already queued up...
                            bool alreadyQueued = false;
                            // Compares against the full paths from GetFiles, which is the form
                            // stored in RunOnce events.
                            foreach(var evt in scriptEvents)
                            {
                                if (evt.ScriptFile == file)
                                {
                                    alreadyQueued = true;
                                    break;
                                }
                            }

                            if (!alreadyQueued)
                            {
                                // Enabled stays false from the constructor, but FireScriptQueue
                                // does not check it.
                                var runOnceEvt = new PythonScriptEvent(ScriptEventType.RunOnce, file, 0, RunState.Undefined);
                                scriptEvents.Enqueue(runOnceEvt);

                                System.Diagnostics.Trace.WriteLine(" ****** checkRunOnce Enqueue Script file: "
                                   + runOnceEvt.ScriptFile + " ***************");
                            }
                        }
                    }
                }
            }
        }
        #endregion
    }
}
