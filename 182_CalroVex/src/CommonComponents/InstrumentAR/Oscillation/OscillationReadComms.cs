/*
 * Sends the OSCREAD command and parses its multi-line reply into per-read oscillation results.
 * Request clears the previous result arrays and the reply counter. The first reply carries the
 * number of reads and the flow values, and it sizes every array. Each later reply is one read row,
 * stored at the next index. Each row's cosine and sine pairs become amplitude and phase through
 * ArOscillationPoint, rows with at least ten fields also fill the axial arrays, and the getters
 * return a stored entry by read index once Request has returned.
 */
#region Using Directives
using CalroVex.CommonComponents.General;
using CalroVex.InstrumentARComms;
#endregion Using Directives

namespace CalroVex.CommonComponents.InstrumentAR.Oscillation
{
    internal class OscillationReadComms : CommsRequest
    {
        /// <summary>
        /// Number of reply lines handled so far; 0 means the next line is the header.
        /// </summary>
        private int _replyCount;

        /// <summary>
        /// Flow values from the header reply; the third and fourth are parsed only from a
        /// five-field header.
        /// </summary>
        private double _flowValue1;

        private double _flowValue2;

        private double _flowValue3;

        private double _flowValue4;

        /// <summary>
        /// One entry per read, allocated from the header count; each array is indexed by read
        /// number.
        /// </summary>
        private double[] _frequencies;

        private double[] _torques;

        private double[] _displacements;

        private double[] _phases;

        private double[] _torquePhases;

        private double[] _displacementPhases;

        /// <summary>
        /// The axial arrays are allocated for every header but filled only from rows with ten or
        /// more fields, so otherwise they hold zeros.
        /// </summary>
        private double[] _ospAxialForces;

        private double[] _ospAxialDisplacements;

        private double[] _ospAxialForcePhases;

        private double[] _ospAxialDisplacementPhases;

        private double[] _ospAxialPhases;

        /// <summary>
        /// Field positions in a data row: the frequency comes first, followed by cosine and sine
        /// pairs for torque and then amplitude.
        /// </summary>
        private const int FrequencyIndex = 0;

        private const int TorqueCosineIndex = 1;

        private const int TorqueSineIndex = 2;

        private const int AmplitudeCosineIndex = 3;

        private const int AmplitudeSineIndex = 4;

        /// <summary>
        /// In a six-field row the phase correlation is field 5. In a ten-field row, field 5 starts
        /// the axial pairs and the correlation moves to field 9, which is why two constants share
        /// the value 5.
        /// </summary>
        private const int PhaseCorrelationIndex = 5;

        private const int OspAxialForceCosineIndex = 5;

        private const int OspAxialForceSineIndex = 6;

        private const int OspAxialAmplitudeCosineIndex = 7;

        private const int OspAxialAmplitudeSineIndex = 8;

        private const int OspPhaseCorrelationIndex = 9;

        public OscillationReadComms(ArInstrument instrument) : base(instrument)
        {
            Command = "OSCREAD";
        }

        protected OscillationReadComms()
        {
        }

        public override int ReplyCount
        {
            get
            {
                return _replyCount;
            }
        }

        public double FlowValue1
        {
            get
            {
                return _flowValue1;
            }
        }

        public double FlowValue2
        {
            get
            {
                return _flowValue2;
            }
        }

        public double FlowValue3
        {
            get
            {
                return _flowValue3;
            }
        }

        public double FlowValue4
        {
            get
            {
                return _flowValue4;
            }
        }

        public bool IsAxial { get; set; }

        /// <summary>
        /// Results from an earlier request are cleared, so no getter can return them once a new
        /// request starts.
        /// </summary>
        public override ActualCommsError Request()
        {
            _replyCount = 0;

            _frequencies = null;
            _torques = null;
            _displacements = null;

            _phases = null;
            _torquePhases = null;
            _displacementPhases = null;

            _ospAxialDisplacements = null;
            _ospAxialForces = null;
            _ospAxialDisplacementPhases = null;
            _ospAxialForcePhases = null;
            _ospAxialPhases = null;

            return base.Request();
        }

        /// <summary>
        /// After the guard calls, a null array or an index outside the array yields NaN rather than
        /// an exception from the array access; the other getters follow the same pattern.
        /// </summary>
        public double GetFrequency(int index)
        {
            CheckParameter.ForNull(_frequencies);
            CheckParameter.ForOutOfRange(index, 0, _frequencies.Length - 1);

            if (_frequencies != null && index >= 0 && index < _frequencies.Length)
            {
                return _frequencies[index];
            }

            return double.NaN;
        }

        public double GetOscillatoryTorque(int index)
        {
            CheckParameter.ForNull(_torques);
            CheckParameter.ForOutOfRange(index, 0, _torques.Length - 1);

            if (_torques != null && index >= 0 && index < _torques.Length)
            {
                // Result is in N.m
                return _torques[index];
            }

            return double.NaN;
        }

        public double GetOscillatoryDisplacement(int index)
        {
            CheckParameter.ForNull(_displacements);
            CheckParameter.ForOutOfRange(index, 0, _displacements.Length - 1);

            if (_displacements != null && index >= 0 && index < _displacements.Length)
            {
                // Result is in meters
                return _displacements[index];
            }

            return double.NaN;
        }

        /// <summary>
        /// Axial force amplitude for the read; it is zero for reads whose row had fewer than ten
        /// fields.
        /// </summary>
        public double GetOspAxialForce(int index)
        {
            CheckParameter.ForNull(_torques);
            CheckParameter.ForOutOfRange(index, 0, _ospAxialForces.Length - 1);

            if (_ospAxialForces != null && index >= 0 && index < _ospAxialForces.Length)
            {
                return _ospAxialForces[index];
            }

            return double.NaN;
        }

        public double GetOspAxialDisplacement(int index)
        {
            CheckParameter.ForNull(_ospAxialDisplacements);
            CheckParameter.ForOutOfRange(index, 0, _ospAxialDisplacements.Length - 1);

            if (_ospAxialDisplacements != null && index >= 0 && index < _ospAxialDisplacements.Length)
            {
                // Result is in meters
                return _ospAxialDisplacements[index];
            }

            return double.NaN;
        }

        public double GetPhase(int index)
        {
            CheckParameter.ForNull(_phases);
            CheckParameter.ForOutOfRange(index, 0, _phases.Length - 1);

            if (_phases != null && index >= 0 && index < _phases.Length)
            {
                // Result is in degrees
                return _phases[index];
            }

            return double.NaN;
        }

        public double GetOspAxialPhase(int index)
        {
            CheckParameter.ForNull(_ospAxialPhases);
            CheckParameter.ForOutOfRange(index, 0, _ospAxialPhases.Length - 1);

            if (_ospAxialPhases != null && index >= 0 && index < _ospAxialPhases.Length)
            {
                // Result is in degrees
                return _ospAxialPhases[index];
            }

            return double.NaN;
        }

        /// <summary>
        /// Torque phase in degrees, taken before it is combined with the displacement phase and the
        /// correlation value.
        /// </summary>
        public double GetRawPhaseTorque(int index)
        {
            CheckParameter.ForNull(_torquePhases);
            CheckParameter.ForOutOfRange(index, 0, _torquePhases.Length - 1);

            if (_torquePhases != null && index >= 0 && index < _torquePhases.Length)
            {
                return _torquePhases[index];
            }

            return double.NaN;
        }

        public double GetRawPhaseDisplacement(int index)
        {
            CheckParameter.ForNull(_displacementPhases);
            CheckParameter.ForOutOfRange(index, 0, _displacementPhases.Length - 1);

            if (_displacementPhases != null && index >= 0 && index < _displacementPhases.Length)
            {
                return _displacementPhases[index];
            }

            return double.NaN;
        }

        public double GetRawOspPhaseAxialForce(int index)
        {
            CheckParameter.ForNull(_ospAxialForcePhases);
            CheckParameter.ForOutOfRange(index, 0, _ospAxialForcePhases.Length - 1);

            if (_ospAxialForcePhases != null && index >= 0 && index < _ospAxialForcePhases.Length)
            {
                return _ospAxialForcePhases[index];
            }

            return double.NaN;
        }

        public double GetRawPhaseOspAxialDisplacement(int index)
        {
            CheckParameter.ForNull(_ospAxialDisplacementPhases);
            CheckParameter.ForOutOfRange(index, 0, _ospAxialDisplacementPhases.Length - 1);

            if (_ospAxialDisplacementPhases != null && index >= 0 && index < _ospAxialDisplacementPhases.Length)
            {
                return _ospAxialDisplacementPhases[index];
            }

            return double.NaN;
        }

        /// <summary>
        /// The first line goes to the header parser, and each later line goes to ReadData at the
        /// counter minus one. The counter advances even when parsing fails.
        /// </summary>
        protected override ArCommsErrorCode ProcessReply(string reply)
        {
            ArCommsErrorCode errorCode;

            string[] replyParts = SplitReply(reply);

            if (ReplyCount == 0)
            {
                errorCode = ProcessFirstReply(replyParts);
            }
            else
            {
                errorCode = ReadData(replyParts, _replyCount - 1);
            }

            _replyCount++;

            return errorCode;
        }

        /// <summary>
        /// A header needs at least three fields: the read count and two flow values. With exactly
        /// five fields, two more flow values are required. Any other length of three or more
        /// succeeds with only two flows; e.g. a four-field header parses flows 1 and 2 and ignores
        /// the fourth field.
        /// </summary>
        protected ArCommsErrorCode ProcessFirstReply(string[] replyParts)
        {
            ArCommsErrorCode errorCode = ArCommsErrorCode.ValueOutOfRange;

            if (replyParts.Length > 2)
            {
                int numberReads;

                if (TryParse(replyParts[0], out numberReads))
                {
                    // The arrays are allocated as soon as the count parses, even if a flow value
                    // then fails to parse.
                    ExpectedReplyCount = numberReads + 1; // Plus one for the first reply

                    _frequencies = new double[numberReads];
                    _torques = new double[numberReads];
                    _displacements = new double[numberReads];
                    _phases = new double[numberReads];
                    _torquePhases = new double[numberReads];
                    _displacementPhases = new double[numberReads];
                    _ospAxialForces = new double[numberReads];
                    _ospAxialDisplacements = new double[numberReads];
                    _ospAxialForcePhases = new double[numberReads];
                    _ospAxialDisplacementPhases = new double[numberReads];
                    _ospAxialPhases = new double[numberReads];

                    if (TryParse(replyParts[1], out _flowValue1))
                    {
                        if (TryParse(replyParts[2], out _flowValue2))
                        {
                            if (replyParts.Length == 5)
                            {
                                if (TryParse(replyParts[3], out _flowValue3))
                                {
                                    if (TryParse(replyParts[4], out _flowValue4))
                                    {
                                        errorCode = ArCommsErrorCode.None;
                                    }
                                }
                            }
                            else
                            {
                                errorCode = ArCommsErrorCode.None;
                            }
                        }
                    }
                }
            }

            return errorCode;
        }

        /// <summary>
        /// Rows shorter than six fields, or with any field that does not parse, give
        /// ValueOutOfRange and store nothing for that read.
        /// </summary>
        private ArCommsErrorCode ReadData(string[] replyParts, int storeIndex)
        {
            ArCommsErrorCode errorCode = ArCommsErrorCode.None;

            if (replyParts.Length >= 6) // The output can be 6 or 10 - assume new scalars will be purely added on.
            {
                double[] values = new double[replyParts.Length];

                for (int i = 0; i < replyParts.Length; i++)
                {
                    if (!TryParse(replyParts[i], out values[i]))
                    {
                        errorCode = ArCommsErrorCode.ValueOutOfRange;
                        break;
                    }
                }

                // at this point we expect torque in N.m and displacement in meters
                if (errorCode == ArCommsErrorCode.None)
                {
                    // Each amplitude and phase comes from one cosine/sine pair: first torque, then
                    // the displacement amplitude.
                    double torque = ArOscillationPoint.CalculateValue(
                        values[TorqueCosineIndex],
                        values[TorqueSineIndex]);

                    double displacement = ArOscillationPoint.CalculateValue(
                        values[AmplitudeCosineIndex],
                        values[AmplitudeSineIndex]);

                    double torquePhase = ArOscillationPoint.CalculatePhase(
                        values[TorqueCosineIndex],
                        values[TorqueSineIndex]);

                    double displacementPhase = ArOscillationPoint.CalculatePhase(
                        values[AmplitudeCosineIndex],
                        values[AmplitudeSineIndex]);

                    _frequencies[storeIndex] = values[FrequencyIndex];
                    _torques[storeIndex] = torque; // N.m
                    _displacements[storeIndex] = displacement; // meters
                    _torquePhases[storeIndex] = torquePhase; // degrees
                    _displacementPhases[storeIndex] = displacementPhase; // degrees

                    int phaseCorrelationIndex = PhaseCorrelationIndex;

                    // A row of ten or more fields carries the axial pairs, and its correlation
                    // field is at 9 instead of 5.
                    if (replyParts.Length >= 10)
                    {
                        phaseCorrelationIndex = OspPhaseCorrelationIndex; // 9

                        double ospAxialForces = ArOscillationPoint.CalculateValue(
                            values[OspAxialForceCosineIndex],
                            values[OspAxialForceSineIndex]);

                        double ospAxialDisplacements = ArOscillationPoint.CalculateValue(
                            values[OspAxialAmplitudeCosineIndex],
                            values[OspAxialAmplitudeSineIndex]);

                        double ospAxialForcePhases = ArOscillationPoint.CalculatePhase(
                            values[OspAxialForceCosineIndex],
                            values[OspAxialForceSineIndex]);

                        double ospAxialDisplacemetPhases = ArOscillationPoint.CalculatePhase(
                            values[OspAxialAmplitudeCosineIndex],
                            values[OspAxialAmplitudeSineIndex]);

                        // The axial phase is derived from the axial displacement and force phases,
                        // using the same correlation field as the main phase.
                        double ospAxialPhase = ArOscillationPoint.CalculatePhase(
                            ospAxialDisplacemetPhases,
                            ospAxialForcePhases,
                            values[phaseCorrelationIndex]);

                        _ospAxialDisplacements[storeIndex] = ospAxialDisplacements; // meters
                        _ospAxialForces[storeIndex] = ospAxialForces;
                        _ospAxialDisplacementPhases[storeIndex] = ospAxialDisplacemetPhases; // degrees
                        _ospAxialForcePhases[storeIndex] = ospAxialForcePhases; // degrees
                        _ospAxialPhases[storeIndex] = ospAxialPhase; // degrees
                    }

                    // The main phase uses the correlation field chosen above, so in ten-field rows
                    // it reads field 9.
                    double phase = ArOscillationPoint.CalculatePhase(
                        displacementPhase,
                        torquePhase,
                        values[phaseCorrelationIndex]);

                    _phases[storeIndex] = phase;
                }
            }
            else
            {
                errorCode = ArCommsErrorCode.ValueOutOfRange;
            }

            return errorCode;
        }
    }
}
