namespace Immutable2
{
}
