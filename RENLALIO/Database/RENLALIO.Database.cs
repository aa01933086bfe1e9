/*
 * Stores and reads observing data in an embedded Firebird database: sky objects with their
 * magnitudes and types, observing routes, solar-system orbital elements, telescopes, cameras,
 * sites and user catalogues. Most public methods follow the same cycle. DBOpen puts a new unpooled
 * connection into fc, one or more commands run, and DBClose disposes it again, with every outcome
 * returned as an eStatusDB value instead of an exception. Coordinates read from the tables are
 * precessed with the shared CoordsTime instance to the date from coord.JulianDay(). Solar-system
 * rows are turned into ephemerides by Ephemerids using the Observatory property. filterString
 * persists between calls and is appended to several object searches until setFilterString changes
 * it.
 */
using System;
using System.Data;				//Comentar para la distribución
using System.Data.Common;		//Comentar para la distribución
using System.Windows.Forms;
using System.Collections;

using FirebirdSql.Data.FirebirdClient;

using RENLALIO.ValsaRio.Astro;
using RENLALIO.Database.Interfaces;

using Ephemerids;			//Comentar para la distribución


namespace RENLALIO.Database
{
	/// <summary>
	/// Summary description for eqDatabase.
	/// </summary>
	public class eqDatabase : DatabaseInterface
	{
		/// <summary>
		/// Julian day of the J2000.0 standard epoch. getFigures and both getStars overloads precess
		/// stored AR/DC from this date, whereas the object lookups take the start epoch from each
		/// row's Epoca column.
		/// </summary>
		private const double jd2000 = 2451545;

		#region Variables privadas
		/// <summary>
		/// Path of the database file as given to the constructor; DBOpen swaps backslashes for the
		/// platform directory separator before using it.
		/// </summary>
		private string connectionstring;
		/// <summary>
		/// Connection of the operation in progress. It is null between operations because DBClose
		/// disposes and clears it, so isConnected reads false and the next DBOpen builds a new one.
		/// </summary>
		private FbConnection fc;
		/// <summary>
		/// Shared helper for Julian days and precession, created once in the constructor and used
		/// by every method that returns coordinates or ephemerides.
		/// </summary>
		private CoordsTime coord;
		/// <summary>
		/// Handed to each Ephemerids instance before a comet or asteroid calculation; it stays null
		/// until a caller assigns the Observatory property.
		/// </summary>
		private ObservatoryLocation observatory;
		public ObservatoryLocation Observatory
		{
			get{ return observatory;}
			set{ observatory = value;}
		}
		/// <summary>
		/// Raw SQL appended after the WHERE clause of getObjectInfo and both name-prefix searches.
		/// Empty means no extra condition, so a non-empty value must begin with its own connector
		/// such as AND to keep the statement valid.
		/// </summary>
		private string filterString="";

		#endregion
		/// <summary>
		/// Probes connectivity once by opening and immediately closing a connection, and reports
		/// Success or ConectionError through status. The object is built either way, so callers
		/// must check status. On failure DBOpen has already shown a message box.
		/// </summary>
		public eqDatabase(string connectString, ref eStatusDB status)
		{
			coord = new CoordsTime();

			connectionstring = connectString;
			if(DBOpen())
			{
				DBClose();
				status = eStatusDB.Success;
				return;
			}
			else
			{
				status = eStatusDB.ConectionError;
				Console.WriteLine(	"FirebirdDriver: Error al " +
					"intentar conectar con el motor Firebird.");
			}
		}
		
		#region Implementación de BD

		/// <summary>
		/// True only while fc exists and its state is neither Closed nor Broken, so Open,
		/// Connecting, Executing and Fetching all count as connected.
		/// </summary>
		private bool isConnected
		{
			get
			{
				return (fc!=null && (fc!=null && fc.State != ConnectionState.Closed && fc.State != ConnectionState.Broken));
			}
		}

		/// <summary>
		/// Opens a connection only when none is live, then reports whether one is live, so a method
		/// called from inside another reuses the open connection instead of opening a second.
		/// Failures are not thrown: the exception text is shown in a modal MessageBox, which blocks
		/// until dismissed, and false comes back; callers turn that into ConectionError.
		/// </summary>
		private bool DBOpen()
		{
			if(!isConnected)
			{
				try
				{
					// With the embedded server type the engine opens the file in-process, so
					// DataSource is nominal and Database carries the file path. Charset NONE
					// passes strings through without character-set conversion.
					FbConnectionStringBuilder fbc = new FbConnectionStringBuilder();
					fbc.DataSource = "localhost";
					fbc.ServerType = FbServerType.Embedded;
					// On Windows the separator is already a backslash and Replace changes nothing;
					// elsewhere "db\\objects.fdb" becomes "db/objects.fdb".
					fbc.Database = this.connectionstring.Replace('\\', System.IO.Path.DirectorySeparatorChar);
					fbc.Charset = "NONE";
					fbc.UserID = "SYSDBA";
					fbc.Password = "masterkey";
					// Unpooled: pooled attachments are released on pool threads, where Firebird 3.0.11 can spin (its bug #8416).
					fbc.Pooling = false;
	
					fc = new FbConnection();
					fc.ConnectionString = fbc.ConnectionString;
					fc.Open();
				}
				catch(Exception ex)
				{
					string except= ex.Message;
					MessageBox.Show(except);
				}
			}
			return isConnected;
		}

		/// <summary>
		/// Closes, disposes and nulls fc, then clears every provider pool. Exceptions are
		/// swallowed, so a call while fc is already null stops at fc.Close without effect and skips
		/// the pool clearing. Several methods rely on that when they call it twice.
		/// </summary>
		private void DBClose()
		{
			try
			{
				fc.Close(); 
				fc.Dispose();
				fc = null;
				FbConnection.ClearAllPools();
			}
			catch
			{}
		}

		/// <summary>
		/// Closes and drops fc without Dispose or pool clearing. When fc is already null, as it is
		/// after any method that ended with DBClose, the call throws inside the try and returns
		/// QueryError.
		/// </summary>
		public eStatusDB Disconnect()
		{
			try
			{
				fc.Close();
				fc = null;
				return eStatusDB.Success;
			}
			catch(Exception e)
			{
				return eStatusDB.QueryError;
			}
		}

		/// <summary>
		/// Reads MetaInfo.version. With several rows the last non-null value wins, a null value
		/// leaves dbVersion as passed in, and zero rows gives ValueNotFound. Both the success path
		/// and the failure path close the connection.
		/// </summary>
		public eStatusDB getMetaVersion(ref double dbVersion)
		{
			if (!DBOpen()) return eStatusDB.ConectionError;

			try
			{
				int items = 0;
				IDbCommand cm = fc.CreateCommand();

				cm.CommandText = "SELECT version from MetaInfo";
				IDataReader rm = cm.ExecuteReader();
				while(rm.Read())
				{
					items = items + 1;
					if (rm[0] != DBNull.Value)
					{
						dbVersion = rm.GetDouble(0);
					}
				}
				cm.Dispose();
				DBClose();

				if (items == 0) return eStatusDB.ValueNotFound;
				return eStatusDB.Success;
			}
			catch(Exception e)
			{
                DBClose();
				return eStatusDB.QueryError;
			}
		}
		
        /// <summary>
        /// count(*) without GROUP BY always yields exactly one row, so ValueNotFound cannot arise
        /// here; an empty objetos table gives dbObjects 0 with Success.
        /// </summary>
        public eStatusDB getMetaObjects(ref int dbObjects)
		{
			if (!DBOpen()) return eStatusDB.ConectionError;

			try
			{
				int items = 0;
				IDbCommand cm = fc.CreateCommand();

				cm.CommandText = "SELECT count(*) from objetos";
				IDataReader rm = cm.ExecuteReader();
				while(rm.Read())
				{
					items = items + 1;
					if (rm[0] != DBNull.Value)
					{
						dbObjects = rm.GetInt32(0);
					}
				}
				cm.Dispose();
				DBClose();

				if (items == 0) return eStatusDB.ValueNotFound;
				return eStatusDB.Success;
			}
			catch(Exception e)
			{
                DBClose();
				return eStatusDB.QueryError;
			}
		}

		
		/// <summary>
		/// Stores the raw valorClave for the key/place pair, last row winning. The value is not
		/// tested for DBNull, so keyValue can come back as DBNull.Value. The status is Success even
		/// when no row matches, in which case keyValue keeps its incoming value.
		/// </summary>
		public eStatusDB getKeyValueByPlace(string keyName, string placeName, ref object keyValue)
		{
			if (!DBOpen()) return eStatusDB.ConectionError;
			
			try
			{
				IDbCommand cgkvbn = fc.CreateCommand();
				cgkvbn.CommandText = "SELECT valorClave from ClavesLugares where nombreClave='" + escape(keyName) + "' AND nombreLugar='"+ escape(placeName) +"'";
				IDataReader rgkvbn = cgkvbn.ExecuteReader();

				while(rgkvbn.Read())
				{
					object iKeyValue = rgkvbn.GetValue(0);
					keyValue = iKeyValue;
				}
				cgkvbn.Dispose();
				DBClose();
				return eStatusDB.Success;
			}
			catch(Exception e)
			{
				return eStatusDB.QueryError;
			}
		}
		
		/// <summary>
		/// Matches objectName as a case-insensitive substring of either the catalogue name or the
		/// common name. Each matching row overwrites AR and DC after being precessed from its own
		/// Epoca to the current date. With several matches the row the engine returns last decides.
		/// </summary>
		public eStatusDB getObjectCoordinates(string objectName, ref double AR, ref double DC)
		{
			if (!DBOpen()) return eStatusDB.ConectionError;

			double epoch = 2000;
			
			try
			{
				int items = 0;
				IDbCommand cgo = fc.CreateCommand();
				// Because of the surrounding % wildcards, "m3" matches "M3" and also "M31" and
				// "M33". The query has no ORDER BY, so which of them lands in AR/DC is up to the
				// engine.
				cgo.CommandText =	"SELECT AR,DC,Epoca from Objetos where lower(nombreObjeto) like lower('%" + escape(objectName) +"%') OR lower(nombreComunObjeto) like lower('%" + escape(objectName) +"%')";
				IDataReader rgo = cgo.ExecuteReader();
				while(rgo.Read())
				{
					items = items + 1;
					AR = (double) rgo.GetDouble(0);
					DC = (double) rgo.GetDouble(1);
					epoch = (double) rgo.GetDouble(2);

					// The epoch is truncated to an int year: 2000.0 gives JulianDay(1,1,2000,12)
					// and 1950.5 becomes 1950. Precession reads AR/DC and writes the result back
					// into the same ref variables.
					double jde = coord.JulianDay(1,1,(int)epoch,12);
					coord.Precession(jde, coord.JulianDay(),AR,DC, ref AR, ref DC);
				}
				cgo.Dispose();
				DBClose();
				if (items==0) return eStatusDB.ValueNotFound;
				return eStatusDB.Success;
			}
			catch(Exception e)
			{
                DBClose();
				return eStatusDB.QueryError;
			}
		}

		/// <summary>
		/// Fills the ref outputs from the last matching Objetos row, then uses the resulting name
		/// for two further queries on the same open connection, one for the magnitude and one for
		/// the object type. nTuples reports how many rows matched, so callers can spot ambiguous
		/// searches. magnitude must be a non-null array of at least one element, because
		/// magnitude[0] is written.
		/// </summary>
		public eStatusDB getObjectInfo(string objectSearched, ref string name, ref string commonName,
			ref double AR, ref double DC, ref int sizeX, ref int sizeY, ref double distance,
			ref int nVisit, ref string aditionalInfo, ref double[] magnitude,  ref string[] catalogs,
			ref string objectType, ref string constellation, ref int nTuples, bool likeSearch)
		{
			if (!DBOpen()) return eStatusDB.ConectionError;
			double epoch = 2000;
			try
			{
				int items = 0;
				IDbCommand cgoi = fc.CreateCommand();
				
				// likeSearch gives a substring match on either name plus filterString. Otherwise
				// the match is exact and case-insensitive, with an extra alternative that compares
				// nombreObjeto with the search text stripped of spaces, so "M 31" adds OR
				// lower(nombreObjeto)=lower('M31') and finds "M31".
				if (likeSearch)
				{
					cgoi.CommandText =	"SELECT * from Objetos where lower(nombreObjeto) like lower('%"
						+ escape(objectSearched) + "%') OR lower(nombreComunObjeto) like lower('%"
						+ escape(objectSearched) + "%')"+filterString;
				}
				else
				{
					string objectNameWithoutSpaces = "OR lower(nombreObjeto)=lower('"+escape(objectSearched.Replace(" ",""))+"')";
					cgoi.CommandText =	"SELECT * from Objetos where lower(nombreObjeto)=lower('"
						+ escape(objectSearched) + "') OR lower(nombreComunObjeto)= lower('"
						+ escape(objectSearched) + "')"+objectNameWithoutSpaces+filterString;
				}

				Console.WriteLine(cgoi.CommandText);
				IDataReader rgoi = cgoi.ExecuteReader();
				
				while(rgoi.Read())
				{
					items = items + 1;
					// Nulls are tested by column name but values are read by position, which
					// relies on SELECT * returning nombreObjeto 0, nombreComunObjeto 1, AR 2, DC
					// 3, Epoca 4, tamanoAparenteX 5, tamanoAparenteY 6, distanciaTierra 7,
					// nVisitas 8 and informacionAdicional 9. Reordering the table's columns would
					// shift these reads. Null strings become "--", and null numbers leave the
					// incoming ref values untouched.
					if (rgoi["nombreObjeto"] != DBNull.Value)
					{
						name = rgoi.GetString(0).TrimEnd();		
					}
					else
					{
						name = "--";
					}
					if (rgoi["nombreComunObjeto"] != DBNull.Value)
					{
						commonName = rgoi.GetString(1).TrimEnd();		
					}
					else
					{
						commonName = "--";
					}
					if (rgoi["AR"] != DBNull.Value)
					{
						AR = (double) rgoi.GetDouble(2);
					}
					if (rgoi["DC"] != DBNull.Value)
					{
						DC = (double) rgoi.GetDouble(3);
					}
					if (rgoi["Epoca"] != DBNull.Value)
					{
						epoch = (double) rgoi.GetDouble(4);
					}
					if (rgoi["tamanoAparenteX"] != DBNull.Value)
					{
						sizeX = rgoi.GetInt32(5);
					}
					if (rgoi["tamanoAparenteY"] != DBNull.Value)
					{
						sizeY = rgoi.GetInt32(6);
					}
					if (rgoi["distanciaTierra"] != DBNull.Value)
					{
						distance = (double) rgoi.GetDouble(7);
					}
					if (rgoi["nVisitas"] != DBNull.Value)
					{
						nVisit = rgoi.GetInt32(8);
					}
					if (rgoi["informacionAdicional"] != DBNull.Value)
					{
						aditionalInfo = rgoi.GetString(9);
					}
					else
					{
						aditionalInfo = "--";
					}
					// Constellation is read by name rather than position, and a null value reports
					// "Desconocida".
					if(rgoi["nombreConstelacion"]!=DBNull.Value)
					{
						constellation=rgoi["nombreConstelacion"].ToString().TrimEnd();
					}
					else
					{
						constellation="Desconocida";
					}

					// Runs once per row with that row's epoch, which defaults to 2000 when Epoca
					// is null, so every match is precessed to the current date before the next one
					// overwrites it.
					double jde = coord.JulianDay(1,1,(int)epoch,12);
					coord.Precession(jde, coord.JulianDay(),AR,DC, ref AR, ref DC);

				}
				// Both follow-up lookups use the name of the last row read, compared exactly and
				// case-insensitively. When Magnitudes holds two rows for the object, as
				// setObjectInfo writes for differing minimum and maximum, whichever the engine
				// returns last ends up in magnitude[0].
				nTuples = items;
				//busqueda de la magnitud
				if(items > 0)
				{
					IDbCommand cgoi1 = fc.CreateCommand();
					cgoi1.CommandText = "SELECT Magnitud from Magnitudes where lower(nombreObjeto)=lower('" + escape(name) + "')";
					IDataReader rgoi1 = cgoi1.ExecuteReader();
					while(rgoi1.Read())
					{
						if(rgoi1["Magnitud"] != DBNull.Value)
						{
							magnitude[0] = rgoi1.GetDouble(0);
						}
					}
					cgoi1.Dispose();
				}
				//Busqueda del tipo del objeto
				if(items > 0)
				{
					IDbCommand cgoi2 = fc.CreateCommand();
					cgoi2.CommandText = "SELECT nombreTipo  from ObjetoDeTipo  where lower(nombreObjeto)=lower('" + escape(name) + "')";
					IDataReader rgoi2 = cgoi2.ExecuteReader();
					while(rgoi2.Read())
					{
						if(rgoi2["nombreTipo"] != DBNull.Value)
						{
							objectType = rgoi2.GetString(0).TrimEnd();
						}
					}
					cgoi2.Dispose();
				}
				cgoi.Dispose();
				DBClose();
				if (items == 0) return eStatusDB.ValueNotFound;
				return eStatusDB.Success;
			}
			catch(Exception e)
			{
                DBClose();
				return eStatusDB.QueryError;
			}
		}

		/// <summary>
		/// Exact, case-sensitive match on nombreObjeto in ObjetosObjetos. A null separation is
		/// reported as 0.0 rather than left unchanged, and with several related rows the last one
		/// wins.
		/// </summary>
		public eStatusDB getDoubleStarSeparation(string doubleStarName, ref double separation)
		{
			if (!DBOpen()) return eStatusDB.ConectionError;

			try
			{
				int items = 0;
				IDbCommand cgds = fc.CreateCommand();
				cgds.CommandText = "SELECT separacionAngular from ObjetosObjetos WHERE nombreObjeto='" + escape(doubleStarName) + "'";
				Console.WriteLine(cgds.CommandText);
				IDataReader rgds = cgds.ExecuteReader();
				while(rgds.Read())
				{
					items = items + 1;
					if (rgds["separacionAngular"] != DBNull.Value)
					{
						separation = rgds.GetDouble(0);
					}
					else
					{
						separation = 0.0;
					}
				}
				cgds.Dispose();
				DBClose();
				if (items == 0) return eStatusDB.ValueNotFound;
				return eStatusDB.Success;
			}
			catch(Exception e)
			{
                DBClose();
				return eStatusDB.QueryError;
			}
		}
	
		/// <summary>
		/// Read, increment, write back. The status of the read is ignored, so an unknown object
		/// gets nVisits 1 in an UPDATE that matches no row, and genericInsert reports QueryError.
		/// The read closes its connection and genericInsert opens a fresh one.
		/// </summary>
		public eStatusDB newVisitOfObject(string objectName)
		{
			if (!DBOpen()) return eStatusDB.ConectionError;

			int nVisits = 0;
			getVisitOfObject(objectName, ref nVisits);
			nVisits++;

			string sqlInsert = "UPDATE Objetos SET nVisitas='" + nVisits + "' WHERE nombreObjeto='" + escape(objectName) + "'";

			return genericInsert(sqlInsert);
		}

		/// <summary>
		/// A null nVisitas reads as 0, while a missing object returns ValueNotFound and leaves
		/// nVisits as passed in.
		/// </summary>
		public eStatusDB getVisitOfObject(string objectName, ref int nVisits)
		{
			if (!DBOpen()) return eStatusDB.ConectionError;

			try
			{
				int items = 0;
				IDbCommand cgvo = fc.CreateCommand();
				cgvo.CommandText = "SELECT nVisitas from Objetos WHERE nombreObjeto='" + escape(objectName) + "'";
				Console.WriteLine(cgvo.CommandText);
				IDataReader rgvo = cgvo.ExecuteReader();
				while(rgvo.Read())
				{
					items = items + 1;
					if (rgvo["nVisitas"] != DBNull.Value)
					{
						nVisits = rgvo.GetInt32(0);
					}
					else
					{
						nVisits = 0;
					}
				}
				cgvo.Dispose();
				DBClose();
				if (items == 0) return eStatusDB.ValueNotFound;
				return eStatusDB.Success;
			}
			catch(Exception e)
			{
                DBClose();
				return eStatusDB.QueryError;
			}
		}

        #region Origin
        /// <summary>
        /// Defaults searchCommon to true, so a hit found only through the common name returns that
        /// common name.
        /// </summary>
        public eStatusDB getObjectNameLikeByName(string objectSearched, ref string name)
        {
            return getObjectNameLikeByNameGeneral(objectSearched, ref name, true);
        }

        public eStatusDB getObjectNameLikeByName(string objectSearched, ref string name, bool searchCommon)
        {
            return getObjectNameLikeByNameGeneral(objectSearched, ref name, searchCommon);
        }

        /// <summary>
        /// Prefix search on the catalogue name first, ordered by nVisitas ascending, so the row
        /// read last, which is the one kept in name, has the most visits. Only when nothing matches
        /// is the common name searched. That pass returns the common name itself or the object's
        /// catalogue name, depending on searchCommon. Example: for "andr" with no catalogue name
        /// starting that way but a common name "Andromeda Galaxy", name becomes "Andromeda Galaxy"
        /// when searchCommon is true, or that row's nombreObjeto when it is false.
        /// </summary>
        private eStatusDB getObjectNameLikeByNameGeneral(string objectSearched, ref string name, bool searchCommon)
		{
			if (!DBOpen()) return eStatusDB.ConectionError;

			try
			{
				int items = 0;
				IDbCommand cgoi = fc.CreateCommand();
				// filterString must come before ORDER BY, which is why it is spliced between the
				// WHERE condition and the sort clause.
				cgoi.CommandText =	"SELECT nombreObjeto from Objetos where lower(nombreObjeto) like lower('" + escape(objectSearched) + "%')" + filterString+
                    " ORDER BY nVisitas";
				Console.WriteLine(cgoi.CommandText);
				IDataReader rgoi = cgoi.ExecuteReader();
				
				while(rgoi.Read())
				{
					items = items + 1;
					if (rgoi["nombreObjeto"] != DBNull.Value)
					{
						name = rgoi.GetString(0).TrimEnd();
					}
				}
				cgoi.Dispose();
				if(items==0)
				{
					//Si no ha encontrado por nombreNormal, buscará por nombreComún
					IDbCommand cgoi2 = fc.CreateCommand();
                    if(searchCommon)
                    {
                        cgoi2.CommandText = "SELECT nombreComunObjeto from Objetos where lower(nombreComunObjeto) like lower('" + escape(objectSearched) + "%')" + filterString;
                    }
                    else
                    {
                        cgoi2.CommandText = "SELECT nombreObjeto from Objetos where lower(nombreComunObjeto) like lower('" + escape(objectSearched) + "%')" + filterString;
                    }
					Console.WriteLine(cgoi2.CommandText);
					IDataReader rgoi2 = cgoi2.ExecuteReader();				
					while(rgoi2.Read())
					{
						items = items + 1;
                        
                        if (searchCommon)
                        {
                            if (rgoi2["nombreComunObjeto"] != DBNull.Value)
                            {
                                name = rgoi2.GetString(0).TrimEnd();
                            }
                        }
                        else if (rgoi2["nombreObjeto"] != DBNull.Value)
                        {
                            name = rgoi2.GetString(0).TrimEnd();
                        }
					}
					cgoi2.Dispose();
				}
				
				DBClose();
				if (items == 0) return eStatusDB.ValueNotFound;
				return eStatusDB.Success;
			}
			catch(Exception e)
			{
                DBClose();
				return eStatusDB.QueryError;
			}		
		}
		#endregion

		/// <summary>
		/// Same two-stage prefix search as the single-name version, but every match is appended to
		/// returnList, most visited first through DESC. The caller must supply a non-null list; it
		/// is never cleared, so earlier contents remain ahead of the new names.
		/// </summary>
		public eStatusDB getObjectNameLikeList(string objectSearched, ref IList returnList)
		{
			if (!DBOpen()) return eStatusDB.ConectionError;

			try
			{
				int items = 0;
				IDbCommand cgoi = fc.CreateCommand();
				cgoi.CommandText =	"SELECT nombreObjeto from Objetos where lower(nombreObjeto) like lower('" + escape(objectSearched) + "%')" +
                    filterString + " ORDER BY nVisitas DESC";
				Console.WriteLine(cgoi.CommandText);
				IDataReader rgoi = cgoi.ExecuteReader();
				
				while(rgoi.Read())
				{
					items = items + 1;
					if (rgoi["nombreObjeto"] != DBNull.Value)
					{
						returnList.Add (rgoi.GetString(0).TrimEnd());
					}
					Console.WriteLine("leyendo datos...");
				}
				cgoi.Dispose();
				
				if (items==0) 
				{
					IDbCommand cgoi2 = fc.CreateCommand();
					cgoi2.CommandText =	"SELECT nombreComunObjeto from Objetos where lower(nombreComunObjeto) like lower('" + escape(objectSearched) + "%')" + filterString;
					Console.WriteLine(cgoi2.CommandText);
					IDataReader rgoi2 = cgoi2.ExecuteReader();
					while(rgoi2.Read())
					{
						items = items + 1;
						if (rgoi2["nombreComunObjeto"] != DBNull.Value)
						{
							returnList.Add (rgoi2.GetString(0).TrimEnd());
						}
						Console.WriteLine("leyendo datos...");
					}
					cgoi2.Dispose();
					// With rows from the fallback this branch closes and returns Success at once.
					// Otherwise it falls through to the shared DBClose, which ignores the already
					// closed connection, and ValueNotFound is returned.
					DBClose();
					if(items>0)
					{
						return eStatusDB.Success;
					}
				}
				DBClose();
				if (items == 0) return eStatusDB.ValueNotFound;
				return eStatusDB.Success;
			}
			catch(Exception e)
			{
                DBClose();
				return eStatusDB.QueryError;
			}		
		}

		/// <summary>
		/// Appends constellation names in alphabetical order, trimmed of trailing blanks; an empty
		/// table gives ValueNotFound.
		/// </summary>
		public eStatusDB getConstList(ref IList returnList)
		{
			if (!DBOpen()) return eStatusDB.ConectionError;
			
			try
			{
				int items = 0;
				IDbCommand cgoi = fc.CreateCommand();
				cgoi.CommandText =	"SELECT nombreConstelacion  from Constelaciones ORDER BY nombreConstelacion";
				Console.WriteLine(cgoi.CommandText);
				IDataReader rgoi = cgoi.ExecuteReader();
				while(rgoi.Read())
				{
					items = items + 1;
					if (rgoi["nombreConstelacion"] != DBNull.Value)
					{
						returnList.Add (rgoi.GetString(0).TrimEnd());
					}
				}
				cgoi.Dispose();
				DBClose();
				if (items == 0) return eStatusDB.ValueNotFound;
				return eStatusDB.Success;
			}
			catch(Exception e)
			{
                DBClose();
				return eStatusDB.QueryError;
			}		
		}

		/// <summary>
		/// Returns every catalogue; the overload taking a flag can restrict the list to user-owned
		/// ones.
		/// </summary>
		public eStatusDB getCatalogList(ref IList returnList)
		{
			return getCatalogListGeneral(ref returnList, false);
		}

		public eStatusDB getCatalogList(ref IList returnList, bool onlyUserCatalogs)
		{
			return getCatalogListGeneral(ref returnList, onlyUserCatalogs);
		}

		/// <summary>
		/// When onlyUserCatalogs is set, only rows whose propietario is 'user' are listed, which is
		/// the marker addUserCatalog writes.
		/// </summary>
		private eStatusDB getCatalogListGeneral(ref IList returnList, bool onlyUserCatalogs)
		{
			if (!DBOpen()) return eStatusDB.ConectionError;
			
			try
			{
				int items = 0;
				IDbCommand cgo = fc.CreateCommand();

				if(onlyUserCatalogs)
				{
					cgo.CommandText = "SELECT nombreCatalogo from Catalogos WHERE propietario='user' ORDER BY nombreCatalogo";
				}
				else
				{
					cgo.CommandText = "SELECT nombreCatalogo from Catalogos ORDER BY nombreCatalogo";
				}
				Console.WriteLine(cgo.CommandText);
				IDataReader rgoi = cgo.ExecuteReader();
				while(rgoi.Read())
				{
					items = items + 1;
					if (rgoi["nombreCatalogo"] != DBNull.Value)
					{
					     returnList.Add (rgoi.GetString(0).TrimEnd());
					}
				}
				cgo.Dispose();
				DBClose();
				if (items == 0) return eStatusDB.ValueNotFound;
				return eStatusDB.Success;
			}
			catch(Exception e)
			{
                DBClose();
				return eStatusDB.QueryError;
			}		
		}

		public eStatusDB getTypeObjectList(ref IList returnList)
		{
			if (!DBOpen()) return eStatusDB.ConectionError;

			try
			{
				int items = 0;
				IDbCommand cgoi = fc.CreateCommand();
				// GROUP BY collapses duplicate type names so each appears once; no ORDER BY is
				// given, so the order is whatever the engine yields.
				cgoi.CommandText =	"SELECT nombreTipo from Tipos GROUP BY nombreTipo";
				Console.WriteLine(cgoi.CommandText);
				IDataReader rgoi = cgoi.ExecuteReader();
				while(rgoi.Read())
				{
					items = items + 1;
					if (rgoi["nombreTipo"] != DBNull.Value)
					{
						returnList.Add (rgoi.GetString(0).TrimEnd());
					}
					Console.WriteLine("leyendo datos...");
				}
				cgoi.Dispose();
				DBClose();
				if (items == 0) return eStatusDB.ValueNotFound;
				return eStatusDB.Success;
			}
			catch(Exception e)
			{
                DBClose();
				return eStatusDB.QueryError;
			}		
		}
		
		public string getFilterString()
		{
			return filterString;
		}

		/// <summary>
		/// The value is stored as given and later appended into SQL without passing through escape.
		/// </summary>
		public void setFilterString(string filterString)
		{
			this.filterString=filterString;
		}

		/// <summary>
		/// The creation date is written as month/day/year text with no zero padding and inserted as
		/// a string literal, so the engine must be able to parse that form for fechaCreacion. Zero
		/// affected rows maps to QueryError.
		/// </summary>
		public eStatusDB addRoute(string routeName, string creatorName, string aditionalInfo)
		{
			if (!DBOpen()) return eStatusDB.ConectionError;

			try
			{
				string actualDate = "" + System.DateTime.Today.Month + "/" + System.DateTime.Today.Day + "/" + System.DateTime.Today.Year;
				
				IDbCommand cisr = fc.CreateCommand();
				cisr.CommandText = "INSERT INTO Recorridos(nombreRecorrido, creador, fechaCreacion, informacionAdicional ) " + 
					"values('" + escape(routeName) + "','" + escape(creatorName) + "','" + actualDate + "','" + escape(aditionalInfo) + "')";
				Console.WriteLine(cisr.CommandText);
				int result = cisr.ExecuteNonQuery();
				cisr.Dispose();
				DBClose();
				
				if(result==0) return eStatusDB.QueryError;
				return eStatusDB.Success;
			}
			catch(Exception e)
			{
                DBClose();
				return eStatusDB.QueryError;
			}
		}

		/// <summary>
		/// A route that does not exist deletes 0 rows and returns QueryError, not ValueNotFound.
		/// Many of the write methods below treat a zero row count from ExecuteNonQuery the same
		/// way.
		/// </summary>
		public eStatusDB delRoute(string routeName)
		{
			if (!DBOpen()) return eStatusDB.ConectionError;

			try
			{
				IDbCommand cdar = fc.CreateCommand();
				cdar.CommandText = "DELETE FROM Recorridos WHERE nombreRecorrido='" + escape(routeName) + "'";
				Console.WriteLine(cdar.CommandText);
				int result = cdar.ExecuteNonQuery();
				cdar.Dispose();
				DBClose();
				
				if(result==0) return eStatusDB.QueryError;
				return eStatusDB.Success;
			}
			catch(Exception e)
			{
                DBClose();
				return eStatusDB.QueryError;
			}
		}

		/// <summary>
		/// Appends route names newest first by fechaCreacion.
		/// </summary>
		public eStatusDB getRoutes(ref IList routes)
		{
			if (!DBOpen()) return eStatusDB.ConectionError;

			try
			{
				int items = 0;
				IDbCommand cgar = fc.CreateCommand();
				cgar.CommandText = "SELECT nombreRecorrido from Recorridos ORDER BY fechaCreacion DESC";
				Console.WriteLine(cgar.CommandText);
				IDataReader rgar = cgar.ExecuteReader();
				while(rgar.Read())
				{
					items = items + 1;
					if (rgar["nombreRecorrido"] != DBNull.Value)
					{
						routes.Add (rgar.GetString(0).TrimEnd());
					}
				}
				cgar.Dispose();
				DBClose();
				if (items == 0) return eStatusDB.ValueNotFound;
				return eStatusDB.Success;
			}
			catch(Exception e)
			{
                DBClose();
				return eStatusDB.QueryError;
			}
		}

		/// <summary>
		/// Links an object to a route together with a note; the overload without aditionalInfo
		/// leaves that column to the table default.
		/// </summary>
		public eStatusDB addObjectToRoute(string routeName, string objectName, string aditionalInfo)
		{
			if (!DBOpen()) return eStatusDB.ConectionError;

			try
			{
				IDbCommand cgoiDR = fc.CreateCommand();
				cgoiDR.CommandText = "INSERT INTO RecorridosDeObjetos (nombreObjeto, nombreRecorrido, informacionAdicional) values('" + escape(objectName) + "','"
					+ escape(routeName) + "','" + escape(aditionalInfo) + "')";
				Console.WriteLine(cgoiDR.CommandText);
				int result = cgoiDR.ExecuteNonQuery();
				cgoiDR.Dispose();
				DBClose();

				if(result==0) return eStatusDB.QueryError;
				return eStatusDB.Success;
			}
			catch(Exception e)
			{
                DBClose();
				return eStatusDB.QueryError;
			}
		}

		public eStatusDB addObjectToRoute(string routeName, string objectName)
		{
			if (!DBOpen()) return eStatusDB.ConectionError;

			try
			{
				IDbCommand cdor = fc.CreateCommand();
				cdor.CommandText = "INSERT INTO RecorridosDeObjetos (nombreObjeto, nombreRecorrido) values('" + escape(objectName) + "','"
					+ escape(routeName) + "')";
				Console.WriteLine(cdor.CommandText);
				int result = cdor.ExecuteNonQuery();
				cdor.Dispose();
				DBClose();

				if(result==0) return eStatusDB.QueryError;
				return eStatusDB.Success;
			}
			catch(Exception e)
			{
                DBClose();
				return eStatusDB.QueryError;
			}
		}

		/// <summary>
		/// Removes only the link whose route and object names both match exactly; the Recorridos
		/// and Objetos rows themselves stay.
		/// </summary>
		public eStatusDB delObjectFromRoute(string routeName, string objectName)
		{
			if (!DBOpen()) return eStatusDB.ConectionError;

			try
			{
				IDbCommand cdor = fc.CreateCommand();
				cdor.CommandText = "DELETE FROM RecorridosDeObjetos " + 
					" WHERE (nombreRecorrido='" + escape(routeName) + "' " +
					"AND nombreObjeto='" + escape(objectName) + "')";
				Console.WriteLine(cdor.CommandText);
				int result = cdor.ExecuteNonQuery();
				cdor.Dispose();
				DBClose();

				if(result==0) return eStatusDB.QueryError;
				return eStatusDB.Success;
			}
			catch(Exception e)
			{
                DBClose();
				return eStatusDB.QueryError;
			}
		}

		/// <summary>
		/// Appends object names on the route; with no ORDER BY their sequence is not defined by
		/// this query.
		/// </summary>
		public eStatusDB getObjectListFromRoute(string routeName, ref IList objectList)
		{
			if (!DBOpen()) return eStatusDB.ConectionError;

			try
			{
				int items = 0;
				IDbCommand cgor = fc.CreateCommand();
				cgor.CommandText = "SELECT nombreObjeto  from RecorridosDeObjetos WHERE nombreRecorrido ='" + escape(routeName) + "'";
				Console.WriteLine(cgor.CommandText);
				IDataReader rgor = cgor.ExecuteReader();
				while(rgor.Read())
				{
					items = items + 1;
					if (rgor["nombreObjeto"] != DBNull.Value)
					{
						objectList.Add (rgor.GetString(0).TrimEnd());
					}
				}
				cgor.Dispose();
				DBClose();
				if (items == 0) return eStatusDB.ValueNotFound;
				return eStatusDB.Success;
			}
			catch(Exception e)
			{
                DBClose();
				return eStatusDB.QueryError;
			}
		}

		#region Informacion de observacion de objetos por recorridos y no recorridos
		/// <summary>
		/// Overwrites the note of one route/object link. When the link is absent, 0 rows change and
		/// QueryError is returned.
		/// </summary>
		public eStatusDB setObjectRouteInfo(string routeName, string objectName, string aditionalInfo)
		{
			if (!DBOpen()) return eStatusDB.ConectionError;

			try
			{
				IDbCommand cdor = fc.CreateCommand();
				cdor.CommandText = "UPDATE RecorridosDeObjetos SET " +
					"informacionAdicional='" + escape(aditionalInfo) + "' " +
					" WHERE (nombreRecorrido='" + escape(routeName) + "' " +
					"AND nombreObjeto='" + escape(objectName) + "')";
				Console.WriteLine(cdor.CommandText);
				int result = cdor.ExecuteNonQuery();
				cdor.Dispose();
				DBClose();

				if(result==0) return eStatusDB.QueryError;
				return eStatusDB.Success;
			}
			catch(Exception e)
			{
                DBClose();
				return eStatusDB.QueryError;
			}
		}

		/// <summary>
		/// Overwrites the route's note; an unknown route gives QueryError through the zero row
		/// count.
		/// </summary>
		public eStatusDB setRouteInfo(string routeName, string aditionalInfo)
		{
			if (!DBOpen()) return eStatusDB.ConectionError;

			try
			{
				IDbCommand cdor = fc.CreateCommand();
				cdor.CommandText = "UPDATE Recorridos SET " +
					"informacionAdicional='" + escape(aditionalInfo) + "' " +
					" WHERE (nombreRecorrido='" + escape(routeName) + "')";
				Console.WriteLine(cdor.CommandText);
				int result = cdor.ExecuteNonQuery();
				cdor.Dispose();
				DBClose();

				if(result==0) return eStatusDB.QueryError;
				return eStatusDB.Success;
			}
			catch(Exception e)
			{
                DBClose();
				return eStatusDB.QueryError;
			}
		}

		/// <summary>
		/// A null note leaves aditionalInfo as passed in; trailing blanks are trimmed.
		/// </summary>
		public eStatusDB getRouteInfo(string routeName, ref string aditionalInfo)
		{
			if (!DBOpen()) return eStatusDB.ConectionError;

			try
			{
				int items = 0;
				IDbCommand cdor = fc.CreateCommand();
				cdor.CommandText = "SELECT informacionAdicional  from Recorridos WHERE (nombreRecorrido='"
					+ escape(routeName) + "')";
				Console.WriteLine(cdor.CommandText);
				IDataReader rdor = cdor.ExecuteReader();
				while(rdor.Read())
				{
					items = items + 1;
					if (rdor["informacionAdicional"] != DBNull.Value)
					{
						aditionalInfo = rdor.GetString(0).TrimEnd();
					}
				}

				cdor.Dispose();
				DBClose();

				if (items == 0) return eStatusDB.ValueNotFound;
				return eStatusDB.Success;
			}
			catch(Exception e)
			{
                DBClose();
				return eStatusDB.QueryError;
			}
		}

		/// <summary>
		/// Reads the note of one route/object link; a missing link gives ValueNotFound and a null
		/// note leaves aditionalInfo unchanged.
		/// </summary>
		public eStatusDB getObjectRouteInfo(string routeName, string objectName, ref string aditionalInfo)
		{
			if (!DBOpen()) return eStatusDB.ConectionError;

			try
			{
				int items = 0;
				IDbCommand cdor = fc.CreateCommand();
				cdor.CommandText = "SELECT informacionAdicional  from RecorridosDeObjetos WHERE (nombreRecorrido='"
					+ escape(routeName) + "' AND nombreObjeto='" + escape(objectName) + "')";
				Console.WriteLine(cdor.CommandText);
				IDataReader rdor = cdor.ExecuteReader();
				while(rdor.Read())
				{
					items = items + 1;
					if (rdor["informacionAdicional"] != DBNull.Value)
					{
						aditionalInfo = rdor.GetString(0).TrimEnd();
					}
				}

				cdor.Dispose();
				DBClose();

				if (items == 0) return eStatusDB.ValueNotFound;
				return eStatusDB.Success;
			}
			catch(Exception e)
			{
                DBClose();
				return eStatusDB.QueryError;
			}
		}

		/// <summary>
		/// Reads creator, creation date and note of a route; fechaCreacion is taken as a DateTime,
		/// and any null column leaves its ref argument unchanged.
		/// </summary>
		public eStatusDB getRouteInfo(string routeName, ref string creatorName,
			ref DateTime date, ref string aditionalInfo)
		{
			if (!DBOpen()) return eStatusDB.ConectionError;

			try
			{
				int items = 0;
				IDbCommand cdor = fc.CreateCommand();
				cdor.CommandText = "SELECT creador, fechaCreacion, informacionAdicional from Recorridos WHERE nombreRecorrido='"
					+ escape(routeName) + "'";
				Console.WriteLine(cdor.CommandText);
				IDataReader rdor = cdor.ExecuteReader();
				while(rdor.Read())
				{
					items = items + 1;
					if (rdor["creador"] != DBNull.Value)
					{
						creatorName = rdor.GetString(0).TrimEnd();
					}
					if (rdor["fechaCreacion"]!= DBNull.Value)
					{
						date = rdor.GetDateTime(1);
					}
					if (rdor["informacionAdicional"] != DBNull.Value)
					{
						aditionalInfo = rdor.GetString(2).TrimEnd();
					}
				}
				cdor.Dispose();
				DBClose();

				if (items == 0) return eStatusDB.ValueNotFound;
				return eStatusDB.Success;
			}
			catch(Exception e)
			{
                DBClose();
				return eStatusDB.QueryError;
			}
		}
		#endregion

		#region Configuración y Estrella
		/// <summary>
		/// Joins each ObjetosObjetos relation to the Objetos rows at both ends. Per pair it appends
		/// a double[4] of {fromAR, fromDC, toAR, toDC}, both ends precessed from J2000 to one
		/// shared nowDate. nowDate is computed once before the loop, so every pair refers to the
		/// same instant. A null coordinate makes GetDouble throw, and the call returns QueryError
		/// with the pairs already appended left in the list.
		/// </summary>
		public eStatusDB getFigures(ref IList returnList)
		{
			if (!DBOpen()) return eStatusDB.ConectionError;

			try
			{
				int items = 0;
				IDbCommand cgo = fc.CreateCommand();
				string query = "SELECT O1.AR fromAR, O1.DC fromDC, O2.AR toAR, O2.DC toDC";
				query += " FROM OBJETOSOBJETOS OO, OBJETOS O1, OBJETOS O2";
				query += " WHERE OO.NOMBREOBJETO = O1.NOMBREOBJETO";
				query += " And OO.NOMBREOBJETORELACIONADO = O2.NOMBREOBJETO";

				cgo.CommandText = query;
				Console.WriteLine(cgo.CommandText);
				IDataReader rgo = cgo.ExecuteReader();
				double nowDate = coord.JulianDay();
				while(rgo.Read())
				{
					items = items + 1;
					double fromAR = rgo.GetDouble(0);
					double fromDC = rgo.GetDouble(1);
					this.coord.Precession(jd2000,nowDate,fromAR,fromDC,ref fromAR,ref fromDC);

					double toAR = rgo.GetDouble(2);
					double toDC = rgo.GetDouble(3);

					this.coord.Precession(jd2000,nowDate,toAR,toDC,ref toAR,ref toDC);


					double[] XpTable = {fromAR,fromDC,toAR,toDC};

					returnList.Add (XpTable);
				}
				cgo.Dispose();
				DBClose();
				if (items == 0) return eStatusDB.ValueNotFound;
				return eStatusDB.Success;
			}
			catch(Exception e)
			{
                DBClose();
				return eStatusDB.QueryError;
			}		
		}

		/// <summary>
		/// Builds one StarObject per Objetos row, with magnitude and type coming from correlated
		/// subqueries. AR/DC keep the stored J2000 values, while DateAR/DateDC hold the same
		/// position precessed to nowDate.
		/// </summary>
		public eStatusDB getStars(ref IList Stars)
		{
			if (!DBOpen())
				return eStatusDB.ConectionError;
			try
			{
				int items = 0;
				IDbCommand cgo = fc.CreateCommand();
                
				string query = "SELECT O.NombreObjeto, O.NombreComunObjeto, O.NombreConstelacion, O.AR, O.DC";
				// Max picks the larger, that is fainter, magnitude when setObjectInfo stored both
				// a minimum and a maximum row.
				query +=  " ,(SELECT Max(M2.Magnitud) FROM MAGNITUDES M2 WHERE M2.NombreObjeto = O.NombreObjeto) As Magnitud";
				// A scalar subquery may yield at most one row, so an object with two ObjetoDeTipo
				// rows makes the engine raise an error and the call returns QueryError.
				query +=  " ,(SELECT NOMBRETIPO FROM OBJETODETIPO T WHERE T.NombreObjeto = O.NombreObjeto) As Tipo";
				query +=  " FROM OBJETOS O";

				cgo.CommandText = query;
				Console.WriteLine(cgo.CommandText);
				IDataReader rgo = cgo.ExecuteReader();
				double nowDate = coord.JulianDay();
				while (rgo.Read())
				{
					items = items + 1;
					StarObject star = new StarObject();

					// The name shown is the catalogue name, a space and the common name. Name,
					// constellation, AR, DC, magnitude and type must all be non-null for these
					// reads to succeed; a failing row ends the call with QueryError, and stars
					// already added stay in Stars.
					string name = rgo.GetString(0).Trim();
					string comName = rgo.GetString(1);
					if (comName!=null){name = name + " " + comName.Trim();}
					star.Estrella = name;
					star.Constalacion = rgo.GetString(2).Trim();

					double ar = rgo.GetDouble(3);
					double dc = rgo.GetDouble(4);
					star.AR = ar;
					star.DC = dc;
					this.coord.Precession(jd2000, nowDate, ar, dc, ref ar, ref dc);
					star.DateAR = ar;
					star.DateDC = dc;

					star.Magnitud = rgo.GetDouble(5);
					star.Tipo = rgo.GetString(6);
					           
					Stars.Add(star);
				}
				cgo.Dispose();
				DBClose();
				if (items == 0) return eStatusDB.ValueNotFound;
				return eStatusDB.Success;
			}
			catch (Exception e)
			{
                DBClose();
				return eStatusDB.QueryError;
			}		
		}

		/// <summary>
		/// Same projection as the unfiltered overload, restricted by the maximum magnitude with
		/// minmag inclusive and maxmag exclusive: minmag 2, maxmag 4 keeps 2.0 and 3.99 but not
		/// 4.0. Objects without any Magnitudes row have a NULL maximum, which fails both
		/// comparisons, so they are left out.
		/// </summary>
		public eStatusDB getStars(ref IList Stars, double minmag, double maxmag)
		{
			if (!DBOpen()) return eStatusDB.ConectionError;

			try
			{
				int items = 0;
				IDbCommand cgo = fc.CreateCommand();
				
				string query = "SELECT O.NombreObjeto, O.NombreComunObjeto, O.NombreConstelacion, O.AR, O.DC";
				query +=  " ,(SELECT Max(M2.Magnitud) FROM MAGNITUDES M2 WHERE M2.NombreObjeto = O.NombreObjeto) As Magnitud";
				query +=  " ,(SELECT NOMBRETIPO FROM OBJETODETIPO T WHERE T.NombreObjeto = O.NombreObjeto) As Tipo";
				query +=  " FROM OBJETOS O";
				// In a comma-decimal culture 2.5 prints as "2,5", and Replace turns it back into
				// the SQL literal 2.5.
				query +=  " WHERE (SELECT Max(M2.Magnitud) FROM MAGNITUDES M2 WHERE M2.NombreObjeto = O.NombreObjeto) >= " + minmag.ToString().Replace(",",".");
				query +=  " And (SELECT Max(M2.Magnitud) FROM MAGNITUDES M2 WHERE M2.NombreObjeto = O.NombreObjeto) < " + maxmag.ToString().Replace(",",".");

				cgo.CommandText = query;
				Console.WriteLine(cgo.CommandText);
				IDataReader rgo = cgo.ExecuteReader();
				double nowDate = coord.JulianDay();
				while (rgo.Read())
				{
					items = items + 1;
					StarObject star = new StarObject();

					string name = rgo.GetString(0).Trim();
					string comName = rgo.GetString(1);
					if (comName!=null){name = name + " " + comName.Trim();}
					star.Estrella = name;
					star.Constalacion = rgo.GetString(2).Trim();

					double ar = rgo.GetDouble(3);
					double dc = rgo.GetDouble(4);
					star.AR = ar;
					star.DC = dc;
					this.coord.Precession(jd2000, nowDate, ar, dc, ref ar, ref dc);
					star.DateAR = ar;
					star.DateDC = dc;

					star.Magnitud = rgo.GetDouble(5);
					star.Tipo = rgo.GetString(6);
					           
					Stars.Add(star);
				}
				cgo.Dispose();
				DBClose();
				if (items == 0) return eStatusDB.ValueNotFound;
				return eStatusDB.Success;
			}
			catch (Exception e)
			{
                DBClose();
				return eStatusDB.QueryError;
			}		
		}
        #endregion

        #region
        /// <summary>
        /// Defaults to an exact, case-insensitive name match.
        /// </summary>
        public eStatusDB GetSolarSysObject(string Name, ref TCometData eph, ref OrbitalElements orbit)
        {
            return GetSolarSysObject(Name, ref eph, ref orbit, false);
        }

		/// <summary>
		/// Reads only the first matching SOLARSYS row into orbit. It then computes that object's
		/// ephemeris for the current Julian day into eph, through CalcComet for type "C" or
		/// CalcAsteroid for type "A", both compared case-insensitively. Any other type returns
		/// Success with eph untouched. Both sides of the comparison are lower-cased, and likeSearch
		/// turns it into a prefix match.
		/// </summary>
		public eStatusDB GetSolarSysObject(string Name, ref TCometData eph, ref OrbitalElements orbit, bool likeSearch)
		{
			if (!DBOpen()) return eStatusDB.ConectionError;

			try
			{
				IDbCommand cgo = fc.CreateCommand();

                if (likeSearch)
                {
                    string likeQueryString = "SELECT * FROM SOLARSYS WHERE lower(Name) LIKE '" + escape(Name.ToLower()) + "%'";
                    cgo.CommandText = likeQueryString;
                }
                else
                {
                    cgo.CommandText = "SELECT * FROM SOLARSYS WHERE lower(Name) = '" + escape(Name.ToLower()) + "'";
                }
				
				Console.WriteLine(cgo.CommandText);
				IDataReader rgo = cgo.ExecuteReader();
				if(rgo.Read())
				{
					// Positional reads rely on SOLARSYS column order: name, type, then the eleven
					// numeric columns in the order listed in UpdateSolarSysObject's INSERT.
					// UpdateSolarSysObjectsMagnitude and the magnitude-filtered overload read the
					// same layout.
					orbit.Name = rgo.GetString(0);
					orbit.ObjetType = rgo.GetString(1);
                    orbit.JD = rgo.GetDouble(2);
                    orbit.equinox = rgo.GetDouble(3);
					orbit.e = rgo.GetDouble(4);
					orbit.i = rgo.GetDouble(5);
					orbit.node = rgo.GetDouble(6);
					orbit.peri = rgo.GetDouble(7);
					orbit.q = rgo.GetDouble(8);
					orbit.a = rgo.GetDouble(9);
					orbit.M = rgo.GetDouble(10);
					orbit.MH = rgo.GetDouble(11);
					orbit.MG = rgo.GetDouble(12);

					// A new Ephemerids is created for each lookup and given this instance's
					// Observatory before any calculation.
					Ephemerids.Ephemerids eph2 = new Ephemerids.Ephemerids();
					eph2.Observatory = this.Observatory;
					if(orbit.ObjetType.ToUpper() == "C")
					{
						eph2.CalcComet(coord.JulianDay(), orbit, ref eph, true);
					}
					else if (orbit.ObjetType.ToUpper() == "A")
					{
						eph2.CalcAsteroid(coord.JulianDay(), orbit, ref eph, true);
					}

					DBClose();
					return eStatusDB.Success;
				}
				else
				{
					DBClose();
					return eStatusDB.ValueNotFound;
				}
			}
			catch (Exception e)
			{
                DBClose();
				return eStatusDB.QueryError;
			}		
		}

		/// <summary>
		/// For every SOLARSYS row it computes the current ephemeris and writes eph.magnitude into
		/// the DUMMY column, so the magnitude-filtered GetSolarSysObject can filter in SQL. Each
		/// UPDATE runs on a second command while the first reader is still open on the same
		/// connection. Rows whose type is neither C nor A store whatever magnitude a new TCometData
		/// holds.
		/// </summary>
		public eStatusDB UpdateSolarSysObjectsMagnitude()
		{
			if (!DBOpen()) return eStatusDB.ConectionError;

			try
			{
				Ephemerids.Ephemerids eph2 = new Ephemerids.Ephemerids();
				eph2.Observatory = this.Observatory;
				IDbCommand cgo = fc.CreateCommand();

				cgo.CommandText = "SELECT * FROM SOLARSYS";

				Console.WriteLine(cgo.CommandText);
				IDataReader rgo = cgo.ExecuteReader();
				while(rgo.Read())
				{
					OrbitalElements orbit = new OrbitalElements();
					TCometData eph = new TCometData();

					orbit.Name = rgo.GetString(0);
					orbit.ObjetType = rgo.GetString(1);
                    orbit.JD = rgo.GetDouble(2);
                    orbit.equinox = rgo.GetDouble(3);
					orbit.e = rgo.GetDouble(4);
					orbit.i = rgo.GetDouble(5);
					orbit.node = rgo.GetDouble(6);
					orbit.peri = rgo.GetDouble(7);
					orbit.q = rgo.GetDouble(8);
					orbit.a = rgo.GetDouble(9);
					orbit.M = rgo.GetDouble(10);
					orbit.MH = rgo.GetDouble(11);
					orbit.MG = rgo.GetDouble(12);

					if(orbit.ObjetType.ToUpper() == "C")
					{
						eph2.CalcComet(coord.JulianDay(), orbit, ref eph, true);
					}
					else if (orbit.ObjetType.ToUpper() == "A")
					{
						eph2.CalcAsteroid(coord.JulianDay(), orbit, ref eph, true);
					}
					IDbCommand cgo2 = fc.CreateCommand();
					// The name is escaped and the magnitude printed with a dot, so 9,8 in a
					// comma-decimal culture is written as 9.8.
					cgo2.CommandText = "UPDATE SOLARSYS SET DUMMY = " + eph.magnitude.ToString().Replace(",",".") + " WHERE Name = '" + escape(orbit.Name) + "'";
					cgo2.ExecuteNonQuery();
					cgo2.Dispose();
				}
				DBClose();

				return eStatusDB.Success;
			}
			catch (Exception e)
			{
                DBClose();
				return eStatusDB.QueryError;
			}		
		}

		/// <summary>
		/// Order matters here. The magnitude refresh runs first on its own connection and closes
		/// it, and only then does DBOpen open another for the filter query, so DUMMY holds current
		/// values when compared. The refresh status is ignored. Rows with DUMMY &lt;= minmagnitude
		/// are kept, i.e. at least as bright as the limit: 10 keeps 9.2 and 10.0 and drops 11.5.
		/// Each kept row is appended as a TCometData with Name and ObjetType preset, and an empty
		/// result still returns Success.
		/// </summary>
		public eStatusDB GetSolarSysObject(double minmagnitude, ref IList returnList)
		{
			try
			{
				Ephemerids.Ephemerids eph2 = new Ephemerids.Ephemerids();
				eph2.Observatory = this.Observatory;

				UpdateSolarSysObjectsMagnitude();

				if (!DBOpen()) return eStatusDB.ConectionError;

				IDbCommand cgo = fc.CreateCommand();
				
				cgo.CommandText = "SELECT * FROM SOLARSYS WHERE DUMMY <= " + minmagnitude.ToString().Replace(",",".");

				Console.WriteLine(cgo.CommandText);
				IDataReader rgo = cgo.ExecuteReader();
				while(rgo.Read())
				{
					OrbitalElements orbit = new OrbitalElements();
					orbit.Name = rgo.GetString(0).Trim();
					orbit.ObjetType = rgo.GetString(1);
                    orbit.JD = rgo.GetDouble(2);
                    orbit.equinox = rgo.GetDouble(3);
					orbit.e = rgo.GetDouble(4);
					orbit.i = rgo.GetDouble(5);
					orbit.node = rgo.GetDouble(6);
					orbit.peri = rgo.GetDouble(7);
					orbit.q = rgo.GetDouble(8);
					orbit.a = rgo.GetDouble(9);
					orbit.M = rgo.GetDouble(10);
					orbit.MH = rgo.GetDouble(11);
					orbit.MG = rgo.GetDouble(12);

					TCometData eph = new TCometData();
					eph.Name = orbit.Name;
					eph.ObjetType = orbit.ObjetType;

					if(orbit.ObjetType.ToUpper() == "C")
					{
						eph2.CalcComet(coord.JulianDay(), orbit, ref eph, true);
					}
					else if (orbit.ObjetType.ToUpper() == "A")
					{
						eph2.CalcAsteroid(coord.JulianDay(), orbit, ref eph, true);
					}
					returnList.Add (eph);
				}

				DBClose();
				return eStatusDB.Success;
			}
			catch (Exception e)
			{
                DBClose();
				return eStatusDB.QueryError;
			}		
		}

		/// <summary>
		/// Upsert keyed on the lower-cased name: a SELECT decides between an UPDATE of the twelve
		/// other columns and an INSERT of all thirteen. Single quotes in the name become backticks
		/// rather than being doubled, so "a'b" is stored and matched as "a`b"; later lookups and
		/// deletes must use that form. The INSERT keeps the name's case, while the UPDATE matches
		/// it case-insensitively.
		/// </summary>
		public eStatusDB UpdateSolarSysObject(OrbitalElements orbit)
		{
			if (!DBOpen()) return eStatusDB.ConectionError;

			try
			{
				string name = orbit.Name.Replace("'","`");
				string query = "SELECT * FROM SOLARSYS WHERE lower(Name) = '" + name.ToLower() + "'";
				IDbCommand cgo = fc.CreateCommand();
				cgo.CommandText = query;
				IDataReader rgo = cgo.ExecuteReader();
				if(rgo.Read())
				{
					query = "UPDATE SOLARSYS";
					query = query + " SET OBJECTTYPE = '" + escape(orbit.ObjetType) + "'";
					query = query + ", EPOCH = " + orbit.JD.ToString().Replace(",",".");
					query = query + ", EQUINOX = " + orbit.equinox.ToString().Replace(",",".");
					query = query + ", EXENTRICITY = " + orbit.e.ToString().Replace(",",".");
					query = query + ", INCLINATION = " + orbit.i.ToString().Replace(",",".");
					query = query + ", NODE = " + orbit.node.ToString().Replace(",",".");
					query = query + ", PERIHELIONARGUMENT = " + orbit.peri.ToString().Replace(",",".");
					query = query + ", PERIHELIONDISTANCE = " + orbit.q.ToString().Replace(",",".");
					query = query + ", SEMIMAJORAXIS = " + orbit.a.ToString().Replace(",",".");
					query = query + ", MEANANOMALY = " + orbit.M.ToString().Replace(",",".");
					query = query + ", MH = " + orbit.MH.ToString().Replace(",",".");
					query = query + ", MG = " + orbit.MG.ToString().Replace(",",".");
					query = query + " WHERE lower(Name) = '" + name.ToLower() + "'";
				}
				else
				{
					query = "INSERT INTO SOLARSYS (NAME, OBJECTTYPE, EPOCH, EQUINOX, EXENTRICITY, INCLINATION, NODE, PERIHELIONARGUMENT, PERIHELIONDISTANCE, SEMIMAJORAXIS, MEANANOMALY, MH, MG) VALUES (";
					query = query + "'" + name + "'";
					query = query + ", '" + escape(orbit.ObjetType)+ "'";
					query = query + ", " + orbit.JD.ToString().Replace(",",".");
					query = query + ", " + orbit.equinox.ToString().Replace(",",".");
					query = query + ", " + orbit.e.ToString().Replace(",",".");
					query = query + ", " + orbit.i.ToString().Replace(",",".");
					query = query + ", " + orbit.node.ToString().Replace(",",".");
					query = query + ", " + orbit.peri.ToString().Replace(",",".");
					query = query + ", " + orbit.q.ToString().Replace(",",".");
					query = query + ", " + orbit.a.ToString().Replace(",",".");
					query = query + ", " + orbit.M.ToString().Replace(",",".");
					query = query + ", " + orbit.MH.ToString().Replace(",",".");
					query = query + ", " + orbit.MG.ToString().Replace(",",".") + ")";
				}
				// The reader and its command are disposed before the write command is created, so
				// the write does not run beside an open reader.
				rgo.Dispose();

				cgo.Dispose();
				cgo = fc.CreateCommand();
				cgo.CommandText = query;
				int result = cgo.ExecuteNonQuery();
				cgo.Dispose();
				DBClose();

				if(result==0) return eStatusDB.QueryError;
				return eStatusDB.Success;
			}
			catch (Exception e)
			{
                DBClose();
				return eStatusDB.QueryError;
			}		

		}

		/// <summary>
		/// Exact, case-sensitive match on NAME, unlike the lower-cased lookups, so the caller must
		/// pass the stored spelling, including any backticks written by UpdateSolarSysObject.
		/// </summary>
		public eStatusDB DeleteSolarSysObject(string Name)
		{
			if (!DBOpen()) return eStatusDB.ConectionError;

			try
			{
				IDbCommand cds = fc.CreateCommand();
				cds.CommandText = "DELETE FROM SOLARSYS WHERE NAME = '" + escape(Name) + "'";
				Console.WriteLine(cds.CommandText);
				int result = cds.ExecuteNonQuery();
				cds.Dispose();
				DBClose();

				if(result==0) return eStatusDB.QueryError;
				return eStatusDB.Success;
			}
			catch(Exception e)
			{
                DBClose();
				return eStatusDB.QueryError;
			}
		}

		#endregion


		#region Hardware

        #region Origin
        /// <summary>
        /// Positional INSERT into tipoHardware, so the argument order type, name, description must
        /// match the table's column order. On failure the exception message goes to the console
        /// before QueryError is returned.
        /// </summary>
        private eStatusDB addHardware(string type, string name, string description)
		{
			if (!DBOpen()) return eStatusDB.ConectionError;

			try
			{
				IDbCommand cah = fc.CreateCommand();
				cah.CommandText = "INSERT INTO tipoHardware VALUES ('" + escape(type) + "','" + escape(name) + "','" + escape(description) + "')";
				Console.WriteLine(cah.CommandText);
				int result = cah.ExecuteNonQuery();
				cah.Dispose();
				DBClose();
				if(result==0) return eStatusDB.QueryError;
				return eStatusDB.Success;
			}
			catch(Exception e)
			{
                DBClose();
				Console.WriteLine ("FirebirdDriver (addHardware): Error al intentar lanzar la consulta. \n" +
					" Motivo: " + e.Message,"MisaLix");
				return eStatusDB.QueryError;
			}
		}

		/// <summary>
		/// Inserts key, hardware type, hardware name and value positionally; the int is inserted as
		/// a quoted literal such as '200', and the engine converts it to valorClave's type.
		/// </summary>
		private eStatusDB addKeyToHardware(string key, string type, string name, int value)
		{
			if (!DBOpen()) return eStatusDB.ConectionError;

			try
			{
				IDbCommand cakth = fc.CreateCommand();
				cakth.CommandText = "INSERT INTO ClaveTipoHardware VALUES ('" + escape(key) + "','" + escape(type) + "','" + escape(name) + "','" + value + "')";
				Console.WriteLine(cakth.CommandText);
				int result = cakth.ExecuteNonQuery();
				cakth.Dispose();
				DBClose();
				if(result==0) return eStatusDB.QueryError;
				return eStatusDB.Success;
			}
			catch(Exception e)
			{
                DBClose();
				return eStatusDB.QueryError;
			}
		}

		/// <summary>
		/// Same insert for a double, printed with a dot, so 5,4 in a comma-decimal culture is sent
		/// as '5.4'.
		/// </summary>
		private eStatusDB addKeyToHardware(string key, string type, string name, double value)
		{
			if (!DBOpen()) return eStatusDB.ConectionError;

			try
			{
				IDbCommand cakth = fc.CreateCommand();
				cakth.CommandText = "INSERT INTO ClaveTipoHardware VALUES ('" + escape(key) + "','" + escape(type) + "','" +
					escape(name) + "','" + value.ToString().Replace(',','.') + "')";
				Console.WriteLine(cakth.CommandText);
				int result = cakth.ExecuteNonQuery();
				cakth.Dispose();
				DBClose();
				if(result==0) return eStatusDB.QueryError;
				return eStatusDB.Success;
			}
			catch(Exception e)
			{
                DBClose();
				return eStatusDB.QueryError;
			}
		}
        #endregion

		/// <summary>
		/// Three separate writes, each opening and closing its own connection: the hardware row,
		/// the diameter key and the focal-length key. &amp;&amp; stops at the first failure. The
		/// writes share no transaction, so rows written before a failure remain.
		/// </summary>
		public eStatusDB addScope(string scopeName, int scopeDiameter,
			int scopeFocalLenght, string description)
		{
			if (!DBOpen()) return eStatusDB.ConectionError;

			if(addHardware("Scope",scopeName,description) == eStatusDB.Success &&
				addKeyToHardware("ScopeDiameter","Scope", scopeName, scopeDiameter) == eStatusDB.Success)
			{
				RENLALIO.Database.Interfaces.eStatusDB eDB = addKeyToHardware("ScopeFocalLenght","Scope", scopeName, scopeFocalLenght);
				DBClose();
				if(eDB==eStatusDB.Success) return eDB;
			}
			DBClose();
			return eStatusDB.QueryError;
		}

		/// <summary>
		/// Deletes by name alone from TipoHardware, whatever the hardware type; ClaveTipoHardware
		/// rows are not touched by this statement.
		/// </summary>
		public eStatusDB deleteScope(string scopeName)
		{
			if (!DBOpen()) return eStatusDB.ConectionError;

			try
			{
				IDbCommand cds = fc.CreateCommand();
				cds.CommandText = "DELETE FROM TipoHardware WHERE nombreHardware ='" + escape(scopeName) + "'";
				Console.WriteLine(cds.CommandText);
				int result = cds.ExecuteNonQuery();
				cds.Dispose();
				DBClose();

				if(result==0) return eStatusDB.QueryError;
				return eStatusDB.Success;
			}
			catch(Exception e)
			{
                DBClose();
				return eStatusDB.QueryError;
			}
		}

		/// <summary>
		/// ORDER BY nombreClave ASC puts ScopeDiameter before ScopeFocalLenght because 'D' sorts
		/// before 'F', so the first row is taken as the diameter and any later one as the focal
		/// length. If the diameter key is missing, the focal length lands in scopeDiameter.
		/// </summary>
		public eStatusDB getScope(string scopeName, ref int scopeDiameter,
			ref int scopeFocalLenght, ref string description)
		{
			if (!DBOpen()) return eStatusDB.ConectionError;

			try
			{
				int items = 0;
				IDbCommand cgs = fc.CreateCommand();
				cgs.CommandText = "SELECT valorClave from ClaveTipoHardware WHERE nombreHardware='"
					+ escape(scopeName) + "' AND (nombreClave='ScopeDiameter' OR nombreClave='ScopeFocalLenght') "+
					"ORDER BY nombreClave ASC";
				Console.WriteLine(cgs.CommandText);
				IDataReader rgs = cgs.ExecuteReader();
                
				while(rgs.Read())
				{
					items = items + 1;
					if (items == 1)
					{
						if (rgs["valorClave"] != DBNull.Value)
						{
							scopeDiameter = rgs.GetInt32(0);
						}
					}
					else
					{
						if (rgs["valorClave"] != DBNull.Value)
						{
							scopeFocalLenght = rgs.GetInt32(0);
						}
					}
				}
				cgs.Dispose();
				DBClose();
				if(items==0) return eStatusDB.ValueNotFound;
				return eStatusDB.Success;
			}
			catch(Exception e)
			{
                DBClose();
				return eStatusDB.QueryError;
			}
		}

		/// <summary>
		/// Lists hardware names of type 'Scope', trimmed, in engine order.
		/// </summary>
		public eStatusDB getScopeList(ref IList returnList)
		{
			if (!DBOpen()) return eStatusDB.ConectionError;

			try
			{
				int items = 0;
				IDbCommand cgcl = fc.CreateCommand();
				cgcl.CommandText = "SELECT nombreHardware from TipoHardware WHERE tipoHardware='Scope'";
				Console.WriteLine(cgcl.CommandText);
				IDataReader rgcl = cgcl.ExecuteReader();
				while(rgcl.Read())
				{
					items = items + 1;
					if (rgcl["nombreHardware"] != DBNull.Value)
					{
						returnList.Add(rgcl.GetString(0).TrimEnd());
					}
				}
				cgcl.Dispose();
				DBClose();
				if(items==0) return eStatusDB.ValueNotFound;
				return eStatusDB.Success;
			}
			catch(Exception e)
			{
                DBClose();
				return eStatusDB.QueryError;
			}
		}

		/// <summary>
		/// Same three-step pattern as addScope, with the two pixel sizes stored as double keys; the
		/// writes share no transaction, so a partial failure leaves earlier rows.
		/// </summary>
		public eStatusDB addCamera(string camName, double pxX, double pxY, 
			string description)
		{
			if (!DBOpen()) return eStatusDB.ConectionError;

			if(addHardware("Camera",camName,description) == eStatusDB.Success &&
				addKeyToHardware("CameraPixelSizeX","Camera", camName, pxX) == eStatusDB.Success &&
				addKeyToHardware("CameraPixelSizeY","Camera", camName, pxY) == eStatusDB.Success)
			{
				DBClose();
				return eStatusDB.Success;
			}
			DBClose();
			return eStatusDB.QueryError;
		}

		/// <summary>
		/// Deletes any TipoHardware row with this name, not only cameras, and returns QueryError
		/// when none matched.
		/// </summary>
		public eStatusDB deleteCamera(string cameraName)
		{
			if (!DBOpen()) return eStatusDB.ConectionError;

			try
			{
				IDbCommand cds = fc.CreateCommand();
				cds.CommandText = "DELETE FROM TipoHardware WHERE nombreHardware ='" + escape(cameraName) + "'";
				Console.WriteLine(cds.CommandText);
				int result = cds.ExecuteNonQuery();
				cds.Dispose();
				DBClose();

				if(result==0) return eStatusDB.QueryError;
				return eStatusDB.Success;
			}
			catch(Exception e)
			{
                DBClose();
				return eStatusDB.QueryError;
			}
		}

		/// <summary>
		/// CameraPixelSizeX sorts before CameraPixelSizeY, so the first row fills pxX and any later
		/// row pxY; with only the Y key present, its value lands in pxX.
		/// </summary>
		public eStatusDB getCamera(string cameraName, ref double pxX, 
			ref double pxY, ref string description)
		{
			if (!DBOpen()) return eStatusDB.ConectionError;

			try
			{
				int items = 0;
				IDbCommand cgc = fc.CreateCommand();
				cgc.CommandText = "SELECT valorClave from ClaveTipoHardware WHERE nombreHardware='"
					+ escape(cameraName) + "' AND (nombreClave='CameraPixelSizeX' OR nombreClave='CameraPixelSizeY') " +
					"ORDER BY nombreClave ASC";
				Console.WriteLine(cgc.CommandText);
				IDataReader rgc = cgc.ExecuteReader();
				while(rgc.Read())
				{
					items = items + 1;
					if (items == 1)
					{
						if (rgc["valorClave"] != DBNull.Value)
						{
							pxX = rgc.GetDouble(0);
						}
					}
					else
					{
						if (rgc["valorClave"] != DBNull.Value)
						{
							pxY = rgc.GetDouble(0);
						}
					}
				}
				cgc.Dispose();
				DBClose();
				if(items==0) return eStatusDB.ValueNotFound;
				return eStatusDB.Success;
			}
			catch(Exception e)
			{
                DBClose();
				return eStatusDB.QueryError;
			}
		}

		/// <summary>
		/// Lists hardware names of type 'Camera', trimmed, in engine order.
		/// </summary>
		public eStatusDB getCameraList(ref IList returnList)
		{
			if (!DBOpen()) return eStatusDB.ConectionError;

			try
			{
				int items = 0;
				IDbCommand cgcl = fc.CreateCommand();
				cgcl.CommandText = "SELECT nombreHardware from TipoHardware WHERE tipoHardware='Camera'";
				Console.WriteLine(cgcl.CommandText);
				IDataReader rgcl = cgcl.ExecuteReader();
				while(rgcl.Read())
				{
					items = items + 1;
					if (rgcl["nombreHardware"] != DBNull.Value)
					{
						returnList.Add(rgcl.GetString(0).TrimEnd());
					}
				}
				cgcl.Dispose();
				DBClose();
				if(items==0) return eStatusDB.ValueNotFound;
				return eStatusDB.Success;
			}
			catch(Exception e)
			{
                DBClose();
				return eStatusDB.QueryError;
			}
		}
		#endregion
		#region Site

		/// <summary>
		/// Positional INSERT in the order name, latitude, longitude, altitude, temperature,
		/// pressure, description, with doubles printed with a dot; genericInsert opens and closes
		/// its own connection.
		/// </summary>
		public eStatusDB addSite(string siteName, double lat, 
			double lon, int alt, int temp, int press,
			string description)
		{
			string sqlInsert = "INSERT INTO Lugares VALUES ('" + escape(siteName) + "'," + lat.ToString().Replace(',','.') 
				+ "," + lon.ToString().Replace(',','.') + "," + alt + "," + temp + "," + press 
				+ ",'" + escape(description) + "')";

			return genericInsert(sqlInsert);
		}

		/// <summary>
		/// Reads the stored site first and issues the UPDATE only when some field differs, so
		/// identical input returns Success without writing. getSite's status is ignored: for an
		/// unknown site the defaults 0, 0, 0, 0, 0 and "" are compared, and the UPDATE then matches
		/// no row and returns QueryError. Latitude and longitude are compared exactly with !=.
		/// </summary>
		public eStatusDB updateSite(string siteName, double lat, 
			double lon, int alt, int temp, int press,
			string description)
		{
			double _lat = 0.0;
			double _lon = 0.0;
			int _alt = 0;
			int _temp = 0;
			int _press = 0;
			string _description = "";
			getSite(siteName, ref _lat,ref _lon, ref _alt, ref _temp, ref _press, ref _description);

			if(lat != _lat || lon != _lon || alt != _alt || temp != _temp || press != _press || description != _description)
			{
				string sqlUpdate = "UPDATE Lugares SET coordenadaLatitud=" + lat.ToString().Replace(',','.') 
					+ ",coordenadaLongitud=" + lon.ToString().Replace(',','.') + ",altura=" + alt 
					+ ",temperatura=" + temp + ",presion=" + press + ",informacionAdicional='" + escape(description) 
					+ "' WHERE nombreLugar='" + escape(siteName) + "'";
				return genericInsert(sqlUpdate);
			}
			return eStatusDB.Success;
		}

		/// <summary>
		/// Deletes the Lugares row by exact name; an unknown site changes 0 rows and returns
		/// QueryError.
		/// </summary>
		public eStatusDB deleteSite(string siteName)
		{
			if (!DBOpen()) return eStatusDB.ConectionError;

			try
			{
				IDbCommand cds = fc.CreateCommand();
				cds.CommandText = "DELETE FROM Lugares WHERE nombreLugar='" + escape(siteName) + "'";
				Console.WriteLine(cds.CommandText);
				int result = cds.ExecuteNonQuery();
				cds.Dispose();
				DBClose();

				if(result==0) return eStatusDB.QueryError;
				return eStatusDB.Success;
			}
			catch(Exception e)
			{
                DBClose();
				return eStatusDB.QueryError;
			}
		}

		/// <summary>
		/// SELECT * values are read by positions 1 to 6, skipping position 0, so the Lugares column
		/// order must stay as addSite inserts it. Null columns leave their ref arguments unchanged,
		/// and the description is not trimmed, unlike most string outputs here.
		/// </summary>
		public eStatusDB getSite(string siteName, ref double lat, 
			ref double lon, ref int alt, ref int temp, ref int press,
			ref string description)
		{
			if (!DBOpen()) return eStatusDB.ConectionError;
			
			try
			{
				int items = 0;
				IDbCommand cgs = fc.CreateCommand();
				cgs.CommandText = "SELECT * from Lugares WHERE nombreLugar='" + escape(siteName) + "'";
				Console.WriteLine(cgs.CommandText);
				IDataReader rgs = cgs.ExecuteReader();
				while(rgs.Read())
				{
					items = items + 1;
					if (rgs["coordenadaLatitud"] != DBNull.Value)
					{
						lat = rgs.GetDouble(1);
					}
					if (rgs["coordenadaLongitud"] != DBNull.Value)
					{
						lon = rgs.GetDouble(2);
					}
					if (rgs["altura"] != DBNull.Value)
					{
						alt = rgs.GetInt32(3);
					}
					if (rgs["temperatura"] != DBNull.Value)
					{
						temp = rgs.GetInt32(4);
					}
					if (rgs["presion"] != DBNull.Value)
					{
						press = rgs.GetInt32(5);
					}
					if (rgs["informacionAdicional"] != DBNull.Value)
					{
						description =  rgs.GetString(6);
					}
				}
				cgs.Dispose();
				DBClose();
				if(items==0) return eStatusDB.ValueNotFound;
				return eStatusDB.Success;
			}
			catch(Exception e)
			{
                DBClose();
				return eStatusDB.QueryError;
			}
		}

		/// <summary>
		/// Appends every site name, trimmed, with no ORDER BY.
		/// </summary>
		public eStatusDB getSiteList(ref IList returnList)
		{
			if (!DBOpen()) return eStatusDB.ConectionError;

			try
			{
				int items = 0;
				IDbCommand cgsl = fc.CreateCommand();
				cgsl.CommandText = "SELECT nombreLugar from Lugares";
				Console.WriteLine(cgsl.CommandText);
				IDataReader rgsl = cgsl.ExecuteReader();
				while(rgsl.Read())
				{
					items = items + 1;
					if (rgsl["nombreLugar"] != DBNull.Value)
					{
						returnList.Add(rgsl.GetString(0).TrimEnd());
					}
				}
				cgsl.Dispose();
				DBClose();
				if(items==0) return eStatusDB.ValueNotFound;
				return eStatusDB.Success;
			}
			catch(Exception e)
			{
                DBClose();
				return eStatusDB.QueryError;
			}
		}
		#endregion
        #region Origin
        public eStatusDB getDbRegistryValue(string keyName, ref string keyValue)
		{
			return eStatusDB.Success;
		}

		public eStatusDB setDbRegistryValue(string keyName, string keyValue)
		{
			return eStatusDB.Success;
		}
		#endregion

		#region Catálogo de Objetos
		#region Origin
		/// <summary>
		/// Stores the object in the catalogue named "User Catalog" with separate minimum and
		/// maximum magnitudes.
		/// </summary>
		public eStatusDB setUserObjectInfo(string objectName, string commonName,
			double AR, double DC, int epoch, int sizeX, int sizeY, double distance, string aditionalInfo,
			double magnitudeMin, double magnitudeMax, string objectType, string constellation)
		{
			return setObjectInfo(objectName, commonName, AR, DC, epoch, sizeX, sizeY, distance, aditionalInfo, magnitudeMin, magnitudeMax, "User Catalog", objectType, constellation);
		}

		/// <summary>
		/// Passes the single magnitude as both minimum and maximum, so setObjectInfo writes just
		/// one Magnitudes row.
		/// </summary>
		public eStatusDB setUserObjectInfo(string objectName, string commonName,
			double AR, double DC, int epoch, int sizeX, int sizeY, double distance, string aditionalInfo,
			double magnitudeStd, string objectType, string constellation)
		{
			return setObjectInfo(objectName, commonName, AR, DC, epoch, sizeX, sizeY, distance, aditionalInfo, magnitudeStd, magnitudeStd, "User Catalog", objectType, constellation);
		}	

		/// <summary>
		/// Inserts the object, its catalogue link, its type and one or two magnitudes through
		/// commands that share one transaction on one connection, committing only at the end.
		/// Numbers in the Objetos insert are sent as quoted text with commas replaced by dots, for
		/// the engine to convert.
		/// </summary>
		private eStatusDB setObjectInfo(string objectName, string commonName,
			double AR, double DC, int epoch, int sizeX, int sizeY, double distance, string aditionalInfo,
			double magnitudeMin, double magnitudeMax, string catalog, string objectType, string constellation)
		{
			if (!DBOpen()) return eStatusDB.ConectionError;

			try
			{
				IDbCommand cio = fc.CreateCommand();
				cio.Transaction = fc.BeginTransaction();
				cio.CommandText = "INSERT INTO Objetos (nombreObjeto, nombreComunObjeto, AR, DC, Epoca, tamanoAparenteX, tamanoAparenteY, distanciaTierra, nombreConstelacion, informacionAdicional) "
					+" VALUES ('" + escape(objectName) +"','"
					+escape(commonName) + "','"
					+AR.ToString().Replace(",",".")+"','"
					+DC.ToString().Replace(",",".")+"','"
					+epoch + "','"
					+sizeX+"','"
					+sizeY+"','"
					+distance.ToString().Replace(",",".")+"','"
					+escape(constellation)+"','"
					+escape(aditionalInfo)+"')";
				Console.WriteLine(cio.CommandText);
				int result = cio.ExecuteNonQuery();
				if(result==0)
				{
					DBClose();
					return eStatusDB.QueryError;
				}
				// The same command and transaction are reused for the catalogue link and the type,
				// each time by changing only CommandText.
				result = 0;
				cio.CommandText = "INSERT INTO ObjetosCatalogados (nombreObjeto,nombreCatalogo) " +
					"VALUES('"+escape(objectName)+"','"+escape(catalog)+"')";
				Console.WriteLine(cio.CommandText);
				result = cio.ExecuteNonQuery();
				cio.CommandText = "INSERT INTO ObjetoDeTipo (nombreObjeto, nombreTipo) VALUES('"+escape(objectName)+"','"+escape(objectType)+"')";
				Console.WriteLine(cio.CommandText);
				result = cio.ExecuteNonQuery();
				// Equal bounds give one row, e.g. 5.1 and 5.1 insert only 5.1; 4.0 and 6.5 insert
				// both. The equality test is exact.
				foreach (double magnitude in magnitudeMin == magnitudeMax ? new[] { magnitudeMin } : new[] { magnitudeMin, magnitudeMax })
				{
					// Each magnitude command joins the open transaction, so its rows commit or
					// roll back with the rest. Parameters carry the name and the double as values,
					// so neither quote escaping nor decimal-separator replacement applies.
					FbCommand cim = fc.CreateCommand();
					cim.Transaction = (FbTransaction)cio.Transaction;
					cim.CommandText = "INSERT INTO Magnitudes (nombreObjeto, Magnitud) VALUES (@name, @magnitude)";
					cim.Parameters.AddWithValue("@name", objectName);
					cim.Parameters.AddWithValue("@magnitude", magnitude);
					cim.ExecuteNonQuery();
					cim.Dispose();
				}
				// result holds the row count of the ObjetoDeTipo insert at this point; zero rolls
				// the whole transaction back.
				if(result==0)
				{
					cio.Transaction.Rollback();
					DBClose();
					return eStatusDB.QueryError;
				}
				cio.Transaction.Commit();
				cio.Dispose();
				DBClose();
				return eStatusDB.Success;
			}
			catch(Exception e)
			{
                DBClose();
				return eStatusDB.QueryError;
			}
		}

		/// <summary>
		/// Removes a user object through the shared catalogue deletion.
		/// </summary>
		public eStatusDB deleteUserObject(string objectName)
		{
			return deleteObjectFromCatalog(objectName, "User Catalog");
		}

		/// <summary>
		/// Deletes the Objetos row by exact name; zero deleted rows returns QueryError.
		/// </summary>
		private eStatusDB deleteObjectFromCatalog(string objectName, string catalog)
		{
			if (!DBOpen()) return eStatusDB.ConectionError;

			try
			{
				IDbCommand cds = fc.CreateCommand();
				cds.CommandText = "DELETE FROM Objetos WHERE nombreObjeto='" + escape(objectName) + "'";
				Console.WriteLine(cds.CommandText);
				int result = cds.ExecuteNonQuery();
				cds.Dispose();
				DBClose();

				if(result==0) return eStatusDB.QueryError;
				return eStatusDB.Success;
			}
			catch(Exception e)
			{
                DBClose();
				return eStatusDB.QueryError;
			}
		}
		#endregion

		/// <summary>
		/// propietario 'user' is the marker that getCatalogList with its flag set and
		/// deleteUserCatalog both filter on.
		/// </summary>
		public eStatusDB addUserCatalog(string catalogName)
		{
			string sqlInsert = "INSERT INTO Catalogos (nombreCatalogo, propietario) VALUES ('" + escape(catalogName) + "','user')";

			return genericInsert(sqlInsert);
		}

		/// <summary>
		/// The owner condition means a catalogue not marked 'user' matches 0 rows and the call
		/// returns QueryError.
		/// </summary>
		public eStatusDB deleteUserCatalog(string catalogName)
		{
			if (!DBOpen()) return eStatusDB.ConectionError;

			try
			{
				IDbCommand cds = fc.CreateCommand();
				cds.CommandText = "DELETE FROM Catalogos WHERE nombreCatalogo ='" + escape(catalogName) + "' AND propietario='user'";
				Console.WriteLine(cds.CommandText);
				int result = cds.ExecuteNonQuery();
				cds.Dispose();
				DBClose();

				if(result==0) return eStatusDB.QueryError;
				return eStatusDB.Success;
			}
			catch(Exception e)
			{
                DBClose();
				return eStatusDB.QueryError;
			}
		}

		/// <summary>
		/// The catalogue filter sits in the join condition, so only objects linked to that
		/// catalogue come back; the list is filled through genericGetListOfStrings.
		/// </summary>
		public eStatusDB getObjectListFromCatalog(string catalogName, ref IList objectList)
		{
			string sqlSelect = "SELECT Objetos.nombreObjeto FROM Objetos INNER JOIN ObjetosCatalogados ON (Objetos.nombreObjeto = ObjetosCatalogados.nombreObjeto AND ObjetosCatalogados.nombreCatalogo = '" + escape(catalogName) + "')";
			return genericGetListOfStrings(sqlSelect, "nombreObjeto", ref objectList);
		}

		/// <summary>
		/// Reads creator and note, last row winning; neither is trimmed, and null columns leave the
		/// ref arguments unchanged.
		/// </summary>
		public eStatusDB getCatalogInfo(string catalogName, ref string creator, ref string aditionalInfo)
		{
			if (!DBOpen()) return eStatusDB.ConectionError;

			try
			{
				int items = 0;
				IDbCommand cgcl = fc.CreateCommand();
				cgcl.CommandText = "SELECT creador, informacionAdicional from Catalogos WHERE nombreCatalogo='" + escape(catalogName) + "'";
				Console.WriteLine(cgcl.CommandText);
				IDataReader rgcl = cgcl.ExecuteReader();
				while(rgcl.Read())
				{
					items = items + 1;
					if (rgcl["creador"] != DBNull.Value)
					{
						creator = rgcl.GetString(0);
					}
					if (rgcl["informacionAdicional"] != DBNull.Value)
					{
						aditionalInfo = rgcl.GetString(1);
					}
				}
				cgcl.Dispose();
				DBClose();
				if(items==0) return eStatusDB.ValueNotFound;
				return eStatusDB.Success;
			}
			catch(Exception e)
			{
                DBClose();
				return eStatusDB.QueryError;
			}
		}

		/// <summary>
		/// Overwrites creator and note, sent through genericInsert; an unknown catalogue changes 0
		/// rows and returns QueryError.
		/// </summary>
		public eStatusDB setCatalogInfo(string catalogName, string creator, string aditionalInfo)
		{
			string sqlUpdate = "UPDATE Catalogos SET creador='" + escape(creator) + "', informacionAdicional='" + escape(aditionalInfo) + "'"
				+ "  WHERE nombreCatalogo='"+escape(catalogName)+"'";

			return genericInsert(sqlUpdate);
		}
		#endregion
		#region Query's generales
		#region Origin
		/// <summary>
		/// Doubles each single quote so a value stays inside its SQL string literal: "it's" becomes
		/// "it''s". A null input returns null, which C# concatenation turns into an empty string,
		/// so the SQL receives ''.
		/// </summary>
		private static string escape(string value)
		{
			if (value == null) return null;
			return value.Replace("'", "''");
		}

		/// <summary>
		/// Null is tested by columnName but the value is read from position 0, so the query must
		/// select that column first. Names are trimmed and appended to the caller's list without
		/// clearing it.
		/// </summary>
		private eStatusDB genericGetListOfStrings(string query, string columnName,
			ref IList returnList)
		{
			if (!DBOpen()) return eStatusDB.ConectionError;

			try
			{
				int items = 0;
				IDbCommand cgagd = fc.CreateCommand();
				cgagd.CommandText = query;
				Console.WriteLine(cgagd.CommandText);
				IDataReader rgagd = cgagd.ExecuteReader();
				while(rgagd.Read())
				{
					items = items + 1;
					if (rgagd[columnName] != DBNull.Value)
					{
						returnList.Add(rgagd.GetString(0).TrimEnd());
					}
				}
				cgagd.Dispose();
				DBClose();
				if(items==0) return eStatusDB.ValueNotFound;
				return eStatusDB.Success;
			}
			catch(Exception e)
			{
                DBClose();
				Console.WriteLine ("FirebirdDriver (genericGetListOfStrings)" +
					": Error al intentar lanzar la consulta. \n Motivo: " + e.Message);
				return eStatusDB.QueryError;
			}
		}

		/// <summary>
		/// Runs any non-query statement, not only INSERTs; the UPDATE methods above use it too.
		/// Zero affected rows maps to QueryError, and exceptions are written to the console before
		/// the connection is closed.
		/// </summary>
		private eStatusDB genericInsert(string insertQuery)
		{
			if (!DBOpen()) return eStatusDB.ConectionError;

			try
			{
				IDbCommand cgi = fc.CreateCommand();
				cgi.CommandText = insertQuery;
				Console.WriteLine(cgi.CommandText);
				int result = cgi.ExecuteNonQuery();
				cgi.Dispose();
				DBClose();
				if(result==0) return eStatusDB.QueryError;
				return eStatusDB.Success;
			}
			catch(Exception e)
			{
                DBClose();
				Console.WriteLine ("FirebirdDriver (genericInsert): " +
					"Error al intentar lanzar la consulta. \n Motivo: " + e.Message);
				return eStatusDB.QueryError;
			}
		}
		#endregion
		#endregion
		#endregion
	}
}
