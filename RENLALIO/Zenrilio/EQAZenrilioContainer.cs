/*
 * A four-page settings wizard form. It shows one page control at a time in the upper panel of a
 * split container and swaps pages as Next and Previous move a step counter between 0 and 3; the
 * Next click after step 3 closes the form with DialogResult OK. The caller sets ConfigOptions,
 * DataBase and devices before the form loads, because Load reads the options' language and hands
 * the same objects to the pages. The pages edit that shared options object directly, and Cancel or
 * any close without OK copies the saved snapshot back into it.
 */
namespace RENLALIO.Zenrilio {
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	
	public class EQAZenrilioContainer : System.Windows.Forms.Form {
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.SplitContainer mainContainer;
		private System.Windows.Forms.Button cancel;
		private System.Windows.Forms.Button previous;
		private System.Windows.Forms.Button next;

        private ProgramOptions configoptions;
        /// <summary>
        /// Snapshot copy of the options, taken when ConfigOptions is assigned, used to undo page
        /// edits on cancel or close.
        /// </summary>
        private ProgramOptions originaloptions;
        private RENLALIO.Devices.Devices _devices;
        private RENLALIO.Database.eqDatabase db;
        private ChangeOpacity m;

        /// <summary>
        /// Index of the page shown: 0 welcome, 1 general, 2 telescope, 3 others; the value 4 ends
        /// the wizard.
        /// </summary>
        private short step = 0;
        private System.ComponentModel.IContainer components;

        private EQAZenrilioTelescopeRelated telescope;
        private EQAZenrilioWelcome welcome;
        private EQAZenrilioGeneral general;
        private EQAZenrilioOthers others;
        private RENLALIO.i18n.MessageServer msgServer;
		
        #region "Dispose"
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
        #endregion

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RENLALIO.Zenrilio.EQAZenrilioContainer));
			this.mainContainer = new System.Windows.Forms.SplitContainer();
			this.cancel = new System.Windows.Forms.Button();
			this.previous = new System.Windows.Forms.Button();
			this.next = new System.Windows.Forms.Button();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.mainContainer.Panel2.SuspendLayout();
			this.mainContainer.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// mainContainer
			// 
			this.mainContainer.Location = new System.Drawing.Point(22, 6);
			this.mainContainer.Name = "mainContainer";
			this.mainContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// mainContainer.Panel2
			// 
			this.mainContainer.Panel2.Controls.Add(this.cancel);
			this.mainContainer.Panel2.Controls.Add(this.previous);
			this.mainContainer.Panel2.Controls.Add(this.next);
			this.mainContainer.Size = new System.Drawing.Size(449, 286);
			this.mainContainer.SplitterDistance = 253;
			this.mainContainer.TabIndex = 1;
			// 
			// cancel
			// 
			this.cancel.Cursor = System.Windows.Forms.Cursors.Hand;
			this.cancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.cancel.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cancel.Image = global::MisaLix.Properties.Resources.stop;
			this.cancel.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.cancel.Location = new System.Drawing.Point(144, 3);
			this.cancel.Name = "cancel";
			this.cancel.Size = new System.Drawing.Size(96, 23);
			this.cancel.TabIndex = 2;
			this.cancel.Text = "Cancelar";
			this.cancel.UseVisualStyleBackColor = true;
		    this.cancel.Click += cancel_Click;
			// 
			// previous
			// 
			this.previous.Cursor = System.Windows.Forms.Cursors.Hand;
			this.previous.Enabled = false;
			this.previous.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.previous.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.previous.Image = global::MisaLix.Properties.Resources.back;
			this.previous.Location = new System.Drawing.Point(246, 3);
			this.previous.Name = "previous";
			this.previous.Size = new System.Drawing.Size(96, 23);
			this.previous.TabIndex = 1;
			this.previous.Text = "Anterior";
			this.previous.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.previous.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.previous.UseVisualStyleBackColor = true;
		    this.previous.Click += previous_Click;
			// 
			// next
			// 
			this.next.Cursor = System.Windows.Forms.Cursors.Hand;
			this.next.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.next.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.next.Image = global::MisaLix.Properties.Resources.forward;
			this.next.Location = new System.Drawing.Point(348, 3);
			this.next.Name = "next";
			this.next.Size = new System.Drawing.Size(96, 23);
			this.next.TabIndex = 0;
			this.next.Text = "Siguiente";
			this.next.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.next.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
			this.next.UseVisualStyleBackColor = true;
		    this.next.Click += next_Click;
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(-2, -2);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(21, 304);
			this.pictureBox1.TabIndex = 0;
			this.pictureBox1.TabStop = false;
			// 
			// EQAZenrilioContainer
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(472, 298);
			this.Controls.Add(this.mainContainer);
			this.Controls.Add(this.pictureBox1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "EQAZenrilioContainer";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "MisaLix 2: First Time Wizard";
			this.Load += new System.EventHandler(this.EQAZenrilioContainer_Load);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.EQAZenrilioContainer_FormClosing);
			this.mainContainer.Panel2.ResumeLayout(false);
			this.mainContainer.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);

		}

        #region Contructors
        public EQAZenrilioContainer()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            // Server de internalización
            msgServer = new RENLALIO.i18n.MessageServer();
		}
        #endregion

        #region "Properties"
        public ProgramOptions ConfigOptions {
			get { return configoptions; }
			set {
				configoptions = value;
				// A new copy is taken on every assignment, so a restore returns to the values
				// present at the latest assignment.
				originaloptions = new ProgramOptions(configoptions);
			}
		}
        public RENLALIO.Devices.Devices devices
        {
            set { _devices = value; }
        }

        public RENLALIO.Database.eqDatabase DataBase {
			get { return db; }
			set { db = value; }
		}
        #endregion

        #region "Events"
        public event ChangeOpacity UserChangeOpacity
        {
            // Subscribers are kept in the delegate field m, which ChangeOpacity invokes.
            add { this.m = (ChangeOpacity)Delegate.Combine(this.m, value); }
            remove { this.m = (ChangeOpacity)Delegate.Remove(this.m, value); }
        }
        #endregion

        #region "Metodos privados"
        private void EQAZenrilioContainer_Load(object sender, System.EventArgs e)
		{
            SetUILanguage();

			welcome = new EQAZenrilioWelcome();
			general = new EQAZenrilioGeneral();
			telescope = new EQAZenrilioTelescopeRelated();
			others = new EQAZenrilioOthers();

			welcome.ConfigOptions = configoptions;
			welcome.DataBase = db;
			general.ConfigOptions = configoptions;
			general.DataBase = db;
			telescope.ConfigOptions = configoptions;
			telescope.DataBase = db;
            telescope.devices = _devices;
			others.ConfigOptions = configoptions;
            // Opacity changes made on the last page are passed on through ChangeOpacity to this
            // form's own subscribers.
            others.UserChangeOpacity += this.ChangeOpacity;

			this.mainContainer.Panel1.Controls.Add(welcome);
            welcome.SetUILanguage();
        }

		private void next_Click(object sender, System.EventArgs e)
		{
            // SetUILanguage resets the Next caption first, so the end caption set below for step 3
            // must come after it.
            SetUILanguage();
            step++;
			this.Text = "MisaLix 2: First Time Wizard (" + step + " / 3)";
			if (step <= 0) { previous.Enabled = false; } else { previous.Enabled = true; }
			if (step >= 3) {
                next.Text = msgServer.getString("_zenrilio_end");
			}
			// Example: from step 2 a click makes step 3, the title shows (3 / 3), Next shows the
			// end text and the others page replaces telescope; one more click makes step 4, which
			// falls to default and closes with OK.
			switch(step) {
				case 1: 
					mainContainer.Panel1.Controls.Remove(welcome);
                    general.SetUILanguage();
                    this.mainContainer.Panel1.Controls.Add(general);
					break;
				case 2:
					this.mainContainer.Panel1.Controls.Remove(general);
                    telescope.SetUILanguage();
                    this.mainContainer.Panel1.Controls.Add(telescope);
					break;
				case 3:
					this.mainContainer.Panel1.Controls.Remove(telescope);
                    others.SetUILanguage();
                    this.mainContainer.Panel1.Controls.Add(others);
					break;
				default:
					this.DialogResult = System.Windows.Forms.DialogResult.OK;
					this.Close();
					break;
			}
		}

		private void previous_Click(object sender, System.EventArgs e)
		{
            // Previous is disabled at step 0, so a click here only comes from step 1 or higher and
            // step stays at 0 or above.
            SetUILanguage();
			step--;
			this.Text = "MisaLix 2: First Time Wizard (" + step + " / 3)";
			if (step <= 0) { previous.Enabled = false; } else { previous.Enabled = true; }
			if (step < 3) {
                next.Text = msgServer.getString("_zenrilio_next");
			}
			switch(step) {
				case 0: 
					this.mainContainer.Panel1.Controls.Add(welcome);
					this.mainContainer.Panel1.Controls.Remove(general);
					break;
				case 1:
					this.mainContainer.Panel1.Controls.Add(general);
					this.mainContainer.Panel1.Controls.Remove(telescope);
					break;
				case 2:
					this.mainContainer.Panel1.Controls.Add(telescope);
					this.mainContainer.Panel1.Controls.Remove(others);
					break;
			}
		}

		private void cancel_Click(object sender, System.EventArgs e)
		{
			// Restoring here is repeated by FormClosing, since DialogResult is Cancel, not OK.
			configoptions.FromProgramOptions(originaloptions);
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.Close();
		}

		private void EQAZenrilioContainer_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			// Any close that does not finish the wizard restores the original settings.
			if (this.DialogResult != System.Windows.Forms.DialogResult.OK && originaloptions != null)
			{
				configoptions.FromProgramOptions(originaloptions);
			}
		}

        public void SetUILanguage()
        {
            // The language is read from the options on each call, so a language chosen on a page
            // applies on the next button click.
            msgServer.Language = configoptions.Language;
            cancel.Text = msgServer.getString("_zenrilio_cancel"); 
            previous.Text = msgServer.getString("_zenrilio_prev"); 
            next.Text = msgServer.getString("_zenrilio_next");
        }
        #endregion

        #region "Eventos"
        private void ChangeOpacity()
        {
            // disparo de los eventos registrados
            try
            {
                // With no subscribers m is null and the call throws; the empty catch discards that
                // and any subscriber's exception.
                m();
            }
            catch
            { }
        }
        #endregion
    }
}
