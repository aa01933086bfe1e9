/* Catalogue database of eqDatabase (misalix.db). Run with isql-fb after a CREATE DATABASE line
   (PAGE_SIZE 8192 DEFAULT CHARACTER SET NONE). Column order follows the SELECT * and the
   positional INSERTs of RENLALIO.Database.cs. */
CREATE TABLE MetaInfo (version DOUBLE PRECISION);

CREATE TABLE Objetos (
  nombreObjeto VARCHAR(60) NOT NULL PRIMARY KEY,
  nombreComunObjeto VARCHAR(100),
  AR DOUBLE PRECISION,
  DC DOUBLE PRECISION,
  Epoca DOUBLE PRECISION,
  tamanoAparenteX INTEGER,
  tamanoAparenteY INTEGER,
  distanciaTierra DOUBLE PRECISION,
  nVisitas INTEGER DEFAULT 0,
  informacionAdicional VARCHAR(1000),
  nombreConstelacion VARCHAR(60));

CREATE TABLE Magnitudes (
  nombreObjeto VARCHAR(60) NOT NULL REFERENCES Objetos ON DELETE CASCADE,
  Magnitud DOUBLE PRECISION);
CREATE TABLE Tipos (nombreTipo VARCHAR(60) NOT NULL PRIMARY KEY);
CREATE TABLE ObjetoDeTipo (
  nombreObjeto VARCHAR(60) NOT NULL REFERENCES Objetos ON DELETE CASCADE,
  nombreTipo VARCHAR(60));
CREATE TABLE Constelaciones (nombreConstelacion VARCHAR(60) NOT NULL PRIMARY KEY);
CREATE TABLE ObjetosObjetos (
  nombreObjeto VARCHAR(60) NOT NULL,
  nombreObjetoRelacionado VARCHAR(60) NOT NULL,
  separacionAngular DOUBLE PRECISION);

CREATE TABLE Catalogos (
  nombreCatalogo VARCHAR(60) NOT NULL PRIMARY KEY,
  propietario VARCHAR(20),
  creador VARCHAR(60),
  informacionAdicional VARCHAR(1000));
CREATE TABLE ObjetosCatalogados (
  nombreObjeto VARCHAR(60) NOT NULL REFERENCES Objetos ON DELETE CASCADE,
  nombreCatalogo VARCHAR(60) NOT NULL REFERENCES Catalogos ON DELETE CASCADE);

CREATE TABLE Recorridos (
  nombreRecorrido VARCHAR(60) NOT NULL PRIMARY KEY,
  creador VARCHAR(60),
  fechaCreacion DATE,
  informacionAdicional VARCHAR(1000));
CREATE TABLE RecorridosDeObjetos (
  nombreObjeto VARCHAR(60) NOT NULL,
  nombreRecorrido VARCHAR(60) NOT NULL REFERENCES Recorridos ON DELETE CASCADE,
  informacionAdicional VARCHAR(1000));

CREATE TABLE SOLARSYS (
  NAME VARCHAR(60) NOT NULL PRIMARY KEY,
  OBJECTTYPE VARCHAR(10),
  EPOCH DOUBLE PRECISION,
  EQUINOX DOUBLE PRECISION,
  EXENTRICITY DOUBLE PRECISION,
  INCLINATION DOUBLE PRECISION,
  NODE DOUBLE PRECISION,
  PERIHELIONARGUMENT DOUBLE PRECISION,
  PERIHELIONDISTANCE DOUBLE PRECISION,
  SEMIMAJORAXIS DOUBLE PRECISION,
  MEANANOMALY DOUBLE PRECISION,
  MH DOUBLE PRECISION,
  MG DOUBLE PRECISION,
  DUMMY DOUBLE PRECISION);

CREATE TABLE TipoHardware (
  tipoHardware VARCHAR(20) NOT NULL,
  nombreHardware VARCHAR(60) NOT NULL,
  informacionAdicional VARCHAR(1000),
  PRIMARY KEY (tipoHardware, nombreHardware));
CREATE TABLE ClaveTipoHardware (
  nombreClave VARCHAR(60) NOT NULL,
  tipoHardware VARCHAR(20) NOT NULL,
  nombreHardware VARCHAR(60) NOT NULL,
  valorClave DOUBLE PRECISION,
  FOREIGN KEY (tipoHardware, nombreHardware) REFERENCES TipoHardware ON DELETE CASCADE);

CREATE TABLE Lugares (
  nombreLugar VARCHAR(60) NOT NULL PRIMARY KEY,
  coordenadaLatitud DOUBLE PRECISION,
  coordenadaLongitud DOUBLE PRECISION,
  altura INTEGER,
  temperatura INTEGER,
  presion INTEGER,
  informacionAdicional VARCHAR(1000));
CREATE TABLE ClavesLugares (
  nombreClave VARCHAR(60) NOT NULL,
  nombreLugar VARCHAR(60) NOT NULL REFERENCES Lugares ON DELETE CASCADE,
  valorClave VARCHAR(255));

/* Starter rows: what ProgramOptions.FirstTime asks for (longitude positive to the west). */
INSERT INTO MetaInfo VALUES (1.0);
INSERT INTO Lugares VALUES ('Observatorio por defecto', 28.316944, 16.420278, 400, 15, 1010, '');
INSERT INTO TipoHardware VALUES ('Scope', 'Garnenor VISAC', '');
INSERT INTO ClaveTipoHardware VALUES ('ScopeDiameter', 'Scope', 'Garnenor VISAC', 200);
INSERT INTO ClaveTipoHardware VALUES ('ScopeFocalLenght', 'Scope', 'Garnenor VISAC', 1800);

INSERT INTO Tipos VALUES ('Estrella');
INSERT INTO Tipos VALUES ('double star');
INSERT INTO Tipos VALUES ('variable star');
INSERT INTO Tipos VALUES ('Galaxia');
INSERT INTO Tipos VALUES ('Nebulosa');
INSERT INTO Catalogos VALUES ('HR', 'system', 'RENLALIO', 'Yale Bright Star Catalogue');
INSERT INTO Catalogos VALUES ('Estrellas dobles', 'system', 'RENLALIO', '');
INSERT INTO Catalogos VALUES ('User Catalog', 'user', 'user', '');

/* Bright stars, J2000: RA in hours, Dec in degrees, V magnitude. */
INSERT INTO Objetos (nombreObjeto, nombreComunObjeto, AR, DC, Epoca, nombreConstelacion) VALUES ('HR2491', 'Sirius', 6.75247, -16.7161, 2000, 'Canis Major');
INSERT INTO Objetos (nombreObjeto, nombreComunObjeto, AR, DC, Epoca, nombreConstelacion) VALUES ('HR2326', 'Canopus', 6.39919, -52.6956, 2000, 'Carina');
INSERT INTO Objetos (nombreObjeto, nombreComunObjeto, AR, DC, Epoca, nombreConstelacion) VALUES ('HR5340', 'Arcturus', 14.26103, 19.1825, 2000, 'Bootes');
INSERT INTO Objetos (nombreObjeto, nombreComunObjeto, AR, DC, Epoca, nombreConstelacion) VALUES ('HR7001', 'Vega', 18.61564, 38.7836, 2000, 'Lyra');
INSERT INTO Objetos (nombreObjeto, nombreComunObjeto, AR, DC, Epoca, nombreConstelacion) VALUES ('HR1708', 'Capella', 5.27817, 45.9981, 2000, 'Auriga');
INSERT INTO Objetos (nombreObjeto, nombreComunObjeto, AR, DC, Epoca, nombreConstelacion) VALUES ('HR1713', 'Rigel', 5.24231, -8.2017, 2000, 'Orion');
INSERT INTO Objetos (nombreObjeto, nombreComunObjeto, AR, DC, Epoca, nombreConstelacion) VALUES ('HR2943', 'Procyon', 7.65503, 5.2250, 2000, 'Canis Minor');
INSERT INTO Objetos (nombreObjeto, nombreComunObjeto, AR, DC, Epoca, nombreConstelacion) VALUES ('HR2061', 'Betelgeuse', 5.91953, 7.4069, 2000, 'Orion');
INSERT INTO Objetos (nombreObjeto, nombreComunObjeto, AR, DC, Epoca, nombreConstelacion) VALUES ('HR7557', 'Altair', 19.84639, 8.8683, 2000, 'Aquila');
INSERT INTO Objetos (nombreObjeto, nombreComunObjeto, AR, DC, Epoca, nombreConstelacion) VALUES ('HR1457', 'Aldebaran', 4.59867, 16.5092, 2000, 'Taurus');
INSERT INTO Objetos (nombreObjeto, nombreComunObjeto, AR, DC, Epoca, nombreConstelacion) VALUES ('HR6134', 'Antares', 16.49014, -26.4319, 2000, 'Scorpius');
INSERT INTO Objetos (nombreObjeto, nombreComunObjeto, AR, DC, Epoca, nombreConstelacion) VALUES ('HR5056', 'Spica', 13.41989, -11.1614, 2000, 'Virgo');
INSERT INTO Objetos (nombreObjeto, nombreComunObjeto, AR, DC, Epoca, nombreConstelacion) VALUES ('HR2990', 'Pollux', 7.75525, 28.0261, 2000, 'Gemini');
INSERT INTO Objetos (nombreObjeto, nombreComunObjeto, AR, DC, Epoca, nombreConstelacion) VALUES ('HR8728', 'Fomalhaut', 22.96083, -29.6222, 2000, 'Piscis Austrinus');
INSERT INTO Objetos (nombreObjeto, nombreComunObjeto, AR, DC, Epoca, nombreConstelacion) VALUES ('HR7924', 'Deneb', 20.69053, 45.2803, 2000, 'Cygnus');
INSERT INTO Objetos (nombreObjeto, nombreComunObjeto, AR, DC, Epoca, nombreConstelacion) VALUES ('HR3982', 'Regulus', 10.13953, 11.9672, 2000, 'Leo');
INSERT INTO Objetos (nombreObjeto, nombreComunObjeto, AR, DC, Epoca, nombreConstelacion) VALUES ('HR2891', 'Castor', 7.57667, 31.8883, 2000, 'Gemini');
INSERT INTO Objetos (nombreObjeto, nombreComunObjeto, AR, DC, Epoca, nombreConstelacion) VALUES ('HR4301', 'Dubhe', 11.06214, 61.7508, 2000, 'Ursa Major');
INSERT INTO Objetos (nombreObjeto, nombreComunObjeto, AR, DC, Epoca, nombreConstelacion) VALUES ('HR424', 'Polaris', 2.53031, 89.2642, 2000, 'Ursa Minor');
INSERT INTO Objetos (nombreObjeto, nombreComunObjeto, AR, DC, Epoca, nombreConstelacion) VALUES ('HR5054', 'Mizar', 13.39875, 54.9253, 2000, 'Ursa Major');
INSERT INTO Objetos (nombreObjeto, nombreComunObjeto, AR, DC, Epoca, nombreConstelacion) VALUES ('HR7417', 'Albireo', 19.51203, 27.9597, 2000, 'Cygnus');
INSERT INTO Magnitudes VALUES ('HR2491', -1.46);
INSERT INTO Magnitudes VALUES ('HR2326', -0.74);
INSERT INTO Magnitudes VALUES ('HR5340', -0.05);
INSERT INTO Magnitudes VALUES ('HR7001', 0.03);
INSERT INTO Magnitudes VALUES ('HR1708', 0.08);
INSERT INTO Magnitudes VALUES ('HR1713', 0.13);
INSERT INTO Magnitudes VALUES ('HR2943', 0.34);
INSERT INTO Magnitudes VALUES ('HR2061', 0.50);
INSERT INTO Magnitudes VALUES ('HR7557', 0.76);
INSERT INTO Magnitudes VALUES ('HR1457', 0.86);
INSERT INTO Magnitudes VALUES ('HR6134', 0.96);
INSERT INTO Magnitudes VALUES ('HR5056', 0.97);
INSERT INTO Magnitudes VALUES ('HR2990', 1.14);
INSERT INTO Magnitudes VALUES ('HR8728', 1.16);
INSERT INTO Magnitudes VALUES ('HR7924', 1.25);
INSERT INTO Magnitudes VALUES ('HR3982', 1.35);
INSERT INTO Magnitudes VALUES ('HR2891', 1.58);
INSERT INTO Magnitudes VALUES ('HR4301', 1.79);
INSERT INTO Magnitudes VALUES ('HR424', 1.98);
INSERT INTO Magnitudes VALUES ('HR5054', 2.04);
INSERT INTO Magnitudes VALUES ('HR7417', 3.08);
INSERT INTO Constelaciones SELECT DISTINCT nombreConstelacion FROM Objetos;
INSERT INTO ObjetosCatalogados SELECT nombreObjeto, 'HR' FROM Objetos;
INSERT INTO ObjetosCatalogados SELECT nombreObjeto, 'Estrellas dobles' FROM Objetos WHERE nombreObjeto IN ('HR2891', 'HR5054', 'HR7417');
INSERT INTO ObjetoDeTipo SELECT nombreObjeto, 'double star' FROM ObjetosCatalogados WHERE nombreCatalogo = 'Estrellas dobles';
/* The pairs' separations in arc seconds, as the GoTo panel shows them for a double star. */
INSERT INTO ObjetosObjetos VALUES ('HR2891', 'HR2890', 5.4);
INSERT INTO ObjetosObjetos VALUES ('HR5054', 'HR5055', 14.4);
INSERT INTO ObjetosObjetos VALUES ('HR7417', 'HR7418', 34.4);
INSERT INTO ObjetoDeTipo SELECT nombreObjeto, 'Estrella' FROM Objetos WHERE nombreObjeto NOT IN (SELECT nombreObjeto FROM ObjetoDeTipo);
COMMIT;
