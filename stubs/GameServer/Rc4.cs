// Stand-in for the game server's signing cipher: RC4 over UTF-8, written as Base64 (the client's RC4.Decrypt reads it back).
using System;
using System.Text;

namespace GameServer
{
    public static class Rc4
    {
        public static string Encrypt(string plain, string key)
        {
            return Convert.ToBase64String(Apply(Encoding.UTF8.GetBytes(plain), Encoding.UTF8.GetBytes(key)));
        }

        private static byte[] Apply(byte[] data, byte[] key)
        {
            var s = new byte[256];
            for (int i = 0; i < 256; i++)
            {
                s[i] = (byte)i;
            }
            for (int i = 0, j = 0; i < 256; i++)
            {
                j = (j + s[i] + key[i % key.Length]) & 255;
                (s[i], s[j]) = (s[j], s[i]);
            }
            var output = new byte[data.Length];
            for (int n = 0, i = 0, j = 0; n < data.Length; n++)
            {
                i = (i + 1) & 255;
                j = (j + s[i]) & 255;
                (s[i], s[j]) = (s[j], s[i]);
                output[n] = (byte)(data[n] ^ s[(s[i] + s[j]) & 255]);
            }
            return output;
        }
    }
}
