/*
 * Describes an update entry with its content, setup URL and versions, and defines a four-part
 * Version type. Version compares field by field: major, then minor, revision and build. The
 * relational and equality operators all go through CompareTo. Parse accepts exactly four
 * dot-separated parts.
 */
using System;

namespace FenviRenV2.Data
{
    public class VersionInfo
    {
        public int id;
        public string updateContent;
        public string freatures;
        public string updateTime;
        public string setupUrl;
        public Version setupVersion;
        public Version version=new Version();
    }
    [Serializable]
    public class Version : IComparable
    {
        public int majorVersion;
        public int minorVersion;
        public int revisionVersion;
        public int buildVersion;

        public int CompareTo(object obj)
        {
            Version ver = (Version)obj;
            if (this.majorVersion > ver.majorVersion)
            {
                return 1;
            }
            else if (this.majorVersion == ver.majorVersion)
            {
                if (this.minorVersion > ver.minorVersion)
                {
                    return 1;
                }
                else if (this.minorVersion == ver.minorVersion)
                {
                    if (this.revisionVersion > ver.revisionVersion)
                    {
                        return 1;
                    }
                    else if (this.revisionVersion == ver.revisionVersion)
                    {
                        if (this.buildVersion > ver.buildVersion)
                        {
                            return 1;
                        }
                        else if (this.buildVersion == ver.buildVersion)
                        {
                            return 0;
                        }
                        else
                        {
                            return -1;
                        }
                    }
                    // Reached when revision is lower; the equal case has already returned inside
                    // the build branch.
                    return -1;
                }
                else
                {
                    return -1;
                }
            }
            else
            {
                return -1;
            }
        }
        /// <summary>
        /// &gt; and &lt; have no null handling: a null on either side throws inside CompareTo.
        /// </summary>
        public static bool operator >(Version a, Version b)
        {
            return a.CompareTo(b) > 0;
        }
        /// <summary>
        /// == and != call CompareTo; a null is equal only to null. Equals and GetHashCode are not
        /// overridden.
        /// </summary>
        public static bool operator ==(Version a, Version b)
        {
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
            {
                return ReferenceEquals(a, b);
            }
            return a.CompareTo(b) == 0;
        }
        public static bool operator !=(Version a, Version b)
        {
            return !(a == b);
        }
        public static bool operator <(Version a, Version b)
        {
            return a.CompareTo(b) < 0;
        }
        /// <summary>
        /// Gives major.minor.revision.build, which Parse reads back.
        /// </summary>
        public override string ToString()
        {
            return majorVersion.ToString() + "." + minorVersion + "." + revisionVersion + "." + buildVersion;
        }
        /// <summary>
        /// Any part count other than four returns null, so "1.2.3" gives null. A non-numeric part
        /// makes int.Parse throw.
        /// </summary>
        public static Version Parse(string str)
        {
            string[] parts = str.Split('.');
            if (parts.Length == 4)
            {
                return new Version()
                {
                    majorVersion = int.Parse(parts[0]),
                    minorVersion = int.Parse(parts[1]),
                    revisionVersion = int.Parse(parts[2]),
                    buildVersion = int.Parse(parts[3])
                };
            }
            else
            {
                return null;
            }
        }
    }
    public class UpdataFileInfo
    {
    }
}
