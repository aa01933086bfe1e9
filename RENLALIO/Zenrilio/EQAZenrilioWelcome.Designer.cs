namespace RENLALIO.Zenrilio
{
    partial class EQAZenrilioWelcome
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EQAZenrilioWelcome));
            this.welcomeText = new System.Windows.Forms.Label();
            this.welcomeText2 = new System.Windows.Forms.Label();
            this.misalixLogo = new System.Windows.Forms.PictureBox();
            this.welcomeText3 = new System.Windows.Forms.Label();
            this.labelLang = new System.Windows.Forms.Label();
            this.comboBoxLang = new System.Windows.Forms.ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.misalixLogo)).BeginInit();
            this.SuspendLayout();
            // 
            // welcomeText
            // 
            this.welcomeText.AutoSize = true;
            this.welcomeText.Font = new System.Drawing.Font("Arial", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.welcomeText.Location = new System.Drawing.Point(170, 9);
            this.welcomeText.Name = "welcomeText";
            this.welcomeText.Size = new System.Drawing.Size(265, 24);
            this.welcomeText.TabIndex = 0;
            this.welcomeText.Text = "Bienvenido a MisaLix 2.0";
            // 
            // welcomeText2
            // 
            this.welcomeText2.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.welcomeText2.Location = new System.Drawing.Point(168, 32);
            this.welcomeText2.Name = "welcomeText2";
            this.welcomeText2.Size = new System.Drawing.Size(279, 71);
            this.welcomeText2.TabIndex = 1;
            this.welcomeText2.Text = "Es la primera vez que usted ejecuta MisaLix 2.0.\r\nEste asistente le ayudará a dar" +
    " a MisaLix los valores necesarios para su correcto funcionamiento.";
            this.welcomeText2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // misalixLogo
            // 
            this.misalixLogo.Image = global::MisaLix.Properties.Resources.misalix_logo;
            this.misalixLogo.Location = new System.Drawing.Point(0, 0);
            this.misalixLogo.Name = "misalixLogo";
            this.misalixLogo.Size = new System.Drawing.Size(162, 137);
            this.misalixLogo.TabIndex = 2;
            this.misalixLogo.TabStop = false;
            // 
            // welcomeText3
            // 
            this.welcomeText3.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.welcomeText3.Location = new System.Drawing.Point(1, 136);
            this.welcomeText3.Name = "welcomeText3";
            this.welcomeText3.Size = new System.Drawing.Size(449, 112);
            this.welcomeText3.TabIndex = 3;
            this.welcomeText3.Text = resources.GetString("welcomeText3.Text");
            // 
            // labelLang
            // 
            this.labelLang.AutoSize = true;
            this.labelLang.Location = new System.Drawing.Point(171, 98);
            this.labelLang.Name = "labelLang";
            this.labelLang.Size = new System.Drawing.Size(163, 13);
            this.labelLang.TabIndex = 4;
            this.labelLang.Text = "Seleccione el idioma de MisaLix:";
            // 
            // comboBoxLang
            // 
            this.comboBoxLang.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxLang.FormattingEnabled = true;
            this.comboBoxLang.Items.AddRange(new object[] {
            "Español",
            "Catalá",
            "Chinese",
            "English",
            "Français",
            "Galego",
            "Italiano",
            "Japanese",
            "Português"});
            this.comboBoxLang.Location = new System.Drawing.Point(336, 95);
            this.comboBoxLang.Name = "comboBoxLang";
            this.comboBoxLang.Size = new System.Drawing.Size(99, 21);
            this.comboBoxLang.TabIndex = 5;
            this.comboBoxLang.SelectedIndexChanged += new System.EventHandler(this.language_changed);
            // 
            // EQAZenrilioWelcome
            // 
            this.Controls.Add(this.comboBoxLang);
            this.Controls.Add(this.labelLang);
            this.Controls.Add(this.welcomeText3);
            this.Controls.Add(this.misalixLogo);
            this.Controls.Add(this.welcomeText2);
            this.Controls.Add(this.welcomeText);
            this.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.Name = "EQAZenrilioWelcome";
            this.Size = new System.Drawing.Size(450, 250);
            this.Load += new System.EventHandler(this.EQAZenrilioWelcome_Load);
            ((System.ComponentModel.ISupportInitialize)(this.misalixLogo)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label welcomeText;
        private System.Windows.Forms.Label welcomeText2;
        private System.Windows.Forms.PictureBox misalixLogo;
        private System.Windows.Forms.Label welcomeText3;
        private System.Windows.Forms.Label labelLang;
        public System.Windows.Forms.ComboBox comboBoxLang;

    }
}
