/*
 * Represents an S3 backup target. It hands out the S3 connection, consistency, file and test
 * helpers, each built around this destination, and keeps a display Text in step with its
 * configuration. OnConfigurationChanged subscribes to the configuration's PropertyChanged and
 * OnConfigurationChanging unsubscribes, so each property change recomputes Text through
 * EvaluateText. DoCheckExecution holds a run until no requests are pending and, in Cloud mode,
 * checks the license level.
 */
using System.Linq;
using Net.Tortevik.Destination.Core;
using Net.Tortevik.Destination.License;
using Net.Tortevik.Destination.S3.Resources;
using System.ComponentModel;

namespace Net.Tortevik.Destination.S3
{
	public class S3Destination : BackupDestinationBase
	{
		internal const int LicenseLevel = 2;

		private string _text;

		public S3Destination()
		{
			InitializeInstance(this);
		}

		private static void InitializeInstance(S3Destination destination)
		{
			destination.Name = "Amazon S3";
		}

		public override string Text
		{
			get { return _text; }
			protected set
			{
				// Raising only on a real change keeps a recomputation that yields the same text
				// from notifying listeners.
				if (_text != value)
				{
					_text = value;
					RaisePropertyChanged("Text");
				}
			}
		}

		private string EvaluateText()
		{
			S3DestinationConfiguration configuration = Configuration as S3DestinationConfiguration;
			if (configuration != null)
			{
				// With IsSet true, Bucket "backups" and Path "daily" give "S3: backups: daily",
				// and an empty Path gives "S3: backups". With IsSet false, the not-set message is
				// shown.
				return configuration.ConfigurationInfo.IsSet
					? string.IsNullOrEmpty(configuration.Path)
						? string.Format("S3: {0}", configuration.Bucket)
						: string.Format("S3: {0}: {1}", configuration.Bucket, configuration.Path)
					: LocalStrings.ConfigurationNotSetMessage;
			}
			return string.Empty;
		}

		public override string Name { get; protected set; }

		protected override Net.Tortevik.Destination.Core.IDestinationConnection CreateConnection()
		{
			return new S3DestinationConnection(this);
		}

		protected override Net.Tortevik.Destination.Core.IDestinationConsistency CreateConsistency()
		{
			return new S3DestinationConsistency(this);
		}

		protected override Net.Tortevik.Destination.Core.IDestinationFiles CreateDestinationFiles()
		{
			return new S3DestinationFiles(this);
		}

		protected override Net.Tortevik.Destination.Core.IDestinationTest CreateTest()
		{
			return new S3DestinationTest(this);
		}

		protected override bool DoCheckExecution(out string message)
		{
			IJobDescription jobDescription = Configuration.JobDescription;
			// Blocks the calling thread, polling every 250 ms, until the job has no active
			// requests.
			while (jobDescription.ActiveRequests.Any())
			{
				System.Threading.Thread.Sleep(250);
			}

			// Workstation mode skips this. In Cloud mode a job at level 1 is below LicenseLevel 2
			// and gets false with the upgrade message.
			if (jobDescription.ExecutionMode == ApplicationExecutionMode.Cloud &&
				jobDescription.LicenseLevel < LicenseLevel)
			{
				message = string.Format(LocalStrings.LicenseErrorMessage0Upgrade1, LicenseProvider.GetLicenseName(LicenseLevel), jobDescription.UpgradeUrl);
				return false;
			}
			message = string.Empty;
			return true;
		}

		protected override void OnConfigurationChanging(IDestinationConfiguration configuration)
		{
			base.OnConfigurationChanging(configuration);
			if (configuration != null)
			{
				configuration.PropertyChanged -= OnConfigurationPropertyChanged;
			}
		}

		protected override void OnConfigurationChanged(IDestinationConfiguration configuration)
		{
			base.OnConfigurationChanged(configuration);
			if (configuration != null)
			{
				configuration.PropertyChanged += OnConfigurationPropertyChanged;
				this.Text = EvaluateText();
			}
		}
		private void OnConfigurationPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			Text = EvaluateText();
		}
	}
}
