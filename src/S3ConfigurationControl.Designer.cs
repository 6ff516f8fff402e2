namespace Net.Tortevik.Destination.S3
{
    partial class S3ConfigurationControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(S3ConfigurationControl));
            this.mainLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.generalSettingsPanel = new System.Windows.Forms.TableLayoutPanel();
            this.flowLayoutPanel4 = new System.Windows.Forms.FlowLayoutPanel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.accessKeyTextBox = new System.Windows.Forms.TextBox();
            this.secretKeyTextBox = new System.Windows.Forms.TextBox();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.AccessKeyLabel = new System.Windows.Forms.Label();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.SecretKeyLabel = new System.Windows.Forms.Label();
            this.flowLayoutPanel3 = new System.Windows.Forms.FlowLayoutPanel();
            this.BucketLabel = new System.Windows.Forms.Label();
            this.flowLayoutPanel6 = new System.Windows.Forms.FlowLayoutPanel();
            this.bucketTextBox = new System.Windows.Forms.TextBox();
            this.cleanupConfigControl1 = new Net.Tortevik.Destination.CommonControls.Configuration.CleanupConfigControl();
            this.advancedSettingsLinkLabel = new System.Windows.Forms.LinkLabel();
            this.advancedSettingsGroupBox = new System.Windows.Forms.GroupBox();
            this.flowLayoutPanel5 = new System.Windows.Forms.FlowLayoutPanel();
            this.advancedSettingsPanel = new System.Windows.Forms.TableLayoutPanel();
            this.pathLabel = new System.Windows.Forms.Label();
            this.storageClassLabel = new System.Windows.Forms.Label();
            this.storageClassComboBox = new System.Windows.Forms.ComboBox();
            this.pathTextBox = new System.Windows.Forms.TextBox();
            this.serverSideEncryptionCheckBox = new System.Windows.Forms.CheckBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.bucketKeyIconTooltipWarn = new Net.Tortevik.Destination.CommonControls.Components.IconWithTooltip();
            this.secretKeyIconTooltipWarn = new Net.Tortevik.Destination.CommonControls.Components.IconWithTooltip();
            this.accessKeyIconTooltipWarn = new Net.Tortevik.Destination.CommonControls.Components.IconWithTooltip();
            this.accessKeyIconTooltipInfo = new Net.Tortevik.Destination.CommonControls.Components.IconWithTooltip();
            this.secretKeyIconWithTooltip = new Net.Tortevik.Destination.CommonControls.Components.IconWithTooltip();
            this.iconWithTooltip1 = new Net.Tortevik.Destination.CommonControls.Components.IconWithTooltip();
            this.mainLayoutPanel.SuspendLayout();
            this.generalSettingsPanel.SuspendLayout();
            this.flowLayoutPanel4.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            this.flowLayoutPanel3.SuspendLayout();
            this.flowLayoutPanel6.SuspendLayout();
            this.advancedSettingsGroupBox.SuspendLayout();
            this.flowLayoutPanel5.SuspendLayout();
            this.advancedSettingsPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // mainLayoutPanel
            // 
            this.mainLayoutPanel.AutoSize = true;
            this.mainLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.mainLayoutPanel.ColumnCount = 1;
            this.mainLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.mainLayoutPanel.Controls.Add(this.generalSettingsPanel, 0, 0);
            this.mainLayoutPanel.Controls.Add(this.advancedSettingsLinkLabel, 0, 1);
            this.mainLayoutPanel.Controls.Add(this.advancedSettingsGroupBox, 0, 2);
            this.mainLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.mainLayoutPanel.Name = "mainLayoutPanel";
            this.mainLayoutPanel.RowCount = 3;
            this.mainLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.mainLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.mainLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.mainLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.mainLayoutPanel.Size = new System.Drawing.Size(400, 258);
            this.mainLayoutPanel.TabIndex = 0;
            // 
            // generalSettingsPanel
            // 
            this.generalSettingsPanel.AutoSize = true;
            this.generalSettingsPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.generalSettingsPanel.ColumnCount = 2;
            this.generalSettingsPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.generalSettingsPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.generalSettingsPanel.Controls.Add(this.pictureBox1, 0, 0);
            this.generalSettingsPanel.Controls.Add(this.flowLayoutPanel4, 1, 0);
            this.generalSettingsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.generalSettingsPanel.Location = new System.Drawing.Point(3, 3);
            this.generalSettingsPanel.Name = "generalSettingsPanel";
            this.generalSettingsPanel.RowCount = 1;
            this.generalSettingsPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.generalSettingsPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 117F));
            this.generalSettingsPanel.Size = new System.Drawing.Size(394, 117);
            this.generalSettingsPanel.TabIndex = 4;
            // 
            // flowLayoutPanel4
            // 
            this.flowLayoutPanel4.AutoSize = true;
            this.flowLayoutPanel4.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanel4.Controls.Add(this.tableLayoutPanel1);
            this.flowLayoutPanel4.Controls.Add(this.cleanupConfigControl1);
            this.flowLayoutPanel4.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel4.Location = new System.Drawing.Point(85, 3);
            this.flowLayoutPanel4.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.flowLayoutPanel4.Name = "flowLayoutPanel4";
            this.flowLayoutPanel4.Size = new System.Drawing.Size(309, 111);
            this.flowLayoutPanel4.TabIndex = 4;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 22F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.accessKeyTextBox, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.bucketKeyIconTooltipWarn, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.secretKeyIconTooltipWarn, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.secretKeyTextBox, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.accessKeyIconTooltipWarn, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel1, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel2, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel3, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel6, 2, 2);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0, 0, 1, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(308, 78);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // accessKeyTextBox
            // 
            this.accessKeyTextBox.Location = new System.Drawing.Point(118, 3);
            this.accessKeyTextBox.Name = "accessKeyTextBox";
            this.accessKeyTextBox.Size = new System.Drawing.Size(187, 20);
            this.accessKeyTextBox.TabIndex = 0;
            // 
            // secretKeyTextBox
            // 
            this.secretKeyTextBox.Location = new System.Drawing.Point(118, 29);
            this.secretKeyTextBox.Name = "secretKeyTextBox";
            this.secretKeyTextBox.PasswordChar = '*';
            this.secretKeyTextBox.Size = new System.Drawing.Size(187, 20);
            this.secretKeyTextBox.TabIndex = 1;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.flowLayoutPanel1.AutoSize = true;
            this.flowLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanel1.Controls.Add(this.AccessKeyLabel);
            this.flowLayoutPanel1.Controls.Add(this.accessKeyIconTooltipInfo);
            this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(22, 1);
            this.flowLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(93, 24);
            this.flowLayoutPanel1.TabIndex = 5;
            // 
            // AccessKeyLabel
            // 
            this.AccessKeyLabel.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.AccessKeyLabel.AutoSize = true;
            this.AccessKeyLabel.Location = new System.Drawing.Point(25, 5);
            this.AccessKeyLabel.Name = "AccessKeyLabel";
            this.AccessKeyLabel.Size = new System.Drawing.Size(65, 13);
            this.AccessKeyLabel.TabIndex = 2;
            this.AccessKeyLabel.Text = "Access key:";
            // 
            // flowLayoutPanel2
            // 
            this.flowLayoutPanel2.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.flowLayoutPanel2.AutoSize = true;
            this.flowLayoutPanel2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanel2.Controls.Add(this.SecretKeyLabel);
            this.flowLayoutPanel2.Controls.Add(this.secretKeyIconWithTooltip);
            this.flowLayoutPanel2.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.flowLayoutPanel2.Location = new System.Drawing.Point(25, 27);
            this.flowLayoutPanel2.Margin = new System.Windows.Forms.Padding(0);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            this.flowLayoutPanel2.Size = new System.Drawing.Size(90, 24);
            this.flowLayoutPanel2.TabIndex = 6;
            // 
            // SecretKeyLabel
            // 
            this.SecretKeyLabel.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.SecretKeyLabel.AutoSize = true;
            this.SecretKeyLabel.Location = new System.Drawing.Point(25, 5);
            this.SecretKeyLabel.Name = "SecretKeyLabel";
            this.SecretKeyLabel.Size = new System.Drawing.Size(62, 13);
            this.SecretKeyLabel.TabIndex = 3;
            this.SecretKeyLabel.Text = "Secret Key:";
            // 
            // flowLayoutPanel3
            // 
            this.flowLayoutPanel3.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.flowLayoutPanel3.AutoSize = true;
            this.flowLayoutPanel3.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanel3.Controls.Add(this.BucketLabel);
            this.flowLayoutPanel3.Controls.Add(this.iconWithTooltip1);
            this.flowLayoutPanel3.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.flowLayoutPanel3.Location = new System.Drawing.Point(40, 53);
            this.flowLayoutPanel3.Margin = new System.Windows.Forms.Padding(0);
            this.flowLayoutPanel3.Name = "flowLayoutPanel3";
            this.flowLayoutPanel3.Size = new System.Drawing.Size(75, 24);
            this.flowLayoutPanel3.TabIndex = 7;
            // 
            // BucketLabel
            // 
            this.BucketLabel.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.BucketLabel.AutoSize = true;
            this.BucketLabel.Location = new System.Drawing.Point(28, 5);
            this.BucketLabel.Name = "BucketLabel";
            this.BucketLabel.Size = new System.Drawing.Size(44, 13);
            this.BucketLabel.TabIndex = 0;
            this.BucketLabel.Text = "Bucket:";
            // 
            // flowLayoutPanel6
            // 
            this.flowLayoutPanel6.AutoSize = true;
            this.flowLayoutPanel6.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanel6.Controls.Add(this.bucketTextBox);
            this.flowLayoutPanel6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel6.Location = new System.Drawing.Point(115, 52);
            this.flowLayoutPanel6.Margin = new System.Windows.Forms.Padding(0);
            this.flowLayoutPanel6.Name = "flowLayoutPanel6";
            this.flowLayoutPanel6.Size = new System.Drawing.Size(193, 26);
            this.flowLayoutPanel6.TabIndex = 8;
            this.flowLayoutPanel6.WrapContents = false;
            // 
            // bucketTextBox
            // 
            this.bucketTextBox.Location = new System.Drawing.Point(3, 3);
            this.bucketTextBox.Name = "bucketTextBox";
            this.bucketTextBox.Size = new System.Drawing.Size(187, 20);
            this.bucketTextBox.TabIndex = 2;
            // 
            // cleanupConfigControl1
            // 
            this.cleanupConfigControl1.KeepInfo = null;
            this.cleanupConfigControl1.Location = new System.Drawing.Point(21, 81);
            this.cleanupConfigControl1.Margin = new System.Windows.Forms.Padding(21, 3, 3, 3);
            this.cleanupConfigControl1.Name = "cleanupConfigControl1";
            this.cleanupConfigControl1.Size = new System.Drawing.Size(255, 27);
            this.cleanupConfigControl1.TabIndex = 1;
            // 
            // advancedSettingsLinkLabel
            // 
            this.advancedSettingsLinkLabel.AutoSize = true;
            this.advancedSettingsLinkLabel.Location = new System.Drawing.Point(112, 129);
            this.advancedSettingsLinkLabel.Margin = new System.Windows.Forms.Padding(112, 6, 3, 3);
            this.advancedSettingsLinkLabel.Name = "advancedSettingsLinkLabel";
            this.advancedSettingsLinkLabel.Size = new System.Drawing.Size(154, 13);
            this.advancedSettingsLinkLabel.TabIndex = 5;
            this.advancedSettingsLinkLabel.TabStop = true;
            this.advancedSettingsLinkLabel.Text = "Advanced Amazon S3 Settings";
            this.advancedSettingsLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.AdvancedSettingsLinkLabelLinkClicked);
            // 
            // advancedSettingsGroupBox
            // 
            this.advancedSettingsGroupBox.AutoSize = true;
            this.advancedSettingsGroupBox.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.advancedSettingsGroupBox.Controls.Add(this.flowLayoutPanel5);
            this.advancedSettingsGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.advancedSettingsGroupBox.Location = new System.Drawing.Point(3, 148);
            this.advancedSettingsGroupBox.Name = "advancedSettingsGroupBox";
            this.advancedSettingsGroupBox.Padding = new System.Windows.Forms.Padding(3, 3, 3, 9);
            this.advancedSettingsGroupBox.Size = new System.Drawing.Size(394, 107);
            this.advancedSettingsGroupBox.TabIndex = 7;
            this.advancedSettingsGroupBox.TabStop = false;
            // 
            // flowLayoutPanel5
            // 
            this.flowLayoutPanel5.AutoSize = true;
            this.flowLayoutPanel5.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanel5.Controls.Add(this.advancedSettingsPanel);
            this.flowLayoutPanel5.Dock = System.Windows.Forms.DockStyle.Top;
            this.flowLayoutPanel5.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.flowLayoutPanel5.Location = new System.Drawing.Point(3, 16);
            this.flowLayoutPanel5.Name = "flowLayoutPanel5";
            this.flowLayoutPanel5.Size = new System.Drawing.Size(388, 82);
            this.flowLayoutPanel5.TabIndex = 0;
            // 
            // advancedSettingsPanel
            // 
            this.advancedSettingsPanel.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.advancedSettingsPanel.AutoSize = true;
            this.advancedSettingsPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.advancedSettingsPanel.ColumnCount = 2;
            this.advancedSettingsPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.advancedSettingsPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.advancedSettingsPanel.Controls.Add(this.pathLabel, 0, 0);
            this.advancedSettingsPanel.Controls.Add(this.storageClassLabel, 0, 1);
            this.advancedSettingsPanel.Controls.Add(this.storageClassComboBox, 1, 1);
            this.advancedSettingsPanel.Controls.Add(this.pathTextBox, 1, 0);
            this.advancedSettingsPanel.Controls.Add(this.serverSideEncryptionCheckBox, 1, 2);
            this.advancedSettingsPanel.Location = new System.Drawing.Point(26, 3);
            this.advancedSettingsPanel.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this.advancedSettingsPanel.Name = "advancedSettingsPanel";
            this.advancedSettingsPanel.RowCount = 3;
            this.advancedSettingsPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.advancedSettingsPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.advancedSettingsPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.advancedSettingsPanel.Size = new System.Drawing.Size(362, 76);
            this.advancedSettingsPanel.TabIndex = 7;
            // 
            // pathLabel
            // 
            this.pathLabel.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.pathLabel.AutoSize = true;
            this.pathLabel.Location = new System.Drawing.Point(45, 6);
            this.pathLabel.Name = "pathLabel";
            this.pathLabel.Size = new System.Drawing.Size(32, 13);
            this.pathLabel.TabIndex = 8;
            this.pathLabel.Text = "Path:";
            // 
            // storageClassLabel
            // 
            this.storageClassLabel.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.storageClassLabel.AutoSize = true;
            this.storageClassLabel.Location = new System.Drawing.Point(3, 33);
            this.storageClassLabel.Name = "storageClassLabel";
            this.storageClassLabel.Size = new System.Drawing.Size(74, 13);
            this.storageClassLabel.TabIndex = 10;
            this.storageClassLabel.Text = "Storage class:";
            // 
            // storageClassComboBox
            // 
            this.storageClassComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.storageClassComboBox.FormattingEnabled = true;
            this.storageClassComboBox.Location = new System.Drawing.Point(83, 29);
            this.storageClassComboBox.Name = "storageClassComboBox";
            this.storageClassComboBox.Size = new System.Drawing.Size(276, 21);
            this.storageClassComboBox.TabIndex = 11;
            this.storageClassComboBox.SelectedValueChanged += new System.EventHandler(this.StorageClassComboBoxSelectedValueChanged);
            // 
            // pathTextBox
            // 
            this.pathTextBox.Location = new System.Drawing.Point(83, 3);
            this.pathTextBox.Name = "pathTextBox";
            this.pathTextBox.Size = new System.Drawing.Size(276, 20);
            this.pathTextBox.TabIndex = 9;
            // 
            // serverSideEncryptionCheckBox
            // 
            this.serverSideEncryptionCheckBox.AutoSize = true;
            this.serverSideEncryptionCheckBox.Location = new System.Drawing.Point(83, 56);
            this.serverSideEncryptionCheckBox.Name = "serverSideEncryptionCheckBox";
            this.serverSideEncryptionCheckBox.Size = new System.Drawing.Size(134, 17);
            this.serverSideEncryptionCheckBox.TabIndex = 12;
            this.serverSideEncryptionCheckBox.Text = "Server Side Encryption";
            this.serverSideEncryptionCheckBox.UseVisualStyleBackColor = true;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.pictureBox1.Image = global::Net.Tortevik.Destination.S3.Properties.Resources.amazon_s3_100;
            this.pictureBox1.Location = new System.Drawing.Point(3, 27);
            this.pictureBox1.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(82, 62);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pictureBox1.TabIndex = 2;
            this.pictureBox1.TabStop = false;
            // 
            // bucketKeyIconTooltipWarn
            // 
            this.bucketKeyIconTooltipWarn.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.bucketKeyIconTooltipWarn.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("bucketKeyIconTooltipWarn.BackgroundImage")));
            this.bucketKeyIconTooltipWarn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.bucketKeyIconTooltipWarn.Cursor = System.Windows.Forms.Cursors.Help;
            this.bucketKeyIconTooltipWarn.Location = new System.Drawing.Point(3, 56);
            this.bucketKeyIconTooltipWarn.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this.bucketKeyIconTooltipWarn.Name = "bucketKeyIconTooltipWarn";
            this.bucketKeyIconTooltipWarn.Size = new System.Drawing.Size(19, 18);
            this.bucketKeyIconTooltipWarn.TabIndex = 0;
            this.bucketKeyIconTooltipWarn.TabStop = false;
            this.bucketKeyIconTooltipWarn.TooltipText = null;
            this.bucketKeyIconTooltipWarn.TooltipTitle = "Bucket";
            this.bucketKeyIconTooltipWarn.Visible = false;
            // 
            // secretKeyIconTooltipWarn
            // 
            this.secretKeyIconTooltipWarn.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.secretKeyIconTooltipWarn.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("secretKeyIconTooltipWarn.BackgroundImage")));
            this.secretKeyIconTooltipWarn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.secretKeyIconTooltipWarn.Cursor = System.Windows.Forms.Cursors.Help;
            this.secretKeyIconTooltipWarn.Location = new System.Drawing.Point(3, 30);
            this.secretKeyIconTooltipWarn.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this.secretKeyIconTooltipWarn.Name = "secretKeyIconTooltipWarn";
            this.secretKeyIconTooltipWarn.Size = new System.Drawing.Size(18, 18);
            this.secretKeyIconTooltipWarn.TabIndex = 1;
            this.secretKeyIconTooltipWarn.TabStop = false;
            this.secretKeyIconTooltipWarn.TooltipText = null;
            this.secretKeyIconTooltipWarn.TooltipTitle = "Secret Key";
            this.secretKeyIconTooltipWarn.Visible = false;
            // 
            // accessKeyIconTooltipWarn
            // 
            this.accessKeyIconTooltipWarn.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.accessKeyIconTooltipWarn.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("accessKeyIconTooltipWarn.BackgroundImage")));
            this.accessKeyIconTooltipWarn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.accessKeyIconTooltipWarn.Cursor = System.Windows.Forms.Cursors.Help;
            this.accessKeyIconTooltipWarn.Location = new System.Drawing.Point(2, 4);
            this.accessKeyIconTooltipWarn.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.accessKeyIconTooltipWarn.Name = "accessKeyIconTooltipWarn";
            this.accessKeyIconTooltipWarn.Size = new System.Drawing.Size(18, 18);
            this.accessKeyIconTooltipWarn.TabIndex = 0;
            this.accessKeyIconTooltipWarn.TabStop = false;
            this.accessKeyIconTooltipWarn.TooltipText = null;
            this.accessKeyIconTooltipWarn.TooltipTitle = "Access Key";
            this.accessKeyIconTooltipWarn.Visible = false;
            // 
            // accessKeyIconTooltipInfo
            // 
            this.accessKeyIconTooltipInfo.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.accessKeyIconTooltipInfo.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("accessKeyIconTooltipInfo.BackgroundImage")));
            this.accessKeyIconTooltipInfo.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.accessKeyIconTooltipInfo.Cursor = System.Windows.Forms.Cursors.Help;
            this.accessKeyIconTooltipInfo.Location = new System.Drawing.Point(0, 3);
            this.accessKeyIconTooltipInfo.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.accessKeyIconTooltipInfo.Name = "accessKeyIconTooltipInfo";
            this.accessKeyIconTooltipInfo.Size = new System.Drawing.Size(22, 18);
            this.accessKeyIconTooltipInfo.TabIndex = 4;
            this.accessKeyIconTooltipInfo.TabStop = false;
            this.accessKeyIconTooltipInfo.TooltipText = "Access Keys can be found on \"Security Credentials\" page of your Amazon Web Services account";
            this.accessKeyIconTooltipInfo.TooltipTitle = "Access Key";
            // 
            // secretKeyIconWithTooltip
            // 
            this.secretKeyIconWithTooltip.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.secretKeyIconWithTooltip.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("secretKeyIconWithTooltip.BackgroundImage")));
            this.secretKeyIconWithTooltip.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.secretKeyIconWithTooltip.Cursor = System.Windows.Forms.Cursors.Help;
            this.secretKeyIconWithTooltip.Location = new System.Drawing.Point(0, 3);
            this.secretKeyIconWithTooltip.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.secretKeyIconWithTooltip.Name = "secretKeyIconWithTooltip";
            this.secretKeyIconWithTooltip.Size = new System.Drawing.Size(22, 18);
            this.secretKeyIconWithTooltip.TabIndex = 6;
            this.secretKeyIconWithTooltip.TabStop = false;
            this.secretKeyIconWithTooltip.TooltipText = "Secret Keys can be also found on \"Security Credentials\" page of your Amazon Web Services account";
            this.secretKeyIconWithTooltip.TooltipTitle = "Secret Key";
            // 
            // iconWithTooltip1
            // 
            this.iconWithTooltip1.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.iconWithTooltip1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("iconWithTooltip1.BackgroundImage")));
            this.iconWithTooltip1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.iconWithTooltip1.Cursor = System.Windows.Forms.Cursors.Help;
            this.iconWithTooltip1.Location = new System.Drawing.Point(0, 3);
            this.iconWithTooltip1.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.iconWithTooltip1.Name = "iconWithTooltip1";
            this.iconWithTooltip1.Size = new System.Drawing.Size(25, 18);
            this.iconWithTooltip1.TabIndex = 3;
            this.iconWithTooltip1.TabStop = false;
            this.iconWithTooltip1.TooltipText = "Bucket names must be unique across all of Amazon S3. If bucket does not exist, a new one will be created in US region";
            this.iconWithTooltip1.TooltipTitle = "Bucket";
            // 
            // S3ConfigurationControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.mainLayoutPanel);
            this.Name = "S3ConfigurationControl";
            this.Size = new System.Drawing.Size(403, 261);
            this.Load += new System.EventHandler(this.S3ConfigurationControlLoad);
            this.mainLayoutPanel.ResumeLayout(false);
            this.mainLayoutPanel.PerformLayout();
            this.generalSettingsPanel.ResumeLayout(false);
            this.generalSettingsPanel.PerformLayout();
            this.flowLayoutPanel4.ResumeLayout(false);
            this.flowLayoutPanel4.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.flowLayoutPanel2.ResumeLayout(false);
            this.flowLayoutPanel2.PerformLayout();
            this.flowLayoutPanel3.ResumeLayout(false);
            this.flowLayoutPanel3.PerformLayout();
            this.flowLayoutPanel6.ResumeLayout(false);
            this.flowLayoutPanel6.PerformLayout();
            this.advancedSettingsGroupBox.ResumeLayout(false);
            this.advancedSettingsGroupBox.PerformLayout();
            this.flowLayoutPanel5.ResumeLayout(false);
            this.flowLayoutPanel5.PerformLayout();
            this.advancedSettingsPanel.ResumeLayout(false);
            this.advancedSettingsPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel mainLayoutPanel;
        private System.Windows.Forms.Label BucketLabel;
        private System.Windows.Forms.TextBox bucketTextBox;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private Net.Tortevik.Destination.CommonControls.Components.IconWithTooltip accessKeyIconTooltipWarn;
        private Net.Tortevik.Destination.CommonControls.Components.IconWithTooltip secretKeyIconTooltipWarn;
        private System.Windows.Forms.Label AccessKeyLabel;
        private System.Windows.Forms.Label SecretKeyLabel;
        private System.Windows.Forms.TextBox accessKeyTextBox;
        private System.Windows.Forms.TextBox secretKeyTextBox;
        private Net.Tortevik.Destination.CommonControls.Configuration.CleanupConfigControl cleanupConfigControl1;
        private Net.Tortevik.Destination.CommonControls.Components.IconWithTooltip bucketKeyIconTooltipWarn;
        private Net.Tortevik.Destination.CommonControls.Components.IconWithTooltip accessKeyIconTooltipInfo;
        private System.Windows.Forms.TableLayoutPanel generalSettingsPanel;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel3;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel4;
        private Net.Tortevik.Destination.CommonControls.Components.IconWithTooltip secretKeyIconWithTooltip;
        private System.Windows.Forms.LinkLabel advancedSettingsLinkLabel;
        private System.Windows.Forms.GroupBox advancedSettingsGroupBox;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel5;
        private System.Windows.Forms.TableLayoutPanel advancedSettingsPanel;
        private System.Windows.Forms.Label pathLabel;
        private System.Windows.Forms.Label storageClassLabel;
        private System.Windows.Forms.ComboBox storageClassComboBox;
        private System.Windows.Forms.TextBox pathTextBox;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel6;
        private Net.Tortevik.Destination.CommonControls.Components.IconWithTooltip iconWithTooltip1;
        private System.Windows.Forms.CheckBox serverSideEncryptionCheckBox;
    }
}
