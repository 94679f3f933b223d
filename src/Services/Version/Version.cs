/*
 * Holds a four-part version as four separately serialized integers. The constructor fills them
 * from the entry assembly, and ToString joins them with dots.
 */
using System.Reflection;
using System.Runtime.Serialization;

namespace com.minera.Mvvm.Services.Version
{
    /// <summary>
    /// A four-part version number; a new one holds the version of the program that runs.
    /// </summary>
    [DataContract]
    public class Version
    {
        /// <summary>
        /// DataContractSerializer does not run this constructor when it reads an object, so a
        /// restored Version keeps the stored numbers rather than those of the running program.
        /// </summary>
        public Version()
        {
            Assembly program = Assembly.GetEntryAssembly();
            // GetEntryAssembly can return null, for example when the code is hosted from unmanaged
            // code; the version is then 0.0.0.0.
            System.Version version = program == null ? new System.Version(0, 0, 0, 0) : program.GetName().Version;

            Major = version.Major;
            Minor = version.Minor;
            Build = version.Build;
            Revision = version.Revision;
        }

        [DataMember]
        public int Major { get; set; }

        [DataMember]
        public int Minor { get; set; }

        [DataMember]
        public int Build { get; set; }

        [DataMember]
        public int Revision { get; set; }

        public override string ToString()
        {
            return string.Format("{0}.{1}.{2}.{3}", Major, Minor, Build, Revision);
        }
    }
}
