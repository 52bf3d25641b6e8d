// Stand-in for the GKLib file helper: reads and writes whole text files in a folder.
using System.IO;

namespace GKLib
{
	public static class FileInfoManager
	{
		// The file's text, or null when it does not exist.
		public static string ReadFile(string dir, string file)
		{
			string path = Path.Combine(dir, file);
			return File.Exists(path) ? File.ReadAllText(path) : null;
		}

		// Creates the folder when needed and replaces the file.
		public static void WriteFile(string text, string dir, string file)
		{
			Directory.CreateDirectory(dir);
			File.WriteAllText(Path.Combine(dir, file), text ?? "");
		}
	}
}
