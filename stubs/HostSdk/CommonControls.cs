// Stand-in for the backup host's SDK: the configuration control contract and the shared controls
// that the plug-in's control places on itself.
using System.Windows.Forms;
using Net.Tortevik.Destination.CommonControls.Data;
using Net.Tortevik.Destination.Core;

namespace Net.Tortevik.Destination.CommonControls.Data
{
	/// <summary>
	/// The host's setting of how many backups to keep; the plug-in only hands it on.
	/// </summary>
	public class KeepInfo
	{
	}
}

namespace Net.Tortevik.Destination.CommonControls.Configuration
{
	public interface IConfigurationControl
	{
		IDestinationConfiguration Configuration { get; set; }
		IBackupDestination Destination { get; }
		void UpdateConfiguration();
		int LicenseLevel { get; set; }
	}

	/// <summary>
	/// The host's control for its clean-up (keep) settings; the stand-in only holds the value.
	/// </summary>
	public class CleanupConfigControl : UserControl
	{
		public KeepInfo KeepInfo { get; set; }
	}
}

namespace Net.Tortevik.Destination.CommonControls.Components
{
	/// <summary>
	/// An icon (its background image) that shows TooltipTitle and TooltipText as a tool tip.
	/// </summary>
	public class IconWithTooltip : Control
	{
		private readonly ToolTip _toolTip = new ToolTip { ShowAlways = true };
		private string _tooltipText;

		public string TooltipTitle
		{
			get { return _toolTip.ToolTipTitle; }
			set { _toolTip.ToolTipTitle = value; }
		}

		public string TooltipText
		{
			get { return _tooltipText; }
			set
			{
				_tooltipText = value;
				_toolTip.SetToolTip(this, value);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing) _toolTip.Dispose();
			base.Dispose(disposing);
		}
	}
}
