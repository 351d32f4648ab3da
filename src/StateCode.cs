/*
 * Holds two 64-bit words and orders them as one 128-bit value, with Code0 compared before Code1,
 * so values can be sorted or used as keys in ordered collections.
 */
using System;

namespace ReversiMachine
{
    struct StateCode : IComparable, IComparable<StateCode>
    {
        public UInt64 Code0;
        public UInt64 Code1;
        public StateCode(UInt64 c0, UInt64 c1)
        {
            Code0 = c0;
            Code1 = c1;
        }
        public static bool Equal(StateCode l, StateCode r)
        {
            return l.Code0 == r.Code0 && l.Code1 == r.Code1;
        }
        public int CompareTo(StateCode other)
        {
            if (Code0 > other.Code0) return 1;
            if (Code0 < other.Code0) return -1;
            else
            {
                if (Code1 > other.Code1) return 1;
                if (Code1 < other.Code1) return -1;
                return 0;
            }
        }
        /// <summary>
        /// Null, or any object that is not a StateCode, compares as smaller because 1 is returned;
        /// otherwise the ordering matches the typed overload.
        /// </summary>
        public int CompareTo(Object obj)
        {
            if (obj == null || this.GetType() != obj.GetType()) return 1;
            StateCode other = (StateCode)obj;

            if (Code0 > other.Code0) return 1;
            if (Code0 < other.Code0) return -1;
            else
            {
                if (Code1 > other.Code1) return 1;
                if (Code1 < other.Code1) return -1;
                return 0;
            }
        }


	}

}
