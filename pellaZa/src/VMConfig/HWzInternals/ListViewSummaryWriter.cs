/*
 * Adds caption and text rows to a ListView, appending a colon to each caption. The localized
 * variants look each name up in PluginResource through a ResourceManager and use the name itself
 * when no string resource exists.
 */
using System;
using System.Windows.Forms;

namespace pellaZa.VMConfig.HWzInternals {
   internal class ListViewSummaryWriter : ISummaryWriter {
      private System.Resources.ResourceManager resManager = new System.Resources.ResourceManager(typeof(pellaZa.PluginResource));

      protected ListViewSummaryWriter() {         
      }

      public ListViewSummaryWriter(ListView list) {
         mListView = list;
      }

      void ISummaryWriter.AddSummaryItem(string caption, string text) {
         AddItem(caption, text);
      }

      /// <summary>
      /// Example: a missing key "Foo" comes back as "Foo"; a null or empty name gives an empty
      /// string.
      /// </summary>
      private string GetLocString(string name) {
         if (null == name || string.Empty == name) {
            return string.Empty;
         }

         String value = resManager.GetObject(name) as string;
         if (null == value) {
            value = name;
         }

         return value;
      }

      void ISummaryWriter.AddLocalizedItem2(string caption_name, string text_name) {
         string caption = GetLocString(caption_name);
         string text = GetLocString(text_name);
         AddItem(caption, text);
      }

      void ISummaryWriter.AddLocalizedItem(string caption_name, string text) {
         string caption = GetLocString(caption_name);
         AddItem(caption, text);
      }




      /// <summary>
      /// With no ListView (the protected constructor leaves it null) rows are silently dropped.
      /// </summary>
      public void AddItem(string caption, string text) {
         if (null != mListView) {
            ListViewItem item = new ListViewItem(caption + ":");

            item.SubItems.Add(text);

            mListView.Items.Add(item);
         }
      }

      protected ListView mListView = null;
   }
}
