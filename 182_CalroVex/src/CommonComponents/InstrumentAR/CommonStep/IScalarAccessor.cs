using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.InstrumentAR.CommonStep
{
	/// <summary>
	///	Used by accessors to access a set of Scalars.
	/// </summary>
	internal interface IScalarAccessor
	{
		/// <summary>
		///	Check if scalar is in the set. Use this before calling any of the Get/SetXParamter functions.
		/// </summary>
		/// <param name="scalarId">Id of scalar to check for.</param>
		/// <returns>True if in set, false if not.</returns>
		bool ContainsScalar(System.Guid scalarId);

		/// <summary>
		///	Get a parameter that is not an observable.
		/// </summary>
		/// <param name="parameterId">Id of parameter.</param>
		/// <returns>Its value.</returns>
		double GetParameter(System.Guid parameterId);

		/// <summary>
		///	Get an parameter that is not an observable. Allows an array index every 
		///	parameter is assumed to be an array but may only have one element.
		/// </summary>
		/// <param name="parameterId">Id of parameter.</param>
		/// <param name="index">Array index.</param>
		/// <returns>Its value.</returns>
		double GetParameter(System.Guid parameterId, int index);

		/// <summary>
		///	Get the number of observables that are in the array.
		/// </summary>
		/// <param name="parameterId">Id of the observable.</param>
		/// <returns>Number of elements the Observable's array has.</returns>
		int GetParameterCount(System.Guid parameterId);

		/// <summary>
		///	Get an ObservableInt32 or ObservableInt32.
		/// </summary>
		/// <param name="parameterId">Id of the observable.</param>
		/// <returns>Its value.</returns>
		int GetIntParameter(System.Guid parameterId);

		/// <summary>
		///	Get an ObservableInt32 or ObservableInt32.
		/// </summary>
		/// <param name="parameterId">Id of the observable.</param>
		/// <param name="index">Array index into observable.</param>
		/// <returns>Its value.</returns>
		int GetIntParameter(System.Guid parameterId, int index);

		/// <summary>
		///	Set an ObservableInt32.
		/// </summary>
		/// <param name="parameterId">Id of the observable.</param>
		/// <param name="value">Its value.</param>
		void SetIntParameter(System.Guid parameterId, int value);
		
		/// <summary>
		///	Get the parameter as an boolean.
		/// </summary>
		/// <param name="parameterId">The parameter id.</param>
		/// <returns>Value of parameter.</returns>
		bool GetBoolParameter(System.Guid parameterId);

		/// <summary>
		///	Set the parameter as an boolean.
		/// </summary>
		/// <param name="parameterId">The parameter id.</param>
		/// <param name="value">Value of parameter to set.</param>
		void SetBoolParameter(System.Guid parameterId, bool value);

		/// <summary>
		/// Gets the scalar.
		/// </summary>
		/// <param name="parameterId">The parameter id.</param>
		/// <returns>Scalar for parameter.</returns>
		Scalar GetScalar(System.Guid parameterId);

		/// <summary>
		///	Get the parameter as a guid.
		/// </summary>
		/// <param name="parameterId">The parameter id.</param>
		/// <returns>Value of parameter.</returns>
		System.Guid GetGuidParameter(System.Guid parameterId);

		/// <summary>
		///	Get the parameter as a string.
		/// </summary>
		/// <param name="parameterId">The parameter id.</param>
		/// <returns>Value of parameter.</returns>
		string GetStringParameter(System.Guid parameterId);
	}
}
