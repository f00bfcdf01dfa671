using System;

namespace CalroVex.Utils
{
    /// <summary>
    /// This static class implements the scrabmling of registry values for
    /// user interface levels and passwords.
    /// </summary>
    static public class UserLevelsScrambler
    {
        /// <summary>
        /// Scramble or descramble a string.
        /// </summary>
        /// <param name="source"> Input resource to be (de)scrambled. </param>
        /// <param name="scramble"> If true, a scrambled resource is returnd, otherwise a descrambled one is returned. </param>
        /// <returns> A scrambled/decrambled result </returns>
        private static string DoScramble(string source, bool scramble)
        {
            if (string.IsNullOrEmpty(source))
                return string.Empty;

            // strings used for the scramble and descramble algorithm
            string inString1 = "aciosretweisudrgasdhfteksihdrss";
            while (inString1.Length < source.Length) // to make sure it is long enough
                inString1 += inString1;
              
            string inString2 = (Environment.UserName + Environment.MachineName).ToUpper();
            while (inString2.Length < source.Length) // to make sure it is long enough
                inString2 += inString1;
    
            // if operation would be redundant, return input
            if (scramble && source.EndsWith("!~%", StringComparison.Ordinal))
            {
                return source;
            }
            else if (!scramble && !source.EndsWith("!~%", StringComparison.Ordinal))
            {
                return source;
            }
            else
            {
                string returnString = "";
                if (!scramble) // descramble
                {
                    for (int i = 0; i < source.Length - 3; i++) // ignore terminator "!~%"
                    {
                        int lval = Convert.ToInt32(source[i]); // for unicode numbers
                        if (lval > 61440) // unicode char, not supported
                        {
                            lval -= 65535;
                        }
                        returnString += Convert.ToChar(lval - inString1[i] + inString2[i]).ToString(); // numeric operation
                    }
                }
                else // scramble
                {
                    for (int i = 0; i < source.Length; i++)
                    {
                        int lval = inString1[i] - inString2[i] + Convert.ToInt32(source[i]); // numeric operation
                        if (lval < 0)
                        {
                            lval += 65535;
                        }
                        returnString += Convert.ToChar(lval).ToString();
                    }
                    returnString += "!~%"; // add terminating characters for scrambled phrase
                }
                return returnString;
            }
        }
        /// <summary>
        /// Scramble a string
        /// </summary>
        /// <param name="source"> Input resource to be scrambled. </param>
        /// <returns> Scrambled value </returns>
        public static string Scramble(string source) => DoScramble(source, true);

        /// <summary>
        /// Descramble a string
        /// </summary>
        /// <param name="source"> Input resource to be descrambled. </param>
        /// <returns> Descrambled value </returns>
        public static string DeScramble(string source) => DoScramble(source, false);
    }
}
