// Stand-in for WinRAR's console program Rar.exe, which FileOperation.RarunZipFile runs from the
// site's Exective folder. It does only what that call asks: `e -y -o+ "archive" "folder"`,
// extracting every file of the archive into the folder without its path, overwriting, by handing
// the archive to SharpCompress.
using System;
using System.IO;
using System.Linq;
using SharpCompress.Archives;
using SharpCompress.Archives.Rar;
using SharpCompress.Common;

namespace Rar
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string[] paths = args.Where(a => !a.StartsWith("-")).ToArray();
            if (paths.Length != 3 || paths[0] != "e")
            {
                Console.Error.WriteLine("usage: Rar e [-y] [-o+] archive folder");
                return 7;
            }
            Directory.CreateDirectory(paths[2]);
            using (RarArchive archive = RarArchive.Open(paths[1]))
            {
                foreach (RarArchiveEntry entry in archive.Entries.Where(e => !e.IsDirectory))
                {
                    entry.WriteToDirectory(paths[2], new ExtractionOptions { ExtractFullPath = false, Overwrite = true });
                }
            }
            return 0;
        }
    }
}
