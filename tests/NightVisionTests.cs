/*
 * Toggling night mode recolours the controls of an already shown form to black backgrounds with
 * red-only text, and a second toggle restores each control's own colours. The restored colours
 * include a non-default button colour and a tool-strip combo box.
 */
using System.Drawing;
using System.Windows.Forms;
using MisaLix.Utils;
using NUnit.Framework;

namespace MisaLix.Tests
{
    public class NightVisionTests
    {
        [Test]
        public void ToggleTurnsOpenWindowsRedAndBack()
        {
            using (var form = new Form())
            {
                var panel = new Panel();
                var label = new Label();
                var button = new Button { BackColor = Color.CornflowerBlue };
                panel.Controls.Add(label);
                panel.Controls.Add(button);
                form.Controls.Add(panel);
                var combo = new ToolStripComboBox();
                form.Controls.Add(new ToolStrip(combo));
                // The form is shown before the first toggle, so the night mode must reach controls
                // of a window that is already open.
                form.Show();
                // These are captured before any toggle, so the second toggle is checked against
                // the starting colours rather than against fixed defaults.
                Color labelBack = label.BackColor, labelFore = label.ForeColor, comboBack = combo.BackColor;

                var nv = new NightVision();
                nv.Toggle();
                Assert.IsTrue(nv.NightMode);
                Assert.AreEqual(Color.Black, label.BackColor);
                Assert.AreEqual(Color.Black, button.BackColor);
                Assert.AreEqual(0, label.ForeColor.G);
                Assert.Greater(label.ForeColor.R, 0);

                nv.Toggle();
                Assert.IsFalse(nv.NightMode);
                Assert.AreEqual(labelBack, label.BackColor);
                Assert.AreEqual(labelFore, label.ForeColor);
                Assert.AreEqual(Color.CornflowerBlue, button.BackColor);
                Assert.AreEqual(comboBack, combo.BackColor);
            }
        }
    }
}
