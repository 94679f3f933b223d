// Stand-in for the vocabulary web service of the program's maker, for tests and local runs.
using System;
using System.IO;
using System.Text.Json;

namespace VocabularyServices
{
    /// <summary>What the stand-in answers about the product; read from settings.json.</summary>
    public class ServiceSettings
    {
        public string ProductName { get; set; } = "vokabel";
        public string CurrentVersion { get; set; } = "2.5.0.0";
        public string ProductUrl { get; set; } = "";
        public string DownloadUrl { get; set; } = "";
        public string ReleaseDate { get; set; } = "";
        public string[] SupportedProtocolVersions { get; set; } = new[] { "1.0" };

        public static ServiceSettings Load(string path)
        {
            var options = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };
            return JsonSerializer.Deserialize<ServiceSettings>(File.ReadAllText(path), options)
                ?? throw new InvalidDataException("Empty settings file: " + path);
        }
    }
}
