using System;

using System.Linq;
using System.Text;
using UnityEngine;
using System.Security.Cryptography;

public class MD5Utils {
    /// <summary>
    /// Hashes the UTF-8 bytes of input and returns 32 lowercase hex characters; a null input
    /// throws.
    /// </summary>
    public static string GetMD5StringHash(string input) {
        // Use input string to calculate MD5 hash
        MD5 md5 = System.Security.Cryptography.MD5.Create();
        byte[] inputBytes = System.Text.Encoding.UTF8.GetBytes(input);
        byte[] hashBytes = md5.ComputeHash(inputBytes);

        // Convert the byte array to hexadecimal string
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < hashBytes.Length; i++) {
            // "x2" keeps leading zeros, so each byte gives two digits.
            sb.Append(hashBytes[i].ToString("x2"));
        }
        return sb.ToString();
    }
}
