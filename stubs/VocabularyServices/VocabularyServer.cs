// Stand-in for the vocabulary web service of the program's maker, for tests and local runs.
// A minimal HTTP/1.1 server on 127.0.0.1. It also works as the client's HTTP proxy: requests in
// absolute form ("GET http://host/path?q HTTP/1.1") are routed on their path and query only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace VocabularyServices
{
    public sealed class VocabularyServer : IDisposable
    {
        public const string LocatorPath = "/services/servicelocator/vokabel/services";
        public const string VersionPath = "/services/version";
        public const string ExamplesPath = "/services/examples";

        static readonly Dictionary<string, string> LanguageCodes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            ["English"] = "en", ["German"] = "de", ["Deutsch"] = "de", ["French"] = "fr", ["Français"] = "fr",
            ["Spanish"] = "es", ["Español"] = "es", ["Swedish"] = "sv", ["Svenska"] = "sv", ["Italian"] = "it"
        };

        static readonly Dictionary<string, string> PlatformNames = new Dictionary<string, string>
        {
            ["100"] = "Wpf", ["200"] = "WindowsStore", ["201"] = "UniversalWindows", ["300"] = "WindowsPhone", ["400"] = "Android"
        };

        readonly ServiceSettings _settings;
        TcpListener _listener;
        CancellationTokenSource _cts;

        /// <summary>dataFolder holds Books/ (and usually settings.json).</summary>
        public VocabularyServer(string dataFolder, ServiceSettings settings)
        {
            DataFolder = dataFolder ?? throw new ArgumentNullException(nameof(dataFolder));
            _settings = settings ?? throw new ArgumentNullException(nameof(settings));
        }

        /// <summary>Reads the settings from dataFolder/settings.json.</summary>
        public VocabularyServer(string dataFolder)
            : this(dataFolder, ServiceSettings.Load(Path.Combine(dataFolder, "settings.json")))
        {
        }

        public string DataFolder { get; }
        public string BooksFolder => Path.Combine(DataFolder, "Books");
        public int Port { get; private set; }
        public string BaseAddress => "http://127.0.0.1:" + Port;
        public string CheckVersionUri => BaseAddress + VersionPath;
        public string ExampleDownloadUri => BaseAddress + ExamplesPath;

        /// <summary>Starts listening on 127.0.0.1; port 0 picks a free port (see Port).</summary>
        public void Start(int port)
        {
            if (_listener != null)
            {
                throw new InvalidOperationException("Already started.");
            }

            _listener = new TcpListener(IPAddress.Loopback, port);
            _listener.Start();
            Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
            _cts = new CancellationTokenSource();
            CancellationToken token = _cts.Token;
            TcpListener listener = _listener;
            Task.Run(() => AcceptLoop(listener, token));
        }

        public void Stop()
        {
            if (_listener == null)
            {
                return;
            }

            _cts.Cancel();
            _listener.Stop();
            _listener = null;
            _cts.Dispose();
            _cts = null;
        }

        public void Dispose() => Stop();

        async Task AcceptLoop(TcpListener listener, CancellationToken token)
        {
            while (!token.IsCancellationRequested)
            {
                TcpClient client;
                try
                {
                    client = await listener.AcceptTcpClientAsync(token);
                }
                catch (Exception)
                {
                    return; // stopped
                }

                _ = Task.Run(() => HandleConnection(client));
            }
        }

        void HandleConnection(TcpClient client)
        {
            using (client)
            {
                try
                {
                    NetworkStream stream = client.GetStream();
                    stream.ReadTimeout = 10000;
                    string head = ReadHead(stream);
                    Response response = head == null ? Text(400, "Bad request") : Handle(head.Split('\n')[0].Trim());
                    WriteResponse(stream, response);
                }
                catch (Exception)
                {
                    // Broken connection: nothing to answer.
                }
            }
        }

        /// <summary>Reads the request line and headers (up to the blank line); GET has no body.</summary>
        static string ReadHead(NetworkStream stream)
        {
            var bytes = new List<byte>();
            int b;
            while ((b = stream.ReadByte()) >= 0)
            {
                bytes.Add((byte)b);
                int n = bytes.Count;
                if ((n >= 4 && bytes[n - 4] == '\r' && bytes[n - 3] == '\n' && bytes[n - 2] == '\r' && bytes[n - 1] == '\n') ||
                    (n >= 2 && bytes[n - 2] == '\n' && bytes[n - 1] == '\n'))
                {
                    return Encoding.ASCII.GetString(bytes.ToArray());
                }

                if (n > 32768)
                {
                    return null;
                }
            }

            return null;
        }

        /// <summary>Answers one request line, e.g. "GET /services/examples/GetExampleBooks?x=y HTTP/1.1".</summary>
        public Response Handle(string requestLine)
        {
            string[] parts = requestLine.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length != 3 || !parts[2].StartsWith("HTTP/", StringComparison.Ordinal))
            {
                return Text(400, "Bad request");
            }

            if (parts[0] != "GET")
            {
                return Text(405, "Only GET is supported");
            }

            string target = parts[1];
            int scheme = target.IndexOf("://", StringComparison.Ordinal);
            if (scheme > 0 && !target.StartsWith("/", StringComparison.Ordinal))
            {
                // Absolute form (proxy request): drop scheme and authority.
                int slash = target.IndexOf('/', scheme + 3);
                int question = target.IndexOf('?', scheme + 3);
                int cut = slash < 0 ? question : (question < 0 ? slash : Math.Min(slash, question));
                target = cut < 0 ? "/" : (target[cut] == '?' ? "/" + target.Substring(cut) : target.Substring(cut));
            }

            int q = target.IndexOf('?');
            string path = Uri.UnescapeDataString(q < 0 ? target : target.Substring(0, q)).TrimEnd('/');
            Dictionary<string, string> query = ParseQuery(q < 0 ? "" : target.Substring(q + 1));

            try
            {
                return Route(path, query);
            }
            catch (Exception ex)
            {
                return Text(500, "Internal error: " + ex.Message);
            }
        }

        Response Route(string path, Dictionary<string, string> query)
        {
            bool Is(string expected) => string.Equals(path, expected, StringComparison.OrdinalIgnoreCase);

            if (Is(LocatorPath))
            {
                return Json(new ServiceLocatorData { CheckVersionUri = CheckVersionUri, ExampleDownloadUri = ExampleDownloadUri });
            }

            if (Is(VersionPath + "/CheckVersion"))
            {
                return CheckVersion(query);
            }

            if (Is(ExamplesPath + "/IsVersionSupported"))
            {
                string protocol = Get(query, "protocolVersion");
                bool supported = protocol != null && (_settings.SupportedProtocolVersions ?? new string[0]).Contains(protocol);
                return Json(supported);
            }

            if (Is(ExamplesPath + "/GetExampleBooks"))
            {
                return Json(BookFiles.ReadAll(BooksFolder).Select(b => ToViewFileData(b, _settings.ReleaseDate)).ToArray());
            }

            if (Is(ExamplesPath + "/GetExampleBook"))
            {
                Guid id;
                if (!Guid.TryParse(Get(query, "id"), out id))
                {
                    return Text(400, "Missing or bad id");
                }

                BookHeader book = BookFiles.ReadAll(BooksFolder).FirstOrDefault(b => b.Id == id);
                if (book == null)
                {
                    return Text(404, "Unknown book id " + id);
                }

                return Json(new VokabelBookDataDto { VokabelBookID = id, FileData = Convert.ToBase64String(File.ReadAllBytes(book.Path)) });
            }

            return Text(404, "Not found");
        }

        Response CheckVersion(Dictionary<string, string> query)
        {
            string product = Get(query, "product");
            string platform = Get(query, "platform") ?? "";
            var result = new CheckVersionResult
            {
                Result = CheckResult.UnknownApplication,
                ProductName = product,
                Platform = PlatformNames.TryGetValue(platform, out string name) ? name : platform
            };

            if (!string.Equals(product, _settings.ProductName, StringComparison.OrdinalIgnoreCase))
            {
                return Json(result);
            }

            Version callerVersion;
            if (!Version.TryParse(Get(query, "version"), out callerVersion))
            {
                return Text(400, "Missing or bad version");
            }

            result.ProductName = _settings.ProductName;
            result.CurrentVersion = _settings.CurrentVersion;
            result.ProductUrl = _settings.ProductUrl;
            result.DownloadUrl = _settings.DownloadUrl;
            result.ReleaseDate = _settings.ReleaseDate;
            result.Result = callerVersion >= Version.Parse(_settings.CurrentVersion) ? CheckResult.NoUpdateFound : CheckResult.UpdateFound;
            return Json(result);
        }

        static ViewFileData ToViewFileData(BookHeader book, string releaseDate)
        {
            LanguageCodes.TryGetValue(book.Language0, out string code0);
            LanguageCodes.TryGetValue(book.Language1, out string code1);
            return new ViewFileData
            {
                VokabelBookID = book.Id,
                Header0 = book.Language0,
                LanguageCode0 = code0 ?? "",
                IsPureLanguage0 = code0 != null,
                Header1 = book.Language1,
                LanguageCode1 = code1 ?? "",
                IsPureLanguage1 = code1 != null,
                Author = book.Author,
                Comment = book.Comment,
                Filename = book.FileName,
                ItemCount = book.WordCount,
                Version = book.FormatVersion,
                ReleaseDate = releaseDate
            };
        }

        static Dictionary<string, string> ParseQuery(string query)
        {
            var result = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (string pair in query.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                string key = Uri.UnescapeDataString((eq < 0 ? pair : pair.Substring(0, eq)).Replace('+', ' '));
                result[key] = eq < 0 ? "" : Uri.UnescapeDataString(pair.Substring(eq + 1).Replace('+', ' '));
            }

            return result;
        }

        static string Get(Dictionary<string, string> query, string key) => query.TryGetValue(key, out string value) ? value : null;

        public sealed class Response
        {
            public int Status { get; set; }
            public string ContentType { get; set; }
            public byte[] Body { get; set; }
        }

        static Response Json(object value)
        {
            using (var ms = new MemoryStream())
            {
                new DataContractJsonSerializer(value.GetType()).WriteObject(ms, value);
                return new Response { Status = 200, ContentType = "application/json; charset=utf-8", Body = ms.ToArray() };
            }
        }

        static Response Text(int status, string text) =>
            new Response { Status = status, ContentType = "text/plain; charset=utf-8", Body = Encoding.UTF8.GetBytes(text + "\n") };

        static void WriteResponse(Stream stream, Response response)
        {
            string reason = response.Status switch
            {
                200 => "OK", 400 => "Bad Request", 404 => "Not Found", 405 => "Method Not Allowed", _ => "Internal Server Error"
            };
            string head = "HTTP/1.1 " + response.Status + " " + reason + "\r\n" +
                          "Content-Type: " + response.ContentType + "\r\n" +
                          "Content-Length: " + response.Body.Length + "\r\n" +
                          (response.Status == 405 ? "Allow: GET\r\n" : "") +
                          "Connection: close\r\n\r\n";
            byte[] headBytes = Encoding.ASCII.GetBytes(head);
            stream.Write(headBytes, 0, headBytes.Length);
            stream.Write(response.Body, 0, response.Body.Length);
            stream.Flush();
        }
    }
}
