/*
 * Drives the main window's button set tabs and a button row editor with simulated mouse input. The
 * tab control holds one page per button set, in the order of Configuration.ButtonSets with each
 * set in its page's Tag, followed by a last "+" page. Clicking "+" adds a set, and a header's
 * close mark removes one after a Yes in a message box. Mouse events are delivered by calling the
 * control's protected handlers through Ui.Invoke, at points found from its tab rectangles and hit
 * test.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraTab;
using DevExpress.XtraTab.ViewInfo;
using Xunit;
using ZalveRex.SSCXL.Panel.Classes;
using ZalveRex.SSCXL.Panel.Controls;

namespace ZalveRex.SSCXL.Panel.Tests
{
    public class TabsTests
    {
        // A left click on the tab control at a point, as the mouse delivers it.
        static void Click(XtraTabControl tabs, Point point)
        {
            // The tab control reacts to the pair, so both are raised with the same point.
            var e = new MouseEventArgs(MouseButtons.Left, 1, point.X, point.Y, 0);
            Ui.Invoke(tabs, "OnMouseDown", e);
            Ui.Invoke(tabs, "OnMouseClick", e);
        }

        static Point Header(XtraTabControl tabs, XtraTabPage page)
        {
            return Ui.Run(() =>
            {
                Rectangle r = tabs.GetTabRect(tabs.TabPages.IndexOf(page));
                // 5 pixels in from the header's left edge, at half its height.
                return new Point(r.X + 5, r.Y + r.Height / 2);
            });
        }

        // The close mark of a page's header (the selected page's by default), found through the
        // control's own hit test.
        static Point CloseMark(XtraTabControl tabs, XtraTabPage page = null)
        {
            return Ui.Run(() =>
            {
                Rectangle r = tabs.GetTabRect(page == null ? tabs.SelectedIndex : tabs.TabPages.IndexOf(page));
                // Scans left to right along the middle of the header and returns the first x that
                // the hit test reports as a header button; First throws if no close mark shows
                // there.
                return Enumerable.Range(r.X, r.Width).Select(x => new Point(x, r.Y + r.Height / 2))
                    .First(p => tabs.CalcHitInfo(p).HitTest == XtraTabHitTest.PageHeaderButtons);
            });
        }

        /// <summary>
        /// Checks the link between sets and pages: one page per set, in the same order, each with
        /// its set in Tag, and "+" last.
        /// </summary>
        static void AssertTabsFollowSets(dxpMain main, XtraTabControl tabs, XtraTabPage plus, int sets)
        {
            Ui.Run(() =>
            {
                Assert.Equal(sets, main.Configuration.ButtonSets.Count);
                Assert.Equal(sets + 1, tabs.TabPages.Count);
                Assert.Same(plus, tabs.TabPages.Last());
                for (int i = 0; i < sets; i++)
                    Assert.Same(main.Configuration.ButtonSets[i], tabs.TabPages[i].Tag);
            });
        }

        [Fact]
        public void PlusHeaderAddsSetAfterSelected_CloseMarkAsksBeforeRemoving()
        {
            Ui.Reset();
            // ShowMainWindow is private to Program, hence reflection; it fills Program.MainWindow.
            Ui.Invoke(typeof(Program), "ShowMainWindow", null, EventArgs.Empty);
            dxpMain main = Ui.Run(() => Program.MainWindow);
            var tabs = Ui.Get<XtraTabControl>(main, "xtraTabControl");
            var plus = Ui.Get<XtraTabPage>(main, "tabAddPage");

            Point at = Header(tabs, plus);
            Ui.Invoke(tabs, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, at.X, at.Y, 0));
            // Hovering over "+" shows the hand cursor.
            Assert.Equal(Cursors.Hand, Ui.Run(() => tabs.Cursor));
            // "+" alone: a click on it adds the first set; with sets, choosing "+" adds one after
            // the selected set and stays unselected.
            Click(tabs, Header(tabs, plus));
            Click(tabs, Header(tabs, plus));
            XtraTabPage first = Ui.Run(() => tabs.TabPages[0]);
            // Trace: two clicks on "+" give sets 0 and 1. After the first page is selected, a
            // third click inserts at index 1, right after the selection, giving 3 sets.
            Click(tabs, Header(tabs, first));
            Assert.Same(first, Ui.Run(() => tabs.SelectedTabPage));
            Click(tabs, Header(tabs, plus));
            AssertTabsFollowSets(main, tabs, plus, 3);
            XtraTabPage added = Ui.Run(() => tabs.SelectedTabPage);
            // The new page, not "+", becomes the selected one.
            Assert.Same(tabs.TabPages[1], added);
            Assert.Equal("New button set", added.Text);
            // Named apart in its editor: ButtonSets.Remove finds sets by value (ButtonSet.Equals).
            Ui.Run(() => Ui.Get<TextEdit>(added.Controls[0], "nameTextEdit").Text = "Second");

            // Begin is used because the click opens a modal message box and would not return;
            // Answer presses No and returns the question.
            Ui.Begin(() => Click(tabs, CloseMark(tabs)));
            Assert.Equal("Are you sure you want to remove this button set?", Ui.Answer("No"));
            // Waiting for the box to close before counting shows that No left all three sets.
            Ui.WaitFor(() => !Application.OpenForms.Cast<Form>().Any(f => f.GetType().Name == "MessageBoxForm"));
            AssertTabsFollowSets(main, tabs, plus, 3);

            Ui.Begin(() => Click(tabs, CloseMark(tabs)));
            Ui.Answer("Yes");
            // Yes removes the selected set, so the page count including "+" drops to 3 and the
            // selection moves back to the first page.
            Ui.WaitFor(() => tabs.TabPages.Count == 3);
            AssertTabsFollowSets(main, tabs, plus, 2);
            Assert.DoesNotContain(added, Ui.Run(() => tabs.TabPages.ToList()));
            Assert.Same(first, Ui.Run(() => tabs.SelectedTabPage));

            // The close mark shown on a hovered header removes that page's set, not the selected one.
            XtraTabPage other = Ui.Run(() => tabs.TabPages[1]);
            Point over = Header(tabs, other);
            // Moving over a header that is not selected makes its close mark show there.
            Ui.Invoke(tabs, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, over.X, over.Y, 0));
            Ui.Begin(() => Click(tabs, CloseMark(tabs, other)));
            Ui.Answer("Yes");
            Ui.WaitFor(() => tabs.TabPages.Count == 2);
            AssertTabsFollowSets(main, tabs, plus, 1);
            Assert.Same(first, Ui.Run(() => tabs.SelectedTabPage));
        }

        static T Find<T>(Control parent) where T : Control
        {
            // Checks direct children first, then searches each child in turn, depth first; returns
            // null when nothing matches.
            return parent.Controls.OfType<T>().FirstOrDefault() ?? parent.Controls.Cast<Control>().Select(Find<T>).FirstOrDefault(c => c != null);
        }

        [Fact]
        public void ButtonRowEditorsShowAndWriteBoundValues()
        {
            Ui.Reset();
            Ui.Invoke(typeof(Program), "ShowMainWindow", null, EventArgs.Empty);
            Program.Configuration.ButtonSets.Add(new Configuration.ButtonSet
            {
                Name = "Set", Active = true, Orientation = true, Position = "Top", Size = 1M,
                Groups = new List<Configuration.ButtonGroup> { new Configuration.ButtonGroup
                {
                    Bands = "20m",
                    Buttons = new List<Configuration.Button> { new Configuration.Button { Name = "A", Active = true, PTTTack = 2 } }
                } }
            });
            Program.Configuration.Save(Program.ConfigFile);
            // Loaded into the open window, as after a download from the device.
            Ui.Run(() => Program.MainWindow.reloadConfiguration(Program.ConfigFile, false));
            dxpButton row = Ui.Run(() => Find<dxpButton>(Program.MainWindow));
            var name = Ui.Get<TextEdit>(row, "nameTextBox");
            var ptt = Ui.Get<CheckEdit>(row, "pttCheckBox");

            Ui.Run(() =>
            {
                Assert.Equal("A", name.Text);
                // PTTTack 2 shows as Indeterminate; 0 is Unchecked and 1 is Checked.
                Assert.Equal(CheckState.Indeterminate, ptt.CheckState);
                name.Text = "B";
                // Editing the text writes to the bound button at once.
                Assert.Equal("B", row.Button.Name);
                // Each click moves the tri-state editor on; the byte property follows every state.
                var seen = new HashSet<byte>();
                for (int i = 0; i < 3; i++)
                {
                    Ui.Invoke(ptt, "OnClick", EventArgs.Empty);
                    Assert.Equal(ptt.CheckState == CheckState.Unchecked ? 0 : ptt.CheckState == CheckState.Checked ? 1 : 2, row.Button.PTTTack);
                    seen.Add(row.Button.PTTTack);
                }
                // Three distinct values after three clicks show that the editor passes through
                // every state and that each maps to its own byte.
                Assert.Equal(3, seen.Count);
            });
        }
    }
}
