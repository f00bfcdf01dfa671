/// <summary>
/// The native TartDB context. Managed code only holds pointers to it and hands them to the native
/// TartDB calls; its fields are never read here, so it carries none.
/// </summary>
public struct TDB_CONTEXT_DEF
{
}
