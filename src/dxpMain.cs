/*
 * Edits a configuration of button sets, one tab per set, and saves it to the device. Each set in
 * Configuration.ButtonSets gets its own tab holding a dxpButtonSet. A fixed '+' tab (tabAddPage)
 * always stays last and creates a new set instead of being shown. Every tab insert or removal is
 * matched by the same insert or removal in ButtonSets, so tab order equals list order.
 * reloadConfiguration rebuilds the tabs from a file or from an empty model. Saving assigns LED
 * codes, writes Program.ConfigFile and uploads it, a timer polls the device's Attached flag, and
 * closing compares the edited model with Program.Configuration to offer saving.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraTab;
using DevExpress.XtraTab.ViewInfo;
using ZalveRex.SSCXL.Panel.Controls;
using ZalveRex.SSCXL.Panel.Forms;
using ZalveRex.SSCXL.Panel.Classes;

namespace ZalveRex.SSCXL.Panel
{
	public class dxpMain : XtraForm
	{
		/// <summary>
		/// Holds the page most recently built by addButtonSet and is overwritten on every call.
		/// </summary>
		private XtraTabPage newPage;
		private System.Windows.Forms.MenuStrip menuStrip;
		private System.Windows.Forms.ToolStripMenuItem configurationToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem configureSplitSignalsToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem configurePTTDelayToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripMenuItem exitPanelToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem saveConfigurationToolStripMenuItem;
		private DevExpress.XtraTab.XtraTabControl xtraTabControl;
		private DevExpress.XtraTab.XtraTabPage tabAddPage;
		private DevExpress.XtraEditors.LabelControl labelControl;
		private System.Windows.Forms.ToolStripMenuItem connectionToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem uSBConnectionToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem tCPIPConnectionToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem statusToolStrip;
		/// <summary>
		/// Its Tag holds the last Attached value seen, so the status text is rewritten only when
		/// that value changes.
		/// </summary>
		private System.Windows.Forms.Timer USBTimer;
		private System.Windows.Forms.ToolStripMenuItem newToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem openToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem saveAsToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem bandReportToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem report6mToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem report10mToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem report12mToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem report15mToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem report17mToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem report20mToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem report30mToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem report40mToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem report80mToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem report160mToolStripMenuItem;
		private System.Windows.Forms.OpenFileDialog openFileDialog;
		private System.Windows.Forms.SaveFileDialog saveFileDialog;
		private System.Windows.Forms.ToolStripMenuItem downloadXMLToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
		private System.Windows.Forms.ToolStripMenuItem flexRadioSystemsToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem report60mToolStripMenuItem;
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// The model being edited. dxpMain_FormClosing compares it with Program.Configuration to
		/// detect unsaved edits.
		/// </summary>
		public Configuration Configuration
		{
			get;
			set;
		}
		/// <summary>
		/// True while reloadConfiguration rebuilds the tabs, so that SelectedPageChanged does not
		/// reset the preview for each page being added.
		/// </summary>
		public bool SkipPreview
		{
			get;
			private set;
		}

		public dxpMain()
		{
			this.InitializeComponent();
			this.Icon = Properties.Resources.connect;
			// Tag must hold a bool before the timer starts, because USBTimer_Tick casts it;
			// starting at false means an attached device updates the status on the first tick.
			this.USBTimer.Tag = false;
			this.USBTimer.Enabled = true;
			this.reloadConfiguration(Program.ConfigFile, true);
			// Any Connection value other than "TCP" is shown as USB.
			if (Program.Configuration.Connection == "TCP")
			{
				this.uSBConnectionToolStripMenuItem.Checked = false;
				this.tCPIPConnectionToolStripMenuItem.Checked = true;
				return;
			}
			this.uSBConnectionToolStripMenuItem.Checked = true;
			this.tCPIPConnectionToolStripMenuItem.Checked = false;
		}
		/// <summary>
		/// Pass null for an empty model. With boot true, the preview window is closed and previews
		/// are suppressed during the rebuild. SkipPreview is cleared at the end whatever boot was.
		/// </summary>
		public void reloadConfiguration(string fileName, bool boot = true)
		{
			this.SuspendLayout();
			if(boot)
			{
				this.SkipPreview = true;
				if(Program.PreviewWindow != null)
				{
					Program.PreviewWindow.CanClose = true;
					Program.PreviewWindow.Close();
				}
			}
			// The '+' page is always last, so removing index 0 until one page remains strips every
			// set's page and keeps the '+' page.
			while(this.xtraTabControl.TabPages.Count > 1)
			{
				this.xtraTabControl.TabPages.RemoveAt(0);
			}
			if(fileName == null)
			{
				this.Configuration = new Configuration{
					ButtonSets = new List<Configuration.ButtonSet>(),
					SplitSignals = new List<Configuration.SplitSignal>()
				};
			}
			else
			{
				this.Configuration = Configuration.Load(fileName);
			}
			foreach(var buttonSet in this.Configuration.ButtonSets)
			{
				// Boot mode inserts each page just before the '+' page, which keeps file order,
				// and selects the first page.
				this.addButtonSet(buttonSet, true);
			}
			this.SkipPreview = false;
			this.ResumeLayout();
		}

		/// <summary>
		/// Shows a hand cursor only while the pointer is over the '+' header.
		/// </summary>
		private void xtraTabControl_MouseMove(object sender, MouseEventArgs e)
		{
			XtraTabHitInfo hitInfo = this.xtraTabControl.CalcHitInfo(new Point(e.X, e.Y));
			if(hitInfo.HitTest == XtraTabHitTest.PageHeader && hitInfo.Page == this.tabAddPage)
			{
				this.xtraTabControl.Cursor = Cursors.Hand;
				return;
			}
			this.xtraTabControl.Cursor = Cursors.Default;
		}
		private void xtraTabControl_MouseLeave(object sender, EventArgs e)
		{
			this.xtraTabControl.Cursor = Cursors.Default;
		}

		/// <summary>
		/// With no sets, the '+' page is already selected, so clicking its header raises no page
		/// change; this handler covers that one case.
		/// </summary>
		private void xtraTabControl_MouseClick(object sender, MouseEventArgs e)
		{
			XtraTabHitInfo hitInfo = this.xtraTabControl.CalcHitInfo(new Point(e.X, e.Y));
			if(hitInfo.HitTest == XtraTabHitTest.PageHeader && hitInfo.Page == this.tabAddPage && this.xtraTabControl.TabPages.Count == 1)
			{
				this.newButtonSet();
			}
		}
		/// <summary>
		/// Inserts the new set into the list at the same index that addButtonSet will use for its
		/// tab. For example, with tabs [A, B, +] and B selected at index 1, the set goes to index
		/// 2, just before '+'.
		/// </summary>
		private void newButtonSet()
		{
			Configuration.ButtonSet buttonSet = new Configuration.ButtonSet{
				Name = "New button set",
				Active = true,
				Orientation = true,
				Position = "Top",
				Size = 1M,
				Groups = new List<Configuration.ButtonGroup>()
			};
			this.Configuration.ButtonSets.Insert(
				(this.xtraTabControl.TabPages.Count() == 1) ? 0 : (this.xtraTabControl.TabPages.IndexOf(this.xtraTabControl.SelectedTabPage) + 1),
				buttonSet
				);
			this.addButtonSet(buttonSet, false);
		}
		/// <summary>
		/// Choosing '+' from a set's tab creates a set and cancels the switch; addButtonSet selects
		/// the new tab instead.
		/// </summary>
		private void xtraTabControl_SelectedPageChanging(object sender, TabPageChangingEventArgs e)
		{
			if(e.Page == this.tabAddPage && e.PrevPage != this.tabAddPage)
			{
				this.newButtonSet();
				e.Cancel = true;
			}
		}
		/// <summary>
		/// The page's Tag keeps a reference to the set, which the close handler uses to find it in
		/// the list. Index rule: 0 when only '+' exists; Count-1 (just before '+') when booting;
		/// otherwise right after the selected tab.
		/// </summary>
		private void addButtonSet(Configuration.ButtonSet buttonSet, bool boot = false)
		{
			this.newPage = new XtraTabPage{
				ShowCloseButton = DevExpress.Utils.DefaultBoolean.True,
				Text = buttonSet.Name,
				Tag = buttonSet
			};
			this.newPage.Controls.Add(new dxpButtonSet(buttonSet){Dock = DockStyle.Fill});
			this.xtraTabControl.TabPages.Insert(
				(this.xtraTabControl.TabPages.Count() == 1) ? 0 : (boot ? (this.xtraTabControl.TabPages.Count - 1) : (this.xtraTabControl.TabPages.IndexOf(this.xtraTabControl.SelectedTabPage) + 1)),
				this.newPage
				);
			if(boot)
				this.xtraTabControl.SelectedTabPage = this.xtraTabControl.TabPages[0];
			else
				this.xtraTabControl.SelectedTabPage = this.newPage;

			// Controls[0] is the dxpButtonSet added above.
			this.newPage.Controls[0].Focus();
		}
		private void xtraTabControl_CloseButtonClick(object sender, EventArgs e)
		{
			if(MessageBox.Show("Are you sure you want to remove this button set?", "Button set removal", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
			{
				// The clicked page's set is removed from the model by its reference in Tag, then
				// its page is removed, so the list and the tabs stay in step.
				XtraTabPage page = (XtraTabPage)((ClosePageButtonEventArgs)e).Page;
				this.Configuration.ButtonSets.RemoveAll(it => it == page.Tag);
				this.xtraTabControl.TabPages.Remove(page);
			}
		}

		/// <summary>
		/// Validate commits any pending editor values into the model before LED codes are assigned
		/// and the file is written.
		/// </summary>
		private void saveConfigurationToolStripMenuItem_Click(object sender, EventArgs e)
		{
			this.Validate();
			this.ValidateChildren(ValidationConstraints.Visible);
			List<string> bandRpts = new List<string>();
			object[] leds = new object[12];
			for(int i=0;i<12;i++) leds[i] = new ArrayList();
			foreach(var buttonSet in this.Configuration.ButtonSets)
			{
				foreach(var group in buttonSet.Groups)
				{
					foreach(var button in group.Buttons.Where((it) => it.Active == true && it.IsValid == true))
					{
						// Only active, valid buttons whose LED is null, empty, or does not start
						// with '0', '1' or '2' get a generated code.
						if(button.LED == null || button.LED == "" || (button.LED[0] != '0' && button.LED[0] != '1' && button.LED[0] != '2'))
						{
							string band = group.Bands;
							// The band's enum value, minus one, indexes the twelve per-band lists.
							// The slot is the next free one in the fullest of the group's bands.
							ArrayList[] lists = group.BandsArr.Select(it => (ArrayList)leds[(int)Enum.Parse(typeof(Configuration.Band), "Band" + it) - 1]).ToArray();
							ArrayList arr = lists.OrderBy(it => it.Count).Last();
							// Five slots per tens digit, starting at 3: a count of 0 gives "30", 4
							// gives "34", 5 gives "40" and 7 gives "42".
							int tens = (arr.Count / 5) + 3;
							int units = arr.Count % 5;
							button.LED = tens.ToString() + units.ToString();
							bandRpts.Add(band + " " + button.LED + " " + button.Name);
							// Every band of the group counts past this slot, so no two buttons of a
							// band share it.
							int next = arr.Count + 1;
							foreach(ArrayList list in lists)
								while(list.Count < next) list.Add(0);
						}
					}
				}
			}
			// Save's result becomes Program.Configuration, which the closing check compares
			// against. If UploadToDevice returns false, nothing more happens here, although the
			// file is already written.
			Program.Configuration = this.Configuration.Save(Program.ConfigFile);
			if(Program.SSCXLDevice.UploadToDevice(Program.Configuration))
			{
				this.BringToFront();
				if(Program.SSCXLDevice.Attached)
				{
					// Closing runs dxpMain_FormClosing and then dxpMain_FormClosed before the band
					// is applied again.
					this.Close();
					Program.ChangeBand(Program.DeviceStatus.Band, true);
				}
				else
					MessageBox.Show("Configuration saved!", "Configuration", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
		}
		/// <summary>
		/// Closes the preview, clears Program.MainWindow so other handlers stop using this form,
		/// and calls Program.ShowButtons.
		/// </summary>
		private void dxpMain_FormClosed(object sender, FormClosedEventArgs e)
		{
			if(Program.PreviewWindow != null)
			{
				Program.PreviewWindow.CanClose = true;
				Program.PreviewWindow.Close();
			}
			Program.MainWindow = null;
			Program.ShowButtons();
		}
		/// <summary>
		/// While not reloading, selecting a set's tab resets that set's preview, and selecting '+'
		/// closes the preview window.
		/// </summary>
		private void xtraTabControl_SelectedPageChanged(object sender, TabPageChangedEventArgs e)
		{
			if(this.SkipPreview == false)
			{
				if(e.Page != this.tabAddPage && Program.MainWindow != null)
				{
					(e.Page.Controls[0] as dxpButtonSet).ResetPreview();
				}
				else if(e.Page == this.tabAddPage && Program.PreviewWindow != null)
				{
					Program.PreviewWindow.CanClose = true;
					Program.PreviewWindow.Close();
				}
			}
		}
		/// <summary>
		/// On first display, shows the preview of the selected set; nothing is done when '+' is
		/// selected because there are no sets.
		/// </summary>
		protected override void OnShown(EventArgs e)
		{
			if(this.xtraTabControl.SelectedTabPage != this.tabAddPage)
			{
				(this.xtraTabControl.SelectedTabPage.Controls[0] as dxpButtonSet).ResetPreview();
			}
		}

		protected override void OnActivated(EventArgs e)
		{
			base.OnActivated(e);
			// Activation re-docks the preview, because another window may have moved it.
			dxpMain_LocationChanged(null, null);
		}
		/// <summary>
		/// Docks the preview to the right edge of Program.MainWindow when the set's Orientation is
		/// true, otherwise below it. The -1 makes the windows overlap by one pixel.
		/// </summary>
		internal void dxpMain_LocationChanged(object sender, EventArgs e)
		{
			if(Program.PreviewWindow != null)
			{
				if(Program.PreviewWindow.ButtonGroup.Parent.Orientation)
					Program.PreviewWindow.MoveTo(Program.MainWindow.Left + Program.MainWindow.Size.Width - 1, Program.MainWindow.Top);
				else
					Program.PreviewWindow.MoveTo(Program.MainWindow.Left, Program.MainWindow.Top + Program.MainWindow.Height - 1);
			}
		}

		private void configurePTTDelayToolStripMenuItem_Click(object sender, EventArgs e)
		{
			using(dxpDeviceSettings dialog = new dxpDeviceSettings())
				dialog.ShowDialog();
		}
		/// <summary>
		/// Device Settings is enabled only while a USB device is attached, and this is rechecked on
		/// every tick.
		/// </summary>
		private void USBTimer_Tick(object sender, EventArgs e)
		{
			if((bool)this.USBTimer.Tag != Program.SSCXLDevice.Attached)
			{
				this.USBTimer.Tag = Program.SSCXLDevice.Attached;
				this.statusToolStrip.Text = Program.SSCXLDevice.Attached ? "CONNECTED" : "NOT CONNECTED";
			}
			this.configurePTTDelayToolStripMenuItem.Enabled = (Program.SSCXLDevice.Attached && Program.SSCXLDevice is DeviceUSB);
		}
		/// <summary>
		/// Compares the saved model with the edited one set by set, group by group and button by
		/// button, using Equals and list counts. Any difference in count or content marks the model
		/// as changed.
		/// </summary>
		private void dxpMain_FormClosing(object sender, FormClosingEventArgs e)
		{
			bool unchanged = true;
			if(Program.Configuration.ButtonSets.Count == this.Configuration.ButtonSets.Count)
			{
				int i = 0;
				foreach(var buttonSet in Program.Configuration.ButtonSets)
				{
					var compareSet = this.Configuration.ButtonSets[i];
					if(buttonSet.Equals(compareSet) == false)
					{
						unchanged = false;
						// A break in an inner loop only leaves that loop, but unchanged stays
						// false, so the result still holds.
						break;
					}
					if(buttonSet.Groups.Count == compareSet.Groups.Count)
					{
						int j = 0;
						foreach(var group in buttonSet.Groups)
						{
							var compareGroup = compareSet.Groups[j];
							if(group.Equals(compareGroup) == false)
							{
								unchanged = false;
								break;
							}
							if(group.Buttons.Count == compareGroup.Buttons.Count)
							{
								int k = 0;
								foreach(var button in group.Buttons)
								{
									if(button.Equals(compareGroup.Buttons[k]) == false)
									{
										unchanged = false;
										break;
									}
									k++;
								}
							}
							else
							{
								unchanged = false;
								break;
							}
							j++;
						}
					}
					else
					{
						unchanged = false;
						break;
					}
					i++;
				}
			}
			else
				unchanged = false;
			if(unchanged == false)
			{
				switch(MessageBox.Show("Configuration has been changes.\nDo you want to save changes ?", "Configuration changed", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question))
				{
				case DialogResult.Yes:
					// The current close is cancelled; when the device is attached, the save
					// handler closes the window itself after a successful upload.
					this.saveConfigurationToolStripMenuItem.PerformClick();
					e.Cancel = true;
					break;
				case DialogResult.No:
					break;
				case DialogResult.Cancel:
					e.Cancel = true;
					break;
				}
			}
		}
		/// <summary>
		/// The clicked item's Tag ("USB" or "TCP") selects the transport. Choosing TCP requires the
		/// settings dialog to return OK, otherwise nothing changes.
		/// </summary>
		private void ConnectionToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if((((ToolStripMenuItem)sender).Tag).ToString() == "TCP")
			{
				using(dxpTCPConnection dialog = new dxpTCPConnection())
					if(dialog.ShowDialog() != DialogResult.OK)
						return;
			}
			Program.Configuration.Connection = ((ToolStripMenuItem)sender).Tag.ToString();
			if(Program.Configuration.Connection == "TCP")
			{
				// IP and port are read back from Program.Registry. The cast to int throws if the
				// stored port is not an int.
				Program.Configuration.TCP_IP = (string)Program.Registry.GetValue("TCP_IP");
				Program.Configuration.TCP_Port = (int)Program.Registry.GetValue("TCP_Port");
				// The old device is stopped before it is replaced, for both transports.
				Program.SSCXLDevice.StopConnection();
				Program.SSCXLDevice = new DeviceTCP();
				this.uSBConnectionToolStripMenuItem.Checked = false;
				this.tCPIPConnectionToolStripMenuItem.Checked = true;
			}
			else
			{
				Program.SSCXLDevice.StopConnection();
				Program.SSCXLDevice = new DeviceUSB();
				this.uSBConnectionToolStripMenuItem.Checked = true;
				this.tCPIPConnectionToolStripMenuItem.Checked = false;
			}
			// Stores the chosen transport under "Connection" in Program.Registry.
			Program.Registry.SetValue("Connection", Program.Configuration.Connection);
		}

		private void configureSplitSignalsToolStripMenuItem_Click(object sender, EventArgs e)
		{
			using(dxpSplitSignals dialog = new dxpSplitSignals(this.Configuration))
				dialog.ShowDialog();
		}

		/// <summary>
		/// The clicked item's Text, such as "20m", is the band name. Groups tagged for that band or
		/// "NONE" are included, and a set is listed if any of its groups qualifies. Size 1 reads
		/// NORMAL, below 1 SMALL and above 1 LARGE.
		/// </summary>
		private void reportBandToolStripMenuItem_Click(object sender, EventArgs e)
		{
			this.Validate();
			this.ValidateChildren(ValidationConstraints.Visible);
			var strs = new List<string>();
			var band = ((ToolStripMenuItem)sender).Text;
			strs.Add("BAND " + band);
			strs.Add("");
			foreach(var set in this.Configuration.ButtonSets.Where((it) => it.Groups.Any((itt) => itt.BandsArr.Contains(band) || itt.BandsArr.Contains("NONE"))))
			{
				strs.Add(string.Format("GROUP: {0} - Orientation {1}, Header position {2}, Panel size {3}", set.Name, set.Orientation ? "HORIZONTAL" : "VERTICAL", set.Position.ToUpper(), set.Size == 1 ? "NORMAL" : (set.Size < 1 ? "SMALL" : "LARGE")));
				foreach(var button in set.Groups.Where((it) => it.BandsArr.Contains(band) || it.BandsArr.Contains("NONE")).SelectMany((it) => it.Buttons))
				{
					string str = button.Name + " - ";
					if(button.WinCmd != null)
						str += "Windows Key '" + button.WinCmd + "', ";
					if(button.KeyCmd != null)
						str += "Keyboard Key '" + button.KeyCmd + "', ";
					if(button.LEDName != null)
						str += "LED " + button.LEDName + ", ";
					if(button.ToggleTrack != 0)
						str += "Toggle, ";
					if(button.PTTTack != 0)
						str += "PTT Track, ";
					// Trim drops the trailing space and TrimEnd the comma, so "Mute - LED 3, "
					// becomes "Mute - LED 3".
					strs.Add(str.Trim().TrimEnd(','));
				}
				strs.Add("");
				strs.Add("");
			}
			NotepadHelper.ShowMessage(string.Join(Environment.NewLine, strs), band + " Band report");
		}

		/// <summary>
		/// Clears every tab and starts from an empty model; nothing is written to disk.
		/// </summary>
		private void newToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if(MessageBox.Show("Confirm reseting configuration ?\n\nNote: You must save current configuration to reuse it later!", "New configuration", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
				this.reloadConfiguration(null, true);
		}

		private void openToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if(this.openFileDialog.ShowDialog() == DialogResult.OK)
			{
				this.reloadConfiguration(this.openFileDialog.FileName, true);
				// reloadConfiguration selects the first page while SkipPreview is true, so the
				// handler is called again to show that set's preview.
				if(this.xtraTabControl.TabPages.Count() > 1)
					this.xtraTabControl_SelectedPageChanged(this.xtraTabControl, new TabPageChangingEventArgs(null, this.xtraTabControl.TabPages.First()));
			}
		}

		/// <summary>
		/// Only writes the file; this handler neither uploads nor reassigns Program.Configuration.
		/// </summary>
		private void saveAsToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if(this.saveFileDialog.ShowDialog() == DialogResult.OK)
			{
				this.Configuration.Save(this.saveFileDialog.FileName);
			}
		}

		private void downloadXMLToolStripMenuItem_Click(object sender, EventArgs e)
		{
			Program.downloadConfigurationFromDevice();
		}

		private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
		{
			dxpAbout about;
			// The static dxpAbout.Form is set to the instance before it is shown.
			dxpAbout.Form = about = new dxpAbout();
			about.ShowDialog();
			about.Dispose();
		}

		private void flexRadioSystemsToolStripMenuItem_Click(object sender, EventArgs e)
		{
			using(dxpSetFlex dialog = new dxpSetFlex())
				dialog.ShowDialog();
		}

		/// <summary>
		/// Disposes the designer container, which owns USBTimer.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the menus and tab control. tabAddPage starts as the only page and is selected.
		/// Every band report item shares one handler that reads its Text. The USB and TCP items
		/// carry the Tag values that ConnectionToolStripMenuItem_Click uses. The timer interval is
		/// left at its default.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(dxpMain));
			this.menuStrip = new System.Windows.Forms.MenuStrip();
			this.configurationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.configurePTTDelayToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.configureSplitSignalsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.newToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.saveConfigurationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.saveAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.downloadXMLToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.bandReportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.report6mToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.report10mToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.report12mToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.report15mToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.report17mToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.report20mToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.report30mToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.report40mToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.report80mToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.report160mToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.connectionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.uSBConnectionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.tCPIPConnectionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.flexRadioSystemsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.statusToolStrip = new System.Windows.Forms.ToolStripMenuItem();
			this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.exitPanelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.xtraTabControl = new DevExpress.XtraTab.XtraTabControl();
			this.tabAddPage = new DevExpress.XtraTab.XtraTabPage();
			this.labelControl = new DevExpress.XtraEditors.LabelControl();
			this.USBTimer = new System.Windows.Forms.Timer(this.components);
			this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
			this.report60mToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.menuStrip.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.xtraTabControl)).BeginInit();
			this.xtraTabControl.SuspendLayout();
			this.tabAddPage.SuspendLayout();
			this.SuspendLayout();
			// 
			// menuStrip
			// 
			this.menuStrip.BackColor = System.Drawing.Color.White;
			this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.configurationToolStripMenuItem,
				this.connectionToolStripMenuItem,
				this.statusToolStrip,
				this.helpToolStripMenuItem});
			this.menuStrip.Location = new System.Drawing.Point(0, 0);
			this.menuStrip.Name = "menuStrip";
			this.menuStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
			this.menuStrip.Size = new System.Drawing.Size(664, 24);
			this.menuStrip.TabIndex = 0;
			this.menuStrip.Text = "menuStrip1";
			// 
			// configurationToolStripMenuItem
			// 
			this.configurationToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.configurePTTDelayToolStripMenuItem,
				this.configureSplitSignalsToolStripMenuItem,
				this.toolStripSeparator1,
				this.newToolStripMenuItem,
				this.openToolStripMenuItem,
				this.saveConfigurationToolStripMenuItem,
				this.saveAsToolStripMenuItem,
				this.downloadXMLToolStripMenuItem,
				this.toolStripSeparator2,
				this.bandReportToolStripMenuItem});
			this.configurationToolStripMenuItem.Name = "configurationToolStripMenuItem";
			this.configurationToolStripMenuItem.Size = new System.Drawing.Size(93, 20);
			this.configurationToolStripMenuItem.Text = "&Configuration";
			// 
			// configurePTTDelayToolStripMenuItem
			// 
			this.configurePTTDelayToolStripMenuItem.Enabled = false;
			this.configurePTTDelayToolStripMenuItem.Image = Properties.Resources.icon_config;
			this.configurePTTDelayToolStripMenuItem.Name = "configurePTTDelayToolStripMenuItem";
			this.configurePTTDelayToolStripMenuItem.Size = new System.Drawing.Size(280, 22);
			this.configurePTTDelayToolStripMenuItem.Text = "&Device Settings";
			this.configurePTTDelayToolStripMenuItem.Click += new System.EventHandler(this.configurePTTDelayToolStripMenuItem_Click);
			// 
			// configureSplitSignalsToolStripMenuItem
			// 
			this.configureSplitSignalsToolStripMenuItem.Image = Properties.Resources.icon_antenna;
			this.configureSplitSignalsToolStripMenuItem.Name = "configureSplitSignalsToolStripMenuItem";
			this.configureSplitSignalsToolStripMenuItem.Size = new System.Drawing.Size(280, 22);
			this.configureSplitSignalsToolStripMenuItem.Text = "&Split Signals";
			this.configureSplitSignalsToolStripMenuItem.Click += new System.EventHandler(this.configureSplitSignalsToolStripMenuItem_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(277, 6);
			// 
			// newToolStripMenuItem
			// 
			this.newToolStripMenuItem.Image = Properties.Resources.icon_new;
			this.newToolStripMenuItem.Name = "newToolStripMenuItem";
			this.newToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.N)));
			this.newToolStripMenuItem.Size = new System.Drawing.Size(280, 22);
			this.newToolStripMenuItem.Text = "&New Configuration";
			this.newToolStripMenuItem.Click += new System.EventHandler(this.newToolStripMenuItem_Click);
			// 
			// openToolStripMenuItem
			// 
			this.openToolStripMenuItem.Image = Properties.Resources.icon_open;
			this.openToolStripMenuItem.Name = "openToolStripMenuItem";
			this.openToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O)));
			this.openToolStripMenuItem.Size = new System.Drawing.Size(280, 22);
			this.openToolStripMenuItem.Text = "&Open Configuration";
			this.openToolStripMenuItem.Click += new System.EventHandler(this.openToolStripMenuItem_Click);
			// 
			// saveConfigurationToolStripMenuItem
			// 
			this.saveConfigurationToolStripMenuItem.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
			this.saveConfigurationToolStripMenuItem.Image = Properties.Resources.icon_save;
			this.saveConfigurationToolStripMenuItem.Name = "saveConfigurationToolStripMenuItem";
			this.saveConfigurationToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
			this.saveConfigurationToolStripMenuItem.Size = new System.Drawing.Size(280, 22);
			this.saveConfigurationToolStripMenuItem.Text = "&Save && Upload";
			this.saveConfigurationToolStripMenuItem.Click += new System.EventHandler(this.saveConfigurationToolStripMenuItem_Click);
			// 
			// saveAsToolStripMenuItem
			// 
			this.saveAsToolStripMenuItem.Image = Properties.Resources.icon_save;
			this.saveAsToolStripMenuItem.Name = "saveAsToolStripMenuItem";
			this.saveAsToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Alt) | System.Windows.Forms.Keys.S)));
			this.saveAsToolStripMenuItem.Size = new System.Drawing.Size(280, 22);
			this.saveAsToolStripMenuItem.Text = "Save &Configuration As...";
			this.saveAsToolStripMenuItem.Click += new System.EventHandler(this.saveAsToolStripMenuItem_Click);
			// 
			// downloadXMLToolStripMenuItem
			// 
			this.downloadXMLToolStripMenuItem.Image = Properties.Resources.icon_upload;
			this.downloadXMLToolStripMenuItem.Name = "downloadXMLToolStripMenuItem";
			this.downloadXMLToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.G)));
			this.downloadXMLToolStripMenuItem.Size = new System.Drawing.Size(280, 22);
			this.downloadXMLToolStripMenuItem.Text = "&Get Configuration From Device";
			this.downloadXMLToolStripMenuItem.Click += new System.EventHandler(this.downloadXMLToolStripMenuItem_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(277, 6);
			// 
			// bandReportToolStripMenuItem
			// 
			this.bandReportToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.report6mToolStripMenuItem,
				this.report10mToolStripMenuItem,
				this.report12mToolStripMenuItem,
				this.report15mToolStripMenuItem,
				this.report17mToolStripMenuItem,
				this.report20mToolStripMenuItem,
				this.report30mToolStripMenuItem,
				this.report40mToolStripMenuItem,
				this.report60mToolStripMenuItem,
				this.report80mToolStripMenuItem,
				this.report160mToolStripMenuItem});
			this.bandReportToolStripMenuItem.Image = Properties.Resources.icon_report;
			this.bandReportToolStripMenuItem.Name = "bandReportToolStripMenuItem";
			this.bandReportToolStripMenuItem.Size = new System.Drawing.Size(280, 22);
			this.bandReportToolStripMenuItem.Text = "Export Band Report (Notepad)";
			// 
			// report6mToolStripMenuItem
			// 
			this.report6mToolStripMenuItem.Name = "report6mToolStripMenuItem";
			this.report6mToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
			this.report6mToolStripMenuItem.Text = "6m";
			this.report6mToolStripMenuItem.Click += new System.EventHandler(this.reportBandToolStripMenuItem_Click);
			// 
			// report10mToolStripMenuItem
			// 
			this.report10mToolStripMenuItem.Name = "report10mToolStripMenuItem";
			this.report10mToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
			this.report10mToolStripMenuItem.Text = "10m";
			this.report10mToolStripMenuItem.Click += new System.EventHandler(this.reportBandToolStripMenuItem_Click);
			// 
			// report12mToolStripMenuItem
			// 
			this.report12mToolStripMenuItem.Name = "report12mToolStripMenuItem";
			this.report12mToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
			this.report12mToolStripMenuItem.Text = "12m";
			this.report12mToolStripMenuItem.Click += new System.EventHandler(this.reportBandToolStripMenuItem_Click);
			// 
			// report15mToolStripMenuItem
			// 
			this.report15mToolStripMenuItem.Name = "report15mToolStripMenuItem";
			this.report15mToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
			this.report15mToolStripMenuItem.Text = "15m";
			this.report15mToolStripMenuItem.Click += new System.EventHandler(this.reportBandToolStripMenuItem_Click);
			// 
			// report17mToolStripMenuItem
			// 
			this.report17mToolStripMenuItem.Name = "report17mToolStripMenuItem";
			this.report17mToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
			this.report17mToolStripMenuItem.Text = "17m";
			this.report17mToolStripMenuItem.Click += new System.EventHandler(this.reportBandToolStripMenuItem_Click);
			// 
			// report20mToolStripMenuItem
			// 
			this.report20mToolStripMenuItem.Name = "report20mToolStripMenuItem";
			this.report20mToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
			this.report20mToolStripMenuItem.Text = "20m";
			this.report20mToolStripMenuItem.Click += new System.EventHandler(this.reportBandToolStripMenuItem_Click);
			// 
			// report30mToolStripMenuItem
			// 
			this.report30mToolStripMenuItem.Name = "report30mToolStripMenuItem";
			this.report30mToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
			this.report30mToolStripMenuItem.Text = "30m";
			this.report30mToolStripMenuItem.Click += new System.EventHandler(this.reportBandToolStripMenuItem_Click);
			// 
			// report40mToolStripMenuItem
			// 
			this.report40mToolStripMenuItem.Name = "report40mToolStripMenuItem";
			this.report40mToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
			this.report40mToolStripMenuItem.Text = "40m";
			this.report40mToolStripMenuItem.Click += new System.EventHandler(this.reportBandToolStripMenuItem_Click);
			// 
			// report80mToolStripMenuItem
			// 
			this.report80mToolStripMenuItem.Name = "report80mToolStripMenuItem";
			this.report80mToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
			this.report80mToolStripMenuItem.Text = "80m";
			this.report80mToolStripMenuItem.Click += new System.EventHandler(this.reportBandToolStripMenuItem_Click);
			// 
			// report160mToolStripMenuItem
			// 
			this.report160mToolStripMenuItem.Name = "report160mToolStripMenuItem";
			this.report160mToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
			this.report160mToolStripMenuItem.Text = "160m";
			this.report160mToolStripMenuItem.Click += new System.EventHandler(this.reportBandToolStripMenuItem_Click);
			// 
			// connectionToolStripMenuItem
			// 
			this.connectionToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.uSBConnectionToolStripMenuItem,
				this.tCPIPConnectionToolStripMenuItem,
				this.toolStripSeparator3,
				this.flexRadioSystemsToolStripMenuItem});
			this.connectionToolStripMenuItem.Name = "connectionToolStripMenuItem";
			this.connectionToolStripMenuItem.Size = new System.Drawing.Size(81, 20);
			this.connectionToolStripMenuItem.Text = "Connection";
			// 
			// uSBConnectionToolStripMenuItem
			// 
			this.uSBConnectionToolStripMenuItem.Image = Properties.Resources.icon_usb;
			this.uSBConnectionToolStripMenuItem.Name = "uSBConnectionToolStripMenuItem";
			this.uSBConnectionToolStripMenuItem.Size = new System.Drawing.Size(176, 22);
			this.uSBConnectionToolStripMenuItem.Tag = "USB";
			this.uSBConnectionToolStripMenuItem.Text = "USB Connection";
			this.uSBConnectionToolStripMenuItem.Click += new System.EventHandler(this.ConnectionToolStripMenuItem_Click);
			// 
			// tCPIPConnectionToolStripMenuItem
			// 
			this.tCPIPConnectionToolStripMenuItem.Image = Properties.Resources.icon_tcp;
			this.tCPIPConnectionToolStripMenuItem.Name = "tCPIPConnectionToolStripMenuItem";
			this.tCPIPConnectionToolStripMenuItem.Size = new System.Drawing.Size(176, 22);
			this.tCPIPConnectionToolStripMenuItem.Tag = "TCP";
			this.tCPIPConnectionToolStripMenuItem.Text = "TCP/IP Connection";
			this.tCPIPConnectionToolStripMenuItem.Click += new System.EventHandler(this.ConnectionToolStripMenuItem_Click);
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			this.toolStripSeparator3.Size = new System.Drawing.Size(173, 6);
			// 
			// flexRadioSystemsToolStripMenuItem
			// 
			this.flexRadioSystemsToolStripMenuItem.Image = Properties.Resources.icon_flex;
			this.flexRadioSystemsToolStripMenuItem.Name = "flexRadioSystemsToolStripMenuItem";
			this.flexRadioSystemsToolStripMenuItem.Size = new System.Drawing.Size(176, 22);
			this.flexRadioSystemsToolStripMenuItem.Text = "FlexRadio Systems";
			this.flexRadioSystemsToolStripMenuItem.Click += new System.EventHandler(this.flexRadioSystemsToolStripMenuItem_Click);
			// 
			// statusToolStrip
			// 
			this.statusToolStrip.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.statusToolStrip.Enabled = false;
			this.statusToolStrip.Name = "statusToolStrip";
			this.statusToolStrip.Size = new System.Drawing.Size(117, 20);
			this.statusToolStrip.Text = "NOT CONNECTED";
			// 
			// helpToolStripMenuItem
			// 
			this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.aboutToolStripMenuItem});
			this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
			this.helpToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
			this.helpToolStripMenuItem.Text = "&Help";
			// 
			// aboutToolStripMenuItem
			// 
			this.aboutToolStripMenuItem.Image = Properties.Resources.icon_about1;
			this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
			this.aboutToolStripMenuItem.Size = new System.Drawing.Size(107, 22);
			this.aboutToolStripMenuItem.Text = "&About";
			this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
			// 
			// exitPanelToolStripMenuItem
			// 
			this.exitPanelToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("exitPanelToolStripMenuItem.Image")));
			this.exitPanelToolStripMenuItem.Name = "exitPanelToolStripMenuItem";
			this.exitPanelToolStripMenuItem.Size = new System.Drawing.Size(175, 22);
			this.exitPanelToolStripMenuItem.Text = "&Exit Panel";
			this.exitPanelToolStripMenuItem.Visible = false;
			// 
			// xtraTabControl
			// 
			this.xtraTabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.xtraTabControl.ClosePageButtonShowMode = DevExpress.XtraTab.ClosePageButtonShowMode.InActiveTabPageHeaderAndOnMouseHover;
			this.xtraTabControl.Location = new System.Drawing.Point(12, 27);
			this.xtraTabControl.Name = "xtraTabControl";
			this.xtraTabControl.SelectedTabPage = this.tabAddPage;
			this.xtraTabControl.Size = new System.Drawing.Size(640, 523);
			this.xtraTabControl.TabIndex = 1;
			this.xtraTabControl.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
				this.tabAddPage});
			this.xtraTabControl.SelectedPageChanged += new DevExpress.XtraTab.TabPageChangedEventHandler(this.xtraTabControl_SelectedPageChanged);
			this.xtraTabControl.SelectedPageChanging += new DevExpress.XtraTab.TabPageChangingEventHandler(this.xtraTabControl_SelectedPageChanging);
			this.xtraTabControl.CloseButtonClick += new System.EventHandler(this.xtraTabControl_CloseButtonClick);
			this.xtraTabControl.MouseClick += new System.Windows.Forms.MouseEventHandler(this.xtraTabControl_MouseClick);
			this.xtraTabControl.MouseLeave += new System.EventHandler(this.xtraTabControl_MouseLeave);
			this.xtraTabControl.MouseMove += new System.Windows.Forms.MouseEventHandler(this.xtraTabControl_MouseMove);
			// 
			// tabAddPage
			// 
			this.tabAddPage.Appearance.Header.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.tabAddPage.Appearance.Header.Options.UseFont = true;
			this.tabAddPage.Appearance.HeaderActive.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.tabAddPage.Appearance.HeaderActive.Options.UseFont = true;
			this.tabAddPage.Appearance.HeaderHotTracked.Image = Properties.Resources.icon_plus;
			this.tabAddPage.Appearance.HeaderHotTracked.Options.UseImage = true;
			this.tabAddPage.Controls.Add(this.labelControl);
			this.tabAddPage.Image = Properties.Resources.icon_plus;
			this.tabAddPage.Name = "tabAddPage";
			this.tabAddPage.ShowCloseButton = DevExpress.Utils.DefaultBoolean.False;
			this.tabAddPage.Size = new System.Drawing.Size(638, 495);
			// 
			// labelControl
			// 
			this.labelControl.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.labelControl.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
			this.labelControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.labelControl.Location = new System.Drawing.Point(0, 0);
			this.labelControl.Name = "labelControl";
			this.labelControl.Size = new System.Drawing.Size(638, 495);
			this.labelControl.TabIndex = 0;
			this.labelControl.Text = "To add a new button set, please click on + header in a left corner";
			// 
			// USBTimer
			// 
			this.USBTimer.Tick += new System.EventHandler(this.USBTimer_Tick);
			// 
			// openFileDialog
			// 
			this.openFileDialog.Filter = "XML Configuration (*.xml)|*.xml";
			// 
			// saveFileDialog
			// 
			this.saveFileDialog.Filter = "XML Configuration (*.xml)|*.xml";
			// 
			// report60mToolStripMenuItem
			// 
			this.report60mToolStripMenuItem.Name = "report60mToolStripMenuItem";
			this.report60mToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
			this.report60mToolStripMenuItem.Text = "60m";
			this.report60mToolStripMenuItem.Click += new System.EventHandler(this.reportBandToolStripMenuItem_Click);
			// 
			// dxpMain
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(664, 562);
			this.Controls.Add(this.xtraTabControl);
			this.Controls.Add(this.menuStrip);
			this.DoubleBuffered = true;
			this.LookAndFeel.SkinName = "Office 2013";
			this.LookAndFeel.UseDefaultLookAndFeel = false;
			this.MainMenuStrip = this.menuStrip;
			this.MaximizeBox = false;
			this.MinimumSize = new System.Drawing.Size(672, 550);
			this.Name = "dxpMain";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "SSC XL Configuration Panel - BRATALIN Signature";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.dxpMain_FormClosing);
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.dxpMain_FormClosed);
			this.LocationChanged += new System.EventHandler(this.dxpMain_LocationChanged);
			this.menuStrip.ResumeLayout(false);
			this.menuStrip.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.xtraTabControl)).EndInit();
			this.xtraTabControl.ResumeLayout(false);
			this.tabAddPage.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
