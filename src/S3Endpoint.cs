/*
 * Holds a fixed table of S3 location constraints, each paired with a host name and a readable
 * region name. The table is built on first use under a lock by double-checked initialization and
 * then shared by all callers. The volatile field lets other threads see the finished list without
 * taking the lock.
 */
using System.Collections.Generic;

namespace Net.Tortevik.Destination.S3
{
    internal class S3Endpoint
    {
        #region Constants

        public const string EndpointLocationUs = "US";
        public const string EndpointLocationUsWest1 = "us-west-1";
        public const string EndpointLocationUsWest2 = "us-west-2";
        public const string EndpointLocationEu = "EU";
        public const string EndpointLocationEuWest1 = "eu-west-1";
        public const string EndpointLocationApSouthEast1 = "ap-southeast-1";
        public const string EndpointLocationApSouthEast2 = "ap-southeast-2";
        public const string EndpointLocationApNorthEast1 = "ap-northeast-1";
        public const string EndpointLocationSaEast1 = "sa-east-1";

        #endregion

        #region Variables

        private static readonly object SyncRoot = new object ();
        private static volatile List<S3Endpoint> _items;
        #endregion

        public S3Endpoint (string locationConstraint, string endpoint, string region)
        {
            LocationConstraint = locationConstraint;
            Endpoint = endpoint;
            Region = region;
        }

        #region public

        /// <summary>
        /// A key such as "us-west-2"; Endpoint is the bare host name without a scheme, and Region
        /// is a display name.
        /// </summary>
        public string LocationConstraint { get; private set; }

        public string Endpoint { get; private set; }

        public string Region { get; private set; }

        public static List<S3Endpoint> Items {
            get {
                if (_items == null) {
                    lock(SyncRoot) {
                        // The second check stops a thread that waited on the lock from building
                        // another list after the first thread finished.
                        if (_items == null ) {
                          List<S3Endpoint> endpoints = new List<S3Endpoint>();
                          endpoints.Add (new S3Endpoint (EndpointLocationUs, "s3.amazonaws.com", "US Standard"));
                          endpoints.Add (new S3Endpoint (EndpointLocationUsWest2, "s3-us-west-2.amazonaws.com", "US West (Oregon) Region"));
                          endpoints.Add (new S3Endpoint (EndpointLocationUsWest1, "s3-us-west-1.amazonaws.com", "US West (Northern California) Region"));
                          // EU and eu-west-1 share one host and region name, so Endpoint and
                          // Region do not identify a single entry.
                          endpoints.Add (new S3Endpoint (EndpointLocationEu, "s3-eu-west-1.amazonaws.com", "EU (Ireland) Region"));
                          endpoints.Add (new S3Endpoint (EndpointLocationEuWest1, "s3-eu-west-1.amazonaws.com", "EU (Ireland) Region"));
                          endpoints.Add (new S3Endpoint (EndpointLocationApSouthEast1, "s3-ap-southeast-1.amazonaws.com", "Asia Pacific (Singapore) Region"));
                          endpoints.Add (new S3Endpoint (EndpointLocationApNorthEast1, "s3-ap-northeast-1.amazonaws.com", "Asia Pacific (Tokyo) Region"));
                          endpoints.Add (new S3Endpoint (EndpointLocationSaEast1, "s3-sa-east-1.amazonaws.com", "South America (Sao Paulo) Region"));
                          endpoints.Add (new S3Endpoint (EndpointLocationApSouthEast2, "s3-ap-southeast-2.amazonaws.com", "Asia Pacific (Sydney) Region"));
                          // The field is assigned only after every entry is added, so a reader
                          // outside the lock sees either null or the full nine-entry list.
                          _items = endpoints;
                        }
                    }
                }
                // Every caller gets the same mutable list, so a change made by one caller is seen
                // by all later callers.
                return _items;
            }
        }

        #endregion
    }
}
