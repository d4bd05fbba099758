// Stand-in for the review viewer library's string helpers.
namespace AC.Shared.Utility
{
    #region StringExtensions Class
    /// <summary>
    /// String helpers.
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>
        /// Replaces every occurrence of any of <paramref name="oldChars"/> by <paramref name="newChar"/>.
        /// </summary>
        public static string Replace(this string text, char[] oldChars, char newChar)
        {
            foreach (char oldChar in oldChars)
            {
                text = text.Replace(oldChar, newChar);
            }
            return text;
        }
    }
    #endregion
}
