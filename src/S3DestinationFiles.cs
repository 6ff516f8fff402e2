/*
 * Implements a backup destination's file operations against an Amazon S3 bucket: existence checks,
 * uploads, deletes, listings and size checks, each on a key built from the configured base path
 * plus a normalized relative path. Most operations take the bucket and options from the
 * destination's S3 configuration and the client from its connection, and turn failures into
 * DestinationException. A file no larger than one chunk plus 1 KB is sent in a single PUT. A
 * larger file goes through an S3 multipart upload: a task queue sends its parts concurrently with
 * retries and collects their ETags, and the upload is then completed, or aborted if anything
 * fails. Folder checks and folder creation are no-ops, because S3 keys carry the whole path.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using Amazon.Runtime;
using Amazon.S3;
using Amazon.S3.Model;
using Amazon.S3.Transfer;
using Net.Tortevik.Destination.Core;
using Net.Tortevik.Destination.S3.Resources;
using Net.Tortevik.Destination.Tasks;
using NLog;

namespace Net.Tortevik.Destination.S3
{
    /// <summary>
    /// Supplies the S3 behaviour behind the base class's Do* hooks and keeps one cached, normalized
    /// copy of the configured base path, which every key is built from.
    /// </summary>
    public class S3DestinationFiles : DestinationFilesBase
    {
        #region Fields

        /// <summary>
        /// Windows-style separator. UpdatePath rewrites it to '/' so that local paths such as
        /// "a\b\c.zip" become S3 keys such as "a/b/c.zip".
        /// </summary>
        private const char AlternativePathDelimiterChar = '\\';
        /// <summary>
        /// Held as an array because DoGetPathSeparator returns char[]. '/' is the only separator
        /// used in keys and is also what S3ObjectToRemoteFileInfo splits keys on.
        /// </summary>
        private readonly char[] _pathDelimiterChar = new[] { '/' };
        /// <summary>
        /// The raw config.Path that _path was last computed from. GetPath compares against it to
        /// know when the normalized value is stale.
        /// </summary>
        private string _originalPath;
        /// <summary>
        /// Normalized form of _originalPath. It stays null while the configured path is null, and
        /// DoSearch falls back to an empty string in that case.
        /// </summary>
        private string _path;

        #endregion

        #region Constructors

        /// <summary>
        /// The destination passed here is kept by the base class as Destination, which every method
        /// reads for its configuration, connection and logger.
        /// </summary>
        public S3DestinationFiles(IBackupDestination destination)
            : base(destination)
        {
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns the shared field array rather than a new one, so all path splitting and
        /// combining in the base class uses '/' alone.
        /// </summary>
        protected override char[] DoGetPathSeparator()
        {
            return _pathDelimiterChar;
        }

        /// <summary>
        /// Normalizes a path for use in a key. It converts backslashes to '/', then, when a
        /// directory part can be extracted, rebuilds the path from that part and the file name
        /// through the base class's CombinePaths helpers.
        /// </summary>
        protected override string UpdatePath(string path)
        {
            // Null and empty strings are returned unchanged, so callers may pass either through
            // without special handling.
            if (string.IsNullOrEmpty(path))
            {
                return path;
            }

            // Only the separator is replaced here. Example: "backups\daily\a.zip" becomes
            // "backups/daily/a.zip" before it is split.
            var correctPathString = path.Replace(AlternativePathDelimiterChar, _pathDelimiterChar[0]);
            var filePath = ExtractFilePath(correctPathString);
            // A bare file name yields no directory part, so it skips the recombination and is
            // returned as it stands after the separator swap.
            if (!string.IsNullOrEmpty(filePath))
            {
                var name = ExtractFileName(correctPathString);
                correctPathString = CombinePaths(filePath, name);
            }

            return correctPathString;
        }
        
        #endregion

        #region Private

        /// <summary>
        /// Returns the normalized base path and recomputes it only when config.Path differs from
        /// the last seen value. This picks up configuration edits without normalizing on every
        /// call.
        /// </summary>
        private string GetPath()
        {
            var config = GetS3Configuration();
            if (config.Path != _originalPath)
            {
                // _path is assigned before _originalPath is updated, so a failure inside
                // UpdatePath leaves the old pair in place and the next call tries again.
                _path = UpdatePath(config.Path);
                _originalPath = config.Path;
            }

            return _path;
        }

        #endregion

        #region Implementation

        /// <summary>
        /// Reports every folder as existing, because S3 has no real folders. A key's prefix is
        /// created implicitly when an object is stored under it.
        /// </summary>
        protected override bool DoIsFolderExists(string path)
        {
            return true;
        }

        /// <summary>
        /// Checks for an object by requesting only its metadata, so no content is downloaded. A
        /// successful call means the key exists.
        /// </summary>
        protected override bool DoIsFileExists(string path)
        {
            path = UpdatePath(path);

            bool result;
            var config = GetS3Configuration();

            // The key is the cached base path joined with the normalized relative path. The same
            // construction is used by the upload, delete and verify methods, so they all address
            // the same key.
            var destinationPath = CombinePaths(GetPath(), path);
            var connection = GetS3Connection();
            var transfer = connection.S3Transfer;
            try
            {
                var s3RequestMetadata = new GetObjectMetadataRequest
                                            {
                                                BucketName = config.Bucket,
                                                Key = destinationPath,
                                            };

                transfer.S3Client.GetObjectMetadata(s3RequestMetadata);

                result = true;
            }
            catch (AmazonS3Exception ex)
            {
                // Only HTTP 404 means "absent". Any other S3 status, such as a 403, is an error
                // and not a false result, so permission problems are not reported as missing
                // files.
                if (ex.StatusCode == HttpStatusCode.NotFound)
                {
                    result = false;
                }
                else
                {
                    throw new DestinationException(MessageCodes.FileExistsError, LocalStrings.S3DestinationExceptionMessage, ex);
                }
            }
            catch (Exception ex)
            {
                // Non-S3 failures, such as network errors or a missing connection, are wrapped the
                // same way so callers see only DestinationException.
                throw new DestinationException(MessageCodes.FileExistsError, LocalStrings.S3DestinationExceptionMessage, ex);
            }

            return result;
        }

        /// <summary>
        /// Intentionally empty: object keys carry their full prefix, so there is no folder to
        /// create before uploading.
        /// </summary>
        protected override void DoCreateFolder(string path)
        {
        }

        /// <summary>
        /// Uploads a local file to the base path plus remotePath. The part size comes from
        /// config.ChunkSize in megabytes with a floor of 8 (a ChunkSize of 4 gives 8 × 1024 × 1024
        /// = 8388608 bytes), or from the default chunk size when ChunkSize is unset.
        /// </summary>
        protected override void DoUploadFile(FileInfo localFile, string remotePath)
        {
            Log.Debug("DoUploadFile: Uploading file. File: \"{0}\"", localFile.FullName);
            remotePath = UpdatePath(remotePath);
            var config = GetS3Configuration();
            var fullRemotePath = CombinePaths(GetPath(), remotePath);

            // Amazon S3 DotNet SDK recommends to use Multipart upload for file size larger than
            // 16 megabytes to parallelize uploads. The number to be used here can be a user config
            // Amazon S3 uses 8 Megabytes in their FileExplorer application.
            // Let us limit it to 16 megabytes for now.
            var partSize = (config.ChunkSize.HasValue ? Math.Max(config.ChunkSize.Value, 8) : S3DestinationConfiguration.DefaultChunkSize) * 1024 * 1024;
            // The connection is fetched once here, and its client is then shared by whichever
            // upload path is chosen below.
            var connection = GetS3Connection();

            try
            {
                // This is the transfer utility's underlying client. Both upload paths call it
                // directly rather than going through the transfer utility's own upload methods.
                var client = connection.S3Transfer.S3Client;

                // A file up to 1 KB over one part still goes whole. With 8 MB parts, a file of
                // 8389632 bytes is sent in one PUT, while 8389633 bytes starts a multipart upload.
                if (localFile.Length <= partSize + 1024)
                    PutWholeFile(client, localFile, fullRemotePath, config);
                else
                    PutFileInPartials(client, localFile, fullRemotePath, partSize, config);
            }
            catch (AmazonS3Exception ex)
            {
                Log.Error("DoUploadFile: Failed to uploading file", ex);

                // A 403 from S3 is wrapped with an extra false argument, unlike other S3 statuses,
                // so it can be told apart further up.
                if (ex.StatusCode == HttpStatusCode.Forbidden)
                {
                    throw new DestinationException(MessageCodes.UploadFileError, LocalStrings.S3DestinationExceptionMessage, ex, false);
                }
                throw new DestinationException(MessageCodes.UploadFileError, LocalStrings.S3DestinationExceptionMessage, ex);
            }
            catch (DestinationException ex)
            {
                Log.Error("DoUploadFile: Failed to uploading file", ex);
                throw;
            }
            catch (Exception ex)
            {
                Log.Error("DoUploadFile: Failed to uploading file", ex);
                throw new DestinationException(MessageCodes.UploadFileError, LocalStrings.S3DestinationExceptionMessage, ex);
            }
        }

        /// <summary>
        /// Sends the whole file in one PutObject call. It uses the configured storage class, AES256
        /// server-side encryption when enabled, and config.Timeout in milliseconds for both the
        /// overall and read/write timeouts.
        /// </summary>
        private void PutWholeFile(IAmazonS3 client, FileInfo localFile, string fullRemotePath, S3DestinationConfiguration config)
        {
            var putRequest = new PutObjectRequest
            {
                BucketName = config.Bucket,
                FilePath = localFile.FullName,
                Key = fullRemotePath,
                Timeout = TimeSpan.FromMilliseconds(config.Timeout),
                ReadWriteTimeout = TimeSpan.FromMilliseconds(config.Timeout),
                StorageClass = config.StorageClass,
                ServerSideEncryptionMethod = config.ServerSideEncryption
                                                 ? ServerSideEncryptionMethod.AES256
                                                 : ServerSideEncryptionMethod.None
            };
            // Records the local file size in the request's Metadata collection, written with the
            // invariant culture so the digits do not depend on locale.
            putRequest.Metadata.Add("Content-Length", localFile.Length.ToString(CultureInfo.InvariantCulture));

            Log.Debug(
                "PutWholeFile: Uploading whole file. Bucket: \"{0}\"; File: \"{1}\"; Key: \"{2}\"; Timeout: \"{3}\"; ReadWriteTimeout: \"{4}\"; StorageClass: \"{5}\"; ServerSideEncryptionMethod: \"{6}\"",
                putRequest.BucketName, putRequest.FilePath, putRequest.Key, putRequest.Timeout, putRequest.ReadWriteTimeout,
                putRequest.StorageClass, putRequest.ServerSideEncryptionMethod);

            // Progress is raised once with 0 before the PUT and no further progress follows.
            // UploadComplete is raised only if PutObject returns without throwing.
            RaiseUploadProgress(new S3UploadProgressEventArgs(localFile, fullRemotePath, 0));
            client.PutObject(putRequest);
            RaiseUploadComplete(new S3UploadCompleteEventArgs(localFile, fullRemotePath));
        }

        /// <summary>
        /// Runs an S3 multipart upload. It initiates it to get an UploadId, lets a TaskQueue create
        /// and send numbered parts in parallel, waits for the queue to finish, then completes the
        /// upload from the collected part ETags. Any failure after initiation aborts the UploadId,
        /// so S3 does not keep the parts already sent.
        /// </summary>
        private void PutFileInPartials(IAmazonS3 client, FileInfo localFile, string fullRemotePath, long partSize, S3DestinationConfiguration config)
        {
            // Captured once so the lambdas below and this method share one logger instance,
            // instead of going through the Log property on every call.
            var log = Log;
            var initiateRequest = new InitiateMultipartUploadRequest
            {
                BucketName = config.Bucket,
                Key = fullRemotePath,
                StorageClass = config.StorageClass,
                ServerSideEncryptionMethod = config.ServerSideEncryption ? ServerSideEncryptionMethod.AES256 : ServerSideEncryptionMethod.None
            };
            initiateRequest.Metadata.Add("Content-Length", localFile.Length.ToString(CultureInfo.InvariantCulture));

            log.Debug(
                "PutFileInPartials: Uploading file in partials. Bucket: \"{0}\"; Key: \"{1}\"; StorageClass: \"{2}\"; ServerSideEncryptionMethod: \"{3}\"",
                initiateRequest.BucketName, initiateRequest.Key, initiateRequest.StorageClass, initiateRequest.ServerSideEncryptionMethod);

            // Initiation sits outside the try: if it fails there is no UploadId to abort, and the
            // exception goes straight to DoUploadFile.
            var initResponse = client.InitiateMultipartUpload(initiateRequest);

            log.Trace("PutFileInPartials: UploadId: \"{0}\"", initResponse.UploadId);

            try
            {
                // uploadError, uploadFinished and sync are captured by the queue callbacks. They
                // let worker callbacks report back to this thread, which waits on uploadFinished
                // and then reads uploadError.
                Exception uploadError = null;
                bool uploadFinished = false;
                object sync = new object();

                // The source object carries everything the callbacks need: the client, the file,
                // the logger, and the ETag list with its own lock object.
                var uploader = new TaskQueue<UploadPartRequest, MultipartUploadInfo, PartETag>(new MultipartUploadInfo
                {
                    Destination = Destination as S3Destination,
                    LocalFile = localFile,
                    SyncParts = new object(),
                    UploadResponses = new List<PartETag>(),
                    Client = client,
                    Log = log
                })
                {
                    // How many parts may be in flight at once. It comes from
                    // config.MaxConcurrentUploads, or the default when that is unset.
                    MaxConcurrentTasks = config.MaxConcurrentUploads ?? S3DestinationConfiguration.DefaultMaxConcurrentUploads,
                    OnCreateTask = (queue, partNumber) =>
                        {
                            var storageConfig = queue.Source.Destination.Configuration as S3DestinationConfiguration;

                            UploadPartRequest uploadRequest;
                            // Part numbers start at 1, so part n begins at (n - 1) * partSize.
                            // With 16 MB parts, part 3 starts at 33554432.
                            var filePosition = (partNumber - 1) * partSize;
                            // The last part is shorter. For a 41943040-byte file with
                            // 16777216-byte parts, part 3 gets min(16777216, 8388608) = 8388608
                            // bytes, and part 4 would start at 50331648, giving a negative size.
                            var partialSize = Math.Min(partSize, localFile.Length - filePosition);
                            // A zero or negative size means the part number is past the end of the
                            // file, and the callback then returns null instead of a request.
                            if (partialSize > 0)
                            {
                                uploadRequest = new UploadPartRequest
                                {
                                    BucketName = storageConfig.Bucket,
                                    Key = fullRemotePath,
                                    UploadId = initResponse.UploadId,
                                    PartNumber = partNumber,
                                    FilePath = queue.Source.LocalFile.FullName,
                                    FilePosition = filePosition,
                                    PartSize = partialSize,
                                    Timeout = TimeSpan.FromMilliseconds(storageConfig.Timeout),
                                    ReadWriteTimeout = TimeSpan.FromMilliseconds(storageConfig.Timeout),
                                    IsLastPart = filePosition + partialSize >= localFile.Length
                                };

                                // Only the first four and last four characters of the UploadId are
                                // logged, and only the bare file name is logged in place of the
                                // full local path.
                                queue.Source.Log.Trace(
                                    "PutFileInPartials: uploader.OnCreateTask. Bucket: \"{0}\"; Key: \"{1}\"; UploadId: \"{2}\"; PartNumber: \"{3}\"; FilePath: \"{4}\"; FilePosition: \"{5}\"; PartSize: \"{6}\"; Timeout: \"{7}\"; ReadWriteTimeout: \"{8}\"; IsLastPart: \"{9}\"",
                                    uploadRequest.BucketName, uploadRequest.Key, string.Format("{0}...{1}",
                                                new string(uploadRequest.UploadId.Take(4).ToArray()),
                                                new string(uploadRequest.UploadId.Reverse().Take(4).ToArray())), uploadRequest.PartNumber,
                                    string.Format("...\\{0}", queue.Source.LocalFile.Name),
                                    uploadRequest.FilePosition, uploadRequest.PartSize, uploadRequest.Timeout,
                                    uploadRequest.ReadWriteTimeout, uploadRequest.IsLastPart);
                            }
                            else
                            {
                                uploadRequest = null;
                            }
                            return uploadRequest;
                        },
                    OnExecuteTask = (queue, partNumber, partRequest) =>
                        {
                            UploadPartResponse uploadResponse = null;
                            queue.Source.Log.Trace(
                                "PutFileInPartials: uploader.OnExecuteTask run. Bucket: \"{0}\"; Key: \"{1}\"; UploadId: \"{2}\"; PartNumber: \"{3}\"",
                                partRequest.BucketName, partRequest.Key, string.Format("{0}...{1}",
                                    new string(partRequest.UploadId.Take(4).ToArray()),
                                    new string(partRequest.UploadId.Reverse().Take(4).ToArray())), partRequest.PartNumber);
                            // Up to four attempts per part. After each of the first three failures
                            // it logs a warning and waits 250 ms; a fourth failure throws.
                            for (var tryCounter = 0; tryCounter < 4; tryCounter++)
                            {
                                try
                                {
                                    uploadResponse = queue.Source.Client.UploadPart(partRequest);
                                    break;
                                }
                                catch (Exception ex)
                                {
                                    var message = string.Format(LocalStrings.FilePartUploadErrorMessage3, partRequest.PartNumber, partRequest.FilePosition, partRequest.PartSize);
                                    if (tryCounter < 3)
                                    {
                                        // Parts run concurrently, so the retry logging is
                                        // serialized under the shared sync lock to keep each
                                        // part's trace, warning and info messages together.
                                        lock (sync)
                                        {
                                            queue.Source.Log.Trace(
                                                string.Format
                                                    ("PutFileInPartials: uploader.OnExecuteTask error and try again... Bucket: \"{0}\"; Key: \"{1}\"; UploadId: \"{2}\"; PartNumber: \"{3}\"",
                                                     partRequest.BucketName, partRequest.Key, string.Format("{0}...{1}",
                                                         new string(partRequest.UploadId.Take(4).ToArray()),
                                                         new string(partRequest.UploadId.Reverse().Take(4).ToArray())),
                                                     partRequest.PartNumber), ex);
                                            Destination.Logger.LogWarning(new InvalidOperationException(message, ex));
                                            Destination.Logger.LogInfo(string.Format(LocalStrings.FilePartUploadNextTryMessage1,
                                                                                     partRequest.PartNumber));
                                        }
                                        Thread.Sleep(250);
                                    }
                                    else
                                    {
                                        queue.Source.Log.Trace(
                                            string.Format
                                                ("PutFileInPartials: uploader.OnExecuteTask error. Bucket: \"{0}\"; Key: \"{1}\"; UploadId: \"{2}\"; PartNumber: \"{3}\"",
                                                 partRequest.BucketName, partRequest.Key, string.Format("{0}...{1}",
                                                     new string(partRequest.UploadId.Take(4).ToArray()),
                                                     new string(partRequest.UploadId.Reverse().Take(4).ToArray())), partRequest.PartNumber),
                                            ex);
                                        // The last failure becomes a DestinationException with the
                                        // part number, position and size in its message. The queue
                                        // then passes it to OnTaskError.
                                        throw new DestinationException(MessageCodes.UploadFileError, message, ex, false);
                                    }
                                }
                            }
                            // Reached only if UploadPart returned null without throwing, because
                            // every attempt that throws either retries or ends with the throw
                            // above.
                            if (uploadResponse == null)
                            {
                                throw new DestinationException(MessageCodes.UploadFileError, string.Format(LocalStrings.FilePartUploadNullResponseErrorMessage1, partRequest.PartNumber), false);
                            }

                            // The ETag paired with its part number is what CompleteMultipartUpload
                            // needs to assemble the object.
                            return new PartETag(uploadResponse.PartNumber, uploadResponse.ETag);
                        },
                    OnEndTask = (queue, partNumber, partRequest, partETag) =>
                        {
                            // Parts finish on different threads, so additions to the shared list
                            // are guarded by SyncParts. The list ends up in completion order, not
                            // in part-number order.
                            lock (queue.Source.SyncParts)
                            {
                                queue.Source.UploadResponses.Add(partETag);
                                queue.Source.Log.Trace(
                                    "PutFileInPartials: uploader.OnEndTask adding tag. Bucket: \"{0}\"; Key: \"{1}\"; UploadId: \"{2}\"; PartNumber: \"{3}\"; CurrentETagsCount: \"{4}\"",
                                    partRequest.BucketName, partRequest.Key, string.Format("{0}...{1}",
                                        new string(partRequest.UploadId.Take(4).ToArray()),
                                        new string(partRequest.UploadId.Reverse().Take(4).ToArray())), partETag.PartNumber,
                                    queue.Source.UploadResponses.Count);
                            }
                        },
                    OnTaskError = (queue, partNumber, partRequest, error) =>
                        {
                            queue.Source.Log.Trace(
                                string.Format(
                                "PutFileInPartials: uploader.OnTaskError cancelling the uploading. Bucket: \"{0}\"; Key: \"{1}\"; UploadId: \"{2}\"; PartNumber: \"{3}\"",
                                partRequest.BucketName, partRequest.Key, string.Format("{0}...{1}",
                                    new string(partRequest.UploadId.Take(4).ToArray()),
                                    new string(partRequest.UploadId.Reverse().Take(4).ToArray())), partRequest.PartNumber), error);
                            // The first failing part stops further parts and records its error for
                            // the waiting thread, which rethrows it once the queue reports
                            // completion.
                            queue.CancelAsync();
                            uploadError = error;
                        },
                    OnJobCompleted = queue =>
                        {
                            // Setting the flag is the only thing that releases the polling loop
                            // below, so the method waits until this callback has run.
                            log.Trace("PutFileInPartials: uploader.OnJobCompleted");
                            uploadFinished = true;
                        }
                };
                log.Trace("PutFileInPartials: Starting to upload. Maximum concurrent uploads: \"{0}\"", uploader.MaxConcurrentTasks);

                // The queue runs in the background, and this thread polls every 250 ms until
                // OnJobCompleted has set uploadFinished.
                uploader.RunAsync();
                while (!uploadFinished)
                {
                    Thread.Sleep(250);
                }
                
                if (uploadError != null)
                {
                    // Rethrowing here sends a part failure into the outer catch, which aborts the
                    // multipart upload.
                    throw uploadError;
                }

                // Completion is tried up to six times, with a 250 ms pause after each failure. The
                // sixth failure is rethrown and, through the outer catch, aborts the upload.
                for (var completeTryCounter = 0; completeTryCounter < 6; completeTryCounter++)
                {
                    try
                    {
                        var completeRequest = new CompleteMultipartUploadRequest
                                    {
                                        BucketName = config.Bucket,
                                        Key = fullRemotePath,
                                        UploadId = initResponse.UploadId,
                                        PartETags = uploader.Source.UploadResponses
                                    };
                        log.Trace("PutFileInPartials: CompleteMultipartUploadRequest. Bucket: \"{0}\"; Key: \"{1}\"; UploadId: \"{2}\"; ETagsCount: \"{3}\"", 
                            completeRequest.BucketName, completeRequest.Key, completeRequest.UploadId, completeRequest.PartETags.Count);
                        client.CompleteMultipartUpload(completeRequest);
                        break;
                    }
                    catch (Exception ex)
                    {
                        log.Trace("PutFileInPartials: CompleteMultipartUploadRequest error", ex);
                        if (completeTryCounter >= 5)
                        {
                            throw;
                        }

                        log.Trace("PutFileInPartials: CompleteMultipartUploadRequest. Trying again...");
                        Destination.Logger.LogWarning(new Exception("Failed to finalize file uploading", ex));
                        Destination.Logger.LogWarning("Trying again...");
                        Thread.Sleep(250);
                    }
                }

                // Raised only after CompleteMultipartUpload succeeds, so subscribers see the
                // object only once it exists in full under its key.
                RaiseUploadComplete(new S3UploadCompleteEventArgs(localFile, fullRemotePath));
            }
            catch (Exception ex)
            {
                log.Trace("PutFileInPartials: Error", ex);
                // Abort is also tried up to six times. If every attempt fails, the abort's own
                // exception propagates in place of the original upload error.
                for (var abortTryCounter = 0; abortTryCounter < 6; abortTryCounter++)
                {
                    try
                    {
                        var abortMpuRequest = new AbortMultipartUploadRequest
                        {
                            BucketName = config.Bucket,
                            Key = fullRemotePath,
                            UploadId = initResponse.UploadId
                        };
                        log.Trace("PutFileInPartials: AbortMultipartUploadRequest. Bucket: \"{0}\"; Key: \"{1}\"; UploadId: \"{2}\"", 
                            abortMpuRequest.BucketName, abortMpuRequest.Key, abortMpuRequest.UploadId);
                        client.AbortMultipartUpload(abortMpuRequest);
                        break;
                    }
                    catch (Exception ex1)
                    {
                        log.Trace("PutFileInPartials: AbortMultipartUploadRequest error", ex1);
                        if (abortTryCounter >= 5)
                        {
                            throw;
                        }

                        log.Trace("PutFileInPartials: AbortMultipartUploadRequest. Trying again...");
                        Destination.Logger.LogWarning(new Exception("Failed to abort file uploading", ex1));
                        Destination.Logger.LogWarning("Trying again...");
                        Thread.Sleep(250);
                    }
                }

                // After a successful abort, the original exception is rethrown for DoUploadFile to
                // log and wrap.
                throw;
            }
        }

        /// <summary>
        /// Raised by PutWholeFile only, once with 0 just before the PUT starts.
        /// </summary>
        public event EventHandler<S3UploadProgressEventArgs> UploadProgress;

        protected void RaiseUploadProgress(S3UploadProgressEventArgs e)
        {
            // The handler is copied to a local first, so a subscriber removed between the null
            // check and the call cannot cause a null invocation.
            var temp = UploadProgress;
            if (temp != null)
            {
                temp(this, e);
            }
        }

        /// <summary>
        /// Raised after a single PUT returns or after a multipart upload completes, with the local
        /// file and the full key.
        /// </summary>
        public event EventHandler<S3UploadCompleteEventArgs> UploadComplete;

        protected void RaiseUploadComplete(S3UploadCompleteEventArgs e)
        {
            var temp = UploadComplete;
            if (temp != null)
            {
                temp(this, e);
            }
        }

        /// <summary>
        /// Deletes the object at the base path plus the normalized remotePath. Any failure, S3 or
        /// otherwise, is wrapped with the delete error code.
        /// </summary>
        protected override void DoDeleteFile(string remotePath)
        {
            remotePath = UpdatePath(remotePath);
            var config = GetS3Configuration();
            var destinationPath = CombinePaths(GetPath(), remotePath);
            var connection = GetS3Connection();
            try
            {
                var s3Client = connection.S3Transfer.S3Client;
                var request = new DeleteObjectRequest
                                {
                                    BucketName = config.Bucket,
                                    Key = destinationPath
                                };

                s3Client.DeleteObject(request);
            }
            catch (Exception ex)
            {
                throw new DestinationException(MessageCodes.DeleteFileError, LocalStrings.S3DestinationExceptionMessage, ex);
            }
        }

        /// <summary>
        /// Always true. After an upload, the base class may call DoVerifyFile below, which compares
        /// the stored size with the local one.
        /// </summary>
        public override bool IsNeedToVerifyFile
        {
            get { return true; }
        }

        /// <summary>
        /// Lists every object whose key starts with the base path plus path, one page at a time,
        /// and filters the keys by searchPattern when one is given.
        /// </summary>
        protected override IRemoteFileInfo[] DoSearch(string path, string searchPattern)
        {
            path = UpdatePath(path);
            var remotePath = GetPath() ?? string.Empty;
            var config = GetS3Configuration();
            var connection = GetS3Connection();
            var client = connection.S3Transfer.S3Client;
            var destinationPath = CombinePaths(remotePath, path);
            var result = new List<IRemoteFileInfo>();
            // A null marker requests the first page. Each following request starts after the
            // NextMarker of the previous response.
            string marker = null;

            try
            {
                do
                {
                    var request = new ListObjectsRequest
                                      {
                                          BucketName = config.Bucket,
                                          Prefix = destinationPath,
                                          Marker = marker
                                      };

                    var response = client.ListObjects(request);
                    // A null response ends the paging and keeps whatever was already collected.
                    if (response == null)
                    {
                        break;
                    }

                    var remotePathLength = remotePath.Length;
                    foreach (var s3Object in response.S3Objects)
                    {
                        if (!string.IsNullOrEmpty(searchPattern))
                        {
                            // The mask is applied to the key with only the base path removed. With
                            // base "backups" and key "backups/a.zip", IsFitMask sees "/a.zip".
                            // With an empty base, StartsWith("") holds and the key is left whole.
                            var s3FilePath = s3Object.Key.StartsWith(remotePath)
                                                 ? s3Object.Key.Remove(0, remotePathLength)
                                                 : s3Object.Key;
                            if (IsFitMask(s3FilePath, searchPattern))
                            {
                                result.Add(S3ObjectToRemoteFileInfo(s3Object));
                            }
                        }
                        else
                        {
                            result.Add(S3ObjectToRemoteFileInfo(s3Object));
                        }
                    }

                    marker = response.NextMarker;
                }
                while (!string.IsNullOrEmpty(marker));
            }
            catch (AmazonS3Exception ex)
            {
                var errorMessage = string.Format(LocalStrings.S3ListObjectsErrorMessage, destinationPath);
                Destination.Logger.LogError(errorMessage);
                // An S3 error is logged with the listed prefix and wrapped with a false flag.
                // Other failures below are wrapped without it.
                throw new DestinationException(MessageCodes.SearchFilesError, LocalStrings.S3DestinationExceptionMessage, ex, false);
            }
            catch (Exception ex)
            {
                var errorMessage = string.Format(LocalStrings.S3ListObjectsErrorMessage, destinationPath);
                Destination.Logger.LogError(errorMessage);
                throw new DestinationException(MessageCodes.SearchFilesError, LocalStrings.S3DestinationExceptionMessage, ex);
            }

            return result.ToArray();
        }

        /// <summary>
        /// Splits a key at its last '/' into a directory and a name. "backups/daily/a.zip" gives
        /// path "backups/daily" and name "a.zip".
        /// </summary>
        private IRemoteFileInfo S3ObjectToRemoteFileInfo(S3Object s3Obj)
        {
            var lastSlashPosition = s3Obj.Key.LastIndexOfAny(PathSeparator);
            string path, name;
            // The test is > 0, so a key whose only '/' is its first character, such as "/a.zip",
            // is kept whole as the name, with an empty path.
            if (lastSlashPosition > 0)
            {
                name = s3Obj.Key.Substring(lastSlashPosition + 1);
                path = s3Obj.Key.Substring(0, s3Obj.Key.Length - name.Length - 1);
            }
            else
            {
                name = s3Obj.Key;
                path = string.Empty;
            }

            // S3 keeps a single LastModified time per object, so it fills both the created and
            // updated fields.
            var dateTime = s3Obj.LastModified;
            return new DefaultRemoteFileInfo
            {
                Name = name,
                Path = path,
                Type = FileType.File,
                Attributes = new DefaultRemoteFileAttributes
                {
                    CreatedDateTime = dateTime,
                    UpdatedDateTime = dateTime
                }
            };
        }

        /// <summary>
        /// Checks an uploaded object by size only: it reads the object's metadata and compares
        /// ContentLength with the local file length. It returns false with a message when they
        /// differ or when no metadata comes back.
        /// </summary>
        protected override bool DoVerifyFile(FileInfo localFile, string remotePath, out string message)
        {
            remotePath = UpdatePath(remotePath);
            bool result;
            var config = GetS3Configuration();

            // Same lookup as GetS3Connection, written inline.
            var connection = Destination.Connection as S3DestinationConnection;
            var destinationPath = CombinePaths(GetPath(), remotePath);

            try
            {
                var s3Client = connection.S3Transfer.S3Client;
                var request = new GetObjectMetadataRequest
                                  {
                                      BucketName = config.Bucket,
                                      Key = destinationPath,
                                  };

                var response = s3Client.GetObjectMetadata(request);
                if (response != null)
                {
                    result = response.ContentLength == localFile.Length;
                    // The message is empty on a match. On a mismatch it shows the remote size
                    // first, then the local size.
                    message = result 
                        ? string.Empty
                        : string.Format(LocalStrings.FilesSizeNotEqualsMessage, 
                           response.ContentLength, localFile.Length);
                }
                else
                {
                    result = false;
                    message = string.Format(LocalStrings.S3FileMetaDataIsEmptyMessage, destinationPath);
                }
            }
            catch (Exception ex)
            {
                // Every failure, including a missing object, is thrown as a verify error rather
                // than returned as false.
                throw new DestinationException(MessageCodes.VerifyFilesError, LocalStrings.S3DestinationExceptionMessage, ex);
            }

            return result;
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Uses `as`, so it yields null when the destination holds a different configuration type.
        /// </summary>
        private S3DestinationConfiguration GetS3Configuration()
        {
            return Destination.Configuration as S3DestinationConfiguration;
        }

        private S3DestinationConnection GetS3Connection()
        {
            return Destination.Connection as S3DestinationConnection;
        }

        /// <summary>
        /// Resolves the logger through NLog's LogManager on every access. PutFileInPartials
        /// therefore copies it once into a local.
        /// </summary>
        private static Logger Log
        {
            get { return LogManager.GetCurrentClassLogger(); }
        }
        #endregion
    }
}
