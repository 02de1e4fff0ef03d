// Stand-in for the Windows Update Agent: one update, its identity, collections of updates and the
// searcher, which reads the agent's search criteria.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using WUApiLib;

namespace WindowsUpdateAgent
{
    internal class Update : IUpdate, IUpdateIdentity
    {
        private readonly UpdateList list;

        public Update(UpdateList list, string updateId, string title, DateTime? deadline, IEnumerable<string> flags)
        {
            this.list = list;
            UpdateID = updateId;
            Title = title;
            Deadline = deadline;
            Flags = new SortedSet<string>(flags.Where(f => f.Length > 0));
        }

        public string Title { get; private set; }

        public object Deadline { get; private set; }

        public bool EulaAccepted => Flags.Contains("eula");

        public IUpdateIdentity Identity => this;

        public bool IsDownloaded => Flags.Contains("downloaded");

        public bool IsInstalled => Flags.Contains("installed");

        public string UpdateID { get; private set; }

        public SortedSet<string> Flags { get; private set; }

        public void AcceptEula()
        {
            Flags.Add("eula");
            list.Save();
        }
    }

    [Guid("13639463-00DB-4646-803D-528026140D88")]
    public class UpdateCollectionClass : UpdateCollection
    {
        private readonly List<IUpdate> updates = new List<IUpdate>();

        public IUpdate this[int index] => updates[index];

        public int Count => updates.Count;

        public int Add(IUpdate value)
        {
            updates.Add(value);
            return updates.Count - 1;
        }

        public IEnumerator GetEnumerator()
        {
            return updates.GetEnumerator();
        }
    }

    internal class UpdateSearcher : IUpdateSearcher
    {
        // WU_E_INVALID_CRITERIA
        private const int InvalidCriteria = unchecked((int)0x80240032);

        public bool IncludePotentiallySupersededUpdates { get; set; }

        public bool Online { get; set; }

        /// <summary>
        /// Criteria are terms joined by AND: Type='Software', IsInstalled=0|1, IsHidden=0|1 and
        /// UpdateID='guid'. Every update offered here is a visible software update.
        /// </summary>
        public ISearchResult Search(string criteria)
        {
            IEnumerable<Update> found = UpdateList.Current.Updates;
            foreach (var term in criteria.Split(new[] { " AND ", " and " }, StringSplitOptions.RemoveEmptyEntries))
            {
                var parts = term.Split('=');
                if (parts.Length != 2)
                {
                    throw new COMException("Invalid search criteria: " + term, InvalidCriteria);
                }

                var value = parts[1].Trim().Trim('\'');
                switch (parts[0].Trim().ToUpperInvariant())
                {
                    case "TYPE":
                        found = value.Equals("Software", StringComparison.OrdinalIgnoreCase) ? found : Enumerable.Empty<Update>();
                        break;
                    case "ISINSTALLED":
                        found = found.Where(u => u.IsInstalled == (value == "1"));
                        break;
                    case "ISHIDDEN":
                        found = value == "1" ? Enumerable.Empty<Update>() : found;
                        break;
                    case "UPDATEID":
                        found = found.Where(u => new Guid(u.UpdateID) == new Guid(value));
                        break;
                    default:
                        throw new COMException("Invalid search criteria: " + term, InvalidCriteria);
                }
            }

            var result = new UpdateCollectionClass();
            foreach (var update in found.ToList())
            {
                result.Add(update);
            }

            return new SearchResult { Updates = result };
        }
    }

    internal class SearchResult : ISearchResult
    {
        public UpdateCollection Updates { get; set; }
    }
}
