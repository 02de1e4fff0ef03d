/*
 * COM interface for the searcher made by the update session: WuaHelper sets its properties, then
 * calls Search with a criteria string and reads the Updates of the result.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace WUApiLib
{
    [CompilerGenerated]
    [Guid("8F45ABF1-F9AE-4B95-A933-F0F66E5056EA")]
    [ComImport]
    [TypeIdentifier]
    public interface IUpdateSearcher
    {
        [DispId(1610743812)]
        bool IncludePotentiallySupersededUpdates
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(1610743812)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(1610743812)]
            [param: In]
            set;
        }

        /// <summary>
        /// The criteria are passed as a BSTR in the agent's query syntax, e.g. IsInstalled=1 AND
        /// IsHidden=0.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(1610743820)]
        [return: MarshalAs(UnmanagedType.Interface)]
        ISearchResult Search([In] [MarshalAs(UnmanagedType.BStr)] string criteria);

        /// <summary>
        /// WuaHelper sets this to true before each of its searches.
        /// </summary>
        [DispId(1610743821)]
        bool Online
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(1610743821)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(1610743821)]
            [param: In]
            set;
        }
    }
}
