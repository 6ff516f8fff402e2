// Stand-in for the backup host's SDK: destination configurations, their "is set" info and the job
// description that the host hands them, as the plug-in calls them.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Net.Tortevik.Destination.CommonControls.Configuration;
using Net.Tortevik.Destination.CommonControls.Data;
using Net.Tortevik.Destination.License;

namespace Net.Tortevik.Destination.Core
{
	public interface IDestinationConfiguration : INotifyPropertyChanged
	{
		Guid DestinationId { get; }
		string Name { get; }
		IJobDescription JobDescription { get; set; }
		IBackupDestination CreateDestination();
		IDestinationConfiguration Clone();
		void CopyTo(IDestinationConfiguration configuration);
	}

	public abstract class DestinationConfigurationBase : IDestinationConfiguration
	{
		public event PropertyChangedEventHandler PropertyChanged;

		protected DestinationConfigurationBase() : this(Guid.NewGuid())
		{
		}

		protected DestinationConfigurationBase(Guid destinationId)
		{
			DestinationId = destinationId;
			JobDescription = new JobDescription();
			// Made with the configuration, so that it hears each change before any destination does.
			ConfigurationInfo = DoCreateConfigurationInfo();
		}

		public Guid DestinationId { get; protected set; }
		public abstract string Name { get; }
		public IJobDescription JobDescription { get; set; }
		public KeepInfo KeepInfo { get; set; }

		public IConfigurationInfo<IDestinationConfiguration> ConfigurationInfo { get; private set; }

		public IBackupDestination CreateDestination()
		{
			return DoCreateDestination();
		}

		/// <summary>
		/// The control that the host shows in its dialog, already handed this configuration.
		/// </summary>
		public Control GetConfigurationControl()
		{
			Control control = CreateConfigurationControl();
			var configurationControl = control as IConfigurationControl;
			if (configurationControl != null) configurationControl.Configuration = this;
			return control;
		}

		public IDestinationConfiguration Clone()
		{
			DestinationConfigurationBase clone = CreateClone();
			CopyTo(clone);
			return clone;
		}

		public virtual void CopyTo(IDestinationConfiguration configuration)
		{
			var target = (DestinationConfigurationBase)configuration;
			target.JobDescription = JobDescription;
			target.KeepInfo = KeepInfo;
		}

		protected abstract IConfigurationInfo<IDestinationConfiguration> DoCreateConfigurationInfo();
		protected abstract IBackupDestination DoCreateDestination();
		protected abstract Control CreateConfigurationControl();
		protected abstract DestinationConfigurationBase CreateClone();

		protected void RaisePropertyChanged(string propertyName)
		{
			var handler = PropertyChanged;
			if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
		}
	}

	public interface IConfigurationInfo<out T>
	{
		bool IsSet { get; }
	}

	public abstract class ConfigurationInfoBase<T> : IConfigurationInfo<T> where T : IDestinationConfiguration
	{
		protected ConfigurationInfoBase(T configuration)
		{
			SetConfiguration(configuration);
		}

		public bool IsSet { get; protected set; }

		protected abstract void SetConfiguration(IDestinationConfiguration configuration);
		protected abstract void DropConfiguration(IDestinationConfiguration configuration);
	}
}

namespace Net.Tortevik.Destination.License
{
	public enum ApplicationExecutionMode
	{
		Workstation,
		Cloud
	}

	public interface IJobDescription
	{
		ICollection<object> ActiveRequests { get; }
		ApplicationExecutionMode ExecutionMode { get; }
		int LicenseLevel { get; }
		string UpgradeUrl { get; }
	}

	/// <summary>
	/// The host's description of the running job. The stand-in has no licence of its own: its level
	/// is always 0 and nothing raises it.
	/// </summary>
	public class JobDescription : IJobDescription
	{
		private readonly List<object> _activeRequests = new List<object>();

		public ICollection<object> ActiveRequests { get { return _activeRequests; } }
		public ApplicationExecutionMode ExecutionMode { get; set; }
		public int LicenseLevel { get { return 0; } }
		public string UpgradeUrl { get { return string.Empty; } }
	}
}
