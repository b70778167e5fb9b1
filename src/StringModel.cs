/*
 * Holds the active set of user-facing texts. Every message, diagnostic and keyword description is
 * read from STRING_RESOURCES, so replacing that object switches the language of all later output:
 * English (StringResources, the default) or Korean (StringResourcesKorean).
 */
namespace org.mariuszgromada.math.mxparser {
    /// <summary>
    /// The active string resources and the calls that select the language.
    /// </summary>
    public sealed class StringModel {
        /// <summary>The active resources; English until another language is selected.</summary>
        public static StringResources STRING_RESOURCES = new StringResources();

        private StringModel() {
        }

        /// <summary>Returns the active resources (the same object as STRING_RESOURCES).</summary>
        public static StringResources getStringResources() {
            return STRING_RESOURCES;
        }

        /// <summary>Selects the Korean texts.</summary>
        public static void setLanguageKorean() {
            STRING_RESOURCES = new StringResourcesKorean();
        }

        /// <summary>Selects the English texts (the default).</summary>
        public static void setLanguageEnglish() {
            STRING_RESOURCES = new StringResources();
        }
    }
}
