namespace CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX
{
    using System;
    using System.Collections.Generic;
    using CalroVex.CommonComponents.General;
    using CalroVex.Thermal.Mercury.InstrumentSupport;
    using CalroVex.MercuryDeviceSupport;
    using System.IO;

    #region SDTCmdSetDualDeltaTCalibrationCommand class

    /// <summary>
    /// A command send to the instrument to set an dual delta T calibration
    /// </summary>
    public class SDTCmdSetDualDeltaTCalibrationCommand : MercuryCommand, IMercuryCalibrationCommand, ISupportTimeApplied
    {
        /// <summary>
        /// Initializes a new instance of the SDTCmdSetDualDeltaTCalibrationCommand class.
        /// <param name="response">calibrationResponse</param>
        /// </summary>
        public SDTCmdSetDualDeltaTCalibrationCommand(IMercuryCalibration response = null) :
            base(50397201u,
                InstrumentCommandType.Action,
                "SDTCmdSetDualDeltaTCalibrationCommand")
        {
            // A non-null calibration supplies the points, GUID and time applied; otherwise the
            // command starts with an empty point list and a fresh GUID.
            if (response != null)
            {
                this.InitWithCalibration(response);
            }
            else
            {
                this.DualDeltaTList = new List<SDTDualDeltaTPoints>();
                this.GUID = Guid.NewGuid();
            }
        }

        /// <summary>
        /// Initializes the command with a given calibration
        /// </summary>
        /// <param name="response"></param>
        public void InitWithCalibration(IMercuryCalibration response)
        {
            // Only a dual delta-T get response carries the point list this command writes, so any
            // other calibration type is rejected here.
            if (!(response is SDTCmdGetDualDeltaTCalibrationResponse))
            {
                throw new ArgumentException("WRONG CALIBRATION PASSED TO DSCCMDSETTEMPERATURECALIBRATION COMMAND!");
            }

            SDTCmdGetDualDeltaTCalibrationResponse temp = response as SDTCmdGetDualDeltaTCalibrationResponse;

            // The point count is taken from the list at this moment, so later edits to the shared
            // list will not update it.
            this.NumberofPoints = temp.DualDeltaTList.Count;
            // The list is shared with the response rather than copied, so changes made through
            // either object show in both.
            this.DualDeltaTList = temp.DualDeltaTList;
            this.GUID = response.GUID;
            // The cast throws if the calibration does not implement ISupportTimeApplied.
            this.TimeApplied = ((ISupportTimeApplied)response).TimeApplied;
        }

        /// <summary>
        /// This is the definition of the Globally Unique Identifier (GUID) for this calibration.
        /// </summary>
        public Guid GUID { get; set; }

        /// <summary>
        /// Holds the points for the dual delta T calibration
        /// </summary>
        public List<SDTDualDeltaTPoints> DualDeltaTList { get; set; }

        /// <summary>
        /// List Number of Rows
        /// </summary>
        public int NumberofPoints { get; set; }

        /// <summary>
        /// Set the Guid to empty
        /// In some cases if this calibration has not been saved to the instrument file,
        /// we want to be able to read back this calibration later
        /// </summary>
        public void SetEmptyGuid()
        {
            this.GUID = Guid.Empty;
        }

        /// <summary>
        /// Write to Binary 
        /// </summary>
        /// <param name="writer">writer</param>
        /// <param name="instrumentVersion">instrument Version</param>
        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            // Field order on the wire is header, 16 GUID bytes, point count, then points, then the
            // optional timestamp.
            base.WriteToBinary(writer, instrumentVersion);
            writer.Write(this.GUID.ToByteArray());
            // The count is written from NumberofPoints but the loop walks the list, so the two
            // must agree or the instrument will misread the points.
            writer.Write(this.NumberofPoints);
            for (int i = 0; i < this.DualDeltaTList.Count; i++)
            {
                // Each point is written as temperature, sample delta-T, then reference delta-T, in
                // the types of those members.
                writer.Write(this.DualDeltaTList[i].Temperature);
                writer.Write(this.DualDeltaTList[i].SampleDeltaT);
                writer.Write(this.DualDeltaTList[i].ReferenceDeltaT);
            }

            // Only instrument version 2 and later expect the time-applied field; older versions
            // must not receive the extra eight bytes.
            if (instrumentVersion >= 2)
            {
                writer.Write(this.TimeApplied.ToBinary());
            }
        }

        /// <summary>
        /// A compact string description of this object.
        /// </summary>
        /// <returns>String description of this object.</returns>
        public override string ToString()
        {
            return nameof(SDTCmdSetDualDeltaTCalibrationCommand);
        }

        /// <summary>
        /// Copy the contents of another item into this item
        /// </summary>
        /// <param name="o"></param>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);

            SDTCmdSetDualDeltaTCalibrationCommand other = o as SDTCmdSetDualDeltaTCalibrationCommand;
            CheckParameter.ForAsFailure(other);

            // Rebuilding the GUID from its bytes gives an equal value; Guid is a value type, so
            // plain assignment would give the same result.
            this.GUID = new Guid(other.GUID.ToByteArray());
            this.NumberofPoints = other.NumberofPoints;
            // The list may be shared with the source calibration, so it is replaced, not cleared.
            this.DualDeltaTList = other.DualDeltaTList.Clone() as List<SDTDualDeltaTPoints>;
            this.TimeApplied = other.TimeApplied;
        }

        /// <summary>
        /// Clone the set command.
        /// </summary>
        /// <returns>A clone of the set command.</returns>
        public override object Clone()
        {
            // Passing null makes the constructor allocate an empty list before CopyFrom runs.
            SDTCmdSetDualDeltaTCalibrationCommand command = new SDTCmdSetDualDeltaTCalibrationCommand(null);
            command.CopyFrom(this);
            return command;
        }

        public DateTime TimeApplied { get; set; }
    }

    #endregion

    #region SDTCmdGetDualDeltaTCalibrationCommand class

    /// <summary>
    /// A command send to the instrument to get dual Delta T calibration
    /// </summary>
    public class SDTCmdGetDualDeltaTCalibrationCommand : MercuryCommand
    {
        /// <summary>
        /// Initializes a new instance of the SDTCmdGetDualDeltaTCalibrationCommand class.
        /// </summary>
        public SDTCmdGetDualDeltaTCalibrationCommand() : base(50331665u, InstrumentCommandType.GetProperty, nameof(SDTCmdGetDualDeltaTCalibrationCommand))
        { }

        /// <summary>
        /// A compact string description of this object.
        /// </summary>
        /// <returns>String description of this object.</returns>
        public override string ToString()
        {
            return "SDTCmdGetDualDeltaTCalibrationCommand";
        }

        /// <summary>
        /// Clone the set command.
        /// </summary>
        /// <returns>A clone of the set command.</returns>
        public override object Clone()
        {
            //Do not deep copy this command. Just create a new copy.
            SDTCmdGetDualDeltaTCalibrationCommand command = new SDTCmdGetDualDeltaTCalibrationCommand();
            // The new instance's type is checked against this one, so a subclass without its own
            // Clone override fails here instead of silently losing its type.
            CheckParameter.ForMismatchedType(command, this);
            command.CopyFrom(this);
            return command;
        }
    }
    #endregion

    #region SDTCmdGetCellConstantsSplineCommand class

    /// <summary>
    /// A command send to the instrument to get the Spline Coefficents table.
    /// </summary>
    public class SDTCmdGetCellConstantsSplineCommand : MercuryCommand
    {
        /// <summary>
        /// Initializes a new instance of the SDTCmdGetCellConstantsSplineCommand class.
        /// </summary>
        public SDTCmdGetCellConstantsSplineCommand() : base(50343957u, InstrumentCommandType.GetProperty, nameof(SDTCmdGetCellConstantsSplineCommand))
        { }

        /// <summary>
        /// A compact string description of this object.
        /// </summary>
        /// <returns>String description of this object.</returns>
        public override string ToString()
        {
            return nameof(SDTCmdGetCellConstantsSplineCommand);
        }

        /// <summary>
        /// Clone the set command.
        /// </summary>
        /// <returns>A clone of the set command.</returns>
        public override object Clone()
        {
            //Do not deep copy this command. Just create a new copy.
            SDTCmdGetCellConstantsSplineCommand command = new SDTCmdGetCellConstantsSplineCommand();
            CheckParameter.ForMismatchedType(command, this);
            command.CopyFrom(this);
            return command;
        }
    }
    #endregion

    #region SDTCmdGetCellConstantsSplineResponse class

    /// <summary>
    /// This is the response to a request to get the Spline Coefficents table.
    /// </summary>
    public class SDTCmdGetCellConstantsSplineResponse : MercuryResponse
    {
        /// <summary>
        /// Initializes a new instance of the SDTCmdGetCellConstantsSplineResponse class.
        /// </summary>
        public SDTCmdGetCellConstantsSplineResponse()
        { }
        public KCellConstantsSpline SplineValues { get; private set; }

        /// <summary>Read a byte encoded structure and populate this object.</summary>
        /// <param name="reader">Contains the encoded buffer.</param>
        /// <param name="instrumentVersion"></param>
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);

            // The whole spline table follows the response header directly, with no version check.
            this.SplineValues = new KCellConstantsSpline(reader);
        }

        /// <summary>
        /// A compact string description of this object.
        /// </summary>
        /// <returns>String description of this object.</returns>
        public override string ToString()
        {
            return nameof(SDTCmdGetCellConstantsSplineResponse);
        }

        /// <summary>Copies the contents of another response into this response</summary>
        /// <param name="o">Response to copy from.</param>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o);

            SDTCmdGetCellConstantsSplineResponse response = o as SDTCmdGetCellConstantsSplineResponse;
            CheckParameter.ForAsFailure(response);
            // KCellConstantsSpline is a struct, but its lists are references, so both responses
            // share the same five lists.
            this.SplineValues = response.SplineValues;
        }

        /// <summary>Clone the response.</summary>
        /// <returns>A duplicate response.</returns>
        public override object Clone()
        {
            SDTCmdGetCellConstantsSplineResponse response = new SDTCmdGetCellConstantsSplineResponse();
            response.CopyFrom(this);
            return response;
        }

    }
    /// <summary>
    /// Structure for Spline Coefficients 
    /// </summary>
    public struct KCellConstantsSpline
    {
        /// <summary>
        /// Coefficients Number of Rows
        /// </summary>
        public int NumberOfPoints;

        /// <summary>
        /// Temperatures list
        /// </summary>
        public List<float> Temperatures { get; private set; }

        /// <summary>
        /// Cell Constants for Heat Capacity
        /// </summary>
        public List<float> CellConstants { get; private set; }

        /// <summary>
        /// Linear Terms for Heat Capacity
        /// </summary>
        public List<float> LinearTerms { get; private set; }

        /// <summary>
        /// Square Terms for Heat Capacity
        /// </summary>
        public List<float> SquareTerms { get; private set; }

        /// <summary>
        /// Cubic Terms for Heat Capacity
        /// </summary>
        public List<float> CubedTerms { get; private set; }

        /// <summary>
        /// Constructor: Create a KCellConstantsSpline by reading the binary stream
        /// </summary>
        /// <param name="bytes"></param>
        public KCellConstantsSpline(BinaryReader bytes) : this()
        {
            // The count is read as a signed 32-bit value; zero or a negative number leaves all
            // five lists empty.
            this.NumberOfPoints = bytes.ReadInt32();

            this.Temperatures = new List<float>();
            // Every column must be read in full, in this order, before the next starts, because
            // the stream holds no markers between them.
            for (int i = 0; i < this.NumberOfPoints; i++)
            {
                this.Temperatures.Add(bytes.ReadSingle());
            }

            this.CellConstants = new List<float>();
            for (int i = 0; i < this.NumberOfPoints; i++)
            {
                this.CellConstants.Add(bytes.ReadSingle());
            }

            this.LinearTerms = new List<float>();
            for (int i = 0; i < this.NumberOfPoints; i++)
            {
                this.LinearTerms.Add(bytes.ReadSingle());
            }

            this.SquareTerms = new List<float>();
            for (int i = 0; i < this.NumberOfPoints; i++)
            {
                this.SquareTerms.Add(bytes.ReadSingle());
            }

            this.CubedTerms = new List<float>();
            for (int i = 0; i < this.NumberOfPoints; i++)
            {
                this.CubedTerms.Add(bytes.ReadSingle());
            }
        }

        /// <summary>
        /// Constructor: Builds a KCellConstantsSpline from the parameters passed
        /// </summary>
        /// <param name="numberOfPoints"></param>
        /// <param name="temperatures"></param>
        /// <param name="cellConstants"></param>
        /// <param name="linearTerms"></param>
        /// <param name="squareTerms"></param>
        /// <param name="cubedTerms"></param>
        public KCellConstantsSpline(int numberOfPoints, List<float> temperatures, List<float> cellConstants, List<float> linearTerms,
            List<float>squareTerms, List<float> cubedTerms)
        {
            // The lists are stored as passed, without copying, and their lengths are not checked
            // against numberOfPoints.
            this.NumberOfPoints = numberOfPoints;
            this.Temperatures = temperatures;
            this.CellConstants = cellConstants;
            this.LinearTerms = linearTerms;
            this.SquareTerms = squareTerms;
            this.CubedTerms = cubedTerms;
        }
    }
    #endregion
}
