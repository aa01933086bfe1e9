using System;
using System.Reflection;
using System.Resources;
using System.Runtime.InteropServices;

[assembly: AssemblyVersionAttribute("2.2.0.0")]
[assembly: SatelliteContractVersionAttribute("2.2.0.0")]
[assembly: AssemblyTitleAttribute("DormeBex")]
[assembly: AssemblyTrademarkAttribute("Translate Northwind")]
[assembly: AssemblyDescriptionAttribute("assembly with language definitions for i18n localization")]
[assembly: AssemblyConfigurationAttribute("")]
[assembly: AssemblyCompanyAttribute("Northwind Public Office")]
[assembly: CLSCompliantAttribute(false)]
[assembly: GuidAttribute("b60a1563-fddc-41d6-b72b-a3faaebf78e2")]

[assembly:System.Reflection.AssemblyDelaySign(false)]
[assembly:System.Reflection.AssemblyKeyName("")]
