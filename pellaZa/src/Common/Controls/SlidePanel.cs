/*
 * A collapsible panel that paints its own caption bar into the top 20 pixels reserved by its
 * padding. A click in that bar saves the current height before folding to the bar height, and the
 * next click restores the saved height. OnPaint redraws the bar each time, with a glyph that shows
 * the folded state.
 */
namespace pellaZa.Common.Controls {
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// A panel under a caption bar. Clicking the bar folds the panel to the bar and opens it again;
    /// with SlideDownOnCollapse the panel keeps its bottom edge while folded instead of its top.
    /// ShrinkWrap fits the panel's height to its visible children.
    /// </summary>
    public class SlidePanel : Panel {
        private const int HEADER_HEIGHT = 20;

        private string mHeaderText;
        private string mHeaderLink;
        private bool mCollapsed;
        private int mExpandedHeight;

        public SlidePanel() {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
            // The top padding keeps docked children out of the caption bar strip that OnPaint
            // draws over.
            Padding = new Padding(0, HEADER_HEIGHT, 0, 0);
        }

        public string HeaderText {
            get { return mHeaderText; }
            set { mHeaderText = value; Invalidate(); }
        }

        /// <summary>
        /// Extra text shown at the right of the caption bar.
        /// </summary>
        public string HeaderLink {
            get { return mHeaderLink; }
            set { mHeaderLink = value; Invalidate(); }
        }

        public bool SlideDownOnCollapse { get; set; }

        public bool Collapsed {
            get { return mCollapsed; }
        }

        public void ShrinkWrap() {
            // Starting from the bar height means a panel with no visible children becomes 24 high;
            // a visible child ending at 120 gives 124.
            int bottom = HEADER_HEIGHT;
            foreach (Control child in Controls) {
                if (child.Visible) {
                    bottom = Math.Max(bottom, child.Bottom);
                }
            }
            Height = bottom + 4;
        }

        protected override void OnMouseClick(MouseEventArgs e) {
            base.OnMouseClick(e);
            // Clicks below the bar belong to the content and never toggle the panel.
            if (e.Y >= HEADER_HEIGHT) {
                return;
            }
            int oldHeight = Height;
            if (!mCollapsed) {
                // The height must be saved before the fold, because expanding restores exactly
                // this value.
                mExpandedHeight = Height;
                Height = HEADER_HEIGHT;
            }
            else {
                Height = mExpandedHeight;
            }
            mCollapsed = !mCollapsed;
            if (SlideDownOnCollapse && Dock == DockStyle.None) {
                // Going from 200 to 20 moves Top down by 180, so the bottom edge stays put.
                // Expanding moves it back up by 180. When the panel is docked, the layout sets its
                // position instead.
                Top += oldHeight - Height;
            }
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e) {
            base.OnPaint(e);
            Rectangle bar = new Rectangle(0, 0, Width, HEADER_HEIGHT);
            using (Brush brush = new SolidBrush(SystemColors.Control)) {
                e.Graphics.FillRectangle(brush, bar);
            }
            using (Font bold = new Font(Font, FontStyle.Bold)) {
                string glyph = mCollapsed ? "+ " : "- ";
                TextRenderer.DrawText(e.Graphics, glyph + (mHeaderText ?? ""), bold, bar, ForeColor,
                    TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
            }
            if (!string.IsNullOrEmpty(mHeaderLink)) {
                TextRenderer.DrawText(e.Graphics, mHeaderLink, Font, bar, SystemColors.HotTrack,
                    TextFormatFlags.VerticalCenter | TextFormatFlags.Right);
            }
        }
    }
}
