namespace CalroVex.Common.GuardianUI
{
    /// <summary>
    /// Data columns of the signature level list: the meaning of the signature, its level, and the
    /// hidden unique identifier of the level.
    /// </summary>
    internal enum UserListViewColumnId
    {
        SignatureLevel = 0,
        Level = 1,
        UserId = 2
    }
}
