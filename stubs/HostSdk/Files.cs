// Stand-in for the backup host's SDK: the file operations base, its path helpers and the remote file
// info, as the plug-in calls them.
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace Net.Tortevik.Destination.Core
{
	public enum FileType
	{
		File
	}

	public class DefaultRemoteFileAttributes
	{
		public DateTime CreatedDateTime { get; set; }
		public DateTime UpdatedDateTime { get; set; }
	}

	public interface IRemoteFileInfo
	{
		string Name { get; }
		string Path { get; }
		FileType Type { get; }
		DefaultRemoteFileAttributes Attributes { get; }
	}

	public class DefaultRemoteFileInfo : IRemoteFileInfo
	{
		public string Name { get; set; }
		public string Path { get; set; }
		public FileType Type { get; set; }
		public DefaultRemoteFileAttributes Attributes { get; set; }
	}

	public interface IDestinationFiles
	{
		char[] PathSeparator { get; }
		bool IsNeedToVerifyFile { get; }
		void UploadFile(FileInfo localFile);
		void DeleteFile(string path);
		bool IsFileExists(string path);
		IRemoteFileInfo[] Search(string path, string mask);
		bool VerifyFile(FileInfo localFile, string remotePath, out string message);
	}

	public abstract class DestinationFilesBase : IDestinationFiles
	{
		protected DestinationFilesBase(IBackupDestination destination)
		{
			Destination = destination;
		}

		public IBackupDestination Destination { get; private set; }
		public char[] PathSeparator { get { return DoGetPathSeparator(); } }
		public abstract bool IsNeedToVerifyFile { get; }

		public void UploadFile(FileInfo localFile) { DoUploadFile(localFile, localFile.Name); }
		public void DeleteFile(string path) { DoDeleteFile(path); }
		public bool IsFileExists(string path) { return DoIsFileExists(path); }
		public IRemoteFileInfo[] Search(string path, string mask) { return DoSearch(path, mask); }

		public bool VerifyFile(FileInfo localFile, string remotePath, out string message)
		{
			return DoVerifyFile(localFile, remotePath, out message);
		}

		protected abstract char[] DoGetPathSeparator();
		protected abstract void DoUploadFile(FileInfo localFile, string remotePath);
		protected abstract void DoDeleteFile(string remotePath);
		protected abstract bool DoIsFileExists(string path);
		protected abstract bool DoIsFolderExists(string path);
		protected abstract void DoCreateFolder(string path);
		protected abstract IRemoteFileInfo[] DoSearch(string path, string searchPattern);
		protected abstract bool DoVerifyFile(FileInfo localFile, string remotePath, out string message);

		protected virtual string UpdatePath(string path)
		{
			return path;
		}

		/// <summary>
		/// Joins the parts with the first separator; empty parts and the separators at their ends are
		/// left out, so the result never starts with a separator.
		/// </summary>
		protected string CombinePaths(params string[] paths)
		{
			char[] separator = PathSeparator;
			return string.Join(separator[0].ToString(),
				paths.Select(x => (x ?? string.Empty).Trim(separator)).Where(x => x.Length > 0));
		}

		/// <summary>
		/// The part before the last separator; empty when there is none.
		/// </summary>
		protected string ExtractFilePath(string path)
		{
			int index = path.LastIndexOfAny(PathSeparator);
			return index < 0 ? string.Empty : path.Substring(0, index);
		}

		protected string ExtractFileName(string path)
		{
			return path.Substring(path.LastIndexOfAny(PathSeparator) + 1);
		}

		/// <summary>
		/// Whether the path, without leading separators, fits the mask as a whole, ignoring case: '*'
		/// stands for any run of characters, '?' for one.
		/// </summary>
		protected bool IsFitMask(string path, string mask)
		{
			string pattern = "^" + Regex.Escape(mask).Replace(@"\*", ".*").Replace(@"\?", ".") + "$";
			return Regex.IsMatch(path.TrimStart(PathSeparator), pattern, RegexOptions.IgnoreCase | RegexOptions.Singleline);
		}
	}
}
