using System;

namespace LANRITOR.Common
{
    /// <summary>
    /// Provides current time and utc time so that it can be mocked for unit testing
    /// </summary>
    public interface ISystemTimeProvider
    {
        /// <summary>
        /// Implementations may be mocks, so Now and UtcNow need not come from the same instant.
        /// </summary>
        DateTime Now { get; }
        DateTime UtcNow { get; }
    }
}
