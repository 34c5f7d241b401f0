// Stand-in for the WindowsShortcut library (not served by any registry): writes a Windows .lnk
// file in the Shell Link binary format with the target path, the description as its name string
// and the working directory.
using System.IO;
using System.Text;

namespace WindowsShortcut
{
    public class Shortcut
    {
        public string Path;
        public string WorkingDirectory;
        public string Description;

        public void Save(string linkPath)
        {
            using (var w = new BinaryWriter(File.Create(linkPath)))
            {
                // ShellLinkHeader: size, CLSID 00021401-0000-0000-C000-000000000046, flags
                // HasLinkInfo | HasName | HasWorkingDir | IsUnicode, attributes, three file
                // times, file size, icon index, SW_SHOWNORMAL, hot key and reserved fields.
                w.Write(0x4C);
                w.Write(new byte[] { 0x01, 0x14, 0x02, 0, 0, 0, 0, 0, 0xC0, 0, 0, 0, 0, 0, 0, 0x46 });
                w.Write(0x02 | 0x04 | 0x10 | 0x80);
                w.Write(0x20);
                w.Write(new byte[24]);
                w.Write(0);
                w.Write(0);
                w.Write(1);
                w.Write(new byte[12]);
                // LinkInfo: a VolumeID for a fixed drive with an empty label, then the target as
                // LocalBasePath and an empty CommonPathSuffix.
                var basePath = Encoding.Default.GetBytes(Path + "\0");
                const int headerSize = 0x1C, volumeIdSize = 0x11;
                w.Write(headerSize + volumeIdSize + basePath.Length + 1);
                w.Write(headerSize);
                w.Write(1);
                w.Write(headerSize);
                w.Write(headerSize + volumeIdSize);
                w.Write(0);
                w.Write(headerSize + volumeIdSize + basePath.Length);
                w.Write(volumeIdSize);
                w.Write(3);
                w.Write(0);
                w.Write(0x10);
                w.Write((byte)0);
                w.Write(basePath);
                w.Write((byte)0);
                // StringData: NAME_STRING and WORKING_DIR as counted UTF-16 strings.
                foreach (var s in new[] { Description, WorkingDirectory })
                {
                    w.Write((ushort)s.Length);
                    w.Write(Encoding.Unicode.GetBytes(s));
                }
                // TerminalBlock of the ExtraData section.
                w.Write(0);
            }
        }
    }
}
