// Stand-in for the host client's custom controls (EvteTo.CustomControls): buttons with state
// images, labels, menus, a command list, a meter, memory and disk-size inputs, address inputs, a
// check-box tree and an HTML view. Each is a small Windows Forms control doing what the plug-in
// asks of it; designer-only properties are kept as plain values.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Net;
using System.Windows.Forms;
using EvteTo.CustomControls.Util;

namespace EvteTo.CustomControls
{
   /// <summary>
   /// A button with an id and a state. With BackgroundImageEx (a strip of ImageCount images) it
   /// shows the image of its state: normal, pressed/selected, then disabled. Only a normal button
   /// answers a click.
   /// </summary>
   public class ButtonEx : Button
   {
      private ButtonState mState = ButtonState.Enabled;
      private Bitmap mStrip;
      private int mImageCount = 1;

      public string ID { get; set; }

      public int GroupID { get; set; }

      public ButtonTextOptions ButtonTextOptions { get; set; }

      public ButtonStyle Style { get; set; }

      public ButtonState State
      {
         get { return mState; }
         set
         {
            mState = value;
            Enabled = value != ButtonState.Disabled;
            ShowStateImage();
         }
      }

      /// <summary>A selected button stands pressed: clicking it does nothing.</summary>
      protected override void OnClick(EventArgs e)
      {
         if (mState != ButtonState.Selected)
         {
            base.OnClick(e);
         }
      }

      public int ImageCount
      {
         get { return mImageCount; }
         set
         {
            mImageCount = Math.Max(1, value);
            ShowStateImage();
         }
      }

      public Bitmap BackgroundImageEx
      {
         get { return mStrip; }
         set
         {
            mStrip = value;
            ShowStateImage();
         }
      }

      private void ShowStateImage()
      {
         if (mStrip == null)
         {
            return;
         }
         int index = mState == ButtonState.Selected ? 1 : mState == ButtonState.Disabled ? 2 : 0;
         index = Math.Min(index, mImageCount - 1);
         int width = mStrip.Width / mImageCount;
         Image = mStrip.Clone(new Rectangle(index * width, 0, width, mStrip.Height), mStrip.PixelFormat);
         if (ButtonTextOptions == ButtonTextOptions.Image || Style == ButtonStyle.Normal_ImageOnly)
         {
            Size = new Size(width + 4, mStrip.Height + 4);
         }
      }
   }

   public class LabelEx : Label
   {
      public bool AntiAliasedText { get; set; }

      /// <summary>Draws its own text: Mono's Label draws none when it is no higher than its font's height.</summary>
      protected override void OnPaint(PaintEventArgs e)
      {
         TextRenderer.DrawText(e.Graphics, Text, Font, ClientRectangle, Enabled ? ForeColor : SystemColors.GrayText,
                               TextFormatFlags.EndEllipsis);
      }
   }

   public class LinkLabelEx : LinkLabel
   {
      public bool AntiAliasedText { get; set; }
   }

   public class ToolStripMenuItemEx : ToolStripMenuItem
   {
      public ToolStripMenuItemEx()
      {
      }

      public ToolStripMenuItemEx(string text) : base(text)
      {
      }

      public int Id { get; set; }
   }

   public class ContextMenuStripEx : ContextMenuStrip
   {
   }

   /// <summary>One command of a CommandList.</summary>
   public class CommandListItem
   {
      internal readonly LinkLabel Link = new LinkLabel();

      internal CommandListItem(string text, int imageIndex, object tag)
      {
         Link.Text = text;
         Link.AutoSize = true;
         Link.ImageIndex = imageIndex;
         Link.ImageAlign = ContentAlignment.MiddleLeft;
         Link.TextAlign = ContentAlignment.MiddleRight;
         Tag = tag;
      }

      public object Tag { get; set; }

      public bool Visible
      {
         get { return Link.Visible; }
         set { Link.Visible = value; }
      }
   }

   /// <summary>A column of clickable commands, each with an icon from ImageList.</summary>
   public class CommandList : FlowLayoutPanel
   {
      public delegate void ItemClickedHandler(object sender, CommandListItem item);

      private ImageList mImageList;

      public event ItemClickedHandler ItemClicked;

      public CommandList()
      {
         FlowDirection = FlowDirection.TopDown;
         Items = new CommandListItemCollection(this);
      }

      public CommandListItemCollection Items { get; private set; }

      public ImageList ImageList
      {
         get { return mImageList; }
         set
         {
            mImageList = value;
            foreach (CommandListItem item in Items)
            {
               item.Link.ImageList = value;
            }
         }
      }

      public class CommandListItemCollection : List<CommandListItem>
      {
         private readonly CommandList mOwner;

         internal CommandListItemCollection(CommandList owner)
         {
            mOwner = owner;
         }

         public CommandListItem Add(string text, int imageIndex, object tag)
         {
            CommandListItem item = new CommandListItem(text, imageIndex, tag);
            item.Link.ImageList = mOwner.mImageList;
            item.Link.LinkClicked += delegate
            {
               if (mOwner.ItemClicked != null)
               {
                  mOwner.ItemClicked(mOwner, item);
               }
            };
            Add(item);
            mOwner.Controls.Add(item.Link);
            return item;
         }
      }
   }

   /// <summary>A bar showing Value between Minimum and Maximum in Segments segments.</summary>
   public class MeterControl : Control
   {
      private long mValue;

      public MeterControl()
      {
         Maximum = 100;
         Segments = 10;
         Color1 = Color.Green;
         Color2 = Color.Orange;
         Color3 = Color.Red;
         DoubleBuffered = true;
      }

      public long Minimum { get; set; }
      public long Maximum { get; set; }
      public int Segments { get; set; }
      /// <summary>The segment from which Color2 is used.</summary>
      public int Threshold1 { get; set; }
      /// <summary>The segment from which Color3 is used.</summary>
      public int Threshold2 { get; set; }
      public Color Color1 { get; set; }
      public Color Color2 { get; set; }
      public Color Color3 { get; set; }
      public Bitmap MeterBackgroundImage { get; set; }
      public Bitmap MeterForegroundImage { get; set; }

      public long Value
      {
         get { return mValue; }
         set
         {
            mValue = value;
            Invalidate();
         }
      }

      protected override void OnPaint(PaintEventArgs e)
      {
         base.OnPaint(e);
         long range = Maximum - Minimum;
         int segments = Math.Max(1, Segments);
         int lit = range <= 0 ? 0 : (int)Math.Min(segments, Math.Max(0, (mValue - Minimum) * segments / range));
         float width = (float)Width / segments;
         for (int i = 0; i < segments; i++)
         {
            Color color = i < lit ? (i >= Threshold2 ? Color3 : i >= Threshold1 ? Color2 : Color1) : SystemColors.ControlLight;
            using (Brush brush = new SolidBrush(color))
            {
               e.Graphics.FillRectangle(brush, i * width + 1, 0, width - 2, Height);
            }
         }
      }
   }

   /// <summary>A memory size in MB between MinMB and MaxMB, in steps of Increment.</summary>
   public class MemoryControlLight : UserControl
   {
      protected readonly NumericUpDown mSpin = new NumericUpDown();

      public MemoryControlLight()
      {
         mSpin.Maximum = ulong.MaxValue;
         mSpin.Width = 100;
         Controls.Add(mSpin);
         Label unit = new Label { Text = "MB", Left = 105, Top = 3, AutoSize = true };
         Controls.Add(unit);
         Height = mSpin.Height;
      }

      public ulong MinMB
      {
         get { return (ulong)mSpin.Minimum; }
         set { mSpin.Minimum = Math.Min(value, (ulong)mSpin.Maximum); }
      }

      public ulong MaxMB
      {
         get { return (ulong)mSpin.Maximum; }
         set { mSpin.Maximum = Math.Max(value, (ulong)mSpin.Minimum); }
      }

      public ulong ValueMB
      {
         get { return (ulong)mSpin.Value; }
         set { mSpin.Value = Math.Max(mSpin.Minimum, Math.Min(mSpin.Maximum, value)); }
      }

      /// <summary>Focuses the input.</summary>
      public void Activate()
      {
         mSpin.Select();
      }
   }

   /// <summary>A memory input that also knows the guest's and the policy's limits.</summary>
   public class MemoryControl : MemoryControlLight
   {
      public enum DisplayModes { Normal }

      public delegate void ValueChangedEventHandler(EventArgs e);

      public event ValueChangedEventHandler ValueChanged;

      public MemoryControl()
      {
         mSpin.ValueChanged += delegate(object sender, EventArgs e)
         {
            if (ValueChanged != null)
            {
               ValueChanged(e);
            }
         };
      }

      public ulong Increment
      {
         get { return (ulong)mSpin.Increment; }
         set { mSpin.Increment = value; }
      }

      public DisplayModes DisplayMode { get; set; }
      public ulong GosMinMB { get; set; }
      public ulong GosRecMB { get; set; }
      public ulong GosMaxMB { get; set; }
      public ulong? HotCurrentMB { get; set; }
      public ulong? HotMinMB { get; set; }
      public ulong? HotMaxMB { get; set; }
      public ulong? PolicyMinMB { get; set; }
      public ulong? PolicyMaxMB { get; set; }
      public bool ShowHotAddText { get; set; }
      public bool ShowLinuxText { get; set; }
      public bool ShowPolicyText { get; set; }
   }

   /// <summary>A disk size in bytes, entered in GB.</summary>
   public class DiskCapControl : UserControl
   {
      private const decimal GB = 1024m * 1024m * 1024m;
      private readonly NumericUpDown mSpin = new NumericUpDown();
      private long mMinimum;
      private long mMaximum = long.MaxValue;

      public DiskCapControl()
      {
         mSpin.DecimalPlaces = 2;
         mSpin.Maximum = decimal.MaxValue;
         mSpin.Width = 100;
         Controls.Add(mSpin);
         Controls.Add(new Label { Text = "GB", Left = 105, Top = 3, AutoSize = true });
         Height = mSpin.Height;
      }

      public long Minimum
      {
         get { return mMinimum; }
         set { SetRange(value, mMaximum); }
      }

      public long Maximum
      {
         get { return mMaximum; }
         set { SetRange(mMinimum, value); }
      }

      public long Value
      {
         get { return (long)(mSpin.Value * GB); }
         set { mSpin.Value = Math.Max(mSpin.Minimum, Math.Min(mSpin.Maximum, value / GB)); }
      }

      /// <summary>The size as shown, with its unit.</summary>
      public string ValueString
      {
         get { return mSpin.Value.ToString("0.##") + " GB"; }
      }

      public void SetRange(long minimum, long maximum)
      {
         mMinimum = minimum;
         mMaximum = Math.Max(minimum, maximum);
         mSpin.Minimum = Math.Round(mMinimum / GB, 2, MidpointRounding.AwayFromZero);
         mSpin.Maximum = Math.Round(mMaximum / GB, 2, MidpointRounding.ToEven);
      }
   }

   /// <summary>A text box for an IP address.</summary>
   public class IPAddressEdit : TextBox
   {
   }

   /// <summary>A text box for a network address of the kinds in Type.</summary>
   public class NetworkAddressInput : TextBox
   {
      public event EventHandler NetworkAddressChanged;

      public NetworkAddressType Type { get; set; }

      public string NetworkAddress
      {
         get { return Text.Trim(); }
         set { Text = value; }
      }

      public bool ValidateNetworkAddress()
      {
         return Util.NetworkAddress.ValidateNetworkAddress(NetworkAddress, Type);
      }

      protected override void OnTextChanged(EventArgs e)
      {
         base.OnTextChanged(e);
         if (NetworkAddressChanged != null)
         {
            NetworkAddressChanged(this, e);
         }
      }
   }

   /// <summary>A tree with check boxes that the program can set and the user may be kept from changing.</summary>
   public class TreeViewEx : TreeView
   {
      public enum CheckBoxStateEx { Unchecked, Checked }

      private bool mSetting;

      public TreeViewEx()
      {
         CheckBoxes = true;
      }

      public bool ReadOnlyCheckBoxesEx { get; set; }
      public bool AntiAliasedText { get; set; }
      public bool CheckBoxesEx { get; set; }
      public string DisplayMessage { get; set; }
      public bool EnableRedrawOptimizations { get; set; }
      public bool FireNodeAddedEvent { get; set; }
      public bool IsSelectionOnly { get; set; }
      public int MaxLengthInlineEditing { get; set; }
      public bool PropagateUp { get; set; }
      public bool TopLevelContextMenu { get; set; }

      public TreeNode AddCheckedTreeNode(TreeNodeCollection nodes, string text, int imageIndex, bool isChecked)
      {
         TreeNode node = new TreeNode(text, imageIndex, imageIndex);
         nodes.Add(node);
         SetNodeCheckedState(node, isChecked);
         return node;
      }

      public void SetNodeCheckedState(TreeNode node, bool isChecked)
      {
         mSetting = true;
         try
         {
            node.Checked = isChecked;
         }
         finally
         {
            mSetting = false;
         }
      }

      public CheckBoxStateEx GetCheckBoxStateEx(TreeNode node)
      {
         return node.Checked ? CheckBoxStateEx.Checked : CheckBoxStateEx.Unchecked;
      }

      public void PostRefresh()
      {
         if (IsHandleCreated)
         {
            BeginInvoke((MethodInvoker)Refresh);
         }
      }

      public void PostSelectNode(TreeNode node)
      {
         if (IsHandleCreated)
         {
            BeginInvoke((MethodInvoker)delegate { SelectedNode = node; });
         }
         else
         {
            SelectedNode = node;
         }
      }

      protected override void OnBeforeCheck(TreeViewCancelEventArgs e)
      {
         if (ReadOnlyCheckBoxesEx && !mSetting)
         {
            e.Cancel = true;
         }
         base.OnBeforeCheck(e);
      }
   }

   /// <summary>A web browser view whose page can call back into ScriptingObject.</summary>
   public class HtmlView : UserControl
   {
      public delegate void OnNavigating(WebBrowserNavigatingEventArgs e);

      public delegate void OnNavigated(WebBrowserNavigatedEventArgs e);

      private readonly WebBrowser mBrowser = new WebBrowser();

      public event OnNavigating Navigating;
      public event OnNavigated Navigated;

      public HtmlView()
      {
         mBrowser.Dock = DockStyle.Fill;
         mBrowser.Navigating += delegate(object s, WebBrowserNavigatingEventArgs e)
         {
            if (Navigating != null)
            {
               Navigating(e);
            }
         };
         mBrowser.Navigated += delegate(object s, WebBrowserNavigatedEventArgs e)
         {
            if (Navigated != null)
            {
               Navigated(e);
            }
         };
         Controls.Add(mBrowser);
      }

      public object ScriptingObject
      {
         get { return mBrowser.ObjectForScripting; }
         set { mBrowser.ObjectForScripting = value; }
      }

      public string DocumentText
      {
         get { return mBrowser.DocumentText; }
         set { mBrowser.DocumentText = value; }
      }

      public HtmlDocument Document
      {
         get { return mBrowser.Document; }
      }

      public void NavigateToURL(string url)
      {
         mBrowser.Navigate(url);
      }
   }
}

namespace EvteTo.CustomControls.Util
{
   [Flags]
   public enum NetworkAddressType { HTTP_HTTPS = 1, IP_ADDRESS = 2, DOMAIN = 4 }

   public static class NetworkAddress
   {
      /// <summary>The address as a URI; https when no scheme is given.</summary>
      public static Uri ToUri(string address)
      {
         return new Uri(address.Contains("://") ? address : "https://" + address);
      }

      /// <summary>True when the address is one of the given kinds (a host may carry a port).</summary>
      public static bool ValidateNetworkAddress(string address, NetworkAddressType types)
      {
         if (string.IsNullOrEmpty(address))
         {
            return false;
         }
         Uri uri;
         bool hasScheme = address.Contains("://");
         if (hasScheme && (types & NetworkAddressType.HTTP_HTTPS) == 0)
         {
            return false;
         }
         if (!Uri.TryCreate(hasScheme ? address : "https://" + address, UriKind.Absolute, out uri)
            || (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps))
         {
            return false;
         }
         IPAddress ip;
         if (IPAddress.TryParse(uri.Host.Trim('[', ']'), out ip))
         {
            return hasScheme || (types & NetworkAddressType.IP_ADDRESS) != 0;
         }
         return Uri.CheckHostName(uri.Host) == UriHostNameType.Dns
            && (hasScheme || (types & NetworkAddressType.DOMAIN) != 0);
      }
   }
}
