/*
 * One entry of the keyword vocabulary: the spelling the lexer matches, its type id and token id,
 * and the help description in the language StringModel has selected when the list was built.
 */
namespace org.mariuszgromada.math.mxparser.parsertokens {
    /// <summary>
    /// A keyword of the vocabulary, built-in or user-defined. For user definitions (type ids
    /// 101-104) wordId indexes the expression's definition list.
    /// </summary>
    public class KeyWord {
        public string wordString;
        public int wordId;
        public int wordTypeId;
        public string description;
        public KeyWord(string wordString, string description, int wordId, int wordTypeId) {
            this.wordString = wordString;
            this.description = description;
            this.wordId = wordId;
            this.wordTypeId = wordTypeId;
        }
    }
}
