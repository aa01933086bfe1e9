/*
 * Edits the route lists stored in eqDatabase. Choosing a route fills its name, author and comment
 * and binds its objects, and choosing an object shows its comment within that route. Each edit
 * calls the database and reloads the affected list only on eStatusDB.Success; a failed creation or
 * save shows an error box. The caller's search combo box is shared: adding reads its text, and
 * double-clicking an object writes the name back.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using RENLALIO.Database;
using RENLALIO.Database.Interfaces;

namespace RENLALIO.Controls.dialogs
{
	/// <summary>
	/// Gestor de planificaciones (recorridos): crear y borrar recorridos, añadir el objeto buscado o quitar
	/// objetos, y los comentarios del recorrido y de cada objeto.
	/// </summary>
	public class planificator : System.Windows.Forms.Form
	{
		private eqDatabase db;
		/// <summary>
		/// Caller's search box, held by reference: addObject_Click reads its text and
		/// objectsList_DoubleClick overwrites it.
		/// </summary>
		private ComboBox objeto;
		private ListBox routesList;
		private ListBox objectsList;
		private TextBox routeName;
		private TextBox author;
		private TextBox routeComment;
		private TextBox objectComment;

		/// <param name="db">base de datos con los recorridos</param>
		/// <param name="objeto">cuadro de búsqueda: su objeto se añade al recorrido, y recibe el objeto elegido</param>
		public planificator(ref eqDatabase db, ref ComboBox objeto)
		{
			this.db = db;
			this.objeto = objeto;
			// InitializeComponent has to run before loadRoutes, because loadRoutes binds
			// routesList and would otherwise meet a null field.
			InitializeComponent();
			loadRoutes();
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			routesList = new ListBox();
			routesList.Location = new Point(8, 24);
			routesList.Size = new Size(180, 134);
			routesList.SelectedIndexChanged += new EventHandler(this.routesList_SelectedIndexChanged);
			routeName = textBox(196, 24, 180, 20, false);
			author = textBox(196, 66, 180, 20, false);
			routeComment = textBox(196, 108, 180, 50, true);
			objectsList = new ListBox();
			objectsList.Location = new Point(390, 24);
			objectsList.Size = new Size(180, 134);
			objectsList.SelectedIndexChanged += new EventHandler(this.objectsList_SelectedIndexChanged);
			objectsList.DoubleClick += new EventHandler(this.objectsList_DoubleClick);
			objectComment = textBox(578, 24, 180, 134, true);
			this.Controls.AddRange(new Control[] { routesList, routeName, author, routeComment, objectsList, objectComment,
				label("Planificaciones:", 8, 6), label("Nombre:", 196, 6), label("Autor:", 196, 48),
				label("Comentarios:", 196, 90), label("Objetos:", 390, 6), label("Comentario del objeto:", 578, 6),
				button("Nueva", 8, 166, this.newRoute_Click), button("Borrar", 100, 166, this.deleteRoute_Click),
				button("Guardar", 196, 166, this.saveRouteComment_Click),
				button("Añadir", 390, 166, this.addObject_Click), button("Quitar", 482, 166, this.removeObject_Click),
				button("Guardar", 578, 166, this.saveObjectComment_Click) });
			this.ClientSize = new Size(766, 198);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "Gestión de planificaciones";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private static TextBox textBox(int x, int y, int w, int h, bool multiline)
		{
			TextBox t = new TextBox();
			t.Location = new Point(x, y);
			t.Multiline = multiline;
			t.Size = new Size(w, h);
			return t;
		}

		private static Label label(string text, int x, int y)
		{
			Label l = new Label();
			l.AutoSize = true;
			l.Location = new Point(x, y);
			l.Text = text;
			return l;
		}

		private static Button button(string text, int x, int y, EventHandler click)
		{
			Button b = new Button();
			b.FlatStyle = FlatStyle.Flat;
			b.Location = new Point(x, y);
			b.Size = new Size(88, 23);
			b.Text = text;
			b.Click += click;
			return b;
		}

		/// <summary>
		/// Text of the selected route, or "" when none is selected, so callers test Length instead
		/// of checking for null.
		/// </summary>
		private string selectedRoute
		{
			get { return routesList.SelectedItem != null ? routesList.SelectedItem.ToString() : ""; }
		}

		private void loadRoutes()
		{
			IList routes = new ArrayList();
			db.getRoutes(ref routes);
			routesList.DataSource = null;
			routesList.DataSource = routes;
		}

		private void routesList_SelectedIndexChanged(object sender, EventArgs e)
		{
			string creator = "", comment = "";
			DateTime date = new DateTime();
			// Fills author and comment through ref outputs; with no route selected, the database
			// is queried with the empty name.
			db.getRouteInfo(selectedRoute, ref creator, ref date, ref comment);
			routeName.Text = selectedRoute;
			author.Text = creator;
			routeComment.Text = comment;
			IList objects = new ArrayList();
			db.getObjectListFromRoute(selectedRoute, ref objects);
			objectsList.DataSource = null;
			objectsList.DataSource = objects;
		}

		private void objectsList_SelectedIndexChanged(object sender, EventArgs e)
		{
			string comment = "";
			// With no object selected the comment stays empty, which clears the comment box.
			if (objectsList.SelectedItem != null)
				db.getObjectRouteInfo(selectedRoute, objectsList.SelectedItem.ToString(), ref comment);
			objectComment.Text = comment;
		}

		private void objectsList_DoubleClick(object sender, EventArgs e)
		{
			if (objectsList.SelectedItem != null)
				objeto.Text = objectsList.SelectedItem.ToString();
		}

		private void newRoute_Click(object sender, EventArgs e)
		{
			// Only the name is trimmed; author and comment are stored as typed, and a blank name
			// is ignored silently.
			if (routeName.Text.Trim().Length == 0)
				return;
			if (db.addRoute(routeName.Text.Trim(), author.Text, routeComment.Text) != eStatusDB.Success)
			{
				MessageBox.Show("No ha sido posible crear la planificación. Quizás ya exista.", "MisaLix", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			// Kept in a local so that, after loadRoutes rebinds the list, the new route can be
			// selected again by its name.
			string created = routeName.Text.Trim();
			loadRoutes();
			routesList.SelectedItem = created;
		}

		private void deleteRoute_Click(object sender, EventArgs e)
		{
			if (selectedRoute.Length == 0)
				return;
			// The && short-circuits: the database is touched only after a Yes, and the list
			// reloads only when the delete succeeds.
			if (MessageBox.Show("¿Deseas borrar la planificación \"" + selectedRoute + "\"?", "Confirmación de borrado",
				MessageBoxButtons.YesNo) == DialogResult.Yes && db.delRoute(selectedRoute) == eStatusDB.Success)
				loadRoutes();
		}

		private void saveRouteComment_Click(object sender, EventArgs e)
		{
			if (selectedRoute.Length > 0 && db.setRouteInfo(selectedRoute, routeComment.Text) != eStatusDB.Success)
				MessageBox.Show("No ha sido posible guardar el comentario", "MisaLix", MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		/// <summary>
		/// Añade al recorrido el objeto del cuadro de búsqueda, con el nombre de catálogo por el que
		/// UCGoto busca sus comentarios ("HR7001" para "Vega"); un nombre que el catálogo no conoce
		/// queda como se escribió.
		/// </summary>
		private void addObject_Click(object sender, EventArgs e)
		{
			string name = objeto.Text.Trim(), commonName = null, info = null, type = null, constellation = null;
			if (selectedRoute.Length == 0 || name.Length == 0)
				return;
			double ra = 0, dc = 0, distance = 0;
			int sizeX = 0, sizeY = 0, visits = 0, count = 0;
			double[] magnitude = new double[2];
			string[] catalogs = null;
			// name is both the lookup key and a ref output, so getObjectInfo may replace it with
			// the catalog name; no other output is read afterwards.
			db.getObjectInfo(name, ref name, ref commonName, ref ra, ref dc, ref sizeX, ref sizeY, ref distance, ref visits,
				ref info, ref magnitude, ref catalogs, ref type, ref constellation, ref count, false);
			// The object comment box text becomes the new entry's comment; on success the route
			// handler rebinds the objects list.
			if (db.addObjectToRoute(selectedRoute, name, objectComment.Text) == eStatusDB.Success)
				routesList_SelectedIndexChanged(sender, e);
		}

		private void removeObject_Click(object sender, EventArgs e)
		{
			if (objectsList.SelectedItem != null && db.delObjectFromRoute(selectedRoute, objectsList.SelectedItem.ToString()) == eStatusDB.Success)
				routesList_SelectedIndexChanged(sender, e);
		}

		private void saveObjectComment_Click(object sender, EventArgs e)
		{
			if (objectsList.SelectedItem != null &&
				db.setObjectRouteInfo(selectedRoute, objectsList.SelectedItem.ToString(), objectComment.Text) != eStatusDB.Success)
				MessageBox.Show("No ha sido posible guardar el comentario", "MisaLix", MessageBoxButtons.OK, MessageBoxIcon.Error);
		}
	}
}
