// Stand-in for Microsoft Graph and the Microsoft Entra ID sign-in service, which this machine can't
// reach. It is an HTTPS proxy on 127.0.0.1: it answers "CONNECT host:443" with 200 and terminates
// TLS for graph.microsoft.com and login.microsoftonline.com with its own self-signed certificate
// (GraphStandIn.pem / .pfx beside it). Sign-in is a plain stand-in that hands out tokens; Graph is
// answered from a directory file (users with their presence and photo, groups with their member
// ids), re-read on every request. Only the requests the plug-in sends are served.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;

namespace GraphStandIn
{
    public class GraphStandIn
    {
        public string DirectoryFile;
        private readonly int Port;
        private readonly X509Certificate2 Certificate = new X509Certificate2(Path.Combine(Path.GetDirectoryName(typeof(GraphStandIn).Assembly.Location), "GraphStandIn.pfx"), "GraphStandIn");
        private readonly ConcurrentDictionary<TcpClient, bool> Clients = new ConcurrentDictionary<TcpClient, bool>();
        private TcpListener Listener;

        public GraphStandIn(int Port, string DirectoryFile)
        {
            this.Port = Port;
            this.DirectoryFile = DirectoryFile;
        }

        public static void Main(string[] Arguments)
        {
            GraphStandIn StandIn = new GraphStandIn(int.Parse(Arguments[0]), Path.GetFullPath(Arguments.Length > 1 ? Arguments[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Directory.json")));
            StandIn.Start();
            Console.WriteLine("Listening on 127.0.0.1:{0}, directory {1}", StandIn.Port, StandIn.DirectoryFile);
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start()
        {
            Listener = new TcpListener(IPAddress.Loopback, Port);
            Listener.Start();
            _ = Task.Run(Accept);
        }

        /// <summary>
        /// Stops listening and drops every open connection.
        /// </summary>
        public void Stop()
        {
            Listener.Stop();
            foreach (TcpClient Client in Clients.Keys)
            {
                Client.Close();
            }
        }

        private async Task Accept()
        {
            TcpListener Current = Listener;
            while (true)
            {
                TcpClient Client;
                try
                {
                    Client = await Current.AcceptTcpClientAsync();
                }
                catch (Exception)
                {
                    return;
                }
                _ = Task.Run(() => Serve(Client));
            }
        }

        private async Task Serve(TcpClient Client)
        {
            Clients[Client] = true;
            try
            {
                Stream Stream = Client.GetStream();
                string[] Connect = ReadRequest(Stream, out _, out _);
                if (Connect == null || Connect[0] != "CONNECT")
                {
                    return;
                }
                WriteResponse(Stream, 200, "Connection established", null, null, false);
                string Host = Connect[1].Split(':')[0];

                SslStream Tls = new SslStream(Stream);
                // Only TLS 1.2 is offered, with the self-signed certificate loaded from the .pfx
                // beside the assembly, so a client must accept that certificate; the real Graph
                // and sign-in hosts present certificates from public authorities.
                await Tls.AuthenticateAsServerAsync(Certificate, false, SslProtocols.Tls12, false);
                string[] Request;
                while ((Request = ReadRequest(Tls, out string Body, out bool KeepAlive)) != null)
                {
                    int Status = 200;
                    string ContentType = "application/json";
                    byte[] Content;
                    try
                    {
                        Content = Answer(Host, Request[0], Request[1], Body, ref Status, ref ContentType);
                    }
                    catch (Exception Ex)
                    {
                        Status = 500;
                        Content = Error("InternalServerError", Ex.Message);
                    }
                    Console.WriteLine("{0} {1} {2} -> {3}", Host, Request[0], Request[1], Status);
                    WriteResponse(Tls, Status, Status == 200 ? "OK" : "Error", ContentType, Content, true);
                    if (!KeepAlive)
                    {
                        break;
                    }
                }
            }
            catch (Exception)
            {
                // The client went away or the stand-in was stopped.
            }
            finally
            {
                Clients.TryRemove(Client, out _);
                Client.Close();
            }
        }

        /// <summary>
        /// No Authorization header is read, so every request is answered, where Graph refuses a
        /// request without a valid bearer token with 401; query options other than $select, such as
        /// $filter or $top, are ignored.
        /// </summary>
        private byte[] Answer(string Host, string Method, string Target, string Body, ref int Status, ref string ContentType)
        {
            string[] Parts = Target.Split(new[] { '?' }, 2);
            string[] Path = Parts[0].Trim('/').Split('/').Select(Uri.UnescapeDataString).ToArray();
            string Query = Parts.Length > 1 ? Uri.UnescapeDataString(Parts[1]) : string.Empty;

            if (Host == "login.microsoftonline.com")
            {
                return Encoding.UTF8.GetBytes(SignIn(Path, Body).ToJsonString());
            }

            JsonNode Directory = JsonNode.Parse(File.ReadAllText(DirectoryFile));
            JsonArray Users = Directory["users"].AsArray();
            JsonArray Groups = Directory["groups"].AsArray();
            JsonObject User = Path.Length > 2 && Path[1] == "users" ? Find(Users, Path[2]) : null;
            JsonObject Group = Path.Length > 2 && Path[1] == "groups" ? Find(Groups, Path[2]) : null;
            string[] Select = Query.Split('&').Where(Option => Option.StartsWith("$select=")).Select(Option => Option.Substring(8).Split(',')).FirstOrDefault();

            // All users come back in one response with no @odata.nextLink, while Graph pages
            // /users, by default 100 entries a page.
            if (Method == "GET" && Path.Length == 2 && Path[1] == "users")
            {
                return Collection(Users.Select(Entry => Project(Entry, Select)));
            }
            if (Method == "GET" && Path.Length == 2 && Path[1] == "groups")
            {
                // Without $select, groups come back as id and displayName only, while Graph
                // returns a much wider default set of group properties.
                return Collection(Groups.Select(Entry => Project(Entry, Select ?? new[] { "id", "displayName" })));
            }
            if (Method == "GET" && Group != null && Path.Length == 4 && Path[3] == "members")
            {
                return Collection(Group["members"].AsArray().Select(Id => Find(Users, (string)Id)).Where(Member => Member != null).Select(Member =>
                {
                    JsonObject Result = Project(Member, Select ?? new[] { "id", "displayName", "mail" });
                    Result["@odata.type"] = "#microsoft.graph.user";
                    return Result;
                }));
            }
            if (Method == "POST" && Path.Length == 3 && Path[1] == "communications" && Path[2] == "getPresencesByUserId")
            {
                // As Graph does, a request for more than 650 users is refused.
                JsonArray Ids = JsonNode.Parse(Body)["ids"].AsArray();
                if (Ids.Count > 650)
                {
                    Status = 400;
                    return Error("BadRequest", "A maximum of 650 user ids is supported per request.");
                }
                return Collection(Ids.Select(Id => Find(Users, (string)Id)).Where(Entry => Entry?["presence"] != null).Select(Entry =>
                {
                    JsonObject Presence = JsonNode.Parse(Entry["presence"].ToJsonString()).AsObject();
                    Presence["id"] = (string)Entry["id"];
                    return Presence;
                }));
            }
            if (Method == "GET" && User != null && Path.Length == 5 && Path[3] == "photo" && Path[4] == "$value")
            {
                if (User["photo"] == null)
                {
                    Status = 404;
                    return Error("ImageNotFound", "The photo wasn't found.");
                }
                ContentType = "image/jpeg";
                return Convert.FromBase64String((string)User["photo"]);
            }

            Status = 404;
            return Error("Request_ResourceNotFound", "Resource '" + Parts[0] + "' does not exist.");
        }

        /// <summary>
        /// Instance discovery, the user realm and the token endpoint. A password grant also gets
        /// client_info and an unsigned id_token naming the user and the tenant.
        /// </summary>
        private static JsonObject SignIn(string[] Path, string Body)
        {
            if (Path.Last() == "instance")
            {
                return new JsonObject
                {
                    ["tenant_discovery_endpoint"] = "https://login.microsoftonline.com/common/v2.0/.well-known/openid-configuration",
                    ["api-version"] = "1.1",
                    ["metadata"] = new JsonArray(new JsonObject
                    {
                        ["preferred_network"] = "login.microsoftonline.com",
                        ["preferred_cache"] = "login.windows.net",
                        ["aliases"] = new JsonArray("login.microsoftonline.com", "login.windows.net", "login.microsoft.com", "sts.windows.net")
                    })
                };
            }
            if (Path.Contains("userrealm"))
            {
                return new JsonObject { ["ver"] = "1.0", ["account_type"] = "Managed", ["domain_name"] = Path.Last().Split('@').Last(), ["cloud_instance_name"] = "microsoftonline.com" };
            }

            var Form = Body.Split('&').Select(Pair => Pair.Split(new[] { '=' }, 2)).ToDictionary(Pair => Pair[0], Pair => Pair.Length > 1 ? Uri.UnescapeDataString(Pair[1].Replace('+', ' ')) : string.Empty);
            // The access token is a random 32-digit hex string, not the signed JWT that Entra ID
            // issues for Graph, and expires_in is fixed at 3600 seconds.
            JsonObject Token = new JsonObject
            {
                ["token_type"] = "Bearer",
                ["scope"] = Form.TryGetValue("scope", out string Scope) ? Scope : string.Empty,
                ["expires_in"] = 3600,
                ["ext_expires_in"] = 3600,
                ["access_token"] = Guid.NewGuid().ToString("N")
            };
            if (Form.TryGetValue("grant_type", out string GrantType) && GrantType == "password")
            {
                string Tenant = Path[0];
                string UserName = Form["username"];
                long Now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                Token["client_info"] = Base64Url(new JsonObject { ["uid"] = UserName, ["utid"] = Tenant }.ToJsonString());
                // The id_token has alg none and an empty signature part, whereas Entra ID signs
                // its tokens, so a client that checks the signature rejects this one.
                Token["id_token"] = Base64Url("{\"alg\":\"none\",\"typ\":\"JWT\"}") + "." + Base64Url(new JsonObject
                {
                    ["aud"] = Form["client_id"],
                    ["iss"] = "https://login.microsoftonline.com/" + Tenant + "/v2.0",
                    ["iat"] = Now,
                    ["nbf"] = Now,
                    ["exp"] = Now + 3600,
                    ["name"] = UserName,
                    ["oid"] = UserName,
                    ["sub"] = UserName,
                    ["tid"] = Tenant,
                    ["preferred_username"] = UserName,
                    ["ver"] = "2.0"
                }.ToJsonString()) + ".";
            }
            return Token;
        }

        private static JsonObject Find(JsonArray Entries, string Id)
        {
            return Entries.OfType<JsonObject>().FirstOrDefault(Entry => (string)Entry["id"] == Id);
        }

        /// <summary>
        /// The selected properties of an entry; as Graph does, a selected collection the entry lacks
        /// comes back empty and any other as null.
        /// </summary>
        private static JsonObject Project(JsonNode Entry, string[] Select)
        {
            JsonObject Result = new JsonObject();
            // Without $select a user comes back as these five properties; Graph's default user set
            // differs, with userPrincipalName, givenName and surname among others and without
            // city.
            foreach (string Name in Select ?? new[] { "id", "displayName", "mail", "businessPhones", "city" })
            {
                JsonNode Value = Entry[Name];
                Result[Name] = Value == null ? (Name == "businessPhones" ? new JsonArray() : null) : JsonNode.Parse(Value.ToJsonString());
            }
            return Result;
        }

        private static byte[] Collection(System.Collections.Generic.IEnumerable<JsonNode> Values)
        {
            return Encoding.UTF8.GetBytes(new JsonObject { ["value"] = new JsonArray(Values.ToArray()) }.ToJsonString());
        }

        private static byte[] Error(string Code, string Message)
        {
            return Encoding.UTF8.GetBytes(new JsonObject { ["error"] = new JsonObject { ["code"] = Code, ["message"] = Message } }.ToJsonString());
        }

        private static string Base64Url(string Text)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(Text)).TrimEnd('=').Replace('+', '-').Replace('/', '_');
        }

        /// <summary>
        /// Reads one HTTP/1.1 request: returns method and target, or null at the end of the stream.
        /// </summary>
        private static string[] ReadRequest(Stream Stream, out string Body, out bool KeepAlive)
        {
            Body = string.Empty;
            KeepAlive = true;
            StringBuilder Head = new StringBuilder();
            while (!Head.ToString().EndsWith("\r\n\r\n"))
            {
                int Byte = Stream.ReadByte();
                if (Byte < 0)
                {
                    return null;
                }
                Head.Append((char)Byte);
            }
            string[] Lines = Head.ToString().Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            int Length = 0;
            foreach (string[] Header in Lines.Skip(1).Select(Line => Line.Split(new[] { ':' }, 2)))
            {
                string Name = Header[0].Trim().ToLowerInvariant();
                string Value = Header[1].Trim();
                // Only Content-Length frames a body; a chunked request body is not read here, so
                // its bytes would be taken as the head of the next request, unlike an HTTP/1.1
                // server such as Graph.
                if (Name == "content-length") Length = int.Parse(Value);
                if (Name == "connection") KeepAlive = !Value.Equals("close", StringComparison.OrdinalIgnoreCase);
            }
            byte[] Content = new byte[Length];
            for (int Read = 0; Read < Length;)
            {
                int Count = Stream.Read(Content, Read, Length - Read);
                if (Count <= 0)
                {
                    return null;
                }
                Read += Count;
            }
            Body = Encoding.UTF8.GetString(Content);
            return Lines[0].Split(' ');
        }

        private static void WriteResponse(Stream Stream, int Status, string Reason, string ContentType, byte[] Content, bool WithLength)
        {
            StringBuilder Head = new StringBuilder().AppendFormat("HTTP/1.1 {0} {1}\r\n", Status, Reason);
            if (ContentType != null) Head.AppendFormat("Content-Type: {0}\r\n", ContentType);
            if (WithLength) Head.AppendFormat("Content-Length: {0}\r\nConnection: keep-alive\r\n", Content.Length);
            byte[] Bytes = Encoding.ASCII.GetBytes(Head.Append("\r\n").ToString());
            Stream.Write(Bytes, 0, Bytes.Length);
            if (Content != null) Stream.Write(Content, 0, Content.Length);
            Stream.Flush();
        }
    }
}
