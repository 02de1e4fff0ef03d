// SyberaProvider.cs imports these namespaces; no type of this part stands in them.
namespace Midalin.MW.Business.DataProvider.Additoinal
{
}

namespace Midalin.MW.Business.ProvisionServiceClient
{
}
