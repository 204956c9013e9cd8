using NeverTranslateNS;

namespace EditionConstantsCS
{
    /// <summary>
    /// Constants of this edition of the installer.
    /// </summary>
    public class EditionConstantsWrapper
    {
        /// <summary>
        /// The edition's default language, as a three-letter Windows language name.
        /// </summary>
        public string DefaultLanguage { get; } = NeverTranslateClass.NeverTranslate("ENU");
    }
}
