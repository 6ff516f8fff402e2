using System;
using System.Globalization;
using System.IO;
using Net.Tortevik.Destination.Core;
using Net.Tortevik.Destination.S3.Resources;

namespace Net.Tortevik.Destination.S3
{
    /// <summary>
    /// Class with test operations for S3 destination.
    /// </summary>    
    public sealed class S3DestinationTest : DestinationTestBase
    {
        public S3DestinationTest (IBackupDestination destination) : base (destination) {
        }
        protected override void DoTest () {
            // The connection's active state is captured before the test so it can be restored
            // exactly; a connection that was already active is left active afterwards.
            IDestinationConnection connection = Destination.Connection;
          bool isActive = connection.IsActive;
            IDestinationFiles files = Destination.Files;
            try {
                if (!isActive)
                    connection.IsActive = true;
                // try to create local file and upload it
                FileInfo file = GetTemporaryLocalFile ();
                // The invariant-culture timestamp gives the test file non-empty content that does
                // not depend on the machine's locale.
                File.WriteAllText (file.FullName, DateTime.Now.ToString (CultureInfo.InvariantCulture));
                files.UploadFile (file);
                // try to delete just uploaded file
                files.DeleteFile (file.Name);
                
            } catch (DestinationException) {
                // Destination errors are rethrown unchanged so their own message codes reach the
                // caller; only other exceptions are wrapped.
                throw;
            } catch (Exception e) {
                // Any other failure, including I/O errors writing the temporary file, is reported
                // under the single test error code.
                throw new DestinationException (MessageCodes.TestError, LocalStrings.S3DestinationExceptionMessage, e);
            } 
            finally {
                // Runs even when the upload or delete fails, so the test never leaves a connection
                // active that it opened itself.
                if (!isActive)
                    connection.IsActive = false;
            }
        }
        
        /// <summary>
        /// Gets description text of success operation.
        /// </summary>
        /// <value>The test successfully text.</value>
        public override string TestSuccessfullyText { get { return LocalStrings.S3DestinationTestSuccess; } }
        /// <summary>
        /// Gets the title text of test window.
        /// </summary>
        /// <value>The test title.</value>
        public override string TestTitle { get { return LocalStrings.S3DestinationTestTitle; } }
    }
}
