/*
 * Dialog that lists the route names stored in the eqDatabase and lets the user pick one, delete
 * one, export one to an .exr XML file, or import one from such a file. The constructor fills
 * routes through getRoutes and binds it as the ListBox DataSource. Delete and import change that
 * list and rebind it so the ListBox shows the change. After the form closes, callers read the
 * outcome with getSelectedRoute and isDialogCancel. Export writes a route element holding title,
 * author, date and comment, followed by one object element per route object. Import walks that
 * same layout node by node, adding the route to the database first and then each of its objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using System.Data.Common;
using System.IO;
using RENLALIO.Database;
using RENLALIO.Database.Interfaces;   

namespace RENLALIO.Controls.dialogs
{
	/// <summary>
	/// Dialogo para seleccionar un recorrido entre los que hay en la base de datos
	/// </summary>
	public class loadRoutes : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ListBox routesList;
		private System.Windows.Forms.Label labelTitle;
		private System.Windows.Forms.Button loadPath;
		private System.Windows.Forms.Button bOK;
		private System.Windows.Forms.Button deleteRoute;
		private System.Windows.Forms.Button createPath;
		private System.Windows.Forms.Button buttonCancel;
		/// <summary>
		/// Database handle passed to the constructor; every list, delete, export and import call
		/// goes through it.
		/// </summary>
		private eqDatabase db;
		/// <summary>
		/// Route names bound as the ListBox DataSource; its order matches the ListBox indices,
		/// which deleteRoute_Click relies on when removing by SelectedIndex.
		/// </summary>
		private System.Collections.IList routes;
		/// <summary>
		/// Set true only by the Cancel button; closing with OK, a double-click or the window's
		/// close box leaves it false.
		/// </summary>
		private bool cancelButton = false;
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#region Código generado por el Diseñador de Windows Forms
		/// <summary>
		/// Designer-built layout; double-clicking the list is wired to the same handler as OK, so
		/// it closes the dialog with the clicked item selected.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(loadRoutes));
			this.routesList = new System.Windows.Forms.ListBox();
			this.labelTitle = new System.Windows.Forms.Label();
			this.loadPath = new System.Windows.Forms.Button();
			this.bOK = new System.Windows.Forms.Button();
			this.deleteRoute = new System.Windows.Forms.Button();
			this.createPath = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// routesList
			// 
			this.routesList.FormattingEnabled = true;
			this.routesList.Location = new System.Drawing.Point(4, 25);
			this.routesList.Name = "routesList";
			this.routesList.Size = new System.Drawing.Size(190, 134);
			this.routesList.TabIndex = 0;
			this.routesList.DoubleClick += new System.EventHandler(this.bOK_Click);
			// 
			// labelTitle
			// 
			this.labelTitle.AutoSize = true;
			this.labelTitle.Location = new System.Drawing.Point(1, 9);
			this.labelTitle.Name = "labelTitle";
			this.labelTitle.Size = new System.Drawing.Size(160, 13);
			this.labelTitle.TabIndex = 1;
			this.labelTitle.Text = "Seleccione el recorrido a cargar:";
			// 
			// loadPath
			// 
			this.loadPath.Cursor = System.Windows.Forms.Cursors.Hand;
			this.loadPath.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.loadPath.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.loadPath.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
			this.loadPath.Image = ((System.Drawing.Image)(resources.GetObject("loadPath.Image")));
			this.loadPath.Location = new System.Drawing.Point(200, 133);
			this.loadPath.Name = "loadPath";
			this.loadPath.Size = new System.Drawing.Size(89, 26);
			this.loadPath.TabIndex = 13;
			this.loadPath.Text = "Importar...";
			this.loadPath.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.loadPath.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.loadPath.UseVisualStyleBackColor = true;
			this.loadPath.Click += new System.EventHandler(this.loadPath_Click);
			// 
			// bOK
			// 
			this.bOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.bOK.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bOK.Location = new System.Drawing.Point(200, 165);
			this.bOK.Name = "bOK";
			this.bOK.Size = new System.Drawing.Size(89, 23);
			this.bOK.TabIndex = 14;
			this.bOK.Text = "OK";
			this.bOK.UseVisualStyleBackColor = true;
			this.bOK.Click += new System.EventHandler(this.bOK_Click);
			// 
			// deleteRoute
			// 
			this.deleteRoute.Cursor = System.Windows.Forms.Cursors.Hand;
			this.deleteRoute.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.deleteRoute.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.deleteRoute.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
			this.deleteRoute.Image = ((System.Drawing.Image)(resources.GetObject("deleteRoute.Image")));
			this.deleteRoute.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.deleteRoute.Location = new System.Drawing.Point(200, 25);
			this.deleteRoute.Name = "deleteRoute";
			this.deleteRoute.Size = new System.Drawing.Size(89, 33);
			this.deleteRoute.TabIndex = 16;
			this.deleteRoute.Text = "Borrar";
			this.deleteRoute.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.deleteRoute.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.deleteRoute.UseVisualStyleBackColor = true;
			this.deleteRoute.Click += new System.EventHandler(this.deleteRoute_Click);
			// 
			// createPath
			// 
			this.createPath.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.createPath.Cursor = System.Windows.Forms.Cursors.Hand;
			this.createPath.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.createPath.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.createPath.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
			this.createPath.Image = ((System.Drawing.Image)(resources.GetObject("createPath.Image")));
			this.createPath.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.createPath.Location = new System.Drawing.Point(200, 100);
			this.createPath.Name = "createPath";
			this.createPath.Size = new System.Drawing.Size(89, 27);
			this.createPath.TabIndex = 17;
			this.createPath.Text = "Exportar...";
			this.createPath.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.createPath.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.createPath.UseVisualStyleBackColor = true;
			this.createPath.Click += new System.EventHandler(this.createPath_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonCancel.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.buttonCancel.Location = new System.Drawing.Point(110, 165);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(84, 23);
			this.buttonCancel.TabIndex = 18;
			this.buttonCancel.Text = "Cancelar";
			this.buttonCancel.UseVisualStyleBackColor = true;
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// loadRoutes
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(295, 195);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.createPath);
			this.Controls.Add(this.deleteRoute);
			this.Controls.Add(this.bOK);
			this.Controls.Add(this.loadPath);
			this.Controls.Add(this.labelTitle);
			this.Controls.Add(this.routesList);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.Name = "loadRoutes";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Selección de recorridos";
			this.TopMost = true;
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		/// <summary>
		/// Ventana de carga de recorridos
		/// </summary>
		/// <param name="db">base de datos con los recorridos</param>
		public loadRoutes(ref eqDatabase db)
		{
			this.InitializeComponent();
			this.db=db;

			routes = new ArrayList();

			// If getRoutes does not report Success, the list stays unbound and empty, but routes
			// is still an empty ArrayList that an import can append to.
			if(db.getRoutes(ref routes)==eStatusDB.Success)
			{
				routesList.DataSource=routes;
			}
			else
			{
				MessageBox.Show("No se han detectado planificaciones en la base de datos, has de importar"+
					" desde un fichero.\n Si lo deseas puedes crear nuevas planificaciones"+
					" desde el botón 'Crear planificación' ","MisaLix",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Nos dice que planificación se ha seleccionado
		/// </summary>
		/// <returns></returns>
		public string getSelectedRoute()
		{
			// Returns an empty string rather than null when nothing is selected.
			if (this.routesList.SelectedItem!=null)
				return routesList.SelectedItem.ToString();
			else
				return "";
		}

		/// <summary>
		/// Nos dice si se ha cancelado el diálogo
		/// </summary>
		/// <returns></returns>
		public bool isDialogCancel()
		{
			return cancelButton;
		}

		/// <summary>
		/// Pulsar OK
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void bOK_Click(object sender, System.EventArgs e)
		{
			// Closing without setting cancelButton is what marks the dialog as accepted.
			this.Close();
		}

		/// <summary>
		/// Borrar planificación
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void deleteRoute_Click(object sender, System.EventArgs e)
		{
			// A missing or blank selection is ignored without any message; only a non-blank name
			// reaches the confirmation prompt.
			if(routesList.SelectedItem!=null && (routesList.SelectedItem.ToString().Trim().Length)>0)
			{
				DialogResult dr=MessageBox.Show("¿Deseas borrar la planificación \""+routesList.SelectedItem.ToString().ToString()+
					"\"?","Confirmación de borrado",MessageBoxButtons.YesNo);
				if(dr==DialogResult.Yes)
				{
					// Deletion is by name; the displayed list changes only when the database
					// reports Success.
					if(db.delRoute(routesList.SelectedItem.ToString())==eStatusDB.Success)
					{
						MessageBox.Show("Planificación borrada con éxito","MisaLix",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
						// Remove by the list's index before rebinding; indices match because
						// routes is the DataSource. Rebound to a new list: the ListBox's binding
						// keeps its position per list instance, and on the same list made shorter
						// the deleted last route's position throws.
						routes.RemoveAt(routesList.SelectedIndex);
						routes=new ArrayList(routes);
						routesList.DataSource=null;
						routesList.DataSource=routes;
					}
					else
					{
						MessageBox.Show("No ha sido posible borrar la planificación.\n Quizás no exista, revisa el nombre."
							,"MisaLix",MessageBoxButtons.OK,MessageBoxIcon.Error);
					}
				}
			}
		}
		
		/// <summary>
		/// Exportar planificación
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void createPath_Click(object sender, System.EventArgs e)
		{
			if(routesList.SelectedItem!=null)
			{
				SaveFileDialog fichero=new SaveFileDialog();
				fichero.Filter="MisaLix Route|*.exr";
				// Cancelling the save dialog exports nothing.
				if(fichero.ShowDialog()==DialogResult.OK)
					exportRouteTo(routesList.SelectedItem.ToString(),fichero.FileName.ToString());
	
			}
			else
			{
				MessageBox.Show("Ha de seleccionar una ruta antes de exportarla","MisaLix",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}
		/// <summary>
		/// Escribe la planificación en un fichero
		/// </summary>
		/// <param name="routeName"></param>
		/// <param name="fileName"></param>
		private void exportRouteTo(string routeName, string fileName)
		{
			// create a writer and open the file
			System.Xml.XmlTextWriter w=null;
			
			string author=null;
			string comment=null;
			// Filled by getRouteInfo through ref; the date is written with DateTime.ToString, so
			// its text follows the current culture.
			DateTime date=new DateTime();
			IList objects=new ArrayList();
			
			// Create in UTF-16 format
			w=new XmlTextWriter(fileName,Encoding.Unicode);
			w.Formatting=Formatting.Indented;
			// start the document
			w.WriteStartDocument();
			//Add comment
			w.WriteComment("MisaLix 2.0 XML Route (EXR File). By MisaLix Developing Group");
			// create an element called route
			w.WriteStartElement("route");
			// get route metadata
			db.getRouteInfo(routeName,ref author,ref date,ref comment);
			//WRITE META DATA
			// write the title
			w.WriteElementString("title",routeName);
			// write the author
			w.WriteElementString("author",author);
			// write the date
			w.WriteElementString("date",date.ToString());
			//write the comment
			if(comment.Trim().Length!=0)
			{
				w.WriteElementString("comment",comment);
			}
			else
			{
				// A blank route comment is written as "--" because importRouteFrom creates the
				// route only after it has read a text node for the route-level comment, and an
				// empty element yields none.
				w.WriteElementString("comment","--");
			}
			//Now get all the objects in this route
			db.getObjectListFromRoute(routeName,ref objects);
			// One object element per name returned by getObjectListFromRoute, holding name, a
			// fixed time of "0" and comment, in that order.
			for(int i=0;i<objects.Count;i++)
			{
				w.WriteStartElement("object");
				w.WriteElementString("name",(string)objects[i]);
				w.WriteElementString("time","0");
				string commentObj=null;
				db.getObjectRouteInfo(routeName,(string)objects[i],ref commentObj);
				// An empty comment is written as "--" so the importer still reads a text node for it.
				w.WriteElementString("comment",(commentObj==null || commentObj.Trim().Length==0)?"--":commentObj);
				w.WriteEndElement();
			}
			// END THE Route SECTION 
			w.WriteEndElement();
			//close the XML document
			w.WriteEndDocument();
			// close the file after the write operations are complete
			w.Close();
		}

		/// <summary>
		/// Cancelar diálogo
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			// Marks the dialog as cancelled before closing, so isDialogCancel returns true.
			this.cancelButton=true;
			this.Close();
		}

		/// <summary>
		/// Importar ruta
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void loadPath_Click(object sender, System.EventArgs e)
		{
			// Stays empty unless importRouteFrom added a new route, and an empty value skips the
			// list refresh.
			string routeToReload="";
			//Abrir diálogo
			OpenFileDialog sproute=new OpenFileDialog();
			sproute.Filter = "MisaLix Route|*.exr";
			// After the import the list is unbound, appended to and rebound, because an ArrayList
			// raises no change notifications and the ListBox would not otherwise show the new
			// name.
			if(sproute.ShowDialog()==DialogResult.OK)
			{
				//Importar ruta desde el fichero seleccionado
				importRouteFrom(sproute.FileName.ToString(),ref routeToReload);
				//Recargar los recorridos si es necesario
				if(this.routes!=null && routeToReload.Trim().Length>0 && routesList!=null)
				{
					//Borrar asociacion
					this.routesList.DataSource=null;
					//ADD TO LIST
                    routes.Add(routeToReload);
					//Nueva ASOCIACIÓN AFTER CHANGE
					this.routesList.DataSource=routes;
				}
			}
		}
		/// <summary>
		/// Proceso de importar
		/// </summary>
		/// <param name="fileName">fichero</param>
		/// <param name="returnRouteName">nombre de la ruta para retornar</param>
		private void importRouteFrom(string fileName, ref string returnRouteName)
		{
			System.Xml.XmlTextReader r=null;

			string title = "";
			string author = "";
			string comment = "";
			string currentNode = "";
			string objectName = "";
			string objectComment = "";

			// Route flags record which fields have had a text node; the route is created only once
			// title, author and route comment are all set.
			bool titleRead = false;
			bool authorRead = false;
			bool routeAdded = false;
			bool commentRead = false;

			// Per-object flags; an object is stored once its name, time and comment texts have all
			// been read.
			bool nameRead = false;
			bool timeRead = false;
			bool objectCommentRead = false;
			
			try
			{
				r=new XmlTextReader(fileName);
				// With no resolver, the reader does not fetch external resources such as DTDs that
				// the file references.
				r.XmlResolver=null;
				//Leemos el documento
				while(r.Read())
				{
					switch(r.NodeType)
					{
							//Nodo
						case XmlNodeType.Element:
							// Remembers the last opened element; end tags are not tracked, so each
							// text node is matched against this name.
							currentNode=r.Name;
							break;
							//Contenido
						case XmlNodeType.Text:
							switch(currentNode)
							{
								case "title":
									title=r.Value;
									titleRead=true;
									break;
								case "author":
									author=r.Value;
									authorRead=true;
									break;
								case "comment":
									// Depth separates the two comment kinds: in the exported
									// layout the route comment text is at depth 2 (route, comment,
									// text), while an object's comment text is at depth 3 (route,
									// object, comment, text).
									if(r.Depth==2)
									{
										comment=r.Value;
										commentRead=true;
									}
									else
									{
										objectComment=r.Value;
										objectCommentRead=true;
									}
									break;
								case "object":
									//Reiniciar objetos
									nameRead=false;
									timeRead=false;
									objectCommentRead=false;
									break;
								case "name":
									objectName=r.Value;
									nameRead=true;
									break;
								case "time":
									string st=r.Value;
									timeRead=true;
									break;
							}
							break;
					}
					//Intentamos añadir la ruta
					if(titleRead && authorRead && commentRead)
					{
						// Checked after every node, and routeAdded makes it run once. The title is
						// first looked up among the existing routes, and a duplicate stops the
						// import before anything is written.
						if(routeAdded==false)
						{
							IList rutas=new ArrayList();
							db.getRoutes(ref rutas);
							if(!rutas.Contains(title))
							{
								if(db.addRoute(title,author,comment)==eStatusDB.Success)
								{
									returnRouteName=title;
								}
								// Set whether or not addRoute succeeded; returnRouteName is filled
								// only on Success.
								routeAdded=true;
							}
							else
							{
								MessageBox.Show("La ruta ya existe en la base de datos","MisaLix",MessageBoxButtons.OK,MessageBoxIcon.Error);
								// Returning here still runs the finally block, which closes the
								// reader.
								return;
							}
						}
					}
					//Si tiene objeto, intentamos añadir el objeto a la ruta
					if(nameRead && timeRead && objectCommentRead)
					{
						// In the exported layout the route comment precedes every object, so the
						// route exists by the time an object's fields are complete.
						if(routeAdded)
						{
							if(db.addObjectToRoute(title,objectName,objectComment)==eStatusDB.Success)
							{
								// The flags reset only after a successful add, so the next object
								// starts from a clean state.
								nameRead=false;
								timeRead=false;
								objectCommentRead=false;
							}
						}
					}
				}
			}
			catch(Exception ex) when (ex is XmlException || ex is IOException || ex is UnauthorizedAccessException)
			{
				// Only XML, I/O and access errors are caught; a route or objects added before the
				// error stay in the database.
				MessageBox.Show("No ha sido posible leer el fichero","MisaLix",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
			finally
			{
				// The reader is null if its constructor threw.
				if(r!=null)
					r.Close();
			}
		}
	}
}
