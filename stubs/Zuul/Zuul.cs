// Stand-in for Zuul, the licence key library that reads and checks the program's key files
// (*.takey). Its key format is not in this tree, so it reads no key file and accepts no key:
// every licence check that asks it stays closed.
using System;

namespace CalroVex.Utils
{
    public static class Zuul
    {
        public enum ValidationResult
        {
            Valid,
            InvalidUserNameOrCompanyCode,
            KeyExpired,
            InvalidKey
        }

        public static bool GetKeyFromFile(string fileName, out DateTime expiryDate, out long options)
        {
            expiryDate = DateTime.MinValue;
            options = 0;
            return false;
        }

        public static bool GetKeyFromFile(string fileName, ref string key, ref DateTime expiryDate, ref long maxUsage)
        {
            return false;
        }

        public static bool ReadKeyFile(string fileName, out string name, out string authCode, out string hashCode)
        {
            name = authCode = hashCode = null;
            return false;
        }

        public static ValidationResult ValidKey(string name, string authCode, string hashCode, string keysFolder)
        {
            return ValidationResult.InvalidKey;
        }

        public static bool WriteKeyToFile(string name, string authCode, string hashCode, string keysFolder)
        {
            return false;
        }
    }
}
