/*
 * A yes or no choice; Yes is 1 and No is 0, whatever the declared order.
 */
namespace CalroVex.CommonComponents.Variables
{
    public enum IgnoreAlternatives
    {
        Yes = 1,
        No = 0
    }
}
