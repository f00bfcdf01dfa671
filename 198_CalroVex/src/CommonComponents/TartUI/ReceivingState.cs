/*
 * Five internal receiving states, numbered from zero in declaration order.
 */
namespace CalroVex.CommonComponents.TartUI
{
	internal enum ReceivingState {
		idle, receiving, pause, rejected, closed
	}
}
