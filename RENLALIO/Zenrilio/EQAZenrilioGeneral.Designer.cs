using MisaLix.Properties;

namespace RENLALIO.Zenrilio
{
    partial class EQAZenrilioGeneral
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBoxGeneral = new System.Windows.Forms.GroupBox();
            this.GroupBoxObservatory = new System.Windows.Forms.GroupBox();
            this.buttonUpdateObservatory = new System.Windows.Forms.Button();
            this.cLng = new System.Windows.Forms.ComboBox();
            this.cLat = new System.Windows.Forms.ComboBox();
            this.comboBoxNombre = new System.Windows.Forms.ComboBox();
            this.labelComents = new System.Windows.Forms.Label();
            this.coments = new System.Windows.Forms.TextBox();
            this.buttonDeleteObservatory = new System.Windows.Forms.Button();
            this.buttonAddObservatory = new System.Windows.Forms.Button();
            this.nombre = new System.Windows.Forms.Label();
            this.TPreassure = new System.Windows.Forms.TextBox();
            this.TLngG = new System.Windows.Forms.NumericUpDown();
            this.labelPress = new System.Windows.Forms.Label();
            this.TLatG = new System.Windows.Forms.NumericUpDown();
            this.TTemp = new System.Windows.Forms.TextBox();
            this.labelTemp = new System.Windows.Forms.Label();
            this.TAlt = new System.Windows.Forms.TextBox();
            this.Label19 = new System.Windows.Forms.Label();
            this.labelAlt = new System.Windows.Forms.Label();
            this.TLngS = new System.Windows.Forms.NumericUpDown();
            this.Label20 = new System.Windows.Forms.Label();
            this.TLngM = new System.Windows.Forms.NumericUpDown();
            this.Label33 = new System.Windows.Forms.Label();
            this.LabelLong = new System.Windows.Forms.Label();
            this.Label35 = new System.Windows.Forms.Label();
            this.TLatS = new System.Windows.Forms.NumericUpDown();
            this.Label36 = new System.Windows.Forms.Label();
            this.TLatM = new System.Windows.Forms.NumericUpDown();
            this.Label37 = new System.Windows.Forms.Label();
            this.LabelLat = new System.Windows.Forms.Label();
            this.groupBoxGeneral.SuspendLayout();
            this.GroupBoxObservatory.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TLngG)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TLatG)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TLngS)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TLngM)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TLatS)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TLatM)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBoxGeneral
            // 
            this.groupBoxGeneral.Controls.Add(this.GroupBoxObservatory);
            this.groupBoxGeneral.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBoxGeneral.Location = new System.Drawing.Point(3, 0);
            this.groupBoxGeneral.Name = "groupBoxGeneral";
            this.groupBoxGeneral.Size = new System.Drawing.Size(444, 247);
            this.groupBoxGeneral.TabIndex = 59;
            this.groupBoxGeneral.TabStop = false;
            this.groupBoxGeneral.Text = "Localización de sus observatorios";
            // 
            // GroupBoxObservatory
            // 
            this.GroupBoxObservatory.Controls.Add(this.buttonUpdateObservatory);
            this.GroupBoxObservatory.Controls.Add(this.cLng);
            this.GroupBoxObservatory.Controls.Add(this.cLat);
            this.GroupBoxObservatory.Controls.Add(this.comboBoxNombre);
            this.GroupBoxObservatory.Controls.Add(this.labelComents);
            this.GroupBoxObservatory.Controls.Add(this.coments);
            this.GroupBoxObservatory.Controls.Add(this.buttonDeleteObservatory);
            this.GroupBoxObservatory.Controls.Add(this.buttonAddObservatory);
            this.GroupBoxObservatory.Controls.Add(this.nombre);
            this.GroupBoxObservatory.Controls.Add(this.TPreassure);
            this.GroupBoxObservatory.Controls.Add(this.TLngG);
            this.GroupBoxObservatory.Controls.Add(this.labelPress);
            this.GroupBoxObservatory.Controls.Add(this.TLatG);
            this.GroupBoxObservatory.Controls.Add(this.TTemp);
            this.GroupBoxObservatory.Controls.Add(this.labelTemp);
            this.GroupBoxObservatory.Controls.Add(this.TAlt);
            this.GroupBoxObservatory.Controls.Add(this.Label19);
            this.GroupBoxObservatory.Controls.Add(this.labelAlt);
            this.GroupBoxObservatory.Controls.Add(this.TLngS);
            this.GroupBoxObservatory.Controls.Add(this.Label20);
            this.GroupBoxObservatory.Controls.Add(this.TLngM);
            this.GroupBoxObservatory.Controls.Add(this.Label33);
            this.GroupBoxObservatory.Controls.Add(this.LabelLong);
            this.GroupBoxObservatory.Controls.Add(this.Label35);
            this.GroupBoxObservatory.Controls.Add(this.TLatS);
            this.GroupBoxObservatory.Controls.Add(this.Label36);
            this.GroupBoxObservatory.Controls.Add(this.TLatM);
            this.GroupBoxObservatory.Controls.Add(this.Label37);
            this.GroupBoxObservatory.Controls.Add(this.LabelLat);
            this.GroupBoxObservatory.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.GroupBoxObservatory.Location = new System.Drawing.Point(6, 21);
            this.GroupBoxObservatory.Name = "GroupBoxObservatory";
            this.GroupBoxObservatory.Size = new System.Drawing.Size(432, 220);
            this.GroupBoxObservatory.TabIndex = 61;
            this.GroupBoxObservatory.TabStop = false;
            this.GroupBoxObservatory.Text = "Observatorio";
            // 
            // buttonUpdateObservatory
            // 
            this.buttonUpdateObservatory.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.buttonUpdateObservatory.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonUpdateObservatory.Image = global::MisaLix.Properties.Resources.disk;
            this.buttonUpdateObservatory.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonUpdateObservatory.Location = new System.Drawing.Point(342, 158);
            this.buttonUpdateObservatory.Name = "buttonUpdateObservatory";
            this.buttonUpdateObservatory.Size = new System.Drawing.Size(84, 25);
            this.buttonUpdateObservatory.TabIndex = 73;
            this.buttonUpdateObservatory.Text = "Actualizar";
            this.buttonUpdateObservatory.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.buttonUpdateObservatory.UseVisualStyleBackColor = true;
            this.buttonUpdateObservatory.Click += new System.EventHandler(this.buttonUpdateObservatory_Click);
            // 
            // cLng
            // 
            this.cLng.FormattingEnabled = true;
            this.cLng.Items.AddRange(new object[] {
            "E",
            "W"});
            this.cLng.Location = new System.Drawing.Point(225, 70);
            this.cLng.Name = "cLng";
            this.cLng.Size = new System.Drawing.Size(55, 21);
            this.cLng.TabIndex = 72;
            // 
            // cLat
            // 
            this.cLat.FormattingEnabled = true;
            this.cLat.Items.AddRange(new object[] {
            "N",
            "S"});
            this.cLat.Location = new System.Drawing.Point(225, 42);
            this.cLat.Name = "cLat";
            this.cLat.Size = new System.Drawing.Size(55, 21);
            this.cLat.TabIndex = 71;
            // 
            // comboBoxNombre
            // 
            this.comboBoxNombre.FormattingEnabled = true;
            this.comboBoxNombre.Location = new System.Drawing.Point(62, 14);
            this.comboBoxNombre.Name = "comboBoxNombre";
            this.comboBoxNombre.Size = new System.Drawing.Size(271, 21);
            this.comboBoxNombre.TabIndex = 70;
            this.comboBoxNombre.SelectedIndexChanged += new System.EventHandler(this.updateParameters);
            // 
            // labelComents
            // 
            this.labelComents.AutoSize = true;
            this.labelComents.Location = new System.Drawing.Point(5, 120);
            this.labelComents.Name = "labelComents";
            this.labelComents.Size = new System.Drawing.Size(68, 13);
            this.labelComents.TabIndex = 69;
            this.labelComents.Text = "Comentarios:";
            // 
            // coments
            // 
            this.coments.Location = new System.Drawing.Point(9, 136);
            this.coments.Multiline = true;
            this.coments.Name = "coments";
            this.coments.Size = new System.Drawing.Size(323, 77);
            this.coments.TabIndex = 68;
            // 
            // buttonDeleteObservatory
            // 
            this.buttonDeleteObservatory.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.buttonDeleteObservatory.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonDeleteObservatory.Image = global::MisaLix.Properties.Resources.edit_remove_small;
            this.buttonDeleteObservatory.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonDeleteObservatory.Location = new System.Drawing.Point(342, 10);
            this.buttonDeleteObservatory.Name = "buttonDeleteObservatory";
            this.buttonDeleteObservatory.Size = new System.Drawing.Size(84, 25);
            this.buttonDeleteObservatory.TabIndex = 67;
            this.buttonDeleteObservatory.Text = "Borrar";
            this.buttonDeleteObservatory.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.buttonDeleteObservatory.UseVisualStyleBackColor = true;
            this.buttonDeleteObservatory.Click += new System.EventHandler(this.buttonDeleteObservatory_Click);
            // 
            // buttonAddObservatory
            // 
            this.buttonAddObservatory.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.buttonAddObservatory.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonAddObservatory.Image = global::MisaLix.Properties.Resources.edit_add_small;
            this.buttonAddObservatory.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonAddObservatory.Location = new System.Drawing.Point(342, 189);
            this.buttonAddObservatory.Name = "buttonAddObservatory";
            this.buttonAddObservatory.Size = new System.Drawing.Size(84, 25);
            this.buttonAddObservatory.TabIndex = 66;
            this.buttonAddObservatory.Text = "Añadir";
            this.buttonAddObservatory.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.buttonAddObservatory.UseVisualStyleBackColor = true;
            this.buttonAddObservatory.Click += new System.EventHandler(this.buttonAddObservatory_Click);
            // 
            // nombre
            // 
            this.nombre.AutoSize = true;
            this.nombre.Location = new System.Drawing.Point(5, 16);
            this.nombre.Name = "nombre";
            this.nombre.Size = new System.Drawing.Size(47, 13);
            this.nombre.TabIndex = 64;
            this.nombre.Text = "Nombre:";
            // 
            // TPreassure
            // 
            this.TPreassure.Location = new System.Drawing.Point(107, 97);
            this.TPreassure.Name = "TPreassure";
            this.TPreassure.Size = new System.Drawing.Size(63, 20);
            this.TPreassure.TabIndex = 63;
            this.TPreassure.Text = "1010";
            this.TPreassure.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // TLngG
            // 
            this.TLngG.Location = new System.Drawing.Point(65, 70);
            this.TLngG.Maximum = new decimal(new int[] {
            180,
            0,
            0,
            0});
            this.TLngG.Name = "TLngG";
            this.TLngG.Size = new System.Drawing.Size(45, 20);
            this.TLngG.TabIndex = 25;
            // 
            // labelPress
            // 
            this.labelPress.AutoSize = true;
            this.labelPress.Location = new System.Drawing.Point(5, 100);
            this.labelPress.Name = "labelPress";
            this.labelPress.Size = new System.Drawing.Size(94, 13);
            this.labelPress.TabIndex = 62;
            this.labelPress.Text = "Presión (milibares):";
            // 
            // TLatG
            // 
            this.TLatG.Location = new System.Drawing.Point(65, 42);
            this.TLatG.Maximum = new decimal(new int[] {
            90,
            0,
            0,
            0});
            this.TLatG.Name = "TLatG";
            this.TLatG.Size = new System.Drawing.Size(44, 20);
            this.TLatG.TabIndex = 22;
            // 
            // TTemp
            // 
            this.TTemp.Location = new System.Drawing.Point(270, 97);
            this.TTemp.Name = "TTemp";
            this.TTemp.Size = new System.Drawing.Size(63, 20);
            this.TTemp.TabIndex = 61;
            this.TTemp.Text = "15";
            this.TTemp.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // labelTemp
            // 
            this.labelTemp.AutoSize = true;
            this.labelTemp.Location = new System.Drawing.Point(176, 100);
            this.labelTemp.Name = "labelTemp";
            this.labelTemp.Size = new System.Drawing.Size(86, 13);
            this.labelTemp.TabIndex = 60;
            this.labelTemp.Text = "Temperatura (C):";
            // 
            // TAlt
            // 
            this.TAlt.Location = new System.Drawing.Point(294, 69);
            this.TAlt.Name = "TAlt";
            this.TAlt.Size = new System.Drawing.Size(39, 20);
            this.TAlt.TabIndex = 59;
            this.TAlt.Text = "375";
            this.TAlt.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // Label19
            // 
            this.Label19.AutoSize = true;
            this.Label19.Location = new System.Drawing.Point(212, 72);
            this.Label19.Name = "Label19";
            this.Label19.Size = new System.Drawing.Size(12, 13);
            this.Label19.TabIndex = 41;
            this.Label19.Text = "\"";
            // 
            // labelAlt
            // 
            this.labelAlt.AutoSize = true;
            this.labelAlt.Location = new System.Drawing.Point(282, 48);
            this.labelAlt.Name = "labelAlt";
            this.labelAlt.Size = new System.Drawing.Size(51, 13);
            this.labelAlt.TabIndex = 58;
            this.labelAlt.Text = "Altura (m)";
            // 
            // TLngS
            // 
            this.TLngS.Location = new System.Drawing.Point(172, 70);
            this.TLngS.Maximum = new decimal(new int[] {
            59,
            0,
            0,
            0});
            this.TLngS.Name = "TLngS";
            this.TLngS.Size = new System.Drawing.Size(40, 20);
            this.TLngS.TabIndex = 27;
            // 
            // Label20
            // 
            this.Label20.AutoSize = true;
            this.Label20.Location = new System.Drawing.Point(162, 72);
            this.Label20.Name = "Label20";
            this.Label20.Size = new System.Drawing.Size(9, 13);
            this.Label20.TabIndex = 39;
            this.Label20.Text = "\'";
            // 
            // TLngM
            // 
            this.TLngM.Location = new System.Drawing.Point(122, 70);
            this.TLngM.Maximum = new decimal(new int[] {
            59,
            0,
            0,
            0});
            this.TLngM.Name = "TLngM";
            this.TLngM.Size = new System.Drawing.Size(40, 20);
            this.TLngM.TabIndex = 26;
            // 
            // Label33
            // 
            this.Label33.AutoSize = true;
            this.Label33.Location = new System.Drawing.Point(110, 72);
            this.Label33.Name = "Label33";
            this.Label33.Size = new System.Drawing.Size(11, 13);
            this.Label33.TabIndex = 37;
            this.Label33.Text = "º";
            // 
            // LabelLong
            // 
            this.LabelLong.AutoSize = true;
            this.LabelLong.Location = new System.Drawing.Point(5, 73);
            this.LabelLong.Name = "LabelLong";
            this.LabelLong.Size = new System.Drawing.Size(51, 13);
            this.LabelLong.TabIndex = 35;
            this.LabelLong.Text = "Longitud:";
            // 
            // Label35
            // 
            this.Label35.AutoSize = true;
            this.Label35.Location = new System.Drawing.Point(212, 43);
            this.Label35.Name = "Label35";
            this.Label35.Size = new System.Drawing.Size(12, 13);
            this.Label35.TabIndex = 34;
            this.Label35.Text = "\"";
            // 
            // TLatS
            // 
            this.TLatS.Location = new System.Drawing.Point(172, 42);
            this.TLatS.Maximum = new decimal(new int[] {
            59,
            0,
            0,
            0});
            this.TLatS.Name = "TLatS";
            this.TLatS.Size = new System.Drawing.Size(40, 20);
            this.TLatS.TabIndex = 24;
            // 
            // Label36
            // 
            this.Label36.AutoSize = true;
            this.Label36.Location = new System.Drawing.Point(162, 43);
            this.Label36.Name = "Label36";
            this.Label36.Size = new System.Drawing.Size(9, 13);
            this.Label36.TabIndex = 32;
            this.Label36.Text = "\'";
            // 
            // TLatM
            // 
            this.TLatM.Location = new System.Drawing.Point(122, 42);
            this.TLatM.Maximum = new decimal(new int[] {
            59,
            0,
            0,
            0});
            this.TLatM.Name = "TLatM";
            this.TLatM.Size = new System.Drawing.Size(40, 20);
            this.TLatM.TabIndex = 23;
            // 
            // Label37
            // 
            this.Label37.AutoSize = true;
            this.Label37.Location = new System.Drawing.Point(110, 45);
            this.Label37.Name = "Label37";
            this.Label37.Size = new System.Drawing.Size(11, 13);
            this.Label37.TabIndex = 30;
            this.Label37.Text = "º";
            // 
            // LabelLat
            // 
            this.LabelLat.AutoSize = true;
            this.LabelLat.Location = new System.Drawing.Point(5, 44);
            this.LabelLat.Name = "LabelLat";
            this.LabelLat.Size = new System.Drawing.Size(42, 13);
            this.LabelLat.TabIndex = 28;
            this.LabelLat.Text = "Latitud:";
            // 
            // EQAZenrilioGeneral
            // 
            this.Controls.Add(this.groupBoxGeneral);
            this.Name = "EQAZenrilioGeneral";
            this.Size = new System.Drawing.Size(450, 250);
            this.Load += new System.EventHandler(this.EQAZenrilioGeneral_Load);
            this.groupBoxGeneral.ResumeLayout(false);
            this.GroupBoxObservatory.ResumeLayout(false);
            this.GroupBoxObservatory.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TLngG)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TLatG)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TLngS)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TLngM)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TLatS)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TLatM)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBoxGeneral;
        internal System.Windows.Forms.GroupBox GroupBoxObservatory;
        private System.Windows.Forms.Label nombre;
        private System.Windows.Forms.TextBox TPreassure;
        internal System.Windows.Forms.NumericUpDown TLngG;
        private System.Windows.Forms.Label labelPress;
        internal System.Windows.Forms.NumericUpDown TLatG;
        private System.Windows.Forms.TextBox TTemp;
        private System.Windows.Forms.Label labelTemp;
        private System.Windows.Forms.TextBox TAlt;
        internal System.Windows.Forms.Label Label19;
        private System.Windows.Forms.Label labelAlt;
        internal System.Windows.Forms.NumericUpDown TLngS;
        internal System.Windows.Forms.Label Label20;
        internal System.Windows.Forms.NumericUpDown TLngM;
        internal System.Windows.Forms.Label Label33;
        internal System.Windows.Forms.Label LabelLong;
        internal System.Windows.Forms.Label Label35;
        internal System.Windows.Forms.NumericUpDown TLatS;
        internal System.Windows.Forms.Label Label36;
        internal System.Windows.Forms.NumericUpDown TLatM;
        internal System.Windows.Forms.Label Label37;
        internal System.Windows.Forms.Label LabelLat;
        private System.Windows.Forms.Button buttonDeleteObservatory;
        private System.Windows.Forms.Button buttonAddObservatory;
        private System.Windows.Forms.Label labelComents;
        private System.Windows.Forms.TextBox coments;
        private System.Windows.Forms.ComboBox cLng;
        private System.Windows.Forms.ComboBox cLat;
        private System.Windows.Forms.Button buttonUpdateObservatory;
        public System.Windows.Forms.ComboBox comboBoxNombre;
    }
}
