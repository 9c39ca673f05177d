/*
 * Describes where tests run: a null or empty Url means local execution, anything else a remoting
 * host. Two instances are equal when their exact runtime types match and their Urls compare equal.
 * CreateSpecific lays a more specific setting over this one.
 */
using System;
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace TechTalk.SpecRun.Framework.Configuration
{
    [Serializable]
    public class HostSettings
    {
        /// <summary>
        /// The URL of the remoting host
        /// </summary>
        [XmlAttribute("url")]
        public string Url { get; set; }

        [XmlIgnore]
        [JsonIgnore]
        internal bool IsLocal => !IsRemote;

        [XmlIgnore]
        [JsonIgnore]
        internal bool IsRemote => !string.IsNullOrEmpty(Url);
        
        protected bool Equals(HostSettings other)
        {
            return string.Equals(Url, other.Url);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Compares exact runtime types, so a subclass instance never equals a base instance.
            if (obj.GetType() != this.GetType()) return false;
            return Equals((HostSettings) obj);
        }

        public override int GetHashCode()
        {
            return Url?.GetHashCode() ?? 0;
        }

        /// <summary>
        /// An override with an empty Url keeps this Url; a null override returns this same instance
        /// rather than a copy.
        /// </summary>
        internal HostSettings CreateSpecific(HostSettings host)
        {
            if (host == null)
            {
                return this;
            }
            return new HostSettings
                   {
                       Url = string.IsNullOrEmpty(host.Url)
                          ? Url
                          : host.Url
                   };
        }
    }
}
