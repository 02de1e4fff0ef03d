// Stand-in for Windows' netsh.exe (a host program, not rebuilt here). Supports the http context the
// project uses: netsh http show|add|delete urlacl url=<url> [user=<name>] and
// netsh http show|add|delete sslcert ipport=<ip:port> [certhash=<hash> appid=<guid>].
// Entries are kept one a line ("urlacl <url> <rest>" / "sslcert <ipport> <rest>") in netsh-http.txt
// beside this program. show prints the entry and exits 0, or exits 1 when there is none; add of an
// existing entry and delete of a missing one fail with exit code 1, as HTTP.sys does.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace InstallNetsh
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 4 || !args[0].Equals("http", StringComparison.OrdinalIgnoreCase))
            {
                Console.Error.WriteLine("netsh stand-in: only http show|add|delete urlacl|sslcert is supported.");
                return 1;
            }
            string verb = args[1].ToLowerInvariant(), kind = args[2].ToLowerInvariant();
            string key = Value(args[3]);
            string rest = string.Join(" ", args.Skip(4));
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "netsh-http.txt");
            List<string> entries = File.Exists(file) ? File.ReadAllLines(file).ToList() : new List<string>();
            string prefix = kind + " " + key + " ";
            string existing = entries.FirstOrDefault(e => e.StartsWith(prefix, StringComparison.OrdinalIgnoreCase));
            switch (verb)
            {
                case "show":
                    if (existing == null) return 1;
                    Console.WriteLine((kind == "urlacl" ? "    Reserved URL            : " : "    IP:port                      : ") + key);
                    Console.WriteLine("        " + existing.Substring(prefix.Length));
                    return 0;
                case "add":
                    if (existing != null) { Console.Error.WriteLine("Cannot create a file when that file already exists."); return 1; }
                    entries.Add(prefix + rest);
                    break;
                case "delete":
                    if (existing == null) { Console.Error.WriteLine("The system cannot find the file specified."); return 1; }
                    entries.Remove(existing);
                    break;
                default:
                    Console.Error.WriteLine("netsh stand-in: unknown command " + verb);
                    return 1;
            }
            File.WriteAllLines(file, entries);
            Console.WriteLine(kind == "urlacl" ? "URL reservation successfully " + (verb == "add" ? "added" : "deleted") : "SSL Certificate successfully " + (verb == "add" ? "added" : "deleted"));
            return 0;
        }

        private static string Value(string pair)
        {
            int i = pair.IndexOf('=');
            return i < 0 ? pair : pair.Substring(i + 1);
        }
    }
}
