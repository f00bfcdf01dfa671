// Stand-in for IWshRuntimeLibrary (the Windows Script Host COM library): the shell object and
// the shortcut it creates, with the members the callers use. Save writes a Shell Link (.lnk)
// file of the documented binary layout: a header and the string data (description, target as
// relative path, working directory, arguments, icon location); no ID list or link info.
using System;
using System.IO;
using System.Text;

namespace IWshRuntimeLibrary
{
    public interface IWshShortcut
    {
        string FullName { get; }
        string TargetPath { get; set; }
        string WorkingDirectory { get; set; }
        string Description { get; set; }
        string IconLocation { get; set; }
        string Arguments { get; set; }
        void Save();
    }

    public class WshShellClass
    {
        /// <summary>Returns a shortcut bound to the path; nothing is written until Save.</summary>
        public object CreateShortcut(string PathLink)
        {
            if (string.IsNullOrEmpty(PathLink))
                throw new ArgumentException("A shortcut path is required.", nameof(PathLink));
            return new WshShortcut(PathLink);
        }
    }

    internal sealed class WshShortcut : IWshShortcut
    {
        // Link flags: HasName, HasRelativePath, HasWorkingDir, HasArguments, HasIconLocation, IsUnicode.
        const int HasName = 0x04, HasRelativePath = 0x08, HasWorkingDir = 0x10, HasArguments = 0x20, HasIconLocation = 0x40, IsUnicode = 0x80;
        static readonly Guid LinkClsid = new Guid("00021401-0000-0000-C000-000000000046");

        internal WshShortcut(string fullName)
        {
            FullName = fullName;
        }

        public string FullName { get; }
        public string TargetPath { get; set; } = string.Empty;
        public string WorkingDirectory { get; set; } = string.Empty;
        public string Description { get; set; } = string.Empty;
        public string IconLocation { get; set; } = string.Empty;
        public string Arguments { get; set; } = string.Empty;

        public void Save()
        {
            // "path,index" is how the icon location is given.
            string iconPath = IconLocation ?? string.Empty;
            int iconIndex = 0;
            int comma = iconPath.LastIndexOf(',');
            if (comma >= 0 && int.TryParse(iconPath.Substring(comma + 1).Trim(), out int parsed))
            {
                iconIndex = parsed;
                iconPath = iconPath.Substring(0, comma);
            }

            int flags = IsUnicode;
            if (!string.IsNullOrEmpty(Description)) flags |= HasName;
            if (!string.IsNullOrEmpty(TargetPath)) flags |= HasRelativePath;
            if (!string.IsNullOrEmpty(WorkingDirectory)) flags |= HasWorkingDir;
            if (!string.IsNullOrEmpty(Arguments)) flags |= HasArguments;
            if (!string.IsNullOrEmpty(iconPath)) flags |= HasIconLocation;

            using (var stream = new FileStream(FullName, FileMode.Create, FileAccess.Write))
            using (var writer = new BinaryWriter(stream, Encoding.Unicode))
            {
                writer.Write(0x4C);                       // header size
                writer.Write(LinkClsid.ToByteArray());
                writer.Write(flags);
                writer.Write(0);                          // file attributes
                writer.Write(0L);                         // creation time
                writer.Write(0L);                         // access time
                writer.Write(0L);                         // write time
                writer.Write(0);                          // file size
                writer.Write(iconIndex);
                writer.Write(1);                          // show command: normal window
                writer.Write((short)0);                   // hot key
                writer.Write((short)0);
                writer.Write(0);
                writer.Write(0);
                WriteString(writer, flags, HasName, Description);
                WriteString(writer, flags, HasRelativePath, TargetPath);
                WriteString(writer, flags, HasWorkingDir, WorkingDirectory);
                WriteString(writer, flags, HasArguments, Arguments);
                WriteString(writer, flags, HasIconLocation, iconPath);
                writer.Write(0);                          // terminal block
            }
        }

        static void WriteString(BinaryWriter writer, int flags, int flag, string value)
        {
            if ((flags & flag) == 0)
                return;
            writer.Write((ushort)value.Length);
            writer.Write(Encoding.Unicode.GetBytes(value));
        }
    }
}
