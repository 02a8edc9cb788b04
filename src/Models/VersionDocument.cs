/*
 * Immutable holder of an id, name, description and two version strings; the constructor stores
 * them unchecked and each property only reads its value back.
 */
namespace Ixdalin.OSSSO.Configurator.Models
{
    public class VersionDocument
    {
        public VersionDocument(string id, string name, string description, string version, string productVersion)
        {
            Id = id;
            Name = name;
            Description = description;
            Version = version;
            ProductVersion = productVersion;
        }

        public string Id { get; }
        public string Name { get; }
        public string Description { get; }
        public string Version { get; }
        public string ProductVersion { get; }
    }
}
