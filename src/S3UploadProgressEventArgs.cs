using System;
using System.IO;

namespace Net.Tortevik.Destination.S3
{
    /// <summary>
    /// Amazon S3 upload progress event arguments.
    /// </summary>
    public class S3UploadProgressEventArgs : EventArgs
    {
      /// <summary>
      /// Position is reported together with the file and key so that handlers can tell apart
      /// several uploads running at once.
      /// </summary>
      public S3UploadProgressEventArgs (FileInfo file, string key, long position)
      {
        File = file;
        Key = key;
        // Position is passed through as given, so its unit and range are set by whoever raises the
        // event.
        Position = position;
      }

        /// <summary>
        /// Gets the file being uploaded.
        /// </summary>
        /// <value>The file being uploaded.</value>
        public FileInfo File { get; private set; }

        /// <summary>
        /// Gets the bucket item key name.
        /// </summary>
        /// <value>The bucket item key name.</value>
        public string Key { get; private set; }

        /// <summary>
        /// Gets the file upload progress position.
        /// </summary>
        /// <value>The upload progress position.</value>
        public long Position { get; private set; }
    }
}
