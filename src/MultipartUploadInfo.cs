/*
 * Carries, as a value type, the destination, local file, S3 client, logger, a shared list of part
 * ETags and a SyncParts object for one multipart upload.
 */
using System.Collections.Generic;
using Amazon.S3;
using Amazon.S3.Model;
using NLog;

namespace Net.Tortevik.Destination.S3
{
    /// <summary>
    /// Multipart file upload asynchronous thread information.
    /// </summary>
    internal struct MultipartUploadInfo
    {
        public S3Destination Destination;
        public System.IO.FileInfo LocalFile;
        public object SyncParts;
        public List<PartETag> UploadResponses;
        public IAmazonS3 Client;
        public Logger Log;
    }
}
