// Stand-in for the host client's wizard framework (VpxClientCommon.WizardFramework): a dialog with
// a table of contents on the left and one page at a time, walked with Back/Next (Finish on the
// last page) and Cancel. Pages are added by AddPages when the wizard runs, and are linked
// ("threaded") in a chain that the wizard may rethread while it runs. A page is validated before
// the wizard leaves it forward, synchronously (ValidateData) or asynchronously (BeginValidateData,
// ended by EndValidateData).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace VpxClientCommon.WizardFramework
{
   public enum PageValidationResult { Success, Fail }

   public enum MoveType { Next, Back }

   /// <summary>Hands an asynchronous validation's result back to the wizard.</summary>
   public class ValidatePageDataArgs
   {
      private readonly Action<PageValidationResult> mDone;
      private bool mEnded;

      internal ValidatePageDataArgs(Action<PageValidationResult> done)
      {
         mDone = done;
      }

      public void EndValidateData(PageValidationResult result)
      {
         if (mEnded)
         {
            return;
         }
         mEnded = true;
         mDone(result);
      }
   }

   /// <summary>Returns true when the handler ends the validation itself (EndValidateData).</summary>
   public delegate bool ValidatePageDataHandler(ValidatePageDataArgs e);

   public delegate bool PageVisitor(TocWzPage page, object cookie);

   public class TocWzPage : UserControl
   {
      protected TocWizard mWizard;
      protected string mTitle = "";
      protected string mSubtitle = "";
      protected string mTocEntry = "";
      protected string mPageContextID = "";
      protected int mGroupDepth;
      protected string mSummaryOption = "";

      /// <summary>Asynchronous validation; see ValidatePageDataHandler.</summary>
      public event ValidatePageDataHandler BeginValidateData;

      public TocWzPage()
      {
      }

      public TocWzPage(TocWizard wizard)
      {
         mWizard = wizard;
      }

      /// <summary>Set when the page was passed forward; cleared when the pages after it must be redone.</summary>
      public bool Complete { get; set; }

      public string Title
      {
         get { return mTitle; }
      }

      public string Subtitle
      {
         get { return mSubtitle; }
      }

      public string TocEntry
      {
         get { return string.IsNullOrEmpty(mTocEntry) ? mTitle : mTocEntry; }
      }

      public int GroupDepth
      {
         get { return mGroupDepth; }
      }

      public bool SummaryOption
      {
         get { return mSummaryOption != null; }
      }

      internal void AttachWizard(TocWizard wizard)
      {
         if (mWizard == null)
         {
            mWizard = wizard;
         }
      }

      public string GetPageHelpContext()
      {
         return mPageContextID;
      }

      public virtual void OnActivate()
      {
      }

      public virtual PageValidationResult ValidateData()
      {
         return PageValidationResult.Success;
      }

      public virtual void AddSummaryItems(ListView list)
      {
      }

      /// <summary>Called when the user goes back over this page.</summary>
      public virtual void OnDevalidate()
      {
      }

      /// <summary>Called when the user leaves this page with Back.</summary>
      public virtual void OnBack()
      {
      }

      /// <summary>Starts the validation; done is called with the result, now or later.</summary>
      internal void Validate(Action<PageValidationResult> done)
      {
         if (BeginValidateData != null && BeginValidateData(new ValidatePageDataArgs(done)))
         {
            return;
         }
         done(ValidateData());
      }
   }

   /// <summary>The last page: lists what the pages before it put in the summary.</summary>
   public class TocSummaryPage : TocWzPage
   {
      protected Label mIntro1;
      protected ListView mSummaryList;
      protected ColumnHeader mOptionsColumn;
      protected ColumnHeader mValuesColumn;

      public TocSummaryPage()
      {
         mIntro1 = new Label();
         mIntro1.Dock = DockStyle.Top;
         mSummaryList = new ListView();
         mSummaryList.View = View.Details;
         mSummaryList.Dock = DockStyle.Fill;
         mSummaryList.FullRowSelect = true;
         mOptionsColumn = new ColumnHeader { Text = "Setting" };
         mOptionsColumn.Width = 150;
         mValuesColumn = new ColumnHeader { Text = "Value" };
         mValuesColumn.Width = 250;
         mSummaryList.Columns.AddRange(new ColumnHeader[] { mOptionsColumn, mValuesColumn });
         Controls.Add(mSummaryList);
         Controls.Add(mIntro1);
      }

      public TocSummaryPage(TocWizard wizard) : this()
      {
         mWizard = wizard;
      }

      public TocSummaryPage(TocWizard wizard, string title, string subtitle) : this(wizard)
      {
         mTitle = title;
         mSubtitle = subtitle;
         mTocEntry = title;
      }

      public override void OnActivate()
      {
         mSummaryList.BeginUpdate();
         mSummaryList.Items.Clear();
         if (mWizard != null)
         {
            foreach (TocWzPage page in mWizard.mPages.Thread())
            {
               if (page != this && page.SummaryOption)
               {
                  page.AddSummaryItems(mSummaryList);
               }
            }
         }
         mSummaryList.EndUpdate();
      }
   }

   /// <summary>The wizard's pages and the chain (thread) the wizard walks.</summary>
   public class PageList
   {
      private readonly TocWizard mWizard;
      private readonly List<TocWzPage> mPages = new List<TocWzPage>();
      private readonly Dictionary<TocWzPage, TocWzPage> mNext = new Dictionary<TocWzPage, TocWzPage>();
      private TocWzPage mFirst;

      internal PageList(TocWizard wizard)
      {
         mWizard = wizard;
      }

      public TocWzPage CurrentPage { get; internal set; }

      internal TocWzPage First
      {
         get { return mFirst; }
      }

      public void AddPage(TocWzPage page)
      {
         if (mPages.Contains(page))
         {
            return;
         }
         page.AttachWizard(mWizard);
         mPages.Add(page);
      }

      /// <summary>Threads the pages in the order they were added.</summary>
      public void Initialize()
      {
         mNext.Clear();
         for (int i = 0; i < mPages.Count; i++)
         {
            mNext[mPages[i]] = i + 1 < mPages.Count ? mPages[i + 1] : null;
         }
         mFirst = mPages.Count > 0 ? mPages[0] : null;
      }

      /// <summary>Makes b follow a.</summary>
      public void Rethread(TocWzPage a, TocWzPage b)
      {
         mNext[a] = b;
      }

      /// <summary>Makes page the last one.</summary>
      public void RethreadEndAt(TocWzPage page)
      {
         mNext[page] = null;
      }

      public TocWzPage Next(TocWzPage page)
      {
         TocWzPage next;
         return mNext.TryGetValue(page, out next) ? next : null;
      }

      /// <summary>The pages along the thread, from the first.</summary>
      public IEnumerable<TocWzPage> Thread()
      {
         HashSet<TocWzPage> seen = new HashSet<TocWzPage>();
         for (TocWzPage page = mFirst; page != null && seen.Add(page); page = Next(page))
         {
            yield return page;
         }
      }

      /// <summary>Calls visit for each page until it returns true.</summary>
      public void ForAllPages(PageVisitor visit, object cookie)
      {
         foreach (TocWzPage page in mPages.ToArray())
         {
            if (visit(page, cookie))
            {
               return;
            }
         }
      }

      /// <summary>Rebuilds the table of contents from the thread.</summary>
      public void RepopulateToc(TreeView toc)
      {
         toc.BeginUpdate();
         toc.Nodes.Clear();
         foreach (TocWzPage page in Thread())
         {
            TreeNode node = new TreeNode(new string(' ', 3 * page.GroupDepth) + page.TocEntry);
            node.Tag = page;
            toc.Nodes.Add(node);
         }
         toc.EndUpdate();
         UpdateToc(toc);
      }

      /// <summary>Marks the current page in the table of contents.</summary>
      public void UpdateToc(TreeView toc)
      {
         foreach (TreeNode node in toc.Nodes)
         {
            bool current = node.Tag == CurrentPage;
            node.NodeFont = current ? new Font(toc.Font, FontStyle.Bold) : toc.Font;
            node.ForeColor = current || ((TocWzPage)node.Tag).Complete ? SystemColors.WindowText : SystemColors.GrayText;
         }
      }
   }

   public class TocWizard : Form
   {
      protected internal PageList mPages;
      protected int mTocWidth = 200;
      protected TreeView tocTOC;
      protected Panel pnlHeading;
      protected Panel pnlButtons;
      protected Panel pnlPage;
      protected Label lblTitle;
      protected Label lblSubtitle;
      protected Label mGrayText;
      protected PictureBox picWatermark;
      protected Button btnBack;
      protected Button btnNext;
      private readonly Button mBtnCancel;
      private readonly Button mHelpButton;
      private readonly Panel mThrobber;
      private readonly Stack<TocWzPage> mHistory = new Stack<TocWzPage>();
      private bool mPagesAdded;
      private bool mValidating;
      private bool mClosingByCancel;

      public TocWizard()
      {
         mPages = new PageList(this);
         Size = new Size(700, 500);
         MinimizeBox = false;
         MaximizeBox = false;
         ShowInTaskbar = false;
         FormBorderStyle = FormBorderStyle.FixedDialog;

         pnlHeading = new Panel { Dock = DockStyle.Top, Height = 60, BackColor = SystemColors.Window };
         lblTitle = new Label { Location = new Point(10, 8), AutoSize = true };
         lblTitle.Font = new Font(Font, FontStyle.Bold);
         lblSubtitle = new Label { Location = new Point(20, 30), AutoSize = true };
         picWatermark = new PictureBox { Dock = DockStyle.Right, Width = 60 };
         pnlHeading.Controls.AddRange(new Control[] { picWatermark, lblTitle, lblSubtitle });

         pnlButtons = new Panel { Dock = DockStyle.Bottom, Height = 45, Width = ClientSize.Width };
         mHelpButton = new Button { Text = "Help", Location = new Point(10, 10) };
         mGrayText = new Label { Location = new Point(95, 15), AutoSize = true, ForeColor = SystemColors.GrayText };
         mThrobber = new Panel { Location = new Point(95, 10), Size = new Size(30, 24), Visible = false };
         mThrobber.Controls.Add(new ProgressBar { Style = ProgressBarStyle.Marquee, Size = new Size(24, 20) });
         btnBack = new Button { Text = "< Back", Location = new Point(430, 10) };
         btnNext = new Button { Text = "Next >", Location = new Point(510, 10) };
         mBtnCancel = new Button { Text = "Cancel", Location = new Point(600, 10) };
         foreach (Button b in new[] { btnBack, btnNext, mBtnCancel })
         {
            b.Anchor = AnchorStyles.Top | AnchorStyles.Right;
         }
         pnlButtons.Controls.AddRange(new Control[] { mHelpButton, mGrayText, mThrobber, btnBack, btnNext, mBtnCancel });

         tocTOC = new TreeView { Dock = DockStyle.Left, Width = mTocWidth, ShowLines = false, ShowRootLines = false, FullRowSelect = true };
         pnlPage = new Panel { Dock = DockStyle.Fill };
         Controls.AddRange(new Control[] { pnlPage, tocTOC, pnlButtons, pnlHeading });

         btnBack.Click += delegate { GoBack(); };
         btnNext.Click += delegate { GoNext(); };
         mBtnCancel.Click += delegate { Cancel(); };
         mHelpButton.Click += delegate { CallHelp(); };
         tocTOC.BeforeSelect += delegate(object s, TreeViewCancelEventArgs e) { e.Cancel = true; };
         AcceptButton = btnNext;
      }

      public Button WzHelpButton
      {
         get { return mHelpButton; }
      }

      public Button BtnCancel
      {
         get { return mBtnCancel; }
      }

      /// <summary>Holds the busy indicator as its first control.</summary>
      public Panel ThrobberContainer
      {
         get { return mThrobber; }
      }

      public bool NextEnabled
      {
         get { return btnNext.Enabled; }
         set { btnNext.Enabled = value; }
      }

      public bool BackEnabled
      {
         get { return btnBack.Enabled; }
         set { btnBack.Enabled = value; }
      }

      public bool CancelEnabled
      {
         get { return mBtnCancel.Enabled; }
         set { mBtnCancel.Enabled = value; }
      }

      /// <summary>Adds the pages (once) and shows the wizard; true when it was finished.</summary>
      public bool Run(IWin32Window owner)
      {
         if (!mPagesAdded)
         {
            mPagesAdded = true;
            AddPages();
         }
         if (mPages.First == null)
         {
            return false;
         }
         tocTOC.Width = mTocWidth;
         mHistory.Clear();
         ShowPage(mPages.First);
         return ShowDialog(owner) == DialogResult.OK;
      }

      public virtual void AddPages()
      {
      }

      protected virtual void CallHelp()
      {
      }

      /// <summary>Called before a page is shown.</summary>
      protected virtual void BeforeActivate()
      {
      }

      /// <summary>Called when the current page is left.</summary>
      protected virtual void DoOldPage(MoveType move)
      {
      }

      public virtual void DoCancel(CancelEventArgs e)
      {
      }

      public virtual void DoFinish()
      {
         DialogResult = DialogResult.OK;
         Close();
      }

      public void RepopulateToc()
      {
         mPages.RepopulateToc(tocTOC);
      }

      /// <summary>Pages after page must be passed again.</summary>
      public void ForceRedoAfter(TocWzPage page)
      {
         bool after = false;
         foreach (TocWzPage p in mPages.Thread())
         {
            if (after)
            {
               p.Complete = false;
            }
            after = after || p == page;
         }
      }

      public bool IsCurrentPage(TocWzPage page)
      {
         return mPages.CurrentPage == page;
      }

      public void FocusNext()
      {
         btnNext.Focus();
      }

      public void StartThrobber()
      {
         mThrobber.Visible = true;
      }

      public void StopThrobber()
      {
         mThrobber.Visible = false;
      }

      private void ShowPage(TocWzPage page)
      {
         BeforeActivate();
         TocWzPage old = mPages.CurrentPage;
         mPages.CurrentPage = page;
         if (old != null && old != page)
         {
            old.Visible = false;
         }
         if (page.Parent != pnlPage)
         {
            page.Dock = DockStyle.Fill;
            pnlPage.Controls.Add(page);
         }
         page.Visible = true;
         lblTitle.Text = page.Title;
         lblSubtitle.Text = page.Subtitle;
         btnBack.Enabled = mHistory.Count > 0;
         btnNext.Text = mPages.Next(page) == null ? "Finish" : "Next >";
         btnNext.Enabled = true;
         mPages.RepopulateToc(tocTOC);
         page.OnActivate();
      }

      private void GoNext()
      {
         TocWzPage page = mPages.CurrentPage;
         if (page == null || mValidating)
         {
            return;
         }
         mValidating = true;
         page.Validate(delegate(PageValidationResult result)
         {
            if (InvokeRequired)
            {
               BeginInvoke((MethodInvoker)delegate { AfterValidation(page, result); });
            }
            else
            {
               AfterValidation(page, result);
            }
         });
      }

      private void AfterValidation(TocWzPage page, PageValidationResult result)
      {
         mValidating = false;
         if (result != PageValidationResult.Success || page != mPages.CurrentPage || IsDisposed)
         {
            return;
         }
         page.Complete = true;
         DoOldPage(MoveType.Next);
         TocWzPage next = mPages.Next(page);
         if (next == null)
         {
            DoFinish();
            return;
         }
         mHistory.Push(page);
         ShowPage(next);
      }

      private void GoBack()
      {
         if (mHistory.Count == 0 || mValidating)
         {
            return;
         }
         TocWzPage page = mPages.CurrentPage;
         DoOldPage(MoveType.Back);
         page.OnBack();
         TocWzPage previous = mHistory.Pop();
         previous.OnDevalidate();
         ShowPage(previous);
      }

      private void Cancel()
      {
         CancelEventArgs e = new CancelEventArgs();
         DoCancel(e);
         if (e.Cancel)
         {
            return;
         }
         mClosingByCancel = true;
         DialogResult = DialogResult.Cancel;
         Close();
      }

      protected override void OnFormClosing(FormClosingEventArgs e)
      {
         if (DialogResult != DialogResult.OK && !mClosingByCancel)
         {
            CancelEventArgs cancel = new CancelEventArgs();
            DoCancel(cancel);
            e.Cancel = cancel.Cancel;
         }
         base.OnFormClosing(e);
      }
   }
}

namespace VpxClientCommon.SchedulableWizardFramework
{
   /// <summary>A wizard whose result could be scheduled; here it runs at once like any other.</summary>
   public class SchedulableTocWizard : VpxClientCommon.WizardFramework.TocWizard
   {
   }
}
