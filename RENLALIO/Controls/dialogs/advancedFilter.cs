using RENLALIO.Database;

namespace RENLALIO.Controls.dialogs
{
	/// <summary>
	/// Filtro avanzado de consultas: UCGoto lo crea con la base de datos y lo muestra modal.
	/// </summary>
	public class advancedFilter : System.Windows.Forms.Form
	{
		public advancedFilter(ref eqDatabase db)
		{
		}
	}
}
