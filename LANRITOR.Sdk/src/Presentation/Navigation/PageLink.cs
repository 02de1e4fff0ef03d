using System;
using LANRITOR.Sdk.Data;

namespace LANRITOR.Sdk.Presentation.Navigation
{
    /// <summary>
    /// Defines a link to a separate page.
    /// </summary>
    /// <seealso cref="LANRITOR.Sdk.Presentation.Navigation.MWLink" />
    public sealed class PageLink : MWLink
    {
        /// <summary>
        /// No member changes these fields after construction, so a PageLink keeps the values it was
        /// built with.
        /// </summary>
        string _pageName;
        string _text;
        string _args;
        /// <summary>
        /// Null means no count was supplied. An explicit 0 is kept as 0 and is not treated as
        /// absent.
        /// </summary>
        int? _count;
        /// <summary>
        /// Null means no preference was given. It is set only by the two DeviceIdentifier overloads
        /// that take a bool, so an explicit false stays distinct from unset.
        /// </summary>
        bool? _showQuickLinks;
        SiteIdentifier? _siteIdentifier;
        DeviceIdentifier? _deviceIdentifier;

        /// <summary>
        /// Gets the name of the page.
        /// </summary>
        public string PageName
        {
            get { return _pageName; }
        }

        /// <summary>
        /// Gets the text.
        /// </summary>
        public string Text
        {
            get { return _text; }
        }

        /// <summary>
        /// Gets the arguments.
        /// </summary>
        public string Args
        {
            get { return _args; }
        }

        /// <summary>
        /// Gets the count.
        /// </summary>
        public int? Count
        {
            get { return _count; }
        }

        /// <summary>
        /// Gets whether to show quick links.
        /// </summary>
        public bool? ShowQuickLinks
        {
            get { return _showQuickLinks; }
        }

        /// <summary>
        /// Gets the site identifier.
        /// </summary>
        public SiteIdentifier? SiteIdentifier
        {
            get { return _siteIdentifier; }
        }

        /// <summary>
        /// Gets the device identifier.
        /// </summary>
        public DeviceIdentifier? DeviceIdentifier
        {
            get { return _deviceIdentifier; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PageLink" /> class.
        /// </summary>
        /// <param name="pageText">The page text.</param>
        /// <param name="pageName">Name of the page.</param>
        /// <param name="args">The arguments.</param>
        /// <exception cref="System.ArgumentNullException">pageName</exception>
        public PageLink(string pageText, string pageName, string args)
        {
            // Both null and empty names are rejected, with ArgumentNullException in either case.
            // Every overload that takes a page name reaches this check through the constructor
            // chain, so such links always carry a non-empty PageName.
            if (string.IsNullOrEmpty(pageName)) { throw new ArgumentNullException("pageName"); }
            _pageName = pageName;
            _args = args;
            // The page text is the first parameter here. In the two-string overload the first
            // argument is the page name instead, so a call such as ("Home", "home") means
            // different things depending on whether a third argument follows. Text is null for
            // every overload that has no pageText parameter.
            _text = pageText;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PageLink" /> class.
        /// </summary>
        /// <param name="pageName">Name of the page.</param>
        /// <param name="args">The arguments.</param>
        /// <exception cref="System.ArgumentNullException">pageName</exception>
        public PageLink(string pageName, string args)
            : this(null,pageName, args)
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PageLink" /> class.
        /// </summary>
        /// <param name="pageName">Name of the page.</param>
        /// <exception cref="System.ArgumentNullException">pageName</exception>
        public PageLink(string pageName)
            : this(pageName, null)
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PageLink" /> class.
        /// </summary>
        /// <param name="count">The count.</param>
        /// <param name="pageName">Name of the page.</param>
        /// <param name="args">The arguments.</param>
        /// <exception cref="System.ArgumentNullException">pageName</exception>
        public PageLink(int count, string pageName, string args)
            : this(pageName, args)
        {
            // This runs after the chained constructor has validated pageName, so a bad name throws
            // before any count is stored.
            _count = count;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PageLink" /> class.
        /// </summary>
        /// <param name="deviceIdentifier">The device identifier.</param>
        /// <param name="count">The count.</param>
        /// <param name="pageName">Name of the page.</param>
        /// <param name="args">The arguments.</param>
        /// <exception cref="System.ArgumentNullException">pageName</exception>
        public PageLink(DeviceIdentifier deviceIdentifier, int count, string pageName, string args)
            : this(count, pageName, args)
        {
            // A link gets a device identifier or a site identifier from its constructor, never
            // both. No overload sets the two together.
            _deviceIdentifier = deviceIdentifier;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PageLink" /> class.
        /// </summary>
        /// <param name="deviceIdentifier">The device identifier.</param>
        /// <param name="pageName">Name of the page.</param>
        /// <param name="args">The arguments.</param>
        /// <exception cref="System.ArgumentNullException">pageName</exception>
        public PageLink(DeviceIdentifier deviceIdentifier, string pageName, string args)
            : this(pageName, args)
        {
            _deviceIdentifier = deviceIdentifier;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PageLink" /> class.
        /// </summary>
        /// <param name="deviceIdentifier">The device identifier.</param>
        /// <param name="pageName">Name of the page.</param>
        /// <exception cref="System.ArgumentNullException">pageName</exception>
        public PageLink(DeviceIdentifier deviceIdentifier, string pageName)
            : this(deviceIdentifier, pageName, null)
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PageLink" /> class.
        /// </summary>
        /// <param name="deviceIdentifier">The device identifier.</param>
        /// <param name="pageName">Name of the page.</param>
        /// <param name="showQuickLinks">if set to <c>true</c> [show quick links].</param>
        /// <exception cref="System.ArgumentNullException">pageName</exception>
        public PageLink(DeviceIdentifier deviceIdentifier, string pageName, bool showQuickLinks)
            : this(deviceIdentifier, pageName, null)
        {
            // Args and Text are null here, because this overload passes no arguments through the
            // chain.
            _showQuickLinks = showQuickLinks;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PageLink" /> class.
        /// </summary>
        /// <param name="deviceIdentifier">The device identifier.</param>
        /// <param name="showQuickLinks">if set to <c>true</c> [show quick links].</param>
        public PageLink(DeviceIdentifier deviceIdentifier, bool showQuickLinks)
            : this(deviceIdentifier)
        {
            // This chains to the device-only constructor, so the link has quick links set but no
            // page name, text or arguments.
            _showQuickLinks = showQuickLinks;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PageLink" /> class.
        /// </summary>
        /// <param name="deviceIdentifier">The device identifier.</param>
        public PageLink(DeviceIdentifier deviceIdentifier)
        {
            // This overload does not chain to the validating constructor. PageName, Text and Args
            // stay null, and Count, ShowQuickLinks and SiteIdentifier stay unset.
            _deviceIdentifier = deviceIdentifier;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PageLink" /> class.
        /// </summary>
        /// <param name="siteIdentifier">The site identifier.</param>
        /// <param name="count">The count.</param>
        /// <param name="pageName">Name of the page.</param>
        /// <param name="args">The arguments.</param>
        /// <exception cref="System.ArgumentNullException">pageName</exception>
        public PageLink(SiteIdentifier siteIdentifier, int count, string pageName, string args)
            : this(count, pageName, args)
        {
            _siteIdentifier = siteIdentifier;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PageLink" /> class.
        /// </summary>
        /// <param name="siteIdentifier"> The site identifier.</param>
        /// <param name="pageName">Name of the page.</param>
        /// <param name="args">The arguments.</param>
        /// <exception cref="System.ArgumentNullException">pageName</exception>
        public PageLink(SiteIdentifier siteIdentifier, string pageName, string args)
            : this(pageName, args)
        {
            _siteIdentifier = siteIdentifier;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PageLink" /> class.
        /// </summary>
        /// <param name="siteIdentifier">The site identifier.</param>
        /// <param name="pageName">Name of the page.</param>
        /// <exception cref="System.ArgumentNullException">pageName</exception>
        public PageLink(SiteIdentifier siteIdentifier, string pageName)
            : this(siteIdentifier, pageName, null)
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PageLink" /> class.
        /// </summary>
        /// <param name="siteIdentifier">The site identifier.</param>
        public PageLink(SiteIdentifier siteIdentifier)
        {
            // Like the device-only overload, this skips page-name validation. Only SiteIdentifier
            // is set, and PageName stays null.
            _siteIdentifier = siteIdentifier;
        }



        internal override void SubclassLock()
        {
        }
    }
}
