/*
 * Converts math expressions in both directions between JSON in the MathJSON shape and calculator
 * Expression objects. On import, Reader parses text into bounded Value nodes, Input lifts them
 * into Tree.Node, and Plan checks names, bindings, arity and domains. Plan.emit then writes
 * calculator source, which is re-lexed by Tokens and compared node by node before it is accepted.
 * On export, Tokens rebuilds the same tree shape from the calculator's initial tokens, Plan checks
 * it, and Tree.write serializes it, optionally inside a Block of declarations ordered by Analysis.
 * One Budget per conversion counts work and buffer bytes across every stage, and every failure is
 * a ConversionFailure carrying a code, a JSON pointer path and an offset.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using org.mariuszgromada.math.mxparser.parsertokens;
using static org.mariuszgromada.math.mxparser.StringModel;
using static org.mariuszgromada.math.mxparser.MathJSONUtils.Codec;

namespace org.mariuszgromada.math.mxparser {
/// <summary>
/// Shared constants and string helpers for the nested converter classes. The private constructor
/// stops instances from being created; everything is reached through the static nested types.
/// </summary>
internal sealed class MathJSONUtils {
    /// <summary>
    /// Warning codes used for non-fatal diagnostics. EXTERNAL_DEFINITION reports a definition the
    /// result depends on but does not contain; MXPARSER_EXTENSION reports a head outside the
    /// standard vocabulary.
    /// </summary>
    private const string EXTERNAL_DEFINITION = "EXTERNAL_DEFINITION";
    private const string MXPARSER_EXTENSION = "MXPARSER_EXTENSION";

    /// <summary>
    /// Token and keyword type ids, compared with Token.tokenTypeId and KeyWord.wordTypeId.
    /// TYPE_UNKNOWN marks a token the lexer left unclassified, which Slot.function may still treat
    /// as a call head.
    /// </summary>
    private const int TYPE_UNKNOWN = -1;
    private const int TYPE_NUMBER = 0;
    private const int TYPE_OPERATOR = 1;
    private const int TYPE_BINARY_RELATION = 3;
    private const int TYPE_FUNCTION_1_ARG = 4;
    private const int TYPE_FUNCTION_2_ARG = 5;
    private const int TYPE_FUNCTION_3_ARG = 6;
    private const int TYPE_FUNCTION_VARIADIC = 7;
    private const int TYPE_CALCULUS_OPERATOR = 8;
    private const int TYPE_CONSTANT_VALUE = 9;
    private const int TYPE_PARSER_SYMBOL = 20;
    private const int TYPE_ARGUMENT = 101;
    private const int TYPE_RECURSIVE_ARGUMENT = 102;
    private const int TYPE_USER_FUNCTION = 103;
    private const int TYPE_USER_CONSTANT = 104;
    /// <summary>
    /// Ids inside TYPE_CONSTANT_VALUE that resolve maps to the Pi, ExponentialE, True and False
    /// symbols; bindSpellings uses the same ids to find their spellings.
    /// </summary>
    private const int PI_ID = 1;
    private const int E_ID = 2;
    private const int TRUE_ID = 301;
    private const int FALSE_ID = 302;
    /// <summary>
    /// Value of argumentType for a free argument, and of the body-type getters for an
    /// expression-defined body; declarableValue and requireDefinition accept only these.
    /// </summary>
    private const int FREE_ARGUMENT = 1;
    private const int BODY_EXPRESSION = 1;
    /// <summary>
    /// Names the calculator spells natively: an ASCII identifier, or exactly one character from the
    /// listed set. spelling uses this pattern to pick an alternative keyword, and Input.NATIVE_NAME
    /// wraps it for whole-string matching.
    /// </summary>
    private const string NATIVE_NAME_PATTERN = "([a-zA-Z_][a-zA-Z0-9_]*|(α|β|γ|δ|ε|ζ|η|θ|ι|κ|λ|μ|ν|ξ|ο|π|ρ|ς|σ|τ|υ|φ|χ|ψ|ω|Α|Β|Γ|Δ|Ε|Ζ|Η|Θ|Ι|Κ|Λ|Μ|Ν|Ξ|Ο|Π|Ρ|Σ|Τ|Υ|Φ|Χ|Ψ|Ω|∑|∏|ℿ|∆|∇|∫|ℼ|ℇ|ⅇ|ℯ|∂))";

    /// <summary>
    /// Error codes carried in Diagnostic.getCode(); errorJson prefixes them with "mxparser:", and
    /// emitChecked compares against RESOURCE_LIMIT to decide whether to rethrow a failure
    /// unchanged.
    /// </summary>
    private static readonly string RESOURCE_LIMIT = "RESOURCE_LIMIT";
    private static readonly string UNSUPPORTED_NUMBER = "UNSUPPORTED_NUMBER";
    private static readonly string INVALID_SHAPE = "INVALID_SHAPE";
    private static readonly string UNSUPPORTED_PROGRAM = "UNSUPPORTED_PROGRAM";
    private static readonly string NAME_COLLISION = "NAME_COLLISION";
    private static readonly string UNSUPPORTED_NODE = "UNSUPPORTED_NODE";
    private static readonly string INVALID_ARGUMENT = "INVALID_ARGUMENT";
    private static readonly string UNSUPPORTED_BINDING = "UNSUPPORTED_BINDING";
    private static readonly string EMISSION_MISMATCH = "EMISSION_MISMATCH";
    private static readonly string INVALID_ARITY = "INVALID_ARITY";
    private static readonly string INVALID_ROOT = "INVALID_ROOT";
    private static readonly string UNRESOLVED_FUNCTION = "UNRESOLVED_FUNCTION";
    private static readonly string UNSUPPORTED_DOMAIN = "UNSUPPORTED_DOMAIN";
    /// <summary>
    /// Offset reported when a diagnostic has no source position, such as failures raised while
    /// reading calculator tokens.
    /// </summary>
    private static readonly int NO_OFFSET = -1;

    /// <summary>
    /// Replaces every "{0}" with the value formatted in the invariant culture; for example "limit
    /// {0}" with 256 gives "limit 256". Other placeholders stay as they are, and a null format
    /// yields an empty string.
    /// </summary>
    private static string formatMessage(string format, object value) {
        return format == null ? "" : format.Replace("{0}", Convert.ToString(value, CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// Anchors the pattern with \A and \z so the whole string must match. \z is used instead of $
    /// because $ would also accept a trailing newline.
    /// </summary>
    private static Regex wholePattern(string pattern) {
        return new Regex("\\A(?:" + pattern + ")\\z", RegexOptions.CultureInvariant);
    }
    /// <summary>
    /// Takes an exclusive end index rather than a length, which is the form the reader's
    /// start/index bookkeeping uses.
    /// </summary>
    private static string substring(string text, int from, int to) {
        return text.Substring(from, to - from);
    }
    /// <summary>
    /// Checks the remaining length first, so CompareOrdinal never reads past the end; for example
    /// "tru" at the end of input fails instead of throwing.
    /// </summary>
    private static bool startsAt(string text, string word, int start) {
        return text.Length - start >= word.Length && string.CompareOrdinal(text, start, word, 0, word.Length) == 0;
    }
    /// <summary>
    /// Used only by Tokens.apply, to put log and root arguments into head order.
    /// </summary>
    private static void swap<T>(List<T> list, int first, int second) {
        T value = list[first];
        list[first] = list[second];
        list[second] = value;
    }
    /// <summary>
    /// True only for ordinary values: both NaN and either infinity fail.
    /// </summary>
    private static bool finite(double value) {
        return !(double.IsNaN(value) || double.IsInfinity(value));
    }

    private MathJSONUtils() { }

/// <summary>
/// Exception used for every conversion failure. It carries a Diagnostic, so callers and emitChecked
/// can read the code, path and offset without parsing the message.
/// </summary>
internal sealed class ConversionFailure : Exception {
    internal readonly MathJSON.Diagnostic diagnostic;

    internal ConversionFailure(string code, string path, int offset, string message) : base(message) {
        this.diagnostic = new MathJSON.Diagnostic(code, path, offset, message);
    }
}

/// <summary>
/// JSON side of the converter: size limits, a streaming parser into Value nodes, error-document
/// writing, and Input, which lifts Values into Tree nodes.
/// </summary>
internal static class Codec {
    /// <summary>
    /// Limits shared by every stage. MAX_TEXT bounds JSON size in both UTF-16 units and UTF-8
    /// bytes, MAX_SOURCE bounds calculator text length and token count, MAX_WORK counts abstract
    /// steps, and MAX_BUFFER (128 MiB) bounds a running byte estimate that is never decreased.
    /// </summary>
    internal static readonly int MAX_TEXT = 16 * 1024 * 1024;
    internal static readonly int MAX_DEPTH = 256;
    internal static readonly int MAX_VALUES = 250000;
    internal static readonly int MAX_SOURCE = 100000;
    internal static readonly int MAX_NAME = 256;
    internal static readonly int MAX_NUMBER = 1024;
    internal static readonly long MAX_WORK = 50000000;
    internal static readonly long MAX_BUFFER = 134217728L;

    /// <summary>
    /// Maximum rendered length of a JSON pointer path. Reader refuses to create any child whose
    /// path would be longer.
    /// </summary>
    private const int MAX_PATH = 4096;

    /// <summary>
    /// Object discriminators. readObject requires exactly one of these five keys in a JSON object
    /// and does not look at any other member.
    /// </summary>
    internal const string FIELD_NUMBER = "num";
    internal const string FIELD_SYMBOL = "sym";
    internal const string FIELD_STRING = "str";
    private const string FIELD_FUNCTION = "fn";
    private const string FIELD_DICTIONARY = "dict";
    private static readonly string[] DISCRIMINATORS = {FIELD_NUMBER, FIELD_SYMBOL, FIELD_STRING, FIELD_FUNCTION, FIELD_DICTIONARY};

    /// <summary>
    /// One instance per conversion, passed to the reader, lifter, planner, tokenizer and writer, so
    /// all limits are counted across the whole conversion rather than per stage.
    /// </summary>
    internal sealed class Budget {
        private long workDone;
        private long buffer;

        /// <summary>
        /// Adds count to the running total and fails once it passes MAX_WORK. Cancellation is
        /// polled only when the total crosses a multiple of 1024: going from 1023 to 1025 polls,
        /// going from 1025 to 1030 does not.
        /// </summary>
        internal void work(long count, Value at) {
            long previous = workDone;
            workDone += count;
            if (workDone > MAX_WORK) throw error(RESOURCE_LIMIT, at, formatMessage(STRING_RESOURCES.MATHJSON_RESOURCE_LIMIT, MAX_WORK));
            if (workDone >> 10 != previous >> 10 && mXparser.isCurrentCalculationCancelled()) throw error(RESOURCE_LIMIT, at, STRING_RESOURCES.CANCEL_REQUEST_FINISHING);
        }

        /// <summary>
        /// Adds count to a byte estimate that is never decreased, so memory freed by one stage
        /// still counts against later stages.
        /// </summary>
        internal void allocate(long count, Value at) {
            buffer += count;
            if (buffer > MAX_BUFFER) throw error(RESOURCE_LIMIT, at, formatMessage(STRING_RESOURCES.MATHJSON_RESOURCE_LIMIT, MAX_BUFFER));
        }
    }

    /// <summary>
    /// Immutable parent-linked path from a Value to the document root. length holds the exact
    /// rendered size, computed by Reader, so render can fill a fixed buffer from the end.
    /// </summary>
    internal sealed class JsonPath {
        internal static readonly JsonPath ROOT = new JsonPath(null, null, 0, 0);

        internal readonly JsonPath parent;
        internal readonly string key;
        internal readonly int arrayIndex;
        internal readonly int length;

        internal JsonPath(JsonPath parent, string key, int arrayIndex, int length) {
            this.parent = parent;
            this.key = key;
            this.arrayIndex = arrayIndex;
            this.length = length;
        }

        /// <summary>
        /// Walks from the leaf up to ROOT, writing each "/segment" right to left into a buffer of
        /// exactly length characters. Keys escape '~' as "~0" and '/' as "~1", and array indexes
        /// are written in decimal. For example, key "a/b" under the root renders as "/a~1b" (length
        /// 5). The root itself renders as "".
        /// </summary>
        internal string render() {
            if (length == 0) return "";
            char[] characters = new char[length];
            int position = length;
            JsonPath cursor = this;
            // ROOT is the only node without a parent and adds no characters, so the loop stops
            // there.
            while (cursor.parent != null) {
                if (cursor.key == null) {
                    int number = cursor.arrayIndex;
                    // Writes the index digits least significant first, because the buffer is
                    // filled backwards; index 0 still writes one digit.
                    do {
                        characters[--position] = (char) ('0' + number % 10);
                        number /= 10;
                    } while (number != 0);
                } else {
                    for (int index = cursor.key.Length - 1; index >= 0; index--) {
                        char character = cursor.key[index];
                        if (character == '~' || character == '/') {
                            // Written in reverse order because the buffer fills from the end, so
                            // '/' ends up as "~1" and '~' as "~0".
                            characters[--position] = character == '~' ? '0' : '1';
                            characters[--position] = '~';
                        } else {
                            characters[--position] = character;
                        }
                    }
                }
                characters[--position] = '/';
                cursor = cursor.parent;
            }
            return new string(characters);
        }
    }

    internal enum Kind {NUMBER, STRING, ARRAY, OBJECT, BOOLEAN, NULL}

    /// <summary>
    /// A parsed JSON value. text holds the literal spelling of numbers, strings, true, false and
    /// null. array and members are set only for containers, and members keeps keys in document
    /// order. offset is the character index where the value starts.
    /// </summary>
    internal sealed class Value {
        internal readonly Kind kind;
        internal readonly JsonPath path;
        internal readonly int offset;
        internal string text;
        internal List<Value> array;
        internal OrderedDictionary members;

        internal Value(Kind kind, JsonPath path, int offset) {
            this.kind = kind;
            this.path = path;
            this.offset = offset;
        }
    }

    /// <summary>
    /// Iterative JSON parser. Open containers sit on an explicit stack, so nesting is limited by
    /// MAX_DEPTH rather than by the call stack. values counts every value against MAX_VALUES.
    /// </summary>
    internal sealed class Reader {
        private readonly string source;
        private readonly Budget budget;
        private int index;
        private int values;

        internal Reader(string source, Budget budget) {
            // A null source fails with INVALID_ARGUMENT, an empty path and NO_OFFSET, because no
            // Value exists yet to point at.
            if (source == null) throw error(INVALID_ARGUMENT, null, STRING_RESOURCES.MATHJSON_INVALID_ARGUMENT);
            this.source = source;
            this.budget = budget;
        }

        /// <summary>
        /// Parses the whole document. Each loop pass handles one step of the innermost open
        /// container: either its closing bracket, or one comma, key and value. Text after the root
        /// value is rejected.
        /// </summary>
        internal Value read() {
            // Checks size first, so an oversized input fails before any value is allocated.
            checkTransport(source, budget);
            // A leading byte order mark is skipped once. It has already been counted by
            // checkTransport.
            if (source.Length != 0 && source[0] == 0xFEFF) index++;
            Value root = value(JsonPath.ROOT);
            Stack<Value> stack = new Stack<Value>();
            // A scalar root is finished by value(), so only a container root needs the loop.
            if (container(root)) stack.Push(root);
            while (stack.Count != 0) {
                Value current = stack.Peek();
                // Polls cancellation every 64 values. Between polls, values does not change, so a
                // long run of closing brackets repeats the same poll cheaply.
                if ((values & 63) == 0 && mXparser.isCurrentCalculationCancelled()) throw error(RESOURCE_LIMIT, current, STRING_RESOURCES.CANCEL_REQUEST_FINISHING);
                bool isArray = current.kind == Kind.ARRAY;
                char closing = isArray ? ']' : '}';
                skipSpace();
                // Taking the closing bracket first handles both empty containers and the end after
                // the last member. A trailing comma such as "[1,]" still fails, because value()
                // then finds ']'.
                if (take(closing)) {
                    stack.Pop();
                    continue;
                }
                int size = isArray ? current.array.Count : current.members.Count;
                // A comma is required only between members, never before the first one.
                if (size != 0) {
                    require(',', current.path);
                    skipSpace();
                }
                string key = isArray ? null : readString(current.path);
                // Room left for the child's path segment: the parent's length plus one for the '/'
                // must leave space for the key or index.
                int remaining = MAX_PATH - current.path.length - 1;
                int suffix = 1;
                if (isArray) {
                    // Counts the decimal digits of the new index: 0 to 9 take one, 10 to 99 take
                    // two, and so on.
                    for (int number = size; number >= 10; number /= 10) suffix++;
                } else {
                    suffix = key.Length;
                }
                if (suffix > remaining) throw pathLimit(current.path);
                remaining -= suffix;
                if (!isArray) {
                    // Each '~' or '/' in a key renders as two characters, so each one takes one
                    // more unit of room.
                    for (int position = 0; position < suffix; position++) {
                        char character = key[position];
                        if (character == '~' || character == '/') {
                            if (--remaining < 0) throw pathLimit(current.path);
                        }
                    }
                }
                // The child's length is MAX_PATH minus what is left, that is parent length + 1 +
                // segment + escapes. For key "a/b" under the root this gives 4096 − 4091 = 5,
                // which matches "/a~1b".
                JsonPath childPath = new JsonPath(current.path, key, size, MAX_PATH - remaining);
                if (!isArray) {
                    // A duplicate key is rejected as INVALID_JSON at the duplicate's own path, so
                    // the first occurrence is never silently replaced.
                    if (current.members.Contains(key)) throw syntax(childPath);
                    skipSpace();
                    require(':', childPath);
                }
                // Checked before parsing the child, so any value, scalar or container, nested
                // inside a container that is already MAX_DEPTH deep fails.
                if (stack.Count >= MAX_DEPTH) throw new ConversionFailure(RESOURCE_LIMIT, childPath.render(), index, formatMessage(STRING_RESOURCES.MATHJSON_RESOURCE_LIMIT, MAX_DEPTH));
                Value child = value(childPath);
                if (isArray) {
                    current.array.Add(child);
                } else {
                    current.members.Add(key, child);
                }
                // Only containers stay open. Scalars were read completely by value().
                if (container(child)) stack.Push(child);
            }
            skipSpace();
            // After the root closes, anything except whitespace is an error reported at the root
            // path.
            if (index != source.Length) throw syntax(JsonPath.ROOT);
            return root;
        }

        private ConversionFailure pathLimit(JsonPath parent) {
            return new ConversionFailure(RESOURCE_LIMIT, parent.render(), index, formatMessage(STRING_RESOURCES.MATHJSON_RESOURCE_LIMIT, MAX_PATH));
        }

        /// <summary>
        /// Reads one scalar completely, or only the opening bracket of a container, whose members
        /// the loop in read() fills later. Every value, including containers, counts toward
        /// MAX_VALUES and the allocation estimate.
        /// </summary>
        private Value value(JsonPath path) {
            skipSpace();
            if (index == source.Length) throw syntax(path);
            if (++values > MAX_VALUES) throw new ConversionFailure(RESOURCE_LIMIT, path.render(), index, formatMessage(STRING_RESOURCES.MATHJSON_RESOURCE_LIMIT, MAX_VALUES));
            int start = index;
            char current = source[index];
            Value result;
            if (current == '{') {
                index++;
                result = new Value(Kind.OBJECT, path, start);
                result.members = new OrderedDictionary();
            } else if (current == '[') {
                index++;
                result = new Value(Kind.ARRAY, path, start);
                result.array = new List<Value>();
            } else if (current == '"') {
                result = new Value(Kind.STRING, path, start);
                result.text = readString(path);
            } else if (current == 't' || current == 'f' || current == 'n') {
                // The first letter selects the only literal that could match, and the whole word
                // must follow; "tru" or "nul" fails.
                string word = current == 't' ? "true" : (current == 'f' ? "false" : "null");
                if (!startsAt(source, word, index)) throw syntax(path);
                index += word.Length;
                result = new Value(current == 'n' ? Kind.NULL : Kind.BOOLEAN, path, start);
                result.text = word;
            } else if (current == '-' || digit(current)) {
                result = new Value(Kind.NUMBER, path, start);
                take('-');
                if (!take('0')) digits(path);
                if (take('.')) digits(path);
                if (take('e') || take('E')) {
                    if (!take('+')) take('-');
                    digits(path);
                }
                result.text = substring(source, start, index);
            } else {
                throw syntax(path);
            }
            // Allocation estimate: a fixed 112 bytes plus two bytes per UTF-16 unit of the path
            // and of the text. For example, the string "abc" at "/0" costs 112 + 4 + 6 = 122.
            budget.allocate(112 + 2L * path.length + (result.text == null ? 0 : 2L * result.text.Length), result);
            return result;
        }

        private string readString(JsonPath path) {
            require('"', path);
            StringBuilder value = new StringBuilder();
            while (index < source.Length) {
                char current = source[index++];
                if (current == '"') {
                    for (int check = 0; check < value.Length; check++) {
                        char character = value[check];
                        if (char.IsHighSurrogate(character)) {
                            if (++check == value.Length || !char.IsLowSurrogate(value[check])) throw syntax(path);
                        } else if (char.IsLowSurrogate(character)) {
                            throw syntax(path);
                        }
                    }
                    return value.ToString();
                }
                // Raw control characters below U+0020 must be escaped in JSON strings.
                if (current < 0x20) throw syntax(path);
                if (current == '\\') {
                    if (index == source.Length) throw syntax(path);
                    current = source[index++];
                    switch (current) {
                        case '"': case '\\': case '/': break;
                        case 'b': current = '\b'; break;
                        case 'f': current = '\f'; break;
                        case 'n': current = '\n'; break;
                        case 'r': current = '\r'; break;
                        case 't': current = '\t'; break;
                        case 'u': {
                            int scalar = 0;
                            for (int digit = 0; digit < 4; digit++) {
                                if (index == source.Length) throw syntax(path);
                                char hex = source[index++];
                                int number;
                                if (hex >= '0' && hex <= '9') number = hex - '0';
                                else if (hex >= 'A' && hex <= 'F') number = hex - 'A' + 10;
                                else if (hex >= 'a' && hex <= 'f') number = hex - 'a' + 10;
                                else number = -1;
                                if (number < 0) throw syntax(path);
                                scalar = scalar * 16 + number;
                            }
                            current = (char) scalar;
                            break;
                        }
                        default: throw syntax(path);
                    }
                }
                value.Append(current);
            }
            // Reaching the end of input without a closing quote is a syntax error.
            throw syntax(path);
        }

        /// <summary>
        /// Requires at least one ASCII digit, so "1." and "1e" fail.
        /// </summary>
        private void digits(JsonPath path) {
            int start = index;
            while (index < source.Length && digit(source[index])) index++;
            if (start == index) throw syntax(path);
        }

        /// <summary>
        /// Skips only the four JSON whitespace characters; other Unicode spaces are syntax errors.
        /// </summary>
        private void skipSpace() {
            while (index < source.Length && (source[index] == ' ' || source[index] == '\t' || source[index] == '\r' || source[index] == '\n')) index++;
        }

        private bool take(char c) {
            if (index == source.Length || source[index] != c) return false;
            index++;
            return true;
        }

        private void require(char c, JsonPath path) {
            if (!take(c)) throw syntax(path);
        }

        /// <summary>
        /// Syntax errors point at the current read position rather than at where the value started.
        /// </summary>
        private ConversionFailure syntax(JsonPath path) {
            return new ConversionFailure("INVALID_JSON", path.render(), index, STRING_RESOURCES.MATHJSON_INVALID_JSON);
        }
    }

    /// <summary>
    /// Builds a failure positioned at a Value. A null value gives an empty path and NO_OFFSET,
    /// which is how calculator-side failures are reported.
    /// </summary>
    internal static ConversionFailure error(string code, Value value, string message) {
        if (value == null) return new ConversionFailure(code, "", NO_OFFSET, message);
        return new ConversionFailure(code, value.path.render(), value.offset, message);
    }

    /// <summary>
    /// Serializes a diagnostic as ["Error", ["ErrorCode", code, message, path, offset]]. The three
    /// texts are STRING atoms, so they are written as {"str": …} objects, and a missing offset is
    /// written as -1. A fresh Budget is used, so reporting never fails on limits already spent by
    /// the conversion.
    /// </summary>
    internal static string errorJson(MathJSON.Diagnostic error) {
        Tree.Node diagnostic = Tree.call("ErrorCode", null, Tree.atom(Tree.Kind.STRING, "mxparser:" + error.getCode(), null), Tree.atom(Tree.Kind.STRING, errorMessage(error.getMessage()), null), Tree.atom(Tree.Kind.STRING, error.getPath(), null), Tree.number(error.getOffset(), null));
        return Tree.write(Tree.call(Vocabulary.HEAD_ERROR, null, diagnostic), new Budget());
    }

    /// <summary>
    /// Copies at most 1024 UTF-16 units without splitting a surrogate pair, replaces unpaired
    /// surrogates with U+FFFD, and appends '…' when it stops early. For example, with 1023 units
    /// followed by a pair, the pair would end at 1025, so the loop stops and the ellipsis is added.
    /// </summary>
    private static string errorMessage(string message) {
        StringBuilder result = new StringBuilder(Math.Min(message.Length, 1024));
        int index = 0;
        while (index < message.Length) {
            // A valid pair becomes one scalar of two units. A lone surrogate stays in the
            // D800–DFFF range and is replaced two lines below.
            int scalar = char.IsSurrogatePair(message, index) ? char.ConvertToUtf32(message, index) : message[index];
            int units = scalar >= 0x10000 ? 2 : 1;
            if (index + units > 1024) break;
            if (scalar >= 0xD800 && scalar <= 0xDFFF) scalar = 0xFFFD;
            if (scalar >= 0x10000) result.Append(char.ConvertFromUtf32(scalar));
            else result.Append((char) scalar);
            index += units;
        }
        if (index < message.Length) result.Append('…');
        return result.ToString();
    }

    /// <summary>
    /// ASCII digits only; char.IsDigit would also accept other Unicode decimal digits.
    /// </summary>
    internal static bool digit(char c) {
        return c >= '0' && c <= '9';
    }

    private static bool container(Value value) {
        return value.kind == Kind.ARRAY || value.kind == Kind.OBJECT;
    }

    /// <summary>
    /// Enforces MAX_TEXT twice: on the UTF-16 length, and on the UTF-8 byte count, computed as 1
    /// byte up to U+007F, 2 up to U+07FF, 4 for a valid surrogate pair taken together, and 3 for
    /// anything else, lone surrogates included. For example, "é€😀" counts 2 + 3 + 4 = 9 bytes. The
    /// length is also charged as work.
    /// </summary>
    internal static void checkTransport(string source, Budget budget) {
        if (source.Length > MAX_TEXT) throw error(RESOURCE_LIMIT, null, formatMessage(STRING_RESOURCES.MATHJSON_RESOURCE_LIMIT, MAX_TEXT));
        budget.work(source.Length, null);
        long encoded = 0;
        for (int index = 0; index < source.Length; index++) {
            char c = source[index];
            encoded += c <= 0x7F ? 1 : (c <= 0x7FF ? 2 : (char.IsHighSurrogate(c) && index + 1 < source.Length && char.IsLowSurrogate(source[index + 1]) ? 4 : 3));
            if (char.IsHighSurrogate(c) && index + 1 < source.Length && char.IsLowSurrogate(source[index + 1])) index++;
            if (encoded > MAX_TEXT) throw error(RESOURCE_LIMIT, null, formatMessage(STRING_RESOURCES.MATHJSON_RESOURCE_LIMIT, MAX_TEXT));
        }
    }

/// <summary>
/// Lifts a parsed Value tree into Tree nodes, deciding what each JSON string means. Recursion depth
/// is already bounded by the reader's MAX_DEPTH check.
/// </summary>
internal sealed class Input {
    /// <summary>
    /// A name must match both patterns: either an ASCII identifier, or a single Greek-block
    /// character from the native list. Symbols such as ∑ match NATIVE_NAME but fail NAME.
    /// </summary>
    private static readonly Regex NAME = wholePattern("[A-Za-z_][A-Za-z0-9_]*|\\p{IsGreek}");
    private static readonly Regex NATIVE_NAME = wholePattern(NATIVE_NAME_PATTERN);

    private readonly Budget budget;

    internal Input(Budget budget) {
        this.budget = budget;
    }

    /// <summary>
    /// Parses and lifts in one call, charging both steps to the same budget.
    /// </summary>
    internal Tree.Node read(string json) {
        return read(new Reader(json, budget).read());
    }

    /// <summary>
    /// Each lifted value costs one work unit and 64 bytes. true, false and null are rejected here;
    /// booleans are accepted only as dictionary values in readObject.
    /// </summary>
    private Tree.Node read(Value value) {
        budget.work(1, value);
        budget.allocate(64, value);
        switch (value.kind) {
            case Kind.NUMBER: return numeric(value.text, value);
            case Kind.STRING: return readString(value);
            case Kind.ARRAY: return array(value, value);
            case Kind.OBJECT: return readObject(value);
            default: throw error(INVALID_SHAPE, value, STRING_RESOURCES.MATHJSON_INVALID_SHAPE);
        }
    }

    /// <summary>
    /// Chooses the meaning of a JSON string by its spelling: "'km'" becomes the STRING km, "`Pi`"
    /// becomes the SYMBOL Pi even if it looks numeric, "1.5" or "NaN" becomes a NUMBER atom keeping
    /// its text, and "Pi" becomes a SYMBOL.
    /// </summary>
    private Tree.Node readString(Value value) {
        string text = value.text;
        if (quoted(text, '\'')) return Tree.atom(Tree.Kind.STRING, substring(text, 1, text.Length - 1), value);
        if (quoted(text, '`')) return Tree.atom(Tree.Kind.SYMBOL, normalize(substring(text, 1, text.Length - 1)), value);
        if (Tree.numericSpelling(text) || Tree.specialNumber(text)) return numeric(text, value);
        // numericSpelling rejects anything longer than MAX_NUMBER, so an over-long string that
        // starts like a number is reported as a resource limit instead of being lifted as a
        // symbol.
        if (text.Length > MAX_NUMBER) {
            char start = text[0];
            if (digit(start) || start == '-' || start == '+') Tree.requireNumberLength(text, value);
        }
        return Tree.atom(Tree.Kind.SYMBOL, normalize(text), value);
    }

    /// <summary>
    /// The first element must lift to a SYMBOL, which becomes the head; the rest become children.
    /// An empty array, or a head that is a number, string or call, is INVALID_SHAPE. origin is the
    /// position reported for the call: the array itself, or the enclosing object for {"fn": …}.
    /// </summary>
    private Tree.Node array(Value items, Value origin) {
        if (items.kind != Kind.ARRAY || items.array.Count == 0) throw error(INVALID_SHAPE, items, STRING_RESOURCES.MATHJSON_INVALID_SHAPE);
        Tree.Node head = read(items.array[0]);
        if (head.kind != Tree.Kind.SYMBOL) throw error(INVALID_SHAPE, head.at, STRING_RESOURCES.MATHJSON_INVALID_SHAPE);
        List<Tree.Node> children = new List<Tree.Node>();
        for (int index = 1; index < items.array.Count; index++) children.Add(read(items.array[index]));
        return Tree.call(head.name, origin, children);
    }

    private Tree.Node readObject(Value value) {
        string present = null;
        // Exactly one discriminator must be present; two or none is INVALID_SHAPE. Keys outside
        // DISCRIMINATORS are not checked.
        foreach (string field in DISCRIMINATORS) {
            if (!value.members.Contains(field)) continue;
            if (present != null) throw error(INVALID_SHAPE, value, STRING_RESOURCES.MATHJSON_INVALID_SHAPE);
            present = field;
        }
        if (present == null) throw error(INVALID_SHAPE, value, STRING_RESOURCES.MATHJSON_INVALID_SHAPE);
        Value content = (Value) value.members[present];
        if (present.Equals(FIELD_FUNCTION)) return array(content, value);
        // {"dict": {...}} becomes Dictionary(KeyValuePair(key, item), …) in member order. Keys
        // become STRING atoms, boolean values become the True or False symbols, and anything else
        // is lifted normally.
        if (present.Equals(FIELD_DICTIONARY)) {
            if (content.kind != Kind.OBJECT) throw error(INVALID_SHAPE, content, STRING_RESOURCES.MATHJSON_INVALID_SHAPE);
            List<Tree.Node> children = new List<Tree.Node>();
            foreach (DictionaryEntry entry in content.members) {
                Value entryValue = (Value) entry.Value;
                Tree.Node key = Tree.atom(Tree.Kind.STRING, (string) entry.Key, entryValue);
                Tree.Node item = entryValue.kind == Kind.BOOLEAN ? Tree.atom(Tree.Kind.SYMBOL, entryValue.text.Equals("true") ? Vocabulary.SYMBOL_TRUE : Vocabulary.SYMBOL_FALSE, entryValue) : read(entryValue);
                children.Add(Tree.call(Vocabulary.HEAD_KEY_VALUE_PAIR, entryValue, key, item));
            }
            return Tree.call(Vocabulary.HEAD_DICTIONARY, value, children);
        }
        // num, sym and str need a string payload: {"num":"1.5"} is accepted, {"num":1.5} is
        // INVALID_SHAPE.
        if (content.kind != Kind.STRING) throw error(INVALID_SHAPE, content, STRING_RESOURCES.MATHJSON_INVALID_SHAPE);
        if (present.Equals(FIELD_NUMBER)) return numeric(content.text, value);
        if (present.Equals(FIELD_SYMBOL)) return Tree.atom(Tree.Kind.SYMBOL, normalize(content.text), value);
        return Tree.atom(Tree.Kind.STRING, content.text, value);
    }

    /// <summary>
    /// Keeps the spelling instead of converting it. Conversion to double happens later in
    /// Tree.readNumber, after Plan decides where the number appears.
    /// </summary>
    private Tree.Node numeric(string text, Value at) {
        Tree.requireNumberLength(text, at);
        return Tree.atom(Tree.Kind.NUMBER, text, at);
    }

    /// <summary>
    /// Needs at least two characters, so a lone "'" is an ordinary symbol rather than an empty
    /// quoted string.
    /// </summary>
    private static bool quoted(string text, char quote) {
        return text.Length >= 2 && text[0] == quote && text[text.Length - 1] == quote;
    }

    /// <summary>
    /// Folds KELVIN SIGN, OHM SIGN and GREEK PROSGEGRAMMENI to K, Ω and ι, the characters Unicode
    /// normalization maps them to, so names that look the same compare equal.
    /// </summary>
    private static string normalize(string name) {
        return name.Replace('\u212A', 'K').Replace('\u2126', 'Ω').Replace('\u1FBE', 'ι');
    }

    internal static void checkName(string name, Value at) {
        if (name.Length > MAX_NAME) throw error(RESOURCE_LIMIT, at, formatMessage(STRING_RESOURCES.MATHJSON_RESOURCE_LIMIT, MAX_NAME));
        // The name must already be in folded form: a name containing U+212A is rejected rather
        // than rewritten. This matters for names coming from the calculator side, which never pass
        // through normalize.
        if (!(NAME.IsMatch(name) && NATIVE_NAME.IsMatch(name) && normalize(name).Equals(name))) throw error("INVALID_NAME", at, formatMessage(STRING_RESOURCES.MATHJSON_INVALID_NAME, name));
    }

    /// <summary>
    /// Requires an exact child count; the message names the call's head.
    /// </summary>
    internal static void checkArity(Tree.Node call, int count) {
        if (call.children.Count != count) throw error(INVALID_ARITY, call.at, formatMessage(STRING_RESOURCES.MATHJSON_WRONG_ARGUMENT_COUNT, call.name));
    }
}
}

/// <summary>
/// The intermediate expression tree shared by import and export, together with number parsing and
/// formatting and the iterative JSON writer.
/// </summary>
internal static class Tree {
    internal enum Kind {CALL, NUMBER, SYMBOL, STRING}

    /// <summary>
    /// The fixed set of built-in operations. Each pairs a JSON head with its preferred calculator
    /// spelling, its arity (-1 for variadic) and its token type and id. Lookups go by head through
    /// BY_NAME and by token through BY_TOKEN.
    /// </summary>
    internal sealed class Operation {
        internal enum Code {ADD, SUBTRACT, NEGATE, MULTIPLY, DIVIDE, POWER, TETRATION, FACTORIAL, ABS, SQRT, FLOOR, CEIL, SIN, COS, TAN, RAD, DEG, EXP, GAMMA, MIN, MAX, LN, LOG, ROOT, NOT_EQUAL, EQUAL, LESS, GREATER, LESS_EQUAL, GREATER_EQUAL, IF, SUM, PRODUCT}

        /// <summary>
        /// Declared before the static instances because C# runs static initializers in textual
        /// order; each constructor call appends to this list, so it must already exist.
        /// </summary>
        private static readonly List<Operation> VALUES = new List<Operation>();

        internal static readonly Operation ADD = new Operation(Code.ADD, "Add", "+", 2, TYPE_OPERATOR, Operator.PLUS_ID);
        internal static readonly Operation SUBTRACT = new Operation(Code.SUBTRACT, "Subtract", "-", 2, TYPE_OPERATOR, Operator.MINUS_ID);
        /// <summary>
        /// Type -1 keeps Negate out of BY_TOKEN. The tokenizer produces it from a unary '-', and
        /// bindSpellings spells it with Subtract's token.
        /// </summary>
        internal static readonly Operation NEGATE = new Operation(Code.NEGATE, "Negate", "-", 1, -1, -1);
        internal static readonly Operation MULTIPLY = new Operation(Code.MULTIPLY, "Multiply", "*", 2, TYPE_OPERATOR, Operator.MULTIPLY_ID);
        internal static readonly Operation DIVIDE = new Operation(Code.DIVIDE, "Divide", "/", 2, TYPE_OPERATOR, Operator.DIVIDE_ID);
        internal static readonly Operation POWER = new Operation(Code.POWER, "Power", "^", 2, TYPE_OPERATOR, Operator.POWER_ID);
        internal static readonly Operation TETRATION = new Operation(Code.TETRATION, "MxParserTetration", "^^", 2, TYPE_OPERATOR, Operator.TETRATION_ID);
        internal static readonly Operation FACTORIAL = new Operation(Code.FACTORIAL, "Factorial", "!", 1, TYPE_OPERATOR, Operator.FACT_ID);
        internal static readonly Operation ABS = new Operation(Code.ABS, "Abs", "abs", 1, TYPE_FUNCTION_1_ARG, Function1Arg.ABS_ID);
        internal static readonly Operation SQRT = new Operation(Code.SQRT, "Sqrt", "sqrt", 1, TYPE_FUNCTION_1_ARG, Function1Arg.SQRT_ID);
        internal static readonly Operation FLOOR = new Operation(Code.FLOOR, "Floor", "floor", 1, TYPE_FUNCTION_1_ARG, Function1Arg.FLOOR_ID);
        internal static readonly Operation CEIL = new Operation(Code.CEIL, "Ceil", "ceil", 1, TYPE_FUNCTION_1_ARG, Function1Arg.CEIL_ID);
        internal static readonly Operation SIN = new Operation(Code.SIN, "Sin", "sin", 1, TYPE_FUNCTION_1_ARG, Function1Arg.SIN_ID);
        internal static readonly Operation COS = new Operation(Code.COS, "Cos", "cos", 1, TYPE_FUNCTION_1_ARG, Function1Arg.COS_ID);
        internal static readonly Operation TAN = new Operation(Code.TAN, "Tan", "tan", 1, TYPE_FUNCTION_1_ARG, Function1Arg.TAN_ID);
        internal static readonly Operation RAD = new Operation(Code.RAD, "Degrees", "rad", 1, TYPE_FUNCTION_1_ARG, Function1Arg.RAD_ID);
        internal static readonly Operation DEG = new Operation(Code.DEG, "MxParserToDegrees", "deg", 1, TYPE_FUNCTION_1_ARG, Function1Arg.DEG_ID);
        internal static readonly Operation EXP = new Operation(Code.EXP, "Exp", "exp", 1, TYPE_FUNCTION_1_ARG, Function1Arg.EXP_ID);
        internal static readonly Operation GAMMA = new Operation(Code.GAMMA, "Gamma", "Gamma", 1, TYPE_FUNCTION_1_ARG, Function1Arg.GAMMA_ID);
        internal static readonly Operation MIN = new Operation(Code.MIN, "Min", "min", -1, TYPE_FUNCTION_VARIADIC, FunctionVariadic.MIN_ID);
        internal static readonly Operation MAX = new Operation(Code.MAX, "Max", "max", -1, TYPE_FUNCTION_VARIADIC, FunctionVariadic.MAX_ID);
        internal static readonly Operation LN = new Operation(Code.LN, "Ln", "ln", 1, TYPE_FUNCTION_1_ARG, Function1Arg.LN_ID);
        internal static readonly Operation LOG = new Operation(Code.LOG, "Log", "log", 2, TYPE_FUNCTION_2_ARG, Function2Arg.LOG_ID);
        internal static readonly Operation ROOT = new Operation(Code.ROOT, "Root", "root", 2, TYPE_FUNCTION_2_ARG, Function2Arg.ROOT_ID);
        internal static readonly Operation NOT_EQUAL = new Operation(Code.NOT_EQUAL, "NotEqual", "!=", 2, TYPE_BINARY_RELATION, BinaryRelation.NEQ_ID);
        internal static readonly Operation EQUAL = new Operation(Code.EQUAL, "Equal", "=", 2, TYPE_BINARY_RELATION, BinaryRelation.EQ_ID);
        internal static readonly Operation LESS = new Operation(Code.LESS, "Less", "<", 2, TYPE_BINARY_RELATION, BinaryRelation.LT_ID);
        internal static readonly Operation GREATER = new Operation(Code.GREATER, "Greater", ">", 2, TYPE_BINARY_RELATION, BinaryRelation.GT_ID);
        internal static readonly Operation LESS_EQUAL = new Operation(Code.LESS_EQUAL, "LessEqual", "<=", 2, TYPE_BINARY_RELATION, BinaryRelation.LEQ_ID);
        internal static readonly Operation GREATER_EQUAL = new Operation(Code.GREATER_EQUAL, "GreaterEqual", ">=", 2, TYPE_BINARY_RELATION, BinaryRelation.GEQ_ID);
        internal static readonly Operation IF = new Operation(Code.IF, "If", "if", 3, TYPE_FUNCTION_3_ARG, Function3Arg.IF_ID);
        internal static readonly Operation SUM = new Operation(Code.SUM, "Sum", "sum", 4, TYPE_CALCULUS_OPERATOR, CalculusOperator.SUM_ID);
        internal static readonly Operation PRODUCT = new Operation(Code.PRODUCT, "Product", "prod", 4, TYPE_CALCULUS_OPERATOR, CalculusOperator.PROD_ID);

        /// <summary>
        /// type and id identify the calculator token; relation() and iterator() test type, and rank
        /// uses the order of code to rank the relations.
        /// </summary>
        internal readonly Code code;
        internal readonly string head;
        internal readonly string source;
        internal readonly int arity;
        internal readonly int type;
        internal readonly int id;

        private Operation(Code code, string head, string source, int arity, int type, int id) {
            this.code = code;
            this.head = head;
            this.source = source;
            this.arity = arity;
            this.type = type;
            this.id = id;
            VALUES.Add(this);
        }

        internal static IEnumerable<Operation> values() {
            return VALUES;
        }

        internal int ordinal() {
            return (int) code;
        }

        /// <summary>
        /// A variadic operation accepts any positive count; a fixed one needs exactly arity. Add
        /// and Multiply report arity 2, but Plan handles their longer chains separately.
        /// </summary>
        internal bool accepts(int count) {
            return arity == -1 ? count > 0 : count == arity;
        }

        /// <summary>
        /// Only Add and Multiply are associative chains that the tokenizer flattens into one n-ary
        /// call and Plan accepts with any positive count.
        /// </summary>
        internal bool chain() {
            return this == ADD || this == MULTIPLY;
        }

        /// <summary>
        /// The trig functions whose argument Plan wraps or unwraps when the calculator is in
        /// degrees mode.
        /// </summary>
        internal bool angle() {
            return this == SIN || this == COS || this == TAN;
        }

        internal bool relation() {
            return type == TYPE_BINARY_RELATION;
        }

        internal bool iterator() {
            return type == TYPE_CALCULUS_OPERATOR;
        }
    }

    /// <summary>
    /// One tree node. name holds a call head, symbol, string text or unresolved number spelling,
    /// and number holds a resolved numeric value (name is then null). at points back to the JSON
    /// Value, or is null for nodes built from calculator tokens.
    /// </summary>
    internal sealed class Node {
        internal readonly Kind kind;
        internal readonly string name;
        internal readonly double number;
        internal readonly IList<Node> children;
        internal readonly Value at;
        /// <summary>
        /// One plus the deepest child, so a leaf is 1. The constructor enforces MAX_DEPTH and
        /// appendChainOperand keeps it current.
        /// </summary>
        internal int depth;
        /// <summary>
        /// The definition this name or call resolves to, set by Tokens or Plan; Plan.same compares
        /// bindings through a mapping.
        /// </summary>
        internal PrimitiveElement binding;
        /// <summary>
        /// Set for Pi, ExponentialE, True and False when they mean the calculator's built-in
        /// constants rather than user definitions with those names.
        /// </summary>
        internal bool builtin;
        /// <summary>
        /// Marks a call to a user function, so its name is never looked up as a built-in operation.
        /// </summary>
        internal bool userCall;
        /// <summary>
        /// The calculator keyword chosen by bindSpellings; when set, emit writes it instead of
        /// name.
        /// </summary>
        internal string spelling;

        internal Node(Kind kind, string name, double number, IList<Node> children, Value at) {
            this.kind = kind;
            this.name = name;
            this.number = number;
            this.children = children;
            this.at = at;
            // For example Add(x, Negate(1)) has depth 3: the leaves are 1, Negate is 2, Add is 3.
            int childDepth = 1;
            foreach (Node child in children) childDepth = Math.Max(childDepth, 1 + child.depth);
            if (childDepth > MAX_DEPTH) throw error(RESOURCE_LIMIT, at, formatMessage(STRING_RESOURCES.MATHJSON_RESOURCE_LIMIT, MAX_DEPTH));
            depth = childDepth;
        }

        /// <summary>
        /// Adds one more operand to a flattened Add or Multiply. children must be a growable list,
        /// which Tokens.apply creates for new chains. Checking the child's depth first keeps this
        /// node within MAX_DEPTH.
        /// </summary>
        internal void appendChainOperand(Node child) {
            if (child.depth >= MAX_DEPTH) throw error(RESOURCE_LIMIT, at, formatMessage(STRING_RESOURCES.MATHJSON_RESOURCE_LIMIT, MAX_DEPTH));
            children.Add(child);
            depth = Math.Max(depth, 1 + child.depth);
        }

        internal bool call(string head) {
            return kind == Kind.CALL && name.Equals(head);
        }

        internal bool symbol(string value) {
            return kind == Kind.SYMBOL && name.Equals(value);
        }

        internal Node arg(int i) {
            return children[i];
        }
    }

    /// <summary>
    /// 2^53 − 1, the largest value below which every integer is exactly representable as a double.
    /// Integers within it are written as bare JSON numbers.
    /// </summary>
    internal static readonly long SAFE_INTEGER = 9007199254740991L;

    /// <summary>
    /// One shared empty child array for all leaves; leaves are never given children.
    /// </summary>
    private static readonly Node[] emptyNodes = new Node[0];
    private static readonly Dictionary<string, Operation> BY_NAME = new Dictionary<string, Operation>();
    private static readonly Dictionary<long, Operation> BY_TOKEN = new Dictionary<long, Operation>();

    /// <summary>
    /// A NUMBER atom made here keeps its spelling in name and number 0 until resolveNumber converts
    /// it.
    /// </summary>
    internal static Node atom(Kind kind, string value, Value at) {
        return new Node(kind, value, 0, emptyNodes, at);
    }

    /// <summary>
    /// Leaves name null, which resolveNumber reads as "already converted".
    /// </summary>
    internal static Node number(double value, Value at) {
        return new Node(Kind.NUMBER, null, value, emptyNodes, at);
    }

    internal static Node call(string name, Value at, params Node[] children) {
        return call(name, at, (IList<Node>) children);
    }

    /// <summary>
    /// Keeps the supplied list itself rather than copying it; a list built by the params overload
    /// is fixed-size.
    /// </summary>
    internal static Node call(string name, Value at, IList<Node> children) {
        return new Node(Kind.CALL, name, 0, children, at);
    }

    /// <summary>
    /// Indexes every operation by head, and by token for those with a non-negative type. One extra
    /// operator token, type 1 id 10, is also read as Sqrt, while Sqrt's own token stays the one its
    /// spelling is looked up by.
    /// </summary>
    static Tree() {
        foreach (Operation operation in Operation.values()) {
            BY_NAME[operation.head] = operation;
            if (operation.type >= 0) BY_TOKEN[key(operation.type, operation.id)] = operation;
        }
        BY_TOKEN[key(TYPE_OPERATOR, Operator.SQUARE_ROOT_ID)] = Operation.SQRT;
    }

    /// <summary>
    /// Returns null for a null name as well as an unknown one, so callers can pass the name of any
    /// node kind.
    /// </summary>
    internal static Operation operation(string name) {
        Operation operation;
        return name != null && BY_NAME.TryGetValue(name, out operation) ? operation : null;
    }

    internal static Operation operation(int type, int id) {
        Operation operation;
        return BY_TOKEN.TryGetValue(key(type, id), out operation) ? operation : null;
    }

    /// <summary>
    /// Packs type into the high 32 bits and id, as unsigned, into the low 32; for example (4, 16)
    /// becomes 0x0000000400000010.
    /// </summary>
    private static long key(int type, int id) {
        return (((long) type) << 32) | (uint) id;
    }

    /// <summary>
    /// Rejects anything over MAX_NUMBER characters before scanning, so an over-long spelling is
    /// never treated as a number.
    /// </summary>
    internal static bool numericSpelling(string text) {
        return text.Length <= MAX_NUMBER && numericSpelling(text, false);
    }

    /// <summary>
    /// Accepts: optional sign, then digits where a leading 0 stands alone, then an optional '.'
    /// with digits, then optional repeating digits in parentheses, then an optional exponent. "012"
    /// and ".5" fail. Lenient mode accepts "1.", "1(3)" and "1.(3)"; strict mode accepts only
    /// "1.(3)" of these.
    /// </summary>
    private static bool numericSpelling(string text, bool strict) {
        int length = text.Length;
        if (length == 0) return false;
        int index = text[0] == '+' || text[0] == '-' ? 1 : 0;
        if (index == length || !digit(text[index])) return false;
        // A leading 0 ends the integer part, so in "012" the "12" is left over and the final index
        // check fails.
        if (text[index++] != '0') while (index < length && digit(text[index])) index++;
        bool hasDot = index < length && text[index] == '.';
        int digits = hasDot ? ++index : index;
        if (hasDot) while (index < length && digit(text[index])) index++;
        bool decimalDigits = index > digits;
        bool parenthesizedFraction = index < length && text[index] == '(';
        if (parenthesizedFraction) {
            int parenthesizedDigits = index = index + 1;
            while (index < length && digit(text[index])) index++;
            if (index == parenthesizedDigits || index == length || text[index++] != ')') return false;
        }
        // Strict mode also requires a '.' before any parenthesized period, and at least one digit
        // or a period after a '.'.
        if (strict && (parenthesizedFraction && !hasDot || (hasDot && !decimalDigits && !parenthesizedFraction))) return false;
        if (index < length && (text[index] == 'e' || text[index] == 'E')) {
            index++;
            if (index < length && (text[index] == '+' || text[index] == '-')) index++;
            int exponents = index;
            while (index < length && digit(text[index])) index++;
            if (index == exponents) return false;
        }
        return index == length;
    }

    /// <summary>
    /// Spellings of non-finite values. readString lifts them as numbers, and they are later
    /// rejected as UNSUPPORTED_NUMBER because they never match the strict grammar.
    /// </summary>
    internal static bool specialNumber(string value) {
        return value.Equals("NaN") || value.Equals("Infinity") || value.Equals("+Infinity") || value.Equals("PositiveInfinity") || value.Equals("-Infinity") || value.Equals("NegativeInfinity") || value.Equals("ComplexInfinity");
    }

    /// <summary>
    /// Converts a number spelling to a double. It strips whitespace, including inside the number
    /// ("1 000" becomes 1000), checks the strict grammar, expands any repeating period, and parses
    /// in the invariant culture. Non-finite results are rejected and a spelled negative zero keeps
    /// its sign. For example, "0.(3)" expands to "0." followed by 33 threes and parses to
    /// 0.3333333333333333.
    /// </summary>
    internal static double readNumber(string text, Value at, Budget budget) {
        requireNumberLength(text, at);
        budget.work(text.Length, at);
        text = Regex.Replace(text, "[\\t\\n\\x0B\\f\\r \\xA0]", "");
        if (!numericSpelling(text, true)) throw error(UNSUPPORTED_NUMBER, at, STRING_RESOURCES.MATHJSON_UNSUPPORTED_NUMBER);
        int paren = text.IndexOf('(');
        if (paren >= 0) {
            int closeParen = text.IndexOf(')', paren + 1);
            string period = text.Substring(paren + 1, closeParen - paren - 1);
            StringBuilder expanded = new StringBuilder(text.Substring(0, paren));
            // The expanded text grows to at least the prefix length plus one period plus 32
            // characters, more digits than a double can hold.
            int length = expanded.Length + period.Length + 32;
            while (expanded.Length < length) expanded.Append(period);
            // Whatever follows ')' is kept, so "1.(6)e2" keeps its exponent.
            text = expanded.Append(text.Substring(closeParen + 1)).ToString();
            budget.work(text.Length, at);
        }
        // A failed parse returns NaN, and an infinite result is just as non-finite, so the check
        // below rejects both.
        double value = parseDecimal(text);
        if (!finite(value)) throw error(UNSUPPORTED_NUMBER, at, STRING_RESOURCES.MATHJSON_UNSUPPORTED_NUMBER);
        // Restores the sign when the spelling starts with '-', so "-0" and "-0.0" always give
        // negative zero, whatever sign the parser kept.
        if (value == 0 && text[0] == '-') value = -0.0;
        return value;
    }

    private static double parseDecimal(string text) {
        double result;
        return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out result) ? result : double.NaN;
    }

    /// <summary>
    /// Converts a NUMBER atom that still carries its spelling; one already converted is returned
    /// unchanged. With formula true, negative zero becomes 0, so "-0" inside an expression becomes
    /// 0 while a declared value keeps -0.0.
    /// </summary>
    internal static Node resolveNumber(Node node, Budget budget, bool formula) {
        if (node.name == null) return node;
        double value = readNumber(node.name, node.at, budget);
        return number(formula && value == 0 ? 0 : value, node.at);
    }

    internal static void requireNumberLength(string text, Value at) {
        if (text.Length > MAX_NUMBER) throw error(RESOURCE_LIMIT, at, formatMessage(STRING_RESOURCES.MATHJSON_RESOURCE_LIMIT, MAX_NUMBER));
    }

    /// <summary>
    /// Adds a non-fatal diagnostic at the node's JSON position, or with an empty path and NO_OFFSET
    /// when there is none.
    /// </summary>
    internal static void warning(List<MathJSON.Diagnostic> diagnostics, Value at, string code, string message) {
        diagnostics.Add(new MathJSON.Diagnostic(code, at == null ? "" : at.path.render(), at == null ? NO_OFFSET : at.offset, message));
    }

    internal static void externalWarning(List<MathJSON.Diagnostic> diagnostics, Value at, string name) {
        warning(diagnostics, at, EXTERNAL_DEFINITION, formatMessage(STRING_RESOURCES.MATHJSON_EXTERNAL_DEFINITION, name));
    }

    /// <summary>
    /// Converts a lexed number token using the value the lexer already computed, after checking its
    /// spelling length. A spelling containing '_' is tried as a fraction. Zero is stored as +0.
    /// </summary>
    internal static Node fromToken(Token token, Budget budget) {
        string lexeme = token.tokenStr;
        requireNumberLength(lexeme, null);
        budget.work(lexeme.Length, null);
        double value = token.tokenValue;
        if (!finite(value)) throw error(UNSUPPORTED_NUMBER, null, STRING_RESOURCES.MATHJSON_UNSUPPORTED_NUMBER);
        return lexeme.IndexOf('_') < 0 ? number(value == 0 ? 0 : value, null) : fraction(lexeme, value);
    }

    /// <summary>
    /// Splits a fraction spelling on '_': "a_b" means a/b and "w_a_b" means (w·b + a)/b. For
    /// example, "1_2_3" gives numerator 2 + 1·3 = 5 and denominator 3, hence Rational(5, 3). That
    /// is used only when both parts are integral, the denominator is positive and the quotient
    /// equals the token's value; otherwise the plain value is returned.
    /// </summary>
    private static Node fraction(string lexeme, double value) {
        bool negative = lexeme.StartsWith("-", StringComparison.Ordinal);
        string unsigned = negative || lexeme.StartsWith("+", StringComparison.Ordinal) ? lexeme.Substring(1) : lexeme;
        string[] parts = unsigned.Split('_');
        double numerator = parseDecimal(parts[parts.Length - 2]);
        double denominator = parseDecimal(parts[parts.Length - 1]);
        if (parts.Length == 3) numerator += parseDecimal(parts[0]) * denominator;
        // The sign goes on the numerator only when it is non-zero, so no negative-zero numerator
        // is produced.
        if (negative && numerator != 0) numerator = -numerator;
        return integral(numerator) && integral(denominator) && denominator > 0 && numerator / denominator == value ? call(Vocabulary.HEAD_RATIONAL, null, number(numerator, null), number(denominator, null)) : number(value == 0 ? 0 : value, null);
    }

    internal static bool integral(double number) {
        return finite(number) && number == Math.Round(number);
    }

    /// <summary>
    /// 1 / -0.0 is negative infinity, which tells negative zero apart from +0.
    /// </summary>
    internal static bool isNegativeZero(double number) {
        return number == 0 && 1 / number < 0;
    }

    /// <summary>
    /// Integers within SAFE_INTEGER are written as plain digits; other values use "G17", which
    /// round-trips a double exactly. For example, 3.0 gives "3", 0.1 gives "0.10000000000000001",
    /// 1e20 gives "1E+20" and negative zero gives "-0".
    /// </summary>
    internal static string decimalSpelling(double number) {
        if (isNegativeZero(number)) return "-0";
        return Math.Abs(number) <= SAFE_INTEGER && number == Math.Floor(number) ? ((long) number).ToString(CultureInfo.InvariantCulture) : number.ToString("G17", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Writes the tree as compact JSON without recursion. Each frame's child counter selects the
    /// next child; a node's opening text is written on its first visit (child == 0), and its
    /// closing text once all children are done. Value count, depth, text length and UTF-8 size are
    /// all checked.
    /// </summary>
    internal static string write(Node root, Budget budget) {
        StringBuilder result = new StringBuilder();
        Stack<WriteFrame> stack = new Stack<WriteFrame>();
        stack.Push(new WriteFrame(root));
        int values = 0;
        while (stack.Count != 0) {
            WriteFrame frame = stack.Peek();
            Node node = frame.node;
            if (frame.child == 0) {
                // Checked on the first visit only, so each node counts once against MAX_VALUES and
                // stack depth.
                if (++values > MAX_VALUES) throw error(RESOURCE_LIMIT, node.at, formatMessage(STRING_RESOURCES.MATHJSON_RESOURCE_LIMIT, MAX_VALUES));
                if (stack.Count > MAX_DEPTH) throw error(RESOURCE_LIMIT, node.at, formatMessage(STRING_RESOURCES.MATHJSON_RESOURCE_LIMIT, MAX_DEPTH));
                budget.work(1, node.at);
                switch (node.kind) {
                    case Kind.CALL:
                        result.Append('[');
                        quote(node.name, result);
                        break;
                    case Kind.SYMBOL:
                        // A special-number symbol is wrapped as {"sym": …}, because a bare "NaN"
                        // would be read back as a number by readString.
                        if (specialNumber(node.name)) { result.Append("{\"" + FIELD_SYMBOL + "\":"); quote(node.name, result); result.Append('}'); }
                        else quote(node.name, result);
                        break;
                    case Kind.STRING:
                        // Strings always use {"str": …}; a bare JSON string would be read back as
                        // a symbol or a number.
                        result.Append("{\"" + FIELD_STRING + "\":"); quote(node.name, result); result.Append('}');
                        break;
                    case Kind.NUMBER:
                        string decimalText = decimalSpelling(node.number);
                        // Integers within SAFE_INTEGER are written as bare JSON numbers; anything
                        // else goes inside {"num": "…"}, which keeps the exact G17 text and
                        // negative zero. For example, 42 gives 42, 0.5 gives {"num":"0.5"} and -0
                        // gives {"num":"-0"}.
                        if (node.number == Math.Round(node.number) && Math.Abs(node.number) <= SAFE_INTEGER && !isNegativeZero(node.number)) result.Append(decimalText);
                        else { result.Append("{\"" + FIELD_NUMBER + "\":"); quote(decimalText, result); result.Append('}'); }
                        break;
                    default:
                        throw new InvalidOperationException();
                }
            }
            // Every child is preceded by a comma because the head string was already written;
            // Add(1, 2) becomes ["Add",1,2].
            if (frame.child < node.children.Count) {
                result.Append(',');
                stack.Push(new WriteFrame(node.arg(frame.child++)));
            } else {
                // Only calls need a closing bracket; atoms were completed on their first visit.
                if (node.kind == Kind.CALL) result.Append(']');
                stack.Pop();
            }
            if (result.Length > MAX_TEXT) throw error(RESOURCE_LIMIT, node.at, formatMessage(STRING_RESOURCES.MATHJSON_RESOURCE_LIMIT, MAX_TEXT));
        }
        string json = result.ToString();
        // Re-checks the finished text in UTF-8 bytes, which the length check above does not cover,
        // and charges its length as work.
        checkTransport(json, budget);
        return json;
    }

    private static readonly string HEX = "0123456789ABCDEF";

    private static void quote(string text, StringBuilder output) {
        output.Append('"');
        for (int index = 0; index < text.Length; index++) {
            char c = text[index];
            switch (c) {
                case '"': output.Append("\\\""); break;
                case '\\': output.Append("\\\\"); break;
                case '\b': output.Append("\\b"); break;
                case '\f': output.Append("\\f"); break;
                case '\n': output.Append("\\n"); break;
                case '\r': output.Append("\\r"); break;
                case '\t': output.Append("\\t"); break;
                default:
                    if (c < 0x20 || c == '\u2028' || c == '\u2029') output.Append("\\u").Append(HEX[c >> 12]).Append(HEX[(c >> 8) & 0xF]).Append(HEX[(c >> 4) & 0xF]).Append(HEX[c & 0xF]);
                    else output.Append(c);
                    break;
            }
        }
        output.Append('"');
    }

    /// <summary>
    /// Writer stack entry: the node being written and the index of the next child to write.
    /// </summary>
    private sealed class WriteFrame {
        internal readonly Node node;
        internal int child;

        internal WriteFrame(Node node) {
            this.node = node;
        }
    }
}

/// <summary>
/// Compares by reference and uses the identity hash, so definitions are tracked per instance even
/// when their type overrides Equals or GetHashCode.
/// </summary>
internal sealed class IdentityComparer<T> : IEqualityComparer<T> {
    public bool Equals(T left, T right) {
        return ReferenceEquals(left, right);
    }

    public int GetHashCode(T item) {
        return RuntimeHelpers.GetHashCode(item);
    }
}



/// <summary>
/// Validates one tree against a name environment and returns a normalized copy. The same class
/// checks imported JSON (forExport false) and trees read from calculator tokens before export
/// (forExport true). While walking, it records which definitions are used in first-use order, which
/// names stay unresolved, and which iterator variables were bound.
/// </summary>
internal sealed class Plan {
    /// <summary>
    /// Name to definition. A present key with a null value marks a name that two different
    /// definitions claim; lookup rejects it only if it is actually used.
    /// </summary>
    private readonly Dictionary<string, PrimitiveElement> visible;
    /// <summary>
    /// Formal parameters of the function body being checked, name to Argument, in declaration
    /// order; empty outside function bodies.
    /// </summary>
    private readonly OrderedDictionary parameters;
    /// <summary>
    /// Keyword spellings of the target parser configuration. A user name equal to one of them
    /// collides unless override is enabled.
    /// </summary>
    private readonly HashSet<string> availableBuiltins;
    /// <summary>
    /// When true, unresolved symbols and functions are allowed with a warning; otherwise they fail.
    /// </summary>
    private readonly bool allowOpen;
    private readonly bool allowSubclassReferences;
    /// <summary>
    /// Selects export behaviour: bindings recorded by Tokens must match lookups, Boole and Rational
    /// are kept or added, and colliding names are qualified.
    /// </summary>
    private readonly bool forExport;
    private readonly MathJSON.ImportOptions options;
    private readonly List<MathJSON.Diagnostic> diagnostics;
    private readonly Budget budget;
    /// <summary>
    /// Iterator variable names in first-seen order, mapped to the node that first bound them so
    /// conflicts can be reported there.
    /// </summary>
    private readonly OrderedDictionary binders = new OrderedDictionary();
    /// <summary>
    /// Definitions referenced by the tree, in first-use order; usedSet (by identity) makes each
    /// appear once.
    /// </summary>
    internal readonly List<PrimitiveElement> used = new List<PrimitiveElement>();
    internal readonly HashSet<PrimitiveElement> usedSet = new HashSet<PrimitiveElement>(new IdentityComparer<PrimitiveElement>());
    /// <summary>
    /// Names of unresolved symbols and unresolved functions. Each set is checked against the other
    /// so one name cannot be used both ways.
    /// </summary>
    internal readonly HashSet<string> open = new HashSet<string>();
    internal readonly HashSet<string> openFunctions = new HashSet<string>();

    internal Plan(Dictionary<string, PrimitiveElement> visible, OrderedDictionary parameters, HashSet<string> availableBuiltins, bool allowOpen, bool allowSubclassReferences, bool forExport, MathJSON.ImportOptions options, List<MathJSON.Diagnostic> diagnostics, Budget budget) {
        this.visible = visible;
        this.parameters = parameters;
        this.availableBuiltins = availableBuiltins;
        this.allowOpen = allowOpen;
        this.allowSubclassReferences = allowSubclassReferences;
        this.forExport = forExport;
        this.options = options;
        this.diagnostics = diagnostics;
        this.budget = budget;
    }

    internal bool hasOpenReferences() {
        return open.Count != 0 || openFunctions.Count != 0;
    }

    /// <summary>
    /// After the walk, rejects a name that is bound by an iterator somewhere but also used
    /// unresolved elsewhere. For example, in Add(k, Sum(k, Limits(k, 1, 3))) the outer k is open
    /// and the inner one is bound.
    /// </summary>
    internal Tree.Node validate(Tree.Node root) {
        Tree.Node result = validate(root, new HashSet<string>(), false, 0);
        foreach (string name in binders.Keys) if (open.Contains(name)) throw error(UNSUPPORTED_BINDING, root.at, STRING_RESOURCES.MATHJSON_UNSUPPORTED_DEFINITION);
        return result;
    }

    /// <summary>
    /// Validates one node. depth guards recursion. predicate is true where a truth value is
    /// required: the first child of If, or the argument of Boole.
    /// </summary>
    private Tree.Node validate(Tree.Node node, HashSet<string> locals, bool predicate, int depth) {
        if (depth >= MAX_DEPTH) throw error(RESOURCE_LIMIT, node.at, formatMessage(STRING_RESOURCES.MATHJSON_RESOURCE_LIMIT, MAX_DEPTH));
        budget.work(1, node.at);
        budget.allocate(64, node.at);
        // Strings are accepted only where their parent reads them directly (Quantity units,
        // dictionary keys), so any string reached here is unsupported.
        if (node.kind == Tree.Kind.STRING) throw error(UNSUPPORTED_NODE, node.at, STRING_RESOURCES.MATHJSON_UNSUPPORTED_CONSTRUCT);
        // On export, a negative literal in a condition arrives as Negate(n), so it is folded into
        // one number before the predicate rules below.
        if (forExport && predicate && !node.userCall && node.call(Tree.Operation.NEGATE.head) && node.arg(0).kind == Tree.Kind.NUMBER) node = Tree.number(-node.arg(0).number, node.at);
        if (node.kind == Tree.Kind.NUMBER) {
            // In value position a number is simply converted, with negative zero collapsed to 0.
            if (!predicate) return Tree.resolveNumber(node, budget, true);
            // On import, a bare number as a condition is UNSUPPORTED_DOMAIN; conditions must be
            // relations or True/False.
            if (!forExport) throw domain(node);
            // On export, a number used as a condition becomes False when
            // ExpressionUtils.roundResult gives 0, True otherwise, and is rejected when it gives
            // NaN.
            double rounded = ExpressionUtils.roundResult(node.number, 0);
            if (double.IsNaN(rounded)) throw domain(node);
            return Tree.atom(Tree.Kind.SYMBOL, rounded == 0 ? Vocabulary.SYMBOL_FALSE : Vocabulary.SYMBOL_TRUE, node.at);
        }
        if (node.kind == Tree.Kind.SYMBOL) return scalar(node, locals, predicate);
        // On export, calls that Tokens already marked as user calls skip operation lookup, so a
        // user function named like a built-in head is not taken for it.
        if (!predicate && forExport && node.userCall) return userCall(node, locals, depth);
        // ["MxParserCall", name, args…] calls a user function whose name collides with a built-in
        // head. It needs a callee and at least one argument and is rebuilt as an ordinary call to
        // that name.
        if (!predicate && node.call(Vocabulary.HEAD_MXPARSER_CALL)) {
            if (node.children.Count < 2) Codec.Input.checkArity(node, 2);
            Tree.Node callee = qualifiedName(node.arg(0));
            List<Tree.Node> arguments = new List<Tree.Node>();
            for (int index = 1; index < node.children.Count; index++) arguments.Add(node.arg(index));
            return userCall(Tree.call(callee.name, node.at, arguments), locals, depth);
        }
        // ["MxParserSymbol", name] refers to a user definition whose name collides with a reserved
        // or built-in spelling.
        if (!predicate && node.call(Vocabulary.HEAD_MXPARSER_SYMBOL)) {
            Codec.Input.checkArity(node, 1);
            return referenceSymbol(qualifiedName(node.arg(0)), locals);
        }
        Tree.Operation operation = Tree.operation(node.name);
        // In predicate position only relations pass beyond this point; a Boole nested in a
        // condition also fails, since Boole is not an operation.
        if (predicate && (operation == null || !operation.relation())) throw domain(node);
        // Boole turns a condition into a value. The wrapper is dropped and its argument validated
        // as a predicate; export adds it back around relations in value position. For example,
        // ["Boole", ["Less", "x", 1]] imports as Less(x, 1).
        if (node.call(Vocabulary.HEAD_BOOLE)) {
            Codec.Input.checkArity(node, 1);
            return validate(node.arg(0), locals, true, depth + 1);
        }
        if (operation != null && operation.iterator()) return iterator(node, locals, depth);
        // Both parts must be integer numbers and the denominator non-zero. A negative denominator
        // moves its sign to the numerator, so Rational(3, -4) becomes (-3, 4), while a zero
        // numerator stays +0. Export keeps Rational; import turns it into Divide.
        if (node.call(Vocabulary.HEAD_RATIONAL)) {
            Codec.Input.checkArity(node, 2);
            Tree.Node numerator = node.arg(0).kind == Tree.Kind.NUMBER ? Tree.resolveNumber(node.arg(0), budget, true) : node.arg(0);
            Tree.Node denominator = node.arg(1).kind == Tree.Kind.NUMBER ? Tree.resolveNumber(node.arg(1), budget, true) : node.arg(1);
            if (!integerAtom(numerator)) throw error(UNSUPPORTED_NUMBER, node.arg(0).at, STRING_RESOURCES.MATHJSON_UNSUPPORTED_NUMBER);
            if (!integerAtom(denominator) || denominator.number == 0) throw error(UNSUPPORTED_NUMBER, node.arg(1).at, STRING_RESOURCES.MATHJSON_UNSUPPORTED_NUMBER);
            if (denominator.number < 0) {
                numerator = Tree.number(numerator.number == 0 ? 0 : -numerator.number, numerator.at);
                denominator = Tree.number(-denominator.number, denominator.at);
            }
            return Tree.call(forExport ? Vocabulary.HEAD_RATIONAL : Tree.Operation.DIVIDE.head, node.at, numerator, denominator);
        }
        // ["Square", x] is rewritten to Power(x, 2) and validated again at the same depth.
        if (node.call("Square")) {
            Codec.Input.checkArity(node, 1);
            return validate(Tree.call(Tree.Operation.POWER.head, node.at, node.arg(0), Tree.number(2, node.at)), locals, false, depth);
        }
        // Accepted only when kilometresAsScalar is set and the unit is the string "km" (spelled
        // "'km'" or {"str":"km"}). The quantity becomes Multiply(value, 1000) with a
        // UNIT_PROJECTED_TO_SCALAR warning, so ["Quantity", 2, "'km'"] yields Multiply(2, 1000).
        if (node.call("Quantity")) {
            if (!options.kilometresAsScalar) throw error(UNSUPPORTED_NODE, node.at, STRING_RESOURCES.MATHJSON_UNSUPPORTED_CONSTRUCT);
            Codec.Input.checkArity(node, 2);
            if (node.arg(1).kind != Tree.Kind.STRING || !node.arg(1).name.Equals("km")) throw error(UNSUPPORTED_NODE, node.arg(1).at, STRING_RESOURCES.MATHJSON_UNSUPPORTED_CONSTRUCT);
            Tree.warning(diagnostics, node.at, "UNIT_PROJECTED_TO_SCALAR", STRING_RESOURCES.MATHJSON_UNIT_PROJECTED_TO_SCALAR);
            Tree.Node scale = Tree.number(1000, node.at);
            return validate(Tree.call(Tree.Operation.MULTIPLY.head, node.at, node.arg(0), scale), locals, false, depth);
        }
        // An unknown head is treated as a user function call unless it is a structural head such
        // as Block or List, which is not an expression.
        if (operation == null) {
            if (Vocabulary.structure(node.name)) throw error(UNSUPPORTED_NODE, node.at, STRING_RESOURCES.MATHJSON_UNSUPPORTED_CONSTRUCT);
            return userCall(node, locals, depth);
        }
        // Tetration and DEG use extension heads outside the standard vocabulary, so their export
        // is reported as a warning.
        if (forExport && (operation == Tree.Operation.TETRATION || operation == Tree.Operation.DEG)) extensionWarning(node, node.name);
        // Add and Multiply accept any positive count; with one operand they collapse to it, so
        // ["Add", x] validates as x, and with none they fail asking for 1.
        if (operation.chain()) {
            if (node.children.Count == 0) Codec.Input.checkArity(node, 1);
            if (node.children.Count == 1) return validate(node.arg(0), locals, false, depth + 1);
        } else if (!operation.accepts(node.children.Count)) Codec.Input.checkArity(node, operation.arity == -1 ? 1 : operation.arity);
        List<Tree.Node> children = new List<Tree.Node>(node.children.Count);
        // Only the first child of If is a condition; every other child is validated in value
        // position.
        for (int index = 0; index < node.children.Count; index++) children.Add(validate(node.arg(index), locals, operation == Tree.Operation.IF && index == 0, depth + 1));
        // In degrees mode, export wraps the trig argument in the RAD operation. Import removes
        // such a wrapper when present and otherwise adds DEG, so Sin(x) exported as Sin(RAD(x))
        // imports back as Sin(x).
        if (operation.angle() && mXparser.checkIfDegreesMode()) {
            Tree.Node argument = children[0];
            if (forExport) children[0] = Tree.call(Tree.Operation.RAD.head, argument.at, argument);
            else if (!argument.userCall && argument.call(Tree.Operation.RAD.head)) children[0] = argument.arg(0);
            else children[0] = Tree.call(Tree.Operation.DEG.head, argument.at, argument);
        }
        Tree.Node result = Tree.call(node.name, node.at, children);
        // On export, relations in value position are wrapped in Boole; bare relations remain only
        // as conditions.
        if (!forExport || !operation.relation() || predicate) return result;
        return Tree.call(Vocabulary.HEAD_BOOLE, node.at, result);
    }

    /// <summary>
    /// A callee name must be a symbol, or a bare JSON string that was lifted as a number only
    /// because it spells a special number such as "NaN". {"num":"NaN"} does not qualify, because
    /// its source Value is an object.
    /// </summary>
    private static Tree.Node qualifiedName(Tree.Node node) {
        if (node.kind == Tree.Kind.SYMBOL) return node;
        if (node.kind == Tree.Kind.NUMBER && node.at != null && node.at.kind == Codec.Kind.STRING && Tree.specialNumber(node.name)) return Tree.atom(Tree.Kind.SYMBOL, node.name, node.at);
        throw error(INVALID_SHAPE, node.at, STRING_RESOURCES.MATHJSON_INVALID_SHAPE);
    }

    /// <summary>
    /// Resolves a symbol by meaning. On export, names Tokens already bound go straight to
    /// referenceSymbol. True/False and Pi/ExponentialE count as built-ins only if Tokens flagged
    /// them on export; on import they always do. Special-number spellings are rejected.
    /// </summary>
    private Tree.Node scalar(Tree.Node node, HashSet<string> locals, bool predicate) {
        if (forExport && node.binding != null && !predicate) return referenceSymbol(node, locals);
        if (node.symbol(Vocabulary.SYMBOL_TRUE) || node.symbol(Vocabulary.SYMBOL_FALSE)) {
            // On export, True or False that did not come from the calculator's built-in constant
            // (for example a user constant so named) cannot be represented.
            if (forExport && !node.builtin) throw domain(node);
            node.builtin = true;
            // On export, a truth value in value position is wrapped in Boole; as a condition it
            // stays bare.
            return !forExport || predicate ? node : Tree.call(Vocabulary.HEAD_BOOLE, node.at, node);
        }
        if (predicate) throw domain(node);
        if (node.symbol(Vocabulary.SYMBOL_PI) || node.symbol(Vocabulary.SYMBOL_EXPONENTIAL_E)) {
            // On export, a Pi or ExponentialE that is not the built-in refers to a user definition
            // of that name and is resolved like any other symbol.
            if (forExport && !node.builtin) return referenceSymbol(node, locals);
            node.builtin = true;
            return node;
        }
        if (Tree.specialNumber(node.name)) throw error(UNSUPPORTED_NUMBER, node.at, STRING_RESOURCES.MATHJSON_UNSUPPORTED_NUMBER);
        return referenceSymbol(node, locals);
    }

    /// <summary>
    /// Resolves a plain symbol in this order: iterator variables in scope, formal parameters,
    /// visible definitions, and finally open or missing. It also checks name validity and built-in
    /// collisions. On export, the binding Tokens recorded must be the one found by name. Names that
    /// clash with reserved heads, special numbers or keywords are wrapped as MxParserSymbol on
    /// export.
    /// </summary>
    private Tree.Node referenceSymbol(Tree.Node node, HashSet<string> locals) {
        // Iterator variables were already validated when bound, so uses inside the body need no
        // further checks.
        if (locals.Contains(node.name)) return node;
        Codec.Input.checkName(node.name, node.at);
        Argument argument = (Argument) parameters[node.name];
        if (argument != null) {
            if (forExport && node.binding != argument) throw binding(node);
            node.binding = argument;
            // A parameter named like a reserved head, a special number or a keyword is wrapped so
            // a JSON reader does not take it for the built-in.
            if (forExport && (Vocabulary.reserved(node.name) || Tree.specialNumber(node.name) || availableBuiltins.Contains(node.name))) {
                extensionWarning(node, Vocabulary.HEAD_MXPARSER_SYMBOL);
                return Tree.call(Vocabulary.HEAD_MXPARSER_SYMBOL, node.at, node);
            }
            return node;
        }
        PrimitiveElement element = lookup(node);
        checkNativeName(node, element);
        if (forExport && node.binding != element) throw binding(node);
        if (element == null) {
            // A name already used as an unresolved function cannot also be an unresolved symbol;
            // userCall checks the reverse.
            if (openFunctions.Contains(node.name)) throw collision(node);
            if (!allowOpen) throw missing(node, "UNRESOLVED_SYMBOL");
            // HashSet.Add returns false on repeats, so each unresolved name gets one warning
            // however often it is used.
            if (open.Add(node.name)) missingWarning(node, "UNRESOLVED_SYMBOL");
        } else {
            // Function definitions cannot be referenced as plain symbols.
            if (!(element is Argument || element is Constant)) throw binding(node);
            if (usedSet.Add(element)) {
                used.Add(element);
                // On export with open references allowed (a plain expression, no declarations
                // written), every used definition is reported as external once. On import, only
                // definitions that cannot be written as declarations are reported.
                if (forExport ? allowOpen : !Exchange.declarableValue(element)) Tree.externalWarning(diagnostics, node.at, node.name);
            }
            node.binding = element;
        }
        if (forExport && (Vocabulary.reserved(node.name) || Tree.specialNumber(node.name) || availableBuiltins.Contains(node.name))) {
            extensionWarning(node, Vocabulary.HEAD_MXPARSER_SYMBOL);
            return Tree.call(Vocabulary.HEAD_MXPARSER_SYMBOL, node.at, node);
        }
        return node;
    }

    /// <summary>
    /// A present key with a null value means two different definitions share the name, which is a
    /// collision. A found definition must pass requireReference: no recursive arguments, and
    /// subclasses only when allowed.
    /// </summary>
    private PrimitiveElement lookup(Tree.Node node) {
        PrimitiveElement element;
        bool present = visible.TryGetValue(node.name, out element);
        if (element == null && present) throw collision(node);
        if (element != null) Exchange.requireReference(element, allowSubclassReferences);
        return element;
    }

    /// <summary>
    /// A user name equal to a keyword collides, unless a definition exists and mXparser is set to
    /// let user tokens override built-ins.
    /// </summary>
    private void checkNativeName(Tree.Node node, PrimitiveElement element) {
        if (availableBuiltins.Contains(node.name) && (element == null || !mXparser.checkIfsetToOverrideBuiltinTokens())) throw collision(node);
    }

    /// <summary>
    /// Validates a call to a user function. The name must be valid and not already used as a local,
    /// parameter or open symbol, and there must be at least one argument. A resolved definition
    /// must be a Function whose parameter count matches, unless it is variadic. On export, names
    /// that would read as built-in or structural heads are qualified as MxParserCall with the name
    /// as first child. The result is flagged userCall and bound to the definition.
    /// </summary>
    private Tree.Node userCall(Tree.Node node, HashSet<string> locals, int depth) {
        Codec.Input.checkName(node.name, node.at);
        if (locals.Contains(node.name) || parameters.Contains(node.name) || open.Contains(node.name)) throw collision(node);
        PrimitiveElement element = lookup(node);
        checkNativeName(node, element);
        // Calls with no arguments cannot be written; this always throws, asking for 1.
        if (node.children.Count == 0) Codec.Input.checkArity(node, 1);
        if (element == null) {
            if (!allowOpen) throw missing(node, UNRESOLVED_FUNCTION);
            if (openFunctions.Add(node.name)) missingWarning(node, UNRESOLVED_FUNCTION);
        } else {
            if (!(element is Function)) throw binding(node);
            Function function = (Function) element;
            if (!function.isVariadic) Codec.Input.checkArity(node, function.getParametersNumber());
            if (usedSet.Add(element)) {
                used.Add(element);
                if (forExport ? allowOpen : !Exchange.declarableValue(element)) Tree.externalWarning(diagnostics, node.at, node.name);
            }
        }
        // Checked after lookup so that on export an open call (element null) must also have had no
        // binding from Tokens.
        if (forExport && node.binding != element) throw binding(node);
        List<Tree.Node> children = new List<Tree.Node>();
        bool qualified = forExport && (Tree.operation(node.name) != null || Vocabulary.structure(node.name) || Vocabulary.reserved(node.name) || availableBuiltins.Contains(node.name) || Tree.specialNumber(node.name) || node.name.Equals(Vocabulary.HEAD_MXPARSER_CALL) || node.name.Equals(Vocabulary.HEAD_MXPARSER_SYMBOL));
        if (qualified) {
            extensionWarning(node, Vocabulary.HEAD_MXPARSER_CALL);
            children.Add(Tree.atom(Tree.Kind.SYMBOL, node.name, node.at));
        }
        foreach (Tree.Node child in node.children) children.Add(validate(child, locals, false, depth + 1));
        Tree.Node result = Tree.call(qualified ? Vocabulary.HEAD_MXPARSER_CALL : node.name, node.at, children);
        result.userCall = true;
        result.binding = element;
        return result;
    }

    private void missingWarning(Tree.Node node, string code) {
        Tree.warning(diagnostics, node.at, code, formatMessage(STRING_RESOURCES.MATHJSON_UNRESOLVED_REFERENCE, node.name));
    }

    private ConversionFailure missing(Tree.Node node, string code) {
        return error(code, node.at, formatMessage(STRING_RESOURCES.MATHJSON_UNRESOLVED_REFERENCE, node.name));
    }

    private static ConversionFailure collision(Tree.Node node) {
        return error(NAME_COLLISION, node.at, STRING_RESOURCES.MATHJSON_NAME_COLLISION);
    }

    private void extensionWarning(Tree.Node node, string name) {
        Tree.warning(diagnostics, node.at, MXPARSER_EXTENSION, formatMessage(STRING_RESOURCES.MATHJSON_MXPARSER_EXTENSION, name));
    }

    /// <summary>
    /// Accepts Sum or Product with a body and a range given as Limits(v, a, b), Tuple(v, a, b) or
    /// Element(v, Range(a, b)), and returns the canonical Sum(body, Limits(v, a, b)). The bounds
    /// are validated outside the variable's scope and the body inside it. For example, ["Sum",
    /// ["Power","k",2], ["Element","k",["Range",1,10]]] becomes Sum(Power(k, 2), Limits(k, 1, 10)).
    /// </summary>
    private Tree.Node iterator(Tree.Node node, HashSet<string> locals, int depth) {
        Codec.Input.checkArity(node, 2);
        Tree.Node range = node.arg(1);
        Tree.Node variable;
        Tree.Node from;
        Tree.Node to;
        if (range.call(Vocabulary.HEAD_LIMITS) || range.call(Vocabulary.HEAD_TUPLE)) {
            Codec.Input.checkArity(range, 3);
            variable = range.arg(0);
            from = range.arg(1);
            to = range.arg(2);
        } else if (range.call("Element")) {
            Codec.Input.checkArity(range, 2);
            variable = range.arg(0);
            Tree.Node set = range.arg(1);
            if (!set.call(Vocabulary.HEAD_RANGE)) throw error(INVALID_SHAPE, set.at, STRING_RESOURCES.MATHJSON_INVALID_SHAPE);
            Codec.Input.checkArity(set, 2);
            from = set.arg(0);
            to = set.arg(1);
        } else {
            throw error(INVALID_SHAPE, range.at, STRING_RESOURCES.MATHJSON_INVALID_SHAPE);
        }
        if (variable.kind != Tree.Kind.SYMBOL) throw error(INVALID_SHAPE, variable.at, STRING_RESOURCES.MATHJSON_INVALID_SHAPE);
        Codec.Input.checkName(variable.name, variable.at);
        Vocabulary.checkLocalSymbol(variable.name, variable.at);
        // The variable may not shadow an enclosing iterator, a parameter, a keyword, or on export
        // a visible definition; export reports UNSUPPORTED_BINDING, import NAME_COLLISION.
        if (locals.Contains(variable.name) || parameters.Contains(variable.name) || forExport && visible.ContainsKey(variable.name) || availableBuiltins.Contains(variable.name)) throw error(forExport ? UNSUPPORTED_BINDING : NAME_COLLISION, variable.at, forExport ? STRING_RESOURCES.MATHJSON_UNSUPPORTED_DEFINITION : STRING_RESOURCES.MATHJSON_NAME_COLLISION);
        from = validate(from, locals, false, depth + 1);
        to = validate(to, locals, false, depth + 1);
        // Keeps the first node per name, so later conflicts point at the first binding.
        if (!binders.Contains(variable.name)) binders.Add(variable.name, variable);
        locals.Add(variable.name);
        Tree.Node body = validate(node.arg(0), locals, false, depth + 1);
        // The variable leaves scope after the body, so sibling Sums may reuse the name, while
        // nested reuse is caught by the locals check above.
        locals.Remove(variable.name);
        return Tree.call(node.name, node.at, body, Tree.call(Vocabulary.HEAD_LIMITS, range.at, variable, from, to));
    }

    /// <summary>
    /// A definition attached to the result must not share its name with any iterator variable in
    /// this plan; the error points at the first binder.
    /// </summary>
    internal void checkIteratorBinding(PrimitiveElement element) {
        if (binders.Count == 0) return;
        Tree.Node binder = (Tree.Node) binders[Exchange.definitionName(element)];
        if (binder != null) throw collision(binder);
    }

    private static bool integerAtom(Tree.Node node) {
        return node.kind == Tree.Kind.NUMBER && Tree.integral(node.number);
    }

    /// <summary>
    /// Writes a validated tree as calculator source using a stack of pending parts, each either a
    /// node to expand or literal text. Parts are popped last-in-first-out, so children are pushed
    /// in reverse. With preserveGroups every infix operand is parenthesized. The text is capped at
    /// MAX_SOURCE and then charged as allocation.
    /// </summary>
    internal static string emit(Tree.Node node, Budget budget, bool preserveGroups) {
        StringBuilder text = new StringBuilder();
        Stack<EmitPart> pending = new Stack<EmitPart>();
        pending.Push(new EmitPart(node, null));
        while (pending.Count != 0) {
            EmitPart part = pending.Pop();
            // Every popped part costs one work unit, charged at the root's position since parts
            // carry no source of their own.
            budget.work(1, node.at);
            if (part.node == null) text.Append(part.text);
            else appendOrSchedule(part.node, text, pending, preserveGroups);
            if (text.Length > MAX_SOURCE) throw error(RESOURCE_LIMIT, node.at, formatMessage(STRING_RESOURCES.MATHJSON_RESOURCE_LIMIT, MAX_SOURCE));
        }
        budget.allocate(2L * text.Length, node.at);
        return text.ToString();
    }

    /// <summary>
    /// Exactly one of node and text is set; a null node means text is written literally.
    /// </summary>
    private sealed class EmitPart {
        internal readonly Tree.Node node;
        internal readonly string text;

        internal EmitPart(Tree.Node node, string text) {
            this.node = node;
            this.text = text;
        }
    }

    /// <summary>
    /// Writes or schedules one node. Negative numbers are parenthesized, so 2·(−3) becomes
    /// "2*(-3)". Symbols use their chosen spelling, or else their name. Negate is written as "-(x)"
    /// and Factorial as "(x)!".
    /// </summary>
    private static void appendOrSchedule(Tree.Node node, StringBuilder text, Stack<EmitPart> pending, bool preserveGroups) {
        if (node.kind == Tree.Kind.NUMBER) {
            if (node.number < 0) text.Append("(");
            text.Append(Tree.decimalSpelling(node.number));
            if (node.number < 0) text.Append(")");
            return;
        }
        if (node.kind == Tree.Kind.SYMBOL) {
            text.Append(node.spelling == null ? node.name : node.spelling);
            return;
        }
        Tree.Operation operation = node.userCall ? null : Tree.operation(node.name);
        string name = node.spelling == null ? node.name : node.spelling;
        if (operation == Tree.Operation.NEGATE) {
            text.Append(name).Append("(");
            pending.Push(new EmitPart(null, ")"));
            pending.Push(new EmitPart(node.arg(0), null));
            return;
        }
        if (operation == Tree.Operation.FACTORIAL) {
            text.Append("(");
            pending.Push(new EmitPart(null, ")" + name));
            pending.Push(new EmitPart(node.arg(0), null));
            return;
        }
        // Infix operators and relations separate operands with their spelling. With preserveGroups
        // the whole run is wrapped and every operand is parenthesized. Otherwise only operands
        // that are infix, relation or Negate calls get parentheses: Add(1, Multiply(x, 2)) gives
        // "1+(x*2)" normally and "(1)+((x)*(2))" with groups preserved.
        if (operation != null && (operation.type == TYPE_OPERATOR || operation.relation())) {
            string separator = name;
            if (preserveGroups) {
                text.Append("(");
                pending.Push(new EmitPart(null, ")"));
                separator = ")" + name + "(";
            }
            // Pushed from the last child down, so popping writes operands left to right.
            for (int index = node.children.Count - 1; index >= 0; index--) {
                Tree.Node child = node.arg(index);
                Tree.Operation grouped = !preserveGroups && child.kind == Tree.Kind.CALL ? Tree.operation(child.name) : null;
                bool parenthesize = grouped != null && (grouped == Tree.Operation.NEGATE || grouped.type == TYPE_OPERATOR || grouped.relation());
                if (parenthesize) pending.Push(new EmitPart(null, ")"));
                pending.Push(new EmitPart(child, null));
                if (parenthesize) pending.Push(new EmitPart(null, "("));
                if (index > 0) pending.Push(new EmitPart(null, separator));
            }
        } else {
            text.Append(name).Append("(");
            pending.Push(new EmitPart(null, ")"));
            // Pushes arg(0) first, so arg(1) is written first. Tokens.apply swaps the two on
            // reading, so the JSON order is the reverse of the calculator's argument order.
            if (operation == Tree.Operation.LOG || operation == Tree.Operation.ROOT) {
                pending.Push(new EmitPart(node.arg(0), null));
                pending.Push(new EmitPart(null, ","));
                pending.Push(new EmitPart(node.arg(1), null));
                return;
            }
            // Sum(body, Limits(v, a, b)) is written as "sum(v,a,b,body)": the body is pushed
            // first, then each limit with its comma in reverse.
            if (operation != null && operation.iterator()) {
                Tree.Node range = node.arg(1);
                pending.Push(new EmitPart(node.arg(0), null));
                for (int index = range.children.Count - 1; index >= 0; index--) {
                    pending.Push(new EmitPart(null, ","));
                    pending.Push(new EmitPart(range.arg(index), null));
                }
                return;
            }
            for (int index = node.children.Count - 1; index >= 0; index--) {
                pending.Push(new EmitPart(node.arg(index), null));
                if (index != 0) pending.Push(new EmitPart(null, ","));
            }
        }
    }

    /// <summary>
    /// Iterative structural equality using two parallel stacks. It compares kind, child count,
    /// number or name, the userCall and builtin flags, and bindings: a planned binding must map
    /// through bindings to exactly the actual one, and an unbound planned node needs an unbound
    /// actual node. Spellings are not compared.
    /// </summary>
    internal static bool same(Tree.Node planned, Tree.Node actual, Dictionary<PrimitiveElement, PrimitiveElement> bindings) {
        Stack<Tree.Node> left = new Stack<Tree.Node>();
        Stack<Tree.Node> right = new Stack<Tree.Node>();
        left.Push(planned);
        right.Push(actual);
        while (left.Count != 0) {
            Tree.Node l = left.Pop();
            Tree.Node r = right.Pop();
            if (l.kind != r.kind || l.children.Count != r.children.Count) return false;
            if (l.kind == Tree.Kind.NUMBER) {
                if (l.number != r.number) return false;
            } else if (!l.name.Equals(r.name)) {
                return false;
            }
            if (l.userCall != r.userCall || l.builtin != r.builtin) return false;
            if (l.binding != null) {
                PrimitiveElement expected;
                if (!bindings.TryGetValue(l.binding, out expected) || expected != r.binding) return false;
            } else if (r.binding != null) {
                return false;
            }
            for (int index = l.children.Count - 1; index >= 0; index--) {
                left.Push(l.arg(index));
                right.Push(r.arg(index));
            }
        }
        return true;
    }

    /// <summary>
    /// Shared failure for values in positions they cannot take, such as a number or symbol used as
    /// a condition.
    /// </summary>
    internal static ConversionFailure domain(Tree.Node node) {
        return error(UNSUPPORTED_DOMAIN, node.at, STRING_RESOURCES.MATHJSON_UNSUPPORTED_CONSTRUCT);
    }

    internal static ConversionFailure binding(Tree.Node node) {
        return error(UNSUPPORTED_BINDING, node.at, STRING_RESOURCES.MATHJSON_UNSUPPORTED_DEFINITION);
    }
}

/// <summary>
/// Builds a Tree from a calculator Expression. It lexes a copy of the expression, pairs
/// parentheses, resolves each token to a value or an operation, then reduces the token list by
/// repeatedly applying the tightest-binding operator at the deepest level.
/// </summary>
internal static class Tokens {
    /// <summary>
    /// Mutable per-token state during reduction. level starts at the token's tokenLevel and is
    /// adjusted as groups collapse, and value holds the finished subtree. On a function head, close
    /// points to its '('; on a '(', close points to its ')', separators lists its direct commas,
    /// and head points back to the function token.
    /// </summary>
    private sealed class Slot {
        internal readonly Token token;
        internal int level;
        internal Tree.Node value;
        internal Tree.Operation operation;
        internal bool chain;
        internal Slot close;
        internal List<Slot> separators;
        internal Slot head;

        internal Slot(Token token) {
            this.token = token;
            this.level = token.tokenLevel;
        }

        internal bool open() {
            return Token.isLeftParenthesis(this.token);
        }

        internal bool isClose() {
            return Token.isRightParenthesis(this.token);
        }

        internal bool comma() {
            return Token.isParameterSeparator(this.token);
        }

        /// <summary>
        /// True for every function-like token type, and for untyped tokens the lexer marks as
        /// looking like a function.
        /// </summary>
        internal bool function() {
            int type = this.token.tokenTypeId;
            return type == TYPE_UNKNOWN && Token.LOOKS_LIKE_FUNCTION.Equals(this.token.looksLike) || type == TYPE_USER_FUNCTION || type == TYPE_FUNCTION_1_ARG || type == TYPE_FUNCTION_2_ARG || type == TYPE_FUNCTION_3_ARG || type == TYPE_FUNCTION_VARIADIC || type == TYPE_CALCULUS_OPERATOR || type == TYPE_RECURSIVE_ARGUMENT;
        }
    }

    internal static Tree.Node read(Expression original, Budget budget) {
        string source = original.getExpressionString();
        preflight(source, budget);
        checkContextSize(original);
        List<Argument> arguments = new List<Argument>(original.argumentsList.Count);
        // Any argument that is not a plain Argument or RecursiveArgument becomes an Argument of
        // the same name and value 0. The list keeps the original order, so token ids still index
        // original.argumentsList.
        foreach (Argument argument in original.argumentsList) arguments.Add(argument.GetType() == typeof(Argument) || argument.GetType() == typeof(RecursiveArgument) ? argument : new Argument(argument.getArgumentName(), 0));
        List<Function> functions = new List<Function>(original.functionsList.Count);
        foreach (Function function in original.functionsList) functions.Add(function.GetType() == typeof(Function) && function.getFunctionBodyType() == BODY_EXPRESSION ? function : new Function(function.getFunctionName(), "0", new string[0]));
        List<Constant> constants = new List<Constant>(original.constantsList.Count);
        foreach (Constant constant in original.constantsList) constants.Add(constant.GetType() == typeof(Constant) ? constant : new Constant(constant.getConstantName(), 0));
        Expression expression = new Expression(source, arguments, functions, constants, true, original.UDFExpression, null);
        // Copies the implied-multiplication, Unicode-keyword and expression-fixing modes so the
        // copy lexes the text as the original would.
        if (original.checkIfImpliedMultiplicationMode()) expression.enableImpliedMultiplicationMode(); else expression.disableImpliedMultiplicationMode();
        if (original.checkIfUnicodeBuiltinKeyWordsMode()) expression.enableUnicodeBuiltinKeyWordsMode(); else expression.disableUnicodeBuiltinKeyWordsMode();
        if (original.checkIfAttemptToFixExpStrMode()) expression.enableAttemptToFixExpStrMode(); else expression.disableAttemptToFixExpStrMode();
        List<Token> tokens;
        try {
            tokens = expression.getCopyOfInitialTokens();
        } catch (OverflowException) {
            throw error(UNSUPPORTED_NUMBER, null, STRING_RESOURCES.MATHJSON_UNSUPPORTED_NUMBER);
        }
        if (tokens.Count == 0) throw invalid(STRING_RESOURCES.MATHJSON_INVALID_MXPARSER_SOURCE);
        if (tokens.Count > MAX_SOURCE) throw error(RESOURCE_LIMIT, null, formatMessage(STRING_RESOURCES.MATHJSON_RESOURCE_LIMIT, MAX_SOURCE));
        // Charges 192 bytes per token plus two per source character.
        budget.allocate(192L * tokens.Count + 2L * source.Length, null);
        budget.work(tokens.Count, null);
        List<Slot> slots = new List<Slot>(tokens.Count);
        foreach (Token token in tokens) slots.Add(new Slot(token));
        // Pairing runs before the lexical syntax check, so unbalanced parentheses are reported by
        // pair with INVALID_MXPARSER_SOURCE.
        pair(slots);
        if (!expression.checkLexSyntax()) throw invalid(expression.getErrorMessage());
        foreach (Slot slot in slots) resolve(slot, original, budget);
        return reduce(slots, budget, 0);
    }

    /// <summary>
    /// Scans raw text before lexing: length within MAX_SOURCE, '(' nesting within MAX_DEPTH, no ')'
    /// without an open '(', and no run of more than MAX_NUMBER consecutive digits. An unclosed
    /// "((x)" passes here and is rejected later by pair.
    /// </summary>
    internal static void preflight(string source, Budget budget) {
        if (source == null) throw invalid(STRING_RESOURCES.MATHJSON_INVALID_MXPARSER_SOURCE);
        if (source.Length > MAX_SOURCE) throw error(RESOURCE_LIMIT, null, formatMessage(STRING_RESOURCES.MATHJSON_RESOURCE_LIMIT, MAX_SOURCE));
        budget.work(source.Length, null);
        int depth = 0;
        int digits = 0;
        for (int index = 0; index < source.Length; index++) {
            char c = source[index];
            if (c == '(' && ++depth > MAX_DEPTH) throw error(RESOURCE_LIMIT, null, formatMessage(STRING_RESOURCES.MATHJSON_RESOURCE_LIMIT, MAX_DEPTH));
            if (c == ')' && depth-- == 0) throw invalid(STRING_RESOURCES.MATHJSON_INVALID_MXPARSER_SOURCE);
            if (digit(c)) {
                if (++digits > MAX_NUMBER) throw error(RESOURCE_LIMIT, null, formatMessage(STRING_RESOURCES.MATHJSON_RESOURCE_LIMIT, MAX_NUMBER));
            } else {
                digits = 0;
            }
        }
    }

    /// <summary>
    /// Bounds the combined number of definitions that read() copies.
    /// </summary>
    private static void checkContextSize(Expression context) {
        if (context.argumentsList.Count + context.functionsList.Count + context.constantsList.Count > Exchange.MAX_REFERENCES) throw error(RESOURCE_LIMIT, null, formatMessage(STRING_RESOURCES.MATHJSON_RESOURCE_LIMIT, Exchange.MAX_REFERENCES));
    }

    /// <summary>
    /// Matches parentheses with a stack. A '(' right after a function token becomes that function's
    /// argument list and collects its commas; a comma inside any other parenthesis, or at top
    /// level, is invalid. When the head is untyped (-1), the head and its '(' are raised one level,
    /// and every later slot up to and including the matching ')' is raised with them through
    /// levelDelta.
    /// </summary>
    private static void pair(List<Slot> slots) {
        Stack<Slot> stack = new Stack<Slot>();
        int levelDelta = 0;
        for (int index = 0; index < slots.Count; index++) {
            Slot slot = slots[index];
            slot.level = slot.level + levelDelta;
            if (slot.open()) {
                if (index > 0 && slots[index - 1].function()) {
                    slot.head = slots[index - 1];
                    slot.head.close = slot;
                    slot.separators = new List<Slot>();
                    if (slot.head.token.tokenTypeId == TYPE_UNKNOWN) {
                        slot.head.level = slot.head.level + 1;
                        slot.level = slot.level + 1;
                        levelDelta++;
                    }
                }
                stack.Push(slot);
            } else if (slot.isClose()) {
                if (stack.Count == 0) throw invalid(STRING_RESOURCES.MATHJSON_INVALID_MXPARSER_SOURCE);
                Slot open = stack.Pop();
                open.close = slot;
                if (open.head != null && open.head.token.tokenTypeId == TYPE_UNKNOWN) levelDelta--;
            } else if (slot.comma()) {
                if (stack.Count == 0 || stack.Peek().separators == null) throw invalid(STRING_RESOURCES.MATHJSON_INVALID_MXPARSER_SOURCE);
                stack.Peek().separators.Add(slot);
            }
        }
        if (stack.Count != 0) throw invalid(STRING_RESOURCES.MATHJSON_INVALID_MXPARSER_SOURCE);
    }

    /// <summary>
    /// Turns one token into a value or an operation. Numbers become values. The four built-in
    /// constants become builtin symbols. Untyped function-looking tokens become empty call shells.
    /// Arguments, user constants and unknown names become symbols, bound by token id to the
    /// original's lists. Parentheses and commas stay structural. Every other token needs a known
    /// operation, and functions also need a matching '(' and a valid argument count.
    /// </summary>
    private static void resolve(Slot slot, Expression context, Budget budget) {
        Token token = slot.token;
        int type = token.tokenTypeId;
        if (type == TYPE_NUMBER) {
            slot.value = Tree.fromToken(token, budget);
        } else if (type == TYPE_CONSTANT_VALUE) {
            string builtinName;
            switch (token.tokenId) {
                case PI_ID: builtinName = Vocabulary.SYMBOL_PI; break;
                case E_ID: builtinName = Vocabulary.SYMBOL_EXPONENTIAL_E; break;
                case TRUE_ID: builtinName = Vocabulary.SYMBOL_TRUE; break;
                case FALSE_ID: builtinName = Vocabulary.SYMBOL_FALSE; break;
                default: throw unsupported();
            }
            slot.value = Tree.atom(Tree.Kind.SYMBOL, builtinName, null);
            slot.value.builtin = true;
        } else if (type == TYPE_UNKNOWN && slot.function()) {
            if (slot.close == null) throw invalid(STRING_RESOURCES.MATHJSON_INVALID_MXPARSER_SOURCE);
            // An empty call shell; apply later fills in the arguments and names it after the
            // token.
            slot.value = Tree.call(token.tokenStr, null);
        } else if (type == TYPE_ARGUMENT || type == TYPE_USER_CONSTANT || type == TYPE_UNKNOWN) {
            slot.value = Tree.atom(Tree.Kind.SYMBOL, token.tokenStr, null);
            if (type == TYPE_ARGUMENT) slot.value.binding = context.argumentsList[token.tokenId];
            else if (type == TYPE_USER_CONSTANT) slot.value.binding = context.constantsList[token.tokenId];
        } else {
            if (type == TYPE_PARSER_SYMBOL && (slot.open() || slot.isClose() || slot.comma())) return;
            slot.operation = Tree.operation(type, token.tokenId);
            if (slot.function()) {
                if (slot.close == null) throw invalid(STRING_RESOURCES.MATHJSON_INVALID_MXPARSER_SOURCE);
                if (type == TYPE_USER_FUNCTION) {
                    slot.value = Tree.call(token.tokenStr, null);
                    // User functions become bound call shells; their arity is checked later by
                    // Plan against the definition.
                    slot.value.binding = context.functionsList[token.tokenId];
                    return;
                }
                if (slot.operation == null) throw unsupported();
                // The argument count is the number of commas plus one. Iterators also accept five
                // arguments, the fifth being a step, which reduce then limits to 1.
                int arguments = slot.close.separators.Count + 1;
                if (!slot.operation.accepts(arguments) && (!slot.operation.iterator() || arguments != 5)) throw wrongArity(token.tokenStr);
            } else if (slot.operation == null) {
                throw unsupported();
            }
        }
    }

    /// <summary>
    /// Reduces a slot list to one value. First it replaces each If and iterator call by reducing
    /// its comma-separated arguments as separate sublists. Then it repeatedly applies the
    /// best-ranked operator in the leftmost deepest run of slots. depth bounds the recursion over
    /// sublists.
    /// </summary>
    private static Tree.Node reduce(List<Slot> slots, Budget budget, int depth) {
        if (depth >= MAX_DEPTH) throw error(RESOURCE_LIMIT, null, formatMessage(STRING_RESOURCES.MATHJSON_RESOURCE_LIMIT, MAX_DEPTH));
        if (slots.Count == 0) throw invalid(STRING_RESOURCES.MATHJSON_INVALID_MXPARSER_SOURCE);
        // Long lists first try the linear fast path for flat Add or Multiply chains.
        if (slots.Count >= 256) {
            Tree.Node chain = reduceSingleOperatorChain(slots, budget);
            if (chain != null) return chain;
        }
        // Each pass takes the leftmost If or iterator. GetRange copies the list of slots between
        // commas, so reducing an argument changes the shared Slot objects but not this list. The
        // call's slot then takes the result, and everything from its '(' to its ')' is removed.
        while (true) {
            int iterator = -1;
            for (int index = 0; index < slots.Count; index++) {
                Tree.Operation operation = slots[index].operation;
                if (operation == Tree.Operation.IF || operation != null && operation.iterator()) {
                    iterator = index;
                    break;
                }
            }
            budget.work(slots.Count, null);
            if (iterator < 0) break;
            Slot call = slots[iterator];
            List<Tree.Node> arguments = new List<Tree.Node>();
            // Skips the call token and its '('.
            int start = iterator + 2;
            int finish = -1;
            foreach (Slot separator in call.close.separators) {
                finish = slots.IndexOf(separator);
                budget.work(slots.Count, null);
                if (finish < start) throw invalid(STRING_RESOURCES.MATHJSON_INVALID_MXPARSER_SOURCE);
                arguments.Add(reduce(slots.GetRange(start, finish - start), budget, depth + 1));
                start = finish + 1;
            }
            finish = slots.IndexOf(call.close.close);
            budget.work(slots.Count, null);
            if (finish < start) throw invalid(STRING_RESOURCES.MATHJSON_INVALID_MXPARSER_SOURCE);
            arguments.Add(reduce(slots.GetRange(start, finish - start), budget, depth + 1));
            Tree.Node value;
            if (call.operation == Tree.Operation.IF) {
                value = Tree.call(call.operation.head, null, arguments);
            } else {
                Tree.Node variable = arguments[0];
                // The iterator variable must be one unbound symbol alone in the first argument,
                // that is, the first comma must sit right after it.
                if (variable.kind != Tree.Kind.SYMBOL || variable.binding != null || call.close.separators[0] != slots[iterator + 3]) throw error(UNSUPPORTED_BINDING, null, STRING_RESOURCES.MATHJSON_UNSUPPORTED_DEFINITION);
                if (arguments.Count == 5) {
                    Tree.Node step = arguments[4];
                    // Only a literal step of 1 can be represented.
                    if (step.kind != Tree.Kind.NUMBER || step.number != 1) throw error(UNSUPPORTED_DOMAIN, null, STRING_RESOURCES.MATHJSON_UNSUPPORTED_CONSTRUCT);
                }
                // sum(v, from, to, body) becomes Sum(body, Limits(v, from, to)).
                value = Tree.call(call.operation.head, null, arguments[3], Tree.call(Vocabulary.HEAD_LIMITS, null, variable, arguments[1], arguments[2]));
            }
            budget.work(slots.Count, null);
            // Lowered one level, as apply does for any completed function call.
            call.level--;
            set(call, value);
            slots.RemoveRange(iterator + 1, finish - iterator);
        }
        // Each pass finds the leftmost run of slots at the highest level. left is where the
        // maximum is first reached, and right extends while the level stays there. For levels
        // [0,1,1,0,1], left is 1 and right is 2. Within that run the lowest rank wins, ties going
        // to the leftmost, which makes operators left-associative. An operator whose right operand
        // a tighter operator after it still waits for is not ranked until that operator fires.
        while (slots.Count > 1) {
            budget.work(2L * slots.Count, null);
            int left, right, level;
            left = right = 0;
            level = slots[0].level;
            bool inRun = true;
            for (int index = 1; index < slots.Count; index++) {
                int current = slots[index].level;
                if (current > level) {
                    level = current;
                    left = index;
                    inRun = true;
                }
                if (current < level) inRun = false;
                if (inRun && current == level) right = index;
            }
            int target = -1;
            int power = -1;
            int tetration = -1;
            int targetRank = int.MaxValue;
            int firstParenthesis = -1;
            int lastParenthesis = -1;
            List<int> comma = new List<int>();
            for (int index = left; index <= right; index++) {
                Slot slot = slots[index];
                if (slot.open() && firstParenthesis < 0) firstParenthesis = index;
                if (slot.isClose() && lastParenthesis < 0) lastParenthesis = index;
                if (slot.comma()) comma.Add(index);
                Tree.Operation operation = slot.operation;
                // Tetration is a candidate only when both neighbours are finished values.
                if (operation == Tree.Operation.TETRATION && ready(slots, index - 1) && ready(slots, index + 1)) tetration = index;
                else if (operation == Tree.Operation.POWER) power = index;
                else {
                    int rank = Tokens.rank(slots, index);
                    if (rank < targetRank) {
                        target = index;
                        targetRank = rank;
                    }
                }
            }
            // Tetration takes priority over anything ranked 3 or looser, yielding only to function
            // calls.
            if (tetration >= 0 && targetRank >= 3) target = tetration;
            else if (power >= 0) {
                // A power whose neighbours are both ready, and whose exponent no tetration waits
                // for, gets rank 3: tighter than factorial, sqrt, multiplication and addition,
                // looser than function calls.
                if (ready(slots, power - 1) && ready(slots, power + 1) && !awaited(slots, power, false) && targetRank > 3) { target = power; targetRank = 3; }
                else if (targetRank > 6 && power + 2 <= right && ready(slots, power + 2)) {
                    Tree.Operation exponent = slots[power + 1].operation;
                    if (exponent == Tree.Operation.ADD || exponent == Tree.Operation.SUBTRACT) { target = power + 1; targetRank = 6; }
                }
            }
            if (target >= 0) apply(slots, target);
            else if (comma.Count != 0) {
                for (int index = comma.Count - 1; index >= 0; index--) {
                    int position = comma[index];
                    budget.work(slots.Count - position, null);
                    slots.RemoveAt(position);
                }
            }
            else if (firstParenthesis >= 0 && lastParenthesis > firstParenthesis && slots[firstParenthesis].close == slots[lastParenthesis]) {
                for (int index = firstParenthesis + 1; index < lastParenthesis; index++) {
                    slots[index].level--;
                    slots[index].chain = false;
                }
                slots.RemoveAt(lastParenthesis);
                slots.RemoveAt(firstParenthesis);
            }
            else throw error(UNSUPPORTED_BINDING, null, STRING_RESOURCES.MATHJSON_UNSUPPORTED_DEFINITION);
        }
        // The last slot must be a finished value, not a pending function head or a bare operator.
        if (!ready(slots, 0)) throw invalid(STRING_RESOURCES.MATHJSON_INVALID_MXPARSER_SOURCE);
        return slots[0].value;
    }

    /// <summary>
    /// Fast path for long flat chains. It strips any enclosing matched parentheses, then requires
    /// operand, operator, operand… all on one level, with a single Add or Multiply operator
    /// throughout, and builds one n-ary call in linear time. The length must be odd: n operands and
    /// n − 1 operators. Any other shape returns null and falls back to the general reduction.
    /// </summary>
    private static Tree.Node reduceSingleOperatorChain(List<Slot> slots, Budget budget) {
        int first = 0;
        int last = slots.Count;
        while (last - first >= 3 && slots[first].open() && slots[first].close == slots[last - 1]) { first++; last--; }
        int length = last - first;
        if (length < 3 || (length & 1) == 0) return null;
        Tree.Operation operation = slots[first + 1].operation;
        if (operation == null || !operation.chain()) return null;
        int level = slots[first].level;
        for (int index = first; index < last; index++) {
            Slot slot = slots[index];
            bool operand = (index - first & 1) == 0;
            if (slot.level != level || (operand ? !ready(slots, index) : slot.operation != operation)) return null;
        }
        budget.work((long) slots.Count + length, null);
        List<Tree.Node> children = new List<Tree.Node>((length + 1) / 2);
        for (int index = first; index < last; index += 2) children.Add(slots[index].value);
        return Tree.call(operation.head, null, children);
    }

    /// <summary>
    /// Lower binds tighter, and int.MaxValue means not applicable yet. Function heads with their
    /// parentheses rank −1 for variadic, 0 for two-argument, 1 for one-argument and 2 otherwise.
    /// Factorial ranks 4, prefix sqrt 5, '*' and '/' 7, and '+' and '-' 8 (unary included), each
    /// only while no tighter operator waits for its right operand (see awaited).
    /// Relations rank 9 to 14 in Code order, from NotEqual 9 to GreaterEqual 14.
    /// </summary>
    private static int rank(List<Slot> slots, int i) {
        Slot slot = slots[i];
        if (slot.function() && slot.close != null) {
            if (slot.token.tokenTypeId == TYPE_FUNCTION_VARIADIC) return -1;
            if (slot.token.tokenTypeId == TYPE_FUNCTION_2_ARG) return 0;
            if (slot.token.tokenTypeId == TYPE_FUNCTION_1_ARG) return 1;
            return 2;
        }
        Tree.Operation operation = slot.operation;
        if (operation == null) return int.MaxValue;
        switch (operation.code) {
            case Tree.Operation.Code.FACTORIAL: return ready(slots, i - 1) ? 4 : int.MaxValue;
            case Tree.Operation.Code.SQRT: return ready(slots, i + 1) && !awaited(slots, i, false) ? 5 : int.MaxValue;
            case Tree.Operation.Code.MULTIPLY:
            case Tree.Operation.Code.DIVIDE:
                return ready(slots, i - 1) && ready(slots, i + 1) && !awaited(slots, i, false) ? 7 : int.MaxValue;
            case Tree.Operation.Code.ADD:
            case Tree.Operation.Code.SUBTRACT:
                return ready(slots, i + 1) && !awaited(slots, i, true) ? 8 : int.MaxValue;
            default:
                return operation.relation() && ready(slots, i - 1) && ready(slots, i + 1) ? 9 + operation.ordinal() - Tree.Operation.NOT_EQUAL.ordinal() : int.MaxValue;
        }
    }

    /// <summary>
    /// Whether a tetration after the right operand of the operator at i, or for a sum a '*' or '/',
    /// still waits for that operand: it binds tighter and takes the operand first.
    /// </summary>
    private static bool awaited(List<Slot> slots, int i, bool sum) {
        Tree.Operation after = i + 2 < slots.Count ? slots[i + 2].operation : null;
        return after == Tree.Operation.TETRATION || sum && (after == Tree.Operation.MULTIPLY || after == Tree.Operation.DIVIDE);
    }

    /// <summary>
    /// A slot is an operand only if it has a value and is not a function head still waiting for its
    /// arguments.
    /// </summary>
    private static bool ready(List<Slot> slots, int i) {
        return i >= 0 && i < slots.Count && slots[i].value != null && slots[i].close == null;
    }

    /// <summary>
    /// Turns the slot into a finished operand: no pending operation, no chain flag, no parenthesis
    /// link.
    /// </summary>
    private static void set(Slot slot, Tree.Node node) {
        slot.value = node;
        slot.operation = null;
        slot.chain = false;
        slot.close = null;
    }

    /// <summary>
    /// Applies the operator at index i in place. A function takes the count adjacent argument
    /// values at its own level, swaps log and root arguments, and is lowered one level. Factorial
    /// folds into its left operand. Prefix sqrt or sign folds into its own slot, where unary '+'
    /// vanishes and unary '-' becomes Negate. A binary operator stores its result in the left slot
    /// and removes itself and the right operand.
    /// </summary>
    private static void apply(List<Slot> slots, int i) {
        Slot slot = slots[i];
        Tree.Operation operation = slot.operation;
        if (slot.function() && slot.close != null) {
            int count = slot.close.separators.Count + 1;
            List<Tree.Node> arguments = new List<Tree.Node>(count);
            for (int offset = 1; offset <= count; offset++) {
                // Every argument must be a finished value at the head's level; otherwise the
                // parenthesized group was not fully reduced.
                if (!ready(slots, i + offset) || slots[i + offset].level != slot.level) throw invalid(STRING_RESOURCES.MATHJSON_INVALID_MXPARSER_SOURCE);
                arguments.Add(slots[i + offset].value);
            }
            if (operation == Tree.Operation.LOG || operation == Tree.Operation.ROOT) swap(arguments, 0, 1);
            Tree.Node result = Tree.call(operation == null ? slot.token.tokenStr : operation.head, null, arguments);
            // No operation means the slot held a user or unknown call shell from resolve; its
            // binding and user-call flag carry over.
            if (operation == null) { result.binding = slot.value.binding; result.userCall = true; }
            slot.level--;
            set(slot, result);
            slots.RemoveRange(i + 1, count);
        } else if (operation == Tree.Operation.FACTORIAL) {
            Slot left = slots[i - 1];
            left.level = slot.level;
            set(left, Tree.call(operation.head, null, left.value));
            slots.RemoveAt(i);
        } else if (operation == Tree.Operation.SQRT || (operation == Tree.Operation.ADD || operation == Tree.Operation.SUBTRACT) && !ready(slots, i - 1)) {
            Tree.Node argument = slots[i + 1].value;
            set(slot, operation == Tree.Operation.ADD ? argument : Tree.call(operation == Tree.Operation.SUBTRACT ? Tree.Operation.NEGATE.head : operation.head, null, argument));
            slots.RemoveAt(i + 1);
        } else {
            Slot left = slots[i - 1];
            Tree.Node right = slots[i + 1].value;
            // a+b+c first gives Add(a, b) flagged as a chain, then appends c, giving Add(a, b, c).
            // A chain is extended only when built at this level with the same head.
            if (operation.chain() && left.chain && left.level == slot.level && left.value.call(operation.head)) {
                left.value.appendChainOperand(right);
            } else if (operation.chain()) {
                set(left, Tree.call(operation.head, null, new List<Tree.Node> {left.value, right}));
                left.chain = true;
            } else {
                set(left, Tree.call(operation.head, null, left.value, right));
            }
            left.level = slot.level;
            slots.RemoveRange(i, 2);
        }
    }

    private static ConversionFailure unsupported() {
        return error(UNSUPPORTED_NODE, null, STRING_RESOURCES.MATHJSON_UNSUPPORTED_CONSTRUCT);
    }

    private static ConversionFailure wrongArity(string token) {
        return error(INVALID_ARITY, null, formatMessage(STRING_RESOURCES.MATHJSON_WRONG_ARGUMENT_COUNT, token));
    }

    private static ConversionFailure invalid(string message) {
        return error("INVALID_MXPARSER_SOURCE", null, message);
    }
}

/// <summary>
/// JSON head and symbol names used by the converter, plus the reserved vocabulary that decides when
/// user names must be qualified.
/// </summary>
internal static class Vocabulary {
    internal static readonly string HEAD_RATIONAL = "Rational";
    internal static readonly string HEAD_BOOLE = "Boole";
    internal const string HEAD_BLOCK = "Block";
    internal const string HEAD_DECLARE = "Declare";
    internal const string HEAD_DEFINE_FUNCTION = "DefineFunction";
    internal const string HEAD_FUNCTION = "Function";
    internal const string HEAD_DICTIONARY = "Dictionary";
    internal const string HEAD_KEY_VALUE_PAIR = "KeyValuePair";
    internal const string HEAD_LIMITS = "Limits";
    internal const string HEAD_TUPLE = "Tuple";
    internal const string HEAD_RANGE = "Range";
    internal const string HEAD_ERROR = "Error";
    internal const string HEAD_MXPARSER_CALL = "MxParserCall";
    internal const string HEAD_MXPARSER_SYMBOL = "MxParserSymbol";
    internal static readonly string SYMBOL_PI = "Pi";
    internal static readonly string SYMBOL_EXPONENTIAL_E = "ExponentialE";
    internal static readonly string SYMBOL_TRUE = "True";
    internal static readonly string SYMBOL_FALSE = "False";
    /// <summary>
    /// Keys recognized inside a Declare dictionary: the numeric value, and whether the declaration
    /// is a constant.
    /// </summary>
    internal static readonly string ATTRIBUTE_VALUE = "value";
    internal static readonly string ATTRIBUTE_CONSTANT = "constant";

    /// <summary>
    /// Heads and symbols of the interchange vocabulary. On export, a user name found here is
    /// wrapped as MxParserSymbol or MxParserCall so readers do not take it for the built-in.
    /// </summary>
    private static readonly HashSet<string> RESERVED = new HashSet<string>(new[] {"AGM", "About", "Abs", "AbsArg", "Add", "AddTo", "Adjoin", "AdjugateMatrix", "AiryAi", "AiryAiPrime", "AiryBi", "AiryBiPrime", "AlgebraicGenerator", "All", "Alternatives", "And", "Angle", "Annotated", "Any", "Apart", "AppellF1", "Append", "Apply", "ApplyWhole", "Approx", "ApproxEqual", "ApproxNotEqual", "ArbitraryConstant", "ArbitraryInteger", "Arc", "Arccos", "Arccot", "Arccsc", "Arcosh", "Arcoth", "Arcsch", "Arcsec", "Arcsin", "Arctan", "Arctan2", "Arg", "ArgMax", "ArgMin", "Argument", "Arsech", "Arsinh", "Artanh", "AsHsl", "AsHsv", "AsOklab", "AsOklch", "AsRgb", "AssertPresent", "Assign", "Assume", "At", "AvogadroConstant", "BarnesG", "BaseForm", "BellNumber", "BernoulliB", "BesselI", "BesselJ", "BesselK", "BesselY", "Beta", "BetaRegularized", "BigO", "BinCounts", "Binomial", "BinomialDistribution", "Block", "BoltzmannConstant", "Boole", "Break", "BuiltinFunction", "CDF", "Cancel", "CanonicalForm", "CarmichaelLambda", "CartesianProduct", "CaseFold", "CatalanConstant", "CatalanNumber", "Ceil", "CharacterFrom", "CharacteristicPolynomial", "Characters", "ChineseRemainder", "CholeskyDecomposition", "Choose", "Chop", "Chunk", "ChunkBy", "CircleContour", "CircularIntegrate", "Clamp", "ClausenCl", "Closed", "Coalesce", "CoefficientList", "Colon", "Color", "ColorContrast", "ColorDelta", "ColorFromColorspace", "ColorMix", "ColorToColorspace", "ColorToString", "Colormap", "Combinations", "Complement", "Complex", "ComplexInfinity", "ComplexNumbers", "ComplexRoots", "Composition", "Comprehension", "Condition", "Conforms", "Congruent", "Conjugate", "ConjugateTranspose", "Contains", "ContainsSequence", "ContinuationPlaceholder", "Continue", "ContinuedFraction", "ContourIntegrate", "ContrastingColor", "Correlation", "Cos", "CosIntegral", "Cosh", "CoshIntegral", "Cot", "Coth", "Count", "CountIf", "Covariance", "Cross", "Csc", "Csch", "Cycle", "D", "DMS", "DSolve", "Declare", "DeclareConformance", "DeclareProtocol", "DeclareSumType", "DeclareType", "DedekindEta", "Dedup", "DefineFunction", "Degree", "Degrees", "DeleteAt", "Delimiter", "Denominator", "Derivative", "Det", "Determinant", "Diagonal", "Dictionary", "DictionaryFrom", "Differences", "Digamma", "DigitCount", "DigitSum", "DigitsFrom", "Dimension", "DirichletBeta", "DirichletCharacter", "DirichletEta", "DirichletL", "Discriminant", "Distance", "Distribute", "Divide", "Divides", "DivisorSigma", "Divisors", "Dot", "Drop", "DropWhile", "Eigen", "Eigenvalues", "Eigenvectors", "EisensteinE", "Element", "ElementMax", "ElementMin", "ElementaryCharge", "EllipticE", "EllipticF", "EllipticK", "EllipticPi", "EmptySet", "Enclosure", "EndsWith", "Equal", "Equivalent", "Erf", "ErfInv", "Erfc", "Erfi", "Error", "ErrorCode", "EulerE", "EulerGamma", "EulerPhi", "Eulerian", "Evaluate", "EvaluateAt", "Exists", "ExistsUnique", "Exp", "Exp2", "ExpIntegralEi", "Expand", "ExpandAll", "ExponentialDistribution", "ExponentialE", "ExtendedComplexNumbers", "ExtendedGCD", "ExtendedIntegers", "ExtendedRationalNumbers", "ExtendedRealNumbers", "Factor", "FactorInteger", "Factorial", "Factorial2", "False", "Fibonacci", "Field", "Fill", "Filter", "Find", "FindFit", "FindRoot", "First", "FixedPoint", "FlatMap", "Flatten", "Floor", "Fold", "ForAll", "Fract", "FresnelC", "FresnelS", "FromContinuedFraction", "FromDigits", "Function", "GCD", "Gamma", "GammaLn", "GammaRegularized", "GamutMap", "GasConstant", "GeometricVector", "GoldenRatio", "GraphemeClusters", "GravitationalConstant", "Greater", "GreaterEqual", "GroupBy", "HadamardProduct", "Half", "HarmonicNumber", "Haversine", "Head", "Heaviside", "Histogram", "Hold", "HoldValues", "Hom", "HorizontalSpacing", "Hsl", "Hsv", "HurwitzZeta", "Hypergeometric1F1", "Hypergeometric2F1", "Hypot", "IdenticallyEqual", "Identity", "IdentityMatrix", "If", "Im", "Imaginary", "ImaginaryNumbers", "ImaginaryUnit", "Implies", "Indeterminate", "IndexOf", "IndexWhere", "IndexedSequence", "Infimum", "Input", "Insert", "IntegerDigits", "IntegerPartitions", "IntegerSqrt", "IntegerString", "Integers", "Integrate", "InterpolatingFunction", "Interpret", "InterquartileRange", "Intersection", "Interval", "Inverse", "InverseFunction", "InverseHaversine", "InvisibleOperator", "IsAbundant", "IsCenteredSquare", "IsCompatibleUnit", "IsComposite", "IsDiagonal", "IsEmpty", "IsError", "IsEven", "IsHappy", "IsMatch", "IsMissing", "IsOctahedral", "IsOdd", "IsPerfect", "IsPerfectPower", "IsPrime", "IsSame", "IsSatisfiable", "IsSquare", "IsSquareFree", "IsSquareMatrix", "IsSymmetric", "IsTautology", "IsTriangular", "Iterate", "JacobiSymbol", "JacobiTheta", "JacobianMatrix", "Join", "Julia", "Kernel", "KeyValuePair", "Keys", "KroneckerDelta", "Kurtosis", "LCM", "LUDecomposition", "LambertW", "Last", "Latex", "LatexString", "Lb", "LegendreSymbol", "Length", "LerchPhi", "Less", "LessEqual", "Lg", "Limit", "Limits", "LinearRegression", "LinearSolve", "Linspace", "List", "ListFrom", "ListJoin", "Ln", "Log", "Log10", "Log2", "LogBarnesG", "LogGamma", "LogIntegral", "Loop", "Lucas", "LucasL", "MachineEpsilon", "Mandelbrot", "Map", "Match", "MatchCase", "MatchesType", "Matrix", "MatrixMultiply", "MatrixPower", "MatrixRank", "Max", "MaxBy", "Mean", "Measurement", "Median", "MemberCall", "Min", "MinBy", "MinimalCNF", "MinimalDNF", "Missing", "Mod", "Mode", "ModularInverse", "Module", "MoebiusMu", "Most", "Mu0", "Multinomial", "MultiplicativeOrder", "Multiply", "N", "ND", "NDSolve", "NDSolveFunction", "NIntegrate", "NLimit", "NPartition", "NSolve", "NaN", "NamedArgument", "Nand", "Negate", "NegativeInfinity", "NegativeIntegers", "NegativeNumbers", "NextPrime", "NonNegativeIntegers", "NonNegativeNumbers", "NonPositiveIntegers", "NonPositiveNumbers", "Nor", "Norm", "Normal", "NormalDistribution", "Not", "NotApprox", "NotApproxEqual", "NotApproxNotEqual", "NotDivides", "NotElement", "NotEqual", "NotExists", "NotForAll", "NotGreater", "NotGreaterNotEqual", "NotLess", "NotLessNotEqual", "NotPrecedes", "NotSubset", "NotSucceeds", "NotSuperset", "NotSupersetEqual", "NotTilde", "NotTildeEqual", "NotTildeFullEqual", "Nothing", "NthPrime", "NumberFrom", "Numbers", "Numerator", "NumeratorDenominator", "NumericApproximation", "Object", "Oklab", "Oklch", "Ones", "OnesMatrix", "Open", "Optional", "Or", "Ordering", "OverParen", "PDF", "PadEnd", "PadStart", "Pair", "Parallel", "ParallelComprehension", "ParallelDomain", "ParallelLoop", "Parse", "PartialFraction", "Partition", "PartitionsP", "PartitionsQ", "Permutations", "Perpendicular", "Pi", "Pin", "Pipe", "PlanckConstant", "PlusMinus", "Pochhammer", "PointList", "PointX", "PointY", "PointZ", "PoissonDistribution", "PolyGamma", "PolyLog", "Polygon", "PolygonContour", "Polynomial", "PolynomialDegree", "PolynomialFit", "PolynomialGCD", "PolynomialQuotient", "PolynomialRemainder", "PolynomialRoots", "PopulationCovariance", "PopulationStandardDeviation", "PopulationVariance", "Position", "PositiveInfinity", "PositiveIntegers", "PositiveNumbers", "Power", "PowerMod", "PowerModList", "PowerSet", "PreDecrement", "PreIncrement", "Precedes", "Predicate", "Prime", "PrimeFactors", "PrimeImplicants", "PrimeImplicates", "PrimeNu", "PrimeNumber", "PrimeOmega", "PrimePi", "Primes", "PrimitiveRoot", "PrimitiveRootList", "Print", "Product", "ProtocolMember", "ProtocolProperty", "PseudoInverse", "QRDecomposition", "Quadrilateral", "Quantile", "Quantity", "QuantityMagnitude", "QuantityUnit", "Quartiles", "QuotientRing", "RSolve", "Radical", "Random", "RandomChoice", "RandomExpression", "RandomPrime", "RandomSample", "RandomShuffle", "Range", "RangeOf", "Rank", "Rational", "RationalNumbers", "RationalReconstruction", "Rationalize", "Re", "Real", "RealLineContour", "RealNumbers", "RectangleContour", "Reduce", "RegExp", "ReleaseHold", "Remainder", "Repeat", "ReplaceAll", "ReplaceAt", "Reshape", "Residue", "ResidueClass", "Rest", "Resultant", "Reverse", "Rgb", "Root", "RotateLeft", "RotateRight", "Round", "RowReduce", "Rule", "RuntimeError", "SVD", "Same", "Scan", "Sec", "Sech", "Second", "Segment", "Sequence", "Series", "Set", "SetFrom", "SetMinus", "Shape", "Sigma0", "Sigma1", "SigmaMinus1", "Sign", "Signature", "Simplify", "Sin", "SinIntegral", "Sinc", "Single", "SingularValues", "Sinh", "SinhIntegral", "Skewness", "Slice", "SlidingWindow", "Smoothstep", "Solve", "Sort", "SpeedOfLight", "Sphere", "Spread", "Sqrt", "Square", "StandardDeviation", "StandardGravity", "StartsWith", "StefanBoltzmannConstant", "StieltjesGamma", "Stirling", "StirlingS1", "StirlingS2", "String", "StringCompare", "StringFrom", "StringJoin", "StringMatch", "StringMatchAll", "StringRepeat", "StringReplace", "StringSplit", "Subfactorial", "Subscript", "Subset", "SubsetEqual", "Subtract", "Subtype", "Succeeds", "Sum", "Superset", "SupersetEqual", "Supremum", "Symbol", "SymmetricDifference", "Table", "Tabulate", "Tail", "Take", "TakeWhile", "Tally", "Tan", "Tanh", "Text", "Third", "Tilde", "TildeEqual", "TildeFullEqual", "Timing", "To", "ToCNF", "ToDNF", "ToLowerCase", "ToUpperCase", "Together", "Totient", "Trace", "Transpose", "Triangle", "TrigExpand", "TrigReduce", "TrigToExp", "Trigamma", "Trim", "TrimEnd", "TrimStart", "Triple", "True", "Truncate", "TruthTable", "Tuple", "TupleFrom", "Type", "TypeFrom", "Typed", "Unevaluated", "UnicodeScalars", "UniformDistribution", "Union", "Unique", "UnitConvert", "UnitDimension", "UnitSimplify", "Utf16", "Utf8", "VacuumPermittivity", "Values", "Variance", "Vector", "Which", "Wildcard", "WildcardOptionalSequence", "WildcardSequence", "WithRandomSeed", "Xor", "ZeroMatrix", "Zeros", "Zeta", "Zip", "distribution", "e", "i", "limits"});

    internal static bool reserved(string name) {
        return RESERVED.Contains(name);
    }

    /// <summary>
    /// Iterator variables and parameters cannot be named after the four built-in constants or a
    /// special-number spelling.
    /// </summary>
    internal static void checkLocalSymbol(string name, Value at) {
        if (name.Equals(SYMBOL_PI) || name.Equals(SYMBOL_EXPONENTIAL_E) || name.Equals(SYMBOL_TRUE) || name.Equals(SYMBOL_FALSE) || Tree.specialNumber(name)) throw error(NAME_COLLISION, at, STRING_RESOURCES.MATHJSON_NAME_COLLISION);
    }

    /// <summary>
    /// Heads that stand for structure or definitions rather than values. They cannot be called as
    /// user functions, and on export they force a user name to be qualified.
    /// </summary>
    internal static bool structure(string name) {
        switch (name) {
            case HEAD_BLOCK: case HEAD_RANGE: case HEAD_ERROR: case HEAD_TUPLE: case "Apply": case HEAD_DECLARE:
            case "Element": case "Program": case HEAD_DEFINE_FUNCTION: case HEAD_FUNCTION: case "Integral":
            case HEAD_DICTIONARY: case "Derivative": case HEAD_KEY_VALUE_PAIR: case HEAD_LIMITS: case "ErrorCode":
            case "List": case "Hold":
                return true;
            default:
                return false;
        }
    }
}

/// <summary>
/// Public entry points and the definition machinery. Export walks definitions into declarations in
/// dependency order. Import builds Arguments, Constants and Functions from declarations and
/// verifies each emitted body against placeholder shadows before attaching observers.
/// </summary>
internal static class Exchange {
    /// <summary>
    /// Caps definition references per analysis and observer edges per import; MAX_DEFINITIONS caps
    /// declarations, parameters and supplied definitions.
    /// </summary>
    internal static readonly int MAX_REFERENCES = 16384;
    private static readonly int MAX_DEFINITIONS = 1024;
    private static readonly MathJSON.ImportOptions STRICT = MathJSON.ImportOptions.defaults();

    internal static MathJSON.Result<string> exportExpression(Expression expression) {
        return exportModel(requireExpression(expression), false);
    }

    internal static MathJSON.Result<string> exportProgram(Expression expression) {
        return exportModel(requireExpression(expression), true);
    }

    /// <summary>
    /// Builds the expression first and registers observers only after it succeeds. Diagnostics are
    /// sorted by offset with a stable sort, so position-less ones (offset -1) come first and equal
    /// offsets keep insertion order.
    /// </summary>
    internal static MathJSON.Result<Expression> importExpression(string json, MathJSON.ImportOptions options, params PrimitiveElement[] definitions) {
        Import importer = new Import(json, options, definitions, false);
        Expression result = importer.expression();
        importer.publish();
        var diagnostics = importer.diagnostics.OrderBy(item => item.getOffset()).ToList();
        return new MathJSON.Result<Expression>(result, null, diagnostics);
    }

    /// <summary>
    /// Imports a single Declare or DefineFunction with default options; unresolved references
    /// inside a function body are allowed with warnings.
    /// </summary>
    internal static MathJSON.Result<PrimitiveElement> importDefinition(string json, params PrimitiveElement[] definitions) {
        Import importer = new Import(json, STRICT, definitions, true);
        PrimitiveElement result = importer.definition(importer.root, importer.visible, true);
        importer.publish();
        var diagnostics = importer.diagnostics.OrderBy(item => item.getOffset()).ToList();
        return new MathJSON.Result<PrimitiveElement>(result, null, diagnostics);
    }

    /// <summary>
    /// A function is analyzed without pulling in its dependencies, which are reported as external;
    /// a scalar is declared directly from its value.
    /// </summary>
    internal static MathJSON.Result<string> exportDefinition(PrimitiveElement definition) {
        requireDefinition(definition);
        Analysis analysis = new Analysis(new Budget());
        FunctionBody body = definition is Function ? analysis.function((Function) definition, 0, false) : null;
        return new MathJSON.Result<string>(Tree.write(declaration(definition, body), analysis.budget), null, analysis.diagnostics);
    }

    /// <summary>
    /// An expression export allows unresolved names and subclass references and reports every used
    /// definition as external. A program export instead collects all dependencies in post-order and
    /// writes ["Block", declarations…, expression], rejecting two declarations with the same name.
    /// </summary>
    private static MathJSON.Result<string> exportModel(Expression expression, bool program) {
        Analysis analysis = new Analysis(new Budget());
        Plan plan = analysis.plan(expression, !program);
        Tree.Node result = plan.validate(Tokens.read(expression, analysis.budget));
        Tree.Node document = result;
        if (program) {
            // reference visits dependencies before finishing a definition, so analysis.order lists
            // each definition after everything it uses.
            foreach (PrimitiveElement element in plan.used) analysis.reference(element, 0);
            List<Tree.Node> declarations = new List<Tree.Node>();
            HashSet<string> emittedNames = new HashSet<string>();
            foreach (PrimitiveElement element in analysis.order) {
                string name = definitionName(element);
                if (!emittedNames.Add(name)) throw error(NAME_COLLISION, null, STRING_RESOURCES.MATHJSON_NAME_COLLISION);
                declarations.Add(declaration(element, analysis.body(element)));
            }
            declarations.Add(result);
            document = Tree.call(Vocabulary.HEAD_BLOCK, null, declarations);
        }
        return new MathJSON.Result<string>(Tree.write(document, analysis.budget), null, analysis.diagnostics);
    }

    private static Expression requireExpression(Expression expression) {
        // Only an exact Expression is accepted; subclasses are rejected as invalid arguments.
        if (expression == null || expression.GetType() != typeof(Expression)) throw error(INVALID_ARGUMENT, null, STRING_RESOURCES.MATHJSON_INVALID_ARGUMENT);
        return expression;
    }

    internal static void requireReference(PrimitiveElement definition, bool allowSubclassReferences) {
        // RecursiveArgument is never accepted; other subclasses only when allowSubclassReferences
        // is set.
        if (definition is RecursiveArgument || !allowSubclassReferences && !isBaseDefinition(definition)) {
            throw error(UNSUPPORTED_PROGRAM, null, STRING_RESOURCES.MATHJSON_UNSUPPORTED_DEFINITION);
        }
    }

    private static bool isBaseDefinition(PrimitiveElement definition) {
        Type type = definition.GetType();
        return type == typeof(Argument) || type == typeof(Function) || type == typeof(Constant);
    }

    /// <summary>
    /// True when the definition can be written as a declaration: plain type, and for arguments a
    /// free one with an expression body, for functions a non-variadic one with an expression body.
    /// Every plain Constant qualifies.
    /// </summary>
    internal static bool declarableValue(PrimitiveElement element) {
        if (!isBaseDefinition(element)) return false;
        if (element is Argument) {
            Argument argument = (Argument) element;
            return argument.argumentType == FREE_ARGUMENT && argument.getArgumentBodyType() == BODY_EXPRESSION;
        }
        if (element is Function) {
            Function function = (Function) element;
            return !function.isVariadic && function.getFunctionBodyType() == BODY_EXPRESSION;
        }
        return true;
    }

    /// <summary>
    /// Stricter than declarableValue: a function also needs at least one parameter. Types outside
    /// Argument, Constant and Function are invalid arguments; a subclass or unsupported shape of
    /// those is UNSUPPORTED_PROGRAM.
    /// </summary>
    internal static void requireDefinition(PrimitiveElement definition) {
        if (definition == null) throw error(INVALID_ARGUMENT, null, STRING_RESOURCES.MATHJSON_INVALID_ARGUMENT);
        Type type = definition.GetType();
        if (type == typeof(Argument)) {
            Argument argument = (Argument) definition;
            if (argument.argumentType == FREE_ARGUMENT && argument.getArgumentBodyType() == BODY_EXPRESSION) return;
        } else if (type == typeof(Constant)) {
            return;
        } else if (type == typeof(Function)) {
            Function function = (Function) definition;
            if (!function.isVariadic && function.getFunctionBodyType() == BODY_EXPRESSION && function.getParametersNumber() >= 1) return;
        } else if (!(definition is Argument || definition is Constant || definition is Function)) {
            throw error(INVALID_ARGUMENT, null, STRING_RESOURCES.MATHJSON_INVALID_ARGUMENT);
        }
        throw error(UNSUPPORTED_PROGRAM, null, STRING_RESOURCES.MATHJSON_UNSUPPORTED_DEFINITION);
    }

    internal static string definitionName(PrimitiveElement definition) {
        if (definition is Argument) return ((Argument) definition).getArgumentName();
        if (definition is Constant) return ((Constant) definition).getConstantName();
        if (definition is Function) return ((Function) definition).getFunctionName();
        throw error(INVALID_ARGUMENT, null, STRING_RESOURCES.MATHJSON_INVALID_ARGUMENT);
    }

    /// <summary>
    /// Collects keyword spellings from an empty probe expression configured with the given UDF flag
    /// and Unicode mode; each configuration can give a different set.
    /// </summary>
    private static HashSet<string> builtins(bool udf, bool unicode) {
        Expression probe = new Expression("");
        probe.UDFExpression = udf;
        if (unicode) probe.enableUnicodeBuiltinKeyWordsMode(); else probe.disableUnicodeBuiltinKeyWordsMode();
        HashSet<string> result = new HashSet<string>();
        foreach (KeyWord keyWord in probe.getKeyWords()) result.Add(keyWord.wordString);
        return result;
    }

    /// <summary>
    /// The name must be valid and must not be a keyword, unless overriding built-in tokens is
    /// enabled.
    /// </summary>
    private static void checkAvailableName(string name, Value at, HashSet<string> builtins) {
        Codec.Input.checkName(name, at);
        if (builtins.Contains(name) && !mXparser.checkIfsetToOverrideBuiltinTokens()) throw error(NAME_COLLISION, at, STRING_RESOURCES.MATHJSON_NAME_COLLISION);
    }

    /// <summary>
    /// The same instance twice is accepted; two different definitions with one name are a
    /// collision.
    /// </summary>
    private static void addVisible(Dictionary<string, PrimitiveElement> visible, PrimitiveElement element) {
        string name = definitionName(element);
        PrimitiveElement existing;
        visible.TryGetValue(name, out existing);
        visible[name] = element;
        if (existing != null && existing != element) throw error(NAME_COLLISION, null, STRING_RESOURCES.MATHJSON_NAME_COLLISION);
    }

    /// <summary>
    /// Visible names of an expression: its arguments (except the given formal parameters), then its
    /// constants, then its functions, with duplicates rejected.
    /// </summary>
    private static Dictionary<string, PrimitiveElement> context(Expression expression, OrderedDictionary parameters) {
        Dictionary<string, PrimitiveElement> result = new Dictionary<string, PrimitiveElement>();
        foreach (Argument argument in expression.argumentsList) if (!parameters.Values.Cast<Argument>().Contains(argument)) addVisible(result, argument);
        foreach (Constant constant in expression.constantsList) addVisible(result, constant);
        foreach (Function function in expression.functionsList) addVisible(result, function);
        return result;
    }

    /// <summary>
    /// The first count arguments of the function's body expression are its formal parameters. Each
    /// must be a declarable free argument with a valid, non-keyword, non-constant name, and no name
    /// may repeat.
    /// </summary>
    private static OrderedDictionary formalParameters(Function function, HashSet<string> names) {
        int count = function.getParametersNumber();
        if (count > MAX_DEFINITIONS || count > function.functionExpression.argumentsList.Count) throw error(UNSUPPORTED_PROGRAM, null, STRING_RESOURCES.MATHJSON_UNSUPPORTED_DEFINITION);
        OrderedDictionary result = new OrderedDictionary();
        for (int index = 0; index < count; index++) {
            Argument parameter = function.functionExpression.argumentsList[index];
            requireDefinition(parameter);
            string name = parameter.getArgumentName();
            checkAvailableName(name, null, names);
            Vocabulary.checkLocalSymbol(name, null);
            if (result.Contains(name)) throw error(UNSUPPORTED_PROGRAM, null, STRING_RESOURCES.MATHJSON_UNSUPPORTED_DEFINITION);
            result.Add(name, parameter);
        }
        return result;
    }

    /// <summary>
    /// Applies only when the body calls its own function. A self-call inside an If condition or
    /// anywhere in an iterator is rejected; in If branches it is allowed. For example,
    /// f(n)=if(n&lt;1,1,n*f(n-1)) passes, while f(n)=if(f(n-1)&gt;0,1,0) fails.
    /// </summary>
    private static void checkRecursion(Function function, Tree.Node body, Plan plan) {
        if (!plan.usedSet.Contains(function)) return;
        Tree.Node call = recursiveCallInDetachedExpression(function, body, false);
        if (call != null) throw error(UNSUPPORTED_PROGRAM, call.at, STRING_RESOURCES.MATHJSON_UNSUPPORTED_DEFINITION);
    }

    /// <summary>
    /// Once inside a detached position, every nested call inherits it, so a self-call anywhere
    /// below is found.
    /// </summary>
    private static Tree.Node recursiveCallInDetachedExpression(Function function, Tree.Node node, bool detached) {
        if (node.kind != Tree.Kind.CALL) return null;
        if (detached && node.binding == function) return node;
        Tree.Operation operation = node.userCall ? null : Tree.operation(node.name);
        for (int index = 0; index < node.children.Count; index++) {
            bool nestedDetached = detached || operation != null && (operation.iterator() || operation == Tree.Operation.IF && index == 0);
            Tree.Node result = recursiveCallInDetachedExpression(function, node.arg(index), nestedDetached);
            if (result != null) return result;
        }
        return null;
    }

    /// <summary>
    /// A validated function body paired with its ordered formal parameters, as needed to write
    /// DefineFunction.
    /// </summary>
    private sealed class FunctionBody {
        internal readonly Tree.Node root;
        internal readonly OrderedDictionary parameters;

        internal FunctionBody(Tree.Node root, OrderedDictionary parameters) {
            this.root = root;
            this.parameters = parameters;
        }
    }

    /// <summary>
    /// Export-side dependency walk. order receives definitions in post-order, visiting detects
    /// cycles between functions, done prevents repeats, and parameterOwners ties each parameter
    /// Argument to exactly one function.
    /// </summary>
    private sealed class Analysis {
        internal readonly Budget budget;
        internal readonly List<MathJSON.Diagnostic> diagnostics = new List<MathJSON.Diagnostic>();
        internal readonly List<PrimitiveElement> order = new List<PrimitiveElement>();
        private readonly Dictionary<Function, FunctionBody> bodies = new Dictionary<Function, FunctionBody>(new IdentityComparer<Function>());
        private readonly HashSet<PrimitiveElement> visiting = new HashSet<PrimitiveElement>(new IdentityComparer<PrimitiveElement>());
        private readonly HashSet<PrimitiveElement> done = new HashSet<PrimitiveElement>(new IdentityComparer<PrimitiveElement>());
        private readonly Dictionary<Argument, Function> parameterOwners = new Dictionary<Argument, Function>(new IdentityComparer<Argument>());
        private int refs;

        internal Analysis(Budget budget) {
            this.budget = budget;
        }

        internal FunctionBody body(PrimitiveElement element) {
            FunctionBody result;
            return element is Function && bodies.TryGetValue((Function) element, out result) ? result : null;
        }

        internal Plan plan(Expression expression, bool open) {
            OrderedDictionary parameters = new OrderedDictionary();
            return new Plan(context(expression, parameters), parameters, builtins(expression.UDFExpression, expression.checkIfUnicodeBuiltinKeyWordsMode()), open, open, true, STRICT, diagnostics, budget);
        }

        /// <summary>
        /// Counts every reference against MAX_REFERENCES and checks depth, so long or deep
        /// dependency graphs stop early. A parameter of an analyzed function cannot also be
        /// declared on its own.
        /// </summary>
        internal void reference(PrimitiveElement element, int depth) {
            if (++refs > MAX_REFERENCES) throw error(RESOURCE_LIMIT, null, formatMessage(STRING_RESOURCES.MATHJSON_RESOURCE_LIMIT, MAX_REFERENCES));
            if (depth >= MAX_DEPTH) throw error(RESOURCE_LIMIT, null, formatMessage(STRING_RESOURCES.MATHJSON_RESOURCE_LIMIT, MAX_DEPTH));
            requireDefinition(element);
            if (element is Argument && parameterOwners.ContainsKey((Argument) element)) throw error(UNSUPPORTED_PROGRAM, null, STRING_RESOURCES.MATHJSON_UNSUPPORTED_DEFINITION);
            if (done.Contains(element)) return;
            if (element is Function) function((Function) element, depth, true);
            else finish(element);
        }

        /// <summary>
        /// Validates a function body in its own environment, where its own name is visible so it
        /// can recurse. Re-entering a function still being visited means a mutual cycle, which is
        /// rejected. With includeDependencies, every used definition is analyzed first and the
        /// function is then finished; otherwise used definitions are only reported as external.
        /// </summary>
        internal FunctionBody function(Function function, int depth, bool includeDependencies) {
            if (!visiting.Add(function)) throw error(UNSUPPORTED_PROGRAM, null, STRING_RESOURCES.MATHJSON_UNSUPPORTED_DEFINITION);
            Expression body = function.functionExpression;
            HashSet<string> builtins = Exchange.builtins(true, body.checkIfUnicodeBuiltinKeyWordsMode());
            checkAvailableName(function.getFunctionName(), null, builtins);
            OrderedDictionary parameters = formalParameters(function, builtins);
            Dictionary<string, PrimitiveElement> environment = context(body, parameters);
            environment[function.getFunctionName()] = function;
            foreach (Argument parameter in parameters.Values) {
                Function previous;
                parameterOwners.TryGetValue(parameter, out previous);
                parameterOwners[parameter] = function;
                // A parameter already declared on its own, owned by another function, or named
                // like a visible definition cannot be written.
                if (done.Contains(parameter) || previous != null && previous != function || environment.ContainsKey(parameter.getArgumentName())) throw error(UNSUPPORTED_PROGRAM, null, STRING_RESOURCES.MATHJSON_UNSUPPORTED_DEFINITION);
            }
            // Function bodies allow no unresolved names and no subclass references.
            Plan planner = new Plan(environment, parameters, builtins, false, false, true, STRICT, diagnostics, budget);
            Tree.Node root = planner.validate(Tokens.read(body, budget));
            checkRecursion(function, root, planner);
            FunctionBody result = new FunctionBody(root, parameters);
            if (!includeDependencies) {
                foreach (PrimitiveElement element in planner.used) if (element != function) Tree.externalWarning(diagnostics, null, definitionName(element));
                return result;
            }
            foreach (PrimitiveElement element in planner.used) if (element != function) reference(element, depth + 1);
            bodies[function] = result;
            visiting.Remove(function);
            finish(function);
            return result;
        }

        /// <summary>
        /// Marks a definition complete and appends it to the declaration order, up to
        /// MAX_DEFINITIONS.
        /// </summary>
        private void finish(PrimitiveElement element) {
            if (order.Count >= MAX_DEFINITIONS) throw error(RESOURCE_LIMIT, null, formatMessage(STRING_RESOURCES.MATHJSON_RESOURCE_LIMIT, MAX_DEFINITIONS));
            done.Add(element);
            order.Add(element);
        }
    }

/// <summary>
/// A function becomes ["DefineFunction", name, ["Function", body, p1, …]]. A scalar becomes
/// ["Declare", name, ["Dictionary", ["KeyValuePair", "value", n]]], with a "constant" True entry
/// added for constants. An argument without a defined value gets NaN, which the finite check
/// rejects.
/// </summary>
private static Tree.Node declaration(PrimitiveElement element, FunctionBody body) {
    string name = definitionName(element);
    checkAvailableName(name, null, builtins(body != null, true));
    Tree.Node variable = Tree.atom(Tree.Kind.SYMBOL, name, null);
    if (body != null) {
        List<Tree.Node> function = new List<Tree.Node>();
        function.Add(body.root);
        foreach (string parameter in body.parameters.Keys) function.Add(Tree.atom(Tree.Kind.SYMBOL, parameter, null));
        return Tree.call(Vocabulary.HEAD_DEFINE_FUNCTION, null, variable, Tree.call(Vocabulary.HEAD_FUNCTION, null, function));
    }
    double value = element is Constant ? ((Constant) element).getConstantValue() : ((Argument) element).syntaxStatusDefinition ? ((Argument) element).argumentValue : double.NaN;
    if (!finite(value)) throw error(UNSUPPORTED_NUMBER, null, STRING_RESOURCES.MATHJSON_UNSUPPORTED_NUMBER);
    Tree.Node valueEntry = Tree.call(Vocabulary.HEAD_KEY_VALUE_PAIR, null, Tree.atom(Tree.Kind.SYMBOL, Vocabulary.ATTRIBUTE_VALUE, null), Tree.number(value, null));
    Tree.Node attributes = element is Constant ? Tree.call(Vocabulary.HEAD_DICTIONARY, null, valueEntry, Tree.call(Vocabulary.HEAD_KEY_VALUE_PAIR, null, Tree.atom(Tree.Kind.SYMBOL, Vocabulary.ATTRIBUTE_CONSTANT, null), Tree.atom(Tree.Kind.SYMBOL, Vocabulary.SYMBOL_TRUE, null))) : Tree.call(Vocabulary.HEAD_DICTIONARY, null, valueEntry);
    return Tree.call(Vocabulary.HEAD_DECLARE, null, variable, attributes);
}

    /// <summary>
    /// For expression import, a non-empty Block's last child is the body and must be neither a
    /// declaration nor a Block. For definition import, the root must be Declare or DefineFunction.
    /// An empty Block, or a Block nested in either position, is INVALID_ROOT.
    /// </summary>
    private static void checkRoot(Tree.Node node, bool definitionOnly) {
        if (!definitionOnly && node.call(Vocabulary.HEAD_BLOCK) && node.children.Count != 0) node = node.arg(node.children.Count - 1);
        if ((node.call(Vocabulary.HEAD_DECLARE) || node.call(Vocabulary.HEAD_DEFINE_FUNCTION)) != definitionOnly || node.call(Vocabulary.HEAD_BLOCK)) throw error(INVALID_ROOT, node.at, STRING_RESOURCES.MATHJSON_INVALID_SHAPE);
    }

    /// <summary>
    /// Fixed lexer modes for every expression import creates, so emitted text is verified under the
    /// same modes it will later be read with.
    /// </summary>
    private static Expression configured(Expression expression) {
        expression.disableImpliedMultiplicationMode();
        expression.disableAttemptToFixExpStrMode();
        expression.enableUnicodeBuiltinKeyWordsMode();
        return expression;
    }

    private static void add(Expression expression, PrimitiveElement element) {
        if (element is Argument) expression.argumentsList.Add((Argument) element);
        else if (element is Constant) expression.constantsList.Add((Constant) element);
        else expression.functionsList.Add((Function) element);
    }

    /// <summary>
    /// A pending registration of body as a related expression of definition; publish performs it
    /// and rollback undoes it.
    /// </summary>
    private sealed class Edge {
        internal readonly Expression body;
        internal readonly PrimitiveElement definition;

        internal Edge(Expression body, PrimitiveElement definition) {
            this.body = body;
            this.definition = definition;
        }

        internal void registerObserver() {
            if (definition is Argument) ((Argument) definition).addRelatedExpression(body);
            else if (definition is Constant) ((Constant) definition).addRelatedExpression(body);
            else ((Function) definition).addRelatedExpression(body);
        }

        internal void rollback() {
            if (definition is Argument) ((Argument) definition).removeRelatedExpression(body);
            else if (definition is Constant) ((Constant) definition).removeRelatedExpression(body);
            else ((Function) definition).removeRelatedExpression(body);
        }
    }

    /// <summary>
    /// State for one import: the lifted root, visible definitions by name, a shadow for each real
    /// definition used during verification, and the observer edges to publish once everything
    /// succeeds.
    /// </summary>
    private sealed class Import {
        internal readonly MathJSON.ImportOptions options;
        internal readonly Tree.Node root;
        internal readonly Budget budget = new Budget();
        internal readonly List<MathJSON.Diagnostic> diagnostics = new List<MathJSON.Diagnostic>();
        internal readonly Dictionary<string, PrimitiveElement> visible = new Dictionary<string, PrimitiveElement>();
        /// <summary>
        /// Keyword sets for top-level expressions and for function bodies, both in Unicode mode to
        /// match configured.
        /// </summary>
        internal readonly HashSet<string> rootBuiltins = builtins(false, true);
        internal readonly HashSet<string> udfBuiltins = builtins(true, true);
        /// <summary>
        /// Maps each real definition to its placeholder, by identity. Plan.same uses it to check
        /// that the reparsed text binds the placeholder in place of the original.
        /// </summary>
        internal readonly Dictionary<PrimitiveElement, PrimitiveElement> shadows = new Dictionary<PrimitiveElement, PrimitiveElement>(new IdentityComparer<PrimitiveElement>());
        internal readonly List<Edge> edges = new List<Edge>();

        internal Import(string json, MathJSON.ImportOptions options, PrimitiveElement[] definitions, bool definitionOnly) {
            if (options == null || definitions == null) throw error(INVALID_ARGUMENT, null, STRING_RESOURCES.MATHJSON_INVALID_ARGUMENT);
            if (definitions.Length > MAX_DEFINITIONS) throw error(RESOURCE_LIMIT, null, formatMessage(STRING_RESOURCES.MATHJSON_RESOURCE_LIMIT, MAX_DEFINITIONS));
            this.options = options;
            root = new Codec.Input(budget).read(json);
            if (root.call(Vocabulary.HEAD_ERROR)) throw error("INPUT_ERROR", root.at, STRING_RESOURCES.MATHJSON_INPUT_ERROR_NODE);
            checkRoot(root, definitionOnly);
            foreach (PrimitiveElement definition in definitions) {
                // Items of other types are skipped. Two different definitions with one name leave
                // a null entry, which fails only if that name is used.
                if (!(definition is Argument || definition is Constant || definition is Function)) continue;
                string name = definitionName(definition);
                PrimitiveElement previous;
                if (!visible.TryGetValue(name, out previous)) visible.Add(name, definition);
                else if (previous != definition) visible[name] = null;
            }
        }

        /// <summary>
        /// Builds the returned Expression. Block declarations become definitions visible to later
        /// declarations and to the body. The body is validated with unresolved names allowed only
        /// when there are no declarations. Real definitions are attached to control and
        /// placeholders to a separate verification expression, and only text that verifies against
        /// the placeholders becomes control's expression string.
        /// </summary>
        internal Expression expression() {
            bool declared = root.call(Vocabulary.HEAD_BLOCK);
            Tree.Node body = root;
            List<PrimitiveElement> declarations = new List<PrimitiveElement>();
            if (declared) {
                if (visible.Count + root.children.Count - 1 > MAX_DEFINITIONS) throw error(RESOURCE_LIMIT, root.at, formatMessage(STRING_RESOURCES.MATHJSON_RESOURCE_LIMIT, MAX_DEFINITIONS));
                for (int index = 0; index + 1 < root.children.Count; index++) {
                    PrimitiveElement element = definition(root.arg(index), visible, false);
                    // definition() already rejected names present in visible, null entries
                    // included, so this Add never meets a duplicate.
                    visible.Add(definitionName(element), element);
                    declarations.Add(element);
                }
                body = root.arg(root.children.Count - 1);
            }
            Plan planner = new Plan(visible, new OrderedDictionary(), rootBuiltins, !declared, !declared, false, options, diagnostics, budget);
            Tree.Node plan = planner.validate(body);
            // control is returned to the caller; shadowExpression holds placeholders only and is
            // used solely to re-lex the emitted text.
            Expression control = configured(new Expression(""));
            Expression shadowExpression = configured(new Expression(""));
            List<PrimitiveElement> connected = new List<PrimitiveElement>(declarations);
            HashSet<PrimitiveElement> unique = new HashSet<PrimitiveElement>(declarations, new IdentityComparer<PrimitiveElement>());
            // Declarations come first, then other used definitions in first-use order, each once
            // by identity.
            foreach (PrimitiveElement used in planner.used) if (unique.Add(used)) connected.Add(used);
            foreach (PrimitiveElement used in connected) {
                planner.checkIteratorBinding(used);
                connect(control, used);
                add(shadowExpression, shadow(used));
            }
            string expression = emitChecked(plan, shadowExpression, planner.hasOpenReferences());
            control.setExpressionString(expression);
            return control;
        }

        /// <summary>
        /// Reads one Declare or DefineFunction with exactly two children. The target must be a
        /// symbol whose name passes the keyword check for its kind and is not already visible.
        /// </summary>
        internal PrimitiveElement definition(Tree.Node node, Dictionary<string, PrimitiveElement> environment, bool allowOpen) {
            checkRoot(node, true);
            Codec.Input.checkArity(node, 2);
            Tree.Node target = node.arg(0);
            if (target.kind != Tree.Kind.SYMBOL) throw error(INVALID_SHAPE, target.at, STRING_RESOURCES.MATHJSON_INVALID_SHAPE);
            checkAvailableName(target.name, target.at, node.call(Vocabulary.HEAD_DEFINE_FUNCTION) ? udfBuiltins : rootBuiltins);
            if (environment.ContainsKey(target.name)) throw error(NAME_COLLISION, target.at, STRING_RESOURCES.MATHJSON_NAME_COLLISION);
            return node.call(Vocabulary.HEAD_DEFINE_FUNCTION) ? functionDefinition(target.name, node.arg(1), environment, allowOpen) : scalarDefinition(target.name, node.arg(1));
        }

        /// <summary>
        /// Reads a Dictionary of KeyValuePair or Tuple entries with string or symbol keys. "value"
        /// must appear exactly once with a number; "constant" may appear once as True or False;
        /// anything else, repeats included, is INVALID_SHAPE. constant True gives a Constant,
        /// otherwise an Argument. Negative zero is kept.
        /// </summary>
        private PrimitiveElement scalarDefinition(string name, Tree.Node dictionary) {
            if (!dictionary.call(Vocabulary.HEAD_DICTIONARY)) throw error(INVALID_SHAPE, dictionary.at, STRING_RESOURCES.MATHJSON_INVALID_SHAPE);
            Tree.Node value = null;
            Tree.Node constant = null;
            foreach (Tree.Node entry in dictionary.children) {
                if (!(entry.call(Vocabulary.HEAD_KEY_VALUE_PAIR) || entry.call(Vocabulary.HEAD_TUPLE)) || entry.children.Count != 2) throw error(INVALID_SHAPE, entry.at, STRING_RESOURCES.MATHJSON_INVALID_SHAPE);
                Tree.Node key = entry.arg(0);
                Tree.Node item = entry.arg(1);
                if (key.kind != Tree.Kind.STRING && key.kind != Tree.Kind.SYMBOL) throw error(INVALID_SHAPE, key.at, STRING_RESOURCES.MATHJSON_INVALID_SHAPE);
                if (key.name.Equals(Vocabulary.ATTRIBUTE_VALUE) && value == null && item.kind == Tree.Kind.NUMBER) value = item;
                else if (key.name.Equals(Vocabulary.ATTRIBUTE_CONSTANT) && constant == null && (item.symbol(Vocabulary.SYMBOL_TRUE) || item.symbol(Vocabulary.SYMBOL_FALSE))) constant = item;
                else throw error(INVALID_SHAPE, entry.at, STRING_RESOURCES.MATHJSON_INVALID_SHAPE);
            }
            if (value == null) throw error(INVALID_SHAPE, dictionary.at, STRING_RESOURCES.MATHJSON_INVALID_SHAPE);
            value = Tree.resolveNumber(value, budget, false);
            return constant != null && constant.symbol(Vocabulary.SYMBOL_TRUE) ? (PrimitiveElement) new Constant(name, value.number) : new Argument(name, value.number);
        }

        /// <summary>
        /// Reads ["Function", body, p1, …] with at least one parameter. Each parameter must be a
        /// unique, valid, non-keyword symbol different from the function's name. The body is
        /// validated against a shell Function, visible to itself for recursion, and the shell's own
        /// arguments stand in for the parameters. Used definitions are attached to the shell body,
        /// and the emitted text is verified against a parallel shadow function before it is set.
        /// </summary>
        private Function functionDefinition(string name, Tree.Node node, Dictionary<string, PrimitiveElement> environment, bool allowOpen) {
            if (!node.call(Vocabulary.HEAD_FUNCTION) || node.children.Count < 2) throw error(INVALID_SHAPE, node.at, STRING_RESOURCES.MATHJSON_INVALID_SHAPE);
            // children holds the body plus the parameters, hence the +1.
            if (node.children.Count > MAX_DEFINITIONS + 1) throw error(RESOURCE_LIMIT, node.at, formatMessage(STRING_RESOURCES.MATHJSON_RESOURCE_LIMIT, MAX_DEFINITIONS));
            HashSet<string> seen = new HashSet<string>();
            List<string> names = new List<string>();
            for (int index = 1; index < node.children.Count; index++) {
                Tree.Node parameter = node.arg(index);
                if (parameter.kind != Tree.Kind.SYMBOL) throw error(INVALID_SHAPE, parameter.at, STRING_RESOURCES.MATHJSON_INVALID_SHAPE);
                checkAvailableName(parameter.name, parameter.at, udfBuiltins);
                Vocabulary.checkLocalSymbol(parameter.name, parameter.at);
                if (parameter.name.Equals(name) || !seen.Add(parameter.name)) throw error(NAME_COLLISION, parameter.at, STRING_RESOURCES.MATHJSON_NAME_COLLISION);
                names.Add(parameter.name);
            }
            string[] parameters = names.ToArray();
            Function shell = new Function(name, "0", parameters);
            Dictionary<string, PrimitiveElement> environmentShell = new Dictionary<string, PrimitiveElement>(environment);
            environmentShell.Add(name, shell);
            OrderedDictionary placeholders = new OrderedDictionary();
            // Parameters are bound to the shell's own Argument objects, so those are what
            // re-lexing the shell body should find.
            for (int index = 0; index < parameters.Length; index++) placeholders[parameters[index]] = shell.functionExpression.argumentsList[index];
            Plan planner = new Plan(environmentShell, placeholders, udfBuiltins, allowOpen, false, false, options, diagnostics, budget);
            Tree.Node body = planner.validate(node.arg(0));
            checkRecursion(shell, body, planner);
            Expression shellBody = configured(shell.functionExpression);
            Function shadowFunction = new Function(name, "0", parameters);
            Expression shadowBody = configured(shadowFunction.functionExpression);
            shadows[shell] = shadowFunction;
            // Pre-seeds shadows for the shell and its parameters, so verification maps them to the
            // shadow function's objects rather than creating new placeholders.
            for (int index = 0; index < parameters.Length; index++) shadows[shellBody.argumentsList[index]] = shadowBody.argumentsList[index];
            // The function's own name may not be an iterator variable in its body.
            planner.checkIteratorBinding(shell);
            foreach (PrimitiveElement element in planner.used) if (element != shell) {
                planner.checkIteratorBinding(element);
                connect(shellBody, element);
                add(shadowBody, shadow(element));
            }
            shellBody.setExpressionString(emitChecked(body, shadowBody, planner.hasOpenReferences()));
            return shell;
        }

        /// <summary>
        /// Returns the cached placeholder for a definition, or creates one with the same name and
        /// shape: a variadic function, a function with the same parameter count, or a constant or
        /// argument with value 0. Caching keeps one placeholder per original, which Plan.same
        /// relies on.
        /// </summary>
        private PrimitiveElement shadow(PrimitiveElement element) {
            PrimitiveElement result;
            if (shadows.TryGetValue(element, out result)) return result;
            if (element is Function) {
                Function function = (Function) element;
                if (function.isVariadic) {
                    result = new Function(function.getFunctionName() + "(...)=0", new PrimitiveElement[0]);
                } else {
                    Function udf = new Function(function.getFunctionName(), "0", new string[0]);
                    udf.setParametersNumber(function.getParametersNumber());
                    result = udf;
                }
            } else {
                result = element is Constant ? (PrimitiveElement) new Constant(definitionName(element), 0) : new Argument(definitionName(element), 0);
            }
            shadows[element] = result;
            return result;
        }

        /// <summary>
        /// Chooses spellings, emits the text, lexes and reduces it back with the placeholder
        /// definitions, and requires the result to equal the plan through shadows. Failures other
        /// than resource limits become EMISSION_MISMATCH. A full syntax check runs only when
        /// nothing is left unresolved, since unresolved names would fail it.
        /// </summary>
        private string emitChecked(Tree.Node plan, Expression shadowExpression, bool open) {
            Dictionary<string, KeyWord> keywords = new Dictionary<string, KeyWord>();
            // The first keyword for each spelling wins.
            foreach (KeyWord keyWord in shadowExpression.getKeyWords()) if (!keywords.ContainsKey(keyWord.wordString)) keywords.Add(keyWord.wordString, keyWord);
            // Any user call, bound name or unresolved reference switches emission to fully
            // parenthesized operands.
            bool preserveGroups = bindSpellings(plan, keywords) || open;
            string expression = Plan.emit(plan, budget, preserveGroups);
            shadowExpression.setExpressionString(expression);
            Tree.Node actual;
            try {
                actual = Tokens.read(shadowExpression, budget);
            } catch (ConversionFailure error) {
                if (error.diagnostic.getCode().Equals(RESOURCE_LIMIT)) throw;
                throw Codec.error(EMISSION_MISMATCH, plan.at, STRING_RESOURCES.MATHJSON_EMISSION_MISMATCH);
            }
            if (!Plan.same(plan, actual, shadows)) throw error(EMISSION_MISMATCH, plan.at, STRING_RESOURCES.MATHJSON_EMISSION_MISMATCH);
            if (!open && !shadowExpression.checkSyntax()) throw error(EMISSION_MISMATCH, plan.at, shadowExpression.getErrorMessage());
            return expression;
        }

        /// <summary>
        /// Sets the calculator spelling on built-in operations and on the four built-in constants
        /// throughout the tree. Negate borrows Subtract's token. Returns true when the subtree
        /// contains a user call or a bound name.
        /// </summary>
        private bool bindSpellings(Tree.Node node, Dictionary<string, KeyWord> keywords) {
            Tree.Operation operation = node.kind == Tree.Kind.CALL && !node.userCall ? Tree.operation(node.name) : null;
            if (operation == Tree.Operation.NEGATE) operation = Tree.Operation.SUBTRACT;
            if (operation != null) node.spelling = spelling(node, keywords, operation.source, operation.type, operation.id);
            if (node.builtin && node.symbol(Vocabulary.SYMBOL_PI)) node.spelling = spelling(node, keywords, "pi", TYPE_CONSTANT_VALUE, PI_ID);
            if (node.builtin && node.symbol(Vocabulary.SYMBOL_EXPONENTIAL_E)) node.spelling = spelling(node, keywords, "e", TYPE_CONSTANT_VALUE, E_ID);
            if (node.builtin && node.symbol(Vocabulary.SYMBOL_TRUE)) node.spelling = spelling(node, keywords, "[true]", TYPE_CONSTANT_VALUE, TRUE_ID);
            if (node.builtin && node.symbol(Vocabulary.SYMBOL_FALSE)) node.spelling = spelling(node, keywords, "[false]", TYPE_CONSTANT_VALUE, FALSE_ID);
            bool preserve = node.userCall || node.binding != null;
            foreach (Tree.Node argument in node.children) preserve |= bindSpellings(argument, keywords);
            return preserve;
        }

        /// <summary>
        /// Prefers the default spelling when the keyword table maps it to the same type and id.
        /// Otherwise it takes any keyword with that type and id matching the native name pattern,
        /// where constants may also appear in square brackets; operators and relations have no
        /// alternative. If none is found, the built-in cannot be written in this configuration.
        /// </summary>
        private string spelling(Tree.Node at, Dictionary<string, KeyWord> keywords, string source, int type, int id) {
            KeyWord preferred;
            keywords.TryGetValue(source, out preferred);
            if (preferred != null && preferred.wordTypeId == type && preferred.wordId == id) return source;
            string pattern;
            switch (type) {
                case TYPE_OPERATOR:
                case TYPE_BINARY_RELATION:
                    pattern = null;
                    break;
                case TYPE_CONSTANT_VALUE:
                    pattern = "(" + NATIVE_NAME_PATTERN + "|\\[" + NATIVE_NAME_PATTERN + "\\])";
                    break;
                default:
                    pattern = NATIVE_NAME_PATTERN;
                    break;
            }
            if (pattern != null) foreach (KeyWord keyWord in keywords.Values) if (keyWord.wordTypeId == type && keyWord.wordId == id && Regex.IsMatch(keyWord.wordString, "\\A(?:" + pattern + ")\\z")) return keyWord.wordString;
            throw error("BUILTIN_UNAVAILABLE", at.at, formatMessage(STRING_RESOURCES.MATHJSON_BUILTIN_SPELLING_UNAVAILABLE, source));
        }

        /// <summary>
        /// Attaches a definition to an expression and records the edge for publish, up to
        /// MAX_REFERENCES edges.
        /// </summary>
        private void connect(Expression expression, PrimitiveElement element) {
            if (edges.Count >= MAX_REFERENCES) throw error(RESOURCE_LIMIT, null, formatMessage(STRING_RESOURCES.MATHJSON_RESOURCE_LIMIT, MAX_REFERENCES));
            add(expression, element);
            edges.Add(new Edge(expression, element));
        }

        /// <summary>
        /// Registers every edge in order. If one fails, the ones already registered are removed in
        /// reverse order and the exception is rethrown, so a failed publish leaves no observers
        /// behind.
        /// </summary>
        internal void publish() {
            int completed = 0;
            try {
                foreach (Edge edge in edges) {
                    edge.registerObserver();
                    completed++;
                }
            } catch (Exception) {
                for (int index = completed - 1; index >= 0; index--) edges[index].rollback();
                throw;
            }
        }
    }
}
}
}
