// Stand-in for the vocabulary web service of the program's maker, for tests and local runs.
// The contracts mirror the member names and types the client deserializes with
// DataContractJsonSerializer.
using System;
using System.Runtime.Serialization;

namespace VocabularyServices
{
    /// <summary>Mirrors HttpServiceLocator.VokabelServiceLocatorData.</summary>
    [DataContract]
    public class ServiceLocatorData
    {
        [DataMember] public string CheckVersionUri { get; set; }
        [DataMember] public string ExampleDownloadUri { get; set; }
    }

    /// <summary>Mirrors SoftwareVersionChecker.CheckResult.</summary>
    public enum CheckResult
    {
        UnknownApplication = 0,
        NoUpdateFound = 1,
        UpdateFound = 2
    }

    /// <summary>Mirrors SoftwareVersionChecker.CheckVersionResult.</summary>
    [DataContract]
    public class CheckVersionResult
    {
        [DataMember] public CheckResult Result { get; set; }
        [DataMember] public string ProductName { get; set; }
        [DataMember] public string Platform { get; set; }
        [DataMember] public string CurrentVersion { get; set; }
        [DataMember] public string ProductUrl { get; set; }
        [DataMember] public string DownloadUrl { get; set; }
        [DataMember] public string ReleaseDate { get; set; }
    }

    /// <summary>Mirrors OpenExample.ViewFileData (one entry of GetExampleBooks).</summary>
    [DataContract]
    public class ViewFileData
    {
        [DataMember] public Guid VokabelBookID { get; set; }
        [DataMember] public string Header0 { get; set; }
        [DataMember] public string LanguageCode0 { get; set; }
        [DataMember] public bool IsPureLanguage0 { get; set; }
        [DataMember] public string Header1 { get; set; }
        [DataMember] public string LanguageCode1 { get; set; }
        [DataMember] public bool IsPureLanguage1 { get; set; }
        [DataMember] public string Author { get; set; }
        [DataMember] public string Comment { get; set; }
        [DataMember] public string Filename { get; set; }
        [DataMember] public int ItemCount { get; set; }
        [DataMember] public string Version { get; set; }
        [DataMember] public string ReleaseDate { get; set; }
    }

    /// <summary>Mirrors OpenExample.VokabelBookDataDto (answer of GetExampleBook).</summary>
    [DataContract]
    public class VokabelBookDataDto
    {
        [DataMember] public Guid VokabelBookID { get; set; }
        [DataMember] public string FileData { get; set; }
    }
}
