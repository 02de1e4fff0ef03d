namespace Midalin.MW.Business.UnifiedAV.Providers.SyberaProvider.Response
{
	/// <summary>
	/// Marker for the types that StringExtensions.ConvertJSonToObject and
	/// ConvertJsonToEnumerableObject read a SYBERA response body into.
	/// </summary>
	public interface ISyberaResponse
	{
	}
}
