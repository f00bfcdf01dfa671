namespace Immutable2;

// Prevents interrogating the inner structures outside the allowable scope
internal sealed class Node
{
    public readonly ReferenceAtom<object> UniqueEditKey;
    public readonly object Array;

    public Node(ReferenceAtom<object> uniqueEditKey, object array)
    {
        UniqueEditKey = uniqueEditKey;
        Array = array;
    }
}
