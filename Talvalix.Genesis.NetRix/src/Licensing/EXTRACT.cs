namespace Talvalix.Genesis.NetRix.Licensing
{
	/// <summary>
	/// Summary description for EXTRACT.
	/// </summary>
	internal enum EXTRACT
	{
		/// <summary>
		/// The order fixes the numeric values, 0 and 1, that any stored or cast values depend on.
		/// </summary>
		RUNTIME_SN,
		DESIGNTIME_SN,
	}
}
