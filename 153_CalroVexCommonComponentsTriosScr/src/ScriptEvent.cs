/*
 * Describes event scripts in a form that XmlSerializer can read and write. Each PythonScriptEvent
 * names a script file and the trigger that queues it: an idle tick interval or a run-state
 * transition. PythonScriptEventSet holds the list and the path it was loaded from, and uses that
 * path to mark each entry's file as present or missing.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.TriosScripting
{
    /// <summary>
    /// XmlSerializer uses the parameterless constructor, which marks the event Invalid.
    /// </summary>
    [XmlRoot("PythonScriptEvent")]
    public class PythonScriptEvent
    {
        public PythonScriptEvent()
        {
            EventType = ScriptEventType.Invalid;
        }

        public PythonScriptEvent(ScriptEventType evtType, string file, 
            int ticks = 0, RunState oldState = RunState.Undefined, RunState newState = RunState.Undefined)
        {
            EventType = evtType;
            ScriptFile = file;
            TickCnt = ticks;
            OldState = oldState;
            NewState = newState;
            // Events built with this constructor start disabled.
            Enabled = false;
        }

        public ScriptEventType EventType { get; set; }
        public string ScriptFile { get; set; }
        public RunState OldState { get; set; }
        public RunState NewState { get; set; }
        public int TickCnt { get; set; }

        // Set after checking that the script file exists.
        public bool ValidFile { get; set; }
        public bool Enabled { get; set; }

        public override string ToString()
        {
            return "PythonScripeEvent " + EventType.ToString() + " Enabled: " + Enabled.ToString()
                        + " " + TickCnt.ToString() + " OldState: " + OldState.ToString()
                        + " NewState: " + NewState.ToString()
                        + " Valid: " + ValidFile.ToString()
                        + " File: " + ScriptFile;
        }
    }
    public class PythonScriptEventSet
    {
        [XmlArray("EventList")]
        [XmlArrayItem(typeof(PythonScriptEvent), ElementName = "PythonScriptEvent")]
        public List<PythonScriptEvent> EventList { get; set; }

        /// <summary>
        /// Not serialized. The loader sets it after reading, and checkScriptFiles needs it to
        /// locate the scripts.
        /// </summary>
        [XmlIgnoreAttribute]
        public string FileName { get; set; }

        public PythonScriptEventSet()
        {
            EventList = new List<PythonScriptEvent>();
        }

        public void Add(PythonScriptEvent evt)
        {
            EventList.Add(evt);
        }

        /// <summary>
        /// Always returns true. Its only effect is refreshing ValidFile.
        /// </summary>
        public bool CheckFileUpdate()
        {
            checkScriptFiles();

            return true;
        }

        private void checkScriptFiles()
        {
            // With no FileName, each ValidFile keeps whatever value was deserialized.
            if (FileName != null)
            {
                var dir = System.IO.Path.GetDirectoryName(FileName);

                foreach(PythonScriptEvent evt in EventList)
                {
                    // Resolves ScriptFile relative to the directory that holds the event set file.
                    var file = System.IO.Path.Combine(dir, evt.ScriptFile);
                    evt.ValidFile = System.IO.File.Exists(file);
                }
            }
        }

    }

   


}
