/*
 * A dialog for managing the user's own catalogs and the objects in them, with every read and write
 * made through the shared eqDatabase handle. Choosing a catalog loads its object names into the
 * object combo, and choosing an object fills the editor fields. Its stored decimal right ascension
 * and declination are split into hours or degrees, minutes and seconds. Inserting validates the
 * fields and rebuilds the decimal values with setCoord before writing them, and export writes the
 * selected catalog to an XML file. The catalog and object lists stay bound to their combos and are
 * refilled in place, so every refresh unbinds and rebinds them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Xml;
using RENLALIO.Database;
using RENLALIO.Database.Interfaces;

namespace MisaLix
{
	/// <summary>
	/// Summary description for userObjects.
	/// </summary>
	public class userObjects : System.Windows.Forms.Form
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		
		#region Data members
		/// <summary>
		/// This shared database handle comes from the caller, and every read and write in the
		/// dialog goes through it.
		/// </summary>
		private eqDatabase databaseUTO;
		
		/// <summary>
		/// This group box holds the object editor, and its free-text fields are parsed only when an
		/// object is inserted.
		/// </summary>
		private System.Windows.Forms.GroupBox groupBoxPersonalCatalogs;
		private System.Windows.Forms.TextBox queryMagnitudeA;
		private System.Windows.Forms.TextBox querySizeY;
		private System.Windows.Forms.TextBox querySizeX;
		private System.Windows.Forms.TextBox querySeparation;
		private System.Windows.Forms.TextBox queryDistance;
		private System.Windows.Forms.TextBox queryCommonName;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.TextBox queryAditionalInfo;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Label label10;
		/// <summary>
		/// Right ascension spin boxes: the designer limits hours to 0..23 and minutes and seconds
		/// to 0..59, all starting at 0.
		/// </summary>
		internal System.Windows.Forms.NumericUpDown ARs;
		internal System.Windows.Forms.NumericUpDown ARm;
		internal System.Windows.Forms.Label label1;
		internal System.Windows.Forms.NumericUpDown ARh;
		internal System.Windows.Forms.Label label14;
		internal System.Windows.Forms.Label label15;
		internal System.Windows.Forms.Label label16;
		/// <summary>
		/// Declination spin boxes: the designer limits degrees to -90..90 and minutes and seconds
		/// to -59..59, so a sign can sit on any of the three fields.
		/// </summary>
		internal System.Windows.Forms.NumericUpDown DCs;
		internal System.Windows.Forms.NumericUpDown DCm;
		internal System.Windows.Forms.Label Label25;
		internal System.Windows.Forms.NumericUpDown DCg;
		internal System.Windows.Forms.Label Label23;
		internal System.Windows.Forms.Label Label17;
		internal System.Windows.Forms.Label Label27;
		private System.Windows.Forms.ComboBox comboBoxContellations;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.TextBox queryMagnitudeB;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ComboBox comboBoxObjectType;
		private System.Windows.Forms.Button buttonInsertObject;
		private System.Windows.Forms.Button buttonUpdateObject;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonImportObjectList;
		private System.Windows.Forms.Button buttonExportObjectList;
		private System.Windows.Forms.Button buttonDeleteObject;
		private System.Windows.Forms.ComboBox comboBoxObjectList;
		private System.Windows.Forms.GroupBox groupBoxCatalogs;
		private System.Windows.Forms.ComboBox comboBoxCatalogs;
		private System.Windows.Forms.Button buttonDeleteCatalog;
		private System.Windows.Forms.Button buttonAddCatalog;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.TextBox queryAngle;
		private System.Windows.Forms.Label lEpoch;
		private System.Windows.Forms.TextBox textBoxEpoch;
		/// <summary>
		/// These lists back the combo boxes. catalogList and catalogObjectList are the same
		/// instances the combos stay bound to, and they are cleared and refilled in place rather
		/// than replaced.
		/// </summary>
		private System.Collections.IList constList;
		private System.Collections.IList objectTypes;
		private System.Collections.IList catalogList;
		private System.Collections.IList catalogObjectList;
		#endregion

		#region Constructors and Destructors

		/// <summary>
		/// Default class constructor.
		/// </summary>
		/// <param name="db">Database access.</param>
		public userObjects(ref eqDatabase db)
		{
			//
			// Required for Windows Form Designer support
			//

			constList = new ArrayList();
			// Each list starts as an empty ArrayList, so the later Clear calls in the catalog
			// handlers always have an instance to work on.
			objectTypes = new ArrayList();
			catalogList = new ArrayList();
			catalogObjectList = new ArrayList();
			
			// The database handle and the lists must exist before the combos are bound below.
			// Setting comboBoxCatalogs.DataSource raises SelectedIndexChanged, and that handler
			// reads both.
			databaseUTO = db;

			// This creates the controls and wires their event handlers, so it must run before any
			// DataSource is set below.
			InitializeComponent();

			databaseUTO.getConstList(ref constList);
			// The getters take the list by ref and may replace it. When one comes back null, its
			// combo is left unbound.
			if(constList != null)
			{
				// The constellation and type lists are bound once here, and no code in this class
				// reloads them.
				comboBoxContellations.DataSource = constList;
			}
			databaseUTO.getTypeObjectList(ref objectTypes);
			if(objectTypes != null)
			{
				comboBoxObjectType.DataSource = objectTypes;
			}
			// Binding this combo raises its SelectedIndexChanged, which fills the object list for
			// the first catalog.
			databaseUTO.getCatalogList(ref catalogList, true);
			if(catalogList != null)
			{
				comboBoxCatalogs.DataSource = catalogList;
			}
		}
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Designer components are released only on explicit disposal, not during finalization.
			if( disposing )
			{
				if(components != null)
				{
					// This releases the container that the designer components were registered in.
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region InitializeComponent

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(userObjects));
			this.groupBoxPersonalCatalogs = new System.Windows.Forms.GroupBox();
			this.textBoxEpoch = new System.Windows.Forms.TextBox();
			this.lEpoch = new System.Windows.Forms.Label();
			this.label13 = new System.Windows.Forms.Label();
			this.queryAngle = new System.Windows.Forms.TextBox();
			this.comboBoxObjectList = new System.Windows.Forms.ComboBox();
			this.buttonDeleteObject = new System.Windows.Forms.Button();
			this.label8 = new System.Windows.Forms.Label();
			this.buttonUpdateObject = new System.Windows.Forms.Button();
			this.buttonInsertObject = new System.Windows.Forms.Button();
			this.queryMagnitudeB = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.comboBoxObjectType = new System.Windows.Forms.ComboBox();
			this.comboBoxContellations = new System.Windows.Forms.ComboBox();
			this.ARs = new System.Windows.Forms.NumericUpDown();
			this.ARm = new System.Windows.Forms.NumericUpDown();
			this.label1 = new System.Windows.Forms.Label();
			this.ARh = new System.Windows.Forms.NumericUpDown();
			this.label14 = new System.Windows.Forms.Label();
			this.label15 = new System.Windows.Forms.Label();
			this.label16 = new System.Windows.Forms.Label();
			this.DCs = new System.Windows.Forms.NumericUpDown();
			this.DCm = new System.Windows.Forms.NumericUpDown();
			this.Label25 = new System.Windows.Forms.Label();
			this.DCg = new System.Windows.Forms.NumericUpDown();
			this.Label23 = new System.Windows.Forms.Label();
			this.Label17 = new System.Windows.Forms.Label();
			this.Label27 = new System.Windows.Forms.Label();
			this.queryMagnitudeA = new System.Windows.Forms.TextBox();
			this.querySizeY = new System.Windows.Forms.TextBox();
			this.querySizeX = new System.Windows.Forms.TextBox();
			this.querySeparation = new System.Windows.Forms.TextBox();
			this.queryDistance = new System.Windows.Forms.TextBox();
			this.queryCommonName = new System.Windows.Forms.TextBox();
			this.label12 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label11 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.queryAditionalInfo = new System.Windows.Forms.TextBox();
			this.label6 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label9 = new System.Windows.Forms.Label();
			this.label10 = new System.Windows.Forms.Label();
			this.buttonExportObjectList = new System.Windows.Forms.Button();
			this.buttonImportObjectList = new System.Windows.Forms.Button();
			this.buttonOK = new System.Windows.Forms.Button();
			this.groupBoxCatalogs = new System.Windows.Forms.GroupBox();
			this.buttonDeleteCatalog = new System.Windows.Forms.Button();
			this.buttonAddCatalog = new System.Windows.Forms.Button();
			this.comboBoxCatalogs = new System.Windows.Forms.ComboBox();
			this.groupBoxPersonalCatalogs.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ARs)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ARm)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ARh)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.DCs)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.DCm)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.DCg)).BeginInit();
			this.groupBoxCatalogs.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBoxPersonalCatalogs
			// 
			this.groupBoxPersonalCatalogs.Controls.Add(this.textBoxEpoch);
			this.groupBoxPersonalCatalogs.Controls.Add(this.lEpoch);
			this.groupBoxPersonalCatalogs.Controls.Add(this.label13);
			this.groupBoxPersonalCatalogs.Controls.Add(this.queryAngle);
			this.groupBoxPersonalCatalogs.Controls.Add(this.comboBoxObjectList);
			this.groupBoxPersonalCatalogs.Controls.Add(this.buttonDeleteObject);
			this.groupBoxPersonalCatalogs.Controls.Add(this.label8);
			this.groupBoxPersonalCatalogs.Controls.Add(this.buttonUpdateObject);
			this.groupBoxPersonalCatalogs.Controls.Add(this.buttonInsertObject);
			this.groupBoxPersonalCatalogs.Controls.Add(this.queryMagnitudeB);
			this.groupBoxPersonalCatalogs.Controls.Add(this.label2);
			this.groupBoxPersonalCatalogs.Controls.Add(this.comboBoxObjectType);
			this.groupBoxPersonalCatalogs.Controls.Add(this.comboBoxContellations);
			this.groupBoxPersonalCatalogs.Controls.Add(this.ARs);
			this.groupBoxPersonalCatalogs.Controls.Add(this.ARm);
			this.groupBoxPersonalCatalogs.Controls.Add(this.label1);
			this.groupBoxPersonalCatalogs.Controls.Add(this.ARh);
			this.groupBoxPersonalCatalogs.Controls.Add(this.label14);
			this.groupBoxPersonalCatalogs.Controls.Add(this.label15);
			this.groupBoxPersonalCatalogs.Controls.Add(this.label16);
			this.groupBoxPersonalCatalogs.Controls.Add(this.DCs);
			this.groupBoxPersonalCatalogs.Controls.Add(this.DCm);
			this.groupBoxPersonalCatalogs.Controls.Add(this.Label25);
			this.groupBoxPersonalCatalogs.Controls.Add(this.DCg);
			this.groupBoxPersonalCatalogs.Controls.Add(this.Label23);
			this.groupBoxPersonalCatalogs.Controls.Add(this.Label17);
			this.groupBoxPersonalCatalogs.Controls.Add(this.Label27);
			this.groupBoxPersonalCatalogs.Controls.Add(this.queryMagnitudeA);
			this.groupBoxPersonalCatalogs.Controls.Add(this.querySizeY);
			this.groupBoxPersonalCatalogs.Controls.Add(this.querySizeX);
			this.groupBoxPersonalCatalogs.Controls.Add(this.querySeparation);
			this.groupBoxPersonalCatalogs.Controls.Add(this.queryDistance);
			this.groupBoxPersonalCatalogs.Controls.Add(this.queryCommonName);
			this.groupBoxPersonalCatalogs.Controls.Add(this.label12);
			this.groupBoxPersonalCatalogs.Controls.Add(this.label3);
			this.groupBoxPersonalCatalogs.Controls.Add(this.label4);
			this.groupBoxPersonalCatalogs.Controls.Add(this.label11);
			this.groupBoxPersonalCatalogs.Controls.Add(this.label7);
			this.groupBoxPersonalCatalogs.Controls.Add(this.queryAditionalInfo);
			this.groupBoxPersonalCatalogs.Controls.Add(this.label6);
			this.groupBoxPersonalCatalogs.Controls.Add(this.label5);
			this.groupBoxPersonalCatalogs.Controls.Add(this.label9);
			this.groupBoxPersonalCatalogs.Controls.Add(this.label10);
			this.groupBoxPersonalCatalogs.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.groupBoxPersonalCatalogs.Location = new System.Drawing.Point(4, 86);
			this.groupBoxPersonalCatalogs.Name = "groupBoxPersonalCatalogs";
			this.groupBoxPersonalCatalogs.Size = new System.Drawing.Size(471, 330);
			this.groupBoxPersonalCatalogs.TabIndex = 0;
			this.groupBoxPersonalCatalogs.TabStop = false;
			this.groupBoxPersonalCatalogs.Text = "Gestión de objetos del usuario";
			// 
			// textBoxEpoch
			// 
			this.textBoxEpoch.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.textBoxEpoch.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.textBoxEpoch.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(64)), ((System.Byte)(64)));
			this.textBoxEpoch.Location = new System.Drawing.Point(282, 36);
			this.textBoxEpoch.Name = "textBoxEpoch";
			this.textBoxEpoch.Size = new System.Drawing.Size(165, 20);
			this.textBoxEpoch.TabIndex = 104;
			this.textBoxEpoch.Text = "2000";
			this.textBoxEpoch.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// lEpoch
			// 
			this.lEpoch.AutoSize = true;
			this.lEpoch.Location = new System.Drawing.Point(279, 16);
			this.lEpoch.Name = "lEpoch";
			this.lEpoch.Size = new System.Drawing.Size(139, 14);
			this.lEpoch.TabIndex = 103;
			this.lEpoch.Text = "Época de las coordenadas:";
			// 
			// label13
			// 
			this.label13.AutoSize = true;
			this.label13.Location = new System.Drawing.Point(138, 244);
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size(87, 14);
			this.label13.TabIndex = 102;
			this.label13.Text = "Ángulo (dobles):";
			// 
			// queryAngle
			// 
			this.queryAngle.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.queryAngle.Enabled = false;
			this.queryAngle.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.queryAngle.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(64)), ((System.Byte)(64)));
			this.queryAngle.Location = new System.Drawing.Point(142, 261);
			this.queryAngle.Name = "queryAngle";
			this.queryAngle.Size = new System.Drawing.Size(123, 20);
			this.queryAngle.TabIndex = 101;
			this.queryAngle.Text = "0";
			this.queryAngle.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// comboBoxObjectList
			// 
			this.comboBoxObjectList.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.comboBoxObjectList.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.comboBoxObjectList.FormattingEnabled = true;
			this.comboBoxObjectList.Location = new System.Drawing.Point(10, 34);
			this.comboBoxObjectList.Name = "comboBoxObjectList";
			this.comboBoxObjectList.Size = new System.Drawing.Size(253, 22);
			this.comboBoxObjectList.TabIndex = 100;
			this.comboBoxObjectList.Text = "Lista objetos del catálogo...";
			this.comboBoxObjectList.SelectedValueChanged += new System.EventHandler(this.comboBoxObjectList_SelectedValueChanged);
			// 
			// buttonDeleteObject
			// 
			this.buttonDeleteObject.Cursor = System.Windows.Forms.Cursors.Hand;
			this.buttonDeleteObject.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonDeleteObject.Image = ((System.Drawing.Image)(resources.GetObject("buttonDeleteObject.Image")));
			this.buttonDeleteObject.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.buttonDeleteObject.Location = new System.Drawing.Point(10, 287);
			this.buttonDeleteObject.Name = "buttonDeleteObject";
			this.buttonDeleteObject.Size = new System.Drawing.Size(122, 28);
			this.buttonDeleteObject.TabIndex = 99;
			this.buttonDeleteObject.Text = "Borrar objeto";
			this.buttonDeleteObject.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.buttonDeleteObject.UseVisualStyleBackColor = true;
			this.buttonDeleteObject.Click += new System.EventHandler(this.buttonDeleteObject_Click);
			// 
			// label8
			// 
			this.label8.AutoSize = true;
			this.label8.Location = new System.Drawing.Point(282, 202);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(70, 14);
			this.label8.TabIndex = 98;
			this.label8.Text = "Comentarios:";
			// 
			// buttonUpdateObject
			// 
			this.buttonUpdateObject.Cursor = System.Windows.Forms.Cursors.Hand;
			this.buttonUpdateObject.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonUpdateObject.Location = new System.Drawing.Point(142, 287);
			this.buttonUpdateObject.Name = "buttonUpdateObject";
			this.buttonUpdateObject.Size = new System.Drawing.Size(122, 28);
			this.buttonUpdateObject.TabIndex = 60;
			this.buttonUpdateObject.Text = "Actualizar objeto";
			this.buttonUpdateObject.UseVisualStyleBackColor = true;
			this.buttonUpdateObject.Click += new System.EventHandler(this.buttonUpdateObject_Click);
			// 
			// buttonInsertObject
			// 
			this.buttonInsertObject.Cursor = System.Windows.Forms.Cursors.Hand;
			this.buttonInsertObject.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonInsertObject.Image = ((System.Drawing.Image)(resources.GetObject("buttonInsertObject.Image")));
			this.buttonInsertObject.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.buttonInsertObject.Location = new System.Drawing.Point(282, 288);
			this.buttonInsertObject.Name = "buttonInsertObject";
			this.buttonInsertObject.Size = new System.Drawing.Size(179, 27);
			this.buttonInsertObject.TabIndex = 62;
			this.buttonInsertObject.Text = "Insertar objeto en el catálogo";
			this.buttonInsertObject.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.buttonInsertObject.UseVisualStyleBackColor = true;
			this.buttonInsertObject.Click += new System.EventHandler(this.buttonInsertObject_Click);
			// 
			// queryMagnitudeB
			// 
			this.queryMagnitudeB.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.queryMagnitudeB.Enabled = false;
			this.queryMagnitudeB.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.queryMagnitudeB.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(64)), ((System.Byte)(64)));
			this.queryMagnitudeB.Location = new System.Drawing.Point(378, 179);
			this.queryMagnitudeB.Name = "queryMagnitudeB";
			this.queryMagnitudeB.Size = new System.Drawing.Size(72, 20);
			this.queryMagnitudeB.TabIndex = 97;
			this.queryMagnitudeB.Text = "0";
			this.queryMagnitudeB.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(375, 162);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(63, 14);
			this.label2.TabIndex = 96;
			this.label2.Text = "Magnitud B:";
			// 
			// comboBoxObjectType
			// 
			this.comboBoxObjectType.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.comboBoxObjectType.FormattingEnabled = true;
			this.comboBoxObjectType.Location = new System.Drawing.Point(9, 219);
			this.comboBoxObjectType.Name = "comboBoxObjectType";
			this.comboBoxObjectType.Size = new System.Drawing.Size(255, 22);
			this.comboBoxObjectType.TabIndex = 95;
			this.comboBoxObjectType.SelectedIndexChanged += new System.EventHandler(this.comboBoxObjectType_SelectedIndexChanged);
			// 
			// comboBoxContellations
			// 
			this.comboBoxContellations.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.comboBoxContellations.FormattingEnabled = true;
			this.comboBoxContellations.Location = new System.Drawing.Point(9, 137);
			this.comboBoxContellations.Name = "comboBoxContellations";
			this.comboBoxContellations.Size = new System.Drawing.Size(255, 22);
			this.comboBoxContellations.TabIndex = 94;
			// 
			// ARs
			// 
			this.ARs.BackColor = System.Drawing.SystemColors.Window;
			this.ARs.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.ARs.ForeColor = System.Drawing.SystemColors.WindowText;
			this.ARs.Location = new System.Drawing.Point(412, 68);
			this.ARs.Maximum = new decimal(new int[] {
			59,
			0,
			0,
			0});
			this.ARs.Name = "ARs";
			this.ARs.Size = new System.Drawing.Size(36, 20);
			this.ARs.TabIndex = 89;
			// 
			// ARm
			// 
			this.ARm.BackColor = System.Drawing.SystemColors.Window;
			this.ARm.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.ARm.ForeColor = System.Drawing.SystemColors.WindowText;
			this.ARm.Location = new System.Drawing.Point(364, 68);
			this.ARm.Maximum = new decimal(new int[] {
			59,
			0,
			0,
			0});
			this.ARm.Name = "ARm";
			this.ARm.Size = new System.Drawing.Size(36, 20);
			this.ARm.TabIndex = 88;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label1.ForeColor = System.Drawing.SystemColors.WindowText;
			this.label1.Location = new System.Drawing.Point(352, 72);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(14, 15);
			this.label1.TabIndex = 91;
			this.label1.Text = "h";
			// 
			// ARh
			// 
			this.ARh.BackColor = System.Drawing.SystemColors.Window;
			this.ARh.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.ARh.ForeColor = System.Drawing.SystemColors.WindowText;
			this.ARh.Location = new System.Drawing.Point(312, 68);
			this.ARh.Maximum = new decimal(new int[] {
			23,
			0,
			0,
			0});
			this.ARh.Name = "ARh";
			this.ARh.Size = new System.Drawing.Size(40, 20);
			this.ARh.TabIndex = 87;
			// 
			// label14
			// 
			this.label14.AutoSize = true;
			this.label14.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label14.ForeColor = System.Drawing.SystemColors.WindowText;
			this.label14.Location = new System.Drawing.Point(400, 72);
			this.label14.Name = "label14";
			this.label14.Size = new System.Drawing.Size(18, 15);
			this.label14.TabIndex = 92;
			this.label14.Text = "m";
			// 
			// label15
			// 
			this.label15.AutoSize = true;
			this.label15.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label15.ForeColor = System.Drawing.SystemColors.WindowText;
			this.label15.Location = new System.Drawing.Point(448, 72);
			this.label15.Name = "label15";
			this.label15.Size = new System.Drawing.Size(14, 15);
			this.label15.TabIndex = 93;
			this.label15.Text = "s";
			// 
			// label16
			// 
			this.label16.AutoSize = true;
			this.label16.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label16.ForeColor = System.Drawing.SystemColors.WindowText;
			this.label16.Location = new System.Drawing.Point(279, 72);
			this.label16.Name = "label16";
			this.label16.Size = new System.Drawing.Size(32, 15);
			this.label16.TabIndex = 90;
			this.label16.Text = "A.R.:";
			// 
			// DCs
			// 
			this.DCs.BackColor = System.Drawing.SystemColors.Window;
			this.DCs.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.DCs.ForeColor = System.Drawing.SystemColors.WindowText;
			this.DCs.Location = new System.Drawing.Point(412, 93);
			this.DCs.Maximum = new decimal(new int[] {
			59,
			0,
			0,
			0});
			this.DCs.Minimum = new decimal(new int[] {
			59,
			0,
			0,
			-2147483648});
			this.DCs.Name = "DCs";
			this.DCs.Size = new System.Drawing.Size(36, 20);
			this.DCs.TabIndex = 82;
			// 
			// DCm
			// 
			this.DCm.BackColor = System.Drawing.SystemColors.Window;
			this.DCm.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.DCm.ForeColor = System.Drawing.SystemColors.WindowText;
			this.DCm.Location = new System.Drawing.Point(364, 93);
			this.DCm.Maximum = new decimal(new int[] {
			59,
			0,
			0,
			0});
			this.DCm.Minimum = new decimal(new int[] {
			59,
			0,
			0,
			-2147483648});
			this.DCm.Name = "DCm";
			this.DCm.Size = new System.Drawing.Size(36, 20);
			this.DCm.TabIndex = 81;
			// 
			// Label25
			// 
			this.Label25.AutoSize = true;
			this.Label25.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Label25.ForeColor = System.Drawing.SystemColors.WindowText;
			this.Label25.Location = new System.Drawing.Point(352, 93);
			this.Label25.Name = "Label25";
			this.Label25.Size = new System.Drawing.Size(11, 15);
			this.Label25.TabIndex = 84;
			this.Label25.Text = "º";
			// 
			// DCg
			// 
			this.DCg.BackColor = System.Drawing.SystemColors.Window;
			this.DCg.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.DCg.ForeColor = System.Drawing.SystemColors.WindowText;
			this.DCg.Location = new System.Drawing.Point(312, 93);
			this.DCg.Maximum = new decimal(new int[] {
			90,
			0,
			0,
			0});
			this.DCg.Minimum = new decimal(new int[] {
			90,
			0,
			0,
			-2147483648});
			this.DCg.Name = "DCg";
			this.DCg.Size = new System.Drawing.Size(40, 20);
			this.DCg.TabIndex = 80;
			// 
			// Label23
			// 
			this.Label23.AutoSize = true;
			this.Label23.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Label23.ForeColor = System.Drawing.SystemColors.WindowText;
			this.Label23.Location = new System.Drawing.Point(404, 93);
			this.Label23.Name = "Label23";
			this.Label23.Size = new System.Drawing.Size(9, 15);
			this.Label23.TabIndex = 85;
			this.Label23.Text = "\'";
			// 
			// Label17
			// 
			this.Label17.AutoSize = true;
			this.Label17.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Label17.ForeColor = System.Drawing.SystemColors.WindowText;
			this.Label17.Location = new System.Drawing.Point(448, 93);
			this.Label17.Name = "Label17";
			this.Label17.Size = new System.Drawing.Size(11, 15);
			this.Label17.TabIndex = 86;
			this.Label17.Text = "\"";
			// 
			// Label27
			// 
			this.Label27.AutoSize = true;
			this.Label27.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Label27.ForeColor = System.Drawing.SystemColors.WindowText;
			this.Label27.Location = new System.Drawing.Point(279, 97);
			this.Label27.Name = "Label27";
			this.Label27.Size = new System.Drawing.Size(35, 15);
			this.Label27.TabIndex = 83;
			this.Label27.Text = "Dec.:";
			// 
			// queryMagnitudeA
			// 
			this.queryMagnitudeA.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.queryMagnitudeA.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.queryMagnitudeA.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(64)), ((System.Byte)(64)));
			this.queryMagnitudeA.Location = new System.Drawing.Point(282, 179);
			this.queryMagnitudeA.Name = "queryMagnitudeA";
			this.queryMagnitudeA.Size = new System.Drawing.Size(70, 20);
			this.queryMagnitudeA.TabIndex = 68;
			this.queryMagnitudeA.Text = "0";
			this.queryMagnitudeA.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.queryMagnitudeA.Enter += new System.EventHandler(this.enterMagnitude);
			// 
			// querySizeY
			// 
			this.querySizeY.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.querySizeY.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.querySizeY.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(64)), ((System.Byte)(64)));
			this.querySizeY.Location = new System.Drawing.Point(376, 137);
			this.querySizeY.Name = "querySizeY";
			this.querySizeY.Size = new System.Drawing.Size(72, 20);
			this.querySizeY.TabIndex = 67;
			this.querySizeY.Text = "0";
			this.querySizeY.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// querySizeX
			// 
			this.querySizeX.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.querySizeX.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.querySizeX.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(64)), ((System.Byte)(64)));
			this.querySizeX.Location = new System.Drawing.Point(282, 137);
			this.querySizeX.Name = "querySizeX";
			this.querySizeX.Size = new System.Drawing.Size(70, 20);
			this.querySizeX.TabIndex = 66;
			this.querySizeX.Text = "0";
			this.querySizeX.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// querySeparation
			// 
			this.querySeparation.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.querySeparation.Enabled = false;
			this.querySeparation.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.querySeparation.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(64)), ((System.Byte)(64)));
			this.querySeparation.Location = new System.Drawing.Point(9, 261);
			this.querySeparation.Name = "querySeparation";
			this.querySeparation.Size = new System.Drawing.Size(123, 20);
			this.querySeparation.TabIndex = 65;
			this.querySeparation.Text = "0";
			this.querySeparation.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// queryDistance
			// 
			this.queryDistance.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.queryDistance.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.queryDistance.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(64)), ((System.Byte)(64)));
			this.queryDistance.Location = new System.Drawing.Point(9, 179);
			this.queryDistance.Name = "queryDistance";
			this.queryDistance.Size = new System.Drawing.Size(255, 20);
			this.queryDistance.TabIndex = 63;
			this.queryDistance.Text = "0";
			this.queryDistance.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// queryCommonName
			// 
			this.queryCommonName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.queryCommonName.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.queryCommonName.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(64)), ((System.Byte)(64)));
			this.queryCommonName.Location = new System.Drawing.Point(9, 97);
			this.queryCommonName.Name = "queryCommonName";
			this.queryCommonName.Size = new System.Drawing.Size(255, 20);
			this.queryCommonName.TabIndex = 61;
			// 
			// label12
			// 
			this.label12.AutoSize = true;
			this.label12.Location = new System.Drawing.Point(6, 244);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(108, 14);
			this.label12.TabIndex = 56;
			this.label12.Text = "Separación (dobles):";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(6, 16);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(96, 14);
			this.label3.TabIndex = 44;
			this.label3.Text = "Nombre del objeto:";
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(6, 120);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(165, 14);
			this.label4.TabIndex = 51;
			this.label4.Text = "Constelación a la que pertenece:";
			// 
			// label11
			// 
			this.label11.AutoSize = true;
			this.label11.Location = new System.Drawing.Point(6, 162);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(151, 14);
			this.label11.TabIndex = 48;
			this.label11.Text = "Distancia  la Tierra (años luz):";
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(277, 120);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(58, 14);
			this.label7.TabIndex = 46;
			this.label7.Text = "Tamaño X:";
			// 
			// queryAditionalInfo
			// 
			this.queryAditionalInfo.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.queryAditionalInfo.Location = new System.Drawing.Point(282, 219);
			this.queryAditionalInfo.Multiline = true;
			this.queryAditionalInfo.Name = "queryAditionalInfo";
			this.queryAditionalInfo.Size = new System.Drawing.Size(179, 62);
			this.queryAditionalInfo.TabIndex = 52;
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(6, 202);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(77, 14);
			this.label6.TabIndex = 53;
			this.label6.Text = "Tipo de objeto:";
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(6, 77);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(100, 14);
			this.label5.TabIndex = 45;
			this.label5.Text = "Nombre alternativo:";
			// 
			// label9
			// 
			this.label9.AutoSize = true;
			this.label9.Location = new System.Drawing.Point(373, 120);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(59, 14);
			this.label9.TabIndex = 47;
			this.label9.Text = "Tamaño Y:";
			// 
			// label10
			// 
			this.label10.AutoSize = true;
			this.label10.Location = new System.Drawing.Point(279, 162);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(64, 14);
			this.label10.TabIndex = 54;
			this.label10.Text = "Magnitud A:";
			// 
			// buttonExportObjectList
			// 
			this.buttonExportObjectList.Cursor = System.Windows.Forms.Cursors.Hand;
			this.buttonExportObjectList.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonExportObjectList.Image = ((System.Drawing.Image)(resources.GetObject("buttonExportObjectList.Image")));
			this.buttonExportObjectList.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.buttonExportObjectList.Location = new System.Drawing.Point(282, 45);
			this.buttonExportObjectList.Name = "buttonExportObjectList";
			this.buttonExportObjectList.Size = new System.Drawing.Size(177, 28);
			this.buttonExportObjectList.TabIndex = 64;
			this.buttonExportObjectList.Text = "Exportar catálogo...";
			this.buttonExportObjectList.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.buttonExportObjectList.UseVisualStyleBackColor = true;
			this.buttonExportObjectList.Click += new System.EventHandler(this.buttonExportObjectList_Click);
			// 
			// buttonImportObjectList
			// 
			this.buttonImportObjectList.Cursor = System.Windows.Forms.Cursors.Hand;
			this.buttonImportObjectList.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonImportObjectList.Image = ((System.Drawing.Image)(resources.GetObject("buttonImportObjectList.Image")));
			this.buttonImportObjectList.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.buttonImportObjectList.Location = new System.Drawing.Point(282, 13);
			this.buttonImportObjectList.Name = "buttonImportObjectList";
			this.buttonImportObjectList.Size = new System.Drawing.Size(177, 28);
			this.buttonImportObjectList.TabIndex = 65;
			this.buttonImportObjectList.Text = "Importar catálogo...";
			this.buttonImportObjectList.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.buttonImportObjectList.UseVisualStyleBackColor = true;
			this.buttonImportObjectList.Visible = false;
			this.buttonImportObjectList.Click += new System.EventHandler(this.buttonImportObjectList_Click);
			// 
			// buttonOK
			// 
			this.buttonOK.Location = new System.Drawing.Point(391, 422);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(84, 23);
			this.buttonOK.TabIndex = 2;
			this.buttonOK.Text = "Cerrar";
			this.buttonOK.UseVisualStyleBackColor = true;
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// groupBoxCatalogs
			// 
			this.groupBoxCatalogs.Controls.Add(this.buttonDeleteCatalog);
			this.groupBoxCatalogs.Controls.Add(this.buttonAddCatalog);
			this.groupBoxCatalogs.Controls.Add(this.buttonImportObjectList);
			this.groupBoxCatalogs.Controls.Add(this.buttonExportObjectList);
			this.groupBoxCatalogs.Controls.Add(this.comboBoxCatalogs);
			this.groupBoxCatalogs.Location = new System.Drawing.Point(4, 7);
			this.groupBoxCatalogs.Name = "groupBoxCatalogs";
			this.groupBoxCatalogs.Size = new System.Drawing.Size(471, 79);
			this.groupBoxCatalogs.TabIndex = 3;
			this.groupBoxCatalogs.TabStop = false;
			this.groupBoxCatalogs.Text = "Catálogos del usuario";
			// 
			// buttonDeleteCatalog
			// 
			this.buttonDeleteCatalog.Cursor = System.Windows.Forms.Cursors.Hand;
			this.buttonDeleteCatalog.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonDeleteCatalog.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.buttonDeleteCatalog.Image = ((System.Drawing.Image)(resources.GetObject("buttonDeleteCatalog.Image")));
			this.buttonDeleteCatalog.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.buttonDeleteCatalog.Location = new System.Drawing.Point(10, 44);
			this.buttonDeleteCatalog.Name = "buttonDeleteCatalog";
			this.buttonDeleteCatalog.Size = new System.Drawing.Size(122, 28);
			this.buttonDeleteCatalog.TabIndex = 103;
			this.buttonDeleteCatalog.Text = "Borrar catálogo";
			this.buttonDeleteCatalog.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.buttonDeleteCatalog.UseVisualStyleBackColor = true;
			this.buttonDeleteCatalog.Click += new System.EventHandler(this.buttonDeleteCatalog_Click);
			// 
			// buttonAddCatalog
			// 
			this.buttonAddCatalog.Cursor = System.Windows.Forms.Cursors.Hand;
			this.buttonAddCatalog.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonAddCatalog.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.buttonAddCatalog.Image = ((System.Drawing.Image)(resources.GetObject("buttonAddCatalog.Image")));
			this.buttonAddCatalog.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.buttonAddCatalog.Location = new System.Drawing.Point(142, 45);
			this.buttonAddCatalog.Name = "buttonAddCatalog";
			this.buttonAddCatalog.Size = new System.Drawing.Size(122, 27);
			this.buttonAddCatalog.TabIndex = 102;
			this.buttonAddCatalog.Text = "Insertar catálogo";
			this.buttonAddCatalog.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.buttonAddCatalog.UseVisualStyleBackColor = true;
			this.buttonAddCatalog.Click += new System.EventHandler(this.buttonAddCatalog_Click);
			// 
			// comboBoxCatalogs
			// 
			this.comboBoxCatalogs.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.comboBoxCatalogs.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.comboBoxCatalogs.FormattingEnabled = true;
			this.comboBoxCatalogs.Location = new System.Drawing.Point(10, 19);
			this.comboBoxCatalogs.Name = "comboBoxCatalogs";
			this.comboBoxCatalogs.Size = new System.Drawing.Size(253, 22);
			this.comboBoxCatalogs.TabIndex = 101;
			this.comboBoxCatalogs.SelectedIndexChanged += new System.EventHandler(this.comboBoxCatalogs_SelectedIndexChanged);
			// 
			// userObjects
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(480, 457);
			this.Controls.Add(this.groupBoxCatalogs);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.groupBoxPersonalCatalogs);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.Name = "userObjects";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Gestión de objetos";
			this.groupBoxPersonalCatalogs.ResumeLayout(false);
			this.groupBoxPersonalCatalogs.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.ARs)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ARm)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ARh)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.DCs)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.DCm)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.DCg)).EndInit();
			this.groupBoxCatalogs.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region Methods

		/// <summary>
		/// Button Close [close the form]
		/// </summary>
		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			//Closing the form
			this.Close();
		}
				
		/// <summary>
		/// Inserting a new object
		/// </summary>
		private void buttonInsertObject_Click(object sender, System.EventArgs e)
		{
			// Every check below sets this flag independently, and the database is called only if
			// all of them pass.
			bool isOk = true;
			// The new object's name is whatever is typed in the object list combo, not a separate
			// field.
			if(comboBoxObjectList.Text.Trim() == "")
			{
				MessageBox.Show("Has de indicar un nombre", "MisaLix", MessageBoxButtons.OK, MessageBoxIcon.Error);
				isOk = false;
			}
			// A right ascension of exactly 0h 0m 0s is treated as unset and rejected. Each check
			// runs on its own, so several error boxes can appear for one click.
			if(ARh.Value == 0 && ARm.Value == 0 && ARs.Value == 0)
			{
				MessageBox.Show("Parece ser que las coordenadas AR no son correctas", "MisaLix", 
					MessageBoxButtons.OK, MessageBoxIcon.Error);
				isOk = false;
			}
			// A declination of exactly 0° 0' 0" is likewise treated as unset and rejected.
			if(DCg.Value == 0 && DCm.Value == 0 && DCs.Value == 0)
			{
				MessageBox.Show("Parece ser que las coordenadas DC no son correctas", "MisaLix", 
					MessageBoxButtons.OK, MessageBoxIcon.Error);
				isOk = false;
			}
			if(isOk == true)
			{
				// When magnitude B is disabled (any type other than a variable star), magnitude A
				// is sent for both magnitudes. On success the method returns without clearing the
				// form, and on failure the typed values stay for correction.
				try
				{
					// Epoch and both sizes must be integer text, and distance and magnitudes must
					// parse as floats in the current culture. Otherwise Parse throws before the
					// database is called.
					if(databaseUTO.setUserObjectInfo(comboBoxObjectList.Text, queryCommonName.Text, 
						setCoord((double)ARh.Value, (double)ARm.Value, (double)ARs.Value), 
						setCoord((double)DCg.Value, (double)DCm.Value, (double)DCs.Value), 
						int.Parse(textBoxEpoch.Text), int.Parse(querySizeX.Text), int.Parse(querySizeY.Text), 
						(double)float.Parse(queryDistance.Text), 
						queryAditionalInfo.Text, (double)float.Parse(queryMagnitudeA.Text), 
						(double)float.Parse(queryMagnitudeB.Enabled ? queryMagnitudeB.Text : queryMagnitudeA.Text), comboBoxObjectType.Text, 
						comboBoxContellations.Text) == eStatusDB.Success)
					{
						MessageBox.Show("Objeto insertado correctamente", "MisaLix", MessageBoxButtons.OK, 
						MessageBoxIcon.Information);
						return;
					}
					else
					{
						MessageBox.Show("No se ha podido insertar el objeto", "MisaLix", 
						MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				}
				catch(FormatException)
				{
					MessageBox.Show("Algún valor numérico no es correcto", "MisaLix", 
					MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}

		/// <summary>
		/// Selects all text into the magnitude text box.
		/// </summary>
		private void enterMagnitude(object sender, System.EventArgs e)
		{
			// Selecting the whole text on entry lets typing replace the default "0" instead of
			// appending to it.
			queryMagnitudeA.Select(0, queryMagnitudeA.Text.Length);
		}
		
		/// <summary>
		/// Gets coordinates.
		/// </summary>
		/// <param name="coord">Coordinate to convert.</param>
		/// <param name="hours">Hours / degrees.</param>
		/// <param name="min">Minutes.</param>
		/// <param name="sec">Seconds.</param>
		private void getCoord(double coord, ref double hours, ref double min, ref double sec)
		{
			// This is the inverse of setCoord. The whole part is truncated toward zero and keeps
			// its sign, while minutes and seconds are taken as absolute values. For example,
			// -12.25 gives -12, 15, 0, and 12.25 gives 12, 15, 0. A whole part of 0 cannot hold the
			// sign, so the first nonzero of minutes and seconds takes it: -0.25 gives 0, -15, 0.
			hours = (int)coord;
			// Minutes come from the fractional part times 60. For 6.515625 that is 30.9375, which
			// is truncated to 30. Seconds take the remaining 0.9375 times 60, which is 56.25, and
			// are truncated to 56.
			min = (int)System.Math.Abs((coord - (int)coord) * 60);
			// Seconds are truncated, not rounded, so any fractional second is dropped.
			sec = (int)((System.Math.Abs((coord - (int)coord) * 60) - (int)min) * 60);
			if(hours == 0 && coord < 0)
			{
				if(min != 0) min = -min; else sec = -sec;
			}

		}

		/// <summary>
		/// Sets coordenates.
		/// </summary>
		/// <param name="hours">hours.</param>
		/// <param name="min">Minutes.</param>
		/// <param name="sec">Seconds.</param>
		/// <returns>Coordenate.</returns>
		private double setCoord(double hours, double min, double sec)
		{
			// A minus on any of the three fields makes the whole value negative, so -12° 30' 0"
			// and 0° -30' 0" give -12.5 and -0.5, and 12h 30m 36s gives 12.51.
			double coord = 0;
			if(hours < 0 || min < 0 || sec < 0)
			{
				// Because absolute values are summed, signs on several fields never cancel: -12°
				// -30' 0" gives -12.5, not -11.5.
				coord = -System.Math.Abs(hours) - (System.Math.Abs(min) / 60) - (System.Math.Abs(sec) / 3600);
			}
			else
			{
				coord = hours + (min / 60) + (sec / 3600);
			}
			return coord;
		}

		/// <summary>
		/// Deletes a user object.
		/// </summary>
		private void buttonDeleteObject_Click(object sender, System.EventArgs e)
		{
			// The object is identified only by the name in the object combo. The selected catalog
			// is not passed.
			if(databaseUTO.deleteUserObject(comboBoxObjectList.Text) == eStatusDB.Success)
			{
				// The form is left as it is after a delete, and the object combo is not reloaded
				// here.
				MessageBox.Show("Objeto borrado correctamente", "MisaLix", MessageBoxButtons.OK, 
					MessageBoxIcon.Information);
				return;
			}
			else
			{
				MessageBox.Show("No se ha podido borrar el objeto", "MisaLix", MessageBoxButtons.OK, 
					MessageBoxIcon.Error);
			}			
		}

		/// <summary>
		/// Exports catalog objects.
		/// </summary>
		private void buttonExportObjectList_Click(object sender, System.EventArgs e)
		{
			// Export needs a catalog name in the combo. Blank or whitespace-only text is rejected
			// before any dialog opens.
			if (comboBoxCatalogs.Text.Trim() != "")
			{
				//First we have to select target file...
				SaveFileDialog exportObjectList = new SaveFileDialog();
				// Only files with the .exc extension are offered.
				exportObjectList.Filter = "MisaLix Catalog|*.exc";
				// If the dialog is cancelled, nothing is written.
				if (exportObjectList.ShowDialog() == DialogResult.OK)
				{
					// The trimmed catalog name is used both to query the database and as the
					// file's title element.
					exportCatalogTo(comboBoxCatalogs.Text.Trim(), exportObjectList.FileName.ToString());
				}
			}
			else
			{
				MessageBox.Show("Ha de seleccionar un catálogo antes de exportarlo", "MisaLix", 
					MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Export the catalog to an external file.
		/// </summary>
		private void exportCatalogTo(string catalogName, string fileName)
		{
			// The writer is opened here and closed at the end of the method.
			XmlTextWriter cWriter = null;
			string author = "";
			string comment = "";
			IList objectsList = new ArrayList();
			
			// This creates the file, or overwrites an existing one, and writes it in UTF-16.
			cWriter = new XmlTextWriter(fileName, Encoding.Unicode);
			cWriter.Formatting = Formatting.Indented;
			cWriter.WriteStartDocument();
			cWriter.WriteComment("MisaLix 2.0 XML Catalog (EXC File). By MisaLix Developing Group");
			// Layout: an objects root holding title, author and comment elements, then one object
			// element per catalog entry, each with a name and a comment.
			cWriter.WriteStartElement("objects");
			
			//Catalog's information
			databaseUTO.getCatalogInfo(catalogName, ref author, ref comment);
			
			cWriter.WriteElementString("title", catalogName);
			// The author is written as returned by getCatalogInfo, and an empty author gives an
			// empty element.
			cWriter.WriteElementString("author", author);
			// An empty catalog comment is written as "--", so the element always has content. The
			// comment must not be null for Trim to succeed.
			if (comment.Trim().Length != 0)
			{
				cWriter.WriteElementString("comment", comment);
			}
			else
			{
				cWriter.WriteElementString("comment", "--");
			}
			
			databaseUTO.getObjectListFromCatalog(catalogName, ref objectsList);
			
			// Entries are written in the order the database returned them, one object element
			// each.
			for(int i = 0; i < objectsList.Count; i++)
			{
				cWriter.WriteStartElement("object");				
				// Each entry of the object list is cast to string, so the list must hold only
				// names.
				cWriter.WriteElementString("name", (string)objectsList[i]);
				//Comment
				string comm = null;
				// Each object's comment comes from its route info for this catalog.
				databaseUTO.getObjectRouteInfo(catalogName, (string)objectsList[i], ref comm);
				cWriter.WriteElementString("comment", comm);
				// This closes the current object element before the next entry starts.
				cWriter.WriteEndElement();			
			}

			// This closes the objects root, after which the document is ended.
			cWriter.WriteEndElement();
			cWriter.WriteEndDocument();
			// Close flushes the indented output and releases the file.
			cWriter.Close();
		}

		/// <summary>
		/// Select another catalog.
		/// </summary>
		private void comboBoxCatalogs_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The list is emptied in place. The same instance stays bound to comboBoxObjectList
			// while getObjectListFromCatalog refills it.
			catalogObjectList.Clear();
			// The lookup uses the combo's Text, which after binding is the display text of the
			// selected catalog item.
			if(databaseUTO.getObjectListFromCatalog(comboBoxCatalogs.Text, ref catalogObjectList) == eStatusDB.Success)
			{
				// ArrayList raises no change notifications. Clearing the source and assigning the
				// list again forces the combo to show the refilled contents.
				comboBoxObjectList.DataSource = null;
				comboBoxObjectList.DataSource = catalogObjectList;
			}
		}
		
		/// <summary>
		/// Adding a new user catalog.
		/// </summary>
		private void buttonAddCatalog_Click(object sender, System.EventArgs e)
		{
			// The new catalog's name is the text typed into the catalog combo.
			if(databaseUTO.addUserCatalog(comboBoxCatalogs.Text) == eStatusDB.Success)
			{
				// The catalog list is reloaded only after a successful insert. On failure the
				// combo keeps its current binding and text.
				MessageBox.Show("Catálogo insertado correctamente", "MisaLix", MessageBoxButtons.OK, 
					MessageBoxIcon.Information);
				//Updating catalog list...
				catalogList.Clear();
				// The list is unbound before it is refilled, then bound again. Rebinding raises
				// SelectedIndexChanged, which reloads the object list for the new selection.
				comboBoxCatalogs.DataSource = null;
				// This reloads the list with the same flag the constructor uses, so the catalog
				// combo shows the same kind of list as when the form opened.
				databaseUTO.getCatalogList(ref catalogList, true);
				if(catalogList != null)
				{
					comboBoxCatalogs.DataSource = catalogList;
				}
			}
			else
			{
				MessageBox.Show("No se ha podido insertar el catálogo", "MisaLix", MessageBoxButtons.OK, 
					MessageBoxIcon.Error);
			}
		}
		
		/// <summary>
		/// Deleting a user catalog.
		/// </summary>
		private void buttonDeleteCatalog_Click(object sender, System.EventArgs e)
		{
			//Borramos un catálogo a través de databaseUTO.deleteUserCatalog(...)
			if(databaseUTO.deleteUserCatalog(comboBoxCatalogs.Text) == eStatusDB.Success)
			{
				// After a delete, the same unbind, refill and rebind sequence as in
				// buttonAddCatalog_Click runs. Rebinding selects the first remaining catalog and
				// loads its objects through SelectedIndexChanged.
				MessageBox.Show("Catálogo borrado correctamente", "MisaLix", MessageBoxButtons.OK, 
					MessageBoxIcon.Information);
				//Updating catalog list...
				catalogList.Clear();
				comboBoxCatalogs.DataSource = null;
				// The getter may hand back a different list through ref, and the null check below
				// decides whether the combo is bound again.
				databaseUTO.getCatalogList(ref catalogList, true);
				if(catalogList != null)
				{
					comboBoxCatalogs.DataSource = catalogList;
				}
			}
			else
			{
				// On failure the catalog combo and the object list are left unchanged.
				MessageBox.Show("No se ha podido borrar el catálogo", "MisaLix", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}		
		}

		/// <summary>
		/// Select another object.
		/// </summary>
		private void comboBoxObjectList_SelectedValueChanged(object sender, System.EventArgs e)
		{
			// C# requires ref arguments to be definitely assigned before the call, which is why
			// every local is initialised even though getObjectInfo overwrites them.
			string objName = "";
			string objCommonName = "";
			double objAR = 0.0f;
			double objDC = 0.0f;
			double hours = 0;
			double min = 0;  
			double sec = 0;
			double deg = 0;
			double degMin = 0;
			double degSec = 0;
			int objSizeX = 0;
			int objSizeY = 0;
			double objDist = 0.0f;
			int objVisits = 0;
			string objComment = "";
			// Only the first element of the magnitude array is read below.
			double[] objMagnitude = new double[1];
			string[] objCatalogs = null;
			string objType = "";
			string objConstellation = "";
			int objTuples = 0;
			// The object is looked up by the combo's current text, so typing a name that matches
			// no stored object still triggers this lookup.
			databaseUTO.getObjectInfo(comboBoxObjectList.Text, ref objName, ref objCommonName, ref objAR, ref objDC, ref objSizeX, ref objSizeY, ref objDist, ref objVisits, ref objComment, ref objMagnitude, ref objCatalogs, ref objType, ref objConstellation, ref objTuples, false);
			
			MessageBox.Show("TODO: Obtener la época del objeto y fijarla: " + "AR obtenido de la DB: " + objAR);
			MessageBox.Show("DC obtenido de la DB: " + objDC);

			// The stored values are decimal hours and decimal degrees, and they are split here
			// into the sexagesimal fields.
			getCoord(objAR, ref hours, ref min, ref sec);
			getCoord(objDC, ref deg, ref degMin, ref degSec);
			// Only these fields are refilled. The epoch, separation, angle and magnitude B boxes
			// keep whatever text they had before.
			queryCommonName.Text = objCommonName;
			comboBoxContellations.Text = objConstellation;
			queryDistance.Text = objDist.ToString();
			MessageBox.Show(objType);
			// Setting Text to a value that matches an item changes the selection. That raises
			// comboBoxObjectType_SelectedIndexChanged, which enables or disables the fields that
			// depend on the type.
			comboBoxObjectType.Text = objType;
			querySizeX.Text = objSizeX.ToString();
			querySizeY.Text = objSizeY.ToString();
			// ToString uses the current culture, the same one float.Parse uses when the object is
			// inserted, so the shown value can be parsed back.
			queryMagnitudeA.Text = objMagnitude[0].ToString();
			queryAditionalInfo.Text = objComment;
			// NumericUpDown.Value throws if the value is outside the control's range. Hours must
			// fall within 0..23, degrees within -90..90, and minutes and seconds within 0..59.
			ARh.Value = (decimal)hours;
			// Right ascension is never negative in practice, so minutes and seconds arrive here as
			// 0..59 values from getCoord.
			ARm.Value = (decimal)min;
			ARs.Value = (decimal)sec;
			DCg.Value = (decimal)deg;
			DCm.Value = (decimal)degMin;
			DCs.Value = (decimal)degSec;
		}

		/// <summary>
		/// Detects de type of the object.
		/// </summary>
		private void comboBoxObjectType_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The comparison is exact and case-sensitive, so it only matches if the type list
			// holds these exact strings. Separation and angle apply only to double stars.
			if(comboBoxObjectType.Text == "double star")
			{
				querySeparation.Enabled = true;
				queryAngle.Enabled = true;
			}
			else
			{
				querySeparation.Enabled = false;
				queryAngle.Enabled = false;
			}
			// The second magnitude field is enabled only for variable stars.
			if(comboBoxObjectType.Text == "variable star")
			{
				queryMagnitudeB.Enabled = true;
			}
			else
			{
				queryMagnitudeB.Enabled = false;
			}

		}

		/// <summary>
		/// Imports the catalog.
		/// </summary>
		private void buttonImportObjectList_Click(object sender, System.EventArgs e)
		{
			// The import button is created with Visible set to false, so this handler runs only if
			// the button is made visible. It offers the same .exc filter as export.
			OpenFileDialog importObjectList = new OpenFileDialog();
			importObjectList.Filter = "MisaLix Catalog|*.exc";
			if (importObjectList.ShowDialog() == DialogResult.OK)
			{
				importCatalogFrom(importObjectList.FileName.ToString());
			}
		}

		/// <summary>
		/// Imports the catalog from a file.
		/// </summary>
		/// <param name="fileName">Input catalog file.</param>
		private void importCatalogFrom(string fileName)
		{
			XmlTextWriter cWriter = null;
			string catalogName = null;
			string author = "";
			string comment = "";
			IList objectsList = new ArrayList();
			
			cWriter = new XmlTextWriter(fileName, Encoding.Unicode);
			cWriter.Formatting = Formatting.Indented;
			cWriter.WriteStartDocument();
			cWriter.WriteComment("MisaLix 2.0 XML Catalog (EXC File). By MisaLix Developing Group");
			cWriter.WriteStartElement("objects");
			
			//Catalog's information
			databaseUTO.getCatalogInfo(catalogName, ref author, ref comment);
			
			cWriter.WriteElementString("title", catalogName);
			cWriter.WriteElementString("author", author);
			if (comment.Trim().Length != 0)
			{
				cWriter.WriteElementString("comment", comment);
			}
			else
			{
				cWriter.WriteElementString("comment", "--");
			}
			
			databaseUTO.getObjectListFromCatalog(catalogName, ref objectsList);
			
			for(int i = 0; i < objectsList.Count; i++)
			{
				cWriter.WriteStartElement("object");
				cWriter.WriteElementString("name", (string)objectsList[i]);
				//Comment
				string comm = null;
				databaseUTO.getObjectRouteInfo(catalogName, (string)objectsList[i], ref comm);
				cWriter.WriteElementString("comment", comm);
				cWriter.WriteEndElement();			
			}

			cWriter.WriteEndElement();
			cWriter.WriteEndDocument();
			cWriter.Close();
		}

		/// <summary>
		/// UPDATES an user object
		/// </summary>
		private void buttonUpdateObject_Click(object sender, System.EventArgs e)
		{
			MessageBox.Show("TODO", "MisaLix", MessageBoxButtons.OK, MessageBoxIcon.Error);
		}
		#endregion
	}
}
