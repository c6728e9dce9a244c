// Stands in for UnityEngine.MasterServer: the game list of the legacy network, kept by the master server stand-in (stubs/Server)
// and reached over http at ipAddress (through EngineHost.HostMap, like WWW): /master/register, /master/unregister and
// /master/list. Its answers come back as the engine's events (OnMasterServerEvent, OnFailedToConnectToMasterServer).
using System.Collections.Generic;
using System.Text.Json;

namespace UnityEngine
{
    public static class MasterServer
    {
        static readonly List<KeyValuePair<WWW, MasterServerEvent>> pending = new List<KeyValuePair<WWW, MasterServerEvent>>();
        static HostData[] hosts = new HostData[0];

        public static string ipAddress { get; set; }
        public static int port { get; set; }

        public static void RegisterHost(string gameTypeName, string gameName)
        {
            RegisterHost(gameTypeName, gameName, "");
        }

        /// <summary>Lists this server (the address the master server sees, and the listen port) under the game type until it unregisters or stops.</summary>
        public static void RegisterHost(string gameTypeName, string gameName, string comment)
        {
            Post("register", MasterServerEvent.RegistrationSucceeded, "type", gameTypeName, "name", gameName, "comment", comment);
        }

        public static void UnregisterHost()
        {
            Post("unregister", 0);
        }

        public static void RequestHostList(string gameTypeName)
        {
            pending.Add(new KeyValuePair<WWW, MasterServerEvent>(new WWW(Url("list") + "?type=" + System.Uri.EscapeDataString(gameTypeName)), MasterServerEvent.HostListReceived));
        }

        public static HostData[] PollHostList()
        {
            return hosts;
        }

        public static void ClearHostList()
        {
            hosts = new HostData[0];
        }

        static string Url(string call)
        {
            return "http://" + ipAddress + ":" + port + "/master/" + call;
        }

        static void Post(string call, MasterServerEvent done, params string[] fields)
        {
            var form = new WWWForm();
            form.AddField("port", Network.player.port.ToString());
            for (int i = 0; i < fields.Length; i += 2)
                form.AddField(fields[i], fields[i + 1]);
            pending.Add(new KeyValuePair<WWW, MasterServerEvent>(new WWW(Url(call), form), done));
        }

        /// <summary>Answers that came: a list replaces the cached one; each is told to the scripts.</summary>
        internal static void Poll()
        {
            foreach (KeyValuePair<WWW, MasterServerEvent> request in pending.ToArray())
            {
                if (request.Key.keepWaiting)
                    continue;
                pending.Remove(request);
                if (!string.IsNullOrEmpty(request.Key.error))
                    EngineHost.SendToAll("OnFailedToConnectToMasterServer", NetworkConnectionError.ConnectionFailed, true);
                else if (request.Value != 0)
                {
                    if (request.Value == MasterServerEvent.HostListReceived)
                        hosts = JsonSerializer.Deserialize<HostData[]>(request.Key.text);
                    EngineHost.SendToAll("OnMasterServerEvent", request.Value, true);
                }
            }
        }

        internal static void Reset()
        {
            pending.Clear();
            hosts = new HostData[0];
        }
    }
}
