// The game's RC4 stream cipher, used to read the server's message signatures (Base64 text keyed by the session key).
using System;
using System.Text;

namespace IxdeZo.Encrypt.RC4Crypto
{
    public static class RC4
    {
        /// <summary>
        /// The text hidden in data: data is Base64 of the RC4 cipher bytes, the key is the UTF-8
        /// of key, the result is read as UTF-8.
        /// </summary>
        public static string Decrypt(string data, string key)
        {
            byte[] cipher = Convert.FromBase64String(data);
            byte[] plain = Apply(cipher, Encoding.UTF8.GetBytes(key));
            return Encoding.UTF8.GetString(plain);
        }

        /// <summary>RC4 over input: the key schedule, then the keystream XORed into a copy.</summary>
        private static byte[] Apply(byte[] input, byte[] key)
        {
            byte[] s = new byte[256];
            for (int i = 0; i < 256; i++)
            {
                s[i] = (byte)i;
            }
            int j = 0;
            for (int i = 0; i < 256; i++)
            {
                j = (j + s[i] + key[i % key.Length]) & 0xFF;
                byte swap = s[i];
                s[i] = s[j];
                s[j] = swap;
            }

            byte[] output = new byte[input.Length];
            int x = 0;
            int y = 0;
            for (int k = 0; k < input.Length; k++)
            {
                x = (x + 1) & 0xFF;
                y = (y + s[x]) & 0xFF;
                byte swap = s[x];
                s[x] = s[y];
                s[y] = swap;
                output[k] = (byte)(input[k] ^ s[(s[x] + s[y]) & 0xFF]);
            }
            return output;
        }
    }
}
