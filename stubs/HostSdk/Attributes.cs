// Stand-in for the backup host's SDK: the licence names and the marker attributes that the plug-in's
// configuration carries. They mark, and do nothing else: no encryption code is here.
using System;

namespace Net.Tortevik.Destination
{
	/// <summary>
	/// In this namespace, not in .License, so that it wins over System.ComponentModel.LicenseProvider
	/// in files that import both.
	/// </summary>
	public static class LicenseProvider
	{
		public static string GetLicenseName(int level)
		{
			return string.Format("Level {0}", level);
		}
	}
}

namespace Net.Tortevik.Destination.Settings.Defaults
{
	[AttributeUsage(AttributeTargets.Property)]
	public class DefaultConfigurationAttribute : Attribute
	{
		public DefaultConfigurationAttribute(string name)
		{
			Name = name;
		}

		public string Name { get; private set; }
		public bool IsEncrypted { get; set; }
	}
}

namespace Net.Tortevik.BackupCore.XSerialization
{
	[AttributeUsage(AttributeTargets.Property)]
	public class XmlEncryptionAttribute : Attribute
	{
		public XmlEncryptionAttribute(string name)
		{
			Name = name;
		}

		public string Name { get; private set; }
	}
}
