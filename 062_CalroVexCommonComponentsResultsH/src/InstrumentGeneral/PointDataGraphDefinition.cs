/*
 * Describes how a point-data graph is laid out: one X variable, up to four lists of Y variables,
 * an ordered list of curve colours, and axis, legend and scaling options. Three static factories
 * return preset definitions for waveform, Lissajous and XY plots, which callers can adjust
 * afterwards. PointDataTableDefinition holds the variables to show in a table and the variables to
 * hide.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public class PointDataGraphDefinition
    {
        /// <summary>
        /// Sets the length of _yVariables and the valid index range, 0 to 3, that GetYVariables and
        /// SetYVariables check against.
        /// </summary>
        private const int NumberOfYAxes = 4;

        private Guid _xVariable = Guid.Empty;
        /// <summary>
        /// Every slot starts null until SetYVariables fills it.
        /// </summary>
        private readonly List<Guid>[] _yVariables = new List<Guid>[NumberOfYAxes];
        private string _name = string.Empty;
        private readonly List<Color> _curveColors = new List<Color>();

        /// <summary>
        /// Only ShowLegend gets a non-default value here; every other auto-property starts at
        /// false, zero or the enum's zero value.
        /// </summary>
        public PointDataGraphDefinition()
        {
            ShowLegend = true;
        }

        public Guid XVariable
        {
            get
            {
                return _xVariable;
            }
            set
            {
                CheckParameter.ForNull(value);
                _xVariable = value;
            }
        }

        /// <summary>
        /// Builds a new list on every call, holding one element or none when XVariable is
        /// Guid.Empty. Adding to the returned list does not change this definition.
        /// </summary>
        public List<Guid> XVariables
        {
            get
            {
                List<Guid> xVariables = new List<Guid>();

                if (_xVariable != Guid.Empty)
                {
                    xVariables.Add(_xVariable);
                }

                return xVariables;
            }
        }

        public bool IsWaveform
        {
            get;
            set;
        }

        public bool DisplayXAxisAtValue
        {
            get;
            set;
        }

        public double XAxisAtValue
        {
            get;
            set;
        }

        public bool DisplayYAxisAtValue
        {
            get;
            set;
        }

        public double YAxisAtValue
        {
            get;
            set;
        }

        public bool ShowLegend
        {
            get;
            set;
        }

        public bool IsContinuousCurve
        {
            get;
            set;
        }
			

        public PointGraphScalingMode AxisScalingMode
        {
            get;
            set;
        }

        public bool NormalizeData
        {
            get;
            set;
        }

        public int XAxisHeight
        {
            get;
            set;
        }

        public int YAxisWidth
        {
            get;
            set;
        }

        public int AxisToLabelSpacing
        {
            get;
            set;
        }

        public bool DoDisplayTicksY
        {
            get;
            set;
        }

        public bool DoDisplayTicksX
        {
            get;
            set;
        }
    
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }    
        }

        /// <summary>
        /// Returns the stored list itself, not a copy, so edits made by the caller change this
        /// axis. A slot never set returns null.
        /// </summary>
        public List<Guid> GetYVariables ( int index )
        {
            CheckParameter.ForOutOfRange ( index , 0 , NumberOfYAxes - 1 ) ;

            return _yVariables[index];
        }

        public void SetYVariables(int index,List<Guid> variables)
        {
            CheckParameter.ForOutOfRange( index, 0, NumberOfYAxes - 1);
            CheckParameter.ForNull(variables);

		    // Stores a copy, so later changes to the caller's list do not alter this axis.
		    _yVariables[index] = new List<Guid>(variables);
        }

        public void AddCurveColor(Color color) => _curveColors.Add(color);
        /// <summary>
        /// Has no range check of its own; an index below zero or at or past CurveColorCount throws
        /// ArgumentOutOfRangeException from List&lt;T&gt;.
        /// </summary>
        public Color GetCurveColor(int index) => _curveColors[index];
        public int CurveColorCount => _curveColors.Count;

        /// <summary>
        /// Waveform preset: full-scale axes, the X axis drawn at value 0, no fixed Y-axis position,
        /// a legend, and curve colours red, blue and green in that order.
        /// </summary>
        public static PointDataGraphDefinition GetWaveFormDefinition()
        {
            PointDataGraphDefinition dataGraphDefintion = new PointDataGraphDefinition();
            dataGraphDefintion.IsWaveform = true;
            dataGraphDefintion.AxisScalingMode = PointGraphScalingMode.FullScale;
            dataGraphDefintion.DisplayXAxisAtValue = true;
            dataGraphDefintion.XAxisAtValue = 0;
            dataGraphDefintion.DisplayYAxisAtValue = false;
            dataGraphDefintion.ShowLegend = true;

            dataGraphDefintion.AddCurveColor(Color.Red);
            dataGraphDefintion.AddCurveColor(Color.Blue);
            dataGraphDefintion.AddCurveColor(Color.Green);

            return dataGraphDefintion;
        }

        /// <summary>
        /// Lissajous preset: full-scale axes, both axis positions enabled but set to NaN, no
        /// legend, 300 for both axis sizes, a continuous curve and a single red colour.
        /// </summary>
        public static PointDataGraphDefinition GetLissajousPlotDefinition()
        {
            PointDataGraphDefinition graphDefinition = new PointDataGraphDefinition();

            graphDefinition.IsWaveform = true;
            graphDefinition.AxisScalingMode = PointGraphScalingMode.FullScale;
            graphDefinition.DisplayXAxisAtValue = true;
            graphDefinition.XAxisAtValue = Double.NaN;
            graphDefinition.DisplayYAxisAtValue = true;
            graphDefinition.YAxisAtValue = Double.NaN;

            graphDefinition.IsWaveform = true;
            graphDefinition.ShowLegend = false;
            graphDefinition.YAxisWidth = 300;
            graphDefinition.XAxisHeight = 300;
            graphDefinition.IsContinuousCurve = true;
            graphDefinition.AddCurveColor(Color.Red);

            return graphDefinition;
        }

        /// <summary>
        /// XY preset: Nice scaling, no fixed axis positions, no legend, 600 for both axis sizes,
        /// label spacing of 50, and colours red, blue and green.
        /// </summary>
        public static PointDataGraphDefinition GetXYPlotDefinition()
        {
            PointDataGraphDefinition graphDefinition = new PointDataGraphDefinition();

            graphDefinition.IsWaveform = false;
            graphDefinition.AxisScalingMode = PointGraphScalingMode.Nice;
            graphDefinition.DisplayXAxisAtValue = false;
            graphDefinition.DisplayYAxisAtValue = false;
            graphDefinition.ShowLegend = false;

            graphDefinition.YAxisWidth = 600;
            graphDefinition.XAxisHeight = 600;
            graphDefinition.AxisToLabelSpacing = 50; // larger space between the X&Y axis and their labels
            graphDefinition.AddCurveColor(Color.Red);
            graphDefinition.AddCurveColor(Color.Blue);
            graphDefinition.AddCurveColor(Color.Green);

            return graphDefinition;
        }
    }

    /// <summary>
    /// Lists the variables a point-data table shows and the ones it hides. Both lists are get-only
    /// references, so callers fill them with Add rather than by replacing them.
    /// </summary>
    public class PointDataTableDefinition
    {
        /// <summary>
        /// Becomes true as soon as Variables holds one entry. VariablesToHide plays no part in it.
        /// </summary>
        public bool HasDisplayVariables 
        { 
            get 
            { 
                return Variables.Count > 0 ; 
            }
        }

        public List<Guid> Variables 
        {
            get;
        } = new List<Guid>();

        public List<Guid> VariablesToHide
        {
            get;
        } = new List<Guid>();
    }
}
