/*
 * Checks an S3 destination's settings and keeps the destination's message list in step with them.
 * Each check adds the messages for rules that fail and removes those for rules that now pass. The
 * access key, secret key and license level each map to one message, and the bucket name gets a
 * single message from ValidateBucketName. The messages are cached in static fields, so every check
 * and every consistency object reuses the same instances.
 */
using System;
using System.Linq;
using Net.Tortevik.Destination.Core;
using Net.Tortevik.Destination.S3.Resources;
using Net.Tortevik.Destination.License;
using System.Text.RegularExpressions;

namespace Net.Tortevik.Destination.S3
{
	public class S3DestinationConsistency : DestinationConsistencyBase
	{
		private const int MinBucketLength = 3;
		private const int MaxBucketLength = 255;
		public const String ConsistencyCodeBucket = "bucket";
		public const String ConsistencyCodeAccessKey = "accessKey";
		public const String ConsistencyCodeSecretKey = "secretKey";
		public const String ConsistencyCodeLicenseKey = "license";
		private static readonly char[] ExtCharsOfBucketName = new[] { '.', '-', '_' };

		private static IConsistencyMessage _emptyBucketMessage;
		private static IConsistencyMessage _lengthBucketNameMessage;
		private static IConsistencyMessage _firstCharacterBucketNameMessage;
		private static IConsistencyMessage _ipInBucketNameMessage;
		private static IConsistencyMessage _charsOfBucketNameMessage;
		private static IConsistencyMessage _emptyAccessKeyMessage;
		private static IConsistencyMessage _emptySecretKeyMessage;
		private static IConsistencyMessage _invalidLicenseLevelMessage;

		public S3DestinationConsistency(IBackupDestination destination)
			: base(destination)
		{
		}

		protected override void DoCheckConsistency()
		{
			S3DestinationConfiguration config = (Destination.Configuration as S3DestinationConfiguration);
			if (config != null)
			{
				AssertConsistency(!String.IsNullOrEmpty(config.AccessKey), EmptyAccessKeyMessage);
				AssertConsistency(!String.IsNullOrEmpty(config.SecretKey), EmptySecretKeyMessage);

				// license consistency
				IJobDescription jobDescription = Destination.Configuration.JobDescription;
				// Workstation mode applies no license rule. Any other mode requires at least
				// LicenseLevel 2, so a job at level 1 gets the license message.
				if (jobDescription.ExecutionMode == ApplicationExecutionMode.Workstation)
				{
					// clear license message
					RemoveMessage(InvalidLicenseLevelMessage);
				}
				else
				{
					AssertConsistency(Destination.Configuration.JobDescription.LicenseLevel >= S3Destination.LicenseLevel, InvalidLicenseLevelMessage);
				}

				IConsistencyMessage bucketMessage;
				if (ValidateBucketName(config.Bucket, out bucketMessage))
				{
					// Removes every message with the bucket code, whichever rule produced it.
					RemoveMessages(ConsistencyCodeBucket);
				}
				else
				{
					// A failed check replaces a different bucket message from an earlier check with
					// the new one.
					foreach (IConsistencyMessage message in Messages.Where(x => x.Code == ConsistencyCodeBucket && x != bucketMessage).ToList()) RemoveMessage(message);
					if (bucketMessage != null) AddMessage(bucketMessage);
				}

			}
			else
			{
				// Without an S3 configuration nothing can be checked, so all messages are dropped.
				ClearMessages();
			}
		}

		/// <summary>
		/// Relies on the message objects being the cached instances, so RemoveMessage receives the
		/// same instance AddMessage got on an earlier check.
		/// </summary>
		private void AssertConsistency(Boolean consistency, IConsistencyMessage message)
		{
			if (!consistency) AddMessage(message);
			else RemoveMessage(message);
		}
		
		/// <summary>
		/// Rules are checked in order and the first failure wins: empty, length 3 to 255, first
		/// character a letter or digit, no dotted IPv4 part, then only ASCII letters, digits, '.',
		/// '-' and '_'.
		/// </summary>
		private Boolean ValidateBucketName(String bucketName, out IConsistencyMessage message)
		{
			if (String.IsNullOrEmpty(bucketName))
			{
				message = EmptyBucketMessage;
				return false;
			}

			// Counts UTF-16 characters: "ab" fails and "abc" passes.
			if (bucketName.Length < MinBucketLength || bucketName.Length > MaxBucketLength)
			{
				message = LengthBucketNameMessage;
				return false;
			}
			Char firstChar = bucketName.First();
			// Char.IsLetter also accepts non-ASCII letters, so a name starting with 'é' passes
			// here and fails the character rule below.
			if (!Char.IsLetter(firstChar) && !Char.IsDigit(firstChar))
			{
				message = FirstCharacterBucketNameMessage;
				return false;
			}
			Match result = Regex.Match(bucketName, @"((2[0-4]\d|25[0-5]|[01]?\d\d?)\.){3}(2[0-4]\d|25[0-5]|[01]?\d\d?)");
			if (result.Success)
			{
				message = IpInBucketNameMessage;
				return false;
			}
			// Char.IsLetter and Char.IsDigit accept Unicode letters and digits, so the character is
			// also kept to ASCII; upper case passes.
			Boolean validChars = bucketName.All(x => (x < 128 && (Char.IsLetter(x) || Char.IsDigit(x))) || ExtCharsOfBucketName.Contains(x));
			if (!validChars)
			{
				message = CharsOfBucketNameMessage;
				return false;
			}

			// Success returns no message, and DoCheckConsistency then removes all bucket messages.
			message = null;
			return true;
		}

		public static IConsistencyMessage EmptyBucketMessage
		{
			get
			{
				// All five bucket messages share ConsistencyCodeBucket, which is how
				// RemoveMessages and the filter in DoCheckConsistency find them.
				return _emptyBucketMessage ??
					(_emptyBucketMessage = new DefaultConsistencyMessage(
						ConsistencyCodeBucket, ConsistencyType.Error, LocalStrings.ConsistencyBucketIsEmpty, 2));
			}
		}
		public static IConsistencyMessage LengthBucketNameMessage
		{
			get
			{
				return _lengthBucketNameMessage ??
					(_lengthBucketNameMessage = new DefaultConsistencyMessage(
						ConsistencyCodeBucket, ConsistencyType.Error, LocalStrings.ConsistencyBucketNameLength, 2));
			}
		}
		public static IConsistencyMessage FirstCharacterBucketNameMessage
		{
			get
			{
				return _firstCharacterBucketNameMessage ??
					(_firstCharacterBucketNameMessage = new DefaultConsistencyMessage(
						ConsistencyCodeBucket, ConsistencyType.Error, LocalStrings.ConsistencyBucketFirstCharMessage, 2));
			}
		}
		public static IConsistencyMessage IpInBucketNameMessage
		{
			get
			{
				return _ipInBucketNameMessage ??
					(_ipInBucketNameMessage = new DefaultConsistencyMessage(
						ConsistencyCodeBucket, ConsistencyType.Error, LocalStrings.ConsistencyBucketContainsIPMessage, 2));
			}
		}
		public static IConsistencyMessage CharsOfBucketNameMessage
		{
			get
			{
				return _charsOfBucketNameMessage ??
					(_charsOfBucketNameMessage = new DefaultConsistencyMessage(
						ConsistencyCodeBucket, ConsistencyType.Error, LocalStrings.ConsistencyBucketCharsMessage, 2));
			}
		}
		public static IConsistencyMessage EmptyAccessKeyMessage
		{
			get
			{
				return _emptyAccessKeyMessage ??
					(_emptyAccessKeyMessage = new DefaultConsistencyMessage(
						ConsistencyCodeAccessKey, ConsistencyType.Error, LocalStrings.ConsistencyAccessKeyIsEmpty, 0));
			}
		}
		public static IConsistencyMessage EmptySecretKeyMessage
		{
			get
			{
				return _emptySecretKeyMessage ??
					(_emptySecretKeyMessage = new DefaultConsistencyMessage(
						ConsistencyCodeSecretKey, ConsistencyType.Error, LocalStrings.ConsistencySecretKeyIsEmpty, 1));
			}
		}
		/// <summary>
		/// An instance property over a static field: the text is formatted with the UpgradeUrl of
		/// the destination that first reads it, and every later object reuses that text.
		/// </summary>
		public IConsistencyMessage InvalidLicenseLevelMessage
		{
			get
			{
				return _invalidLicenseLevelMessage ??
					(_invalidLicenseLevelMessage = new DefaultConsistencyMessage(
						ConsistencyCodeLicenseKey, ConsistencyType.Error, String.Format(
							LocalStrings.LicenseErrorMessage0Upgrade1,
								LicenseProvider.GetLicenseName(S3Destination.LicenseLevel), Destination.Configuration.JobDescription.UpgradeUrl), 0));
			}
		}
	}
}
