/*
 * Builds a random string of the given length by drawing each character independently from a fixed
 * letters-and-digits alphabet.
 */
using System;
using System.Linq;


public class StringUtils
{
    static System.Random random = new System.Random();
    public static string RandomString(int length)
    {
        return new string(Enumerable.Repeat("0123456789ABCDEFGHIJKLMNOPQRSTabcdefghijklmnopqrst", length)
            .Select(s => s[random.Next(s.Length)]).ToArray());
    }
}
