// Stand-in for the Windows Update Agent: the updates "offered" to this machine and their state.
// The list is the text file that the environment variable WUA_UPDATES names, else updates.txt in
// the current directory. One update a line: UpdateID|Title|Deadline|flags, where Deadline is empty
// or a UTC time, and flags (comma separated) are: eula (EULA accepted), downloaded, installed,
// reboot (its install needs a reboot), redownload (its content is bad: the next install fails with
// 0x8024200D and asks for another download), committed (reboot committed). A line
// "ServiceEnabled=False" disables the automatic update service. State changes are written back.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace WindowsUpdateAgent
{
    internal class UpdateList
    {
        private static UpdateList current;

        private readonly string file;

        private UpdateList(string file)
        {
            this.file = file;
            Updates = new List<Update>();
            ServiceEnabled = true;
            if (!File.Exists(file))
            {
                return;
            }

            foreach (var line in File.ReadAllLines(file).Select(l => l.Trim()).Where(l => l.Length > 0 && !l.StartsWith("#")))
            {
                var fields = line.Split('|');
                if (fields.Length == 1 && line.StartsWith("ServiceEnabled=", StringComparison.OrdinalIgnoreCase))
                {
                    ServiceEnabled = bool.Parse(line.Substring("ServiceEnabled=".Length));
                    continue;
                }

                var deadline = fields.Length > 2 && fields[2].Trim().Length > 0
                    ? DateTime.Parse(fields[2].Trim(), CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal)
                    : (DateTime?)null;
                var flags = fields.Length > 3 ? fields[3].Split(',').Select(f => f.Trim().ToLowerInvariant()) : Enumerable.Empty<string>();
                Updates.Add(new Update(this, new Guid(fields[0].Trim()).ToString(), fields.Length > 1 ? fields[1].Trim() : "", deadline, flags));
            }
        }

        public static UpdateList Current
        {
            get
            {
                return current ?? (current = new UpdateList(Environment.GetEnvironmentVariable("WUA_UPDATES") ?? "updates.txt"));
            }
        }

        public List<Update> Updates { get; private set; }

        public bool ServiceEnabled { get; set; }

        public void Save()
        {
            var lines = new List<string> { "ServiceEnabled=" + ServiceEnabled };
            lines.AddRange(Updates.Select(u => string.Join("|",
                u.UpdateID,
                u.Title,
                u.Deadline == null ? "" : ((DateTime)u.Deadline).ToString("yyyy-MM-ddTHH:mm:ssZ", CultureInfo.InvariantCulture),
                string.Join(",", u.Flags))));
            File.WriteAllLines(file, lines);
        }
    }
}
