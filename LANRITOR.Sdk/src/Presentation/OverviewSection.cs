/*
 * Wraps exactly one layout widget as a section of the overview page. The constructor rejects null,
 * so Widget is never null afterwards, and the widget cannot be swapped later because its field is
 * set only in the constructor.
 */
using System;
using System.Runtime.Serialization;

using LANRITOR.Sdk.Presentation;

namespace LANRITOR.Sdk.Presentation
{
    /// <summary>
    /// A section of the overview page.
    /// </summary>
    [DataContract]
    public sealed class OverviewSection : ContentContainer
    {
        private IContentLayout _widget;

        public IContentLayout Widget
        {
            get { return _widget; }
        }

        public OverviewSection(IContentLayout widget)
        {
            if (widget == null) { throw new ArgumentNullException("widget"); }

            this._widget = widget;
        }

        internal override void SubclassLock()
        {
            throw new NotImplementedException();
        }
    }
}
