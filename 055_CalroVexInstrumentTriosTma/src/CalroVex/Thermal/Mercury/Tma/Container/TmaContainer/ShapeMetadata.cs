using Immutable2;
using CalroVex.Common.DataExportSchema;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.Thermal.Mercury.Tma.Container.TmaContainer
{
    /// <summary>
    /// All these fields hold references to fields defined in the IDataExportSchema for all data files
    /// The fields define the data type and units for the field items.
    /// However no data is in the fields just the headers that were used to create the fields.  
    /// If we write data into any of the three fields below, the column created in the data file will have the
    /// type and units defined in the original field.
    /// </summary>
    public static partial class ShapeMetadata
    {
        /// <summary>
        /// Each shape fills at most three export columns; 2-parameter shapes leave the third field
        /// unused, so columns must be written in this order.
        /// </summary>
        public static readonly Field<IField<double>> Parameter1DataExportField = new Field<IField<double>>(new Keyword("Parameter1DataExportField"));
        public static readonly Field<IField<double>> Parameter2DataExportField = new Field<IField<double>>(new Keyword("Parameter2DataExportField"));
        /// <summary>
        /// Cylinder and Disk map to the same thickness and diameter pair, so their exported headers
        /// are identical.
        /// </summary>
        public static readonly Field<IField<double>> Parameter3DataExportField = new Field<IField<double>>(new Keyword("Parameter3DataExportField"));

        /// <summary>
        /// The header fields of a shape with two parameters, keyed by the first two export fields.
        /// </summary>
        private static IImmutableDictionary Create2ParameterShapeMetadata(IField<double> parameter1, IField<double> parameter2)
        {
            return ImmutableDictionary.Create(Parameter1DataExportField, parameter1, Parameter2DataExportField, parameter2);
        }

        /// <summary>
        /// The header fields of a shape with three parameters, keyed by the three export fields.
        /// </summary>
        private static IImmutableDictionary Create3ParameterShapeMetadata(IField<double> parameter1, IField<double> parameter2, IField<double> parameter3)
        {
            return ImmutableDictionary.Create(Parameter1DataExportField, parameter1, Parameter2DataExportField, parameter2, Parameter3DataExportField, parameter3);
        }

        /// <summary>
        /// Map the shape items for the data file headers from the shape id we get back from Mercury.  
        /// Then if we write into one of the above fields on data export, the appropriate type/unit will be written into 
        /// the header in the data file
        /// </summary>
        public static readonly IImmutableDictionary<SampleShapesEnum, IImmutableDictionary> MetadataBySampleShape = ImmutableDictionary<SampleShapesEnum, IImmutableDictionary>.Create(
            SampleShapesEnum.Cylinder, Create2ParameterShapeMetadata(InstrumentConfiguration.ShapeThickness, InstrumentConfiguration.ShapeDiameter),
            SampleShapesEnum.Cone, Create3ParameterShapeMetadata(InstrumentConfiguration.ShapeLength, InstrumentConfiguration.ShapeMoment, InstrumentConfiguration.ShapeArea),
            SampleShapesEnum.Beam, Create2ParameterShapeMetadata(InstrumentConfiguration.ShapeThickness, InstrumentConfiguration.ShapeArea),
            SampleShapesEnum.RectangularPrism, Create3ParameterShapeMetadata(InstrumentConfiguration.ShapeLength, InstrumentConfiguration.ShapeWidth, InstrumentConfiguration.ShapeThickness),
            SampleShapesEnum.Tube, Create3ParameterShapeMetadata(InstrumentConfiguration.ShapeThickness, InstrumentConfiguration.ShapeInnerDiameter, InstrumentConfiguration.ShapeOuterDiameter),
            SampleShapesEnum.Disk, Create2ParameterShapeMetadata(InstrumentConfiguration.ShapeThickness, InstrumentConfiguration.ShapeDiameter),
            SampleShapesEnum.LWT, Create2ParameterShapeMetadata(InstrumentConfiguration.ShapeThickness, InstrumentConfiguration.ShapeWidth),
            SampleShapesEnum.Spherical, Create3ParameterShapeMetadata(InstrumentConfiguration.ShapeLength, InstrumentConfiguration.ShapeInnerDiameter, InstrumentConfiguration.ShapeOuterDiameter));
    }

}
