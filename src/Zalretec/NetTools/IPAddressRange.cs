/*
 * Parses range text into two bounds and tests an address by comparing its bytes with both bounds,
 * first byte first.
 */
using System.Net;

namespace Zalretec.NetTools
{
    /// <summary>
    /// An inclusive range of addresses, written "58.145.192.0-58.145.255.255" or as one address.
    /// </summary>
    public class IPAddressRange
    {
        public IPAddress Begin;
        public IPAddress End;

        public IPAddressRange(IPAddress begin, IPAddress end)
        {
            Begin = begin;
            End = end;
        }

        public static IPAddressRange Parse(string s)
        {
            // Only the first two pieces are read, so text after a second dash is dropped.
            string[] parts = s.Split('-');
            IPAddress begin = IPAddress.Parse(parts[0].Trim());
            // A single address gives a range holding just that address, with Begin equal to End.
            IPAddress end = parts.Length > 1 ? IPAddress.Parse(parts[1].Trim()) : begin;
            return new IPAddressRange(begin, end);
        }

        /// <summary>
        /// Addresses of another family (IPv6 against an IPv4 range) are never contained.
        /// </summary>
        public bool Contains(IPAddress ip)
        {
            if (ip.AddressFamily != Begin.AddressFamily)
            {
                return false;
            }
            byte[] value = ip.GetAddressBytes();
            return compare(value, Begin.GetAddressBytes()) >= 0 && compare(value, End.GetAddressBytes()) <= 0;
        }

        private static int compare(byte[] a, byte[] b)
        {
            for (int i = 0; i < a.Length; i++)
            {
                if (a[i] != b[i])
                {
                    return a[i] < b[i] ? -1 : 1;
                }
            }
            return 0;
        }
    }
}
