/*
 * Notification code SimpleStepClampFactory reports when clamp creation throws.
 */
using CalroVex.Utils;

namespace CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry
{
	public class SimpleStepNotify
	{
		public const ushort ClampCreateException = 28100;
	}
}
