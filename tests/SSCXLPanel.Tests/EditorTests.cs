/*
 * Drives the configuration editor (dxpMain, its set and group pages, the button rows and their
 * dialogs) by reaching private fields and handlers through the Ui helpers. Every test starts from
 * Open, which writes a fixed XML file, loads it into Program.Configuration and shows the window.
 * The assertions then check both the model objects reached through the pages and what the controls
 * show. The helpers below find a page by walking the tab controls from the window to a set and
 * from a set to a group, and find a button row by its position in the group's flow panel. Handlers
 * that show a modal dialog or question are started with Ui.Begin, and the dialog is then found or
 * answered. Dispose resets the UI after each test.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraTab;
using Xunit;
using ZalveRex.SSCXL.Panel.Controls;
using ZalveRex.SSCXL.Panel.Forms;

namespace ZalveRex.SSCXL.Panel.Tests
{
    public class EditorTests : IDisposable
    {
        /// <summary>No window with changes stays open: at exit its closing question would hang the runner.</summary>
        public void Dispose() => Ui.Reset();

        /// <summary>The configuration window over one inactive horizontal set: groups 20m, 20m+40m and 40m.</summary>
        static dxpMain Open()
        {
            Ui.Reset();
            // The fixture data feeds the warning tests. "Used" holds a key command, a Windows
            // command and LED 05 on 20m. "Same" holds LED 30 on 20m+40m. "Other" is on 40m only.
            // There is one split signal on 40m.
            File.WriteAllText(Program.ConfigFile, "<Configuration><ButtonSets><ButtonSet Name='Set' Orientation='true' Position='Top' Size='1'><Groups>"
                + "<ButtonGroup Bands='20m'><Buttons><Button Active='true' Name='Used' KeyCmdKey='116' WinCmdKey='112' WinCmdMod='6' LED='05'/><Button Active='true' Name='B'/></Buttons></ButtonGroup>"
                + "<ButtonGroup Bands='20m,40m'><Buttons><Button Active='true' Name='Same' LED='30'/></Buttons></ButtonGroup>"
                + "<ButtonGroup Bands='40m'><Buttons><Button Active='true' Name='Other'/></Buttons></ButtonGroup>"
                + "</Groups></ButtonSet></ButtonSets><SplitSignals><SplitSignal Band='40m' Line='1' RelayNo='5'/></SplitSignals></Configuration>");
            return Ui.Run(() => { Program.Configuration = Classes.Configuration.Load(Program.ConfigFile); (Program.MainWindow = new dxpMain()).Show(); return Program.MainWindow; });
        }

        static T F<T>(object owner, string field) => Ui.Get<T>(owner, field);
        static void Set<T>(object owner, string field, Action<T> edit) => Ui.Run(() => edit(F<T>(owner, field)));
        /// <summary>
        /// The main window keeps its sets in "xtraTabControl", while a set page keeps its groups in
        /// "groupsTabControl". The owner's type decides which of the two is looked up.
        /// </summary>
        static XtraTabControl Tabs(object owner) => F<XtraTabControl>(owner, owner is dxpMain ? "xtraTabControl" : "groupsTabControl");
        /// <summary>
        /// A tab page's editor is its first control. The cast goes through object so that any T can
        /// be asked for.
        /// </summary>
        static T Page<T>(object owner) => Ui.Run(() => (T)(object)Tabs(owner).SelectedTabPage.Controls[0]);
        static dxpButtonSet SetPage(dxpMain main, int group) { var set = Page<dxpButtonSet>(main); Ui.Run(() => Tabs(set).SelectedIndex = group); return set; }
        /// <summary>
        /// Selecting the special "add" page adds a new group. After one AddGroup on the fixture,
        /// the new group is Groups[3].
        /// </summary>
        static void AddGroup(dxpButtonSet set) => Set<XtraTabPage>(set, "tabAddGroupPage", it => Tabs(set).SelectedTabPage = it);
        /// <summary>
        /// Rows are counted among the dxpButton controls of the flow panel only, so i is the
        /// button's position in the group.
        /// </summary>
        static dxpButton Row(dxpButtonGroup group, int i) => Ui.Run(() => F<FlowLayoutPanel>(group, "buttonsFlowPanel").Controls.OfType<dxpButton>().ElementAt(i));
        /// <summary>
        /// Selects group tab 'group' of the first set and returns that group's first row. Group 1
        /// yields "Same" and group 2 yields "Other".
        /// </summary>
        static dxpButton Row(dxpMain main, int group) => Row(Page<dxpButtonGroup>(SetPage(main, group)), 0);
        static void Click(object owner, string button) => Ui.Invoke(F<SimpleButton>(owner, button), "OnClick", EventArgs.Empty);
        static void Call(object owner, string handler) => Ui.Invoke(owner, handler, null, EventArgs.Empty);
        static string Warning(Form dialog) => Ui.Run(() => F<LabelControl>(dialog, "warningLabel").Text);
        static Color Fore(object owner, string button) => Ui.Run(() => F<SimpleButton>(owner, button).ForeColor);

        static T Dialog<T>(object owner, string handler) where T : Form
        {
            Ui.Begin(() => Call(owner, handler));
            return Ui.Find<T>();
        }

        /// <summary>Types the path into Mono's file dialog and confirms.</summary>
        static void ChooseFile(string path, string confirm)
        {
            Form form = null;
            // Waits for the newest visible form whose type is named "DialogForm", because the file
            // dialog opens asynchronously after Begin.
            Ui.WaitFor(() => (form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.GetType().Name == "DialogForm" && f.Visible)) != null);
            Ui.Run(() =>
            {
                form.Controls.OfType<ComboBox>().First(it => it.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                // The confirm button is matched on its text with the mnemonic '&' removed, so
                // "Save" and "Open" also match "&Save" and "&Open".
                form.Controls.OfType<System.Windows.Forms.Button>().First(it => it.Text.Replace("&", "") == confirm).PerformClick();
            });
        }

        [Fact]
        public void SetEditorsChangeTheSetAndTheTabFollowsTheName()
        {
            var set = Page<dxpButtonSet>(Open());
            Set<TextEdit>(set, "nameTextEdit", it => it.Text = "Beams");
            Set<CheckEdit>(set, "activeCheckEdit", it => it.Checked = true);
            Set<ComboBox>(set, "orientationComboBox", it => it.SelectedIndex = 1);
            Set<ComboBox>(set, "positionComboBox", it => it.SelectedItem = "Left");
            Set<NumericUpDown>(set, "sizeNumericUpDown", it => it.Value = 1.2m);
            var s = set.ButtonSet;
            // Orientation index 1 reads back as false. The last value checks that the set's tab
            // text follows the new name.
            Assert.Equal(new object[] { "Beams", true, false, "Left", 1.2m, "Beams" }, new object[] { s.Name, s.Active, s.Orientation, s.Position, s.Size, Ui.Run(() => set.Parent.Text) });
        }

        [Fact]
        public void GroupsAreAddedWithBandsAndColourAndRemovedAfterTheQuestion()
        {
            var set = Page<dxpButtonSet>(Open());
            var groups = set.ButtonSet.Groups;
            AddGroup(set);
            var first = groups[3];
            // Two new groups are equal by value; the close mark must remove the selected one.
            AddGroup(set);
            // The handler is given the page that is currently selected, which is the second new
            // group. Because the two new groups are equal by value, the Assert.Same below shows
            // that the first one was kept.
            Ui.Begin(() => Ui.Invoke(set, "groupsTabControl_CloseButtonClick", null, new DevExpress.XtraTab.ViewInfo.ClosePageButtonEventArgs(Tabs(set).SelectedTabPage)));
            Assert.Equal("Are you sure you want to remove this button group?", Ui.Answer("Yes"));
            Ui.WaitFor(() => groups.Count == 4);
            Assert.Same(first, groups[3]);

            var group = Page<dxpButtonGroup>(set);
            // Ticks one band's check box and returns the group's Bands. A new group starts as
            // "NONE", becomes "20m" after the first tick and "20m,40m" after the second.
            Func<string, string> band = b => { Set<CheckEdit>(group, "band" + b + "CheckEdit", it => it.Checked = true); return first.Bands; };
            Assert.Equal(new[] { "NONE", "20m", "20m,40m" }, new[] { first.Bands, band("20m"), band("40m") });
            Set<ComboBox>(group, "colorComboBox", it => it.SelectedIndex = 3);
            // Colour index 3 is stored as ColorTemplate 3, and the group's tab shows its bands.
            // Ticking None clears the bands back to "NONE".
            Assert.Equal(new object[] { 3, "20m,40m", "NONE" }, new object[] { first.ColorTemplate, Ui.Run(() => group.Parent.Text), band("None") });
        }

        [Fact]
        public void ButtonsAreAddedNamedDeactivatedAndDeletedWithSplitFromTwoActive()
        {
            var set = Page<dxpButtonSet>(Open());
            AddGroup(set);
            var group = Page<dxpButtonGroup>(set);
            var buttons = group.ButtonGroup.Buttons;
            Func<bool> split = () => Ui.Run(() => F<SimpleButton>(group, "btnSplit").Visible);
            Action<int> off = i => Set<CheckEdit>(Row(group, i), "activeCheckBox", it => it.Checked = false);
            Call(group, "btnAdd_Click");
            // The split button shows only while two buttons are active: it is hidden with one,
            // shown after the second add, and hidden again once row 0 is turned off.
            Assert.False(split());
            Call(group, "btnAdd_Click");
            Assert.True(split() && buttons.All(it => it.Active && it.Name == "New button"));
            Set<TextEdit>(Row(group, 1), "nameTextBox", it => it.Text = "Beam");
            off(0);
            Assert.Equal(new object[] { "Beam", false, false }, new object[] { buttons[1].Name, buttons[0].Active, split() });
            // Two equal buttons: Delete on the second row removes that very button.
            Call(group, "btnAdd_Click");
            // Row 2 is turned off so that it matches row 0, which is also off. Deleting row 2 must
            // then remove that exact object, not merely the first button that equals it.
            off(2);
            var kept = buttons[0];
            Ui.Begin(() => Call(Row(group, 2), "btnDelete_Click"));
            Assert.Equal("Are you sure you want to remove this button?", Ui.Answer("Yes"));
            // The wait covers both the model list and the rows on screen, so the row's control has
            // to go as well as the button.
            Ui.WaitFor(() => buttons.Count == 2 && F<FlowLayoutPanel>(group, "buttonsFlowPanel").Controls.Count == 2);
            Assert.Same(kept, buttons[0]);
        }

        [Fact]
        public void KeysAreCapturedWarnedOnASharedBandAndCleared()
        {
            var main = Open();
            Func<dxpButton, string, Keys, string> key = (row, handler, keys) =>
            {
                var dialog = Dialog<dxpSetKey>(row, handler);
                // The key event goes straight to the dialog's KeyDown handler. The warning is read
                // before OK closes the dialog.
                Ui.Invoke(dialog, "dxpSetKey_KeyDown", dialog, new KeyEventArgs(keys));
                string warning = Warning(dialog);
                Click(dialog, "btnOK");
                return warning;
            };
            var same = Row(main, 1);
            // "Same" shares 20m with "Used". Ctrl+Shift+F1 is expected to be stored as WinCmdKey
            // 112 with WinCmdMod 6, the same pair "Used" holds, so a warning is shown.
            Assert.NotEqual("", key(same, "winCmdButton_Click", Keys.Control | Keys.Shift | Keys.F1));
            Ui.WaitFor(() => same.Button.WinCmdKey == 112 && same.Button.WinCmdMod == 6);
            var other = Row(main, 2);
            // "Other" is on 40m only, so F5 gives no warning even though "Used" on 20m stores it
            // as KeyCmdKey 116. A set key turns the button's text green.
            Assert.Equal("", key(other, "keyCmdButton_Click", Keys.F5));
            Ui.WaitFor(() => other.Button.KeyCmdKey == 116 && Fore(other, "keyCmdButton") == Color.Green);
            // Clear resets the key to 0 and KeyCmd to null, and the button text turns red.
            Click(Dialog<dxpSetKey>(other, "keyCmdButton_Click"), "btnClear");
            Ui.WaitFor(() => other.Button.KeyCmdKey == 0 && other.Button.KeyCmd == null);
            Assert.Equal(Color.Red, Fore(other, "keyCmdButton"));
        }

        [Fact]
        public void OutputsAreSetWarnedAndTurnTheButtonGreen()
        {
            var row = Row(Open(), 1);
            var b = row.Button;
            var dialog = Dialog<dxpSetOutput>(row, "outputButton_Click");
            Func<int, string> led = i => { Set<ComboBox>(dialog, "ledComboBox", it => it.SelectedIndex = i); return Warning(dialog); };
            Set<NumericUpDown>(dialog, "boardNumericUpDown", it => it.Value = 2);
            Set<CheckedListBox>(dialog, "relaysCheckedListBox", it => it.SetItemChecked(2, true));
            Click(dialog, "btnOK");
            Ui.WaitFor(() => Fore(row, "outputButton") == Color.Green);
            // An LED slot the list cannot show stays while no other LED is chosen.
            Assert.Equal(new object[] { "30", 2, 4L, 0L }, new object[] { b.LED, b.RelayBoard, b.RelayNo, b.RelayMb });

            dialog = Dialog<dxpSetOutput>(row, "outputButton_Click");
            // List index 7 clashes with nothing. Index 6 is stored as "05", the LED that "Used"
            // holds on the shared 20m band, so the warning names "Used".
            Assert.Equal("", led(7));
            Assert.Contains("\"Used\"", led(6));
            Click(dialog, "btnOK");
            Ui.WaitFor(() => b.LED == "05" && !dialog.Visible);
            // The LED comes back as its item; Y10 is the far edge of the mapping.
            dialog = Dialog<dxpSetOutput>(row, "outputButton_Click");
            // On reopening, the stored "05" is selected again as index 6. Index 30 is stored as
            // "29".
            Assert.Equal(6, Ui.Run(() => F<ComboBox>(dialog, "ledComboBox").SelectedIndex));
            led(30);
            Click(dialog, "btnOK");
            Ui.WaitFor(() => b.LED == "29");
        }

        [Fact]
        public void PreviewShowsTheSelectedGroupFollowsEditsAndDocks()
        {
            var main = Open();
            var set = Page<dxpButtonSet>(main);
            var group = Page<dxpButtonGroup>(set);
            Func<string[]> shown = () => Ui.Run(() => Program.PreviewWindow.Buttons.Select(it => it.Text).ToArray());
            Ui.WaitFor(() => Program.PreviewWindow != null && Program.PreviewWindow.ButtonGroup == group.ButtonGroup);
            // With the set horizontal, the preview docks against the window's right edge. After
            // orientation index 1 it moves below the window, at its left edge.
            Ui.WaitFor(() => Program.PreviewWindow.Location == new Point(main.Right - 1, main.Top));
            Set<TextEdit>(Row(group, 1), "nameTextBox", it => it.Text = "Beam");
            Assert.Equal(new[] { "Used", "Beam" }, shown());
            Set<CheckEdit>(Row(group, 0), "activeCheckBox", it => it.Checked = false);
            // Renaming and deactivating a row both show in the preview at once: "B" becomes
            // "Beam", and the inactive "Used" drops out.
            Assert.Equal(new[] { "Beam" }, shown());
            Set<ComboBox>(set, "orientationComboBox", it => it.SelectedIndex = 1);
            Ui.WaitFor(() => Program.PreviewWindow.Location == new Point(main.Left, main.Bottom - 1));
            SetPage(main, 1);
            Ui.WaitFor(() => Program.PreviewWindow?.ButtonGroup == set.ButtonSet.Groups[1]);
        }

        [Fact]
        public void SplitSignalsAreListedAddedAndRemovedPerBand()
        {
            var main = Open();
            var dialog = Dialog<dxpSplitSignals>(main, "configureSplitSignalsToolStripMenuItem_Click");
            var list = F<ListView>(dialog, "signalsListView");
            // Selects a band when b is given, otherwise keeps the current one, and returns each
            // row as "line|relays|relaysMb". The fixture's RelayNo 5 is listed as relays "1,3".
            Func<string, string[]> band = b => Ui.Run(() =>
            {
                if (b != null) F<ComboBox>(dialog, "bandComboBox").SelectedItem = b;
                return list.Items.Cast<ListViewItem>().Select(it => it.Text + "|" + it.SubItems[1].Text + "|" + it.SubItems[2].Text).ToArray();
            });
            Assert.Equal(new[] { "1|1,3|" }, band("40m"));
            Assert.Empty(band("20m"));
            Set<TextEdit>(dialog, "lineTextEdit", it => it.Text = "2");
            Set<CheckedListBox>(dialog, "relaysMbCheckedListBox", it => it.SetItemChecked(1, true));
            Call(dialog, "btnAdd_Click");
            Assert.Equal(new[] { "2||2" }, band(null));
            Ui.Run(() => list.Items[0].Selected = true);
            Call(dialog, "btnRemove_Click");
            Assert.Empty(band(null));
            Call(dialog, "btnAdd_Click");
            // The second add restores that signal. OK writes it next to the fixture's 40m one, and
            // RelayMb reads 2.
            Click(dialog, "btnOK");
            Ui.WaitFor(() => main.Configuration.SplitSignals.Count == 2);
            Assert.Equal(2L, main.Configuration.SplitSignals.Single(it => it.Band == "20m" && it.Line == "2").RelayMb);
        }

        [Fact]
        public void SaveAsOpenNewAndClosingWithChangesAsks()
        {
            var main = Open();
            string file = Path.ChangeExtension(Program.ConfigFile, ".as.xml");
            string xml = Ui.Run(() => main.Configuration.GetXML());
            Ui.Begin(() => Call(main, "saveAsToolStripMenuItem_Click"));
            ChooseFile(file, "Save");
            Ui.WaitFor(() => File.Exists(file));
            // New asks first, and Yes empties the configuration. Only one tab page is left on the
            // window.
            Ui.Begin(() => Call(main, "newToolStripMenuItem_Click"));
            Ui.Answer("Yes");
            Ui.WaitFor(() => main.Configuration.ButtonSets.Count == 0 && Tabs(main).TabPages.Count == 1);
            Ui.Begin(() => Call(main, "openToolStripMenuItem_Click"));
            ChooseFile(file, "Open");
            Ui.WaitFor(() => main.Configuration.ButtonSets.Count == 1);
            // Opening the saved file gives back exactly the XML the configuration produced before
            // Save As.
            Assert.Equal(xml, Ui.Run(() => main.Configuration.GetXML()));

            Set<TextEdit>(Page<dxpButtonSet>(main), "nameTextEdit", it => it.Text = "Changed");
            Ui.Begin(() => main.Close());
            // Closing with unsaved changes asks a question, and Cancel keeps the window open.
            Assert.StartsWith("Configuration has been changes.", Ui.Answer("Cancel"));
            Assert.True(Ui.Run(() => main.Visible));
        }
    }
}
