using System.Collections.Generic;
using System.ServiceModel;

namespace LANRITOR.AutoUpdate.Marketing
{
    /// <summary>
    /// WCF contract that returns marketing messages for one server environment.
    /// </summary>
    [ServiceContract()]
    public interface IMarketingService
    {
        /// <summary>
        /// Retrieve any MarketingMessages Applicable to this SC 
        /// </summary>
        /// <param name="environmentInfo">SCEnvironment containing information about the current SC install</param>
        /// <returns>List of any applicable messages stored in the Marketing Messages. Empty list if no messages match the criteria.</returns>
        [OperationContract]
        List<MarketingMessage> GetMessages(SCEnvironment environmentInfo);
    }
}
