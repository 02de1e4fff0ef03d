namespace IXTADOR.Common.DataContracts
{
    /// <summary>
    /// XML namespaces of the data contracts; CommonDataContracts is the one the contracts of this
    /// assembly get by default.
    /// </summary>
    public static class DataContractNamespaces
    {
        public const string CommonDataContracts = "http://schemas.datacontract.org/2004/07/IXTADOR.Common.DataContracts";
    }
}
