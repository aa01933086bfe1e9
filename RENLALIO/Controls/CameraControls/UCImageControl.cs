/*
 * Hosts the image-adjustment panel for a camera view: exposure, histogram limits, gamma, contrast,
 * blur, frame stacking, zoom and reticle toggle, exposed as read-only scaled properties. Each
 * slider is paired with a numeric box, and the two are kept in step through the shared sem flag so
 * that one update does not bounce back from its twin. Any user change ends in a call to the
 * ImagePropChanged subscribers, passing this control, so they can re-read the properties and
 * redraw.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using RENLALIO.Camera;
using RENLALIO.Lang;
using System.Runtime.CompilerServices;
using System.Reflection;

namespace RENLALIO.Controls.CameraControls
{
    public partial class UCImageControl : UserControl
    {
        /// <summary>
        /// Re-entrancy guard: true means handlers may run, and each handler clears it while it
        /// writes the paired control, so that control's handler sees false and does nothing.
        /// </summary>
        bool sem;
        bool     bReticle;
        int      zoom;
        Bitmap   imgReticleOn, imgReticleOff;

        public UCImageControl()
        {
            InitializeComponent();
            // With sem false, the ValueChanged handlers raised by Reset skip syncing and
            // notifying. No subscriber exists yet either.
            sem = false;
            Reset();
            sem = true;
            // Zoom starts at 1, matching the zoom slider's initial value and its 1..4 range.
            zoom = 1;
            bReticle = true;
            Assembly a = Assembly.GetExecutingAssembly();
            // Both reticle images are read from embedded resources once. cmdReticle_Click swaps
            // them in later.
            imgReticleOff=new Bitmap(a.GetManifestResourceStream("WelnoDex.img.cmdDsblReticle.png"));
            imgReticleOn = new Bitmap(a.GetManifestResourceStream("WelnoDex.img.cmdReticle.png"));
        }

        #region properties

        public int Zoom
        {
            get { return zoom; }
        }

        public bool ShowReticle
        {
            get { return bReticle; }
        }

        public int ExposureTime
        {
            get
            {
                // Converts seconds in the box to milliseconds. For example, 2.5 s gives 2500; the
                // box allows 0.1 to 7200 s.
                return (int)(TExposure.Value * 1000);
            }
        }
        
        public float HistMin
        {
            get
            {
                // Divides the 0..65535 slider position by 65536. For example, 32768 gives 0.5.
                return (float)((float)trkHistMin.Value / 65536.0f);
            }
            set
            {
                trkHistMin.Value = (Int32)(value * 65535);
            }
        }

        public float HistMax
        {
            get
            {
                return (float)((float)trkHistMax.Value / 65536.0f);
            }
            set
            {
                trkHistMax.Value = (Int32)(value * 65535);
            }
        }

        public float Gamma
        {
            get
            {
                // The slider runs 0..5000, so the gamma is 0..5. The default of 1000 gives 1.0.
                return (float)trkGamma.Value / 1000.0f;
            }
        }

        public float Contrast
        {
            get
            {
                // The slider runs -1000..1000, giving -100..100, the same range the numeric box
                // uses.
                return (float)trkContrast.Value / 10.0f;
            }
        }

        public float Blur
        {
            get
            {
                // The slider runs 0..500, giving a blur factor of 0..5.
                return (float)trkBlur.Value / 100.0f;
            }
        }

        public eCameraStackMode StackMode
        {
            get
            {
                // Index 0 ("promediar") means Average. Any other index, including -1 when nothing
                // is selected, falls through to Sum.
                if (this.cStackMethod.SelectedIndex == 0) return eCameraStackMode.Average;
                return eCameraStackMode.Sum;
            }
        }

        public bool Stack
        {
            get
            {
                return chkStack.Checked;
            }
        }
        public Int32 StackFrames
        {
            get
            {
                return (Int32)TStackNum.Value;
            }
        }
        #endregion

        private void TExposure_ValueChanged(object sender, EventArgs e)
        {
            // Picks the arrow step by range: 0.1 up to 1 s, 1 below 60 s, 60 from 60 s on. For
            // example, at 60 s the next step up goes to 120 s.
            if (TExposure.Value <= 1)
                TExposure.Increment = 0.1M;
            else if (TExposure.Value > 1 && TExposure.Value < 60)
                TExposure.Increment = 1;
            else
                TExposure.Increment = 60;
            // Invoking r with no subscriber throws NullReferenceException. That exception, and any
            // thrown by a subscriber, is swallowed here and in every other handler.
            try
            {
                r(this);
            }
            catch
            {
            }
        }

        private void trkHistMin_Scroll(object sender, EventArgs e)
        {
            // Scroll only mirrors the value into the box, with sem cleared so the box does not
            // notify. Subscribers are told once, on MouseUp, rather than on every drag step.
            if (sem)
            {
                sem = false;
                THistMin.Value = (Decimal)trkHistMin.Value;
                sem = true;
            }
        }

        private void THistMin_ValueChanged(object sender, EventArgs e)
        {
            // A typed value is copied to the slider and then announced at once, since no MouseUp
            // follows keyboard or arrow input.
            if (sem)
            {
                sem = false;
                trkHistMin.Value = (Int32)THistMin.Value;
                sem = true;
                try { r(this); } catch { }
            }
        }

        private void trkHistMax_Scroll(object sender, EventArgs e)
        {
            if (sem)
            {
                sem = false;
                THistMax.Value = (Decimal)trkHistMax.Value;
                sem = true;
            }
        }

        private void THistMax_ValueChanged(object sender, EventArgs e)
        {
            if (sem)
            {
                sem = false;
                trkHistMax.Value = (Int32)THistMax.Value;
                sem = true;
                try { r(this); } catch { }
            }
        }

        private void trkGamma_Scroll(object sender, EventArgs e)
        {
            if (sem)
            {
                sem = false;
                // The slider keeps gamma times 1000. For example, position 1500 shows 1.5.
                TGamma.Value = (Decimal)trkGamma.Value/1000;
                sem = true;
            }
        }

        private void TGamma_ValueChanged(object sender, EventArgs e)
        {
            if (sem)
            {
                sem = false;
                // Scales back by 1000. For example, 2.25 becomes 2250, within the slider's
                // 0..5000.
                trkGamma.Value = (Int32)(TGamma.Value * 1000);
                sem = true;
                try { r(this); } catch { }
            }
        }

        private void trkContrast_Scroll(object sender, EventArgs e)
        {
            if (sem)
            {
                sem = false;
                // The slider holds contrast times 10. For example, -350 shows -35.
                TContrast.Value = (Decimal)trkContrast.Value / 10;
                sem = true;
            }
        }

        private void TContrast_ValueChanged(object sender, EventArgs e)
        {
            if (sem)
            {
                sem = false;
                trkContrast.Value = (Int32)(TContrast.Value * 10);
                sem = true;
                try { r(this); } catch { }
            }
        }

        private void trkBlur_Scroll(object sender, EventArgs e)
        {
            if (sem)
            {
                sem = false;
                // The slider holds blur times 100. For example, 250 shows 2.5.
                TBlur.Value = (Decimal)trkBlur.Value / 100;
                sem = true;
            }
        }

        private void TBlur_ValueChanged(object sender, EventArgs e)
        {
            if (sem)
            {
                sem = false;
                trkBlur.Value = (Int32)(TBlur.Value * 100);
                sem = true;
                try { r(this); } catch { }
            }
        }

        private void cmdReset_Click(object sender, EventArgs e)
        {
            Reset();
        }

        /// <summary>
        /// Setting the boxes raises their ValueChanged handlers. When sem is true, each syncs its
        /// slider and notifies, and the stack checkbox change notifies too, so one reset can raise
        /// several notifications.
        /// </summary>
        private void Reset()
        {
            THistMin.Value = 0;
            THistMax.Value = 65535;
            TGamma.Value = 1;
            TContrast.Value = 0;
            TBlur.Value = 0;
            chkStack.Checked = false;
            // TStackNum keeps the NumericUpDown default range of 0..100, so 5 is valid.
            TStackNum.Value = 5;
            cStackMethod.SelectedIndex = 0;
        }

        private void trkHistMin_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                r(this);
            }
            catch
            {
            }
        }

        private void trkHistMax_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                r(this);
            }
            catch
            {
            }
        }

        private void trkGamma_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                r(this);
            }
            catch { }
        }

        private void trkContrast_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                r(this);
            }
            catch { }
        }

        private void trkBlur_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                r(this);
            }
            catch { }
        }

        private void chkStack_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                r(this);
            }
            catch
            { }
        }

        private void cmdReticle_Click(object sender, EventArgs e)
        {
            // While the reticle is shown, the button displays the "disable" image, the action the
            // next click will take.
            bReticle = !bReticle;
            if (bReticle)
                cmdReticle.Image = imgReticleOff;
            else
                cmdReticle.Image = imgReticleOn;
            try
            {
                r(this);
            }
            catch
            {
            }
        }

        private void trackZoom_MouseUp(object sender, MouseEventArgs e)
        {
            // Zoom is read only on mouse release. A keyboard change of the slider does not update
            // it.
            zoom = trackZoom.Value;
            try
            {
                r(this);
            }
            catch
            {
            }
        }

        #region events

        /// <summary>
        /// Backing delegate for ImagePropChanged. It stays null until the first subscriber is
        /// added.
        /// </summary>
        PropChanged r;
        public event PropChanged ImagePropChanged
        {
            // Delegate.Combine accepts a null r or a null value, so the first add needs no special
            // case.
            add { r = (PropChanged)Delegate.Combine(r, value); }
            remove { r = (PropChanged)Delegate.Remove(r, value); }
        }

        #endregion
    }
}
