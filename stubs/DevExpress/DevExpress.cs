// Stand-in for the DevExpress WinForms controls (a commercial library that is not available here).
// A small replacement built on System.Windows.Forms, with only the members the panel calls: each
// control is the WinForms control it looks like, and its DevExpress properties are applied to it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTab.ViewInfo;

namespace DevExpress.Utils
{
    public enum DefaultBoolean { True, False, Default }
    public enum HorzAlignment { Default, Near, Center, Far }
    public enum VertAlignment { Default, Top, Center, Bottom }
    public enum WordWrap { Default, NoWrap, Wrap }

    public class AppearanceOptions
    {
        internal AppearanceObject Owner;
        bool useFont, useForeColor, useBackColor, useTextOptions, useImage;
        public bool UseFont { get { return useFont; } set { useFont = value; Owner.OnChanged(); } }
        public bool UseForeColor { get { return useForeColor; } set { useForeColor = value; Owner.OnChanged(); } }
        public bool UseBackColor { get { return useBackColor; } set { useBackColor = value; Owner.OnChanged(); } }
        public bool UseTextOptions { get { return useTextOptions; } set { useTextOptions = value; Owner.OnChanged(); } }
        public bool UseImage { get { return useImage; } set { useImage = value; Owner.OnChanged(); } }
    }

    public class TextOptions
    {
        internal AppearanceObject Owner;
        HorzAlignment hAlignment;
        VertAlignment vAlignment;
        WordWrap wordWrap;
        public HorzAlignment HAlignment { get { return hAlignment; } set { hAlignment = value; Owner.Options.UseTextOptions = true; } }
        public VertAlignment VAlignment { get { return vAlignment; } set { vAlignment = value; Owner.Options.UseTextOptions = true; } }
        public WordWrap WordWrap { get { return wordWrap; } set { wordWrap = value; Owner.Options.UseTextOptions = true; } }

        internal ContentAlignment ToContentAlignment(VertAlignment byDefault)
        {
            VertAlignment v = vAlignment == VertAlignment.Default ? byDefault : vAlignment;
            int column = hAlignment == HorzAlignment.Center ? 1 : hAlignment == HorzAlignment.Far ? 2 : 0;
            int row = v == VertAlignment.Center ? 4 : v == VertAlignment.Bottom ? 8 : 0;
            return (ContentAlignment)(1 << (column + row));
        }
    }

    /// <summary>Colours, font, image and text layout of a control part; setting one turns its Use flag on.</summary>
    public class AppearanceObject
    {
        Color backColor, foreColor;
        Font font;
        Image image;
        public event EventHandler Changed;

        public AppearanceObject()
        {
            this.Options = new AppearanceOptions { Owner = this };
            this.TextOptions = new TextOptions { Owner = this };
        }

        public AppearanceOptions Options { get; private set; }
        public TextOptions TextOptions { get; private set; }
        public Color BackColor { get { return backColor; } set { backColor = value; Options.UseBackColor = true; } }
        public Color ForeColor { get { return foreColor; } set { foreColor = value; Options.UseForeColor = true; } }
        public Font Font { get { return font; } set { font = value; Options.UseFont = true; } }
        public Image Image { get { return image; } set { image = value; Options.UseImage = true; } }

        internal void OnChanged()
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Puts the colours and font whose Use flag is on into a control.</summary>
        internal void ApplyTo(Control control)
        {
            if (Options.UseBackColor) control.BackColor = backColor;
            if (Options.UseForeColor) control.ForeColor = foreColor;
            if (Options.UseFont && font != null) control.Font = font;
        }
    }
}

namespace DevExpress.LookAndFeel
{
    public enum TouchUIMode { Default, True, False }

    /// <summary>Skin settings; stored only, nothing is drawn differently.</summary>
    public class UserLookAndFeel
    {
        public static readonly UserLookAndFeel Default = new UserLookAndFeel();
        public string SkinName { get; set; }
        public bool UseDefaultLookAndFeel { get; set; } = true;
        public TouchUIMode TouchUIMode { get; set; }

        public void SetSkinStyle(string skinName)
        {
            SkinName = skinName;
        }
    }
}

namespace DevExpress.Skins
{
    public static class SkinManager
    {
        public static bool FormSkinsEnabled { get; private set; }

        /// <summary>
        /// Only sets a flag in this stub; in DevExpress this call makes XtraForm windows draw their
        /// title bar and borders with the current skin.
        /// </summary>
        public static void EnableFormSkins()
        {
            FormSkinsEnabled = true;
        }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public enum BorderStyles { NoBorder, Simple, Flat, HotFlat, UltraFlat, Style3D, Default }
    public enum EditValueChangedFiringMode { Default, Buffered }
    public enum StyleIndeterminate { Grayed, Unchecked, Checked, Inactive }
}

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>An editor's settings (its Properties); changes are put into the editor at once.</summary>
    public class RepositoryItem : ISupportInitialize
    {
        internal Action Changed = delegate { };
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
        public void BeginInit() { }
        public void EndInit() { Changed(); }
    }

    public class RepositoryItemTextEdit : RepositoryItem
    {
        BorderStyles borderStyle = BorderStyles.Default;

        public RepositoryItemTextEdit()
        {
            Appearance.Changed += (s, e) => Changed();
        }

        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public BorderStyles BorderStyle { get { return borderStyle; } set { borderStyle = value; Changed(); } }
    }

    public class RepositoryItemCheckEdit : RepositoryItem
    {
        string caption = "";
        bool allowGrayed;
        object valueChecked = true, valueUnchecked = false, valueGrayed;
        StyleIndeterminate nullStyle = StyleIndeterminate.Inactive;

        public string Caption { get { return caption; } set { caption = value; Changed(); } }
        public bool AllowGrayed { get { return allowGrayed; } set { allowGrayed = value; Changed(); } }
        public object ValueChecked { get { return valueChecked; } set { valueChecked = value; Changed(); } }
        public object ValueUnchecked { get { return valueUnchecked; } set { valueUnchecked = value; Changed(); } }
        public object ValueGrayed { get { return valueGrayed; } set { valueGrayed = value; Changed(); } }
        public StyleIndeterminate NullStyle { get { return nullStyle; } set { nullStyle = value; Changed(); } }
        public string DisplayValueChecked { get; set; }
        public string DisplayValueUnchecked { get; set; }
        public string DisplayValueGrayed { get; set; }
        /// <summary>
        /// Stored only: CheckEdit raises EditValueChanged at once whatever this says, whereas
        /// DevExpress in Buffered mode raises it after a delay.
        /// </summary>
        public EditValueChangedFiringMode EditValueChangedFiringMode { get; set; }
    }
}

namespace DevExpress.XtraEditors
{
    public class XtraForm : Form
    {
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
    }

    public enum LabelAutoSizeMode { Default, None, Horizontal, Vertical }

    public class LabelControl : Label
    {
        LabelAutoSizeMode autoSizeMode;

        public LabelControl()
        {
            this.AutoSize = true;
            this.Appearance.Changed += (s, e) => ApplyAppearance();
        }

        public AppearanceObject Appearance { get; } = new AppearanceObject();

        /// <summary>Default and Horizontal size the label to its text; None and Vertical keep the size (and wrap).</summary>
        public LabelAutoSizeMode AutoSizeMode
        {
            get { return autoSizeMode; }
            set
            {
                autoSizeMode = value;
                AutoSize = value == LabelAutoSizeMode.Default || value == LabelAutoSizeMode.Horizontal;
            }
        }

        /// <summary>
        /// Only colours, font and alignment are applied here: Appearance.Image and
        /// TextOptions.WordWrap are ignored, and wrapping follows AutoSize instead, while
        /// DevExpress's LabelControl shows the image and wraps as WordWrap says.
        /// </summary>
        void ApplyAppearance()
        {
            Appearance.ApplyTo(this);
            if (Appearance.Options.UseTextOptions)
                TextAlign = Appearance.TextOptions.ToContentAlignment(VertAlignment.Top);
        }
    }

    public class TextEdit : TextBox
    {
        public event EventHandler EditValueChanged;

        public TextEdit()
        {
            this.Properties = new RepositoryItemTextEdit();
            this.Properties.Changed = ApplyProperties;
        }

        public RepositoryItemTextEdit Properties { get; private set; }

        /// <summary>The text as the value; bindings on "EditValue" follow it through EditValueChanged.</summary>
        public object EditValue
        {
            // EditValue is always the text here, so a number that is set comes back as a string;
            // in DevExpress, TextEdit keeps the object that was set as EditValue and shows it
            // formatted as Text.
            get { return Text; }
            set { Text = value == null ? "" : value.ToString(); }
        }

        void ApplyProperties()
        {
            Properties.Appearance.ApplyTo(this);
            if (Properties.Appearance.Options.UseTextOptions)
            {
                HorzAlignment h = Properties.Appearance.TextOptions.HAlignment;
                TextAlign = h == HorzAlignment.Center ? HorizontalAlignment.Center : h == HorzAlignment.Far ? HorizontalAlignment.Right : HorizontalAlignment.Left;
            }
            switch (Properties.BorderStyle)
            {
                case BorderStyles.NoBorder: BorderStyle = System.Windows.Forms.BorderStyle.None; break;
                case BorderStyles.Style3D: case BorderStyles.Default: BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D; break;
                default: BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle; break;
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            EditValueChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    public class SimpleButton : System.Windows.Forms.Button
    {
        bool allowFocus = true;

        public SimpleButton()
        {
            this.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.Appearance.Changed += (s, e) => this.Appearance.ApplyTo(this);
        }

        public AppearanceObject Appearance { get; } = new AppearanceObject();

        /// <summary>False: the button cannot take the focus (clicks still work).</summary>
        public bool AllowFocus
        {
            get { return allowFocus; }
            set { allowFocus = value; SetStyle(ControlStyles.Selectable, value); }
        }
        /// <summary>
        /// The caption is shown, never edited, so it raises no TextChanged: under Mono a binding on
        /// Text would otherwise write the caption back to its source, its NullValue text included.
        /// </summary>
        protected override void OnTextChanged(EventArgs e)
        {
            Invalidate();
        }
    }

    /// <summary>
    /// A check box whose EditValue is one of Properties.ValueChecked/ValueUnchecked/ValueGrayed; any
    /// other value (or null) shows as Properties.NullStyle says.
    /// </summary>
    public class CheckEdit : CheckBox
    {
        object editValue = false;
        bool showing;
        public event EventHandler EditValueChanged;

        public CheckEdit()
        {
            this.Properties = new RepositoryItemCheckEdit();
            this.Properties.Changed = ApplyProperties;
        }

        public RepositoryItemCheckEdit Properties { get; private set; }

        public object EditValue
        {
            get { return editValue; }
            set
            {
                bool changed = !Same(editValue, value);
                editValue = value;
                ShowValue();
                if (changed)
                    EditValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        // A value of another type with the same text counts as equal (int 0 and byte 0).
        static bool Same(object a, object b)
        {
            return Equals(a, b) || (a != null && b != null && a.GetType() != b.GetType() && a.ToString() == b.ToString());
        }

        void ApplyProperties()
        {
            Text = Properties.Caption;
            ThreeState = Properties.AllowGrayed;
            ShowValue();
        }

        void ShowValue()
        {
            CheckState state;
            if (Same(editValue, Properties.ValueChecked))
                state = CheckState.Checked;
            else if (Same(editValue, Properties.ValueUnchecked))
                state = CheckState.Unchecked;
            else if (Same(editValue, Properties.ValueGrayed))
                state = CheckState.Indeterminate;
            else
                state = Properties.NullStyle == StyleIndeterminate.Grayed ? CheckState.Indeterminate : Properties.NullStyle == StyleIndeterminate.Checked ? CheckState.Checked : CheckState.Unchecked;
            showing = true;
            try { CheckState = state; }
            finally { showing = false; }
        }

        // A state set by the user becomes the matching value before CheckedChanged handlers run.
        void TakeState()
        {
            if (showing)
                return;
            EditValue = CheckState == CheckState.Checked ? Properties.ValueChecked : CheckState == CheckState.Unchecked ? Properties.ValueUnchecked : Properties.ValueGrayed;
        }

        protected override void OnCheckedChanged(EventArgs e)
        {
            TakeState();
            base.OnCheckedChanged(e);
        }

        protected override void OnCheckStateChanged(EventArgs e)
        {
            TakeState();
            base.OnCheckStateChanged(e);
        }
    }
}

namespace DevExpress.XtraTab.ViewInfo
{
    public enum XtraTabHitTest { None, PageHeader, PageHeaderButtons, PageClient }

    public class XtraTabHitInfo
    {
        public XtraTabHitTest HitTest { get; set; }
        public DevExpress.XtraTab.XtraTabPage Page { get; set; }
    }

    /// <summary>CloseButtonClick's arguments: the page whose close mark was clicked.</summary>
    public class ClosePageButtonEventArgs : EventArgs
    {
        public ClosePageButtonEventArgs(DevExpress.XtraTab.XtraTabPage page)
        {
            this.Page = page;
        }

        public DevExpress.XtraTab.XtraTabPage Page { get; private set; }
    }
}

namespace DevExpress.XtraTab
{
    public enum ClosePageButtonShowMode { Default, InActiveTabPageHeader, InAllTabPageHeaders, InActiveTabPageHeaderAndOnMouseHover, InTabControlHeader }

    public class TabPageChangedEventArgs : EventArgs
    {
        public TabPageChangedEventArgs(XtraTabPage prevPage, XtraTabPage page)
        {
            this.PrevPage = prevPage;
            this.Page = page;
        }

        public XtraTabPage PrevPage { get; private set; }
        public XtraTabPage Page { get; private set; }
    }

    public class TabPageChangingEventArgs : TabPageChangedEventArgs
    {
        public TabPageChangingEventArgs(XtraTabPage prevPage, XtraTabPage page) : base(prevPage, page) { }
        public bool Cancel { get; set; }
    }

    public delegate void TabPageChangedEventHandler(object sender, TabPageChangedEventArgs e);
    public delegate void TabPageChangingEventHandler(object sender, TabPageChangingEventArgs e);

    public class PageAppearance
    {
        public AppearanceObject Header { get; } = new AppearanceObject();
        public AppearanceObject HeaderActive { get; } = new AppearanceObject();
        public AppearanceObject HeaderHotTracked { get; } = new AppearanceObject();
    }

    public class XtraTabPage : TabPage
    {
        public DefaultBoolean ShowCloseButton { get; set; } = DefaultBoolean.Default;
        public Image Image { get; set; }
        public PageAppearance Appearance { get; } = new PageAppearance();
        public XtraTabControl TabControl { get { return Parent as XtraTabControl; } }
    }

    /// <summary>The pages of an XtraTabControl; adding or removing pages raises no SelectedPageChanging.</summary>
    public class XtraTabPageCollection : IEnumerable<XtraTabPage>
    {
        readonly XtraTabControl owner;

        internal XtraTabPageCollection(XtraTabControl owner)
        {
            this.owner = owner;
        }

        TabControl.TabPageCollection Pages { get { return ((TabControl)owner).TabPages; } }
        public int Count { get { return Pages.Count; } }
        public XtraTabPage this[int index] { get { return (XtraTabPage)Pages[index]; } }
        public int IndexOf(XtraTabPage page) { return Pages.IndexOf(page); }
        public void Add(XtraTabPage page) { owner.ChangePages(() => Pages.Add(page)); }
        public void AddRange(XtraTabPage[] pages) { owner.ChangePages(() => Pages.AddRange(pages)); }
        public void Insert(int index, XtraTabPage page) { owner.ChangePages(() => Pages.Insert(index, page)); }
        public void Remove(XtraTabPage page) { RemoveAt(IndexOf(page)); }

        // When the selected page goes, the one before it is selected.
        public void RemoveAt(int index)
        {
            bool selected = index == owner.SelectedIndex;
            owner.ChangePages(() =>
            {
                Pages.RemoveAt(index);
                if (selected && Count > 0)
                    owner.SelectedIndex = Math.Max(0, index - 1);
            });
        }

        public IEnumerator<XtraTabPage> GetEnumerator()
        {
            foreach (TabPage page in Pages)
                yield return (XtraTabPage)page;
        }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>
    /// A TabControl with DevExpress page events: SelectedPageChanging (cancellable) before a page is
    /// selected by the user or through SelectedTabPage, SelectedPageChanged after, and a close mark on
    /// the selected page's header, and in InActiveTabPageHeaderAndOnMouseHover mode on the header under
    /// the pointer too (when its ShowCloseButton is True), that raises CloseButtonClick for its page.
    /// </summary>
    public class XtraTabControl : TabControl, ISupportInitialize
    {
        const int CloseSize = 14;
        int quiet;
        int hot = -1;
        XtraTabPage shownPage;

        public event TabPageChangingEventHandler SelectedPageChanging;
        public event TabPageChangedEventHandler SelectedPageChanged;
        public event EventHandler CloseButtonClick;

        public XtraTabControl()
        {
            this.TabPages = new XtraTabPageCollection(this);
            this.DrawMode = TabDrawMode.OwnerDrawFixed;
            this.Padding = new Point(6 + CloseSize / 2, 4);
            this.ItemSize = new Size(0, 24);
        }

        public new XtraTabPageCollection TabPages { get; private set; }
        public ClosePageButtonShowMode ClosePageButtonShowMode { get; set; }

        public XtraTabPage SelectedTabPage
        {
            get { return SelectedTab as XtraTabPage; }
            set
            {
                if (value == SelectedTab || TabPages.IndexOf(value) < 0)
                    return;
                if (Changing(value))
                {
                    Quietly(() => SelectedTab = value);
                    Changed();
                }
            }
        }

        public void BeginInit() { }
        public void EndInit() { }

        // Adds or removes pages. The selected page stays selected while it is there; a new
        // selection raises SelectedPageChanged but no SelectedPageChanging.
        internal void ChangePages(Action action)
        {
            XtraTabPage before = SelectedTabPage;
            Quietly(() =>
            {
                action();
                if (before != null && SelectedTab != before && TabPages.IndexOf(before) >= 0)
                    SelectedTab = before;
            });
            Changed();
        }

        void Quietly(Action action)
        {
            quiet++;
            try { action(); }
            finally { quiet--; }
        }

        // Raises SelectedPageChanging; true when the change may go on.
        bool Changing(XtraTabPage page)
        {
            var e = new TabPageChangingEventArgs(SelectedTabPage, page);
            SelectedPageChanging?.Invoke(this, e);
            return !e.Cancel;
        }

        public XtraTabHitInfo CalcHitInfo(Point point)
        {
            var info = new XtraTabHitInfo();
            for (int i = 0; i < TabCount; i++)
            {
                if (GetTabRect(i).Contains(point))
                {
                    info.Page = TabPages[i];
                    info.HitTest = CloseMark(i).Contains(point) ? XtraTabHitTest.PageHeaderButtons : XtraTabHitTest.PageHeader;
                    return info;
                }
            }
            if (DisplayRectangle.Contains(point))
            {
                info.Page = SelectedTabPage;
                info.HitTest = XtraTabHitTest.PageClient;
            }
            return info;
        }

        // The close mark of page i: the selected page shows one, in the hover mode the page under the
        // pointer too, and only when asked to.
        Rectangle CloseMark(int i)
        {
            // Only the hover mode is told apart here: InAllTabPageHeaders still marks the selected
            // header alone, and InTabControlHeader marks it too. In DevExpress the first puts a
            // close button on every header, and the second puts one close button in the control's
            // header area.
            bool hovered = i == hot && ClosePageButtonShowMode == ClosePageButtonShowMode.InActiveTabPageHeaderAndOnMouseHover;
            if ((i != SelectedIndex && !hovered) || TabPages[i].ShowCloseButton != DefaultBoolean.True)
                return Rectangle.Empty;
            Rectangle tab = GetTabRect(i);
            return new Rectangle(tab.Right - CloseSize - 3, tab.Top + (tab.Height - CloseSize) / 2, CloseSize, CloseSize);
        }

        // A page chosen from the keyboard: the base control has already moved (Mono), so the move is
        // undone and made again through SelectedTabPage, which asks SelectedPageChanging first.
        protected override void OnSelecting(TabControlCancelEventArgs e)
        {
            base.OnSelecting(e);
            if (quiet == 0 && e.Action == TabControlAction.Selecting && !e.Cancel)
            {
                e.Cancel = true;
                XtraTabPage page = e.TabPage as XtraTabPage;
                BeginInvoke((Action)(() => SelectedTabPage = page));
            }
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            Changed();
        }

        // Raises SelectedPageChanged when the selected page is not the one last reported.
        void Changed()
        {
            XtraTabPage previous = shownPage;
            shownPage = SelectedTabPage;
            if (shownPage != null && shownPage != previous)
                SelectedPageChanged?.Invoke(this, new TabPageChangedEventArgs(previous, shownPage));
            Invalidate();
        }

        // A click on a header selects its page through SelectedTabPage (so it can be cancelled); a
        // click on the close mark raises CloseButtonClick instead.
        protected override void OnMouseDown(MouseEventArgs e)
        {
            XtraTabHitInfo hit = CalcHitInfo(e.Location);
            if (e.Button == MouseButtons.Left && hit.HitTest == XtraTabHitTest.PageHeaderButtons)
            {
                CloseButtonClick?.Invoke(this, new ClosePageButtonEventArgs(hit.Page));
                return;
            }
            if (e.Button == MouseButtons.Left && hit.HitTest == XtraTabHitTest.PageHeader && hit.Page != SelectedTab)
            {
                SelectedTabPage = hit.Page;
                if (hit.Page != SelectedTab)
                    return;
            }
            base.OnMouseDown(e);
        }

        // The header under the pointer, whose close mark the hover mode shows.
        protected override void OnMouseMove(MouseEventArgs e)
        {
            int over = -1;
            for (int i = 0; i < TabCount; i++)
                if (GetTabRect(i).Contains(e.Location))
                    over = i;
            if (over != hot)
            {
                hot = over;
                Invalidate();
            }
            base.OnMouseMove(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            hot = -1;
            Invalidate();
            base.OnMouseLeave(e);
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            XtraTabPage page = TabPages[e.Index];
            bool selected = e.Index == SelectedIndex;
            // Only fonts are taken from the page appearances in this stub: header colours are
            // ignored and HeaderHotTracked is never read, whereas DevExpress also uses these
            // settings when it paints the headers.
            AppearanceObject look = selected && page.Appearance.HeaderActive.Options.UseFont ? page.Appearance.HeaderActive : page.Appearance.Header;
            Font font = look.Options.UseFont && look.Font != null ? look.Font : Font;
            Rectangle r = e.Bounds;
            e.Graphics.FillRectangle(selected ? SystemBrushes.Window : SystemBrushes.Control, r);
            int x = r.X + 4;
            if (page.Image != null)
            {
                e.Graphics.DrawImage(page.Image, new Rectangle(x, r.Y + (r.Height - 16) / 2, 16, 16));
                x += 16;
            }
            string text = page.Text == "" && page.Image != null ? "+" : page.Text;
            var textBounds = new Rectangle(x, r.Y, r.Right - x - (CloseMark(e.Index).IsEmpty ? 2 : CloseSize + 3), r.Height);
            TextRenderer.DrawText(e.Graphics, text, font, textBounds, SystemColors.ControlText, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            Rectangle mark = CloseMark(e.Index);
            if (!mark.IsEmpty)
                TextRenderer.DrawText(e.Graphics, "\u00d7", Font, mark, SystemColors.ControlText, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            base.OnDrawItem(e);
        }
    }
}
