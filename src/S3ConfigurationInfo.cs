/*
 * Tracks whether an S3 destination configuration has any of its four connection values filled in,
 * and exposes the result as IsSet. SetConfiguration takes the first reading and subscribes to the
 * configuration's PropertyChanged. DropConfiguration unsubscribes, so both must be called on the
 * same object.
 */
using Net.Tortevik.Destination.Core;
using System.ComponentModel;

namespace Net.Tortevik.Destination.S3
{
	public class S3ConfigurationInfo : ConfigurationInfoBase<S3DestinationConfiguration>
	{
		public S3ConfigurationInfo(S3DestinationConfiguration configuration) : base(configuration)
		{

		}

		protected override void SetConfiguration(IDestinationConfiguration configuration)
		{
			configuration.PropertyChanged += OnConfigurationPropertyChanged;
			// A configuration of another type casts to null, which EvaluateIsSet reports as false.
			IsSet = EvaluateIsSet(configuration as S3DestinationConfiguration);

		}

		protected override void DropConfiguration(IDestinationConfiguration configuration)
		{
			configuration.PropertyChanged -= OnConfigurationPropertyChanged;

		}

		private void OnConfigurationPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			S3DestinationConfiguration configuration = sender as S3DestinationConfiguration;
			if (configuration != null)
			{
				if ((e.PropertyName == "Bucket") || (e.PropertyName == "Path") ||
					(e.PropertyName == "AccessKey") || (e.PropertyName == "SecretKey")
					)
				{
					IsSet = EvaluateIsSet(configuration);
				}
			}

		}

		private static bool EvaluateIsSet(S3DestinationConfiguration configuration)
		{
			if (configuration == null) return false;
			// True when any one of the four is non-empty, so a Bucket of "logs" alone gives true.
			return
				!string.IsNullOrEmpty(configuration.Bucket) ||
				!string.IsNullOrEmpty(configuration.Path) ||
				!string.IsNullOrEmpty(configuration.AccessKey) ||
				!string.IsNullOrEmpty(configuration.SecretKey);
		}
	}
}
