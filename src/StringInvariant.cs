/*
 * Language-independent string pieces used to join messages: the line break and the colon
 * separator. They never change with the selected language.
 */
namespace org.mariuszgromada.math.mxparser {
    /// <summary>
    /// Fixed separators shared by all languages.
    /// </summary>
    internal sealed class StringInvariant {
        internal const string NEW_LINE = "\n";
        internal const string COLON_SPACE = ": ";

        private StringInvariant() {
        }
    }
}
