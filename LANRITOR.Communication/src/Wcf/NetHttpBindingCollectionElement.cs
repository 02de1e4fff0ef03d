/*
 * Lets WCF configuration hold MWNetHttpBinding entries, each described by a NetHttpBindingElement;
 * adds no logic.
 */
using System.ServiceModel.Configuration;

namespace LANRITOR.Communication.Wcf
{
	public class NetHttpBindingCollectionElement : StandardBindingCollectionElement<MWNetHttpBinding, NetHttpBindingElement>
	{
	  public NetHttpBindingCollectionElement()
	  {
	  }
	}
}
