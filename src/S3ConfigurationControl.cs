/*
 * Binds an S3 destination configuration to the controls of this panel and shows validation
 * warnings from the destination built from it. Setting Configuration clears the old bindings,
 * binds the text boxes and checkbox with updates on every property change, selects the storage
 * class by hand, then creates a destination and subscribes to its consistency events. Edits to
 * bucket, access key or secret key start an asynchronous consistency check, and the messages it
 * raises show or hide warning icons by message code. The storage class is not data-bound, so combo
 * box selections are written back to the configuration by a change handler.
 */
using System;
using System.Windows.Forms;

using Amazon.S3;
using Amazon.S3.Transfer;

using Net.Tortevik.Destination.Core;
using Net.Tortevik.Destination.CommonControls.Data;
using Net.Tortevik.Destination.CommonControls.Configuration;

namespace Net.Tortevik.Destination.S3
{
    /// <summary>
    /// Control for configuring S3 destination
    /// </summary>
    public partial class S3ConfigurationControl : UserControl, IConfigurationControl
    {
        private IDestinationConfiguration _configuration;
        private IBackupDestination _destination;

        /// <summary>
        /// Constructs a new control
        /// </summary>
        public S3ConfigurationControl()
        {
            InitializeComponent();
            // Runs after InitializeComponent because it fills storageClassComboBox, which does not
            // exist before then. Configuration is still null here, so any SelectedValueChanged
            // raised while the list is attached writes nothing.
            InitializeData(this);
        }

        private static void InitializeData(S3ConfigurationControl control)
        {
            S3StorageClasses classes = new S3StorageClasses();

            control.storageClassComboBox.DataSource = classes.StorageClasses;
            control.storageClassComboBox.DisplayMember = "Value";
            // SelectedValue holds each item's Key, which is later unboxed to S3StorageClass, so
            // Key must be of that type.
            control.storageClassComboBox.ValueMember = "Key";
        }

        private void S3ConfigurationControlLoad(object sender, EventArgs e)
        {
        }

        #region IConfigurationControl

        /// <summary>
        /// Configuration associated with this control
        /// </summary>
        public IDestinationConfiguration Configuration
        {
            get
            {
                return _configuration;
            }

            set
            {
                if (_configuration != value)
                {
                    // Bindings are cleared before the field changes so that edits stop flowing
                    // into the previous configuration object.
                    UnbindConfiguration();

                    _configuration = value;

                    if (_configuration != null)
                    {
                        // A configuration of another type casts to null, so BindConfiguration
                        // binds nothing, but a destination is still created from it below.
                        S3DestinationConfiguration s3Configuration = _configuration as S3DestinationConfiguration;

                        BindConfiguration(s3Configuration);

                        // The Destination setter unsubscribes from any previous destination before
                        // subscribing to this one, so handlers never stay attached to two
                        // destinations.
                        Destination = _configuration.CreateDestination();
                    }
                    else
                    {
                        Destination = null;
                    }
                }
            }
        }

        /// <summary>
        /// Destination which corresponds to the displayed configuration
        /// </summary>
        public IBackupDestination Destination
        {
            get
            {
                return _destination;
            }
            private set
            {
                if (_destination != value)
                {
                    if (_destination != null)
                    {
                        DropDestination(_destination);
                    }

                    _destination = value;

                    if (_destination != null)
                    {
                        SetDestination(_destination);	
                    }
                }
            }
        }

        private void SetDestination(IBackupDestination destination)
        {
            IDestinationConsistency consistency = destination.Consistency;

            consistency.ConsistencyCheckBegin += new EventHandler<EventArgs>(OnCheckConsistencyBegin);
            consistency.ConsistencyCheckComplete += new EventHandler<EventArgs>(OnCheckConsistencyComplete);
            consistency.ConsistencyChanged += new EventHandler<ConsistencyChangedEventArgs>(OnConsistencyChanged);

            // Subscribes to the destination's own Configuration, and that is the object whose
            // property changes trigger rechecks.
            destination.Configuration.PropertyChanged += OnDstConfigurationPropertyChanged;
        }

        private void DropDestination(IBackupDestination destination)
        {
            IDestinationConsistency consistency = destination.Consistency;

            // Removing a new delegate instance works because delegates compare equal when their
            // target and method match.
            consistency.ConsistencyCheckBegin -= new EventHandler<EventArgs>(OnCheckConsistencyBegin);
            consistency.ConsistencyCheckComplete -= new EventHandler<EventArgs>(OnCheckConsistencyComplete);
            consistency.ConsistencyChanged -= new EventHandler<ConsistencyChangedEventArgs>(OnConsistencyChanged);

            destination.Configuration.PropertyChanged -= OnDstConfigurationPropertyChanged;
        }

        /// <summary>
        /// Updates displayed data in the configuration
        /// </summary>
        public void UpdateConfiguration()
        {
        }

        /// <summary>
        /// Needed license level (in "seats")
        /// </summary>
        public int LicenseLevel { get; set; }

        #endregion

        private void BindConfiguration(S3DestinationConfiguration configuration)
        {
            // Account
            if (configuration != null)
            {
                accessKeyTextBox.DataBindings.Add("Text", configuration, "AccessKey", false, DataSourceUpdateMode.OnPropertyChanged);
                secretKeyTextBox.DataBindings.Add("Text", configuration, "SecretKey", false, DataSourceUpdateMode.OnPropertyChanged);

                // Destination
                bucketTextBox.DataBindings.Add("Text", configuration, "Bucket", false, DataSourceUpdateMode.OnPropertyChanged);
                pathTextBox.DataBindings.Add("Text", configuration, "Path", false, DataSourceUpdateMode.OnPropertyChanged);

                // General
                serverSideEncryptionCheckBox.DataBindings.Add("Checked", configuration, "ServerSideEncryption", false, DataSourceUpdateMode.OnPropertyChanged);

                // The cleanup settings are handed over as an object rather than bound;
                // UnbindConfiguration sets this back to null.
                cleanupConfigControl1.KeepInfo = configuration.KeepInfo;

                // Setting SelectedValue raises SelectedValueChanged, and since _configuration is
                // already assigned, that handler writes the same storage class back to the
                // configuration.
                DisplayStorageClass(configuration.StorageClass);

                // To test if view advanced group box
                IsAdvancedSettingsVisible = IsAdvancedSettingsChanged(configuration);
            }
        }

        private void DisplayStorageClass(S3StorageClass storageClass)
        {
            // Only the display is set here; StorageClassComboBoxSelectedValueChanged makes the
            // selection reach the configuration.
            storageClassComboBox.SelectedValue = storageClass;
        }

        private void UnbindConfiguration()
        {
            // Account
            accessKeyTextBox.DataBindings.Clear();
            secretKeyTextBox.DataBindings.Clear();

            // Destination
            bucketTextBox.DataBindings.Clear();
            pathTextBox.DataBindings.Clear();

            // General
            serverSideEncryptionCheckBox.DataBindings.Clear();

            cleanupConfigControl1.KeepInfo = null;
        }

        private static bool IsAdvancedSettingsChanged(S3DestinationConfiguration config)
        {
            // For example, Path "" with StorageClass Standard gives false and hides the group,
            // while Path "backups" gives true whatever the class.
            return !String.IsNullOrEmpty(config.Path) ||
                   config.StorageClass != S3StorageClass.Standard;
        }

        private void OnCheckConsistencyBegin(object sender, EventArgs e)
        {
            // Pairs with ResumeLayout in OnCheckConsistencyComplete, so icon changes made during a
            // check are laid out once at the end; this relies on both events being raised.
            this.SuspendLayout();
        }

        private void OnCheckConsistencyComplete(object sender, EventArgs e)
        {
            this.ResumeLayout();
        }

        private void OnConsistencyChanged(object sender, ConsistencyChangedEventArgs e)
        {
            // Added and removed messages are handled separately, so one event can show one warning
            // and hide another. Codes other than the three below are ignored.
            if (e.AddedMessage != null)
            {
                if (e.AddedMessage.Code == "accessKey")
                {
                    accessKeyIconTooltipWarn.Visible = true;
                    // For example, an added message with Code "bucket" makes
                    // bucketKeyIconTooltipWarn visible with that message's Text as its tooltip.
                    accessKeyIconTooltipWarn.TooltipText = e.AddedMessage.Text;
                }
                else if (e.AddedMessage.Code == "secretKey")
                {
                    secretKeyIconTooltipWarn.Visible = true;
                    secretKeyIconTooltipWarn.TooltipText = e.AddedMessage.Text;
                }
                else if (e.AddedMessage.Code == "bucket")
                {
                    bucketKeyIconTooltipWarn.Visible = true;
                    bucketKeyIconTooltipWarn.TooltipText = e.AddedMessage.Text;
                }
            }

            if (e.RemovedMessage != null)
            {
                if (e.RemovedMessage.Code == "accessKey")
                {
                    accessKeyIconTooltipWarn.Visible = false;
                    // The tooltip is cleared along with hiding it, so a stale message does not
                    // linger on the hidden icon.
                    accessKeyIconTooltipWarn.TooltipText = String.Empty;
                }
                else if (e.RemovedMessage.Code == "secretKey")
                {
                    secretKeyIconTooltipWarn.Visible = false;
                    secretKeyIconTooltipWarn.TooltipText = String.Empty;
                }
                else if (e.RemovedMessage.Code == "bucket")
                {
                    bucketKeyIconTooltipWarn.Visible = false;
                    bucketKeyIconTooltipWarn.TooltipText = String.Empty;
                }
            }
        }

        private void OnDstConfigurationPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Property names are compared as literal strings; Path and StorageClass changes do not
            // start a recheck.
            if (e.PropertyName == "Bucket" || e.PropertyName == "AccessKey" || e.PropertyName == "SecretKey")
            {
                // This handler is subscribed only while a destination is set and is removed before
                // Destination changes, so Destination here is the one that raised the event.
                this.Destination.Consistency.CheckConsistencyAsync();
            }

        }

        private void AdvancedSettingsLinkLabelLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            IsAdvancedSettingsVisible = !IsAdvancedSettingsVisible;
        }

        protected bool IsAdvancedSettingsVisible
        {
            get
            {
                return advancedSettingsGroupBox.Visible;
            }
            set
            {
                advancedSettingsGroupBox.Visible = value;
            }
        }

        private void StorageClassComboBoxSelectedValueChanged(object sender, EventArgs e)
        {
            S3DestinationConfiguration s3Configuration = this.Configuration as S3DestinationConfiguration;

            if (s3Configuration != null)
            {
                ComboBox comboBox = sender as ComboBox;

                // SelectedValue is null when nothing is selected, and the write is skipped in that
                // case.
                if (comboBox.SelectedValue != null)
                {
                    // Unboxes the item's Key; this also runs when DisplayStorageClass sets the
                    // selection during binding.
                    s3Configuration.StorageClass = (S3StorageClass)comboBox.SelectedValue;
                }
            }
        }
    }
}
