/*
 * Declares event-type definitions per plugin and a DataSet of events selected by plugin Guid and
 * event name.
 */
using System;

namespace LANRITOR.DataAccess.Sql.Sdk
{
    using System.Data;
    using LANRITOR.Common;
    using System.Collections.Generic;

    public interface ISdkEventDataProvider
    {
        List<SdkEventType> GetEventDefinitions(Guid pluginGuid);
        DataSet GetEvents(Guid pluginGuid, string eventName);
    }
}
