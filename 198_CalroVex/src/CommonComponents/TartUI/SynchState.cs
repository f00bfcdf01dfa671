/*
 * Synch states; Synched shares Current's value, so both compare equal.
 */
namespace CalroVex.CommonComponents.TartUI
{
	public enum SynchState {
		Unknown, Current, UpdateKernel, UpdatePIC, UpdateSupport, Disabled, Synched = Current
	}
}
