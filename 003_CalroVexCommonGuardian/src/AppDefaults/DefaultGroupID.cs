/*
 * Fixed GUIDs that identify the three built-in user groups and the three signature levels.
 * DefaultGroupsSettings passes them to the factory, so these identities are the same on every run.
 */
namespace CalroVex.Common.Guardian.AppDefaults
{
    using System;

    public static class DefaultGroupId
    {
        public static Guid Basic     = new Guid("a0a07e5b-f6a5-469b-bb46-3914e192fc15");
        public static Guid Standard  = new Guid("f4859e53-45b0-4e49-b96f-a9e8d7f03da9");
        public static Guid Administrator = new Guid("145b31e7-b6f7-414d-a89a-4179434c1a6e");
    }

    public static class DefaultSignatureLevel
    {
        public static Guid Completed = new Guid("8c32dbb1-2f7b-4a87-be84-c0c365c9cae1");
        public static Guid Verified  = new Guid("de5b1760-1632-4f14-b455-714ebfd71419");
        public static Guid Authorized = new Guid("0963fe07-3173-43ee-88c6-65f97d045e86");
    }
}
