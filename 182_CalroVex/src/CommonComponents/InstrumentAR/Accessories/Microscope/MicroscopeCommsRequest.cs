using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CalroVex.InstrumentARComms;

namespace CalroVex.CommonComponents.InstrumentAR.Accessories.Microscope
{
	/// <summary> Provides the comms definitions for the comms command used to 
	///  to access camera status and controls. </summary>

	public class MicroscopeCommsRequest : CommsRequest
	{
		#region F_FIELDS

		/// <summary> The reply from the instrument contains the values for the following items.</summary>
		public static readonly RefreshValueDefinition MicroscopeStatusDefinition =
			new RefreshValueDefinition("MS -1 -1 -1 0 0 0",
			                           new Guid[]
			                           {
			                           	ARScalarIds.ArMicroscopeConfiguration,
			                           	ARScalarIds.ArMicroscopeIllumination,
			                           	ARScalarIds.ArMicroscopePiezoPosition,
			                           	ARScalarIds.ArMicroscopeCounterRotationRatio,
			                           	ARScalarIds.ArMicroscopeCounterRotateSpeed,
			                           	ARScalarIds.ArMicroscopeDhrSpeed,
			                           	ARScalarIds.ArMicroscopeValue7,
			                           	ARScalarIds.ArMicroscopeValue8,
			                           	ARScalarIds.ArMicroscopeValue9
			                           },
			                           1,
			                           false);
		
		public const int ReplyValueCount = 9;

		/// <summary>
		/// These nine slots line up with the ids in MicroscopeStatusDefinition. Before any reply
		/// arrives, slot 0 at -1 makes IsMicroscopeFitted false.
		/// </summary>
		private readonly List<double> _resultValues = new List<double>(ReplyValueCount) { -1, -1, -1, -1, 0, 0, 0, 0, 0 };
		#endregion

		#region C_CONSTRUCTION

		/// <summary>
		/// Initializes a new instance of the MicroscopeCommsRequest class.
		/// </summary>
		/// <param name="requestFlags"></param>
		/// <param name="instrument"></param>
		public MicroscopeCommsRequest(CommsRequestFlags requestFlags, ArInstrumentBase instrument)
			: base("MS", requestFlags, instrument, 1)
		{
		}

		#endregion

		#region PROPERTIES

		/// <summary> True if a microscope is fitted. </summary>

		public bool IsMicroscopeFitted
		{
			// A negative configuration value in the reply means no microscope is fitted.
			get { return (int)_resultValues[0] >= 0; }
		}

		/// <summary> The microscope type. Also see <see cref="IsMicroscopeFitted"/>. </summary>

		public MicroscopeConfigurationType Configuration
		{
			// With no microscope fitted, the type falls back to 0 instead of casting the negative
			// value.
			get { return (MicroscopeConfigurationType)(IsMicroscopeFitted ? (int)_resultValues[0] : 0); }
		}

		/// <summary> The illumination intensity. </summary>

		public double Illumination
		{
			get { return _resultValues[1]; }
		}

		/// <summary> The piezo position in microns. </summary>

		public double PiezoPosition
		{
			get { return _resultValues[2]; }
		}

		/// <summary> The z position of the zero shear plane. </summary>

		public double ZeroShearPlane
		{
			get { return _resultValues[3]; }
		}

		/// <summary> The counter rotation speed, in RadiansPerSecond. </summary>

		public double CounterRotateSpeed
		{
			get { return _resultValues[4]; }
		}

		/// <summary> The DHR motor rotation speed, in RadiansPerSecond. </summary>

		public double DhrSpeed
		{
			get { return _resultValues[5]; }
		}

		#endregion

		#region Methods

		/// <summary> Sends a comms message to the instrument to set the microscope values.
		/// </summary>
		/// <param name="illumination">Illumination intensity as a percentage (0.0 to 100.0)</param>
		/// <param name="piezoPosition">Set the Piezo position height, in micrometers.</param>
		/// <param name="zeroShearPlane">Set the zero shear plane height used for rotation per unit distance, 
		/// in micrometers.</param>
		/// <returns>Any errors that were encountered in the request.</returns>
		public ActualCommsError SetValues(double illumination, double piezoPosition, double zeroShearPlane)
		{
			Command = MakeCommand(illumination, piezoPosition, zeroShearPlane);
			return base.Request();
		}

		/// <summary>
		/// Overrides the default implementation so we can send a read request only
		/// (no set is included).
		/// </summary>
		/// <returns>Any errors that were encountered in the request.</returns>
		public override ActualCommsError Request()
		{
			// Request sends -1 for all three settings so that it only reads and leaves the
			// instrument unchanged.
			Command = MakeCommand(-1, // negative values mean "get value only". Parameter has no effect.
			                      -1, // negative values mean "get value only". Parameter has no effect.
			                      -1);// negative values mean "get value only". Parameter has no effect.
		    return base.Request();
		}

		#endregion

		#region privates
		/// <summary> Processes a reply. </summary>
		/// <param name="reply"></param>

		protected override ArCommsErrorCode ProcessReply(string reply)
		{
			string[] values = SplitReply(reply);

			int index = 0;
			foreach (string text in values)
			{
				// Text that does not parse becomes 0 instead of failing the reply.
				double v = ReadValue(text);
				// Only the first ReplyValueCount fields are kept, and any extra fields are
				// ignored.
				if (index < _resultValues.Count)
				{
					_resultValues[index] = v;
					index++;
				}
				else
				{
					break;
				}
			}
			// ensure missing (default) values are initialised.
			while (index < _resultValues.Count)
			{
				_resultValues[index] = 0;
				index++;
			}
			// The values are stored before the base processing runs.
			return base.ProcessReply(reply);
		}

		/// <summary> Try to read a value from the text. Return 0.0 if no
		/// value found. </summary>
		/// <param name="text"></param>

		private static double ReadValue(string text)
		{
			double value;
			if (TryParse(text, out value))
			{
				return value;
			}

			return 0;
		}

		/// <summary> Make the command string. </summary>
		/// <param name="illumination"></param>
		/// <param name="piezoPosition"></param>
		/// <param name="zeroShearPlane"></param>
		/// <returns>The command string.</returns>

		private static string MakeCommand(double illumination, double piezoPosition, double zeroShearPlane)
		{
			StringBuilder commandBuilder = new StringBuilder("MS");

			// Each value is followed by a separator, so the three trailing zeros follow without
			// another space. This matches the fixed "MS a b c 0 0 0" layout of the status
			// definition.
			commandBuilder.Append(" ");
			AppendValueForComms(illumination, ' ', commandBuilder);
			AppendValueForComms(piezoPosition, ' ', commandBuilder);
			AppendValueForComms(zeroShearPlane, ' ', commandBuilder);
			commandBuilder.Append("0 0 0");
			return commandBuilder.ToString();
		}
		#endregion
	}
}
