namespace Net.Tortevik.Destination.S3
{
    /// <summary>
    /// Amazon S3 destination message codes.
    /// </summary>
    internal static class MessageCodes
    {
        #region Connection fail codes
        /// <summary>
        /// Amazon S3 initialization error code.
        /// </summary>
        internal const int AS3InitializationError = 4001;

        /// <summary>
        /// Amazon S3 finalization error code.
        /// </summary>
        internal const int AS3FinalizationError = 4002;
        #endregion

        #region Files operation fail codes
        
        /// <summary>
        /// File exists error code.
        /// </summary>
        internal const int FileExistsError = 4003;

        /// <summary>
        /// Amazon S3 file upload error code.
        /// </summary>
        internal const int UploadFileError = 4004;

        /// <summary>
        /// Amazon S3 file delete error code.
        /// </summary>
        internal const int DeleteFileError = 4005;

        /// <summary>
        /// Amazon S3 files search error code.
        /// </summary>
        internal const int SearchFilesError = 4006;

        /// <summary>
        /// Amazon S3 files verify error code.
        /// </summary>
        internal const int VerifyFilesError = 4007;
        #endregion

        /// <summary>
        /// Codes in this class fall in the 4000 to 4007 range; the test error takes 4000, below the
        /// connection and file operation codes. New codes must not reuse an existing value.
        /// </summary>
        internal const int TestError = 4000;
    }
}
