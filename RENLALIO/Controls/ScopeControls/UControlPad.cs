/*
 * Turns mouse presses on a 3×3 grid of telescope buttons into direction events, and turns a rate
 * choice into a numeric command. Five button handlers and one shared release handler raise
 * KeyPressed. The rate combo goes through SetRate, the only place that raises Command. Messages
 * must be assigned before SetUILanguage, which refills the combo with localized items and so
 * re-sends the rate.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RENLALIO.Telescope.Interfaces;
using RENLALIO.i18n;

namespace RENLALIO.Controls.ScopeControls
{
    /// <summary>
    /// Direction pad and rate selector. A direction button raises KeyPressed on mouse down and
    /// ePulseDir.None on mouse up, so a move lasts while the button is held.
    /// </summary>
    public class UControlPad : UserControl
    {
        /// <summary>
        /// Null until the Messages setter runs. SetUILanguage sets its Language before reading any
        /// string.
        /// </summary>
        MessageServer messages;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TableLayoutPanel controlPanelTelescopio;
        private System.Windows.Forms.Button bSouthT;
        private System.Windows.Forms.Button bStopT;
        private System.Windows.Forms.Button bWestT;
        private System.Windows.Forms.Button bEastT;
        private System.Windows.Forms.Button bNorthT;
        /// <summary>
        /// Item order defines the index SetRate sends. DropDownList style lets the user pick only a
        /// listed item, never type text.
        /// </summary>
        private System.Windows.Forms.ComboBox cbGuideMode;
        private System.Windows.Forms.Label lSpeed;

        public UControlPad()
        {
            // Wires every MouseDown, MouseUp and SelectedIndexChanged handler. No event is raised
            // before this.
            InitializeComponent();
        }
        /// <summary>
        /// Must be set before SetUILanguage, which uses it without a null check.
        /// </summary>
        public MessageServer Messages
        {
            set { this.messages = value; }
        }

        //Idioma de la interfaz
        public void SetUILanguage(string language)
        {
            // Set first so that every getString call below returns text in the new language.
            messages.Language = language;
            lSpeed.Text = messages.getString("Speed");
            // Clearing drops the selection. Setting index 0 then raises SelectedIndexChanged, so a
            // language change sends SetGuideRate with 0.
            cbGuideMode.Items.Clear();
            cbGuideMode.Items.Add(messages.getString("SpeedGuide"));
            cbGuideMode.Items.Add(messages.getString("SpeedCenter"));
            cbGuideMode.Items.Add(messages.getString("SpeedMove"));
            cbGuideMode.Items.Add(messages.getString("SpeedSlew"));
            cbGuideMode.SelectedIndex = 0;
        }

        /// <summary>
        /// Handlers receive Stop when the stop button goes down and None when it is released, so
        /// they must accept both in sequence.
        /// </summary>
        public event ControlPadKeyPressed
            KeyPressed;
        public event ScopeCommandPad
            Command;

        private void UControlPad_Load(object sender, EventArgs e)
        {
            // With four items this selects index 3. It sends SetGuideRate only if Command already
            // has a handler; SetRate can send it again later.
            cbGuideMode.SelectedIndex = cbGuideMode.Items.Count - 1; //La última es más rápida
        }

        //TELESCOPE
        private void bNorthT_Click(object sender, EventArgs e)
        {
            // KeyPressed is invoked without a null check. The bare catch absorbs the exception
            // when no handler is attached, and also any exception a handler throws.
            try
            {
                // The designer binds this to MouseDown, not Click, so the event fires as the
                // button goes down rather than on release.
                KeyPressed(this, ePulseDir.North);
            }

            catch
            {
                //Event not assigned, but no problem
            }
        }

        private void bStopT_Click(object sender, EventArgs e)
        {
            try
            {
                KeyPressed(this, ePulseDir.Stop);
            }

            catch
            {
                //Event not assigned, but no problem
            }
        }

        private void bSouthT_Click(object sender, EventArgs e)
        {
            try
            {
                KeyPressed(this, ePulseDir.South);
            }

            catch
            {
                //Event not assigned, but no problem
            }
        }

        private void bEastT_Click(object sender, EventArgs e)
        {
            try
            {
                KeyPressed(this, ePulseDir.East);
            }

            catch
            {
                //Event not assigned, but no problem
            }
        }

        private void bWestT_Click(object sender, EventArgs e)
        {
            try
            {
                KeyPressed(this, ePulseDir.West);
            }

            catch
            {
                //Event not assigned, but no problem
            }
        }

        /// <summary>
        /// Bound to MouseUp of all five buttons, Stop included.
        /// </summary>
        private void tSoltar(object sender, MouseEventArgs e)
        {
            try
            {
                KeyPressed(this, ePulseDir.None);
            }

            catch
            {
                //Event not assigned, but no problem
            }
        }

        private void cbGuideMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Forwards every index change, whether from the user, from Load or from SetUILanguage.
            SetRate();
        }

        public void SetRate()
        {
            // The KeyPressed raisers catch the exception when no handler is attached. This checks
            // for a handler instead, so SetRate does nothing with no subscriber.
            if (Command != null)
            {
                // Sends the combo's index: 0 to 3 in list order, or -1 when nothing is selected.
                Command(this, eScopePadCommand.Guidespeed, cbGuideMode.SelectedIndex);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Grid cells are (column, row): North (1,0), West (0,1), Stop (1,1), East (2,1), South
        /// (1,2). The four corner cells stay empty.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UControlPad));
            this.controlPanelTelescopio = new System.Windows.Forms.TableLayoutPanel();
            this.bSouthT = new System.Windows.Forms.Button();
            this.bStopT = new System.Windows.Forms.Button();
            this.bWestT = new System.Windows.Forms.Button();
            this.bEastT = new System.Windows.Forms.Button();
            this.bNorthT = new System.Windows.Forms.Button();
            this.cbGuideMode = new System.Windows.Forms.ComboBox();
            this.lSpeed = new System.Windows.Forms.Label();
            this.controlPanelTelescopio.SuspendLayout();
            this.SuspendLayout();
            // 
            // controlPanelTelescopio
            // 
            this.controlPanelTelescopio.ColumnCount = 3;
            this.controlPanelTelescopio.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.controlPanelTelescopio.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.controlPanelTelescopio.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.controlPanelTelescopio.Controls.Add(this.bSouthT, 1, 2);
            this.controlPanelTelescopio.Controls.Add(this.bStopT, 1, 1);
            this.controlPanelTelescopio.Controls.Add(this.bWestT, 0, 1);
            this.controlPanelTelescopio.Controls.Add(this.bEastT, 2, 1);
            this.controlPanelTelescopio.Controls.Add(this.bNorthT, 1, 0);
            this.controlPanelTelescopio.Location = new System.Drawing.Point(4, 1);
            this.controlPanelTelescopio.Margin = new System.Windows.Forms.Padding(1);
            this.controlPanelTelescopio.Name = "controlPanelTelescopio";
            this.controlPanelTelescopio.RowCount = 3;
            this.controlPanelTelescopio.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.controlPanelTelescopio.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.controlPanelTelescopio.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.controlPanelTelescopio.Size = new System.Drawing.Size(65, 65);
            this.controlPanelTelescopio.TabIndex = 1;
            // 
            // bSouthT
            // 
            this.bSouthT.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.bSouthT.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.bSouthT.ForeColor = System.Drawing.SystemColors.Control;
            this.bSouthT.Image = ((System.Drawing.Image)(resources.GetObject("bSouthT.Image")));
            this.bSouthT.Location = new System.Drawing.Point(22, 43);
            this.bSouthT.Margin = new System.Windows.Forms.Padding(1);
            this.bSouthT.Name = "bSouthT";
            this.bSouthT.Size = new System.Drawing.Size(19, 21);
            this.bSouthT.TabIndex = 4;
            this.bSouthT.UseVisualStyleBackColor = true;
            this.bSouthT.MouseDown += new System.Windows.Forms.MouseEventHandler(this.bSouthT_Click);
            this.bSouthT.MouseUp += new System.Windows.Forms.MouseEventHandler(this.tSoltar);
            // 
            // bStopT
            // 
            this.bStopT.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.bStopT.ForeColor = System.Drawing.SystemColors.Control;
            this.bStopT.Image = ((System.Drawing.Image)(resources.GetObject("bStopT.Image")));
            this.bStopT.Location = new System.Drawing.Point(21, 21);
            this.bStopT.Margin = new System.Windows.Forms.Padding(0);
            this.bStopT.Name = "bStopT";
            this.bStopT.Size = new System.Drawing.Size(20, 20);
            this.bStopT.TabIndex = 5;
            this.bStopT.UseVisualStyleBackColor = true;
            this.bStopT.MouseDown += new System.Windows.Forms.MouseEventHandler(this.bStopT_Click);
            this.bStopT.MouseUp += new System.Windows.Forms.MouseEventHandler(this.tSoltar);
            // 
            // bWestT
            // 
            this.bWestT.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.bWestT.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.bWestT.ForeColor = System.Drawing.SystemColors.Control;
            this.bWestT.Image = ((System.Drawing.Image)(resources.GetObject("bWestT.Image")));
            this.bWestT.Location = new System.Drawing.Point(1, 22);
            this.bWestT.Margin = new System.Windows.Forms.Padding(1);
            this.bWestT.Name = "bWestT";
            this.bWestT.Size = new System.Drawing.Size(19, 19);
            this.bWestT.TabIndex = 6;
            this.bWestT.UseVisualStyleBackColor = true;
            this.bWestT.MouseDown += new System.Windows.Forms.MouseEventHandler(this.bWestT_Click);
            this.bWestT.MouseUp += new System.Windows.Forms.MouseEventHandler(this.tSoltar);
            // 
            // bEastT
            // 
            this.bEastT.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.bEastT.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.bEastT.ForeColor = System.Drawing.SystemColors.Control;
            this.bEastT.Image = ((System.Drawing.Image)(resources.GetObject("bEastT.Image")));
            this.bEastT.Location = new System.Drawing.Point(43, 22);
            this.bEastT.Margin = new System.Windows.Forms.Padding(1);
            this.bEastT.Name = "bEastT";
            this.bEastT.Size = new System.Drawing.Size(21, 19);
            this.bEastT.TabIndex = 8;
            this.bEastT.UseVisualStyleBackColor = true;
            this.bEastT.MouseDown += new System.Windows.Forms.MouseEventHandler(this.bEastT_Click);
            this.bEastT.MouseUp += new System.Windows.Forms.MouseEventHandler(this.tSoltar);
            // 
            // bNorthT
            // 
            this.bNorthT.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.bNorthT.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.bNorthT.ForeColor = System.Drawing.SystemColors.Control;
            this.bNorthT.Image = ((System.Drawing.Image)(resources.GetObject("bNorthT.Image")));
            this.bNorthT.Location = new System.Drawing.Point(22, 1);
            this.bNorthT.Margin = new System.Windows.Forms.Padding(1);
            this.bNorthT.Name = "bNorthT";
            this.bNorthT.Size = new System.Drawing.Size(19, 19);
            this.bNorthT.TabIndex = 9;
            this.bNorthT.UseVisualStyleBackColor = true;
            this.bNorthT.MouseDown += new System.Windows.Forms.MouseEventHandler(this.bNorthT_Click);
            this.bNorthT.MouseUp += new System.Windows.Forms.MouseEventHandler(this.tSoltar);
            // 
            // cbGuideMode
            // 
            this.cbGuideMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbGuideMode.FormattingEnabled = true;
            this.cbGuideMode.Items.AddRange(new object[] {
            "Guide",
            "Center",
            "Move",
            "Slew"});
            this.cbGuideMode.Location = new System.Drawing.Point(3, 80);
            this.cbGuideMode.Name = "cbGuideMode";
            this.cbGuideMode.Size = new System.Drawing.Size(67, 21);
            this.cbGuideMode.TabIndex = 4;
            this.cbGuideMode.SelectedIndexChanged += new System.EventHandler(this.cbGuideMode_SelectedIndexChanged);
            // 
            // lSpeed
            // 
            this.lSpeed.AutoSize = true;
            this.lSpeed.Location = new System.Drawing.Point(0, 66);
            this.lSpeed.Name = "lSpeed";
            this.lSpeed.Size = new System.Drawing.Size(39, 13);
            this.lSpeed.TabIndex = 5;
            this.lSpeed.Text = "speed:";
            // 
            // UControlPad
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lSpeed);
            this.Controls.Add(this.cbGuideMode);
            this.Controls.Add(this.controlPanelTelescopio);
            this.Name = "UControlPad";
            this.Size = new System.Drawing.Size(73, 105);
            this.Load += new System.EventHandler(this.UControlPad_Load);
            this.controlPanelTelescopio.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
