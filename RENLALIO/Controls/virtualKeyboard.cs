/*
 * On-screen keyboard dialog that edits a caller-owned combo box: each key appends its Tag
 * character, the back key deletes the last character, and OK closes with DialogResult.OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace RENLALIO.Controls
{
	/// <summary>
	/// Teclado en pantalla que escribe en el cuadro de búsqueda de objetos
	/// </summary>
	public class virtualKeyboard : System.Windows.Forms.Form
	{
		/// <summary>
		/// Each row is shifted 12 px right of the one above; the trailing space key shows "__".
		/// </summary>
		private static readonly string[] rows = { "1234567890", "QWERTYUIOP", "ASDFGHJKL-", "ZXCVBNM+. " };
		private ComboBox objeto;

		/// <param name="objeto">cuadro donde se escribe</param>
		public virtualKeyboard(ref ComboBox objeto)
		{
			this.objeto = objeto;
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			Font keyFont = new Font("Arial", 9.75F, FontStyle.Bold);
			for (int r = 0; r < rows.Length; r++)
				for (int c = 0; c < rows[r].Length; c++)
				{
					Button key = new Button();
					key.FlatStyle = FlatStyle.Flat;
					key.Font = keyFont;
					key.Location = new Point(6 + 36 * c + 12 * r, 6 + 36 * r);
					key.Size = new Size(34, 34);
					key.Text = rows[r][c] == ' ' ? "__" : rows[r][c].ToString();
					key.Tag = rows[r][c].ToString();
					key.Click += new EventHandler(this.key_Click);
					this.Controls.Add(key);
				}
			Button back = new Button();
			back.FlatStyle = FlatStyle.Flat;
			back.Location = new Point(6, 150);
			back.Size = new Size(106, 30);
			back.Text = "<--";
			back.Click += new EventHandler(this.back_Click);
			Button ok = new Button();
			ok.FlatStyle = FlatStyle.Flat;
			ok.Location = new Point(300, 150);
			ok.Size = new Size(106, 30);
			ok.Text = "OK";
			ok.DialogResult = DialogResult.OK;
			this.Controls.Add(back);
			this.Controls.Add(ok);
			this.AcceptButton = ok;
			this.ClientSize = new Size(412, 186);
			this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "MisaLix";
			this.ResumeLayout(false);
		}

		private void key_Click(object sender, EventArgs e)
		{
			objeto.Text += (string)((Button)sender).Tag;
		}

		private void back_Click(object sender, EventArgs e)
		{
			if (objeto.Text.Length > 0)
				objeto.Text = objeto.Text.Substring(0, objeto.Text.Length - 1);
		}
	}
}
