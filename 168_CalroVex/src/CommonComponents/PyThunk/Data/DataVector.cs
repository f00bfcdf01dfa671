using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.Common.PyThunk;
using CalroVex.Common.PyThunk.Data;
using CalroVex.Utils;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;





namespace CalroVex.CommonComponents.PyThunk.Data
{

   /// <summary>
    /// Wraps absolute values for a Variable
    /// </summary>
    public class DataVector
   {
      #region Member variables
      /// <summary>
      /// Owning matrix. It is null only after the parameterless constructor, and IsValid then
      /// reports false.
      /// </summary>
      private DataMatrix parentDMatrix = null;
      /// <summary>
      /// Column key in the result matrix. Guid.Empty marks an unbound vector: IsValid is false and
      /// variableIndex returns -1.
      /// </summary>
      private Guid variableId = Guid.Empty;
      #endregion






      #region Constructors
      /// <summary>
      /// Creates an unbound vector. Every read or write on it fails until it is bound to a matrix
      /// and a variable.
      /// </summary>
      public DataVector()
         : base()
      {
         parentDMatrix = null;
         variableId = Guid.Empty;
      }








      /// <summary>
      /// Binding to a matrix has a side effect: the variable's column is created if the matrix does
      /// not yet have it, so parent must not be null.
      /// </summary>
      public DataVector(DataMatrix parent, Guid varId)
      {
         parentDMatrix = parent;
         variableId = varId;

         // add column to rm if not there

         if (!parentDMatrix.resultMatrix.ContainsVariable(variableId))
         {
            // A column added this way is flagged as calculated, because it holds script-written
            // values rather than measured data.
            parentDMatrix.resultMatrix.AddVariable(variableId, ResultsColumn.IsCalculated.Yes);
         }

      }
      #endregion







      #region Public members
      /// <summary>
      /// The vector is valid of if it has a DataMatrix& variable parent
      /// </summary>
      public bool IsValid { get { return (variableId != Guid.Empty && parentDMatrix != null); } }






      /// <summary>
      /// Returns available values in the vector as a double array, starting at index 0
      /// </summary>
      /// <returns>Array of available values</returns>
      public double[] GetDoubleValues(DataUnits dataUnits = DataUnits.Internal)
      {
         // getDoubles posts an Invalid abort when the vector is unbound, so the loop below only
         // runs on a real array.
         double[] v = getDoubles();
         if (dataUnits == DataUnits.Display)
         {
            for (int i = 0; i < v.Length; i++)
            {
               // Values are converted in place. The array is used only as this call's return
               // value.
               v[i] = ConvertToDisplayUnits(v[i]);
            }
         }
         else if (dataUnits != DataUnits.Internal)
         {
            // SI and cgs are declared in DataUnits but are refused here with NotImplemented.
            PyNotify.PostErrorAbort(PyNotifyId.NotImplemented, null);
         }

         return v;
      }






      /// <summary>
      ///  Convert signle data item to dipslay units
      /// </summary>
      /// <param name="value">The value to convert</param>
      /// <returns>The value in display units</returns>
      public double ConvertToDisplayUnits(double value)
      {
       
         // The variable is looked up on every call, so converting a whole column repeats this
         // lookup once per point.
         Variable variable = VariablesManager.Instance.FindVariable(variableId);

         // An unknown variable leaves the value in internal units; no error is raised.
         if (variable == null)
            return value; // couln't find the variable so convert nothing

         return variable.ConvertToDisplay(value, 
            (MainApp.App as IVariablesApp).VariablesHandler.VariablePreferences, null) ;

      }







      /// <summary>
      /// Retrieves a list of data values
      /// </summary>
      /// <param name="dataUnits">The unit system of the result (internal is the default)</param>
      /// <returns>A varible length list of data points</returns>
      public List<double> GetDoubleList(DataUnits dataUnits = DataUnits.Internal)
      {
         return GetDoubleValues(dataUnits).ToList();
      }







      /// <summary>
      /// Returns a single data point from the vector
      /// </summary>
      /// <param name="index"></param>
      /// <returns>Double, if not valid NaN</returns>
      public double GetDoubleValue(int index)
      {
         // An index past the current point count gives NaN rather than throwing, so callers must
         // test the result with double.IsNaN.
         if (!IsValid || index >= parentDMatrix.resultMatrix.PointCount)
         {
            return double.NaN;
         }

         return parentDMatrix.resultMatrix.GetDouble(variableId, index);
      }







      /// <summary>
      /// Sets a number of vector values. If the size of the vector variable is fixed
      /// the initial size of the vector must be set to span the full range of x.
      /// </summary>
      /// <param name="x">Numerical values to set</param>
      /// <param name="iStart">Start index for the x[0] value</param>
      /// <returns></returns>
      public bool SetDoubleValues(double[] x, int iStart)
      {
         if (!IsValid)
            return false;


         // One past the last written index. For example, 3 values starting at index 5 give 8.
         int iMaxIndex = x.Length + iStart;
         // The point count only grows. Writing a shorter range never truncates existing points.
         if (parentDMatrix.resultMatrix.PointCount < iMaxIndex)
            parentDMatrix.resultMatrix.PointCount = iMaxIndex;

         // FromExperiment.False marks these values as script-written rather than acquired.
         parentDMatrix.resultMatrix.SetValues(variableIndex, iStart,x.Length , x,
            FromExperiment.False);
         return true;
      }








      /// <summary>
      /// Sets the vector values, starting at index 0
      /// </summary>
      /// <param name="x">Array of values to set</param>
      /// <returns>True on success</returns>
      public bool SetDoubleValues(double[] x)
      {
         // Writes from index 0. Points beyond x.Length keep their old values.
         return SetDoubleValues(x, 0);
      }







      /// <summary>
      /// Sets the vector values, starting at index 0
      /// </summary>
      /// <param name="list">Generic list of doubles</param>
      /// <returns></returns>
      public bool SetDoubleValues(IList<double> list)
      {

         if (variableId == Guid.Empty)
            return false;

         return SetDoubleValues(list.ToArray());
      }







      public bool SetDoubleValue(double x, int index)
      {
         if (!IsValid)
            return false;

         // The point count is not extended here, so index must already lie inside the matrix.
         parentDMatrix.resultMatrix.SetValue(variableIndex, index, x, FromExperiment.False);
         return true;
      }








      /// <summary>
      /// Returns vector values as an array of strings
      /// </summary>
      /// <returns></returns>
      public string[] GetStringValues()
      {

         // Returns null only when no variable is bound; a bound vector with zero points returns an
         // empty array.
         if (variableId == Guid.Empty)
            return null;

         string[] x = new string[ parentDMatrix.resultMatrix.PointCount];
         // Reads one string per point, in point order.
         for (int i = 0; i < parentDMatrix.resultMatrix.PointCount; i++)
         {
            x[i] = parentDMatrix.resultMatrix.GetString(variableId, i);
         }
        
         return x;
      }






      /// <summary>
      /// Get the matrix column index associated with this vector
      /// </summary>
      private int variableIndex
      {
         get
         {
            if (variableId == Guid.Empty)
               return -1;

            // The index is looked up on every access, so it stays correct if columns are added or
            // reordered.
            return parentDMatrix.resultMatrix.GetVariableIndex(variableId);
         }
      }

      #endregion







      #region Private helpers
      /// <summary>
      /// Return vector values as an array of doubles
      /// </summary>
      /// <returns></returns>
      private double[] getDoubles()
      {
         if (!IsValid)
         {
            // Reading from an unbound vector is reported to the script as an abort; the null
            // return is reached only if that post returns.
            PyNotify.PostErrorAbort(PyNotifyId.Invalid, null);
            return null;
         }

         // Make sure you specify range
         return parentDMatrix.resultMatrix.GetDoubles(variableId, 0, parentDMatrix.PointCount,true);
      }
      #endregion
   }
}
