using System;
using System.Security.Cryptography;
using System.Text;

namespace DorriRo.Core.UtilityMethod
{
    public static class EncodeHelper
    {
        /// <summary>
        /// A random code of the given number of digits.
        /// </summary>
        public static string GetRandomCode(int length)
        {
            StringBuilder code = new StringBuilder(length);
            for (int i = 0; i < length; i++)
            {
                code.Append(RandomNumberGenerator.GetInt32(10));
            }
            return code.ToString();
        }
    }
}
