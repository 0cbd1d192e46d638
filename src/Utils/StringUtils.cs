/*
 * String extension helpers: Between cuts out the text between two markers, and Replace substitutes
 * text by searching again from the start after each change.
 */
using System;

namespace ModelBuilder.Utils
{
    public static class StringUtils
    {
        /// <summary> 
        /// Get string value between [first] a and [last] b.
        /// </summary> 
        public static string Between(this string str, string FirstString, string LastString)
        {
            string FinalString;
            // If FirstString is absent IndexOf gives -1, so the cut starts at FirstString.Length -
            // 1; for "a[b]c" with "[" and "]", Pos1 is 2 and Pos2 is 3, giving "b".
            int Pos1 = str.IndexOf(FirstString) + FirstString.Length;
            int Pos2 = str.IndexOf(LastString, Pos1);
            if (Pos2 < 0)
            {
                FinalString = str.Substring(Pos1);
            }
            else
            {
                FinalString = str.Substring(Pos1, Pos2 - Pos1);
            }
            return FinalString;
        }

        public static string Replace(this string str, string what, string with)
        {
            int iStartPos = -1;
            // When with contains what, only the first match is replaced, since a rescan would find
            // it again without end; otherwise the loop rescans until none is left, so "aab" with
            // "ab" to "b" ends as "b".
            bool bRecursive = with.IndexOf(what) == -1;
            while ((iStartPos = str.IndexOf(what)) != -1)
            {
                if (iStartPos > -1)
                {
                    str = str.Substring(0, iStartPos) + with + str.Substring(iStartPos + what.Length);
                }
                if (!bRecursive)
                {
                    break;
                }
            }
            return str;
        }

    }


}
