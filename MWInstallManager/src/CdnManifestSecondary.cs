namespace MWInstallManager;

using Newtonsoft.Json;

// For reference, the format of the CDN manifest file is:
//  {
//      "PackageName": "OnsiteManagerManifest.zip.xml",
//      "PackageURL": "https://cdn.example/OnsiteManagerManifest.zip.xml?1509522422",
//      "PackageHash": "EddaT+9UO/6MytGUuBdJMg=="
//  }
internal class CdnManifestSecondary
{
    [JsonProperty("PackageName", Required = Required.Always)]
    public string PackageName { get; set; }

    [JsonProperty("PackageURL", Required = Required.Always)]
    public string PackageURL { get; set; }

    [JsonProperty("PackageHash")]
    public string? PackageHash { get; set; } = null!;
}
