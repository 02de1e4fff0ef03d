/*
 * Plain data holder for the user that GetCurrentUser returns.
 */
using System;

namespace LANRITOR.PluginManagement.Facade
{
    /// <summary>
    /// Represents a user.
    /// </summary>
    public class User
    {
        public int UserID {get;set;}
        public String UserName { get; set; }
        public bool IsAdmin { get; set; }
    }
}
