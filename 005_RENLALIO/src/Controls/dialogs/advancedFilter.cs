using System;
using System.Collections;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using RENLALIO.Database;

namespace RENLALIO.Controls.dialogs
{
	/// <summary>
	/// Filtro de las búsquedas de objetos: constelación, tipo, catálogo y magnitud límite. Se guarda en la
	/// base de datos como condición que se añade a sus consultas de objetos (setFilterString).
	/// </summary>
	public class advancedFilter : System.Windows.Forms.Form
	{
		private eqDatabase db;
		private ComboBox constellation;
		private ComboBox objectType;
		private ComboBox catalog;
		private CheckBox useMagnitude;
		private NumericUpDown magnitude;

		public advancedFilter(ref eqDatabase db)
		{
			this.db = db;
			InitializeComponent();
			IList list = new ArrayList();
			db.getConstList(ref list);
			fill(constellation, list);
			list = new ArrayList();
			db.getTypeObjectList(ref list);
			fill(objectType, list);
			list = new ArrayList();
			db.getCatalogList(ref list);
			fill(catalog, list);
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			string[] labels = { "Constelación:", "Tipo:", "Catálogo:" };
			ComboBox[] combos = new ComboBox[3];
			for (int i = 0; i < 3; i++)
			{
				Label l = new Label();
				l.AutoSize = true;
				l.Location = new Point(8, 12 + 28 * i);
				l.Text = labels[i];
				combos[i] = new ComboBox();
				combos[i].DropDownStyle = ComboBoxStyle.DropDownList;
				combos[i].Location = new Point(100, 8 + 28 * i);
				combos[i].Size = new Size(180, 21);
				this.Controls.Add(l);
				this.Controls.Add(combos[i]);
			}
			constellation = combos[0];
			objectType = combos[1];
			catalog = combos[2];
			useMagnitude = new CheckBox();
			useMagnitude.AutoSize = true;
			useMagnitude.Location = new Point(8, 94);
			useMagnitude.Text = "Magnitud máxima:";
			magnitude = new NumericUpDown();
			magnitude.DecimalPlaces = 1;
			magnitude.Increment = 0.5M;
			magnitude.Minimum = -30;
			magnitude.Maximum = 30;
			magnitude.Value = 6;
			magnitude.Location = new Point(140, 92);
			magnitude.Size = new Size(60, 20);
			Button bClear = new Button();
			bClear.FlatStyle = FlatStyle.Flat;
			bClear.Location = new Point(8, 126);
			bClear.Size = new Size(84, 23);
			bClear.Text = "Sin filtro";
			bClear.Click += new EventHandler(this.bClear_Click);
			Button bCancel = new Button();
			bCancel.FlatStyle = FlatStyle.Flat;
			bCancel.Location = new Point(104, 126);
			bCancel.Size = new Size(84, 23);
			bCancel.Text = "Cancelar";
			bCancel.DialogResult = DialogResult.Cancel;
			Button bOK = new Button();
			bOK.FlatStyle = FlatStyle.Flat;
			bOK.Location = new Point(196, 126);
			bOK.Size = new Size(84, 23);
			bOK.Text = "OK";
			bOK.Click += new EventHandler(this.bOK_Click);
			this.Controls.Add(useMagnitude);
			this.Controls.Add(magnitude);
			this.Controls.Add(bClear);
			this.Controls.Add(bCancel);
			this.Controls.Add(bOK);
			this.AcceptButton = bOK;
			this.CancelButton = bCancel;
			this.ClientSize = new Size(290, 158);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Filtro avanzado de consultas";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private static void fill(ComboBox combo, IList list)
		{
			// La primera entrada, vacía, no filtra
			combo.Items.Add("");
			foreach (object o in list)
				combo.Items.Add(o);
			combo.SelectedIndex = 0;
		}

		/// <summary>
		/// Condición SQL que se añade a las consultas de la tabla Objetos
		/// </summary>
		private string filterString()
		{
			string filter = "";
			if (constellation.Text != "")
				filter += " AND nombreConstelacion = '" + eqDatabase.escape(constellation.Text) + "'";
			if (objectType.Text != "")
				filter += " AND nombreObjeto IN (SELECT nombreObjeto FROM ObjetoDeTipo WHERE nombreTipo = '" + eqDatabase.escape(objectType.Text) + "')";
			if (catalog.Text != "")
				filter += " AND nombreObjeto IN (SELECT nombreObjeto FROM ObjetosCatalogados WHERE nombreCatalogo = '" + eqDatabase.escape(catalog.Text) + "')";
			if (useMagnitude.Checked)
				filter += " AND nombreObjeto IN (SELECT nombreObjeto FROM Magnitudes WHERE Magnitud <= " +
					magnitude.Value.ToString(CultureInfo.InvariantCulture) + ")";
			return filter;
		}

		private void bOK_Click(object sender, EventArgs e)
		{
			db.setFilterString(filterString());
			this.Close();
		}

		private void bClear_Click(object sender, EventArgs e)
		{
			db.setFilterString("");
			this.Close();
		}
	}
}
