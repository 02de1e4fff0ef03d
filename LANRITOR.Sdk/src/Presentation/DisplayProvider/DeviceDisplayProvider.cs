using System;
using System.Collections.Generic;
using System.Linq;

using LANRITOR.Sdk.Data.Context;
using LANRITOR.Sdk.Presentation.Navigation;

namespace LANRITOR.Sdk.Presentation.DisplayProvider
{
    /// <summary>
    /// Contains display logic for a specific device's Service Module within Service Center.
    /// </summary>
    public abstract class DeviceDisplayProvider
    {
        /// <summary>
        /// Used to specify the name of a page that should be shown when 
        /// the module is run so that users do not have to navigate.  
        /// NOTE: Users may navigate around to this page some other way or go to 
        /// it multiple times.  This method should be filtered accordingly using
        /// e.g. SetState, SetMode, AccessControl.
        /// </summary>
        /// <returns>
        /// A MWLink pointing to the desired page.
        /// </returns>
        [Obsolete("Use GetDefaultPageName()")]
        public virtual ServiceModulePageLink GetDefaultPageLink()
        {
            return null;
        }

        /// <summary>
        /// Used to specify the name of a page that should be shown when 
        /// the module is run so that users do not have to navigate.  
        /// NOTE: Users may navigate around to this page some other way or go to 
        /// it multiple times.  This method should be filtered accordingly using
        /// e.g. SetState, SetMode, access control.  The goal should be to only
        /// show this page when a device is newly added.
        /// </summary>
        /// <returns>
        /// A MWLink pointing to the desired page.
        /// </returns>
        public virtual string GetDefaultPageName()
        {
            return null;
        }

        /// <summary>
        /// Returns a single section consisting of rows of links that can be
        /// presented on the overview page.
        /// </summary>
        /// <param name="context">Device context for this display</param>
        /// <returns>List of Service Module links to be shown.</returns>
        public virtual OverviewSection GetOverviewSection(IDeviceContext context)
        {
            return null;
        }
        
        /// <summary>
        /// Returns the value to show on the status banner of device level service modules pages.
        /// </summary>
        [Obsolete("Set StatusBanner for each ServiceModulePage")]
        public virtual StatusBanner GetStatusBanner(IDeviceContext context)
        {
            return null;
        }
        
        /// <summary>
        /// All requests for a named service module page go through here. All names are
        /// required to be unique and thus can be called with a single-level-lookup from the
        /// service modules undeclared interface
        /// </summary>
        /// <param name="pageName">Name of the page as specified in the SM's ManagementPack.</param>
        /// <returns>Page to show.</returns>
        [Obsolete("See ServiceModulePage GetPage(string, string, ISiteContext) instead")]
        public virtual ServiceModulePage GetPage(string pageName, IDeviceContext context)
        {
            return null;
        }
        
        public virtual ServiceModulePage GetPage(string pageName, string args, IDeviceContext context)
        {
            return null;
        }
        
        /// <summary>
        /// All requests for a named service module page go through here. All names are
        /// required to be unique and thus can be called with a single-level-lookup from the
        /// service modules undeclared interface
        /// </summary>
        /// <param name="name">Name of the grid as specified in the SM's Managementpack.</param>
        /// <param name="filter">The filter to apply to the grid.</param>
        /// <returns></returns>
        public virtual ServiceModuleGridPage GetGridPage(string name, string filter, IDeviceContext context)
        {
            return null;
        }

        /// <summary>
        /// Gets a modal dialog panel.
        /// </summary>
        /// <param name="modalDialogType">The modal dialog type.</param>
        /// <param name="itemID">The ID of the item to display.</param>
        /// <returns>Modal dialog content panel.</returns>
        public virtual ModalDialog GetModalDialog(string modalDialogType, string itemID, IDeviceContext context)
        {
            // have the option of having the name of the modal dialog be the type
            // of modal dialog.
            return null;
        }
    }
}
