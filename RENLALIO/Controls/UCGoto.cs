/*
 * A Windows Forms user control that looks up sky objects by name in the object database, shows
 * their details and a sky chart image, and can hand a found object to its host as a telescope
 * target through the TargetTacked event. Every search trigger (search button, Enter key, dropdown
 * pick and route navigation) goes through searchProc, which fills the detail boxes, calls getImage
 * and records a visit. A second mode steps through a planned route that loadPath_Click loads from
 * the database; the Previous, Home and Next buttons share one index into that route and re-run the
 * search for each name. Route-level and per-object comments are read and written through the same
 * database. The host must assign DataBase, Messages, Options, SkyChart and ScopeTarget before
 * Start, SetUILanguage or any search, because these methods dereference them without checks.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Drawing;
using System.Windows;
using System.Windows.Forms;
using System.ComponentModel;
using RENLALIO.ValsaRio.Astro;
using RENLALIO.ValsaRio.Projection;
using Ephemerids;
using System.Runtime.CompilerServices;

namespace RENLALIO
{
    namespace Controls
    {
        /// <summary>
        /// Control para realizar las tareas de busqueda y planificaion de recorridos del mapa celeste
        /// </summary>
        public partial class UCGoto : UserControl
        {
            /// <summary>
            /// Raised by searchProc with a StarObject carrying both J2000 and date coordinates, but
            /// only when setTarget is true and the horizontal conversion gives a positive xh. The
            /// call sits in a try with an empty catch, so an exception from a handler, or the
            /// NullReferenceException from raising it with no subscriber, is swallowed and the
            /// search still completes.
            /// </summary>
            public event UserTarget TargetTacked;

            /// <summary>
            /// Julian day of the J2000.0 epoch, passed to Precession as the target epoch so AR and
            /// DC end up referred to J2000.
            /// </summary>
            private const double jd2000 = 2451545.0f; //  Jdian 2000;

            /// <summary>
            /// Every lookup, route load and comment update goes through this object, and it is also
            /// passed by ref to the advancedFilter, planificator and loadRoutes dialogs.
            /// </summary>
            private RENLALIO.Database.eqDatabase database;
            private RENLALIO.i18n.MessageServer messages;
            /// <summary>
            /// getImage reads RightAscension and Declination from this to choose the date and hour
            /// of the chart, so it must be non-null before the first successful search or wheel
            /// zoom.
            /// </summary>
            private RENLALIO.ValsaRio.Astro.EquatorialCoords scopeTarget;

            private ProgramOptions options;
            /// <summary>
            /// Chart source used by getImage through getGraph; it stays null until SkyChart is
            /// assigned.
            /// </summary>
            private RENLALIO.ValsaRio.Projection.Projection projection = null;

            /// <summary>
            /// Holds the status of the most recent getObjectInfo call; searchProc branches on it
            /// right after the call.
            /// </summary>
            private RENLALIO.Database.Interfaces.eStatusDB status;

            /// <summary>
            /// Set by commentsChanged on each key press in queryAditionalInfo and cleared again by
            /// leaveComments.
            /// </summary>
            private bool isCommentsChanged = false;

            /// <summary>
            /// Route entries filled by getObjectListFromRoute in loadPath_Click. It is created in
            /// the constructor so that Count reads zero before any route is loaded, which makes the
            /// bounds checks in the navigation methods skip loading instead of failing.
            /// </summary>
            private IList objectListForRoute;
            /// <summary>
            /// Zero-based index into objectList; the position label always shows this value plus
            /// one.
            /// </summary>
            private int actualPositionInRoute;

            /// <summary>
            /// String array copy of objectListForRoute; navigation reads names from here but checks
            /// bounds against objectListForRoute.Count, so the two must keep the same length.
            /// </summary>
            private Array objectList;
            /// <summary>
            /// Set only when a route loads successfully; used as the key for the route log and for
            /// per-object route comments.
            /// </summary>
            string actualRouteName = "";
            /// <summary>
            /// Name returned by the last single-result search, paired with actualRouteName when
            /// reading or saving the per-object plan comment.
            /// </summary>
            string actualObject = "";
            /// <summary>
            /// Both comment caches are refilled on each detailed search so searchCommentFrom can
            /// switch the box between them without another database call.
            /// </summary>
            string generalObjectComment = "";
            string planningObjectComment = "";
            /// <summary>
            /// Control de usuario para localizar objetos en el mapa celeste y trabajar con los planes de observación
            /// </summary>
            public UCGoto()
            {
                InitializeComponent();
                objectListForRoute = new ArrayList();
            }

            //*** Properties  ***

            /// <summary>
            /// Propiedad que contiene la base de datos de objetos
            /// </summary>
            public RENLALIO.Database.eqDatabase DataBase
            {
                get { return database; }
                set { database = value; }
            }

            /// <summary>
            /// Propiedad que contiene la base de mensajes
            /// </summary>
            public RENLALIO.i18n.MessageServer Messages
            {
                set { messages = value; }
            }

            /// <summary>
            /// Apuntado del telescopio
            /// </summary>
            public EquatorialCoords ScopeTarget
            {
                get { return scopeTarget; }
                set { scopeTarget = value; }
            }

            /// <summary>
            /// Opciones generales del programa
            /// </summary>
            public ProgramOptions Options
            {
                get { return options; }
                set { options = value; }
            }

            /// <summary>
            /// Proyección en la que estamos representando
            /// </summary>
            public Projection SkyChart
            {
                get { return projection; }
                set { projection = value; }
            }

            /// <summary>
            /// Carga inicial 
            /// </summary>
            /// <param name="sender"></param>
            /// <param name="e"></param>
            private void UCGoto_Load(object sender, System.EventArgs e)
            {
                // The wheel handler is attached to the parent form rather than this control, and
                // only if a parent form exists when Load fires; MouseWheel2 then ignores wheel
                // events while this control is hidden.
                if (this.ParentForm != null)
                    this.ParentForm.MouseWheel += new MouseEventHandler(this.MouseWheel2);
                // Starting zoom passed to getGraph; MouseWheel2 keeps it between 3 and 50.
                zoom = 6;
            }


            /// <summary>
            /// Inicio de la consulta.
            /// </summary>
            public void Start()
            {
                int qcount = 0; // numero de objetos
                double dbVersion = 0;
                // Both values come back by ref; with version 2 and 1500 objects the label reads
                // "DB Version 2: 1500 " followed by the localized suffix. Requires DataBase and
                // Messages to be set.
                database.getMetaObjects(ref qcount);
                database.getMetaVersion(ref dbVersion);
                lStatus.Text = "DB Version " + dbVersion + ": " + qcount + " " + messages.getString("_goto_objectsMSg");
            }


            /// <summary>
            /// Método para refrescar la interface en caso de cambio d idioma
            /// </summary>
            public void SetUILanguage()
            {
                // The language is copied from Options first so that every getString call below
                // already returns text in the newly chosen language.
                messages.Language = options.Language;

                // Control de recorridos
                this.groupBoxRType.Text = messages.getString("_goto_path_title");
                this.manualRoute.Text = messages.getString("_goto_path_manual");
                this.planifiedRoute.Text = messages.getString("_goto_path_auto");
                this.loadPath.Text = messages.getString("_goto_select_plan");
                this.addPlan.Text = messages.getString("_goto_admin_plan");
                this.groupPlanified.Text = messages.getString("_goto_plan_title");
                this.labelAuthor.Text = messages.getString("_goto_plan_autor");
                this.labelComments.Text = messages.getString("_goto_plan_registry");
                this.labelName.Text = messages.getString("_goto_plan_name");
                this.labelPosition.Text = messages.getString("_goto_plan_position");
                this.buttonLog.Text = messages.getString("_goto_plan_edit_registry");



                // Control de búsquedas
                this.searchBox.Text = messages.getString("_goto_search_title");
                this.labelSearchTitle.Text = messages.getString("_goto_search_titleMsg");
                this.bAV.Text = messages.getString("_goto_search_filter");
                this.infoTuples.Text = messages.getString("_goto_search_resultMsg");
                this.checkSolarSysObjects.Text = messages.getString("_goto_search_only_solar_system");
                this.buscar.Text = messages.getString("_goto_search_button");
                this.searchLike.Text = messages.getString("_goto_search_similar");
                this.autocomplete.Text = messages.getString("_goto_search_autocomplete");

                // Mensaje de resultado de búsqueda
                this.objectInto.Text = messages.getString("_goto_search_message");
                this.labelN.Text = messages.getString("_goto_info_objectname");
                this.labelNa.Text = messages.getString("_goto_info_objectnamealt");
                this.labelConst.Text = messages.getString("_goto_info_constelation");
                this.labelDist.Text = messages.getString("_goto_info_distance");
                this.labelMag.Text = messages.getString("_goto_info_magStd");
                this.labelMagMax.Text = messages.getString("_goto_info_magMax");
                this.labelCom.Text = messages.getString("_goto_info_comments");
                this.labelSep.Text = messages.getString("_goto_info_separation");
                this.labelSX.Text = messages.getString("_goto_info_sizeX");
                this.labelSY.Text = messages.getString("_goto_info_sizeY");
                this.labelType.Text = messages.getString("_goto_info_type");
                this.labelVisits.Text = messages.getString("_goto_info_visits");

                // UI de administración de comentarios
                this.labelCommentFrom.Text = messages.getString("_goto_labelCommentFrom");
                this.comboBoxCommentFrom.Text = messages.getString("_goto_labelCommentFromText");
                this.buttonUpdateObjectComments.Text = messages.getString("_goto_plan_edit_registry");
            }

            /// <summary>
            /// Realiza la búsqueda de los objetos en la base de datos.
            /// </summary>
            /// <param name="updateList"></param>
            /// <param name="setTarget"></param>
            private void searchProc(bool updateList, bool setTarget)
            {
                string   Objname = null;
                string   ObjCommonName = null;

                // Defaults used if getObjectInfo leaves these untouched; RA and DE receive the
                // coordinates of date and latRA and latDE receive the J2000 values from
                // Precession.
                double RA = 0, DE = 0;  // Coordenadas ecuatoriales (0,0) por defecto.
                double latRA = 0, latDE = 0; //   Precesión aplicada a las coordenadas ecuatoriales (0,0) por defecto.

                int sizeX = 0, sizeY = 0;  // Tamaños en minutos de arco
                int visits = 0;     // Numero de visitas (para plan de observación)
                double magnitude = 0;
                string comments = null;
                double[] val;
                string[] cons = null;
                string otype = null;
                string spectra = null;
                IList data = new ArrayList();
                int counter = 0;
                val = new double[2];

                // Empty text never reaches the database; the user gets an information box instead.
                if (objeto.Text.Length > 0)
                {
                    // searchLike.Checked switches the lookup to approximate matching, and counter
                    // receives the number of matches found for the text.
                    status = database.getObjectInfo(objeto.Text,
                        ref Objname, ref ObjCommonName, ref RA, ref DE,
                        ref sizeX, ref sizeY, ref magnitude, ref visits, ref comments,
                        ref val, ref cons, ref otype, ref spectra, ref counter, searchLike.Checked);

                    if (status == RENLALIO.Database.Interfaces.eStatusDB.Success)
                    {
                        // With several matches and updateList true, only the match count and a
                        // candidate list are shown: no details, target, image or visit update.
                        // With updateList false the else branch shows details even when counter is
                        // above 1.
                        if ((counter > 1) && (updateList))
                        {
                            infoTuples.Text = messages.getString("_goto_generalMessage_cl") + counter;
                            // Tenemos mas de un resultado y somos capaces de generar una lista
                            database.getObjectNameLikeList(objeto.Text, ref data);
                            if (data != null)
                            {
                                objeto.DataSource = data;
                                objeto.DroppedDown = true;
                            }
                        }
                        else
                        {
                            infoTuples.Text = messages.getString("_goto_generalMessage_cl") + counter;

                            // Objname, ObjCommonName and spectra are dereferenced with ToString,
                            // so a Success status must come with all three non-null.
                            actualObject = Objname.ToString();
                            queryName.Text = actualObject;
                            queryCommonName.Text = ObjCommonName.ToString();
                            queryContellation.Text = spectra.ToString();

                            if (setTarget == true)
                            {
                                double xh = 0;
                                double xac = 0;
                                CoordsTime sobTime = new CoordsTime();
                                sobTime.Observatory = options.observatoryLocation;

                                // This Julian day is used both as the starting epoch for
                                // precession and, through a second JulianDay call, for the
                                // horizontal conversion.
                                double fJDay = sobTime.JulianDay();

                                //  Aplicamos la precesión a la posición del objeto.
                                sobTime.Precession(fJDay, jd2000, RA, DE, ref latRA, ref latDE);

                                // Recalculamos las posiciones ahora (coordenadas de la fecha)
                                sobTime.Equatorial2Horizontal(sobTime.JulianDay(), RA, DE, ref xac, ref xh);
                                // The target is sent only for a positive xh; otherwise the event
                                // is skipped but the details below are still filled in.
                                if (xh > 0)
                                {
                                    // Le indicamos el apuntado al telescopio
                                    StarObject target = new StarObject();
                                    // getObjectInfo returns coordinates of date: DateAR and DateDC
                                    // keep them, AR and DC carry them precessed back to J2000.
                                    target.AR = latRA;
                                    target.DC = latDE;
                                    target.DateAR = RA;
                                    target.DateDC = DE;                                    
                                    // The empty catch keeps a failing or missing handler from
                                    // aborting the rest of the search.
                                    try
                                    {
                                        TargetTacked(this, target);
                                    }
                                    catch { }
                                }
                            }

                            // getImage runs whether or not a target was sent, and it draws around
                            // ScopeTarget rather than the RA and DE read here.
                            getImage();
                            
                            querySizeX.Text = sizeX.ToString();
                            querySizeY.Text = sizeY.ToString();
                            
                            // The magnitude box is filled from the first entry of val, and is left
                            // unchanged when val comes back null.
                            if (val != null)
                                queryMagnitude.Text = val[0].ToString();
                            
                            if (otype != null)
                                queryObjectType.Text = otype.ToString();

                            // The general comment is cached even in planned mode so the
                            // comment-source combo can still show it later.
                            this.generalObjectComment = comments != null ? comments.ToString() : "";
                            this.planningObjectComment = "";

                            // The box is cleared first. In manual mode the general comment goes
                            // to the box only when the database returned one. In planned mode only
                            // an OK route lookup fills the box.
                            this.queryAditionalInfo.Text = "";
                            // Manual mode shows the database's general comment; planned mode asks
                            // for the comment stored for this object within actualRouteName.
                            if(this.manualRoute.Checked)
                            {
                                if(comments != null)
                                {
                                    this.queryAditionalInfo.Text = this.generalObjectComment;
                                }
                            }
                            else
                            {
                                // comments is reused as the output buffer here; on any status
                                // other than Success the box stays empty and planningObjectComment
                                // stays "".
                                if(database.getObjectRouteInfo(this.actualRouteName, this.actualObject, ref comments) == RENLALIO.Database.Interfaces.eStatusDB.Success)
                                {
                                    this.planningObjectComment = comments.ToString();
                                    this.queryAditionalInfo.Text = this.planningObjectComment;
                                }
                            }
                                
                            

                            // Exact, case-sensitive match on the type string; separation shows
                            // "N/A" when the lookup fails and "--" for every other type.
                            if (otype == "double star")
                            {
                                double separation = 0;
                                if (database.getDoubleStarSeparation(Objname, ref separation) == RENLALIO.Database.Interfaces.eStatusDB.Success)
                                {
                                    querySeparation.Text = separation.ToString();
                                }
                                else
                                    querySeparation.Text = "N/A";
                            }
                            else
                                querySeparation.Text = "--";

                            // This count was read before newVisitOfObject runs for this search, so
                            // an object showing 4 here has just been visited a fifth time.
                            queryVisit.Text = visits.ToString();

                             //Solo actualizamos la visita
                            database.newVisitOfObject(Objname);
                        }
                    }
                    // Only Success and ValueNotFound are handled. Any other status ends the search
                    // without a message.
                    if (status == RENLALIO.Database.Interfaces.eStatusDB.ValueNotFound)
                    {
                        //                        Si la conexión no tiene exito, lanzamos un informe de error
                        MessageBox.Show(messages.getString("_goto_generalMessage_onf"), "MisaLix",
                         MessageBoxButtons.OK, MessageBoxIcon.Information);

                    }
                }
                else
                {
                    // Reached only for empty input; any non-empty text goes through getObjectInfo.
                    MessageBox.Show(messages.getString("_goto_generalMessage_ino"), "MisaLix", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }

            /// <summary>
            /// Captura de pulsación del botón buscar para localizar objeto
            /// </summary>
            /// <param name="sender"></param>
            /// <param name="e"></param>
            private void buscar_Click(object sender, System.EventArgs e)
            {
                // A button press may open the candidate list and may send a target.
                this.searchProc(true, true);
            }


            /// <summary>
            /// Captura de cambio de estado del objeto de entrada
            /// </summary>
            /// <param name="sender"></param>
            /// <param name="e"></param>
            private void objeto_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
            {
            }


            /// <summary>
            /// Captura de pulsación de teclado
            /// </summary>
            /// <param name="sender"></param>
            /// <param name="e"></param>
            private void objeto_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
            {

            }


            /// <summary>
            /// Captura de un evento de pulsación del botón para crear el recorrido
            /// </summary>
            /// <param name="sender"></param>
            /// <param name="e"></param>
            private void createPath_Click(object sender, System.EventArgs e)
            {
                    // This text is fixed rather than fetched from messages, so SetUILanguage
                    // leaves it untranslated.
                    MessageBox.Show("En base a la secuencia de objetos que se recorren manualmente o en preestablecido",
                        "MisaLix", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }


            /// <summary>
            /// Captura de evento de botón objeto anterior
            /// </summary>
            /// <param name="sender"></param>
            /// <param name="e"></param>
            private void buttonPrevious_Click(object sender, EventArgs e)
            {
                // At the first entry the index stays 0 and the end-of-plan message appears, yet
                // the guard below still passes, so entry 1 is reloaded and searched again.
                if(actualPositionInRoute - 1 >= 0)
                {
                    actualPositionInRoute -= 1;
                }
                else
                {
                    MessageBox.Show(messages.getString("_goto_end_planning"), "MisaLix", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }

                // cargamos el objeto correspondiente a la posición
                if (actualPositionInRoute >= 0 && actualPositionInRoute < objectListForRoute.Count)
                {
                    // updateList is true, so a route name matching several objects opens the
                    // candidate list instead of showing details.
                    objeto.Text = objectList.GetValue(actualPositionInRoute).ToString();
                    labelPosition.Text = messages.getString("_goto_actual_position") + " " + (1 + actualPositionInRoute).ToString();
                    this.searchProc(true, true);
                }
            }


            /// <summary>
            /// Captura de evento mostrar teclado virtual
            /// </summary>
            /// <param name="sender"></param>
            /// <param name="e"></param>
            private void showVirtualKeyBoard_Click(object sender, EventArgs e)
            {
                // objeto is passed by ref so the keyboard dialog can type into the search box;
                // ShowDialog blocks until the dialog closes.
                virtualKeyboard keyBoard = new virtualKeyboard(ref objeto);
                keyBoard.ShowDialog();
            }

            /// <summary>
            /// Captura de evento liberación de tecla
            /// </summary>
            /// <param name="sender"></param>
            /// <param name="e"></param>
            private void objeto_KeyUp(object sender, KeyEventArgs e)
            {
                // Handled on KeyUp so objeto.Text and SelectionStart already include the key just
                // typed.
                switch(e.KeyValue)
                {
                    case (int)Keys.Enter:
                        this.searchProc(true, true);
                        break;
                    // Backspace, Escape, Space and Down skip autocompletion, so deleting a
                    // character does not immediately refill the suggestion that was just removed.
                    case (int)Keys.Back:
                        break;
                    case (int)Keys.Escape:
                        break;
                    case (int)Keys.Space:
                        break;
                    case (int)Keys.Down:
                        break;

                    //   Todas las teclas imprimibles buscan
                    default:
                        // Autocompletado de búsqueda
                        if (autocomplete.Checked)
                        {
                            int beginSelction;
                            // Only the text left of the caret is used as the prefix, which ignores
                            // a previously selected suggestion tail.
                            string filter = objeto.Text.Substring(0, objeto.SelectionStart);

                            string newId = null;
                            beginSelction = filter.Length;
                            database.getObjectNameLikeByName(filter, ref newId);
                            if (newId != null)
                            {
                                // The text is replaced only by a longer name whose start equals
                                // the typed prefix ignoring case; otherwise the typed text is
                                // kept.
                                if (filter.Length < newId.Length)
                                {
                                    if (filter.ToLower() == newId.Substring(0, filter.Length).ToLower())
                                    {
                                        objeto.Text = newId;
                                    }
                                }
                                
                                // Selecting from the prefix end leaves the suggested tail
                                // highlighted: typing "M3" with "M31" returned gives text "M31"
                                // with "1" selected, so the next keystroke overwrites it.
                                objeto.Select(beginSelction, objeto.Text.Length);

                            }

                        }
                        break;
                }
             
            }


            /// <summary>
            /// Captura de evento de cambio de objeto seleccionado
            /// </summary>
            /// <param name="sender"></param>
            /// <param name="e"></param>
            private void objetoSelectIndexChange(object sender, EventArgs e)
            {
                    // updateList is false so picking an entry shows its details rather than
                    // reopening the candidate list, even though the picked text may still match
                    // several objects.
                    this.searchProc(false, true);
            }


            /// <summary>
            /// Captura de evento del botón filtro avanzado
            /// </summary>
            /// <param name="sender"></param>
            /// <param name="e"></param>
            private void button2_Click(object sender, EventArgs e)
            {
                // Modal filter dialog sharing the database reference; the bAV button that triggers
                // it starts disabled in InitializeComponent.
                RENLALIO.Controls.dialogs.advancedFilter af = new RENLALIO.Controls.dialogs.advancedFilter(ref database);
                af.ShowDialog();
            }


            /// <summary>
            /// Evento de selección del botón planificador
            /// </summary>
            /// <param name="sender"></param>
            /// <param name="e"></param>
            private void addPlan_Click(object sender, EventArgs e)
            {
                RENLALIO.Controls.dialogs.planificator pn = null;
                // Shown modeless with Show, so the user can keep working in this control while it
                // is open; it receives both the database and the search box by ref.
                pn = new RENLALIO.Controls.dialogs.planificator(ref database, ref objeto);
                pn.Show();
            }


            /// <summary>
            /// Método que gestiona la activación y desactivación del panel de información de recorridos planificados
            /// </summary>
            /// <param name="sender"></param>
            /// <param name="e"></param>
            private void planifiedRoute_EnabledChanged(object sender, EventArgs e)
            {
                // Wired to both Click and EnabledChanged of planifiedRoute; it only enables the
                // route controls, and disabling them is left to manualRoute_CheckedChanged.
                if(this.planifiedRoute.Checked)
                {
                    this.groupPlanified.Enabled = true;
                    this.loadPath.Enabled = true;
                }
            }

            /// <summary>
            /// Método que gestiona la activación y desactivación del panel de información de recorridos manuales
            /// </summary>
            /// <param name="sender"></param>
            /// <param name="e"></param>
            private void manualRoute_CheckedChanged(object sender, EventArgs e)
            {
                // Wired to manualRoute's Click; switching to manual disables route loading but
                // keeps any loaded route and index.
                if(this.manualRoute.Checked)
                {
                    this.groupPlanified.Enabled = false;
                     this.loadPath.Enabled = false;
                }
            }

            /// <summary>
            /// Método para pasar al siguiente objeto del recorrido
            /// </summary>
            /// <param name="sender"></param>
            /// <param name="e"></param>
            private void buttonNext_Click(object sender, EventArgs e)
            {
                // AJustamos la siguiente posición
                if(this.actualPositionInRoute + 1 < objectListForRoute.Count )
                {
                    // With a three-entry route at index 2, Next shows the end-of-plan message,
                    // leaves the index at 2 and reloads entry 3, labelled position 3.
                    actualPositionInRoute += 1;
                }
                else
                {
                    MessageBox.Show(messages.getString("_goto_end_planning"), "MisaLix", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }

                // cargamos el objeto correspondiente a la posición
                if(actualPositionInRoute >= 0 &&  actualPositionInRoute < objectListForRoute.Count)
                {
                    objeto.Text = objectList.GetValue(actualPositionInRoute).ToString();
                    labelPosition.Text = messages.getString("_goto_actual_position") + " " + (1 + actualPositionInRoute).ToString();
                    this.searchProc(true, true);
                }
           
            }

            /// <summary>
            /// Método que vuelve la posición de la ruta al inicio
            /// </summary>
            private void goHome()
            {
                // Dejamos la posición a la cero
                actualPositionInRoute = 0;
                // With no route loaded Count is 0, so the guard fails and nothing is searched.
                if (actualPositionInRoute >= 0 && actualPositionInRoute < objectListForRoute.Count)
                {
                    objeto.Text = objectList.GetValue(actualPositionInRoute).ToString();
                    labelPosition.Text = messages.getString("_goto_actual_position") + " " + (1 + actualPositionInRoute).ToString();
                    this.searchProc(true, true);
                }
            }


            /// <summary>
            /// Captura evento de pulsación del botón home
            /// </summary>
            /// <param name="sender"></param>
            /// <param name="e"></param>
            private void buttonHome_Click(object sender, EventArgs e)
            {
                // Home always restarts the route at its first entry and searches it.
                this.goHome();
            }

            /// <summary>
            /// Método que trata las acciones al salir del control de texto
            /// </summary>
            /// <param name="sender"></param>
            /// <param name="e"></param>
            private void leaveComments(object sender, EventArgs e)
            {
                // This only informs the user; nothing is written to the database, and the flag is
                // cleared so leaving again without typing stays silent.
                if(isCommentsChanged)
                {
                    MessageBox.Show("El comentario ha cambiado, ¿Deseas fijarlo en la base de datos?: NOTA: Esto sería interesante que se realizara automáticamente");
                    isCommentsChanged = false;
                }
            }

            /// <summary>
            /// Método que trata cuando el objeto de comentator a cambiado en caso de que se salga sin actualizar
            /// </summary>
            /// <param name="sender"></param>
            /// <param name="e"></param>
            private void commentsChanged(object sender, EventArgs e)
            {
                // Wired to KeyPress of queryAditionalInfo, so any character typed there marks the
                // comment as changed.
                this.isCommentsChanged = true;
            }

            /// <summary>
            /// Método que trata la actualizacion del registro de logbook
            /// </summary>
            /// <param name="sender"></param>
            /// <param name="e"></param>
            private void buttonLog_Click(object sender, EventArgs e)
            {
                // Saves the whole routeComments text as the log of the route whose name
                // loadPath_Click last stored.
                if(database.setRouteInfo(this.actualRouteName, this.routeComments.Text) == RENLALIO.Database.Interfaces.eStatusDB.Success)
                {
                    MessageBox.Show(messages.getString("_goto_update_plan_registry_ok"), "MisaLix", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    MessageBox.Show(messages.getString("_goto_update_plan_registry_failed"), "MisaLix", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }

            private void onlySolarSysObjects(object sender, EventArgs e)
            {

            }

            /// <summary>
            /// Método que trata la actualización del registro de comentarios del objeto
            /// </summary>
            /// <param name="sender"></param>
            /// <param name="e"></param>
            private void buttonUpdateObjectComments_Click(object sender, EventArgs e)
            {
                // Per-object comments are saved only in planned mode, keyed by the current route
                // and the last single-result object.
                if(!this.manualRoute.Checked)
                {
                    // Whatever the box currently shows is saved, including the general comment if
                    // the source combo was switched to General.
                    if(database.setObjectRouteInfo(this.actualRouteName, this.actualObject, this.queryAditionalInfo.Text) == RENLALIO.Database.Interfaces.eStatusDB.Success)
                    {
                        MessageBox.Show(messages.getString("_goto_update_plan_registry_ok"), "MisaLix", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        MessageBox.Show(messages.getString("_goto_update_plan_registry_failed"), "MisaLix", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
                else
                {
                    MessageBox.Show("Not implemented yet", "MisaLix", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

            private void searchCommentFrom(object sender, EventArgs e)
            {
                // Index 0 is "General" and 1 is "Plan", matching the item order set in
                // InitializeComponent; with no selection (-1) the box is left alone.
                if(this.comboBoxCommentFrom.SelectedIndex == 0)
                {
                    this.queryAditionalInfo.Text = this.generalObjectComment;
                }

                if(this.comboBoxCommentFrom.SelectedIndex == 1)
                {
                    this.queryAditionalInfo.Text = this.planningObjectComment;
                }
            }

            /// <summary>
            /// Método que trata el gestor de recorridos o planificaciones
            /// </summary>
            /// <param name="sender"></param>
            /// <param name="e"></param>
            private void loadPath_Click(object sender, EventArgs e)
            {
                // Buffer for the route log returned by getRouteInfo.
                string comments = null;
                // Cargamos la ruta
                RENLALIO.Controls.dialogs.loadRoutes loadRoutes = new RENLALIO.Controls.dialogs.loadRoutes(ref database);
                loadRoutes.ShowDialog();

                // A cancelled dialog leaves the current route, index and labels untouched.
                if (loadRoutes.isDialogCancel() == false)
                {
                    // Hay objetos, la borramos y los añadimos.
                    if(objectListForRoute.Count != 0)
                        objectListForRoute.Clear();

                    // Cargamos los objetos de la ruta.
                    if (database.getObjectListFromRoute(loadRoutes.getSelectedRoute(), ref objectListForRoute) == RENLALIO.Database.Interfaces.eStatusDB.Success)
                    {
                        // The entries are copied into a string array, which requires every element
                        // of the list to be a string; CopyTo throws otherwise.
                        objectList = new string[objectListForRoute.Count];
                        objectListForRoute.CopyTo(objectList, 0);

                        this.actualRouteName = loadRoutes.getSelectedRoute();
                        // A route named R with 12 entries gives "R (12 " plus the localized word
                        // and ")".
                        labelName.Text = this.actualRouteName + " (" + objectListForRoute.Count + " " + messages.getString("_goto_objects") + ")";

                        // Enables the Previous, Home and Next buttons, which stay disabled until a
                        // route loads.
                        tableLayoutPanel1.Enabled = true;

                        // Recuperamos los comentarios del recorrido
                        database.getRouteInfo(this.actualRouteName, ref comments);
                        // When the lookup returns null, routeComments keeps whatever text it
                        // already had.
                        if(comments != null)
                        {
                            this.routeComments.Text = comments;
                        }
                        
                        // goHome resets the index to 0 and searches the first entry, which updates
                        // the object details and may send a target.
                        this.goHome();
                    }
                }
                // A dialog shown with ShowDialog is not disposed when it closes, so it is disposed
                // here explicitly.
                loadRoutes.Dispose();
            }

            /// <summary>
            /// Método para controlar el scroll de la rueda del ratón al hacer un zoom sobre la imagen del objeto
            /// </summary>
            /// <param name="sender"></param>
            /// <param name="e"></param>
            private void MouseWheel2( object sender, MouseEventArgs e )
            {
                // que se haga zoom sobre la imagen
                int zoomDelta = e.Delta;
                // The wheel event comes from the parent form, so it is ignored while this control
                // is hidden.
                if(this.Visible)
                {
                    // Each wheel event changes zoom by one step in either direction; from 6, three
                    // notches down give 5, 4 and 3, after which further downward scrolling has no
                    // effect.
                    if ( zoomDelta < 0 && zoom > 3 )
                    {
                       
                        zoom -= 1;
                        getImage();
                        return;
                    }

                    // Upward scrolling stops once zoom reaches 50.
                    if ( zoomDelta > 0 && zoom < 50 )
                    {
                        zoom += 1;
                        getImage();
                    }
                }
            }

            /// <summary>
            /// Zoom factor passed to getGraph; set to 6 in UCGoto_Load and kept in 3..50 by
            /// MouseWheel2.
            /// </summary>
            private int zoom;
            /// <summary>
            /// Método para actualizar una imagen del cielo correspondiente a un objeto o a una posición del cielo
            /// </summary>
            private void getImage()
            {
                // The chart is centred on ScopeTarget, whatever the host last assigned to it.
                double    C_lat = this.scopeTarget.RightAscension;
                double    C_long = this.scopeTarget.Declination;
                CoordsTime rize = new CoordsTime();
                rize.Observatory = this.options.observatoryLocation;
                // Today's local calendar date is combined with the culmination hour computed below
                // to pick the moment of the chart.
                int       D_y = DateTime.Now.Year;
                int       D_m = DateTime.Now.Month;
                int       D_d = DateTime.Now.Day;
                rize.HourFromST(D_d, D_m, D_y, C_lat);
                double    Rise = 0;
                double    Culmination = 0;
                double    Set = 0;
                rize.RiseCulminationSet(1, rize.JulianDay(), C_lat, C_long, ref Rise, ref Culmination, ref Set);
                // The culmination value is used as the UTC hour on today's date, so the chart
                // shows the sky at the moment ScopeTarget culminates.
                double    Hour_UTC = Culmination;
                double    JDSky = rize.JulianDay(D_d, D_m, D_y, Hour_UTC);

                // The box height is passed for both size arguments, so the bitmap is square.
                Bitmap    bmp = this.SkyChart.getGraph(JDSky, this.objectImage.Height, this.objectImage.Height, this.zoom);

                // The previous bitmap is disposed before being replaced so each redraw releases
                // its GDI resources instead of piling them up.
                if (objectImage.Image != null)
                {
                    objectImage.Image.Dispose();
                    objectImage.Image = null;
                }

                objectImage.Image = bmp;
            }



            /// <summary>
            /// Clean up any resources being used.
            /// </summary>
            protected override void Dispose(bool disposing)
            {
                // Standard dispose pattern: designer components are released only on an explicit
                // Dispose, then the base class cleans up the controls.
                if (disposing && (components != null))
                {
                    components.Dispose();
                }
                base.Dispose(disposing);
            }

            #region Código generado por el Diseñador de Windows Forms

            private System.ComponentModel.IContainer components;

            private System.Windows.Forms.Label labelSearchTitle;
            private System.Windows.Forms.Button buscar;
            private System.Windows.Forms.Label lStatus;
            private System.Windows.Forms.GroupBox searchBox;
            private System.Windows.Forms.GroupBox objectInto;
            private System.Windows.Forms.PictureBox objectImage;
            private System.Windows.Forms.GroupBox pathRecorridos;
            private System.Windows.Forms.Button loadPath;
            private System.Windows.Forms.Label labelN;
            private System.Windows.Forms.Label labelNa;
            private System.Windows.Forms.Label labelSX;
            private System.Windows.Forms.Label labelSY;
            private System.Windows.Forms.Label labelDist;
            private System.Windows.Forms.Label labelVisits;
            /// <summary>
            /// Single box shared by the general and plan comments; its content depends on the route
            /// mode and on comboBoxCommentFrom.
            /// </summary>
            private System.Windows.Forms.TextBox queryAditionalInfo;
            private System.Windows.Forms.Label labelConst;
            private System.Windows.Forms.Label labelType;
            private System.Windows.Forms.Label labelMag;
            /// <summary>
            /// Starts disabled and is enabled by loadPath_Click once a route loads, so the
            /// navigation buttons inside it cannot be used before then.
            /// </summary>
            private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
            private System.Windows.Forms.Button buttonPrevious;
            private System.Windows.Forms.Button buttonHome;
            private System.Windows.Forms.Button buttonNext;
            private System.Windows.Forms.Label infoTuples;
            private System.Windows.Forms.Button showVirtualKeyBoard;
            /// <summary>
            /// The only public control; the virtual keyboard and planificator dialogs receive it by
            /// ref and can change its text.
            /// </summary>
            public System.Windows.Forms.ComboBox objeto;
            private System.Windows.Forms.Button bAV;
            private System.Windows.Forms.Label labelAuthor;
            private System.Windows.Forms.Label labelSep;
            /// <summary>
            /// Checked by default, so autocompletion runs on printable keys from the start.
            /// </summary>
            private System.Windows.Forms.CheckBox autocomplete;
            private System.Windows.Forms.CheckBox searchLike;
            private System.Windows.Forms.Button addPlan;
            private System.Windows.Forms.TextBox queryName;
            private System.Windows.Forms.TextBox queryContellation;
            private System.Windows.Forms.TextBox queryCommonName;
            private System.Windows.Forms.TextBox querySeparation;
            private System.Windows.Forms.TextBox queryObjectType;
            private System.Windows.Forms.TextBox queryDistance;
            private System.Windows.Forms.TextBox queryMagnitude;
            private System.Windows.Forms.TextBox querySizeY;
            private System.Windows.Forms.TextBox querySizeX;
            private System.Windows.Forms.Label queryVisit;
            /// <summary>
            /// Starts disabled and is enabled only when the planned-route radio button is used.
            /// </summary>
            private System.Windows.Forms.GroupBox groupPlanified;
            private System.Windows.Forms.GroupBox groupBoxRType;
            private System.Windows.Forms.RadioButton planifiedRoute;
            /// <summary>
            /// Checked by default, so searches start in manual mode and show the general comment.
            /// </summary>
            private System.Windows.Forms.RadioButton manualRoute;
            private System.Windows.Forms.Label labelComments;
            /// <summary>
            /// Multiline log text for the current route, filled by loadPath_Click and saved by
            /// buttonLog_Click.
            /// </summary>
            private System.Windows.Forms.TextBox routeComments;
            private System.Windows.Forms.Label labelName;
            private System.Windows.Forms.Label labelPosition;
            private System.Windows.Forms.Label labelCom;
            private System.Windows.Forms.TextBox textBox1;
            private System.Windows.Forms.Label labelMagMax;
            private System.Windows.Forms.Button buttonLog;
            private System.Windows.Forms.CheckBox checkSolarSysObjects;
            private System.Windows.Forms.Button buttonUpdateObjectComments;
            private System.Windows.Forms.Label labelCommentFrom;
            /// <summary>
            /// Holds "General" and "Plan" in that order, which searchCommentFrom relies on.
            /// </summary>
            private System.Windows.Forms.ComboBox comboBoxCommentFrom;
                        

            /// <summary>
            /// Required method for Designer support - do not modify
            /// the contents of this method with the code editor.
            /// </summary>
            private void InitializeComponent()
            {
            	System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RENLALIO.Controls.UCGoto));
            	this.labelSearchTitle = new System.Windows.Forms.Label();
            	this.lStatus = new System.Windows.Forms.Label();
            	this.searchBox = new System.Windows.Forms.GroupBox();
            	this.checkSolarSysObjects = new System.Windows.Forms.CheckBox();
            	this.autocomplete = new System.Windows.Forms.CheckBox();
            	this.searchLike = new System.Windows.Forms.CheckBox();
            	this.bAV = new System.Windows.Forms.Button();
            	this.showVirtualKeyBoard = new System.Windows.Forms.Button();
            	this.buscar = new System.Windows.Forms.Button();
            	this.objeto = new System.Windows.Forms.ComboBox();
            	this.infoTuples = new System.Windows.Forms.Label();
            	this.labelVisits = new System.Windows.Forms.Label();
            	this.objectInto = new System.Windows.Forms.GroupBox();
            	this.labelCommentFrom = new System.Windows.Forms.Label();
            	this.comboBoxCommentFrom = new System.Windows.Forms.ComboBox();
            	this.buttonUpdateObjectComments = new System.Windows.Forms.Button();
            	this.textBox1 = new System.Windows.Forms.TextBox();
            	this.labelMagMax = new System.Windows.Forms.Label();
            	this.labelCom = new System.Windows.Forms.Label();
            	this.queryMagnitude = new System.Windows.Forms.TextBox();
            	this.querySizeY = new System.Windows.Forms.TextBox();
            	this.querySizeX = new System.Windows.Forms.TextBox();
            	this.querySeparation = new System.Windows.Forms.TextBox();
            	this.queryObjectType = new System.Windows.Forms.TextBox();
            	this.queryDistance = new System.Windows.Forms.TextBox();
            	this.queryContellation = new System.Windows.Forms.TextBox();
            	this.queryCommonName = new System.Windows.Forms.TextBox();
            	this.queryName = new System.Windows.Forms.TextBox();
            	this.labelSep = new System.Windows.Forms.Label();
            	this.labelN = new System.Windows.Forms.Label();
            	this.objectImage = new System.Windows.Forms.PictureBox();
            	this.labelConst = new System.Windows.Forms.Label();
            	this.labelDist = new System.Windows.Forms.Label();
            	this.labelSX = new System.Windows.Forms.Label();
            	this.queryVisit = new System.Windows.Forms.Label();
            	this.queryAditionalInfo = new System.Windows.Forms.TextBox();
            	this.labelType = new System.Windows.Forms.Label();
            	this.labelNa = new System.Windows.Forms.Label();
            	this.labelSY = new System.Windows.Forms.Label();
            	this.labelMag = new System.Windows.Forms.Label();
            	this.pathRecorridos = new System.Windows.Forms.GroupBox();
            	this.groupBoxRType = new System.Windows.Forms.GroupBox();
            	this.planifiedRoute = new System.Windows.Forms.RadioButton();
            	this.manualRoute = new System.Windows.Forms.RadioButton();
            	this.groupPlanified = new System.Windows.Forms.GroupBox();
            	this.buttonLog = new System.Windows.Forms.Button();
            	this.labelPosition = new System.Windows.Forms.Label();
            	this.labelName = new System.Windows.Forms.Label();
            	this.routeComments = new System.Windows.Forms.TextBox();
            	this.labelComments = new System.Windows.Forms.Label();
            	this.labelAuthor = new System.Windows.Forms.Label();
            	this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            	this.buttonPrevious = new System.Windows.Forms.Button();
            	this.buttonNext = new System.Windows.Forms.Button();
            	this.buttonHome = new System.Windows.Forms.Button();
            	this.addPlan = new System.Windows.Forms.Button();
            	this.loadPath = new System.Windows.Forms.Button();
            	this.searchBox.SuspendLayout();
            	this.objectInto.SuspendLayout();
            	((System.ComponentModel.ISupportInitialize)(this.objectImage)).BeginInit();
            	this.pathRecorridos.SuspendLayout();
            	this.groupBoxRType.SuspendLayout();
            	this.groupPlanified.SuspendLayout();
            	this.tableLayoutPanel1.SuspendLayout();
            	this.SuspendLayout();
            	// 
            	// labelSearchTitle
            	// 
            	this.labelSearchTitle.AutoSize = true;
            	this.labelSearchTitle.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            	this.labelSearchTitle.Location = new System.Drawing.Point(6, 16);
            	this.labelSearchTitle.Name = "labelSearchTitle";
            	this.labelSearchTitle.Size = new System.Drawing.Size(403, 14);
            	this.labelSearchTitle.TabIndex = 2;
            	this.labelSearchTitle.Text = "Introduce el nombre del objeto que deseas localizar o sus coordenadas";
            	// 
            	// lStatus
            	// 
            	this.lStatus.AutoSize = true;
            	this.lStatus.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            	this.lStatus.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            	this.lStatus.Location = new System.Drawing.Point(6, 65);
            	this.lStatus.Name = "lStatus";
            	this.lStatus.Size = new System.Drawing.Size(77, 14);
            	this.lStatus.TabIndex = 9;
            	this.lStatus.Text = "Desconectado";
            	// 
            	// searchBox
            	// 
            	this.searchBox.Controls.Add(this.checkSolarSysObjects);
            	this.searchBox.Controls.Add(this.autocomplete);
            	this.searchBox.Controls.Add(this.searchLike);
            	this.searchBox.Controls.Add(this.lStatus);
            	this.searchBox.Controls.Add(this.bAV);
            	this.searchBox.Controls.Add(this.showVirtualKeyBoard);
            	this.searchBox.Controls.Add(this.buscar);
            	this.searchBox.Controls.Add(this.objeto);
            	this.searchBox.Controls.Add(this.infoTuples);
            	this.searchBox.Controls.Add(this.labelSearchTitle);
            	this.searchBox.Location = new System.Drawing.Point(11, 152);
            	this.searchBox.Name = "searchBox";
            	this.searchBox.Size = new System.Drawing.Size(636, 131);
            	this.searchBox.TabIndex = 11;
            	this.searchBox.TabStop = false;
            	this.searchBox.Text = "Patrones de búsqueda de objetos";
            	// 
            	// checkSolarSysObjects
            	// 
            	this.checkSolarSysObjects.AutoSize = true;
            	this.checkSolarSysObjects.Enabled = false;
            	this.checkSolarSysObjects.Location = new System.Drawing.Point(10, 108);
            	this.checkSolarSysObjects.Name = "checkSolarSysObjects";
            	this.checkSolarSysObjects.Size = new System.Drawing.Size(164, 17);
            	this.checkSolarSysObjects.TabIndex = 88;
            	this.checkSolarSysObjects.Text = "Sólo objetos del sistema solar";
            	this.checkSolarSysObjects.UseVisualStyleBackColor = true;
            	this.checkSolarSysObjects.CheckedChanged += new System.EventHandler(this.onlySolarSysObjects);
            	// 
            	// autocomplete
            	// 
            	this.autocomplete.AutoSize = true;
            	this.autocomplete.Checked = true;
            	this.autocomplete.CheckState = System.Windows.Forms.CheckState.Checked;
            	this.autocomplete.Location = new System.Drawing.Point(444, 96);
            	this.autocomplete.Name = "autocomplete";
            	this.autocomplete.Size = new System.Drawing.Size(94, 17);
            	this.autocomplete.TabIndex = 87;
            	this.autocomplete.Text = "Autocompletar";
            	this.autocomplete.UseVisualStyleBackColor = true;
            	// 
            	// searchLike
            	// 
            	this.searchLike.AutoSize = true;
            	this.searchLike.Location = new System.Drawing.Point(444, 73);
            	this.searchLike.Name = "searchLike";
            	this.searchLike.Size = new System.Drawing.Size(131, 17);
            	this.searchLike.TabIndex = 86;
            	this.searchLike.Text = "Búsqueda aproximada";
            	this.searchLike.UseVisualStyleBackColor = true;
            	// 
            	// bAV
            	// 
            	this.bAV.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            	            | System.Windows.Forms.AnchorStyles.Left) 
            	            | System.Windows.Forms.AnchorStyles.Right)));
            	this.bAV.Cursor = System.Windows.Forms.Cursors.Hand;
            	this.bAV.Enabled = false;
            	this.bAV.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            	this.bAV.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            	this.bAV.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            	this.bAV.Image = ((System.Drawing.Image)(resources.GetObject("bAV.Image")));
            	this.bAV.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            	this.bAV.Location = new System.Drawing.Point(444, 35);
            	this.bAV.Name = "bAV";
            	this.bAV.Size = new System.Drawing.Size(184, 27);
            	this.bAV.TabIndex = 85;
            	this.bAV.Text = "Filtro Avanzado de consultas";
            	this.bAV.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            	this.bAV.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            	this.bAV.UseVisualStyleBackColor = true;
            	this.bAV.Click += new System.EventHandler(this.button2_Click);
            	// 
            	// showVirtualKeyBoard
            	// 
            	this.showVirtualKeyBoard.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            	            | System.Windows.Forms.AnchorStyles.Left) 
            	            | System.Windows.Forms.AnchorStyles.Right)));
            	this.showVirtualKeyBoard.FlatAppearance.BorderSize = 0;
            	this.showVirtualKeyBoard.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            	this.showVirtualKeyBoard.Image = ((System.Drawing.Image)(resources.GetObject("showVirtualKeyBoard.Image")));
            	this.showVirtualKeyBoard.Location = new System.Drawing.Point(288, 68);
            	this.showVirtualKeyBoard.Name = "showVirtualKeyBoard";
            	this.showVirtualKeyBoard.Size = new System.Drawing.Size(36, 25);
            	this.showVirtualKeyBoard.TabIndex = 83;
            	this.showVirtualKeyBoard.UseVisualStyleBackColor = true;
            	this.showVirtualKeyBoard.Click += new System.EventHandler(this.showVirtualKeyBoard_Click);
            	// 
            	// buscar
            	// 
            	this.buscar.Anchor = System.Windows.Forms.AnchorStyles.Left;
            	this.buscar.Cursor = System.Windows.Forms.Cursors.Hand;
            	this.buscar.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            	this.buscar.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            	this.buscar.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            	this.buscar.Image = ((System.Drawing.Image)(resources.GetObject("buscar.Image")));
            	this.buscar.Location = new System.Drawing.Point(328, 68);
            	this.buscar.Margin = new System.Windows.Forms.Padding(1, 1, 1, 1);
            	this.buscar.Name = "buscar";
            	this.buscar.Size = new System.Drawing.Size(110, 42);
            	this.buscar.TabIndex = 3;
            	this.buscar.Text = "Buscar";
            	this.buscar.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            	this.buscar.UseVisualStyleBackColor = true;
            	this.buscar.Click += new System.EventHandler(this.buscar_Click);
            	// 
            	// objeto
            	// 
            	this.objeto.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            	this.objeto.FormattingEnabled = true;
            	this.objeto.Location = new System.Drawing.Point(9, 35);
            	this.objeto.Name = "objeto";
            	this.objeto.Size = new System.Drawing.Size(429, 27);
            	this.objeto.TabIndex = 84;
            	this.objeto.SelectedIndexChanged += new System.EventHandler(this.objetoSelectIndexChange);
            	this.objeto.KeyUp += new System.Windows.Forms.KeyEventHandler(this.objeto_KeyUp);
            	this.objeto.KeyDown += new System.Windows.Forms.KeyEventHandler(this.objeto_KeyDown);
            	this.objeto.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.objeto_KeyPress);
            	// 
            	// infoTuples
            	// 
            	this.infoTuples.AutoSize = true;
            	this.infoTuples.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            	this.infoTuples.Location = new System.Drawing.Point(7, 87);
            	this.infoTuples.Name = "infoTuples";
            	this.infoTuples.Size = new System.Drawing.Size(105, 14);
            	this.infoTuples.TabIndex = 13;
            	this.infoTuples.Text = "Sin búsqueda activa";
            	// 
            	// labelVisits
            	// 
            	this.labelVisits.AutoSize = true;
            	this.labelVisits.Location = new System.Drawing.Point(539, 122);
            	this.labelVisits.Name = "labelVisits";
            	this.labelVisits.Size = new System.Drawing.Size(43, 14);
            	this.labelVisits.TabIndex = 18;
            	this.labelVisits.Text = "Visitas:";
            	// 
            	// objectInto
            	// 
            	this.objectInto.Controls.Add(this.labelCommentFrom);
            	this.objectInto.Controls.Add(this.comboBoxCommentFrom);
            	this.objectInto.Controls.Add(this.buttonUpdateObjectComments);
            	this.objectInto.Controls.Add(this.textBox1);
            	this.objectInto.Controls.Add(this.labelMagMax);
            	this.objectInto.Controls.Add(this.labelCom);
            	this.objectInto.Controls.Add(this.queryMagnitude);
            	this.objectInto.Controls.Add(this.querySizeY);
            	this.objectInto.Controls.Add(this.querySizeX);
            	this.objectInto.Controls.Add(this.querySeparation);
            	this.objectInto.Controls.Add(this.queryObjectType);
            	this.objectInto.Controls.Add(this.queryDistance);
            	this.objectInto.Controls.Add(this.queryContellation);
            	this.objectInto.Controls.Add(this.queryCommonName);
            	this.objectInto.Controls.Add(this.queryName);
            	this.objectInto.Controls.Add(this.labelSep);
            	this.objectInto.Controls.Add(this.labelN);
            	this.objectInto.Controls.Add(this.objectImage);
            	this.objectInto.Controls.Add(this.labelConst);
            	this.objectInto.Controls.Add(this.labelDist);
            	this.objectInto.Controls.Add(this.labelSX);
            	this.objectInto.Controls.Add(this.labelVisits);
            	this.objectInto.Controls.Add(this.queryVisit);
            	this.objectInto.Controls.Add(this.queryAditionalInfo);
            	this.objectInto.Controls.Add(this.labelType);
            	this.objectInto.Controls.Add(this.labelNa);
            	this.objectInto.Controls.Add(this.labelSY);
            	this.objectInto.Controls.Add(this.labelMag);
            	this.objectInto.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            	this.objectInto.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            	this.objectInto.Location = new System.Drawing.Point(11, 289);
            	this.objectInto.Name = "objectInto";
            	this.objectInto.Size = new System.Drawing.Size(636, 283);
            	this.objectInto.TabIndex = 12;
            	this.objectInto.TabStop = false;
            	this.objectInto.Text = "Información del objeto";
            	// 
            	// labelCommentFrom
            	// 
            	this.labelCommentFrom.AutoSize = true;
            	this.labelCommentFrom.Location = new System.Drawing.Point(536, 194);
            	this.labelCommentFrom.Name = "labelCommentFrom";
            	this.labelCommentFrom.Size = new System.Drawing.Size(85, 14);
            	this.labelCommentFrom.TabIndex = 48;
            	this.labelCommentFrom.Text = "Comentario en...";
            	// 
            	// comboBoxCommentFrom
            	// 
            	this.comboBoxCommentFrom.FormattingEnabled = true;
            	this.comboBoxCommentFrom.Items.AddRange(new object[] {
            	        "General",
            	        "Plan"});
            	this.comboBoxCommentFrom.Location = new System.Drawing.Point(536, 213);
            	this.comboBoxCommentFrom.Name = "comboBoxCommentFrom";
            	this.comboBoxCommentFrom.Size = new System.Drawing.Size(89, 22);
            	this.comboBoxCommentFrom.TabIndex = 47;
            	this.comboBoxCommentFrom.Text = "Selecciona...";
            	this.comboBoxCommentFrom.SelectedIndexChanged += new System.EventHandler(this.searchCommentFrom);
            	// 
            	// buttonUpdateObjectComments
            	// 
            	this.buttonUpdateObjectComments.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            	this.buttonUpdateObjectComments.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            	this.buttonUpdateObjectComments.Location = new System.Drawing.Point(536, 252);
            	this.buttonUpdateObjectComments.Name = "buttonUpdateObjectComments";
            	this.buttonUpdateObjectComments.Size = new System.Drawing.Size(88, 23);
            	this.buttonUpdateObjectComments.TabIndex = 21;
            	this.buttonUpdateObjectComments.Text = "Actualizar";
            	this.buttonUpdateObjectComments.UseVisualStyleBackColor = true;
            	this.buttonUpdateObjectComments.Click += new System.EventHandler(this.buttonUpdateObjectComments_Click);
            	// 
            	// textBox1
            	// 
            	this.textBox1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            	this.textBox1.Enabled = false;
            	this.textBox1.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            	this.textBox1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            	this.textBox1.Location = new System.Drawing.Point(593, 96);
            	this.textBox1.Name = "textBox1";
            	this.textBox1.Size = new System.Drawing.Size(33, 20);
            	this.textBox1.TabIndex = 46;
            	// 
            	// labelMagMax
            	// 
            	this.labelMagMax.AutoSize = true;
            	this.labelMagMax.Location = new System.Drawing.Point(536, 97);
            	this.labelMagMax.Name = "labelMagMax";
            	this.labelMagMax.Size = new System.Drawing.Size(61, 14);
            	this.labelMagMax.TabIndex = 45;
            	this.labelMagMax.Text = "Mag (max):";
            	// 
            	// labelCom
            	// 
            	this.labelCom.AutoSize = true;
            	this.labelCom.Location = new System.Drawing.Point(289, 175);
            	this.labelCom.Name = "labelCom";
            	this.labelCom.Size = new System.Drawing.Size(70, 14);
            	this.labelCom.TabIndex = 44;
            	this.labelCom.Text = "Comentarios:";
            	// 
            	// queryMagnitude
            	// 
            	this.queryMagnitude.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            	this.queryMagnitude.Enabled = false;
            	this.queryMagnitude.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            	this.queryMagnitude.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            	this.queryMagnitude.Location = new System.Drawing.Point(593, 69);
            	this.queryMagnitude.Name = "queryMagnitude";
            	this.queryMagnitude.Size = new System.Drawing.Size(33, 20);
            	this.queryMagnitude.TabIndex = 43;
            	// 
            	// querySizeY
            	// 
            	this.querySizeY.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            	this.querySizeY.Enabled = false;
            	this.querySizeY.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            	this.querySizeY.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            	this.querySizeY.Location = new System.Drawing.Point(593, 43);
            	this.querySizeY.Name = "querySizeY";
            	this.querySizeY.Size = new System.Drawing.Size(33, 20);
            	this.querySizeY.TabIndex = 42;
            	// 
            	// querySizeX
            	// 
            	this.querySizeX.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            	this.querySizeX.Enabled = false;
            	this.querySizeX.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            	this.querySizeX.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            	this.querySizeX.Location = new System.Drawing.Point(593, 18);
            	this.querySizeX.Name = "querySizeX";
            	this.querySizeX.Size = new System.Drawing.Size(33, 20);
            	this.querySizeX.TabIndex = 41;
            	// 
            	// querySeparation
            	// 
            	this.querySeparation.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            	this.querySeparation.Enabled = false;
            	this.querySeparation.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            	this.querySeparation.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            	this.querySeparation.Location = new System.Drawing.Point(385, 148);
            	this.querySeparation.Name = "querySeparation";
            	this.querySeparation.Size = new System.Drawing.Size(143, 20);
            	this.querySeparation.TabIndex = 40;
            	// 
            	// queryObjectType
            	// 
            	this.queryObjectType.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            	this.queryObjectType.Enabled = false;
            	this.queryObjectType.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            	this.queryObjectType.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            	this.queryObjectType.Location = new System.Drawing.Point(385, 120);
            	this.queryObjectType.Name = "queryObjectType";
            	this.queryObjectType.Size = new System.Drawing.Size(143, 20);
            	this.queryObjectType.TabIndex = 39;
            	// 
            	// queryDistance
            	// 
            	this.queryDistance.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            	this.queryDistance.Enabled = false;
            	this.queryDistance.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            	this.queryDistance.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            	this.queryDistance.Location = new System.Drawing.Point(385, 94);
            	this.queryDistance.Name = "queryDistance";
            	this.queryDistance.Size = new System.Drawing.Size(143, 20);
            	this.queryDistance.TabIndex = 38;
            	// 
            	// queryContellation
            	// 
            	this.queryContellation.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            	this.queryContellation.Enabled = false;
            	this.queryContellation.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            	this.queryContellation.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            	this.queryContellation.Location = new System.Drawing.Point(385, 68);
            	this.queryContellation.Name = "queryContellation";
            	this.queryContellation.Size = new System.Drawing.Size(143, 20);
            	this.queryContellation.TabIndex = 37;
            	// 
            	// queryCommonName
            	// 
            	this.queryCommonName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            	this.queryCommonName.Enabled = false;
            	this.queryCommonName.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            	this.queryCommonName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            	this.queryCommonName.Location = new System.Drawing.Point(385, 43);
            	this.queryCommonName.Name = "queryCommonName";
            	this.queryCommonName.Size = new System.Drawing.Size(143, 20);
            	this.queryCommonName.TabIndex = 36;
            	// 
            	// queryName
            	// 
            	this.queryName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            	this.queryName.Enabled = false;
            	this.queryName.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            	this.queryName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            	this.queryName.Location = new System.Drawing.Point(385, 18);
            	this.queryName.Name = "queryName";
            	this.queryName.Size = new System.Drawing.Size(143, 20);
            	this.queryName.TabIndex = 35;
            	// 
            	// labelSep
            	// 
            	this.labelSep.AutoSize = true;
            	this.labelSep.Location = new System.Drawing.Point(289, 150);
            	this.labelSep.Name = "labelSep";
            	this.labelSep.Size = new System.Drawing.Size(65, 14);
            	this.labelSep.TabIndex = 29;
            	this.labelSep.Text = "Separación:";
            	// 
            	// labelN
            	// 
            	this.labelN.AutoSize = true;
            	this.labelN.Location = new System.Drawing.Point(289, 20);
            	this.labelN.Name = "labelN";
            	this.labelN.Size = new System.Drawing.Size(47, 14);
            	this.labelN.TabIndex = 9;
            	this.labelN.Text = "Nombre:";
            	// 
            	// objectImage
            	// 
            	this.objectImage.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            	this.objectImage.InitialImage = null;
            	this.objectImage.Location = new System.Drawing.Point(10, 18);
            	this.objectImage.Name = "objectImage";
            	this.objectImage.Size = new System.Drawing.Size(278, 258);
            	this.objectImage.TabIndex = 8;
            	this.objectImage.TabStop = false;
            	// 
            	// labelConst
            	// 
            	this.labelConst.AutoSize = true;
            	this.labelConst.Location = new System.Drawing.Point(289, 70);
            	this.labelConst.Name = "labelConst";
            	this.labelConst.Size = new System.Drawing.Size(72, 14);
            	this.labelConst.TabIndex = 21;
            	this.labelConst.Text = "Constelación:";
            	// 
            	// labelDist
            	// 
            	this.labelDist.AutoSize = true;
            	this.labelDist.Location = new System.Drawing.Point(289, 97);
            	this.labelDist.Name = "labelDist";
            	this.labelDist.Size = new System.Drawing.Size(54, 14);
            	this.labelDist.TabIndex = 17;
            	this.labelDist.Text = "Distancia:";
            	// 
            	// labelSX
            	// 
            	this.labelSX.AutoSize = true;
            	this.labelSX.Location = new System.Drawing.Point(536, 20);
            	this.labelSX.Name = "labelSX";
            	this.labelSX.Size = new System.Drawing.Size(58, 14);
            	this.labelSX.TabIndex = 13;
            	this.labelSX.Text = "Tamaño X:";
            	// 
            	// queryVisit
            	// 
            	this.queryVisit.AutoSize = true;
            	this.queryVisit.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            	this.queryVisit.Location = new System.Drawing.Point(592, 123);
            	this.queryVisit.Name = "queryVisit";
            	this.queryVisit.Size = new System.Drawing.Size(15, 13);
            	this.queryVisit.TabIndex = 20;
            	this.queryVisit.Text = "--";
            	// 
            	// queryAditionalInfo
            	// 
            	this.queryAditionalInfo.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            	this.queryAditionalInfo.Location = new System.Drawing.Point(292, 192);
            	this.queryAditionalInfo.Multiline = true;
            	this.queryAditionalInfo.Name = "queryAditionalInfo";
            	this.queryAditionalInfo.Size = new System.Drawing.Size(236, 84);
            	this.queryAditionalInfo.TabIndex = 21;
            	this.queryAditionalInfo.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.commentsChanged);
            	this.queryAditionalInfo.Leave += new System.EventHandler(this.leaveComments);
            	// 
            	// labelType
            	// 
            	this.labelType.AutoSize = true;
            	this.labelType.Location = new System.Drawing.Point(289, 122);
            	this.labelType.Name = "labelType";
            	this.labelType.Size = new System.Drawing.Size(30, 14);
            	this.labelType.TabIndex = 23;
            	this.labelType.Text = "Tipo:";
            	// 
            	// labelNa
            	// 
            	this.labelNa.AutoSize = true;
            	this.labelNa.Location = new System.Drawing.Point(289, 45);
            	this.labelNa.Name = "labelNa";
            	this.labelNa.Size = new System.Drawing.Size(69, 14);
            	this.labelNa.TabIndex = 10;
            	this.labelNa.Text = "Nombre (alt):";
            	// 
            	// labelSY
            	// 
            	this.labelSY.AutoSize = true;
            	this.labelSY.Location = new System.Drawing.Point(536, 45);
            	this.labelSY.Name = "labelSY";
            	this.labelSY.Size = new System.Drawing.Size(59, 14);
            	this.labelSY.TabIndex = 14;
            	this.labelSY.Text = "Tamaño Y:";
            	// 
            	// labelMag
            	// 
            	this.labelMag.AutoSize = true;
            	this.labelMag.Location = new System.Drawing.Point(539, 70);
            	this.labelMag.Name = "labelMag";
            	this.labelMag.Size = new System.Drawing.Size(56, 14);
            	this.labelMag.TabIndex = 24;
            	this.labelMag.Text = "Mag (std):";
            	// 
            	// pathRecorridos
            	// 
            	this.pathRecorridos.Controls.Add(this.groupBoxRType);
            	this.pathRecorridos.Controls.Add(this.groupPlanified);
            	this.pathRecorridos.Controls.Add(this.addPlan);
            	this.pathRecorridos.Controls.Add(this.loadPath);
            	this.pathRecorridos.Cursor = System.Windows.Forms.Cursors.Default;
            	this.pathRecorridos.Location = new System.Drawing.Point(11, 3);
            	this.pathRecorridos.Name = "pathRecorridos";
            	this.pathRecorridos.Size = new System.Drawing.Size(636, 143);
            	this.pathRecorridos.TabIndex = 14;
            	this.pathRecorridos.TabStop = false;
            	// 
            	// groupBoxRType
            	// 
            	this.groupBoxRType.Controls.Add(this.planifiedRoute);
            	this.groupBoxRType.Controls.Add(this.manualRoute);
            	this.groupBoxRType.Location = new System.Drawing.Point(9, 12);
            	this.groupBoxRType.Name = "groupBoxRType";
            	this.groupBoxRType.Size = new System.Drawing.Size(178, 50);
            	this.groupBoxRType.TabIndex = 34;
            	this.groupBoxRType.TabStop = false;
            	this.groupBoxRType.Text = "Seleccione el tipo de recorrido";
            	// 
            	// planifiedRoute
            	// 
            	this.planifiedRoute.AutoSize = true;
            	this.planifiedRoute.Location = new System.Drawing.Point(82, 19);
            	this.planifiedRoute.Name = "planifiedRoute";
            	this.planifiedRoute.Size = new System.Drawing.Size(77, 17);
            	this.planifiedRoute.TabIndex = 1;
            	this.planifiedRoute.Text = "Planificado";
            	this.planifiedRoute.UseVisualStyleBackColor = true;
            	this.planifiedRoute.Click += new System.EventHandler(this.planifiedRoute_EnabledChanged);
            	this.planifiedRoute.EnabledChanged += new System.EventHandler(this.planifiedRoute_EnabledChanged);
            	// 
            	// manualRoute
            	// 
            	this.manualRoute.AutoSize = true;
            	this.manualRoute.Checked = true;
            	this.manualRoute.Location = new System.Drawing.Point(11, 19);
            	this.manualRoute.Name = "manualRoute";
            	this.manualRoute.Size = new System.Drawing.Size(60, 17);
            	this.manualRoute.TabIndex = 0;
            	this.manualRoute.TabStop = true;
            	this.manualRoute.Text = "Manual";
            	this.manualRoute.UseVisualStyleBackColor = true;
            	this.manualRoute.Click += new System.EventHandler(this.manualRoute_CheckedChanged);
            	// 
            	// groupPlanified
            	// 
            	this.groupPlanified.Controls.Add(this.buttonLog);
            	this.groupPlanified.Controls.Add(this.labelPosition);
            	this.groupPlanified.Controls.Add(this.labelName);
            	this.groupPlanified.Controls.Add(this.routeComments);
            	this.groupPlanified.Controls.Add(this.labelComments);
            	this.groupPlanified.Controls.Add(this.labelAuthor);
            	this.groupPlanified.Controls.Add(this.tableLayoutPanel1);
            	this.groupPlanified.Enabled = false;
            	this.groupPlanified.Location = new System.Drawing.Point(193, 12);
            	this.groupPlanified.Name = "groupPlanified";
            	this.groupPlanified.Size = new System.Drawing.Size(435, 118);
            	this.groupPlanified.TabIndex = 33;
            	this.groupPlanified.TabStop = false;
            	this.groupPlanified.Text = "Recorrido planificado";
            	// 
            	// buttonLog
            	// 
            	this.buttonLog.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            	this.buttonLog.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            	this.buttonLog.Location = new System.Drawing.Point(324, 87);
            	this.buttonLog.Name = "buttonLog";
            	this.buttonLog.Size = new System.Drawing.Size(101, 23);
            	this.buttonLog.TabIndex = 20;
            	this.buttonLog.Text = "Actualizar";
            	this.buttonLog.UseVisualStyleBackColor = true;
            	this.buttonLog.Click += new System.EventHandler(this.buttonLog_Click);
            	// 
            	// labelPosition
            	// 
            	this.labelPosition.AutoSize = true;
            	this.labelPosition.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            	this.labelPosition.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            	this.labelPosition.Location = new System.Drawing.Point(268, 57);
            	this.labelPosition.Name = "labelPosition";
            	this.labelPosition.Size = new System.Drawing.Size(54, 14);
            	this.labelPosition.TabIndex = 19;
            	this.labelPosition.Text = "Posición";
            	// 
            	// labelName
            	// 
            	this.labelName.AutoSize = true;
            	this.labelName.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            	this.labelName.ForeColor = System.Drawing.Color.Blue;
            	this.labelName.Location = new System.Drawing.Point(12, 19);
            	this.labelName.Name = "labelName";
            	this.labelName.Size = new System.Drawing.Size(51, 14);
            	this.labelName.TabIndex = 18;
            	this.labelName.Text = "Nombre";
            	// 
            	// routeComments
            	// 
            	this.routeComments.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            	this.routeComments.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            	this.routeComments.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            	this.routeComments.Location = new System.Drawing.Point(16, 74);
            	this.routeComments.Multiline = true;
            	this.routeComments.Name = "routeComments";
            	this.routeComments.Size = new System.Drawing.Size(302, 36);
            	this.routeComments.TabIndex = 17;
            	// 
            	// labelComments
            	// 
            	this.labelComments.AutoSize = true;
            	this.labelComments.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            	this.labelComments.ForeColor = System.Drawing.Color.Blue;
            	this.labelComments.Location = new System.Drawing.Point(13, 56);
            	this.labelComments.Name = "labelComments";
            	this.labelComments.Size = new System.Drawing.Size(166, 15);
            	this.labelComments.TabIndex = 16;
            	this.labelComments.Text = "Registro de observación:";
            	// 
            	// labelAuthor
            	// 
            	this.labelAuthor.AutoSize = true;
            	this.labelAuthor.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            	this.labelAuthor.ForeColor = System.Drawing.Color.Blue;
            	this.labelAuthor.Location = new System.Drawing.Point(13, 38);
            	this.labelAuthor.Name = "labelAuthor";
            	this.labelAuthor.Size = new System.Drawing.Size(40, 15);
            	this.labelAuthor.TabIndex = 15;
            	this.labelAuthor.Text = "Autor";
            	// 
            	// tableLayoutPanel1
            	// 
            	this.tableLayoutPanel1.ColumnCount = 3;
            	this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            	this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            	this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            	this.tableLayoutPanel1.Controls.Add(this.buttonPrevious, 0, 0);
            	this.tableLayoutPanel1.Controls.Add(this.buttonNext, 2, 0);
            	this.tableLayoutPanel1.Controls.Add(this.buttonHome, 1, 0);
            	this.tableLayoutPanel1.Enabled = false;
            	this.tableLayoutPanel1.Location = new System.Drawing.Point(268, 10);
            	this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            	this.tableLayoutPanel1.RowCount = 1;
            	this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            	this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            	this.tableLayoutPanel1.Size = new System.Drawing.Size(160, 40);
            	this.tableLayoutPanel1.TabIndex = 12;
            	// 
            	// buttonPrevious
            	// 
            	this.buttonPrevious.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            	            | System.Windows.Forms.AnchorStyles.Left) 
            	            | System.Windows.Forms.AnchorStyles.Right)));
            	this.buttonPrevious.Cursor = System.Windows.Forms.Cursors.Hand;
            	this.buttonPrevious.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            	this.buttonPrevious.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            	this.buttonPrevious.Image = ((System.Drawing.Image)(resources.GetObject("buttonPrevious.Image")));
            	this.buttonPrevious.Location = new System.Drawing.Point(3, 3);
            	this.buttonPrevious.Name = "buttonPrevious";
            	this.buttonPrevious.Size = new System.Drawing.Size(47, 34);
            	this.buttonPrevious.TabIndex = 0;
            	this.buttonPrevious.UseVisualStyleBackColor = true;
            	this.buttonPrevious.Click += new System.EventHandler(this.buttonPrevious_Click);
            	// 
            	// buttonNext
            	// 
            	this.buttonNext.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            	            | System.Windows.Forms.AnchorStyles.Left) 
            	            | System.Windows.Forms.AnchorStyles.Right)));
            	this.buttonNext.Cursor = System.Windows.Forms.Cursors.Hand;
            	this.buttonNext.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            	this.buttonNext.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            	this.buttonNext.Image = ((System.Drawing.Image)(resources.GetObject("buttonNext.Image")));
            	this.buttonNext.Location = new System.Drawing.Point(109, 3);
            	this.buttonNext.Name = "buttonNext";
            	this.buttonNext.Size = new System.Drawing.Size(48, 34);
            	this.buttonNext.TabIndex = 2;
            	this.buttonNext.UseVisualStyleBackColor = true;
            	this.buttonNext.Click += new System.EventHandler(this.buttonNext_Click);
            	// 
            	// buttonHome
            	// 
            	this.buttonHome.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            	            | System.Windows.Forms.AnchorStyles.Left) 
            	            | System.Windows.Forms.AnchorStyles.Right)));
            	this.buttonHome.Cursor = System.Windows.Forms.Cursors.Hand;
            	this.buttonHome.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            	this.buttonHome.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            	this.buttonHome.Image = ((System.Drawing.Image)(resources.GetObject("buttonHome.Image")));
            	this.buttonHome.Location = new System.Drawing.Point(56, 3);
            	this.buttonHome.Name = "buttonHome";
            	this.buttonHome.Size = new System.Drawing.Size(47, 34);
            	this.buttonHome.TabIndex = 1;
            	this.buttonHome.UseVisualStyleBackColor = true;
            	this.buttonHome.Click += new System.EventHandler(this.buttonHome_Click);
            	// 
            	// addPlan
            	// 
            	this.addPlan.Cursor = System.Windows.Forms.Cursors.Hand;
            	this.addPlan.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            	this.addPlan.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            	this.addPlan.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            	this.addPlan.Image = ((System.Drawing.Image)(resources.GetObject("addPlan.Image")));
            	this.addPlan.Location = new System.Drawing.Point(9, 104);
            	this.addPlan.Name = "addPlan";
            	this.addPlan.Size = new System.Drawing.Size(178, 26);
            	this.addPlan.TabIndex = 32;
            	this.addPlan.Text = "Gestionar planificaciones";
            	this.addPlan.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            	this.addPlan.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            	this.addPlan.UseVisualStyleBackColor = true;
            	this.addPlan.Click += new System.EventHandler(this.addPlan_Click);
            	// 
            	// loadPath
            	// 
            	this.loadPath.Cursor = System.Windows.Forms.Cursors.Hand;
            	this.loadPath.Enabled = false;
            	this.loadPath.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            	this.loadPath.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            	this.loadPath.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            	this.loadPath.Image = ((System.Drawing.Image)(resources.GetObject("loadPath.Image")));
            	this.loadPath.Location = new System.Drawing.Point(9, 72);
            	this.loadPath.Name = "loadPath";
            	this.loadPath.Size = new System.Drawing.Size(178, 26);
            	this.loadPath.TabIndex = 12;
            	this.loadPath.Text = "Seleccionar planificación";
            	this.loadPath.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            	this.loadPath.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            	this.loadPath.UseVisualStyleBackColor = true;
            	this.loadPath.Click += new System.EventHandler(this.loadPath_Click);
            	// 
            	// UCGoto
            	// 
            	this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            	this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            	this.Controls.Add(this.pathRecorridos);
            	this.Controls.Add(this.objectInto);
            	this.Controls.Add(this.searchBox);
            	this.Name = "UCGoto";
            	this.Size = new System.Drawing.Size(650, 576);
            	this.Load += new System.EventHandler(this.UCGoto_Load);
            	this.searchBox.ResumeLayout(false);
            	this.searchBox.PerformLayout();
            	this.objectInto.ResumeLayout(false);
            	this.objectInto.PerformLayout();
            	((System.ComponentModel.ISupportInitialize)(this.objectImage)).EndInit();
            	this.pathRecorridos.ResumeLayout(false);
            	this.groupBoxRType.ResumeLayout(false);
            	this.groupBoxRType.PerformLayout();
            	this.groupPlanified.ResumeLayout(false);
            	this.groupPlanified.PerformLayout();
            	this.tableLayoutPanel1.ResumeLayout(false);
            	this.ResumeLayout(false);
            }
            #endregion
        }
    }
}
