using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace MisaLix.Utils
{
    /// <summary>
    /// Night vision: turns the open windows red on black, so the eye stays dark-adapted at the
    /// telescope, and gives every control back the colours it had.
    /// </summary>
    public class NightVision
    {
        private static readonly Color NightRed = Color.FromArgb(190, 0, 0);
        private readonly List<Action> restore = new List<Action>();

        public bool NightMode { get; private set; }

        public void Toggle()
        {
            if (NightMode)
            {
                Reset();
                return;
            }
            foreach (Form f in Application.OpenForms)
                Night(f);
            NightMode = true;
        }

        public void Reset()
        {
            // Last saved first: a control seen twice (a ToolStrip's hosted combo is also one of its
            // controls) gets back the colours it had before the first change.
            for (int n = restore.Count - 1; n >= 0; n--)
                restore[n]();
            restore.Clear();
            NightMode = false;
        }

        // Children first: a child that inherits its parent's colours is saved before the parent
        // changes them.
        private void Night(Control c)
        {
            foreach (Control child in c.Controls)
                Night(child);
            if (c is ToolStrip ts)
                foreach (ToolStripItem i in ts.Items)
                    Night(i);
            Darken(c.BackColor, c.ForeColor, (b, f) => { c.BackColor = b; c.ForeColor = f; });
        }

        private void Night(ToolStripItem i)
        {
            if (i is ToolStripDropDownItem d)
                foreach (ToolStripItem sub in d.DropDownItems)
                    Night(sub);
            Darken(i.BackColor, i.ForeColor, (b, f) => { i.BackColor = b; i.ForeColor = f; });
        }

        private void Darken(Color back, Color fore, Action<Color, Color> set)
        {
            restore.Add(() => set(back, fore));
            set(Color.Black, NightRed);
        }
    }
}
