// Stand-in for the backup host's SDK: the destination base class, its logger, connection and test
// bases, and the destination exception, as the plug-in calls them.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;

namespace Net.Tortevik.Destination.Core
{
	public interface IBackupDestination : INotifyPropertyChanged
	{
		string Name { get; }
		string Text { get; }
		IDestinationConfiguration Configuration { get; set; }
		IDestinationConnection Connection { get; }
		IDestinationConsistency Consistency { get; }
		IDestinationFiles Files { get; }
		IDestinationTest Test { get; }
		DestinationLogger Logger { get; }
		bool CheckExecution(out string message);
	}

	public abstract class BackupDestinationBase : IBackupDestination
	{
		private IDestinationConfiguration _configuration;
		private IDestinationConnection _connection;
		private IDestinationConsistency _consistency;
		private IDestinationFiles _files;
		private IDestinationTest _test;
		private readonly DestinationLogger _logger = new DestinationLogger();

		public event PropertyChangedEventHandler PropertyChanged;

		public abstract string Name { get; protected set; }
		public abstract string Text { get; protected set; }

		public IDestinationConfiguration Configuration
		{
			get { return _configuration; }
			set
			{
				if (_configuration != value)
				{
					OnConfigurationChanging(_configuration);
					_configuration = value;
					OnConfigurationChanged(value);
					RaisePropertyChanged("Configuration");
				}
			}
		}

		public IDestinationConnection Connection { get { return _connection ?? (_connection = CreateConnection()); } }
		public IDestinationConsistency Consistency { get { return _consistency ?? (_consistency = CreateConsistency()); } }
		public IDestinationFiles Files { get { return _files ?? (_files = CreateDestinationFiles()); } }
		public IDestinationTest Test { get { return _test ?? (_test = CreateTest()); } }
		public DestinationLogger Logger { get { return _logger; } }

		public bool CheckExecution(out string message)
		{
			return DoCheckExecution(out message);
		}

		protected abstract IDestinationConnection CreateConnection();
		protected abstract IDestinationConsistency CreateConsistency();
		protected abstract IDestinationFiles CreateDestinationFiles();
		protected abstract IDestinationTest CreateTest();
		protected abstract bool DoCheckExecution(out string message);

		protected virtual void OnConfigurationChanging(IDestinationConfiguration configuration)
		{
		}

		protected virtual void OnConfigurationChanged(IDestinationConfiguration configuration)
		{
		}

		protected void RaisePropertyChanged(string propertyName)
		{
			var handler = PropertyChanged;
			if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
		}
	}

	/// <summary>
	/// The host's log; the stand-in writes each entry to standard error.
	/// </summary>
	public class DestinationLogger
	{
		public void LogInfo(string message) { Console.Error.WriteLine("INFO: " + message); }
		public void LogWarning(string message) { Console.Error.WriteLine("WARNING: " + message); }
		public void LogWarning(Exception exception) { Console.Error.WriteLine("WARNING: " + exception); }
		public void LogError(string message) { Console.Error.WriteLine("ERROR: " + message); }
	}

	public interface IDestinationConnection
	{
		bool IsActive { get; set; }
	}

	public abstract class DestinationConnectionBase : IDestinationConnection
	{
		private bool _isActive;

		protected DestinationConnectionBase(IBackupDestination destination)
		{
			Destination = destination;
		}

		public IBackupDestination Destination { get; private set; }

		public bool IsActive
		{
			get { return _isActive; }
			set
			{
				if (value) OpenConnection();
				else CloseConnection();
				_isActive = value;
			}
		}

		protected abstract void OpenConnection();
		protected abstract void CloseConnection();
	}

	public interface IDestinationTest
	{
		void Test();
		string TestSuccessfullyText { get; }
		string TestTitle { get; }
	}

	public abstract class DestinationTestBase : IDestinationTest
	{
		private readonly List<FileInfo> _temporaryFiles = new List<FileInfo>();

		protected DestinationTestBase(IBackupDestination destination)
		{
			Destination = destination;
		}

		public IBackupDestination Destination { get; private set; }
		public abstract string TestSuccessfullyText { get; }
		public abstract string TestTitle { get; }

		public void Test()
		{
			try
			{
				DoTest();
			}
			finally
			{
				_temporaryFiles.ForEach(x => x.Delete());
				_temporaryFiles.Clear();
			}
		}

		protected abstract void DoTest();

		/// <summary>
		/// A new empty file in the temporary folder, deleted once the test has run.
		/// </summary>
		protected FileInfo GetTemporaryLocalFile()
		{
			var file = new FileInfo(Path.GetTempFileName());
			_temporaryFiles.Add(file);
			return file;
		}
	}

	public class DestinationException : Exception
	{
		public DestinationException(int code, string message, bool canRetry) : this(code, message, null, canRetry) { }
		public DestinationException(int code, string message, Exception innerException) : this(code, message, innerException, true) { }

		public DestinationException(int code, string message, Exception innerException, bool canRetry)
			: base(message, innerException)
		{
			Code = code;
			CanRetry = canRetry;
		}

		public int Code { get; private set; }

		/// <summary>
		/// False where a retry of the same job can't help (refused access, an unknown bucket location,
		/// a part that failed on each try).
		/// </summary>
		public bool CanRetry { get; private set; }
	}
}
