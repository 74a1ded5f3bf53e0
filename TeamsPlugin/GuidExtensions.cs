using System;
using System.Security.Cryptography;
using System.Text;

namespace TeamsPlugIn
{
    public static class GuidExtensions
    {
        /// <summary>
        /// A name-based GUID (RFC 4122, version 5, SHA-1) of Name in the namespace Namespace, so
        /// the same namespace and name always give the same GUID.
        /// </summary>
        public static Guid CreateDeterministicGuid(Guid Namespace, string Name)
        {
            byte[] NamespaceBytes = Namespace.ToByteArray();
            SwapByteOrder(NamespaceBytes);
            byte[] NameBytes = Encoding.UTF8.GetBytes(Name);

            byte[] Hash;
            using (SHA1 Sha1 = SHA1.Create())
            {
                Sha1.TransformBlock(NamespaceBytes, 0, NamespaceBytes.Length, null, 0);
                Sha1.TransformFinalBlock(NameBytes, 0, NameBytes.Length);
                Hash = Sha1.Hash;
            }

            byte[] GuidBytes = new byte[16];
            Array.Copy(Hash, GuidBytes, 16);
            GuidBytes[6] = (byte)((GuidBytes[6] & 0x0F) | 0x50);    // version 5
            GuidBytes[8] = (byte)((GuidBytes[8] & 0x3F) | 0x80);    // RFC 4122 variant
            SwapByteOrder(GuidBytes);
            return new Guid(GuidBytes);
        }

        // Guid.ToByteArray keeps the first three fields little-endian; RFC 4122 wants network order.
        private static void SwapByteOrder(byte[] Bytes)
        {
            Array.Reverse(Bytes, 0, 4);
            Array.Reverse(Bytes, 4, 2);
            Array.Reverse(Bytes, 6, 2);
        }
    }
}
