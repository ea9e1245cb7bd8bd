// Stand-in for 7-Zip's console program (7za.exe), which no package registry here serves; it is
// not 7-Zip. It does only what the installer's UnZip step calls:
//   7za x <archive> -o<folder> [-y] [-aoa|-aos]
// extracting a zip archive with System.IO.Compression. -aoa replaces existing files, -aos keeps
// them. Exit code 0 on success, 2 with the message on standard error on failure.
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace SevenZipStandIn
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            try
            {
                if (args.Length < 2 || args[0] != "x")
                    throw new ArgumentException("usage: 7za x <archive> -o<folder> [-y] [-aoa|-aos]");
                string folder = args.Where(a => a.StartsWith("-o")).Select(a => a.Substring(2)).DefaultIfEmpty(Directory.GetCurrentDirectory()).Last();
                bool overwrite = !args.Contains("-aos");
                using (ZipArchive archive = ZipFile.OpenRead(args[1]))
                {
                    foreach (ZipArchiveEntry entry in archive.Entries)
                    {
                        string path = Path.Combine(folder, entry.FullName);
                        if (entry.Name.Length == 0)
                        {
                            Directory.CreateDirectory(path);
                            continue;
                        }
                        Directory.CreateDirectory(Path.GetDirectoryName(path));
                        if (overwrite || !File.Exists(path))
                            entry.ExtractToFile(path, true);
                    }
                }
                return 0;
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex.Message);
                return 2;
            }
        }
    }
}
