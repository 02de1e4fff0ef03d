#region Using directives

using System;

#endregion

namespace LANRITOR.ManagementTools.Entities
{
    /// <summary>
    /// Interface representing an error container class's base properties.
    /// </summary>
    public interface IErrorResult
    {   
        /// <summary>
        /// Determines if the underlying operation completed successfully.
        /// </summary>
        bool Succeeded { get; set; }

        /// <summary>
        /// Allows the caller to get the error string description
        /// </summary>
        string ErrorMessage { get; set; }

        /// <summary>
        /// Allows the caller to get the exception string description
        /// </summary>
        string ExeptionMessage { get; set; }

        /// <summary>
        /// Allows the caller to get the exception string description
        /// </summary>
        string EntireExeption { get; set; }

        /// <summary>
        /// Allows the user to set the error and update the object to report a failure.
        /// </summary>
        /// <param name="errorMessage">The message to set.</param>
        void SetError(string errorMessage);
        /// <summary>
        /// Same as the one-argument overload, but it also records the exception details.
        /// </summary>
        void SetError(string errorMessage, Exception ex);
    }
}
