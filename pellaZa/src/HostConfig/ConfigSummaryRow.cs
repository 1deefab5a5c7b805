/*
 * Lays out two labels side by side in a row of fixed height, each cutting long text with an
 * ellipsis. The name label sits at NameLeft and is NameWidth wide, and the value label fills the
 * rest of the width. Every change to NameLeft, NameWidth or the row's size runs LayoutRow again,
 * so both labels always match the current geometry.
 */
using System;
using System.Windows.Forms;

namespace pellaZa.HostConfig
{
   /// <summary>
   /// One row of a host configuration page: a name at NameLeft, NameWidth wide, and its value
   /// after it up to the right edge.
   /// </summary>
   public class ConfigSummaryRow : UserControl
   {
      private readonly Label mName = new Label();
      private readonly Label mValue = new Label();
      private int mNameLeft;
      private int mNameWidth = 100;

      public ConfigSummaryRow()
      {
         mName.AutoEllipsis = true;
         mValue.AutoEllipsis = true;
         Controls.Add(mName);
         Controls.Add(mValue);
         Height = 18;
         LayoutRow();
      }

      public int NameLeft
      {
         get { return mNameLeft; }
         set { mNameLeft = value; LayoutRow(); }
      }

      public int NameWidth
      {
         get { return mNameWidth; }
         set { mNameWidth = value; LayoutRow(); }
      }

      public string RowName
      {
         get { return mName.Text; }
         set { mName.Text = value; }
      }

      public string RowValue
      {
         get { return mValue.Text; }
         set { mValue.Text = value; }
      }

      protected override void OnResize(EventArgs e)
      {
         base.OnResize(e);
         LayoutRow();
      }

      private void LayoutRow()
      {
         mName.SetBounds(mNameLeft, 0, mNameWidth, Height);
         int valueLeft = mNameLeft + mNameWidth;
         // Math.Max keeps the value width at zero, never negative, when the row is narrower than
         // the name. For example, a width of 80 with the defaults 0 and 100 gives valueLeft 100
         // and a value width of 0.
         mValue.SetBounds(valueLeft, 0, Math.Max(0, Width - valueLeft), Height);
      }
   }
}
