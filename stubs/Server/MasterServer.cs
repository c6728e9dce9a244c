// Stands in for Unity's master server: the games that servers register by game type, each at the address it was reached from and
// its listen port, listed to players who ask for that type (the engine stand-in's MasterServer calls it over http). Kept in memory.
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace GameServer
{
    public class MasterServer
    {
        public class Host
        {
            public string Type;
            public string GameName;
            public string[] Ip;
            public int Port;
            public string Comment;
        }

        readonly List<Host> hosts = new List<Host>();

        /// <summary>register (type, name, comment, port), unregister (port) or list (type): the answer's body and its log note.</summary>
        public string Call(string call, NameValueCollection form, string ip, out string note)
        {
            string port = form["port"] ?? "";
            hosts.RemoveAll(h => call != "list" && h.Ip[0] == ip && h.Port.ToString() == port);
            switch (call)
            {
                case "register":
                    hosts.Add(new Host { Type = form["type"], GameName = form["name"], Ip = new[] { ip }, Port = int.Parse(port), Comment = form["comment"] ?? "" });
                    note = "registered " + form["name"] + " at " + ip + ":" + port;
                    return "{}";
                case "unregister":
                    note = "unregistered " + ip + ":" + port;
                    return "{}";
                default:
                    var listed = hosts.Where(h => h.Type == form["type"]).Select(h => new { gameName = h.GameName, ip = h.Ip, port = h.Port, comment = h.Comment }).ToList();
                    note = listed.Count + " hosts of " + form["type"];
                    return ServerData.Json(listed);
            }
        }
    }
}
