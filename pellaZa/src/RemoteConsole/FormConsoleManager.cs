/*
 * Keeps at most one remote console window per inventory tree node, raising an existing window
 * instead of opening a second. ShowConsole creates the shared dictionary on first use, then looks
 * up the node, creates, hooks and stores a window if none is stored, and shows it. The close
 * handler unhooks the form and removes its entry, so the next open for that node builds a fresh
 * window.
 */
using System.Collections.Generic;
using torveTia;
using System.Windows.Forms;

namespace pellaZa.RemoteConsole {
   class FormConsoleManager {
      private static Dictionary<InventoryTreeNode, FormRemoteConsole> _consoles;
      /// <summary>
      /// Always returns true, whether a window was created or an existing one was reused.
      /// </summary>
      public static bool OpenConsole(InventoryTreeNode node) {
         ShowConsole(node);
         return true;
      }
      private static void ShowConsole(InventoryTreeNode node) {
         if (_consoles == null) {
            _consoles = new Dictionary<InventoryTreeNode, FormRemoteConsole>();
         }
         FormRemoteConsole formConsole = null;
         lock (_consoles) {
            formConsole = null;
            _consoles.TryGetValue(node, out formConsole);
            if (formConsole == null) {
               formConsole = new FormRemoteConsole(node);
               formConsole.FormClosed += OnFormConsoleClosed;
               _consoles[node] = formConsole;
            }
            formConsole.Show();
            formConsole.BringToFront();
         }
      }
      private static void OnFormConsoleClosed(object sender, FormClosedEventArgs e) {
         FormRemoteConsole formConsole = sender as FormRemoteConsole;
         if (formConsole != null) {
            formConsole.FormClosed -= OnFormConsoleClosed;
            InventoryTreeNode node = null;
            // The dictionary is keyed by node, so finding the closed form's node needs a linear
            // scan over the values.
            foreach (KeyValuePair<InventoryTreeNode, FormRemoteConsole> kv in _consoles) {
               if (kv.Value == formConsole) {
                  node = kv.Key;
                  break;
               }
            }
            if (node != null) {
               _consoles.Remove(node);
            }
         }
      }
   }
}
