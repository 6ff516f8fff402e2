/*
 * Maps storage-class names to the SDK's S3StorageClass values and builds, once per instance, the
 * list of the two classes this destination offers, each with a localized label. FindValue matches
 * the two known names case-insensitively and passes any other name to the SDK's own lookup.
 */
using System;
using System.Collections.Generic;
using Amazon.S3;
using Net.Tortevik.Destination.S3.Resources;

namespace Net.Tortevik.Destination.S3
{
    /// <summary>
    /// Storage Classes class.
    /// </summary>
    public class S3StorageClasses
    {
        /// <summary>
        /// Find storage class by it's name.
        /// </summary>
        /// <returns>Storage class by it's name.</returns>
        /// <param name="name">Storage class name.</param>
        public static S3StorageClass FindValue(string name)
        {
            // For example "reducedredundancy" fails this check, matches the next one, and returns
            // ReducedRedundancy without reaching the SDK lookup.
            if ("Standard".Equals(name, StringComparison.InvariantCultureIgnoreCase))
                return S3StorageClass.Standard;
            if ("ReducedRedundancy".Equals(name, StringComparison.InvariantCultureIgnoreCase))
                return S3StorageClass.ReducedRedundancy;
            return S3StorageClass.FindValue(name);
        }

        /// <summary>
        /// The lock and the cached list are per instance, so each S3StorageClasses object builds
        /// its own list.
        /// </summary>
        private readonly object _syncRoot = new object();
        private  volatile List<KeyValuePair<S3StorageClass,string>> _storageClasses;

        /// <summary>
        /// Gets the storage classes.
        /// </summary>
        /// <value>The storage classes supported by this destination.</value>
        public List<KeyValuePair<S3StorageClass, string>> StorageClasses
        {
            get
            {
                if (_storageClasses == null)
                {
                    lock (_syncRoot)
                    {
                        if (_storageClasses == null)
                        {
                            var list = new List<KeyValuePair<S3StorageClass, string>>();
                            list.Add(new KeyValuePair<S3StorageClass, string>(S3StorageClass.Standard, LocalStrings.S3StorageClassStandard));
                            list.Add(new KeyValuePair<S3StorageClass, string>(S3StorageClass.ReducedRedundancy, LocalStrings.S3StorageClassReducedRedundancy));
                            // Assigned only when complete, so the volatile read outside the lock
                            // sees either null or both entries.
                            _storageClasses = list;
                        }
                    }
                }
                return _storageClasses;
            }
        }
    }
}
