/*
 * A settings panel that edits the telescope, controller, guiding and autoconnect options held in
 * configoptions. Load fills the scope list from db, the four controller entries and the guide list
 * from _devices, then selects entries that match the stored options while binit keeps the handlers
 * from writing. After Load, each user change is written straight into configoptions by its
 * handler. The Configure buttons open driver dialogs or the ASCOM chooser and copy their results
 * back. Scopes are added to or deleted from the database through db, and the name list is rebound
 * after each successful change.
 */
#region Using directives

using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using RENLALIO.Database;
using MisaLix;

#endregion

namespace RENLALIO.Zenrilio
{
	public class EQAZenrilioTelescopeRelated : EQAZenrilioControl
	{
		#region EQAZenrilioTelescopeRelated constructors and initializators
		/// <summary>
		/// Filled in Load and read by the guide-type handler to turn a combo position back into a
		/// guiderinfo entry. It stays null until Load runs.
		/// </summary>
		private System.Collections.SortedList guiderlist;
		/// <summary>
		/// True only while Load runs. The handlers that check it skip writing to configoptions.
		/// </summary>
		private bool binit;
		
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.GroupBox groupBoxTelescopeRelated;
		public System.Windows.Forms.ComboBox comboControler;
		private System.Windows.Forms.Label labelControlType;
		public System.Windows.Forms.CheckBox checkBoxAutoconnect;
		private System.Windows.Forms.Label labelGuidingType;
		public System.Windows.Forms.ComboBox comboGuideType;
		private System.Windows.Forms.GroupBox groupBoxControl;
		internal System.Windows.Forms.GroupBox groupBoxScope;
		internal System.Windows.Forms.ComboBox TScopeName;
		internal System.Windows.Forms.TextBox TScopeFocalLenght;
		internal System.Windows.Forms.Label LabelFocal;
		internal System.Windows.Forms.TextBox TScopeDiameter;
		internal System.Windows.Forms.Label labelDiameter;
		internal System.Windows.Forms.Label LabelName;
		private System.Windows.Forms.Button buttonAddScope;
		private System.Windows.Forms.Button buttonDeleteScope;
		private System.Windows.Forms.PictureBox logoControler;
		private System.Windows.Forms.Button buttonConfigureDriver;
		private System.Windows.Forms.Button buttonConfigureAutoguide;
		/// <summary>
		/// Shows the driver string as read at Load. No handler updates it afterwards.
		/// </summary>
		private System.Windows.Forms.Label lScopeDriver;
				
		public EQAZenrilioTelescopeRelated()
		{
			//
			// The InitializeComponent() call is required for Windows Forms designer support.
			//
			InitializeComponent();
		}
		void EQAZenrilioTelescopeRelated_Load(object sender, System.EventArgs e)
		{
			// Set before any combo is filled or selected. Both controller events and the
			// guide-type event return early while it is true, so loading the stored options does
			// not write them back over themselves.
			binit=true;
			// Runs first, so the specific button texts set below replace the generic translated
			// ones.
			SetUILanguage();
			// Any selection change raised while binding or selecting here reaches updateParameters
			// with binit true, so the boxes are filled but configoptions keeps its stored scope
			// values.
			setDatasourceScopes();		
			// When the stored name is not in the list, the combo keeps whatever the binding
			// selected.
			if (TScopeName.Items.Contains(configoptions.ScopeName))
				TScopeName.SelectedItem = configoptions.ScopeName;
			// The order of these items must match the SelectedIndex values 0 to 3 used below.
			comboControler.Items.Add("Manual");
			comboControler.Items.Add("LX200 compatible");
			comboControler.Items.Add("Microgiga DA1");
	  		comboControler.Items.Add("ASCOM Standars");
	  		
	  	// Controller logo parameters  		
	  		lScopeDriver.Text=configoptions.ScopeDriver;
	  		// Both are hidden first and then shown again only by the branch that matches. The
	  		// LX200 branch shows no logo.
	  		buttonConfigureDriver.Visible=false;
			logoControler.Visible=false;	  		
	  		// The stored value may be "ASCOM." followed by the chosen driver id, so Contains is
	  		// used instead of an exact match.
	  		if (configoptions.ScopeDriver.Contains("ASCOM"))
	  		{
	  			comboControler.SelectedIndex=3;
	  			buttonConfigureDriver.Visible=true;
	  			buttonConfigureDriver.Text="Configure ASCOM";
	  			logoControler.Visible=true;
				logoControler.Image=MisaLix.Properties.Resources.ascomSTD;	  			
	  		}
	  		else if(configoptions.ScopeDriver.Contains("DA1"))
	  		{
	  			comboControler.SelectedIndex=2;  
	  			buttonConfigureDriver.Visible=true;
	  			buttonConfigureDriver.Text="Configure DA1";
	  			logoControler.Visible = true;
				logoControler.Image=MisaLix.Properties.Resources.mg_logo;

	  		}
	  		else if(configoptions.ScopeDriver.Contains("LX200"))
	  		{
	  			comboControler.SelectedIndex=1;  
	  			buttonConfigureDriver.Visible=true;
	  			buttonConfigureDriver.Text="Configure LX200";
	  		}
	  		else
	  		{
	  			// An empty or unrecognised driver string falls through to Manual.
	  			comboControler.SelectedIndex=0;	  			
	  		}
	  		
			guiderlist=_devices.GuiderList;
			int index = -1;
			// Combo positions follow guiderlist positions, which are in SortedList key order. The
			// guide-type handler depends on that to map SelectedIndex back to an entry.
			for (int i=0;i<guiderlist.Count;i++)
			{
				RENLALIO.Devices.guiderinfo a = (RENLALIO.Devices.guiderinfo) guiderlist.GetByIndex(i);
				comboGuideType.Items.Add(a.Description);
				if (a.id==configoptions.GuideMode)
				{
					index=i;
				}
			}
			// If no entry's id equals GuideMode, nothing is selected and GuideMode stays as
			// stored.
			if (index>=0)
			{
				comboGuideType.SelectedIndex=index;
			}
	  		buttonConfigureAutoguide.Visible=false;
	  		if(configoptions.GuideMode=="GPINT-PT")
	  		{
				buttonConfigureAutoguide.Visible=true;
	  			buttonConfigureAutoguide.Text="Configure ST4";
	  		}
	  		if (configoptions.GuideMode.IndexOf("ASCOM")>=0)
	  		{
	  			buttonConfigureAutoguide.Visible=true;
	  			buttonConfigureAutoguide.Text="Configure ASCOM";
	  		}
			// The designer starts the box checked, so CheckedChanged fires here only when the
			// stored value is false.
			checkBoxAutoconnect.Checked=configoptions.ScopeAutoConnect;
						
	  		binit=false;
	  	}
		/// <summary>
		/// The language is assigned before any lookup, so every caption below follows
		/// configoptions.Language.
		/// </summary>
		public void SetUILanguage()
		{
			
			msgServer.Language= configoptions.Language;
			this.groupBoxTelescopeRelated.Text =msgServer.getString("_zenrilio_telescope_title");
			this.groupBoxScope.Text=msgServer.getString("_zenrilio_telescope_scope");
			this.LabelName.Text= msgServer.getString("_zenrilio_telescope_name");
			this.labelDiameter.Text= msgServer.getString("_zenrilio_telescope_diameter");
			this.LabelFocal.Text=msgServer.getString("_zenrilio_telescope_focal");
			this.buttonDeleteScope.Text=msgServer.getString("_zenrilio_telescope_del");
			this.buttonAddScope.Text=msgServer.getString("_zenrilio_telescope_add");
			this.groupBoxControl.Text=msgServer.getString("_zenrilio_telescope_controler");
			this.labelControlType.Text=msgServer.getString("_zenrilio_telescope_control_type");
			this.labelGuidingType.Text=msgServer.getString("_zenrilio_telescope_guiding");
			this.buttonConfigureAutoguide.Text=msgServer.getString("_zenrilio_telescope_select");
			this.buttonConfigureDriver.Text=msgServer.getString("_zenrilio_telescope_configure");
			this.checkBoxAutoconnect.Text=msgServer.getString("_zenrilio_telescope_autoconnect");
				
		}
		#endregion

		#region EQAZenrilioTelescopeRelated Access to our local database

		/// <summary>
		/// Rebuilds the shared list from db and binds it to TScopeName. Load, add and delete all
		/// call it. If getScopeList leaves list null, the combo stays unbound.
		/// </summary>
		private void setDatasourceScopes()
		{
			list.Clear();
			// Clearing first forces a rebind. Assigning the same list instance again would not
			// refresh the items.
			TScopeName.DataSource=null;
			db.getScopeList(ref list);
			if (list!=null)
			{
				TScopeName.DataSource = list;
			}
		}
		/// <summary>
		/// The boxes start from 0, so a name getScope does not fill shows 0 and 0.
		/// </summary>
		private void updateParameters(object sender, System.EventArgs e)
		{
			string name=null;
			int focal=0,diameter=0;
			// getScope fills the values through ref. The returned name is not used, and
			// TScopeName.Text is stored instead. Example: for diameter 200 and focal 1000 the
			// boxes show "200" and "1000".
			db.getScope(TScopeName.Text,ref diameter,ref focal,ref name);
			// A scope the user picks becomes the program's scope; filling the list at load does not.
			if (!binit)
			{
				configoptions.ScopeName=TScopeName.Text;
				configoptions.ScopeDiameter=diameter;
				configoptions.ScopeFocalLenght=focal;
			}
			this.TScopeDiameter.Text =diameter.ToString();
			this.TScopeFocalLenght.Text=focal.ToString();
		}

		#endregion
								
		#region EQAZenrilioTelescopeRelated User Defined event handlers
		void buttonDeleteScope_Click(object sender, System.EventArgs e)
		{
			// The record is deleted by the name shown in the combo. Rebinding afterwards may
			// change the selection, and any updateParameters call it causes runs with binit false,
			// so that scope is written into configoptions.
			if (db.deleteScope(TScopeName.Text)==RENLALIO.Database.Interfaces.eStatusDB.Success)
			{
				setDatasourceScopes();
				MessageBox.Show("El telescopio ha sido eliminado correctamente","MisaLix",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
			}
			else
			{
				MessageBox.Show("No se ha podido eliminar el telescopio","MisaLix",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
			
		}
		void buttonAddScope_Click(object sender, System.EventArgs e)
		{
			// Both boxes must hold integers. Empty or non-numeric text stops the write here,
			// before any database call.
			int diameter, focal;
			if(!int.TryParse(TScopeDiameter.Text, out diameter) || !int.TryParse(TScopeFocalLenght.Text, out focal))
			{
				MessageBox.Show("El diámetro y la focal deben ser valores numéricos","MisaLix",MessageBoxButtons.OK,MessageBoxIcon.Stop);
				return;
			}
			// The new record takes the text typed in the name combo with the two parsed numbers.
			// The last argument is always an empty string.
			if(db.addScope(TScopeName.Text,diameter,focal,"")==RENLALIO.Database.Interfaces.eStatusDB.Success)
			{
				setDatasourceScopes();
				MessageBox.Show("El telescopio ha sido añadido correctamente","MisaLix",MessageBoxButtons.OK, MessageBoxIcon.Asterisk);	
			}
			else
			{
				MessageBox.Show("No se ha podido añadir el telescopio, posiblemente ya exista.","MisaLix",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}		
		/// <summary>
		/// Wired to both SelectedIndexChanged and TextChanged, so it can run twice for one change.
		/// It stores only the bare "ASCOM", "LX200" or "DA1". A chosen "ASCOM.&lt;id&gt;" is
		/// replaced until Configure is pressed again.
		/// </summary>
		void comboControler_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (binit) return;

	  		// The four entries contain distinct keywords, so at most one branch matches. "Manual"
	  		// matches none and stores an empty driver.
	  		buttonConfigureDriver.Visible=false;
			logoControler.Visible=false;	  		
	  		if (comboControler.Text.Contains("ASCOM"))
	  		{
				logoControler.Visible=true;
				logoControler.Image=MisaLix.Properties.Resources.ascomSTD;
	  			buttonConfigureDriver.Visible=true;
	  			buttonConfigureDriver.Text="Configure ASCOM";
	  			configoptions.ScopeDriver="ASCOM";
	  		}
	  		else if (comboControler.Text.Contains("LX200"))
	  		{
				logoControler.Visible=false;
	  			buttonConfigureDriver.Visible=true;
	  			buttonConfigureDriver.Text="Configure LX200";
	  			configoptions.ScopeDriver="LX200";

	  		}
	  		else if (comboControler.Text.Contains("DA1"))
	  		{
				logoControler.Visible=true;
				logoControler.Image=MisaLix.Properties.Resources.mg_logo;
	  			buttonConfigureDriver.Visible=true;
	  			buttonConfigureDriver.Text="Configure DA1";
	  			configoptions.ScopeDriver="DA1";
	  		}
	  		else
	  		{
	  			configoptions.ScopeDriver="";
	  		}			
		}
		
		/// <summary>
		/// Each branch tests the selected entry's text, and the entry texts let at most one branch
		/// run. The LX200 and DA1 dialogs are modal and are disposed only after their Port has been
		/// read.
		/// </summary>
		void buttonConfigureDriver_Click(object sender, System.EventArgs e)
		{
			if (comboControler.Text.Contains("LX200"))
			{
				configoptions.ScopeDriver="LX200";
				RENLALIO.Telescope.Drivers.LX200Config a =new RENLALIO.Telescope.Drivers.LX200Config();
				a.ShowDialog();
				// The port is copied back however the dialog was closed.
				configoptions.ScopePort=a.Port;
				a.Dispose();
			}
			if (comboControler.Text.Contains("DA1"))
			{
				configoptions.ScopeDriver="DA1";
				RENLALIO.Telescope.Drivers.DA1Config a =new RENLALIO.Telescope.Drivers.DA1Config();
				a.ShowDialog();
				configoptions.ScopePort=a.Port;
				a.Dispose();
			}
			// Choose returns "" when the chooser is cancelled, and the current driver is then
			// kept. The stored "ASCOM." prefix is what Load matches to reselect index 3.
			if (comboControler.Text.Contains("ASCOM"))
			{
				string tel=ASCOM.DriverAccess.Telescope.Choose("");
				if (tel!="")
					configoptions.ScopeDriver="ASCOM."+tel;
			}
		
		}
		/// <summary>
		/// Stores the chosen entry's id as GuideMode. Unlike Load, it shows the button only when
		/// the id equals "ASCOM" exactly.
		/// </summary>
		void comboGuideType_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (binit) return;
			buttonConfigureAutoguide.Visible=false;			
			int index=comboGuideType.SelectedIndex;
			// The index is a position in guiderlist; see the loading loop in Load.
			RENLALIO.Devices.guiderinfo a = (RENLALIO.Devices.guiderinfo) guiderlist.GetByIndex(index);
			configoptions.GuideMode=a.id;
			
			if(configoptions.GuideMode=="GPINT-PT")
			{
				buttonConfigureAutoguide.Visible=true;
	  			buttonConfigureAutoguide.Text="Configure ST4";
			}
			if(configoptions.GuideMode=="ASCOM")
			{
				buttonConfigureAutoguide.Visible=true;
	  			buttonConfigureAutoguide.Text="Configure ASCOM";
			}
		}

		/// <summary>
		/// Only the GPINT-PT mode is handled here. The stored bits and port are copied into the
		/// dialog first, so it opens on the current settings. They are copied back only when it
		/// closes with OK, and any other close leaves configoptions unchanged.
		/// </summary>
		void buttonConfigureAutoguide_Click(object sender, System.EventArgs e)
		{
			if(configoptions.GuideMode=="GPINT-PT")
			{
				RENLALIO.Telescope.Drivers.ParallelST4Config a = new RENLALIO.Telescope.Drivers.ParallelST4Config();
				a.ST4ARPlusBit=configoptions.PPST4RAP;
				a.ST4ARMinusBit=configoptions.PPST4RAM;
				a.ST4DCPlusBit=configoptions.PPST4DecP;
				a.ST4DCMinusBit=configoptions.PPST4DecM;
				a.Port=configoptions.GuideST4ParallelPort;
				if (a.ShowDialog() == DialogResult.OK)
				{
					configoptions.PPST4RAP=a.ST4ARPlusBit;
					configoptions.PPST4RAM=a.ST4ARMinusBit;
					configoptions.PPST4DecP=a.ST4DCPlusBit;
					configoptions.PPST4DecM=a.ST4DCMinusBit;
					configoptions.GuideST4ParallelPort=a.Port;
				}
			}

		}

		/// <summary>
		/// Not guarded by binit, so Load's assignment writes the same value back to configoptions.
		/// </summary>
		void checkBoxAutoconnect_CheckedChanged(object sender, System.EventArgs e)
		{
			configoptions.ScopeAutoConnect=checkBoxAutoconnect.Checked;
		}		
		#endregion

		#region Windows Forms Designer generated code
		/// <summary>
		/// Disposes the designer container, if one exists, before the base control releases its own
		/// resources.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout and event wiring. comboControler is wired to both SelectedIndexChanged
		/// and TextChanged. TScopeName is wired only to SelectedIndexChanged, so typing a new name
		/// does not look it up in the database. The Load event is attached last and drives the
		/// whole setup sequence.
		/// </summary>
		private void InitializeComponent()
		{
			this.groupBoxTelescopeRelated = new System.Windows.Forms.GroupBox();
			this.groupBoxScope = new System.Windows.Forms.GroupBox();
			this.buttonDeleteScope = new System.Windows.Forms.Button();
			this.buttonAddScope = new System.Windows.Forms.Button();
			this.TScopeName = new System.Windows.Forms.ComboBox();
			this.TScopeFocalLenght = new System.Windows.Forms.TextBox();
			this.LabelFocal = new System.Windows.Forms.Label();
			this.TScopeDiameter = new System.Windows.Forms.TextBox();
			this.labelDiameter = new System.Windows.Forms.Label();
			this.LabelName = new System.Windows.Forms.Label();
			this.groupBoxControl = new System.Windows.Forms.GroupBox();
			this.lScopeDriver = new System.Windows.Forms.Label();
			this.buttonConfigureAutoguide = new System.Windows.Forms.Button();
			this.buttonConfigureDriver = new System.Windows.Forms.Button();
			this.logoControler = new System.Windows.Forms.PictureBox();
			this.comboControler = new System.Windows.Forms.ComboBox();
			this.labelControlType = new System.Windows.Forms.Label();
			this.comboGuideType = new System.Windows.Forms.ComboBox();
			this.checkBoxAutoconnect = new System.Windows.Forms.CheckBox();
			this.labelGuidingType = new System.Windows.Forms.Label();
			this.groupBoxTelescopeRelated.SuspendLayout();
			this.groupBoxScope.SuspendLayout();
			this.groupBoxControl.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.logoControler)).BeginInit();
			this.SuspendLayout();
			// 
			// groupBoxTelescopeRelated
			// 
			this.groupBoxTelescopeRelated.Controls.Add(this.groupBoxScope);
			this.groupBoxTelescopeRelated.Controls.Add(this.groupBoxControl);
			this.groupBoxTelescopeRelated.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.groupBoxTelescopeRelated.Location = new System.Drawing.Point(5, 3);
			this.groupBoxTelescopeRelated.Name = "groupBoxTelescopeRelated";
			this.groupBoxTelescopeRelated.Size = new System.Drawing.Size(438, 244);
			this.groupBoxTelescopeRelated.TabIndex = 1;
			this.groupBoxTelescopeRelated.TabStop = false;
			this.groupBoxTelescopeRelated.Text = "Configuración de su telescopio y montura";
			// 
			// groupBoxScope
			// 
			this.groupBoxScope.Controls.Add(this.buttonDeleteScope);
			this.groupBoxScope.Controls.Add(this.buttonAddScope);
			this.groupBoxScope.Controls.Add(this.TScopeName);
			this.groupBoxScope.Controls.Add(this.TScopeFocalLenght);
			this.groupBoxScope.Controls.Add(this.LabelFocal);
			this.groupBoxScope.Controls.Add(this.TScopeDiameter);
			this.groupBoxScope.Controls.Add(this.labelDiameter);
			this.groupBoxScope.Controls.Add(this.LabelName);
			this.groupBoxScope.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.groupBoxScope.Location = new System.Drawing.Point(16, 17);
			this.groupBoxScope.Name = "groupBoxScope";
			this.groupBoxScope.Size = new System.Drawing.Size(416, 80);
			this.groupBoxScope.TabIndex = 56;
			this.groupBoxScope.TabStop = false;
			this.groupBoxScope.Text = "Telescopio";
			// 
			// buttonDeleteScope
			// 
			this.buttonDeleteScope.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.buttonDeleteScope.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonDeleteScope.Image = MisaLix.Properties.Resources.edit_remove_small;
			this.buttonDeleteScope.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.buttonDeleteScope.Location = new System.Drawing.Point(325, 15);
			this.buttonDeleteScope.Name = "buttonDeleteScope";
			this.buttonDeleteScope.Size = new System.Drawing.Size(84, 25);
			this.buttonDeleteScope.TabIndex = 32;
			this.buttonDeleteScope.Text = "Borrar";
			this.buttonDeleteScope.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.buttonDeleteScope.UseVisualStyleBackColor = true;
			this.buttonDeleteScope.Click += new System.EventHandler(this.buttonDeleteScope_Click);
			// 
			// buttonAddScope
			// 
			this.buttonAddScope.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.buttonAddScope.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonAddScope.Image = MisaLix.Properties.Resources.edit_add_small;
			this.buttonAddScope.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.buttonAddScope.Location = new System.Drawing.Point(325, 46);
			this.buttonAddScope.Name = "buttonAddScope";
			this.buttonAddScope.Size = new System.Drawing.Size(84, 25);
			this.buttonAddScope.TabIndex = 31;
			this.buttonAddScope.Text = "Añadir";
			this.buttonAddScope.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.buttonAddScope.UseVisualStyleBackColor = true;
			this.buttonAddScope.Click += new System.EventHandler(this.buttonAddScope_Click);
			// 
			// TScopeName
			// 
			this.TScopeName.Location = new System.Drawing.Point(84, 17);
			this.TScopeName.Name = "TScopeName";
			this.TScopeName.Size = new System.Drawing.Size(226, 24);
			this.TScopeName.TabIndex = 28;
			this.TScopeName.SelectedIndexChanged += new System.EventHandler(this.updateParameters);
			// 
			// TScopeFocalLenght
			// 
			this.TScopeFocalLenght.Location = new System.Drawing.Point(252, 51);
			this.TScopeFocalLenght.Name = "TScopeFocalLenght";
			this.TScopeFocalLenght.Size = new System.Drawing.Size(58, 23);
			this.TScopeFocalLenght.TabIndex = 30;
			this.TScopeFocalLenght.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// LabelFocal
			// 
			this.LabelFocal.AutoSize = true;
			this.LabelFocal.Location = new System.Drawing.Point(141, 54);
			this.LabelFocal.Name = "LabelFocal";
			this.LabelFocal.Size = new System.Drawing.Size(111, 16);
			this.LabelFocal.TabIndex = 16;
			this.LabelFocal.Text = "Dist.Focal (mm):";
			// 
			// TScopeDiameter
			// 
			this.TScopeDiameter.Location = new System.Drawing.Point(84, 51);
			this.TScopeDiameter.Name = "TScopeDiameter";
			this.TScopeDiameter.Size = new System.Drawing.Size(51, 23);
			this.TScopeDiameter.TabIndex = 29;
			this.TScopeDiameter.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// labelDiameter
			// 
			this.labelDiameter.AutoSize = true;
			this.labelDiameter.Location = new System.Drawing.Point(6, 54);
			this.labelDiameter.Name = "labelDiameter";
			this.labelDiameter.Size = new System.Drawing.Size(105, 16);
			this.labelDiameter.TabIndex = 14;
			this.labelDiameter.Text = "Diámetro (mm):";
			// 
			// LabelName
			// 
			this.LabelName.AutoSize = true;
			this.LabelName.Location = new System.Drawing.Point(8, 20);
			this.LabelName.Name = "LabelName";
			this.LabelName.Size = new System.Drawing.Size(61, 16);
			this.LabelName.TabIndex = 10;
			this.LabelName.Text = "Nombre:";
			// 
			// groupBoxControl
			// 
			this.groupBoxControl.Controls.Add(this.lScopeDriver);
			this.groupBoxControl.Controls.Add(this.buttonConfigureAutoguide);
			this.groupBoxControl.Controls.Add(this.buttonConfigureDriver);
			this.groupBoxControl.Controls.Add(this.logoControler);
			this.groupBoxControl.Controls.Add(this.comboControler);
			this.groupBoxControl.Controls.Add(this.labelControlType);
			this.groupBoxControl.Controls.Add(this.comboGuideType);
			this.groupBoxControl.Controls.Add(this.checkBoxAutoconnect);
			this.groupBoxControl.Controls.Add(this.labelGuidingType);
			this.groupBoxControl.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.groupBoxControl.Location = new System.Drawing.Point(16, 98);
			this.groupBoxControl.Name = "groupBoxControl";
			this.groupBoxControl.Size = new System.Drawing.Size(416, 140);
			this.groupBoxControl.TabIndex = 9;
			this.groupBoxControl.TabStop = false;
			this.groupBoxControl.Text = "Controlador";
			// 
			// lScopeDriver
			// 
			this.lScopeDriver.AutoSize = true;
			this.lScopeDriver.Location = new System.Drawing.Point(260, 12);
			this.lScopeDriver.Name = "lScopeDriver";
			this.lScopeDriver.Size = new System.Drawing.Size(44, 16);
			this.lScopeDriver.TabIndex = 14;
			this.lScopeDriver.Text = "driver";
			// 
			// buttonConfigureAutoguide
			// 
			this.buttonConfigureAutoguide.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonConfigureAutoguide.Location = new System.Drawing.Point(15, 102);
			this.buttonConfigureAutoguide.Name = "buttonConfigureAutoguide";
			this.buttonConfigureAutoguide.Size = new System.Drawing.Size(141, 24);
			this.buttonConfigureAutoguide.TabIndex = 11;
			this.buttonConfigureAutoguide.Text = "Configurar ASCOM";
			this.buttonConfigureAutoguide.UseVisualStyleBackColor = true;
			this.buttonConfigureAutoguide.Click += new System.EventHandler(this.buttonConfigureAutoguide_Click);
			// 
			// buttonConfigureDriver
			// 
			this.buttonConfigureDriver.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonConfigureDriver.Location = new System.Drawing.Point(263, 31);
			this.buttonConfigureDriver.Name = "buttonConfigureDriver";
			this.buttonConfigureDriver.Size = new System.Drawing.Size(146, 24);
			this.buttonConfigureDriver.TabIndex = 10;
			this.buttonConfigureDriver.Text = "Seleccione...";
			this.buttonConfigureDriver.UseVisualStyleBackColor = true;
			this.buttonConfigureDriver.Visible = false;
			this.buttonConfigureDriver.Click += new System.EventHandler(this.buttonConfigureDriver_Click);
			// 
			// logoControler
			// 
			this.logoControler.Location = new System.Drawing.Point(361, 72);
			this.logoControler.Name = "logoControler";
			this.logoControler.Size = new System.Drawing.Size(48, 54);
			this.logoControler.TabIndex = 9;
			this.logoControler.TabStop = false;
			this.logoControler.Visible = false;
			// 
			// comboControler
			// 
			this.comboControler.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboControler.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.comboControler.FormattingEnabled = true;
			this.comboControler.Location = new System.Drawing.Point(15, 31);
			this.comboControler.Name = "comboControler";
			this.comboControler.Size = new System.Drawing.Size(233, 24);
			this.comboControler.TabIndex = 2;
			this.comboControler.SelectedIndexChanged += new System.EventHandler(this.comboControler_SelectedIndexChanged);
			this.comboControler.TextChanged += new System.EventHandler(this.comboControler_SelectedIndexChanged);
			// 
			// labelControlType
			// 
			this.labelControlType.AutoSize = true;
			this.labelControlType.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelControlType.Location = new System.Drawing.Point(12, 14);
			this.labelControlType.Name = "labelControlType";
			this.labelControlType.Size = new System.Drawing.Size(219, 16);
			this.labelControlType.TabIndex = 1;
			this.labelControlType.Text = "Seleccione el tipo de controlador:";
			// 
			// comboGuideType
			// 
			this.comboGuideType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboGuideType.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.comboGuideType.FormattingEnabled = true;
			this.comboGuideType.Location = new System.Drawing.Point(15, 76);
			this.comboGuideType.Name = "comboGuideType";
			this.comboGuideType.Size = new System.Drawing.Size(233, 24);
			this.comboGuideType.TabIndex = 7;
			this.comboGuideType.SelectedIndexChanged += new System.EventHandler(this.comboGuideType_SelectedIndexChanged);
			// 
			// checkBoxAutoconnect
			// 
			this.checkBoxAutoconnect.AutoSize = true;
			this.checkBoxAutoconnect.Checked = true;
			this.checkBoxAutoconnect.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxAutoconnect.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.checkBoxAutoconnect.Location = new System.Drawing.Point(184, 106);
			this.checkBoxAutoconnect.Name = "checkBoxAutoconnect";
			this.checkBoxAutoconnect.Size = new System.Drawing.Size(114, 20);
			this.checkBoxAutoconnect.TabIndex = 3;
			this.checkBoxAutoconnect.Text = "Autoconectar";
			this.checkBoxAutoconnect.UseVisualStyleBackColor = true;
			this.checkBoxAutoconnect.CheckedChanged += new System.EventHandler(this.checkBoxAutoconnect_CheckedChanged);
			// 
			// labelGuidingType
			// 
			this.labelGuidingType.AutoSize = true;
			this.labelGuidingType.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelGuidingType.Location = new System.Drawing.Point(12, 56);
			this.labelGuidingType.Name = "labelGuidingType";
			this.labelGuidingType.Size = new System.Drawing.Size(220, 16);
			this.labelGuidingType.TabIndex = 4;
			this.labelGuidingType.Text = "Indique el sistema de autoguiado:";
			// 
			// EQAZenrilioTelescopeRelated
			// 
			this.Controls.Add(this.groupBoxTelescopeRelated);
			this.Name = "EQAZenrilioTelescopeRelated";
			this.Size = new System.Drawing.Size(450, 250);
			this.Load += new System.EventHandler(this.EQAZenrilioTelescopeRelated_Load);
			this.groupBoxTelescopeRelated.ResumeLayout(false);
			this.groupBoxScope.ResumeLayout(false);
			this.groupBoxScope.PerformLayout();
			this.groupBoxControl.ResumeLayout(false);
			this.groupBoxControl.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.logoControler)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
