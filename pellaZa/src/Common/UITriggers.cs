using System.Windows.Forms;

namespace pellaZa.Common
{
    /// <summary>
    /// Ties controls to a radio button: they follow its checked state now and whenever it changes.
    /// </summary>
    internal static class UITriggers
    {
        public static void OnCheckedEnable(RadioButton trigger, params Control[] targets)
        {
            Follow(trigger, targets, delegate(Control c, bool on) { c.Enabled = on; });
        }

        public static void OnCheckedVisible(RadioButton trigger, params Control[] targets)
        {
            Follow(trigger, targets, delegate(Control c, bool on) { c.Visible = on; });
        }

        public static void OnCheckedHidden(RadioButton trigger, params Control[] targets)
        {
            Follow(trigger, targets, delegate(Control c, bool on) { c.Visible = !on; });
        }

        private delegate void Apply(Control target, bool isChecked);

        private static void Follow(RadioButton trigger, Control[] targets, Apply apply)
        {
            System.EventHandler update = delegate
            {
                foreach (Control target in targets)
                {
                    apply(target, trigger.Checked);
                }
            };
            trigger.CheckedChanged += update;
            update(trigger, System.EventArgs.Empty);
        }
    }
}
