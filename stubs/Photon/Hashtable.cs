// Stand-in for Photon's client library (ExitGames.Client.Photon, Photon3Unity3D): the Hashtable
// that Photon properties travel in (a missing key reads as null) and the level of its log calls.
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
    public class Hashtable : Dictionary<object, object>
    {
        public new object this[object key]
        {
            get
            {
                object value;
                return TryGetValue(key, out value) ? value : null;
            }
            set { base[key] = value; }
        }
    }

    public enum DebugLevel : byte { ERROR = 1, WARNING = 2 }
}
