/*
 * Internal glass transition options: the midpoint method, the change-from and change-to points,
 * and integer constants 0 to 5 for six endpoints.
 */
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.General;
using System.Xml.Serialization;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.RenmeDor;
using CalroVex.CommonComponents.Analysis.Models;

namespace CalroVex.CommonComponents.Analysis.Models.Thermal2
{
	internal enum GlassTransitionMidpointType
	{
		Inflection,
		HalfHeight,
		HalfWidth,
		HalfExtrapolatedTangents,
		FictiveTemperature,
		EqualAreas
	}

	internal enum GlassTransitionChangeFromType
	{
		Start,
		Onset,
		Midpoint
	}

	internal enum GlassTransitionChangeToType
	{
		Midpoint,
		End,
		Stop
	}

	/// <summary>
	/// Onset1 is 0 here as in Onset2EndPoint, but Transition1 is 2 here and 0 in Endset2EndPoint,
	/// so each constant has meaning only with its own struct.
	/// </summary>
	internal struct GlassTransitionEndPoint
	{
		public const int Onset1 = 0;
		public const int Onset2 = 1;
		public const int Transition1 = 2;
		public const int Transition2 = 3;
		public const int End1 = 4;
		public const int End2 = 5;
	}
}
