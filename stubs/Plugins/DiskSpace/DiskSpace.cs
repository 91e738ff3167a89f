// Stand-in for the disk-space plug-in: the free bytes of the drive that holds the current folder, -1 when unknown.
using System.IO;

public static class DiskSpace
{
	public static long FreeSpece
	{
		get
		{
			try { return new DriveInfo(Path.GetPathRoot(Path.GetFullPath(Directory.GetCurrentDirectory()))).AvailableFreeSpace; }
			catch (IOException) { return -1; }
		}
	}
}
