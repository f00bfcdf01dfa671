/*
 * Holds a camera segment with two capture intervals: a slow one in the first value and a fast one
 * in the second. It moves them between the edit layer and an instrument segment object under the
 * keys "SlowCaptureInterval" and "FastCaptureInterval". Text edits pass through Value and Value2,
 * which parse with the current culture and raise change notices. ValidateProperties checks that
 * the slow interval is not below the fast one before any base checks run. The same two keys serve
 * both the string indexer and InstrumentItemSegment, so renaming a key means renaming it in both
 * places.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryCommonTestService.Enums;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.VelroLio.SupportClasses.Validators;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.MercuryCommonTestService.Model
{
    public class CameraDynamicSegment : SegmentType2
    {
        #region Constructor
        /// <summary>
        /// Defaults give a slow interval of 15 within 1 to 60 and a fast interval of 1 within 1 to
        /// 60.
        /// </summary>
        public CameraDynamicSegment(IUnitsService unitService, IMercuryInstrument instrumentService)
            : this(unitService, instrumentService, 15, 1, 60, 1, 1, 60)
        {}

        public CameraDynamicSegment(IUnitsService unitsService, IMercuryInstrument instrumentService, double value, double minValue, double maxValue, double value2, double minValue2, double maxValue2)
            : base(SegmentType.CameraDynamic, Resources.CameraDynamicImage, unitsService, instrumentService, 196649u, false, Guid.Empty, value, minValue, maxValue, Resources.FastImageCaptureInterval, Guid.Empty, value2, minValue2, maxValue2)
        { }
        #endregion

        #region Properties

        /// <summary>
        /// Starts true and is rewritten on every ValidateProperties call: false while the slow
        /// interval is below the fast one, true otherwise.
        /// </summary>
        private bool _isIncompatibleValues = true;

        public bool IsIncompatibleValues
        {
            get { return _isIncompatibleValues; }
            set
            {
                _isIncompatibleValues = value;
                RaisePropertyChanged("IsIncompatibleValues");
            }
        }

        [DynamicRangeVariableValidator("MinValue", "MaxValue", "FromLocation", false)]
        public override string Value
        {
            // Shows two decimals with group separators in the current culture, so 1234.5 reads
            // "1,234.50".
            get { return String.Format("{0:#,0.00}", _value); }
            set
            {
                // Parsing uses the current culture and no units conversion; when it fails, the
                // field keeps its old number and the "Value" notice makes bindings redisplay it.
                if (Double.TryParse(value, out var result))
                {
                    SetProperty(ref _value, result);
                }
                else
                {
                    RaisePropertyChanged("Value");
                }

                // Raised on both paths because the composed text shown elsewhere depends on this
                // value.
                RaisePropertyChanged("AsString");
            }
        }

        [DynamicRangeVariableValidator("MinValue2", "MaxValue2", "ToLocation", false)]
        public override string Value2
        {
            get { return String.Format("{0:#,0.00}", _value2); }
            set
            {
                if (Double.TryParse(value, out var result))
                {
                    SetProperty(ref _value2, result);
                }
                else
                {
                    RaisePropertyChanged("Value2");
                }

                RaisePropertyChanged("AsString");
            }
        }

        /// <summary>
        /// Any key other than the two interval names throws ArgumentException, on read and on
        /// write.
        /// </summary>
        public override string this[string index]
        {
            get
            {
                switch (index)
                {
                    case "SlowCaptureInterval":
                        return Value;
                    case "FastCaptureInterval":
                        return Value2;
                    default:
                        throw new ArgumentException(String.Format("Segment unknown parm:{0}", index));
                }
            }
            set
            {
                switch (index)
                {
                    case "SlowCaptureInterval":
                        Value = value;
                        break;
                    case "FastCaptureInterval":
                        Value2 = value;
                        break;
                    default:
                        throw new ArgumentException(String.Format("Segment unknown parm:{0}", index));
                }
            }
        }

        IMercurySegment _instrumentItemSegment;

        public override IMercurySegment InstrumentItemSegment
        {
            // Copies the current intervals into the held instrument segment as floats before
            // returning it, so every read carries the latest edits; the setter must have stored a
            // segment first.
            get
            {
                _instrumentItemSegment["SlowCaptureInterval"] = (float)_value;
                _instrumentItemSegment["FastCaptureInterval"] = (float)_value2;
                return _instrumentItemSegment;
            }
            set
            {
                // Loading takes both intervals from the instrument segment without parsing, range
                // checks or change notices.
                _value = value["SlowCaptureInterval"];
                _value2 = value["FastCaptureInterval"];
                _instrumentItemSegment = value;
            }
        }

        protected override TimeSpan EstimatedTime
        {
            get
            {
                return TimeSpan.Zero;
            }
        }
        #endregion

        #region Functions
        public override string ToString()
        {
            // When a backup string has been set, it replaces the composed description.
            if (_backupString == null)
            {
                return String.Format("{0} {1} {2} {3} {4} {5} {6}", Resources.CameraDynamicImage, Resources.SlowImageCapture, Value, Resources.secperimage, Resources.FastImageCaptureInterval, Value2, Resources.secperimage);
            }
            else
            {
                return _backupString;
            }
        }

        public override bool ValidateProperties()
        {
            var errorList = new List<string>();
            // Example: slow 5 and fast 10 adds the error and skips the base checks; slow 10 and
            // fast 5 clears the "CaptureInterval" errors, since SetErrors receives an empty list,
            // and then runs base validation.
            if (_value < _value2)
            {
                IsIncompatibleValues = false;
                errorList.Add(Resources.DynamicSlowIntervalCannotBeLessThanFastInterval);
            }
            ErrorsContainer.SetErrors("CaptureInterval", errorList);

            // Base validation runs only when the intervals are compatible, so the base checks are
            // not run while the ordering error stands.
            if (_value >= _value2)
            {
                IsIncompatibleValues = true;
                base.ValidateProperties();
            }
            return HasErrors;

        }

        /// <summary>
        /// Rejects a null or a source that is not a CameraDynamicSegment before the base copy.
        /// </summary>
        public override void CopyFrom(object o)
        {
            CheckParameter.ForNull(o);
            CheckParameter.ForAsFailure(o as CameraDynamicSegment);
            base.CopyFrom(o);
        }
        #endregion
    }
}
