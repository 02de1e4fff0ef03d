using System;

namespace LANRITOR.Sdk.Presentation.Navigation
{
    /// <summary>
    /// Represents a link to an Modal Dialog.
    /// </summary>
    [Serializable]
    public class ModalDialogLink : MWLink
    {
        #region Private Attributes
        private string displayText;
        private string modalDialogType;
        private string itemID;
        private string dialogTitle;
        private LANRITOR.Sdk.Data.Device device;
        private LANRITOR.Sdk.Data.Site site;
        #endregion
        
        #region Public Attributes

        /// <summary>
        /// The display text of the link.
        /// </summary>
        public string DisplayText
        {
            get { return displayText; }
        }

        /// <summary>
        /// Type of modal dialog.
        /// </summary>
        public string ModalDialogType
        {
            get { return modalDialogType; }
        }

        /// <summary>
        /// The ID of the item to display
        /// </summary>
        public string ItemID
        {
            get { return itemID; }
        }

        /// <summary>
        /// Title for the modal dialog.
        /// </summary>
        public string DialogTitle
        {
            get { return dialogTitle; }
        }

        /// <summary>
        /// The device the modal dialog is being rendered for.
        /// </summary>
        public LANRITOR.Sdk.Data.Device Device
        {
            get { return device; }
        }

        /// <summary>
        /// The site the modal dialog is being rendered for.
        /// </summary>
        public LANRITOR.Sdk.Data.Site Site
        {
            get { return site; }
        }
        #endregion


        /// <summary>
        /// Creates a new modal dialog link.
        /// </summary>
        /// <param name="displayText">The display text of the link.</param>
        /// <param name="modalDialogType">The modal dialog type.</param>
        /// <param name="itemID">The ID of the item to display.</param>
        /// <param name="dialogTitle">The title for the modal dialog.</param>
        public ModalDialogLink(string displayText, string modalDialogType, string itemID, string dialogTitle)
        {
            this.displayText = displayText;
            this.modalDialogType = modalDialogType;
            this.itemID = itemID;
            this.dialogTitle = dialogTitle;
        }

        /// <summary>
        /// Creates a device level modal dialog link.
        /// </summary>
        /// <param name="device">The device the dialog is being rendered for.</param>
        /// <param name="displayText">The display text of the link.</param>
        /// <param name="modalDialogType">The modal dialog type.</param>
        /// <param name="itemID">The ID of the item to display.</param>
        /// <param name="dialogTitle">The title for the modal dialog.</param>
        public ModalDialogLink(LANRITOR.Sdk.Data.Device device, string displayText, string modalDialogType, string itemID, string dialogTitle)
        {
            this.displayText = displayText;
            this.modalDialogType = modalDialogType;
            this.itemID = itemID;
            this.dialogTitle = dialogTitle;
            this.device = device;
        }

        /// <summary>
        /// Creates a site level modal dialog link.
        /// </summary>
        /// <param name="site">The site the dialog is being rendered for.</param>
        /// <param name="displayText">The display text of the link.</param>
        /// <param name="modalDialogType">The modal dialog type.</param>
        /// <param name="itemID">The ID of the item to display.</param>
        /// <param name="dialogTitle">The title for the modal dialog.</param>
        public ModalDialogLink(LANRITOR.Sdk.Data.Site site, string displayText, string modalDialogType, string itemID, string dialogTitle)
        {
            this.displayText = displayText;
            this.modalDialogType = modalDialogType;
            this.itemID = itemID;
            this.dialogTitle = dialogTitle;
            this.site = site;
        }
    }
}
