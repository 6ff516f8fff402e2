/*
 * Tests the S3 configuration control by taking it from GetConfigurationControl, placing it on a
 * shown Form and finding its children by name. Each test drives those children by setting their
 * values, then checks either the configuration or what the control shows. xUnit creates a new
 * instance for every test, so each test starts with a fresh configuration and form, and Dispose
 * closes the form. Work posted to the synchronization context runs only while a test pumps
 * messages with Application.DoEvents.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Amazon.S3;
using Net.Tortevik.Destination.CommonControls.Components;
using Net.Tortevik.Destination.CommonControls.Configuration;
using Xunit;

namespace Net.Tortevik.Destination.S3.Tests
{
	/// <summary>
	/// The configuration control in a shown window, got from the configuration as the host gets it.
	/// </summary>
	public class ConfigurationControlTests : IDisposable
	{
		private readonly S3DestinationConfiguration _configuration = new S3DestinationConfiguration();
		private readonly Form _form = new Form();

		/// <summary>
		/// Installed for each test, so work posted to the current context, such as the stub's
		/// CheckConsistencyAsync, waits in the message queue until it is pumped.
		/// </summary>
		public ConfigurationControlTests()
		{
			// The window's thread, as in the host's dialog.
			SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
		}

		public void Dispose()
		{
			_form.Dispose();
		}

		private Control Show()
		{
			Control control = _configuration.GetConfigurationControl();
			_form.Controls.Add(control);
			_form.Show();
			return control;
		}

		private T Find<T>(string name) where T : Control
		{
			// Searches all nested controls; Single throws when no control, or more than one, has
			// that name.
			return (T)_form.Controls.Find(name, true).Single();
		}

		private void ClickTheAdvancedSettingsLink()
		{
			var link = Find<LinkLabel>("advancedSettingsLinkLabel");
			// OnLinkClicked is protected, so reflection calls it with the first link, which raises
			// LinkClicked as a user's click would.
			typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.NonPublic | BindingFlags.Instance)
				.Invoke(link, new object[] { new LinkLabelLinkClickedEventArgs(link.Links[0]) });
		}

		[Fact]
		public void TypedValuesReachTheConfigurationAndTheLinkOpensTheAdvancedSettings()
		{
			Show();

			Find<TextBox>("accessKeyTextBox").Text = "key";
			Find<TextBox>("secretKeyTextBox").Text = "secret";
			Find<TextBox>("bucketTextBox").Text = "my-bucket";
			ClickTheAdvancedSettingsLink();
			Assert.True(Find<GroupBox>("advancedSettingsGroupBox").Visible);
			Find<TextBox>("pathTextBox").Text = "daily";
			Find<CheckBox>("serverSideEncryptionCheckBox").Checked = true;

			Assert.Equal(new[] { "key", "secret", "my-bucket", "daily" },
				new[] { _configuration.AccessKey, _configuration.SecretKey, _configuration.Bucket, _configuration.Path });
			Assert.True(_configuration.ServerSideEncryption);
			// The secret key is masked with '*'.
			Assert.Equal('*', Find<TextBox>("secretKeyTextBox").PasswordChar);
		}

		[Fact]
		public void TheAdvancedSettingsKeepTheHeightOfTheirContentOverRepeatedClicks()
		{
			Show();
			var group = Find<GroupBox>("advancedSettingsGroupBox");
			var content = Find<Control>("advancedSettingsPanel");

			for (int click = 0; click < 3; click++)
			{
				ClickTheAdvancedSettingsLink();
				// Pumps queued messages after each click so posted work and layout finish before
				// the next click.
				for (int i = 0; i < 10; i++) Application.DoEvents();
			}

			Assert.True(group.Visible);
			// The group's height must lie within 60 pixels above the content's height; for content
			// of 120 pixels, that means 120 to 180.
			Assert.InRange(group.Height, content.Height, content.Height + 60);
		}

		[Fact]
		public void AWarningIconShowsWhileItsFieldIsWrong()
		{
			var destination = ((IConfigurationControl)Show()).Destination;
			var icon = Find<IconWithTooltip>("bucketKeyIconTooltipWarn");

			// A synchronous check with an empty bucket must show the icon with the empty-bucket
			// text.
			destination.Consistency.CheckConsistency();
			Assert.True(icon.Visible);
			Assert.Equal(Resources.LocalStrings.ConsistencyBucketIsEmpty, icon.TooltipText);

			Find<TextBox>("bucketTextBox").Text = "my-bucket";
			// Polls for up to about one second (100 rounds of 10 ms), pumping messages each round,
			// and stops as soon as the icon hides.
			for (int i = 0; i < 100 && icon.Visible; i++)
			{
				Application.DoEvents();
				Thread.Sleep(10);
			}
			Assert.False(icon.Visible);
		}

		[Fact]
		public void ChoosingAStorageClassSetsTheConfiguration()
		{
			Show();
			var list = Find<ComboBox>("storageClassComboBox");

			list.SelectedIndex = 1;

			// The items are storage class and display text pairs, with Standard first and Reduced
			// Redundancy second.
			Assert.Equal(new[] { "Standard", "Reduced Redundancy" },
				list.Items.Cast<KeyValuePair<S3StorageClass, string>>().Select(x => x.Value));
			Assert.Equal(S3StorageClass.ReducedRedundancy, _configuration.StorageClass);
		}

		[Theory]
		[InlineData("", "STANDARD", false)]
		[InlineData("daily", "STANDARD", true)]
		[InlineData("", "REDUCED_REDUNDANCY", true)]
		public void AdvancedSettingsOpenForAPathOrAnotherStorageClass(string path, string storageClass, bool open)
		{
			// Both values are set before Show, so the control sees them when it is created.
			_configuration.Path = path;
			_configuration.StorageClass = S3StorageClass.FindValue(storageClass);

			Show();

			Assert.Equal(open, Find<GroupBox>("advancedSettingsGroupBox").Visible);
			// Showing the control must leave the storage class unchanged.
			Assert.Equal(storageClass, _configuration.StorageClass.Value);
		}
	}
}
