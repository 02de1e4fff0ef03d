/*
 * One titled dialog section that collects key/value display pairs in insertion order; the title is
 * fixed at construction, but callers can change the exposed KeyValues list directly.
 */
using System.Collections.Generic;

using LANRITOR.Sdk.Presentation.Strings;

namespace LANRITOR.Sdk.Presentation
{
    public class ModalDialogSection
    {
        public string Title { get; private set; }
        public List<KeyValuePairString> KeyValues { get; private set; }

        public ModalDialogSection(string title)
        {
            Title = title;
            KeyValues = new List<KeyValuePairString>();
        }

        public void AddKeyValue(KeyValuePairString keyValuePair)
        {
            KeyValues.Add(keyValuePair);
        }
    }
}
