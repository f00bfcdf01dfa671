/*
 * Holds one set of gas conditions: temperature, pressure, heater and pressure-control flags, and
 * four gas lines. The four-element GasLines array is the only store for line state. Flow2 to Flow4
 * and Flow2Enabled to Flow4Enabled read and write elements 1 to 3 directly. Element 0 has no named
 * property and is reached only through GasLines. The named properties need GasLines to be non-null
 * with at least four elements, or they throw.
 */
using System;
using CalroVex.InstrumentRuboTypesTga.Actions.Commands.CORTEX;

namespace CalroVex.InstrumentGartanorTypesTga.Actions.Commands.CORTEX
{
    public class Conditions750
    {
        public float Temperature { get; set; }
        public float Pressure { get; set; }
        /// <summary>
        /// The number in the name counts from 1, so Flow2 maps to GasLines[1], the second element.
        /// </summary>
        public float Flow2
        {
            get
            {
                return GasLines[1].Flow;
            }
            set
            {
                GasLines[1].Flow = value;
            }
        }
        public float Flow3
        {
            get
            {
                return GasLines[2].Flow;
            }
            set
            {
                GasLines[2].Flow = value;
            }
        }
        public float Flow4
        {
            get
            {
                return GasLines[3].Flow;
            }
            set
            {
                GasLines[3].Flow = value;
            }
        }
        public bool HeaterOff { get; set; }
        public bool PControlOff { get; set; }
        public bool Flow2Enabled
        {
            get
            {
                return GasLines[1].Enabled;
            }
            set
            {
                GasLines[1].Enabled = value;
            }
        }
        public bool Flow3Enabled
        {
            get
            {
                return GasLines[2].Enabled;
            }
            set
            {
                GasLines[2].Enabled = value;
            }
        }
        public bool Flow4Enabled
        {
            get
            {
                return GasLines[3].Enabled;
            }
            set
            {
                GasLines[3].Enabled = value;
            }
        }

        public GasLine[] GasLines { get; set; }

        public Conditions750(float t, float p, float f2, float f3, float f4, bool hOff = false, bool pOff = false, bool f2Enabled = true, bool f3Enabled = true, bool f4Enabled = true)
        {
            Temperature = t;
            Pressure = p;
            HeaterOff = hOff;
            PControlOff = pOff;
            GasLines = new GasLine[4];
            GasLines[0] = new GasLine();
            GasLines[1] = new GasLine() { Enabled = f2Enabled, Flow = f2 };
            GasLines[2] = new GasLine() { Enabled = f3Enabled, Flow = f3 };
            GasLines[3] = new GasLine() { Enabled = f4Enabled, Flow = f4 };
        }

        /// <summary>
        /// Copies one of two condition sets out of the response, matched through ToLower, so
        /// "Standby" and "ROOM" both match. Each GasLine is a new object holding the response's
        /// Enabled and Flow, so later edits here do not reach the response. Any other string leaves
        /// all four GasLines elements null and the scalar properties at their defaults.
        /// </summary>
        public Conditions750(GetConditions750Response conditions, string conditionType)
        {
            GasLines = new GasLine[4];
            switch (conditionType.ToLower())
            {
                case "standby":
                    {
                        Temperature = conditions.StandbyTemperature;
                        Pressure = conditions.StandbyPressure;
                        HeaterOff = conditions.HeaterOff;
                        PControlOff = conditions.PControlOff;
                        for (int i = 0; i < 4; i++)
                        {
                            GasLines[i] = new GasLine() { Enabled = conditions.StandbyGasLines[i].Enabled, Flow = conditions.StandbyGasLines[i].Flow };
                        }

                        break;
                    }
                case "room":
                    {
                        Temperature = conditions.RoomTemperature;
                        Pressure = conditions.RoomPressure;
                        // The room set carries no heater or pressure-control values, so both are
                        // forced to false.
                        HeaterOff = false;
                        PControlOff = false;
                        for (int i = 0; i < 4; i++)
                        {
                            GasLines[i] = new GasLine() { Enabled = conditions.RoomGasLines[i].Enabled, Flow = conditions.RoomGasLines[i].Flow };
                        }

                        break;
                    }
            }
        }

        /// <summary>
        /// Every GasLines element is a fresh GasLine, so readers can assign GasLines[i].Flow right
        /// away without hitting null.
        /// </summary>
        public Conditions750()
        {
            GasLines = new GasLine[4];
            for (int i = 0; i < 4; i++)
            {
                GasLines[i] = new GasLine();
            }
        }

        public override string ToString()
        {
            var result = ToString(false);
            return result;
        }

        public string ToString(bool hideTPControl)
        {
            var result = string.Format("Flow2 Enabled {0}, Flow {1}, Flow3 Enabled {2}, Flow {3}, Flow4 Enabled {4}, Flow {5}\n",
             Flow2Enabled, Flow2,
             Flow3Enabled, Flow3,
             Flow4Enabled, Flow4);

            var result2 = string.Format("Temperature {0}, Pressure {1}", Temperature, Pressure);

            var result3 = String.Format("\nHeaterOff {0}, PControlOff {1}", HeaterOff, PControlOff);
            if (hideTPControl)
            {
                return result + result2;
            }
            return result + result2 + result3;
        }



    }   //  End of class Conditions750
}
