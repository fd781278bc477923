using System;

namespace Things.Models
{
    /// <summary>
    /// The uid of a thing; two types are equal when their uids are, and a type prints as its uid.
    /// </summary>
    [Serializable]
    public class ThingType
    {
        public string Uid;

        public override bool Equals(object obj)
        {
            return obj is ThingType other && other.Uid == Uid;
        }

        public override int GetHashCode()
        {
            return Uid == null ? 0 : Uid.GetHashCode();
        }

        public override string ToString()
        {
            return Uid;
        }
    }
}
