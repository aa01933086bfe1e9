/*
 * Builds a row of controls at runtime for each camera property passed to SetControls, and reports
 * user edits through configEvent as a (property, value) pair. Binary properties get a check box.
 * Other properties get a label, a track bar and a numeric box that share a propInfo in their Tag,
 * so each can update the other. Fractional values are kept on the track bar in hundredths, because
 * a TrackBar only holds integers. The busy flag is set while code changes control values, so the
 * handlers ignore those changes instead of echoing them. The reset button restores every row from
 * the property's current Value and sends that value again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using static RENLALIO.Camera.Drivers.QHYCam;


namespace MelriTo.dialogs
{
	public partial class QHYConfig : Form
    {
        /// <summary>
        /// Subscribers receive the CamControl as sender and the chosen value as the second
        /// argument.
        /// </summary>
        public delegate void QHYConfigEvent(object sender, object _args);
        public event QHYConfigEvent configEvent;
        /// <summary>
        /// True while code itself sets control values, and every handler checks it so those changes
        /// raise no configEvent; it starts true in the constructor and clears on Load.
        /// </summary>
        private bool busy;
        
        /// <summary>
        /// Links a non-binary property to its track bar and numeric box; one instance sits in the
        /// Tag of both controls, so either handler can reach the other.
        /// </summary>
        public class propInfo
        {
            public CamControl controlProperty { get; set; }
            public TrackBar controlTrack { get; set; }
            public NumericUpDown controlNum { get; set; }
        }
		public QHYConfig()
        {
            InitializeComponent();
            busy = true;
        }

        private void QHYConfig_Load(object sender, EventArgs e)
        {
            busy = false;
        }



        public void SetControls(List<CamControl> properties)
        {

            busy = true;
            SuspendLayout();
            // Rows start 15 pixels down and each adds 25, so three properties leave y at 90, and
            // that total is added to the form height below.
            int y = 15;
            foreach(var _prop in properties)
            {
                if (_prop.Binary)
                {
                    CheckBox chk = new CheckBox();
                    chk.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
                    chk.AutoSize = true;
                    chk.Location = new System.Drawing.Point(5, y);
                    chk.Size = new System.Drawing.Size(98, 21);
                    chk.Text = _prop.Name;
                    chk.UseVisualStyleBackColor = true;
                    // A check box Tag holds the CamControl itself rather than a propInfo, and the
                    // reset loop casts it accordingly.
                    chk.Tag = _prop;
                    chk.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
                    Controls.Add(chk);
                }
                else
                {
                    var lbl = new Label();
                    lbl.AutoSize = true;
                    lbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
                    lbl.Location = new System.Drawing.Point(5, y);
                    lbl.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
                    lbl.Size = new System.Drawing.Size(59, 24);
                    lbl.Text = _prop.Name + ":";
                    Controls.Add(lbl);

                    var tb = new TrackBar();
                    tb.AutoSize = false;
                    tb.Location = new System.Drawing.Point(120, y);
                    tb.Margin = new System.Windows.Forms.Padding(4);
                    tb.Size = new System.Drawing.Size(309, 25);
                    tb.SmallChange = (int)_prop.MaxValue / 10;
                    tb.TabIndex = 1;
                    // For a fractional property, MinValue 0, MaxValue 2.5 and Value 1.25 become a
                    // track range of 0 to 250 with the position at 125.
                    tb.Maximum = (int)(_prop.MaxValue * (_prop.Fractionary ? 100 : 1));
                    tb.Minimum = (int)(_prop.MinValue * (_prop.Fractionary ? 100 : 1));
                    tb.TickFrequency = _prop.Binary ? 1 : (tb.Maximum - tb.Minimum) / 10;
                    tb.Value = (int)(_prop.Value * (_prop.Fractionary ? 100 : 1));
                    tb.MouseUp += new System.Windows.Forms.MouseEventHandler(this.track_MouseUp);
                    Controls.Add(tb);

                    var nud = new NumericUpDown();
                    nud.Size = new System.Drawing.Size(54, 22);
                    // The numeric box keeps real units, with two decimals for fractional
                    // properties, so only the track bar is scaled.
                    nud.Increment = (decimal)(_prop.Fractionary ? 0.1 : 1.0);
                    nud.Location = new System.Drawing.Point(437, 15);
                    nud.Maximum = (decimal)_prop.MaxValue;
                    nud.Minimum = (decimal)_prop.MinValue;
                    nud.Value = (decimal)_prop.Value;
                    nud.DecimalPlaces = _prop.Fractionary ? 2 : 0;
                    nud.Location = new System.Drawing.Point(437, y);
                    nud.ValueChanged += new System.EventHandler(this.numericUpDown1_ValueChanged);
                    var pi = new propInfo { controlProperty = _prop, controlTrack = tb, controlNum = nud };
                    nud.Tag = pi;
                    tb.Tag = pi;
                    Controls.Add(nud);
                }

                y += 25;
            }
            
            Height += y;
            ResumeLayout(false);
            busy = false;
        }

        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            // A checked box sends the property's MaxValue, and an unchecked box sends its
            // MinValue.
            var _cc = (CamControl)((CheckBox)sender).Tag;
            if (!busy && configEvent != null)
            {
                configEvent(_cc, ((CheckBox)sender).Checked ? _cc.MaxValue : _cc.MinValue);
            }
        }

        /// <summary>
        /// Runs only when the mouse is released, so a drag sends one value rather than one per
        /// step.
        /// </summary>
        private void track_MouseUp(object sender, MouseEventArgs e)
        {
            if (busy)
                return;
            busy = true;
            var _cc = ((propInfo)(((TrackBar)sender).Tag)).controlProperty;
            var _trkb = ((propInfo)(((TrackBar)sender).Tag)).controlTrack;
            var _nud = ((propInfo)(((TrackBar)sender).Tag)).controlNum;
            // Clamps the position to the bar's range, then divides by 100 for fractional
            // properties, so 125 becomes 1.25.
            double _val = Math.Min(_trkb.Maximum, Math.Max(_trkb.Value, (double)_trkb.Minimum));
            _val /= _cc.Fractionary ? 100.0 : 1.0;
            if (configEvent != null)
            {
                configEvent(_cc, _val);
            }
            // Setting the numeric box raises its ValueChanged, which returns early because busy is
            // still true.
            _nud.Value = (decimal)_val;
            busy = false;
        }

        private void numericUpDown1_ValueChanged(object sender, EventArgs e)
        {
            if (busy)
                return;
            busy = true;
            var _cc = ((propInfo)(((NumericUpDown)sender).Tag)).controlProperty;
            var _trkb = ((propInfo)(((NumericUpDown)sender).Tag)).controlTrack;
            var _nud = ((propInfo)(((NumericUpDown)sender).Tag)).controlNum;
            // The clamped value only moves the track bar, scaled by 100 when fractional; the event
            // itself carries the box's unclamped Value.
            double _val = Math.Min(((double)_nud.Maximum), Math.Max(((double)_nud.Value), (double)_nud.Minimum));
            if (configEvent != null)
            {
                configEvent(_cc, (double)((NumericUpDown)sender).Value);
            }
            _trkb.Value = (int)(_val * (_cc.Fractionary ? 100 : 1));
            busy = false;
        }

        private void cmdReset_Click(object sender, EventArgs e)
        {
			// Busy stays true for the whole loop, so the check box and numeric box handlers send
			// no second event; the loop sends each value itself.
			busy = true;
			// Controls also holds labels and the reset button, which neither branch handles; each
			// non-binary property is reached once, through its track bar.
			foreach (var ctrl in Controls)
			{
				if (ctrl is TrackBar)
				{
					var _cc = ((propInfo)(((TrackBar)ctrl).Tag)).controlProperty;
					var _trkb = ((propInfo)(((TrackBar)ctrl).Tag)).controlTrack;
					var _nud = ((propInfo)(((TrackBar)ctrl).Tag)).controlNum;
					_trkb.Value = (int)(_cc.Value*(_cc.Fractionary? 100: 1));
					_nud.Value = (decimal)_cc.Value;
					if (configEvent != null)
						configEvent(_cc, _cc.Value);
				}
				
				else if (ctrl is CheckBox)
				{
					var _chk = ((CheckBox)ctrl);
					var _cc = (CamControl)_chk.Tag;
					// A binary property counts as on only when Value exactly equals MaxValue.
					_chk.Checked = (_cc.Value == _cc.MaxValue);
					if (configEvent != null)
					{
						configEvent(_cc, _cc.Value);
					}
				}
			}
			busy = false;
        }
    }
}
