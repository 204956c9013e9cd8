namespace NeverTranslateNS
{
    public static class NeverTranslateClass
    {
        /// <summary>
        /// Marks text that is not shown to the user and so is never translated; returns it as it is.
        /// </summary>
        public static string NeverTranslate(string text)
        {
            return text;
        }
    }
}
