/*
 * Runs the destination's operations against the S3 endpoint that S3Setup configures, and inspects
 * the results with a separate observer client. Each test takes a new uniquely named bucket from
 * S3Setup.NewConfiguration and usually opens the destination by setting Connection.IsActive. It
 * then drives Test, UploadFile, IsFileExists, DeleteFile, Search or VerifyFile, and asserts on
 * stored objects, events or the code of a DestinationException. The assembly attribute in S3Setup
 * turns off test parallelisation, so the tests reach the endpoint one at a time.
 */
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using Amazon.S3;
using Net.Tortevik.Destination.Core;
using Xunit;

namespace Net.Tortevik.Destination.S3.Tests
{
	/// <summary>
	/// The destination's jobs against the S3 stand-in, through the destination that the configuration
	/// creates, as the example host runs them.
	/// </summary>
	public class DestinationJobTests
	{
		/// <summary>
		/// Returns the still-open files object, so the caller can upload or verify more through the
		/// same connection.
		/// </summary>
		private static S3DestinationFiles UploadedFile(S3DestinationConfiguration configuration, FileInfo file)
		{
			var files = (S3DestinationFiles)S3Setup.OpenDestination(configuration).Files;
			files.UploadFile(file);
			return files;
		}

		[Fact]
		public void DestinationTestUploadsAndDeletesATemporaryFile()
		{
			S3DestinationConfiguration configuration = S3Setup.NewConfiguration();
			IBackupDestination destination = configuration.CreateDestination();

			destination.Test.Test();

			// After Test, the connection is inactive and the bucket holds no objects, so the
			// temporary file was deleted.
			Assert.False(destination.Connection.IsActive);
			using (IAmazonS3 observer = S3Setup.Observer())
			{
				Assert.Empty(observer.ListObjects(configuration.Bucket).S3Objects);
			}
		}

		[Fact]
		public void OpeningCreatesAMissingBucketAndClosingDropsTheClient()
		{
			S3DestinationConfiguration configuration = S3Setup.NewConfiguration();
			// The bucket name is new for each configuration, so finding it in the listing shows
			// that opening the connection created it.
			var connection = (S3DestinationConnection)S3Setup.OpenDestination(configuration).Connection;
			using (IAmazonS3 observer = S3Setup.Observer())
			{
				Assert.Contains(observer.ListBuckets().Buckets, x => x.BucketName == configuration.Bucket);
			}
			var client = connection.S3Transfer;

			// Deactivating drops the client. The next read of S3Transfer gives a different
			// instance.
			connection.IsActive = false;

			Assert.NotSame(client, connection.S3Transfer);
		}

		[Fact]
		public void ASmallFileGoesUpInOnePutWithItsEvents()
		{
			S3DestinationConfiguration configuration = S3Setup.NewConfiguration();
			configuration.Path = "backups";
			configuration.StorageClass = S3StorageClasses.FindValue("ReducedRedundancy");
			FileInfo file = S3Setup.NewFile("small.bin", 1000);
			var files = (S3DestinationFiles)S3Setup.OpenDestination(configuration).Files;
			var events = new System.Collections.Generic.List<string>();
			files.UploadProgress += (sender, e) => events.Add("progress " + e.Key + " " + e.Position);
			files.UploadComplete += (sender, e) => events.Add("complete " + e.Key);

			files.UploadFile(file);

			// With Path set to backups, the key becomes backups/small.bin. A single progress event
			// at position 0 before completion marks the one-put path.
			Assert.Equal(new[] { "progress backups/small.bin 0", "complete backups/small.bin" }, events);
			using (IAmazonS3 observer = S3Setup.Observer())
			{
				var metadata = observer.GetObjectMetadata(configuration.Bucket, "backups/small.bin");
				Assert.Equal(1000, metadata.ContentLength);
				Assert.Equal(S3StorageClass.ReducedRedundancy, metadata.StorageClass);
			}
		}

		[Fact]
		public void ALargeFileGoesUpInParts()
		{
			S3DestinationConfiguration configuration = S3Setup.NewConfiguration();
			// A ChunkSize of 8 with a file of 20 * 1024 * 1024 = 20971520 bytes is meant to force
			// the part-by-part upload. With no Path, the key is the bare file name.
			configuration.ChunkSize = 8;
			FileInfo file = S3Setup.NewFile("large.bin", 20 * 1024 * 1024);
			string completed = null;
			var files = (S3DestinationFiles)S3Setup.OpenDestination(configuration).Files;
			files.UploadComplete += (sender, e) => completed = e.Key;

			files.UploadFile(file);

			Assert.Equal("large.bin", completed);
			using (IAmazonS3 observer = S3Setup.Observer())
			using (var md5 = MD5.Create())
			using (var stored = observer.GetObject(configuration.Bucket, "large.bin"))
			using (var local = file.OpenRead())
			{
				// Equal MD5 hashes show that the stored parts were joined in order and none were
				// lost.
				Assert.Equal(md5.ComputeHash(local), md5.ComputeHash(stored.ResponseStream));
			}
		}

		[Fact]
		public void FileExistsOnlyOnceUploadedAndUntilDeleted()
		{
			S3DestinationConfiguration configuration = S3Setup.NewConfiguration();
			FileInfo file = S3Setup.NewFile("backup.zip", 10);
			var files = (S3DestinationFiles)S3Setup.OpenDestination(configuration).Files;
			Assert.False(files.IsFileExists("backup.zip"));

			files.UploadFile(file);
			Assert.True(files.IsFileExists("backup.zip"));

			files.DeleteFile("backup.zip");
			Assert.False(files.IsFileExists("backup.zip"));
		}

		[Fact]
		public void SearchFindsTheFilesUnderADottedPathThatFitTheMask()
		{
			S3DestinationConfiguration configuration = S3Setup.NewConfiguration();
			configuration.Path = "backups/daily.1";
			// Both files go under backups/daily.1 through one open files object. The reopened
			// destination then uses Path backups, so the dotted folder comes from Search's first
			// argument.
			UploadedFile(configuration, S3Setup.NewFile("a.bak", 10)).UploadFile(S3Setup.NewFile("b.txt", 10));
			configuration.Path = "backups";
			IDestinationFiles files = S3Setup.OpenDestination(configuration).Files;

			// Only a.bak fits *.bak. Its Path is the full prefix without a trailing slash.
			IRemoteFileInfo found = files.Search("daily.1", "*.bak").Single();

			Assert.Equal("a.bak", found.Name);
			Assert.Equal("backups/daily.1", found.Path);
			Assert.Empty(files.Search("daily.1", "*.zip"));
		}

		[Fact]
		public void VerifyComparesSizesAndFailsForAMissingFile()
		{
			S3DestinationConfiguration configuration = S3Setup.NewConfiguration();
			FileInfo file = S3Setup.NewFile("backup.zip", 10);
			S3DestinationFiles files = UploadedFile(configuration, file);
			string message;

			Assert.True(files.VerifyFile(file, "backup.zip", out message));
			// Only sizes are compared. An 11-byte local file fails with a message that contains
			// 11, while a missing key throws instead of returning false.
			Assert.False(files.VerifyFile(S3Setup.NewFile("backup.zip", 11), "backup.zip", out message));
			Assert.Contains("11", message);
			var error = Assert.Throws<DestinationException>(() => files.VerifyFile(file, "missing.zip", out message));
			Assert.Equal(MessageCodes.VerifyFilesError, error.Code);
		}

		[Fact]
		public void TheTestWithAWrongAccessKeyEndsInTheTestErrorWithTheS3Refusal()
		{
			S3DestinationConfiguration configuration = S3Setup.NewConfiguration(accessKey: "WRONG");

			// Only the access key is wrong. The S3 refusal arrives as the inner exception of a
			// DestinationException with code TestError.
			var error = Assert.Throws<DestinationException>(() => configuration.CreateDestination().Test.Test());
			Assert.Equal(MessageCodes.TestError, error.Code);
			Assert.IsType<AmazonS3Exception>(error.InnerException);
		}
	}
}
