using System;

using System.Collections.Generic;

using System.Linq;



using System.Threading.Tasks;




namespace CalroVex.Rheology.ARES.TartDBWrapperG3

{
	/// <summary>

	/// This class wraps the concrete TartWrap implementation of the ITartScalarPool interface.

	/// </summary>

	public class TartScalarPool : ITartScalarPool

	{

		#region Declarations

		readonly ISuperTartDB tart;

		/// <summary>
		/// Bulk push, clear and refresh operations cover elements 0 to 100 of each table.
		/// </summary>
		const int maxScalarId = 100;



		//Object with address of pointer to HIG3Types.HIScalarPool

		readonly TocDef[] tdScalars = { TocDef.SCALAR_TBL, TocDef.SCALAR_ID, TocDef.SCALAR_ZONE, TocDef.SCALAR_POINT, TocDef.SCALAR_TIME, TocDef.SCALAR_INT, TocDef.SCALAR_FLOAT };

		/// <summary>
		/// Not used by the code shown.
		/// </summary>
		readonly object lockObj = new object();



		//Integer Scalar values, not all integers are part of the int scalars, some are other scalar table objects

		readonly List<TocDef> tdIntList =

    new List<TocDef>() {

        TocDef.SCALAR_ID, TocDef.SCALAR_ZONE, TocDef.SCALAR_POINT, TocDef.SCALAR_TIME, TocDef.SCALAR_INT };

		#endregion



		#region Constructors

		public TartScalarPool()

		{

			IsEnabled = false;

		}



		/// <summary>

		/// Wraps Tart Scalar API instance

		/// </summary>

		/// <param name="tart"></param>

		public TartScalarPool(ISuperTartDB tart)

		{

			// Built without a scalar table, the pool stays disabled, and every get or set returns
			// its default.
			this.tart = tart;



			// Support disabling the Scalar table

			if (tart.HasTocDef(TocDef.SCALAR_TBL))

			{

				//Can enable the scalar OnTart event binding here

				tart.SetRxTrig((int)TartTrigEnum.RxTrig.Scalars, tartScalarUpdate);



				// Every scalar table feeds the same callback, which tells them apart by objId.
				foreach (TocDef td in tdScalars)

				{

					//Can't use HI libraries direclt in here...Set the enum by IDs

					tart.RegisterRxTrig(td, (int)TartTrigEnum.RxTrig.Scalars);

				}



				IsEnabled = true;

			}

			else

				IsEnabled = false;





		}

		#endregion



		#region Events

		/// <summary>

		/// TartScalarPool change event.

		/// </summary>

		/// <param name="args"></param>

		public delegate void TartScalarChng(TartScalarPoolEventArgs args);

		public event TartScalarChng OnTartScalarChng;



		/// <summary>

		/// Delegate for Double Scalar change events.

		/// </summary>

		/// <param name="args"></param>

		public delegate void TartScalarDblChng(TartScalarPoolDoubleEventArgs args);

		public event TartScalarDblChng OnTartScalarDblChng;



		/// <summary>

		/// Delegate for Integer Scalar change events

		/// </summary>

		/// <param name="args"></param>

		public delegate void TartScalarIntChng(TartScalarPoolIntEventArgs args);

		public event TartScalarIntChng OnTartScalarIntChng;





		/// <summary>
		/// The zone is always -1 and point and time are fixed, so only id and value come from the
		/// table. Every registered table raises OnTartScalarChng, and the int and double events
		/// fire only for their own table.
		/// </summary>
		int tartScalarUpdate(IntPtr TcxPtr, int objId, int iStart, int iEnd)
		{
			TocDef td = (TocDef)objId;



			//Scalar table contains zone/id/point/time (?)/int value/float value

			if (OnTartScalarChng != null)

			{

				for (int i = iStart; i <= iEnd; i++)

				{

					int id = i;

					int zone = -1;

					int point = -1;

					double time = 0.0;



					int iVal = GetInt(i, zone);

					double dVal = GetDouble(i, zone);



					OnTartScalarChng(new TartScalarPoolEventArgs(id, zone, point, time, iVal, dVal));

				}

			}





			// The int and double events exclude each other; a table fires at most one of them.
			if (OnTartScalarIntChng != null && td == TocDef.SCALAR_INT)

			{

				for (int i = iStart; i <= iEnd; i++)

				{

					int id = i;

					int zone = -1;

					int point = -1;

					double time = 0.0;

					int iVal = GetInt(i, zone);



					OnTartScalarIntChng(new TartScalarPoolIntEventArgs(id, zone, point, time, iVal));

				}

			}

			else if (OnTartScalarDblChng != null && td == TocDef.SCALAR_FLOAT)

			{

				for (int i = iStart; i <= iEnd; i++)

				{

					int id = i;

					int zone = -1;

					int point = -1;

					double time = 0.0;

					double dVal = GetDouble(i, zone);



					OnTartScalarDblChng(new TartScalarPoolDoubleEventArgs(id, zone, point, time, dVal));

				}

			}



			return 1;

		}

		#endregion



		#region Public Accessors

		/// <summary>

		/// Modern 64-bit ATS and ARES instruments do not have Scalars. Balatron may not have it either.

		/// TartScalarPool's are structured in the Program TC and RC databases.

		/// </summary>

		public bool IsEnabled { get; private set; }

		#endregion



		#region Public methods



		/// <summary>
		/// Always false, whatever the id.
		/// </summary>
		public bool HasScalar(int scalarId)

		{

			return false;

		}





		/// <summary>

		/// Returns the Scalar double or NAN

		/// </summary>

		/// <param name="scalarId"></param>

		/// <param name="iZone"></param>

		/// <returns>The double representation or double.NaN</returns>

		public unsafe double GetDouble(int scalarId, int iZone)

		{

			double dValue = double.NaN;



			if (IsEnabled)

			{

				int iTime = 0;

				double zone = 0;

				double dVal = double.NaN;

				// The value is taken only when the database reports success; otherwise NaN is
				// returned.
				if (((TartWrap)tart).TartDBX.GetScalarDouble(scalarId, iZone, &dVal, &iTime, &zone))

					dValue = dVal;

			}



			return dValue;

		}





		public unsafe int GetInt(int scalarId, int iZone)

		{

			int iValue = 0;



			if (IsEnabled)

			{

				int iTime = 0;

				double zone = 0;

				int iVal = 0;

				// On failure, or while disabled, the result is 0, which looks the same as a stored
				// zero.
				if (((TartWrap)tart).TartDBX.GetScalarInt(scalarId, iZone, &iVal, &iTime, &zone))

					iValue = iVal;

			}



			return iValue;

		}





		/// <summary>

		/// If a LockFlag object is subscribed to this parameter it won't be able to be set and THIS METHOD WILL RETURN FASLE.

		/// </summary>

		/// <param name="scalarId">The scalar id object.</param>

		/// <param name="iValue">The value you want to set.</param>

		/// <param name="iZone">The zone.</param>

		/// <returns>False if we are unable to set the scalar.</returns>

		public bool SetInt(int scalarId, int iValue, int iZone)

		{

			if (IsEnabled)

				return ((TartWrap)tart).TartDBX.SetScalarInt(scalarId, iZone, iValue);



			return false;

		}





		/// <summary>

		/// If a LockFlag object is subscribed to this parameter it won't be able to be set and THIS METHOD WILL RETURN FASLE.

		/// </summary>

		/// <param name="scalarId">The scalar of interest</param>

		/// <param name="dValue">The value you want to set.</param>

		/// <param name="iZone">The zone that you want to set thevalue for.</param>

		/// <returns></returns>

		public bool SetDouble(int scalarId, double dValue, int iZone)

		{

			if (IsEnabled)

				return ((TartWrap)tart).TartDBX.SetScalarDouble(scalarId, iZone, dValue);



			return false;

		}



		/// <summary>

		/// Return the double value for the scalar. The CompCycle Page is an example of us of the scalar pool.

		/// </summary>

		/// <param name="scalarId">The Scalar object you want to get the value for.</param>

		/// <param name="iZone">The zone the object is associated with, default -1</param>

		/// <returns>The scalar value as a double</returns>

		public double GetDouble(ScriptScalar scalarId, int iZone = -1) { return GetDouble((int)scalarId, iZone); }



		/// <summary>

		/// Return the int value for the scalar. The CompCycle Page is an example of us of the scalar pool.

		/// </summary>

		/// <param name="scalarId">The Scalar object you want to get the value for.</param>

		/// <param name="iZone">The zone the object is associated with, default -1</param>

		/// <returns>The scalar value as an int</returns>

		public int GetInt(ScriptScalar scalarId, int iZone = -1) { return GetInt((int)scalarId, iZone); }



		/// <summary>

		/// Set the ScalarDouble value

		/// </summary>

		/// <param name="scalarId">The Scalar object you want to get the value for.</param>

		/// <param name="dValue">The new double value</param>

		/// <param name="iZone">The zone the object is associated with, default -1</param>

		/// <returns>True on success</returns>

		public bool SetDouble(ScriptScalar scalarId, double dValue, int iZone = -1) { return SetDouble((int)scalarId, dValue, iZone); }



		/// <summary>

		/// Set the ScalarInt value

		/// </summary>

		/// <param name="scalarId">The Scalar object you want to get the value for.</param>

		/// <param name="iValue">The new Int value</param>

		/// <param name="iZone">The zone the object is associated with, default -1</param>

		/// <returns>True on success</returns>

		public bool SetInt(ScriptScalar scalarId, int iValue, int iZone = -1) { return SetInt((int)scalarId, iValue, iZone); }



		/// <summary>

		/// Assuming that all values of interest in the Script Interface are loaded into the local Scalar pool, this method will push

		/// the values for the ScalarInt, ScalarZone, ScalarID, ScalarPoint, ScalarTime and ScalarInt tables. Either all of the

		/// TDMIRa specific ScalarINt and ScalarFloat values will be pushed or none will be pushed. The statements are serialized

		/// as a metter of necessity.

		/// </summary>

		/// <returns></returns>

		public bool PushScalarsToInstrument()

		{

			if (!IsEnabled)
				return false;

			// Each table is pushed and then awaited before the next one, so the transfers go one
			// after another.
			foreach (TocDef td in tdIntList)

			{

				// Clearing will be handled by the Clear Scalars function, we're only pushing to the server here.

				((ITartWrap)tart).PushObjectToServer(td, 0, maxScalarId);

				((ITartWrap)tart).WaitTx(td, 0, maxScalarId);	// Serialize to ensure counts are available to first server request, this is a MARBLE table...

			}



			((ITartWrap)tart).PushObjectToServer(TocDef.SCALAR_FLOAT, 0, maxScalarId);

			((ITartWrap)tart).WaitTx(TocDef.SCALAR_FLOAT, 0, maxScalarId); // Serialize to ensure counts are available to first server request, this is a MARBLE table...



			// When enabled, always returns true, whatever the pushes did.
			return true;

		}



		/// <summary>

		/// This is used to post an ITcxScalarInt to the server to override the communication mechanism with TART.

		/// The pool is expanded to include the profile routines of a TCX Script Interface with pertinent modern scalars.

		/// </summary>

		/// <param name="scalarId">The Int Scalar Object to set the value for in the Scalar Table.</param>

		/// <param name="iValue">The value of the scalar cast to an int</param>

		/// <param name="iZone">The zoneId</param>

		/// <returns>True if the we could set the Scalar value on the server.</returns>

		public bool PushScalarIntToInstrument(int scalarId, int iValue, int iZone = -1)

		{

			if (IsEnabled)

			{

				//Only one object will be affected so we don't use the LockExecute realization, it is small enough using the 300 numbers.

				if (!SetInt(scalarId, iValue, iZone))
					return false;



				//Send a command for this specific object id

				((ITartWrap)tart).PushObjectToServer(TocDef.SCALAR_INT, scalarId);



				// Returns the result of the transfer wait once SetInt has succeeded.
				return ((ITartWrap)tart).WaitTx(TocDef.SCALAR_INT, scalarId, scalarId); // Serialize to ensure counts are available to first server request, this is a MARBLE table...

			}

			else

				return false;

		}





		/// <summary>

		/// Pulls the current values from the instrument to the local thread Scalars pool

		/// </summary>

		/// <returns></returns>

		public bool Refresh(int iStart, int iEnd)

		{

			if (!IsEnabled)
				return false;

			foreach (TocDef td in tdIntList.Concat(new[] { TocDef.SCALAR_FLOAT }))

			{

				var pullTask = ((ITartWrap)tart).PullObjectFromServerAndWaitForInstrumentResponseAsync(td, iStart, iEnd);
				((ITartWrap)tart).WaitTx(td, iStart, iEnd);	// Testing shows it can take only a few milliseconds to a few repl cycles to return values...

				// Each table waits up to 3 seconds for its reply; a timeout does not throw, and
				// the method still returns true.
				Task.WaitAny(pullTask, Task.Delay(3000));

			}



			return true;

		}



		public bool ClearScalars()

		{

			if (!IsEnabled)
				return false;

			// A zeroed array of 101 elements overwrites each int table.
			int[] ints = new int[maxScalarId + 1];

			foreach (TocDef td in tdIntList)

			{

				((ITartWrap)tart).SetObject(td, ints);

				((ITartWrap)tart).PushObjectToServer(td, 0, maxScalarId);

				((ITartWrap)tart).WaitTx(td, 0, maxScalarId);	// Serialize to ensure counts are available to first server request, this is a MARBLE table...

			}



			float[] floats = new float[maxScalarId + 1];

			((ITartWrap)tart).SetObject(TocDef.SCALAR_FLOAT, floats);

			((ITartWrap)tart).PushObjectToServer(TocDef.SCALAR_FLOAT, 0, maxScalarId);

			((ITartWrap)tart).WaitTx(TocDef.SCALAR_FLOAT, 0, maxScalarId); // Serialize to ensure counts are available to first server request, this is a MARBLE table...



			return true;

		}

		#endregion
	}



	/// <summary>

	/// Event arguments for a change of a scalar table entry.

	/// </summary>

	public class TartScalarPoolEventArgs : EventArgs

	{

		public TartScalarPoolEventArgs(int id, int zone, int point, double time, int ival, double dval)

		{

			ID = id;

			Zone = zone;

			Point = point;

			Time = time;

			IVal = ival;

			DVal = dval;

		}



		public int ID { get; set; }



		public int Zone { get; set; }



		public int Point { get; set; }



		public double Time { get; set; }



		public int IVal { get; set; }



		public double DVal { get; set; }

	}



	/// <summary>

	/// Event arguments for a change of a double scalar, the int value is zero.

	/// </summary>

	public class TartScalarPoolDoubleEventArgs : TartScalarPoolEventArgs

	{

		public TartScalarPoolDoubleEventArgs(int id, int zone, int point, double time, double dval) : base(id, zone, point, time, 0, dval) { }

	}



	/// <summary>

	/// Event arguments for a change of an int scalar, the double value is NaN.

	/// </summary>

	public class TartScalarPoolIntEventArgs : TartScalarPoolEventArgs

	{

		public TartScalarPoolIntEventArgs(int id, int zone, int point, double time, int ival) : base(id, zone, point, time, ival, double.NaN) { }

	}

}
