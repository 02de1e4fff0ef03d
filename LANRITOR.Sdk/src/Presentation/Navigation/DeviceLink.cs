using System;

using LANRITOR.Sdk.Data;

namespace LANRITOR.Sdk.Presentation.Navigation
{
    /// <summary>
    /// Represents a link to a device within Service Center.  This link should
    /// only be used to link to a device in the context of some other device, 
    /// otherwise use another link type.  This link takes a user to the non-
    /// ServiceModule device page.  NOTE: THIS LINK IS INCOMPLETE.  DO NOT USE
    /// UNLESS IN A CUSTOM DEVICE LINK SETUP.
    /// </summary>
    [Serializable]
    [Obsolete("Use PageLink class")]
    public sealed class DeviceLink : MWLink
    {
        #region Private Attributes
        
        private Device _device;
        private string _page;
        
        #endregion

        #region Public Attributes
        
        /// <summary>
        /// Device associated with this action link
        /// </summary>
        public Device Device
        {
            get { return _device; }
        }

        /// <summary>
        /// Gets the name of the Service Module page for this Device.
        /// </summary>
        public string PageName
        {
            get { return _page; }
        }

        #endregion

        /// <summary>
        /// Constructs a new MWLink MWLink objects to Service Center device pages.
        /// </summary>
        /// <param name="device">The device to link to.</param>
        /// <param name="pageName">The service module page to link to.</param>
        [Obsolete("Use PageLink class", true)]
        public DeviceLink(Device device, string pageName)
        {
            if (device == null)
            {
                throw new ArgumentNullException("device");
            }

            this._device = device;
            this._page = pageName;
        }

        [Obsolete("Use PageLink class", true)]
        public DeviceLink(Device device)
        {
            if (device == null)
            {
                throw new ArgumentNullException("device");
            }

            this._device = device;
            this._page = null;
        }
    }
}
