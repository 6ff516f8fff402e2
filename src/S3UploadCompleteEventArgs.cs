using System;
using System.IO;

namespace Net.Tortevik.Destination.S3
{
    /// <summary>
    /// Upload complete event arguments.
    /// </summary>
    public class S3UploadCompleteEventArgs : EventArgs
    {
        /// <summary>
        /// Raised after a file has been uploaded; carries the local file and the key it was stored
        /// under.
        /// </summary>
        public S3UploadCompleteEventArgs (FileInfo file, string key)
        {
            File = file;
          Key = key;
        }

        /// <summary>
        /// Gets the bucket item key name.
        /// </summary>
        /// <value>The bucket item key name.</value>
        public string Key { get; private set; }

        /// <summary>
        /// Gets the file, just uploaded.
        /// </summary>
        /// <value>The file, just uploaded.</value>
        public FileInfo File { get; private set; }
    }
}
