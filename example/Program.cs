/*
 * Runs the backup host's part for the S3 destination from the command line. Main first turns each
 * Name=Value argument into a setting on the configuration or on its job, and keeps the remaining
 * arguments as plain arguments. For "configure" it shows the configuration control in a dialog;
 * for every other command it creates a destination and hands it to Run. Run asks the destination
 * whether it may execute, except for "check", and keeps the connection active only while a file
 * command runs. Exit codes are 0 for success; 1 for an error, a refusal or a failed verification;
 * and 2 for a missing or unknown command.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Net.Tortevik.Destination.Core;
using Net.Tortevik.Destination.License;

namespace Net.Tortevik.Destination.S3.Example
{
	/// <summary>
	/// The start: a short host program that does the backup host's part for the S3 destination.
	/// </summary>
	internal static class Program
	{
		private const string Usage =
			"usage: Example COMMAND [Name=Value ...] [ARGUMENT ...]\n" +
			"commands: check | configure | test | upload FILE... | exists NAME | search PATH MASK |\n" +
			"          verify FILE [NAME] | delete NAME\n" +
			"Name=Value sets a property of the S3 configuration (AccessKey, SecretKey, Bucket, Path,\n" +
			"StorageClass, UseSsl, ServerSideEncryption, ChunkSize, MaxConcurrentUploads, Timeout),\n" +
			"or the job's ExecutionMode (Workstation or Cloud).";

		[STAThread]
		private static int Main(string[] args)
		{
			var commands = new[] { "check", "configure", "test", "upload", "exists", "search", "verify", "delete" };
			// The command must match one of the names exactly, since the comparison is
			// case-sensitive; otherwise the usage goes to standard error and the exit code is 2.
			if (args.Length == 0 || !commands.Contains(args[0]))
			{
				Console.Error.WriteLine(Usage);
				return 2;
			}
			// The configuration holds this same job object, so an ExecutionMode that SetValue sets
			// later reaches the configuration.
			var job = new JobDescription();
			var configuration = new S3DestinationConfiguration { JobDescription = job };
			var arguments = new List<string>();
			foreach (string arg in args.Skip(1))
			{
				// Arguments that are not settings keep their order; for example, "upload Bucket=b
				// a.zip" sets Bucket and leaves ["a.zip"].
				if (!SetValue(configuration, job, arg)) arguments.Add(arg);
			}
			// Returns before any destination is created, because the dialog needs only the
			// configuration.
			if (args[0] == "configure") return Configure(configuration);

			IBackupDestination destination = configuration.CreateDestination();
			try
			{
				return Run(args[0], arguments, destination);
			}
			catch (Exception e)
			{
				var destinationError = e as DestinationException;
				// A DestinationException prints its code, as in "Error 42: text"; any other
				// exception prints "Error: text".
				Console.Error.WriteLine("Error{0}: {1}", destinationError != null ? " " + destinationError.Code : "", e.Message);
				// Walks the chain from the outermost inner exception inwards and prints each
				// message indented by two spaces.
				for (Exception inner = e.InnerException; inner != null; inner = inner.InnerException)
				{
					Console.Error.WriteLine("  {0}", inner.Message);
				}
				return 1;
			}
		}

		/// <summary>
		/// Name=Value: a public property of the configuration, or the job's ExecutionMode.
		/// </summary>
		private static bool SetValue(S3DestinationConfiguration configuration, JobDescription job, string arg)
		{
			int equals = arg.IndexOf('=');
			// IndexOf gives -1 when there is no '=' and 0 when the name is empty; both cases leave
			// the argument as a plain argument.
			if (equals <= 0) return false;
			string name = arg.Substring(0, equals);
			// Only the first '=' splits the argument, so "Path=a=b" sets Path to "a=b", and
			// "Path=" sets it to an empty string.
			string value = arg.Substring(equals + 1);
			if (name == "ExecutionMode")
			{
				// The name is matched ignoring case, so "cloud" works; a name that is not in the
				// enum makes Enum.Parse throw an ArgumentException.
				job.ExecutionMode = (ApplicationExecutionMode)Enum.Parse(typeof(ApplicationExecutionMode), value, true);
				return true;
			}
			PropertyInfo property = typeof(S3DestinationConfiguration).GetProperty(name);
			// An unknown name or a read-only property gives false, so the argument is kept as a
			// plain argument instead.
			if (property == null || !property.CanWrite) return false;
			// A nullable property converts to its underlying type, so for an int? property the
			// text is converted to an int.
			Type type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
			// Storage classes are looked up through S3StorageClasses.FindValue; every other type
			// goes through Convert.ChangeType with the invariant culture, which throws when the
			// text does not convert.
			property.SetValue(configuration, type == typeof(Amazon.S3.S3StorageClass)
				? S3StorageClasses.FindValue(value)
				: Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture));
			return true;
		}

		private static int Run(string command, List<string> arguments, IBackupDestination destination)
		{
			// "check" reports a refusal as part of its own output, so it runs before the execution
			// check below.
			if (command == "check")
			{
				return Check(destination);
			}
			string message;
			// A refusal is printed and gives exit code 1 before the connection is ever touched.
			if (!destination.CheckExecution(out message))
			{
				Console.Error.WriteLine("Execution refused: {0}", message);
				return 1;
			}
			if (command == "test")
			{
				destination.Test.Test();
				Console.WriteLine(destination.Test.TestSuccessfullyText);
				return 0;
			}

			IDestinationFiles files = destination.Files;
			// The connection is opened only for file commands, and the finally block below closes
			// it even when the command throws; the exception then reaches the handler in Main.
			destination.Connection.IsActive = true;
			try
			{
				switch (command)
				{
					case "upload":
						// Each argument becomes a FileInfo; with no arguments nothing is uploaded
						// and the exit code is 0.
						return Upload(files, arguments.Select(x => new FileInfo(x)).ToList());
					case "exists":
						// Single throws unless there is exactly one argument; Main's handler then
						// reports the error and returns 1.
						Console.WriteLine(files.IsFileExists(arguments.Single()) ? "{0} exists" : "{0} does not exist", arguments[0]);
						return 0;
					case "search":
						// Needs a path and a mask as the first two arguments; fewer make the
						// indexer throw, and any extra arguments are ignored.
						foreach (IRemoteFileInfo file in files.Search(arguments[0], arguments[1]))
						{
							Console.WriteLine("{0}\t{1}\t{2:u}", file.Name, file.Path, file.Attributes.UpdatedDateTime);
						}
						return 0;
					case "verify":
						// Without a second argument the remote name is the local file's name, so
						// "verify backups\a.zip" checks "a.zip".
						return Verify(files, new FileInfo(arguments[0]), arguments.Count > 1 ? arguments[1] : Path.GetFileName(arguments[0]));
					// Only "delete" can reach this point, because Main rejected every other name
					// and "check", "test" and "configure" have already returned.
					default: // delete
						files.DeleteFile(arguments.Single());
						Console.WriteLine("{0} deleted", arguments[0]);
						return 0;
				}
			}
			finally
			{
				destination.Connection.IsActive = false;
			}
		}

		private static int Check(IBackupDestination destination)
		{
			Console.WriteLine("Destination: {0}", destination.Text);
			// Runs synchronously, so the messages printed next come from this check.
			destination.Consistency.CheckConsistency();
			PrintMessages(destination);
			string message;
			bool allowed = destination.CheckExecution(out message);
			Console.WriteLine(allowed ? "Execution allowed" : "Execution refused: " + message);
			return allowed ? 0 : 1;
		}

		private static void PrintMessages(IBackupDestination destination)
		{
			foreach (IConsistencyMessage message in destination.Consistency.Messages)
			{
				Console.WriteLine("{0} {1}: {2}", message.Type, message.Code, message.Text);
			}
		}

		private static int Upload(IDestinationFiles files, List<FileInfo> localFiles)
		{
			// The cast throws an InvalidCastException if the files object is not an
			// S3DestinationFiles.
			var s3Files = (S3DestinationFiles)files;
			s3Files.UploadProgress += (sender, e) => Console.WriteLine("progress {0} {1}", e.Key, e.Position);
			s3Files.UploadComplete += (sender, e) => Console.WriteLine("uploaded {0} as {1}", e.File.Name, e.Key);
			int result = 0;
			foreach (FileInfo file in localFiles)
			{
				files.UploadFile(file);
				// The |= lets one failed verification set the exit code to 1 while the later files
				// are still uploaded; an exception from UploadFile stops the remaining files.
				if (files.IsNeedToVerifyFile) result |= Verify(files, file, file.Name);
			}
			return result;
		}

		private static int Verify(IDestinationFiles files, FileInfo file, string name)
		{
			string message;
			bool verified = files.VerifyFile(file, name, out message);
			// When verification succeeds, the format ignores the message argument.
			Console.WriteLine(verified ? "verified {0}" : "not verified {0}: {1}", name, message);
			return verified ? 0 : 1;
		}

		/// <summary>
		/// The host's dialog: the configuration's control and an OK button; consistency is checked
		/// once when the window opens, and OK prints what the configuration then holds.
		/// </summary>
		private static int Configure(S3DestinationConfiguration configuration)
		{
			Application.EnableVisualStyles();
			Control control = configuration.GetConfigurationControl();
			var form = new Form { Text = configuration.Name, ClientSize = new System.Drawing.Size(480, 360) };
			var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new System.Drawing.Point(390, 325) };
			form.Controls.Add(ok);
			// The button is added first, so it sits at the front of the z-order wherever it
			// overlaps the control.
			form.Controls.Add(control);
			form.AcceptButton = ok;
			// The cast assumes the control implements IConfigurationControl; the messages printed
			// after the dialog closes come from the destination the control holds.
			IBackupDestination destination = ((CommonControls.Configuration.IConfigurationControl)control).Destination;
			form.Shown += (sender, e) => destination.Consistency.CheckConsistency();
			// Blocks until the dialog closes, whether by OK or by the window's close button; in
			// both cases the values are printed afterwards.
			form.ShowDialog();

			// DeclaredOnly limits the list to properties declared on S3DestinationConfiguration,
			// leaving out inherited ones such as Name.
			foreach (PropertyInfo property in typeof(S3DestinationConfiguration).GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
			{
				Console.WriteLine("{0}={1}", property.Name, property.GetValue(configuration));
			}
			Console.WriteLine("Destination: {0}", destination.Text);
			PrintMessages(destination);
			return 0;
		}
	}
}
