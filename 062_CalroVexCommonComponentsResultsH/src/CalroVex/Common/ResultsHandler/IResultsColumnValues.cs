using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.ResultsHandler;
using CalroVex.Common.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.General;

namespace CalroVex.Common.ResultsHandler
{
    /// <summary>
    /// interface for data columns in results containing values.
    /// </summary>
    internal interface IResultsColumnValues : ILegacyFormatReadable, IWritable
    {
        /// <summary>
        ///  Gets the number of data values currently held in this object.
        /// </summary>
        int Count { get; }

        /// <summary>
        /// Gets or Sets the capacity of this data column
        /// </summary>
        int Capacity { get; set; }

        /// <summary>
        /// returns true if the column holds numeric primitive stype (double, int, long etc...) false otherwise
        /// </summary>
        bool IsNumeric { get; }

        /// <summary>
        /// removes a count number of values from the start starting at index
        /// </summary>
        /// <param name="index"></param>
        /// <param name="numberToRemove"></param>
        void RemoveRange(int index, int numberToRemove);

        /// <summary>
        /// Sets the value at index to zero.
        /// </summary>
        /// <param name="index"></param>
        void MakeValueZero(int index);

        /// <summary>
        /// Copy all the values from the supplied column.
        /// </summary>
        /// <param name="o"></param>
        void CopyFrom(object o);

        /// <summary>
        /// Copy all the values from the supplied column at the indices given.
        /// </summary>
        /// <param name="o"></param>
        /// <param name="indices"></param>
        void CopyFrom(object o, List<int> indices);

        /// <summary>
        /// Copy all the values from the supplied column at the indices given.
        /// </summary>
        /// <param name="o"></param>
        /// <param name="indices"></param>
        void CopyFrom(object o, PointRangeCollection indices);

        /// <summary>
        /// adds all the data values from an external ResultsColumn 
        /// </summary>
        /// <param name="other"></param>
        void AddAllValuesFrom(IResultsColumnValues other);
        /// <summary>
        /// copies the backup values from another results collumn object of the same type.
        /// This is used to support the undo functionality
        /// </summary>
        /// <param name="other"></param>
        void ReinstateBackupFrom(IResultsColumnValues other);

        #region support funnctions specialized to type.

        /// <summary>
        /// adds a value (double) to the current column.
        /// </summary>
        /// <param name="index"> index.</param>
        /// <param name="value"></param>
        void Insert(int index, double value);
        /// <summary>
        /// initialized count number of double values with the value value
        /// </summary>
        /// <param name="value"></param>
        void InitializeWithDefaultValues(double value, int count);
        /// <summary>
        /// Accessor for double Values in <seealso cref="T:ResultsColumnTyped<double>"/>. (NaN if not found)
        /// </summary>
        /// <param name="index"> index.</param>
        /// <param name="value"></param>
        void SetValue(int index, double value);
        /// <summary>
        /// gets the double value in this column at position index or double.NaN if not available.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        double GetDouble(int index);
        /// <summary>
        /// sets count double values from values starting end index
        /// </summary>
        /// <param name="index"></param>
        /// <param name="count"></param>
        /// <param name="value"></param>
        void SetValues(int index, int count, double[] values);
        /// <summary>
        /// gets count double values starting at index.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        double[] GetDoubles(int index, int count);
        /// <summary>
        /// Accessor for float Values in <seealso cref="T:ResultsColumnTyped<float>"/>. (NaN if not found)
        /// </summary>
        /// <param name="index"> index.</param>
        /// <param name="value"></param>
        void Insert(int index, float value);
        /// <summary>
        /// initialized count number of float values with the value value
        /// </summary>
        /// <param name="value"></param>
        void InitializeWithDefaultValues(float value, int count);
        /// <summary>
        /// Accessor for float Values in <seealso cref="T:ResultsColumnTyped<float>"/>. 
        /// </summary>
        /// <param name="index"> index.</param>
        /// <param name="value"></param>
        void SetValue(int index, float value);
        /// <summary>
        /// gets the float value in this column at position index or float.NaN if not available.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        float GetFloat(int index);

        /// <summary>
        /// Accessor for int Values in <seealso cref="T:ResultsColumnTyped<int>"/>
        /// </summary>
        /// <param name="index"></param>
        /// <param name="value"></param>
        void Insert(int index, int value);
        /// <summary>
        /// initialized count number of int values with the value value
        /// </summary>
        /// <param name="value"></param>
        void InitializeWithDefaultValues(int value, int count);
        /// <summary>
        /// Accessor for int Values in <seealso cref="T:ResultsColumnTyped<int>"/>.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="value"></param>
        void SetValue(int index, int value);
        /// <summary>
        /// gets the int value in this column at position index or int.Minvalue if not available.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        int GetInt(int index);

        /// <summary>
        /// Accessor for long Values in <seealso cref="T:ResultsColumnTyped<long>"/>.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="value"></param>
        void Insert(int index, Int64 value);
        /// <summary>
        /// initialized count number of long values with the value value
        /// </summary>
        /// <param name="value"></param>
        void InitializeWithDefaultValues(Int64 value, int count);
        /// <summary>
        /// Accessor for long Values in <seealso cref="T:ResultsColumnTyped<>"/>.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="value"></param>
        void SetValue(int index, Int64 value);
        /// <summary>
        /// gets the long value in this column at position index or long.MinValue if not available.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        Int64 GetLong(int index);
        /// <summary>
        /// Accessor for short Values in <seealso cref="T:ResultsColumnTyped<short>"/>.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="value"></param>
        void Insert(int index, Int16 value);
        /// <summary>
        /// initialized count number of short values with the value value
        /// </summary>
        /// <param name="value"></param>
        void InitializeWithDefaultValues(Int16 value, int count);
        /// <summary>
        /// Accessor for short Values in <seealso cref="T:ResultsColumnTyped<short>"/>.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="value"></param>
        void SetValue(int index, Int16 value);
        /// <summary>
        /// gets the short value in this column at position index or short.MinValue if not available.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        Int16 GetShort(int index);

        /// <summary>
        /// Accessor for short Values in <seealso cref="T:ResultsColumnTyped<Guid>"/>.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="value"></param>
        void Insert(int index, Guid value);
        /// <summary>
        /// initialized count number of Guid values with the value value
        /// </summary>
        /// <param name="value"></param>
        void InitializeWithDefaultValues(Guid value, int count);
        /// <summary>
        /// Accessor for Guid Values in <seealso cref="T:ResultsColumnTyped<Guid>"/>.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="value"></param>
        void SetValue(int index, Guid value);
        /// <summary>
        /// gets the guid value in this column at position index or Guid.Empty if not available.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        Guid GetGuid(int index);
        /// <summary>
        /// Accessor for string Values in <seealso cref="T:ResultsColumnTyped<string>"/>.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="value"></param>
        void Insert(int index, string value);
        /// <summary>
        /// initialized count number of string values with the value value
        /// </summary>
        /// <param name="value"></param>
        void InitializeWithDefaultValues(string value, int count);
        /// <summary>
        /// Accessor for string Values in <seealso cref="T:ResultsColumnTyped<string>"/>.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="value"></param>
        void SetValue(int index, string value);
        /// <summary>
        /// gets the long value in this column at position index or string.Empty if not available.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        string GetString(int index);

        /// <summary>
        /// Accessor for DateTime Values in <seealso cref="T:ResultsColumnTyped<DateTime>"/>.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="value"></param>
        void Insert(int index, DateTime value);
        /// <summary>
        /// initialized count number of DateTime values with the value value
        /// </summary>
        /// <param name="value"></param>
        void InitializeWithDefaultValues(DateTime value, int count);
        /// <summary>
        /// Accessor for DateTime Values in <seealso cref="T:ResultsColumnTyped<DateTime>"/>.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="value"></param>
        void SetValue(int index, DateTime value);
        /// <summary>
        /// gets the DateTime value in this column at position index or DateTime.MinValue if not available.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        DateTime GetDateTime(int index);

        /// <summary>
        /// Accessor for bool Values in <seealso cref="T:ResultsColumnTyped<bool>"/>.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="value"></param>
        void Insert(int index, bool value);
        /// <summary>
        /// initialized count number of bool values with the value value
        /// </summary>
        /// <param name="value"></param>
        void InitializeWithDefaultValues(bool value, int count);
        /// <summary>
        /// Accessor for bool Values in <seealso cref="T:ResultsColumnTyped<bool>"/>.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="value"></param>
        void SetValue(int index, bool value);
        /// <summary>
        /// gets the guid value in this column at position index or false if not available.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        bool GetBool(int index);

        /// <summary>
        /// returns true if the backup values from this column match the supplied source column.
        /// returns false if they do not or cannot be compared equal.
        /// </summary>
        /// <param name="sourceColumn"></param>
        /// <returns></returns>
        bool CheckIfBackupValuesEqualSource(IResultsColumnValues sourceColumn);

        #endregion

    }
}
