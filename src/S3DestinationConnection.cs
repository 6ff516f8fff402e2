/*
 * Opens the S3 side of a destination through a lazily built TransferUtility. S3Transfer first asks
 * a us-east-1 client for the bucket's location, creating the bucket in the US region when it is
 * missing, then builds a client bound to the matching endpoint. OpenConnection uses that utility
 * to make sure the bucket exists. CloseConnection disposes the utility and a Configuration change
 * on the destination discards it, so the next S3Transfer read builds a new one from current
 * settings.
 */
using System;
using System.Linq;
using Amazon.S3;
using Amazon.S3.IO;
using Amazon.S3.Transfer;
using Net.Tortevik.Destination.Core;
using Net.Tortevik.Destination.S3.Resources;
using Amazon.S3.Model;
using System.Net;
using System.Resources;
using System.ComponentModel;

namespace Net.Tortevik.Destination.S3
{
	public class S3DestinationConnection : DestinationConnectionBase
	{
		private readonly object _syncRoot = new object();
		private volatile TransferUtility _transferUtility;

		public S3DestinationConnection(IBackupDestination destination)
			: base(destination)
		{
			// Watching the destination lets a replaced configuration invalidate the cached
			// utility.
			if (destination != null)
			{
				((INotifyPropertyChanged)destination).PropertyChanged += OnDestinationPropertyChanged;
			}
		}

		protected override void OpenConnection()
		{
			S3DestinationConfiguration config = (this.Destination.Configuration as S3DestinationConfiguration);

			TransferUtility utility = S3Transfer;
			ListBucketsResponse bucketList = utility.S3Client.ListBuckets();
			// Bucket names are matched exactly. When none of the account's buckets matches, a
			// bucket with that name is created with default request settings.
			S3Bucket s3Bucket = bucketList.Buckets.FirstOrDefault(x => x.BucketName == config.Bucket);
			if (s3Bucket == null)
			{
				PutBucketRequest putBucketRequest = new PutBucketRequest()
				{
					BucketName = config.Bucket,
				};
				utility.S3Client.PutBucket(putBucketRequest);
			}
		}

		protected override void CloseConnection()
		{
			if (_transferUtility != null)
			{
				_transferUtility.Dispose();
				_transferUtility = null;
			}
		}

		internal TransferUtility S3Transfer
		{
			get
			{
				// Double-checked locking: the volatile field lets the unlocked read see a utility
				// published by another thread, and the second test inside the lock stops two
				// threads from both building one.
				if (_transferUtility == null)
				{
					lock (_syncRoot)
					{
						if (_transferUtility == null)
						{
							S3DestinationConfiguration config = (this.Destination.Configuration as S3DestinationConfiguration);
							AmazonS3Client locationClient = new AmazonS3Client(config.AccessKey, config.SecretKey, Amazon.RegionEndpoint.USEast1);
							GetBucketLocationRequest getBucketLocationRequest = new GetBucketLocationRequest()
							{
								BucketName = config.Bucket,
							};
							S3Endpoint endpoint;
							try
							{
								GetBucketLocationResponse getBucketLocationResponse = locationClient.GetBucketLocation(getBucketLocationRequest);
								// An empty location value is read as the US location constraint.
								var location = String.IsNullOrEmpty(getBucketLocationResponse.Location.Value) ? S3Endpoint.EndpointLocationUs : getBucketLocationResponse.Location.Value;
								endpoint = S3Endpoint.Items.FirstOrDefault(x => x.LocationConstraint == location);
								if (endpoint == null)
								{
									string message = String.Format(LocalStrings.S3BucketLocationNotFound2, config.Bucket, getBucketLocationResponse.Location);
									// A location with no matching endpoint entry is reported as
									// an initialization error instead of falling back to a default.
									throw new DestinationException(MessageCodes.AS3InitializationError, message, false);
								}
							}
							catch (AmazonS3Exception ex)
							{
								// Only NotFound is handled here: the bucket is created in the US
								// region and the US endpoint entry is used. Any other S3 error
								// propagates.
								if (ex.StatusCode == HttpStatusCode.NotFound)
								{
									PutBucketRequest putBucketRequest = new PutBucketRequest()
									{
										BucketName = config.Bucket,
										BucketRegion = S3Region.US,
									};
									locationClient.PutBucket(putBucketRequest);

									endpoint = S3Endpoint.Items.First(x => x.LocationConstraint == S3Endpoint.EndpointLocationUs);
								}
								else throw;
							}
							finally
							{
								// The lookup client is needed only until the endpoint is known.
								locationClient.Dispose();
							}

							AmazonS3Config amazonS3ConfigForTransferUtility = new AmazonS3Config();
							// The region is the one whose SystemName equals the location
							// constraint, or null when none does.
							amazonS3ConfigForTransferUtility.RegionEndpoint =
								Amazon.RegionEndpoint.EnumerableAllRegions.FirstOrDefault(x => x.SystemName == endpoint.LocationConstraint);
							amazonS3ConfigForTransferUtility.ServiceURL =
								String.Format("{0}://{1}", config.UseSsl ? "https" : "http", endpoint.Endpoint);
							
							IAmazonS3 transferClient = new AmazonS3Client(config.AccessKey, config.SecretKey, amazonS3ConfigForTransferUtility);
							_transferUtility = new TransferUtility(transferClient);
						}
					}
				}
				return _transferUtility;
			}
		}

		private void OnDestinationPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			S3Destination destination = sender as S3Destination;
			if ((destination != null) && (e.PropertyName == "Configuration"))
			{
				// A new configuration may change credentials or bucket, so the cached utility is
				// dropped without disposal and rebuilt on next use; the lock waits for a build in
				// progress, so a utility built from the old configuration is not kept.
				lock (_syncRoot)
				{
					_transferUtility = null;
				}
			}
		}
	}
}
