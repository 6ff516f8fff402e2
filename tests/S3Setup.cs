using System;
using System.IO;
using Amazon.S3;
using Net.Tortevik.Destination.Core;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Net.Tortevik.Destination.S3.Tests
{
	/// <summary>
	/// Configurations and files as the example host makes them, against the S3 stand-in that
	/// tests/run.sh starts and points the plug-in at.
	/// </summary>
	internal static class S3Setup
	{
		public static S3DestinationConfiguration NewConfiguration(string bucket = null, string accessKey = "S3RVER")
		{
			return new S3DestinationConfiguration
			{
				AccessKey = accessKey,
				SecretKey = "S3RVER",
				Bucket = bucket ?? NewBucketName(),
				UseSsl = false,
			};
		}

		public static string NewBucketName()
		{
			return "tests-" + Guid.NewGuid().ToString("N");
		}

		/// <summary>
		/// Opens the connection of a new destination for the configuration, as the host does for a job.
		/// </summary>
		public static IBackupDestination OpenDestination(S3DestinationConfiguration configuration)
		{
			IBackupDestination destination = configuration.CreateDestination();
			destination.Connection.IsActive = true;
			return destination;
		}

		public static FileInfo NewFile(string name, int length)
		{
			string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			var data = new byte[length];
			new Random(length).NextBytes(data);
			string path = Path.Combine(folder, name);
			File.WriteAllBytes(path, data);
			return new FileInfo(path);
		}

		/// <summary>
		/// A client of the test's own, to look at what the plug-in stored.
		/// </summary>
		public static IAmazonS3 Observer()
		{
			return new AmazonS3Client("S3RVER", "S3RVER", new AmazonS3Config { ServiceURL = "http://s3.amazonaws.com" });
		}
	}
}
