/*
 * Lists the three kinds of change an operation can make: add, edit or remove.
 */
namespace AresG2ToG3ProcedureConverter.XmlObjects
{
    public enum ScalarOperationMode
    {
        Add,
        Edit,
        Remove
    }


}
