using System;

namespace RENLALIO.Database.Interfaces {
	/// <summary>
	/// Every operation reports its outcome through eStatusDB, and results come back through ref
	/// parameters. Callers should read a ref value only after checking the status, because a failed
	/// call gives no shown guarantee about what those values hold.
	/// </summary>
	internal interface DatabaseInterface {
		/* *************************************************************
		 ******** Obsertatory info
		 ************************************************************ */

		/// <summary>
		/// Observatory location info
		/// </summary>
		RENLALIO.ValsaRio.Astro.ObservatoryLocation Observatory {
			// The observatory location is kept with the database contract, so the
			// position-dependent work reads the site through the same object that serves the
			// queries.
			get;
			set;
		}

		/* *************************************************************
		 ******** Database info methods
		 ************************************************************* */
		/// <summary>
		/// Disconnects from the database
		/// </summary>
		eStatusDB Disconnect();

		/// <summary>
		/// Retrieves the version of the database
		/// </summary>
		/// <param name="dbVersion">Database version</param>
		eStatusDB getMetaVersion(ref double dbVersion);

		/// <summary>
		/// Retrieves the count of objects in the database
		/// </summary>
		/// <param name="dbObjects">Number of objects in the database</param>
		eStatusDB getMetaObjects(ref int dbObjects);

		/* *************************************************************
		 ******** Database queries
		 ************************************************************* */
		/// <summary>
		/// Returns Right Asentation and Declination for a given object
		/// </summary>
		/// <param name="objectSearched">Object to retrieve</param>
		/// <param name="AR">Object´s right ascention</param> 
		/// <param name="DC">Object´s declination</param>
		eStatusDB getObjectCoordinates(string objectSearched, ref double AR, ref double DC);

		/// <summary>
		/// Retrieves an object from the database.
		/// </summary>
		/// <param name="objectSearched">Object to retrieve</param>
		/// <param name="name">returned object name</param>
		/// <param name="commonName">object´s popular name</param>
		/// <param name="AR">Object´s right ascention</param>
		/// <param name="DC">Object´s declination</param>
		/// <param name="sizeX">Object´s size x angle</param>
		/// <param name="sizeY">Object´s size y angle</param>
		/// <param name="distance">Distance to the object</param>
		/// <param name="nVisit">Number of visits to the object</param>
		/// <param name="aditionalInfo">Aditional info given by the user</param>
		/// <param name="magnitude">Array of magnitudes. 0 = UBV, 1 = RGB, 2 = HIIJHKLMN</param>
		/// <param name="catalogs">Catalogs names to which the object belongs</param>
		/// <param name="objectType">Type of object</param>
		/// <param name="constellation">Constellation to which the object belongs</param>
		/// <param name="nTuples">Number of returned objects to be retrieved</param> 
		/// <param name="likeSearch">If true do a LIKE search, otherwise a strict search.</param>
		/// <returns>Database results</returns>
		eStatusDB getObjectInfo(string objectSearched, ref string name, ref string commonName, ref double AR, ref double DC, ref int sizeX, ref int sizeY, ref double distance, ref int nVisit, ref string aditionalInfo, ref double[] magnitude, ref string[] catalogs, ref string objectType, ref string constellation, ref int nTuples, bool likeSearch);

		/// <summary>
		/// Returns the separation between double stars
		/// </summary>
		/// <param name="doubleStarName">Double star name</param>
		/// <param name="separation">Result separation</param>
		/// <returns>Database results</returns>
		eStatusDB getDoubleStarSeparation(string doubleStarName, ref double separation);

		/// <summary>
		/// This function register a new visit of one object into the database
		/// </summary>
		/// <param name="objectName">Object name given by the user</param>
		/// <returns>Database results</returns>
		eStatusDB newVisitOfObject(string objectName);

		/// <summary>
		/// This function retrieves the visits for a given object
		/// </summary>
		/// <param name="objectName">Object name given by the user</param>
		/// <param name="nVisits">Number of visits to the object</param>
		/// <returns>Database results</returns>
		eStatusDB getVisitOfObject(string objectName, ref int nVisits);

		/// <summary>
		/// This function retrieves the name of an object given a certain name
		/// </summary>
		/// <param name="objectSearched">Name of the object</param>
		/// <param name="name">Name of the object found</param>
		/// <returns>Database results</returns>
		eStatusDB getObjectNameLikeByName(string objectSearched, ref string name);

		/// <summary>
		/// This function retrieves a list of objects given a certain name
		/// </summary>
		/// <param name="objectSearched">Name of the object</param>
		/// <param name="returnList">List of items found</param>
		/// <returns>Database results</returns>
		eStatusDB getObjectNameLikeList(string objectSearched, ref System.Collections.IList returnList);

		/// <summary>
		/// Retrieves a list of constelations
		/// </summary>
		/// <param name="returnList">List of items found</param>
		/// <returns>Database results</returns>
		eStatusDB getConstList(ref System.Collections.IList returnList);

		/// <summary>
		/// Retrieves a list of catalog names
		/// </summary>
		/// <param name="returnList">List of items found</param>
		/// <returns>Database results</returns>
		eStatusDB getCatalogList(ref System.Collections.IList returnList);

		/// <summary>
		/// Retrieves a list of catalog names
		/// </summary>
		/// <param name="returnList">List of items found</param>
		/// <param name="onlyUserCatalogs">If true retrieve only user created catalogs.</param>
		/// <returns>Database results</returns>
		eStatusDB getCatalogList(ref System.Collections.IList returnList, bool onlyUserCatalogs);

		/// <summary>
		/// This function retrieves a type object list
		/// </summary>
		/// <param name="returnList">List of items found</param>
		/// <returns>Database results</returns>
		eStatusDB getTypeObjectList(ref System.Collections.IList returnList);

		/// <summary>
		/// This function retrieves the filter in string format and ready to be used in queries
		/// </summary>
		/// <returns>Filter string to be used in queries.</returns>
		String getFilterString();

		/// <summary>
		/// This function sets the filtering options
		/// </summary>
		/// <param name="filterString">Filter string to be set.</param>
		void setFilterString(String filterString); 

		/// <summary>
		/// This function retrieves a value given a key and a subkey
		/// </summary>
		/// <param name="keyName">Name of the key to retrieve</param>
		/// <param name="placeName">Name of the subkey to retrieve</param>
		/// <param name="keyValue">Result of the query</param>
		eStatusDB getKeyValueByPlace(String keyName, String placeName, ref object keyValue);

		/* ***************************************************************
		 ******** Telescope methods
		 ************************************************************** */
		/// <summary>
		/// Creates a new reflector type
		/// </summary>
		/// <param name="scopeName">Name of the new Telescope type</param>
		/// <param name="scopeDiameter">Telescope mirror diameter</param>
		/// <param name="scopeFocalLenght">Telescope focal distance</param>
		/// <param name="description">Additional info given by the user.</param>
		/// <returns>Database results</returns>
		eStatusDB addScope(string scopeName, int scopeDiameter, int scopeFocalLenght, string description);

		/// <summary>
		/// Delete an existing reflector type
		/// </summary>
		/// <param name="scopeName">Name of the scope to be deleted.</param>
		/// <returns>Database results</returns>
		eStatusDB deleteScope(string scopeName);

		/// <summary>
		/// Retrieves the values of a reflector type
		/// </summary>
		/// <param name="scopeName">Name of the reflector type</param>
		/// <param name="scopeDiameter">Telescope mirror diameter</param>
		/// <param name="scopeFocalLenght">Telecope focal distance</param>
		/// <param name="description">Additional info given by the user</param>
		/// <returns>Database results</returns>
		eStatusDB getScope(string scopeName, ref int scopeDiameter, ref int scopeFocalLenght, ref string description);

		/// <summary>
		/// Retrieves a list of available reflector types
		/// </summary>
		/// <param name="returnList">List of reflector types names</param>
		/// <returns>Databse result</returns>
		eStatusDB getScopeList(ref System.Collections.IList returnList);

		/* ***************************************************************
		 ******** Camera methods
		 ************************************************************** */
		/// <summary>
		/// This function creates a new type of camera in the database
		/// </summary>
		/// <param name="camName">Name of the camera</param>
		/// <param name="pxX">Size of pixel in X axis in mm</param>
		/// <param name="pxY">Size of pixel in Y axis in mm</param>
		/// <param name="description">Additional info given by the user</param>
		/// <returns>Database results</returns>
		eStatusDB addCamera(string camName, double pxX, double pxY, string description);

		/// <summary>
		/// This function deletes a type of camera from the database
		/// </summary>
		/// <param name="cameraName">Name of the camera type</param>
		/// <returns>Database results</returns>
		eStatusDB deleteCamera(string cameraName);

		/// <summary>
		/// This function retrieves a camera info from the database
		/// </summary>
		/// <param name="cameraName">Name of the camera</param>
		/// <param name="pxX">Size in mm of pixel in X axis</param>
		/// <param name="pxY">Size in mm of pixel in Y axis</param>
		/// <param name="description">Additional info given by the user</param>
		/// <returns>Database results</returns>
		eStatusDB getCamera(string cameraName, ref double pxX, ref double pxY, ref string description);

		/// <summary>
		/// This function retrieves a list of the available camera types
		/// </summary>
		/// <param name="returnList">List of camera types</param>
		/// <returns>Database results</returns>
		eStatusDB getCameraList(ref System.Collections.IList returnList);

		/* **************************************************************
		 ******** Place & Site methods
		 ************************************************************* */
		/// <summary>
		/// This function creates a new stargazing site in the database
		/// </summary>
		/// <param name="siteName">Name of the site</param>
		/// <param name="lat">Latitude of the place</param>
		/// <param name="lon">Longitude of the place</param>
		/// <param name="alt">Altitude of the place</param>
		/// <param name="temp">Average temperature of the place</param>
		/// <param name="press">Average pressure of the place</param>
		/// <param name="description">Additional info given by the user</param>
		/// <returns>Database results</returns>
		eStatusDB addSite(string siteName, double lat, double lon, int alt, int temp, int press, string description);

		/// <summary>
		/// This function updates the info of a stargazing site in the database
		/// </summary>
		/// <param name="siteName">Name of the site</param>
		/// <param name="lat">Latitude of the place</param>
		/// <param name="lon">Longitude of the place</param>
		/// <param name="alt">Altitude of the place</param>
		/// <param name="temp">Average temperature of the place</param>
		/// <param name="press">Average pressure of the place</param>
		/// <param name="description">Additional info given by the user</param>
		eStatusDB updateSite(string siteName, double lat, double lon, int alt, int temp, int press, string description);

		/// <summary>
		/// This function deletes a site from the database
		/// </summary>
		/// <param name="siteName">Name of the site to be deleted</param>
		/// <returns>Database results</returns>
		eStatusDB deleteSite(string siteName);

		/// <summary>
		/// This funtion retrieves the values of a site from the database
		/// </summary>
		/// <param name="siteName">Name of the site to be retrieved</param>
		/// <param name="lat">Latitude of the place</param>
		/// <param name="lon">Longitude of the place</param>
		/// <param name="alt">Altitude of the place</param>
		/// <param name="temp">Average temperature of the place</param>
		/// <param name="press">Average pressure of the place</param>
		/// <param name="description">Additional info given by the user</param>
		/// <returns>Database results</returns>
		eStatusDB getSite(string siteName, ref double lat, ref double lon, ref int alt, ref int temp, ref int press, ref string description);

		/// <summary>
		/// This function retrives a list of all site names available in the database
		/// </summary>
		/// <param name="returnList">List of sites names</param>
		/// <returns>Database results</returns>
		eStatusDB getSiteList(ref System.Collections.IList returnList);

		/* **************************************************************
		 ******** Generic Methods
		 *************************************************************** */
		/// <summary>
		/// Retrieves the value of a key from the database
		/// </summary>
		/// <param name="keyName">Key name to be retrieved</param>
		/// <param name="keyValue">Key value</param>
		/// <returns>Database results</returns>
		eStatusDB getDbRegistryValue(string keyName, ref string keyValue);

		/// <summary>
		/// Set the value of a key in the database
		/// </summary>
		/// <param name="keyName">Key name to set</param>
		/// <param name="keyValue">Key value to set</param>
		/// <returns>Database results</returns>
		eStatusDB setDbRegistryValue(string keyName, string keyValue);

		/* **************************************************************
		 ******** Routes Methods
		 *************************************************************** */
		/// <summary>
		/// Adds a new route to the database
		/// </summary>
		/// <param name="routeName">Name of the new route</param>
		/// <param name="creatorName">Creator of the route</param>
		/// <param name="aditionalInfo">Additonal info given by the user</param>
		/// <returns>Database results</returns>
		eStatusDB addRoute(string routeName, string creatorName, string aditionalInfo);

		/// <summary>
		///  Retrieves an existing route from the database
		/// </summary>
		/// <param name="routeName">Name of the route to be retrieved</param>
		/// <param name="creatorName">Creator of the route</param>
		/// <param name="date">Creation date of the route</param>
		/// <param name="aditionalInfo">Additional info given by the user</param>
		eStatusDB getRouteInfo(string routeName, ref string creatorName, ref System.DateTime date, ref string aditionalInfo);

		/// <summary>
		/// Removes a route from the database
		/// </summary>
		/// <param name="routeName">Name of the route to be deleted</param>
		/// <returns>Database results</returns>
		eStatusDB delRoute(string routeName);

		/// <summary>
		/// Reetrieves a list of routes from the database
		/// </summary>
		/// <param name="routes">List of routes</param>
		/// <returns>Database results</returns>
		eStatusDB getRoutes(ref System.Collections.IList routes);

		/// <summary>
		/// Inserts a new object into a route
		/// </summary>
		/// <param name="routeName">Route to which the object belongs</param>
		/// <param name="objectName">Name of the object to be inserted</param>
		/// <param name="adtionalInfo">Additional info given by the user</param>
		/// <returns>Database results</returns>
		eStatusDB addObjectToRoute(string routeName, string objectName, string adtionalInfo);

		/// <summary>
		/// Deletes an object from a route
		/// </summary>
		/// <param name="routeName">Route where the object belongs</param>
		/// <param name="objectName">Name of the object to be deleted</param>
		/// <returns>Database results</returns>
		eStatusDB delObjectFromRoute(string routeName, string objectName);

		/// <summary>
		/// Retrieves a list of objects in a route
		/// </summary>
		/// <param name="routeName">Name of the route</param>
		/// <param name="objectList">Objects in the route</param>
		/// <returns>Database results</returns>
		eStatusDB getObjectListFromRoute(string routeName, ref System.Collections.IList objectList);

		/// <summary>
		/// Sets the additional info of an object in the route
		/// </summary>
		/// <param name="routeName">Route where the object belongs</param>
		/// <param name="objectName">Name of the object</param>
		/// <param name="aditionalInfo">Additional info of the object to be set</param>
		/// <returns>Database results</returns>
		eStatusDB setObjectRouteInfo(string routeName, string objectName, string aditionalInfo);

		/// <summary>
		/// Retrieves the additional info of an object in a route
		/// </summary>
		/// <param name="routeName">Route where the object belongs</param>
		/// <param name="objectName">Name of the object</param>
		/// <param name="aditionalInfo">Additional object info</param>
		/// <returns>Database results</returns>
		eStatusDB getObjectRouteInfo(string routeName, string objectName, ref string aditionalInfo);

		/// <summary>
		/// Sets the additional info of a route
		/// </summary>
		/// <param name="routeName">Name of the route</param>
		/// <returns>Database results</returns>
		eStatusDB setRouteInfo(string routeName, string aditionalInfo);

		/// <summary>
		/// Retrieves the additional info of a route
		/// </summary>
		/// <param name="routeName">Name of the route</param>
		/// <param name="aditionalInfo">Additional info of the route</param>
		/// <returns>Database results</returns>
		eStatusDB getRouteInfo(string routeName, ref string aditionalInfo);

		/* **************************************************************
		 ******** Catalogs & Objects Methods
		 *************************************************************** */
		/// <summary>
		/// This function allows to change the data of any object.
		/// </summary>
		/// <param name="objectName">Name given by the user</param>
		/// <param name="commonName">Common name of the object</param>
		/// <param name="AR">Right Ascention</param>
		/// <param name="DC">Declination</param>
		/// <param name="epoch">Epoch of coordinates</param>
		/// <param name="sizeX">Size of the object in minutes of arc to X axis</param>
		/// <param name="sizeY">Size of the object im minutes of arc to Y axis</param>
		/// <param name="distance">Distance to the object in light years</param>
		/// <param name="aditionalInfo">Additonal info given by the user</param>
		/// <param name="magnitudeMin">Minimum magnitude of the object</param>
		/// <param name="magnitudeMax">Maximum magnitude of the object</param>
		/// <param name="objectType">Object type</param>
		/// <param name="constellation">Constellation where the object belongs</param>
		eStatusDB setUserObjectInfo(string objectName, string commonName, double AR, double DC, int epoch, int sizeX, int sizeY, double distance, string aditionalInfo, double magnitudeMin, double magnitudeMax, string objectType, string constellation);

		/// <summary>
		/// This function allows to change the data of any object.
		/// </summary>
		/// <param name="objectName">Name given by the user</param>
		/// <param name="commonName">Common name of the object</param>
		/// <param name="AR">Right Ascention</param>
		/// <param name="DC">Declination</param>
		/// <param name="epoch">Epoch of coordinates</param>
		/// <param name="sizeX">Size of the object in minutes of arc to X axis</param>
		/// <param name="sizeY">Size of the object im minutes of arc to Y axis</param>
		/// <param name="distance">Distance to the object in light years</param>
		/// <param name="aditionalInfo">Additonal info given by the user</param>
		/// <param name="magnitudeStd">Main magnitude of the object</param>
		/// <param name="objectType">Object type</param>
		/// <param name="constellation">Constellation where the object belongs</param>
		eStatusDB setUserObjectInfo(string objectName, string commonName, double AR, double DC, int epoch, int sizeX, int sizeY, double distance, string aditionalInfo, double magnitudeStd, string objectType, string constellation);

		/// <summary>
		/// This function deletes an object from the database
		/// </summary>
		/// <param name="objectName">Name of the object</param>
		eStatusDB deleteUserObject(string objectName);

		/// <summary>
		/// This function creates a new catalog
		/// </summary>
		/// <param name="catalogName">Name of the new catalog</param>
		eStatusDB addUserCatalog(string catalogName);

		/// <summary>
		/// This function removes an existing catalog
		/// </summary>
		/// <param name="catalogName">Name of the catalog to be removed</param>
		eStatusDB deleteUserCatalog(string catalogName);

		/// <summary>
		/// This function retrieves a list of objects from a catalog
		/// </summary>
		/// <param name="catalogName">Name of the catalog</param>
		/// <param name="objectList">List of objects in the catalog</param>
		eStatusDB getObjectListFromCatalog(string catalogName, ref System.Collections.IList objectList);

		/// <summary>
		/// This function retrieves the information of a catalog
		/// </summary>
		/// <param name="catalogName">Name of the catalog</param>
		/// <param name="creator">Creator of the catalog, RENLALIO for the system catalogs</param>
		/// <param name="aditionalInfo">Aditional info of the catalog</param>
		eStatusDB getCatalogInfo(string catalogName, ref string creator, ref string aditionalInfo);

		/// <summary>
		/// This function modifies the information about a catalog
		/// </summary>
		/// <param name="catalogName">Name of the catalog</param>
		/// <param name="creator">Creator of the catalog</param>
		/// <param name="aditionalInfo">Additional info of the catalog</param>
		eStatusDB setCatalogInfo(string catalogName, string creator, string aditionalInfo);
	}

	/// <summary>
	/// The member order fixes the numeric values, and ConectionError is first, so a default or
	/// zero-initialised eStatusDB reads as a connection error rather than as Success. Reordering
	/// the members changes what stored or cast numbers mean.
	/// </summary>
	public enum eStatusDB { ConectionError, Success, QueryError, ValueNotFound }
}
