/*
 * Dialog layout that holds its titled sections in insertion order; AddSection appends with no null
 * check or size limit, and only this class can replace the Sections list.
 */
using System;
using System.Collections.Generic;

namespace LANRITOR.Sdk.Presentation
{
    public class ModalDialog : IContentLayout
    {
        public List<ModalDialogSection> Sections { get; private set; }

        public ModalDialog()
        {
            Sections = new List<ModalDialogSection>();
        }

        public void AddSection(ModalDialogSection section)
        {
            Sections.Add(section);
        }

        internal override void SubclassLock()
        {
            throw new NotImplementedException();
        }
    }
}
