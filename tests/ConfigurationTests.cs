/*
 * Checks S3DestinationConfiguration and the destination it creates, without contacting any server.
 * Most tests build a configuration, create a destination from it and run the consistency check
 * through Check. They then assert on the messages, the execution check, the destination text, the
 * clone or the storage class list. Several tests keep one destination while they change the
 * configuration, so they also check that the destination reads current values and that each check
 * replaces the earlier messages.
 */
using System.Collections.Generic;
using System.Linq;
using Net.Tortevik.Destination.Core;
using Net.Tortevik.Destination.License;
using Xunit;

namespace Net.Tortevik.Destination.S3.Tests
{
	/// <summary>
	/// The configuration and its destination as the host joins them, with no server: consistency,
	/// execution check, text, clone and storage classes.
	/// </summary>
	public class ConfigurationTests
	{
		/// <summary>
		/// Passing an existing destination lets a test rerun the check on the same destination
		/// after it changes the configuration. With null, a fresh destination is created. ToList
		/// takes the messages of this run, so later checks cannot change what the assertions see.
		/// </summary>
		private static List<IConsistencyMessage> Check(S3DestinationConfiguration configuration, IBackupDestination destination = null)
		{
			destination = destination ?? configuration.CreateDestination();
			destination.Consistency.CheckConsistency();
			return destination.Consistency.Messages.ToList();
		}

		[Fact]
		public void EmptyKeysAreReportedUntilFilled()
		{
			var configuration = new S3DestinationConfiguration { Bucket = "my-bucket" };
			IBackupDestination destination = configuration.CreateDestination();

			// With only Bucket set, both key checks fail, and Assert.Equal on the sequence also
			// fixes their order: access key first, then secret key.
			Assert.Equal(new[] { "accessKey", "secretKey" }, Check(configuration, destination).Select(x => x.Code));

			configuration.AccessKey = "key";
			configuration.SecretKey = "secret";
			// The same destination checked again now reports nothing, so the two key messages from
			// the first check were not kept.
			Assert.Empty(Check(configuration, destination));
		}

		/// <summary>
		/// Each bad name is expected to produce exactly one message: empty, two characters, a
		/// leading hyphen, an embedded IPv4 address, or a space. The last name mixes upper case,
		/// underscore, dot and hyphen and is expected to pass.
		/// </summary>
		[Theory]
		[InlineData("", nameof(S3DestinationConsistency.EmptyBucketMessage))]
		[InlineData("ab", nameof(S3DestinationConsistency.LengthBucketNameMessage))]
		[InlineData("-bucket", nameof(S3DestinationConsistency.FirstCharacterBucketNameMessage))]
		[InlineData("backup-10.0.0.1", nameof(S3DestinationConsistency.IpInBucketNameMessage))]
		[InlineData("my bucket", nameof(S3DestinationConsistency.CharsOfBucketNameMessage))]
		[InlineData("My_bucket.daily-1", null)]
		public void BucketNameRules(string bucket, string expectedMessage)
		{
			var messages = Check(new S3DestinationConfiguration { AccessKey = "key", SecretKey = "secret", Bucket = bucket });

			// The expected message is read by reflection from the static property whose name the
			// case gives. A null name expects an empty message list.
			var expected = expectedMessage == null ? new object[0]
				: new[] { typeof(S3DestinationConsistency).GetProperty(expectedMessage).GetValue(null) };
			Assert.Equal(expected, messages.Cast<object>());
		}

		[Fact]
		public void ANewBucketMessageReplacesTheEarlierOneAndAValidBucketClearsIt()
		{
			var configuration = new S3DestinationConfiguration { AccessKey = "key", SecretKey = "secret" };
			IBackupDestination destination = configuration.CreateDestination();
			// A first check runs before any bucket is set, so the single message that follows
			// shows the missing-bucket result was replaced rather than added to.
			Check(configuration, destination);
			configuration.Bucket = "ab";
			Assert.Same(S3DestinationConsistency.LengthBucketNameMessage, Check(configuration, destination).Single());

			configuration.Bucket = "my-bucket";
			Assert.Empty(Check(configuration, destination));
		}

		[Fact]
		public void CloudModeNeedsTheLicenceLevelAndWorkstationModeDoesNot()
		{
			// The destination holds this job object, so switching ExecutionMode later changes the
			// result without creating a new destination.
			var job = new JobDescription { ExecutionMode = ApplicationExecutionMode.Cloud };
			var configuration = new S3DestinationConfiguration { AccessKey = "key", SecretKey = "secret", Bucket = "my-bucket", JobDescription = job };
			IBackupDestination destination = configuration.CreateDestination();
			string message;

			// In Cloud mode the only consistency message has code license. CheckExecution fails
			// with a message that names the licence level S3Destination requires.
			Assert.Equal("license", Check(configuration, destination).Single().Code);
			Assert.False(destination.CheckExecution(out message));
			Assert.Contains(LicenseProvider.GetLicenseName(S3Destination.LicenseLevel), message);

			job.ExecutionMode = ApplicationExecutionMode.Workstation;
			Assert.Empty(Check(configuration, destination));
			Assert.True(destination.CheckExecution(out message));
			// The message on success is an empty string, not null.
			Assert.Equal(string.Empty, message);
		}

		[Fact]
		public void TextFollowsBucketAndPath()
		{
			var configuration = new S3DestinationConfiguration();
			IBackupDestination destination = configuration.CreateDestination();
			// With nothing set, the text is the not-set resource string. A bucket alone gives "S3:
			// backups", and a path adds ": daily". IsSet is asserted true only once both are set.
			Assert.Equal(Resources.LocalStrings.ConfigurationNotSetMessage, destination.Text);
			Assert.False(configuration.ConfigurationInfo.IsSet);

			configuration.Bucket = "backups";
			Assert.Equal("S3: backups", destination.Text);

			configuration.Path = "daily";
			Assert.Equal("S3: backups: daily", destination.Text);
			Assert.True(configuration.ConfigurationInfo.IsSet);
		}

		[Fact]
		public void CloneCarriesEveryValue()
		{
			var configuration = new S3DestinationConfiguration
			{
				AccessKey = "key", SecretKey = "secret", Bucket = "bucket", Path = "daily",
				StorageClass = Amazon.S3.S3StorageClass.ReducedRedundancy, Timeout = 20000000, UseSsl = false,
				ServerSideEncryption = true, MaxConcurrentUploads = 2, ChunkSize = 10,
			};

			var clone = (S3DestinationConfiguration)configuration.Clone();

			Assert.NotSame(configuration, clone);
			Assert.Equal(configuration.DestinationId, clone.DestinationId);
			// Compares every writable public property by reflection, so any such property that
			// Clone does not copy fails here, along with the DestinationId check above.
			foreach (var property in typeof(S3DestinationConfiguration).GetProperties().Where(x => x.CanWrite))
			{
				Assert.Equal(property.GetValue(configuration), property.GetValue(clone));
			}
		}

		[Fact]
		public void StorageClassesAreOfferedAndFoundByName()
		{
			var offered = new S3StorageClasses().StorageClasses;

			// Only Standard and ReducedRedundancy are offered, in that order. FindValue also
			// resolves a lower-case name and STANDARD_IA, which is not in the offered list.
			Assert.Equal(new[] { Amazon.S3.S3StorageClass.Standard, Amazon.S3.S3StorageClass.ReducedRedundancy }, offered.Select(x => x.Key));
			Assert.Equal(new[] { "Standard", "Reduced Redundancy" }, offered.Select(x => x.Value));
			Assert.Equal(Amazon.S3.S3StorageClass.ReducedRedundancy, S3StorageClasses.FindValue("reducedredundancy"));
			Assert.Equal(Amazon.S3.S3StorageClass.StandardInfrequentAccess, S3StorageClasses.FindValue("STANDARD_IA"));
		}
	}
}
