/*
 * Static helpers that delete, without prompting, every file or subdirectory directly under one
 * directory whose name matches a wildcard pattern.
 */
using System.IO;

namespace Galdara.DotNetRoutines
{
	public sealed class IORoutines
	{
		public IORoutines()
		{
		}
		/// <summary>
		/// Only the top directory is searched; files in subdirectories are left alone.
		/// </summary>
		public static void DeleteFilesByPattern(string directoryPath, string 
			filePattern)
		{
			string[] files = Directory.GetFiles(directoryPath, filePattern);
			foreach(string file in files)
			{
				File.Delete(file);
			}
		}
		public static void DeleteSubDirectories(string directoryPath, string 
			subDirPattern)
		{
			// A null or empty pattern selects all subdirectories. Each one is deleted recursively
			// with its contents.
			string[] dirs = (subDirPattern == null || subDirPattern.Length == 0)
				? Directory.GetDirectories(directoryPath)
				: Directory.GetDirectories(directoryPath, subDirPattern);
			foreach(string dir in dirs)
			{
				Directory.Delete(dir,true);
			}
		}
	}
}
