/*
 * Declares one public ushort constant, MalformedLine, valued 14500.
 */
namespace CalroVex.TextImport
{
    public class NotificationNumber
    {
        public const ushort MalformedLine = 14500;
    }
}
