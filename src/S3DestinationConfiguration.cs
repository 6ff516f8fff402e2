/*
 * Holds the settings of one S3 destination: credentials, bucket, path, storage class, timeout,
 * transport and upload tuning. Each setting raises PropertyChanged when it changes, and
 * S3Destination and S3ConfigurationInfo listen for that. The XmlAttribute markings map each value
 * for XML serialization, and CopyTo and CreateClone reproduce a configuration. The factory
 * overrides tie the type to S3Destination, S3ConfigurationInfo and S3ConfigurationControl.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Net.Tortevik.Destination.Core;
using System.Windows.Forms;
using Net.Tortevik.Destination.Settings;
using Net.Tortevik.Destination.Settings.Defaults;
using Net.Tortevik.Destination.S3.Resources;
using System.Xml.Serialization;
using Net.Tortevik.BackupCore.XSerialization;
using Amazon;

namespace Net.Tortevik.Destination.S3
{
	public class S3DestinationConfiguration : DestinationConfigurationBase
	{
		/// <summary>
		/// Also the lower bound of Timeout: the setter stores the larger of the given value and
		/// this one.
		/// </summary>
		private const int DefaultTimeout = 14400000;
		public const byte DefaultMaxConcurrentUploads = 4;
		public const int DefaultChunkSize = 16;

		public S3DestinationConfiguration()
		{
			InitializeInstance(this);
		}

		public S3DestinationConfiguration(Guid destinationId) : base(destinationId)
		{
			InitializeInstance(this);
			DestinationId = destinationId;
		}

		private static void InitializeInstance(S3DestinationConfiguration configuration)
		{
			// The backing strings start as null, so each of these assignments counts as a change
			// and raises PropertyChanged. Afterwards the string properties never hold null, since
			// their setters store an empty string in its place.
			configuration.AccessKey = string.Empty;
			configuration.SecretKey = string.Empty;
			configuration.Bucket = string.Empty;
			configuration.Path = string.Empty;
			configuration.StorageClass = Amazon.S3.S3StorageClass.Standard;
			configuration.Timeout = DefaultTimeout;
			// UseSsl picks https over http when the connection builds its service URL.
			configuration.UseSsl = true;
		}

		public override string Name
		{
			get { return LocalStrings.S3ConfigurationName; }
		}

		protected override IConfigurationInfo<IDestinationConfiguration> DoCreateConfigurationInfo()
		{
			return new S3ConfigurationInfo(this);
		}

		/// <summary>
		/// The new destination is bound to this very configuration object, not to a copy.
		/// </summary>
		protected override IBackupDestination DoCreateDestination()
		{
			return new S3Destination
			{
				Configuration = this,
			};
		}

		protected override Control CreateConfigurationControl()
		{
			return new S3ConfigurationControl();
		}

		/// <summary>
		/// Only DestinationId carries over here; every other value starts from the
		/// InitializeInstance defaults.
		/// </summary>
		protected override DestinationConfigurationBase CreateClone()
		{
			return new S3DestinationConfiguration(DestinationId);
		}

		public override void CopyTo(IDestinationConfiguration configuration)
		{
			// A target that is not an S3DestinationConfiguration leaves c null, so the first
			// assignment below throws NullReferenceException after base.CopyTo has already run.
			base.CopyTo(configuration);
			S3DestinationConfiguration c = configuration as S3DestinationConfiguration;
			// All ten S3 values are copied through the setters, so only those that differ on the
			// target raise PropertyChanged.
			c.AccessKey = this.AccessKey;
			c.SecretKey = this.SecretKey;
			c.Bucket = this.Bucket;
			c.StorageClass = this.StorageClass;
			c.Path = this.Path;
			c.Timeout = this.Timeout;
			c.UseSsl = this.UseSsl;
			c.ServerSideEncryption = this.ServerSideEncryption;
			c.MaxConcurrentUploads = this.MaxConcurrentUploads;
			c.ChunkSize = this.ChunkSize;
		}

		private string _accessKey;
		[DefaultConfiguration("AccessKey")]
		[XmlAttribute("AccessKey")]
		public string AccessKey
		{
			get { return _accessKey; }
			set
			{
				if (_accessKey != value)
				{
					_accessKey = value ?? string.Empty;
					RaisePropertyChanged("AccessKey");
				}
			}
		}

		/// <summary>
		/// Among these values, only the secret carries XmlEncryption and IsEncrypted = true.
		/// </summary>
		private string _secretKey;
		[XmlAttribute("SecretKey")]
		[XmlEncryption("SecretKey")]
		[DefaultConfiguration("SecretKey", IsEncrypted = true)]
		public string SecretKey
		{
			get { return _secretKey; }
			set
			{
				if (_secretKey != value)
				{
					_secretKey = value ?? string.Empty;
					RaisePropertyChanged("SecretKey");
				}
			}
		}

		private string _bucket;
		[DefaultConfiguration("Bucket")]
		[XmlAttribute("Bucket")]
		public string Bucket
		{
			get { return _bucket; }
			set
			{
				if (_bucket != value)
				{
					_bucket = value ?? string.Empty;
					RaisePropertyChanged("Bucket");
				}
			}
		}

		private string _path;
		[XmlAttribute("Path")]
		[DefaultConfiguration("Path")]
		public string Path
		{
			get { return _path; }
			set
			{
				if (_path != value)
				{
					_path = value ?? string.Empty;
					RaisePropertyChanged("Path");
				}
			}
		}

		private int _timeout;
		[XmlAttribute("Timeout")]
		public int Timeout
		{
			get { return _timeout; }
			set
			{
				if (_timeout != value)
				{
					// Values under the floor are raised to it, so assigning 60000 stores 14400000.
					// The inequality test uses the unclamped value, so that assignment raises
					// PropertyChanged even when 14400000 was already stored.
					_timeout = Math.Max(value, DefaultTimeout);
					RaisePropertyChanged("Timeout");
				}
			}
		}

		private Amazon.S3.S3StorageClass _storageClass;
		[XmlAttribute("StorageClass")]
		[DefaultConfiguration("StorageClass")]
		public Amazon.S3.S3StorageClass StorageClass
		{
			get { return _storageClass; }
			set
			{
				if (_storageClass != value)
				{
					_storageClass = value;
					RaisePropertyChanged("StorageClass");
				}
			}
		}

		private Boolean _useSsl;
		[XmlAttribute("UseSsl")]
		public Boolean UseSsl
		{
			get { return _useSsl; }
			set
			{
				if (_useSsl != value)
				{
					_useSsl = value;
					RaisePropertyChanged("UseSsl");
				}
			}
		}

		private Boolean _serverSideEncryption;
		[XmlAttribute("ServerSideEncryption")]
		[DefaultConfiguration("ServerSideEncryption")]
		public Boolean ServerSideEncryption
		{
			get { return _serverSideEncryption; }
			set
			{
				if (_serverSideEncryption != value)
				{
					_serverSideEncryption = value;
					RaisePropertyChanged("ServerSideEncryption");
				}
			}
		}

		/// <summary>
		/// Null means no value was chosen; the constants DefaultMaxConcurrentUploads and
		/// DefaultChunkSize are not applied here.
		/// </summary>
		private Byte? _maxConcurrentUploads;
		[XmlAttribute("MaxConcurrentUploads")]
		public Byte? MaxConcurrentUploads
		{
			get { return _maxConcurrentUploads; }
			set
			{
				if (_maxConcurrentUploads != value)
				{
					_maxConcurrentUploads = value;
					RaisePropertyChanged("MaxConcurrentUploads");
				}
			}
		}

		private Int32? _chunkSize;
		[XmlAttribute("ChunkSize")]
		public Int32? ChunkSize
		{
			get { return _chunkSize; }
			set
			{
				if (_chunkSize != value)
				{
					_chunkSize = value;
					RaisePropertyChanged("ChunkSize");
				}
			}
		}
	}
}
