// Stand-in for Windows.ApplicationModel.Package (WinRT): the app package of host.json's "package"
// ({ "displayName", "version": "a.b.c.d" }). With no package entry, Package.Current throws, as it
// does in a process that has no package identity.
using Newtonsoft.Json.Linq;

namespace Windows.ApplicationModel
{
    public sealed class Package
    {
        private Package(JToken entry)
        {
            DisplayName = (string)global::Stubs.HostFolder.Get(entry, "displayName");
            var parts = ((string)global::Stubs.HostFolder.Get(entry, "version") ?? "0.0.0.0").Split('.');
            Id = new PackageId(new PackageVersion
            {
                Major = ushort.Parse(parts[0]),
                Minor = ushort.Parse(parts[1]),
                Build = ushort.Parse(parts[2]),
                Revision = ushort.Parse(parts[3])
            });
        }

        /// <summary>
        /// This stub reads host.json again on every get and builds a new Package, so edits to the
        /// file show up mid-run, unlike the real Current, whose package identity stays fixed.
        /// </summary>
        public static Package Current
        {
            get
            {
                var entry = global::Stubs.HostFolder.Get(global::Stubs.HostFolder.Machine(), "package");
                if (entry == null || entry.Type == JTokenType.Null)
                {
                    throw new global::System.InvalidOperationException("The process has no package identity.");
                }
                return new Package(entry);
            }
        }

        public string DisplayName { get; }

        public PackageId Id { get; }
    }

    public sealed class PackageId
    {
        internal PackageId(PackageVersion version)
        {
            Version = version;
        }

        public PackageVersion Version { get; }
    }

    public struct PackageVersion
    {
        public ushort Major;
        public ushort Minor;
        public ushort Build;
        public ushort Revision;
    }
}
