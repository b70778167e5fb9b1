/*
 * English texts of every user-facing message and help label of the library: LaTeX and MathJSON
 * conversion diagnostics, syntax-check and calculation messages, evaluation limits, calculation
 * steps, serialization and file-path problems, then the help captions and descriptions of the
 * operators, functions, constants and units. Each text is a public, writable instance field, so a
 * language subclass (StringResourcesKorean) replaces it in its constructor; StringModel holds the
 * active object. `{0}` slots are filled by the caller in .NET composite-format style.
 */
namespace org.mariuszgromada.math.mxparser {
    /// <summary>
    /// The English (default) string resources; subclasses assign other languages' texts.
    /// </summary>
    public class StringResources {
        /// <summary>Name of the language of these texts.</summary>
        public string USER_LANGUAGE = "English";

        // LaTeX conversion
        public string LATEX_INVALID_ARGUMENT = "Invalid LaTeX conversion argument";
        /// <summary>
        /// StringModel.setLanguageKorean and setLanguageEnglish assign a new object instead of
        /// changing fields. A reference taken earlier from getStringResources therefore keeps the
        /// old texts, while reading StringModel.STRING_RESOURCES at each use picks up the switch.
        /// </summary>
        public string LATEX_RESOURCE_LIMIT = "LaTeX conversion resource limit exceeded";
        /// <summary>
        /// Field initializers like these run before any constructor body. A StringResourcesKorean
        /// object therefore first receives every English text, and its constructor then overwrites
        /// them. Any field that constructor does not assign stays in English.
        /// </summary>
        public string LATEX_INVALID_MXPARSER_SOURCE = "Invalid parser expression for LaTeX export";
        /// <summary>
        /// Each StringResources object holds its own copy of these fields. Assigning
        /// STRING_RESOURCES.LATEX_INVALID_SYNTAX changes only the active object, and a later
        /// setLanguage call drops that edit because it installs a fresh instance.
        /// </summary>
        public string LATEX_INVALID_SYNTAX = "Invalid LaTeX syntax";
        public string LATEX_UNSUPPORTED_NOTATION = "Unsupported LaTeX notation";
        /// <summary>
        /// None of the LaTeX texts has a {0} slot. If such a text is still passed through
        /// String.Format, a literal brace in a translation has to be doubled ({{ or }}), or the
        /// call throws FormatException.
        /// </summary>
        public string LATEX_AMBIGUOUS_NOTATION = "Ambiguous LaTeX notation";

        // MathJSON conversion ({0} slots must stay)
        public string MATHJSON_INVALID_ARGUMENT = "Invalid MathJSON conversion argument";
        /// <summary>
        /// As worded, this text is about input that is not JSON at all. The next one is about
        /// well-formed JSON whose layout does not fit MathJSON.
        /// </summary>
        public string MATHJSON_INVALID_JSON = "Invalid JSON syntax";
        public string MATHJSON_INVALID_SHAPE = "Invalid MathJSON structure";
        /// <summary>
        /// This is a full sentence with no slot: it reports the kind of root node, not a name.
        /// </summary>
        public string MATHJSON_INPUT_ERROR_NODE = "The root of the MathJSON input is an Error node";
        /// <summary>
        /// Composite formatting puts the first argument in place of {0}, so formatting with x1
        /// gives "Invalid MathJSON name: x1". A translation must keep the {0} token exactly.
        /// Dropping it loses the name without an error, and writing {1} with only one argument
        /// makes String.Format throw FormatException.
        /// </summary>
        public string MATHJSON_INVALID_NAME = "Invalid MathJSON name: {0}";
        public string MATHJSON_NAME_COLLISION = "Name collision in MathJSON conversion";
        /// <summary>
        /// With the argument f this reads "No definition for: f". The slot follows a colon and a
        /// space, the same spacing as StringInvariant.COLON_SPACE.
        /// </summary>
        public string MATHJSON_UNRESOLVED_REFERENCE = "No definition for: {0}";
        /// <summary>
        /// As in the neighbouring texts, {0} comes last, so the formatted value ends the sentence:
        /// with g it reads "...external definition: g".
        /// </summary>
        public string MATHJSON_EXTERNAL_DEFINITION = "The expression requires an external definition: {0}";
        public string MATHJSON_MXPARSER_EXTENSION = "Parser-specific operation or reference: {0}";
        /// <summary>
        /// Here the slot opens the sentence: formatting with max gives "max has a wrong number of
        /// arguments". A translation may move {0} to wherever its grammar needs it.
        /// </summary>
        public string MATHJSON_WRONG_ARGUMENT_COUNT = "{0} has a wrong number of arguments";
        public string MATHJSON_UNSUPPORTED_CONSTRUCT = "Unsupported MathJSON construct";
        public string MATHJSON_UNSUPPORTED_NUMBER = "Number not supported in MathJSON conversion";
        public string MATHJSON_UNSUPPORTED_DEFINITION = "Definition or binding not supported in MathJSON conversion";
        /// <summary>
        /// This is one of six MathJSON texts in this group with a {0} slot. Every language subclass
        /// has to keep exactly one {0} in each of them.
        /// </summary>
        public string MATHJSON_BUILTIN_SPELLING_UNAVAILABLE = "The spelling of a built-in element is unavailable: {0}";
        public string MATHJSON_INVALID_MXPARSER_SOURCE = "Invalid parser expression";
        public string MATHJSON_EMISSION_MISMATCH = "MathJSON conversion cannot preserve the original expression";
        /// <summary>
        /// The slot sits inside parentheses, so formatting with 5 gives "MathJSON conversion limit
        /// exceeded (5)".
        /// </summary>
        public string MATHJSON_RESOURCE_LIMIT = "MathJSON conversion limit exceeded ({0})";
        /// <summary>
        /// Unlike most texts in this group, this one has no "Invalid" or "Unsupported" wording and
        /// names the unit, metres, that the quantity is converted to.
        /// </summary>
        public string MATHJSON_UNIT_PROJECTED_TO_SCALAR = "Physical quantity converted to metres";

        // Syntax-check status
        public string STARTING_SYNTAX_CHECK = "Starting syntax check...";
        /// <summary>
        /// This group is made of whole sentences that start with a capital and end with a period
        /// (or an ellipsis for the two starting texts), unlike the captions further down.
        /// </summary>
        public string NO_ERRORS_DETECTED = "No errors detected.";
        /// <summary>
        /// There is one NO_ERRORS_DETECTED_IN_* text for each kind of user definition that derives
        /// from PrimitiveElement: argument, recursive argument, function and constant.
        /// </summary>
        public string NO_ERRORS_DETECTED_IN_ARGUMENT_DEFINITION = "No errors detected in argument definition.";
        /// <summary>
        /// RecursiveArgument derives from Argument but has its own text here, so a report can tell
        /// a recursive argument apart from a plain one.
        /// </summary>
        public string NO_ERRORS_DETECTED_IN_RECURSIVE_ARGUMENT_DEFINITION = "No errors detected in recursive argument definition.";
        public string NO_ERRORS_DETECTED_IN_FUNCTION_DEFINITION = "No errors detected in function definition.";
        public string NO_ERRORS_DETECTED_IN_CONSTANT_DEFINITION = "No errors detected in constant definition.";
        /// <summary>
        /// LEXICAL_ERROR_HAS_BEEN_FOUND and ERRORS_HAVE_BEEN_FOUND are separate fields, so a
        /// lexical failure and other errors can be worded differently in each language.
        /// </summary>
        public string LEXICAL_ERROR_HAS_BEEN_FOUND = "A lexical error has been found.";
        public string ERRORS_HAVE_BEEN_FOUND = "Errors have been found.";
        /// <summary>
        /// ALREADY_CHECKED_NO_ERRORS and SYNTAX_STATUS_UNKNOWN describe two states apart from a
        /// fresh check. Each keeps its own sentence so a translation can tell them apart.
        /// </summary>
        public string ALREADY_CHECKED_NO_ERRORS = "Syntax already checked - no errors.";
        public string SYNTAX_STATUS_UNKNOWN = "Syntax status unknown.";
        public string PROBLEM_WITH_EXPRESSION_SYNTAX = "Problem with expression syntax.";

        // Syntax-error fragments and messages
        public string ENCOUNTERED = "Encountered";
        /// <summary>
        /// ENCOUNTERED, AT_INDEX, WAS_EXPECTING and WAS_EXPECTING_ONE_OF are sentence pieces. All
        /// but the first start in lower case and none ends with a period, so translations keep them
        /// as fragments.
        /// </summary>
        public string AT_INDEX = "at index";
        public string WAS_EXPECTING = "was expecting";
        public string WAS_EXPECTING_ONE_OF = "was expecting one of";
        /// <summary>
        /// Both this text and the next ask the user to report a parser error. They cover unexpected
        /// failures rather than ordinary syntax errors in the expression.
        /// </summary>
        public string UNEXPECTED_EXCEPTION_WAS_ENCOUNTERED = "An unexpected exception was encountered. Probably a parser error - please report it.";
        public string UNEXPECTED_TOKEN_MANAGER_ERROR_WAS_ENCOUNTERED = "An unexpected error was encountered in the lexical analyzer. Probably a parser error - please report it.";
        /// <summary>
        /// EXPRESSION_STRING_IS_EMPTY and EXPRESSION_DOES_NOT_CONTAIN_ANY_TOKENS are separate
        /// fields, so the two situations can be worded differently in each language.
        /// </summary>
        public string EXPRESSION_STRING_IS_EMPTY = "The expression string is empty.";
        public string EXPRESSION_DOES_NOT_CONTAIN_ANY_TOKENS = "The expression does not contain any tokens.";
        /// <summary>
        /// This text refers to user-defined elements and to an option that overrides built-in
        /// tokens, so a translation keeps both ideas.
        /// </summary>
        public string DUPLICATED_KEYWORD = "A duplicated keyword was found. Check your user-defined elements. The option to override built-in tokens can be used.";
        /// <summary>
        /// ELEMENT, ERROR, EXCEPTION and TOKEN are single capitalised words with no period. INDEX,
        /// a few lines down, is lower case like AT_INDEX. They read as labels, not sentences.
        /// </summary>
        public string ELEMENT = "Element";
        public string ERROR = "Error";
        public string EXCEPTION = "Exception";
        public string TOKEN = "Token";
        public string INDEX = "index";
        public string INVALID_TOKEN = "Invalid token.";
        /// <summary>
        /// The text equals INVALID_TOKEN, one space, then
        /// MULTIPLICATION_OPERATOR_MISSING_TRY_IMPLIED_MULTIPLICATION_MODE. These are three
        /// independent fields, so a translation that changes one leaves the other two unchanged.
        /// </summary>
        public string INVALID_TOKEN_POSSIBLY_MISSING_MULTIPLICATION_OPERATOR = "Invalid token. Possibly a missing multiplication operator - try the implied multiplication mode.";
        public string EXPRESSION_TOKENS = "Expression tokens";
        /// <summary>
        /// Unlike its neighbours, this text has no final period.
        /// </summary>
        public string NULL_TOKENS_LIST = "The tokens list is null";
        /// <summary>
        /// This text and the next say that a definition with an extended body is assumed to have no
        /// errors. One wording is for functions, the other for arguments.
        /// </summary>
        public string FUNCTION_WITH_EXTENDED_BODY_NO_ERRORS = "User-defined function with an extended body - no errors assumed.";
        public string ARGUMENT_WITH_EXTENDED_BODY_NO_ERRORS = "User-defined argument with an extended body - no errors assumed.";
        /// <summary>
        /// These three null-input texts name the extension, the string and the elements separately,
        /// so each message says which input was null.
        /// </summary>
        public string PROVIDED_EXTENSION_IS_NULL = "The provided extension is null.";
        public string PROVIDED_STRING_IS_NULL = "The provided string is null.";
        public string PROVIDED_ELEMENTS_ARE_NULL = "The provided elements are null.";
        /// <summary>
        /// This is the same advice that follows "Invalid token." in
        /// INVALID_TOKEN_POSSIBLY_MISSING_MULTIPLICATION_OPERATOR, kept as a standalone sentence.
        /// </summary>
        public string MULTIPLICATION_OPERATOR_MISSING_TRY_IMPLIED_MULTIPLICATION_MODE = "Possibly a missing multiplication operator - try the implied multiplication mode.";

        // Syntax check of user definitions
        public string STARTING_SYNTAX_CHECK_DEPENDENT_ARGUMENT = "Starting syntax check of the user-defined dependent argument.";
        /// <summary>
        /// There is one starting text for each checked definition kind. The variadic function has
        /// its own text apart from the ordinary user-defined function.
        /// </summary>
        public string STARTING_SYNTAX_CHECK_RECURSIVE_ARGUMENT = "Starting syntax check of the user-defined recursive argument.";
        public string STARTING_SYNTAX_CHECK_USER_DEFINED_FUNCTION = "Starting syntax check of the user-defined function.";
        public string STARTING_SYNTAX_CHECK_VARIADIC_USER_DEFINED_FUNCTION = "Starting syntax check of the variadic user-defined function.";
        public string ARGUMENT_WAS_EXPECTED = "A user-defined argument was expected.";
        /// <summary>
        /// The RecursiveArgument constructor adds exactly one index argument to its body's argument
        /// list. That matches this text's "one parameter" for a call such as a(n).
        /// </summary>
        public string RECURSIVE_ARGUMENT_EXPECTING_1_PARAMETER = "A user-defined recursive argument expects one parameter.";
        /// <summary>
        /// This text names a user-defined function. The next is the general wording for function
        /// parameters.
        /// </summary>
        public string INCORRECT_NUMBER_OF_PARAMETERS_IN_USER_DEFINED_FUNCTION = "Incorrect number of parameters in the user-defined function.";
        public string INCORRECT_NUMBER_OF_FUNCTION_PARAMETERS = "Incorrect number of function parameters.";
        /// <summary>
        /// EXPECTED and PROVIDED are bare words with no period and different capitalisation. A
        /// translation keeps them as words rather than sentences.
        /// </summary>
        public string EXPECTED = "Expected";
        public string PROVIDED = "provided";
        /// <summary>
        /// Zero arguments is the case this text reports, since it asks for at least one.
        /// </summary>
        public string USER_DEFINED_FUNCTION_EXPECTING_AT_LEAST_ONE_ARGUMENT = "Incorrect number of parameters in the user-defined function - at least one argument is expected.";
        /// <summary>
        /// An even count such as 4 passes this rule, while 3 or 5 does not.
        /// </summary>
        public string EXPECTED_EVEN_NUMBER_OF_ARGUMENTS = "An even number of arguments was expected.";
        /// <summary>
        /// The three INVALID_*_NAME texts differ from the three INVALID_*_DEFINITION texts below.
        /// The first set concerns the name, the second the whole definition, with one pair each for
        /// function, argument and constant.
        /// </summary>
        public string INVALID_FUNCTION_NAME = "Invalid function name.";
        public string INVALID_ARGUMENT_NAME = "Invalid argument name.";
        public string INVALID_CONSTANT_NAME = "Invalid constant name.";
        public string INVALID_FUNCTION_DEFINITION = "Invalid function definition.";
        public string INVALID_ARGUMENT_DEFINITION = "Invalid argument definition.";
        public string INVALID_CONSTANT_DEFINITION = "Invalid constant definition.";
        /// <summary>
        /// PATTERN_DOES_NOT_MATCH is a sentence, while PATTERN_EXAMPLES is a caption with no
        /// period.
        /// </summary>
        public string PATTERN_DOES_NOT_MATCH = "The pattern does not match.";
        public string PATTERN_EXAMPLES = "Pattern examples";
        /// <summary>
        /// CONSTANT_WAS_EXPECTED asks for a constant value, while USER_CONSTANT_WAS_EXPECTED asks
        /// for a user-defined constant.
        /// </summary>
        public string CONSTANT_WAS_EXPECTED = "A constant value was expected.";
        public string USER_CONSTANT_WAS_EXPECTED = "A user-defined constant was expected.";
        /// <summary>
        /// The counts 1, 2 and 3 in these texts match the captions FUNCTION_1_ARG, FUNCTION_2_ARG
        /// and FUNCTION_3_ARG in the help categories.
        /// </summary>
        public string UNARY_FUNCTION_EXPECTS_1_PARAMETER = "A unary function expects 1 parameter.";
        public string BINARY_FUNCTION_EXPECTS_2_PARAMETERS = "A binary function expects 2 parameters.";
        public string TERNARY_FUNCTION_EXPECTS_3_PARAMETERS = "A ternary function expects 3 parameters.";

        // Calculus operator parameters
        public string DERIVATIVE_OPERATOR_EXPECTS_2_OR_3_OR_4_OR_5_CALCULUS_PARAMETERS = "A derivative operator expects 2, 3, 4 or 5 parameters.";
        /// <summary>
        /// Like the other texts in this group, the field name repeats the condition written in its
        /// text, so name and text are read together.
        /// </summary>
        public string ARGUMENT_WAS_EXPECTED_IN_A_DERIVATIVE_OPERATOR_INVOCATION = "An argument was expected in a derivative operator invocation.";
        /// <summary>
        /// Duplicated keywords is a separate case from a wrong parameter count, and it has its own
        /// text.
        /// </summary>
        public string DUPLICATED_KEYWORDS_WERE_FOUND_IN_THE_CALCULUS_OPERATOR_INVOCATION = "Duplicated keywords were found in the calculus operator invocation. Check the operator's parameters.";
        public string ONE_TOKEN_WAS_EXPECTED_IN_THE_CALCULUS_OPERATOR_INVOCATION = "One token (an argument or unknown) was expected in the calculus operator invocation.";
        /// <summary>
        /// Only the counts 3 and 5 appear here, whereas the first-order derivative text lists 2, 3,
        /// 4 and 5.
        /// </summary>
        public string NTH_ORDER_DERIVATIVE_OPERATOR_EXPECTS_3_OR_5_CALCULUS_PARAMETERS = "An nth-order derivative operator expects 3 or 5 parameters.";
        /// <summary>
        /// One text serves both the integral and the solve operator because both take 4 parameters.
        /// </summary>
        public string INTEGRAL_SOLVE_OPERATOR_EXPECTS_4_CALCULUS_PARAMETERS = "An integral or solve operator expects 4 parameters.";
        /// <summary>
        /// The 4-or-5 count applies to the operators in the ITERATED_OPERATOR help category.
        /// </summary>
        public string ITERATED_OPERATOR_EXPECTS_4_OR_5_CALCULUS_PARAMETERS = "An iterated operator expects 4 or 5 parameters.";
        /// <summary>
        /// The difference operators accept 2 or 3 parameters. The next text covers the case where
        /// the parameter that has to be an argument is not one.
        /// </summary>
        public string FORWARD_BACKWARD_DIFFERENCE_EXPECTS_2_OR_3_PARAMETERS = "A forward or backward difference operator expects 2 or 3 parameters.";
        public string FORWARD_BACKWARD_DIFFERENCE_ARGUMENT_WAS_EXPECTED = "An argument was expected in a forward or backward difference operator invocation.";
        public string AT_LEAST_ONE_ARGUMENT_WAS_EXPECTED = "At least one argument was expected.";

        // Calculation and evaluation limits
        public string ERROR_WHILE_EXECUTING_THE_CALCULATE = "Error while executing the calculation.";
        /// <summary>
        /// This sentence differs from RECURSION_CALLS_COUNTER below, which is a caption with no
        /// period.
        /// </summary>
        public string RECURSION_CALLS_COUNTER_EXCEEDED = "The maximum allowed number of recursive calls was exceeded.";
        /// <summary>
        /// The depth, stack and work limits each have their own sentence, so a report says which
        /// limit stopped the calculation.
        /// </summary>
        public string EVALUATION_DEPTH_LIMIT_EXCEEDED = "The maximum evaluation depth was exceeded.";
        public string EVALUATION_STACK_OVERFLOW = "The calculation ran out of stack space.";
        public string EVALUATION_WORK_LIMIT_EXCEEDED = "The evaluation work limit was exceeded.";
        /// <summary>
        /// This text concerns the order of a derivative, such as in the n-th order operator, not
        /// the count of its parameters.
        /// </summary>
        public string DERIVATIVE_ORDER_LIMIT_EXCEEDED = "The derivative order exceeds the allowed limit.";
        public string RECURSION_CALLS_COUNTER = "Recursion calls counter";
        public string STARTING_CALCULATION_LOOP = "Starting calculation loop.";
        /// <summary>
        /// This text is what gets reported when a cancel request ends the calculation, as opposed
        /// to the error texts around it.
        /// </summary>
        public string CANCEL_REQUEST_FINISHING = "Cancel request received - finishing.";
        /// <summary>
        /// This text and the next end with the same request to report a parser error.
        /// </summary>
        public string INTERNAL_ERROR_STRANGE_TOKEN_LEVEL_FINISHING = "Internal error - strange token level - finishing. Probably a parser error - please report it.";
        public string FATAL_ERROR_DO_NOT_KNOW_WHAT_TO_DO_WITH_THE_ENCOUNTERED_TOKEN = "Fatal error - do not know what to do with the encountered token. Probably a parser error - please report it.";
        /// <summary>
        /// This text reports that an error message exceeded its maximum length.
        /// </summary>
        public string MAXIMUM_ERROR_MESSAGE_LENGTH_EXCEEDED = "The maximum error message length was exceeded.";

        // Status and help-table captions
        public string STARTING = "Starting...";
        /// <summary>
        /// PARSING, FULLY_COMPILED and CALCULATED_VALUE are captions with no period, while
        /// STARTING, EXITING and DONE are full sentences.
        /// </summary>
        public string PARSING = "Parsing";
        public string FULLY_COMPILED = "Fully compiled";
        public string CALCULATED_VALUE = "Calculated value";
        public string EXITING = "Exiting.";
        public string DONE = "Done.";
        /// <summary>
        /// KEYWORD through DESCRIPTION are help-table captions: single capitalised words or short
        /// phrases with no period.
        /// </summary>
        public string KEYWORD = "Keyword";
        public string SYNTAX = "Syntax";
        public string NUMBER = "Number";
        public string NUMBER_LITERAL = "Number literal";
        public string TYPE = "Type";
        /// <summary>
        /// SINCE is a column caption like its neighbours.
        /// </summary>
        public string SINCE = "Since";
        public string DESCRIPTION = "Description";

        // Calculation-steps report
        public string CALC_STEPS_REGISTER_IS_EMPTY = "The calculation steps register is empty.";
        /// <summary>
        /// This text ends with its own colon.
        /// </summary>
        public string CALC_STEPS_REGISTER_FOR = "Calculation steps register for:";
        public string ARGUMENT = "Argument";
        public string FUNCTION = "Function";
        public string EXPRESSION = "Expression";
        /// <summary>
        /// RESULT and COMPUTING_TIME are captions with no period, like the other labels in this
        /// report.
        /// </summary>
        public string RESULT = "Result";
        public string COMPUTING_TIME = "Computing time";
        /// <summary>
        /// GROUP_SHORT and NUMBER_SHORT are lower-case short forms, while GROUP and NUMBER are the
        /// full words. A translation keeps them short.
        /// </summary>
        public string GROUP_SHORT = "gr";
        public string NUMBER_SHORT = "nr";
        /// <summary>
        /// FIRST and LAST are lower-case words with no period.
        /// </summary>
        public string FIRST = "first";
        public string LAST = "last";
        /// <summary>
        /// DESCRIPTION_SHORT is the lower-case short form of DESCRIPTION in the help captions. STEP
        /// is lower case as well.
        /// </summary>
        public string DESCRIPTION_SHORT = "desc";
        public string STEP = "step";

        // Serialization and file paths
        public string SERIALIZATION_PERFORMED = "Serialization performed:";
        /// <summary>
        /// This text and SERIALIZATION_PERFORMED both end with a colon.
        /// </summary>
        public string DESERIALIZATION_PERFORMED = "Deserialization performed:";
        public string NULL_OBJECT_PROVIDED = "A null object was provided.";
        /// <summary>
        /// There are four distinct path problems: null, empty, not a file, and not existing. The
        /// last two end with a colon, the first two with a period.
        /// </summary>
        public string NULL_FILE_PATH_PROVIDED = "A null file path was provided.";
        public string FILE_PATH_ZERO_LENGTH_PROVIDED = "The file path is empty.";
        public string FILE_PATH_IS_NOT_A_FILE = "The path does not point to a file:";
        public string FILE_PATH_NOT_EXISTS = "The file path does not exist:";
        /// <summary>
        /// This text reports null data, apart from NULL_OBJECT_PROVIDED for an object.
        /// </summary>
        public string NULL_DATA_PROVIDED = "Null data was provided.";
        /// <summary>
        /// The enabled and disabled texts form a pair; both mention the risk that comes with binary
        /// serialization.
        /// </summary>
        public string BINARY_SERIALIZATION_ENABLED = "Binary serialization is enabled. Use it only if needed and with the risks understood.";
        public string BINARY_SERIALIZATION_DISABLED = "Binary serialization is disabled. It can be enabled if the security risks are understood.";
        /// <summary>
        /// There are five captions, one for the expression and one for each user definition kind:
        /// argument, constant, function and recursive argument.
        /// </summary>
        public string USER_DEFINED_EXPRESSION = "User-defined expression";
        public string USER_DEFINED_ARGUMENT = "User-defined argument";
        public string USER_DEFINED_CONSTANT = "User-defined constant";
        public string USER_DEFINED_FUNCTION = "User-defined function";
        public string USER_DEFINED_RECURSIVE_ARGUMENT = "User-defined recursive argument";
        /// <summary>
        /// HELP_CONTENT_LIMITED_TO_QUERY has no period, while ALL_HELP_CONTENT ends with one.
        /// </summary>
        public string HELP_CONTENT_LIMITED_TO_QUERY = "Help content limited to query";
        public string ALL_HELP_CONTENT = "All help content.";
        public string CAPTION = "Caption";
        /// <summary>Eight sentences, each ending with StringInvariant.NEW_LINE.</summary>
        public string WARNING_BINARY_SERIALIZATION_SECURITY_RISKS = "SECURITY WARNING:" + StringInvariant.NEW_LINE +
            "Deserializing data from an untrusted source can introduce security vulnerabilities into your application." + StringInvariant.NEW_LINE +
            "Depending on the deserialization settings, such data may cause arbitrary code execution or denial of service." + StringInvariant.NEW_LINE +
            "Such data can come from untrusted sources, for example network clients." + StringInvariant.NEW_LINE +
            "It can also be tampered with in transit over unauthenticated connections or manipulated in local storage." + StringInvariant.NEW_LINE +
            "This library provides no way to verify the authenticity of the data or to prevent tampering." + StringInvariant.NEW_LINE +
            "Verify the authenticity of the data by appropriate means before deserializing it." + StringInvariant.NEW_LINE +
            "Many projects, companies and users of serialization libraries have been harmed by deserializing untrusted user data." + StringInvariant.NEW_LINE;

        // Help: categories
        public string BINARY_RELATION = "Binary relation";
        /// <summary>
        /// The help categories are captions with no period, each naming one kind of keyword.
        /// </summary>
        public string BITWISE_OPERATOR = "Bitwise operator";
        public string BOOLEAN_OPERATOR = "Boolean operator";
        public string CALCULUS_OPERATOR = "Calculus operator";
        public string CONSTANT_VALUE = "Constant value";
        /// <summary>
        /// FUNCTION_1_ARG, FUNCTION_2_ARG and FUNCTION_3_ARG map to the texts "Unary", "Binary" and
        /// "Ternary". FUNCTION_VARIADIC covers any count.
        /// </summary>
        public string FUNCTION_1_ARG = "Unary function";
        public string FUNCTION_2_ARG = "Binary function";
        public string FUNCTION_3_ARG = "Ternary function";
        public string FUNCTION_VARIADIC = "Variadic function";
        public string OPERATOR = "Operator";
        public string PARSER_SYMBOL = "Parser symbol";
        public string RANDOM_VARIABLE = "Random variable";
        public string UNIT = "Unit";
        /// <summary>
        /// DIMENSIONLESS_UNIT holds the help texts for percentage, per mille and the metric
        /// prefixes, while UNIT is the general caption.
        /// </summary>
        public string DIMENSIONLESS_UNIT = "Dimensionless unit";
        public string ITERATED_OPERATOR = "Iterated operator";
        /// <summary>
        /// The slash in "Ratio / Fraction" gives two names for one category.
        /// </summary>
        public string RATIO_FRACTION = "Ratio / Fraction";
        public string METRIC_PREFIX = "Metric prefix";
        /// <summary>
        /// There is one caption per unit family, matching the unit groups near the end of this
        /// class.
        /// </summary>
        public string UNIT_OF_LENGTH = "Unit of length";
        public string UNIT_OF_AREA = "Unit of area";
        public string UNIT_OF_VOLUME = "Unit of volume";
        public string UNIT_OF_TIME = "Unit of time";
        public string UNIT_OF_MASS = "Unit of mass";
        public string UNIT_OF_INFORMATION = "Unit of information";
        public string UNIT_OF_ENERGY = "Unit of energy";
        public string UNIT_OF_SPEED = "Unit of speed";
        public string UNIT_OF_ACCELERATION = "Unit of acceleration";
        public string UNIT_OF_ANGLE = "Unit of angle";
        /// <summary>
        /// Physical, astronomical and mathematical constants each have their own caption, matching
        /// the three constant groups below.
        /// </summary>
        public string PHYSICAL_CONSTANT = "Physical constant";
        public string ASTRONOMICAL_CONSTANT = "Astronomical constant";
        public string MATHEMATICAL_CONSTANT = "Mathematical constant";

        // Help: probability distributions and random variables
        public string PROBABILITY_DISTRIBUTION_FUNCTION = "Probability density";
        /// <summary>
        /// Note that this field holds "Probability density".
        /// </summary>
        public string CUMULATIVE_DISTRIBUTION_FUNCTION = "Cumulative distribution function";
        /// <summary>
        /// As the text says, the quantile function inverts the cumulative distribution function.
        /// For the standard normal, the CDF at 0 is 0.5, so the quantile of 0.5 is 0.
        /// </summary>
        public string QUANTILE_FUNCTION = "Quantile function (inverse of the cumulative distribution function)";
        public string STUDENTS_T_DISTRIBUTION = "Student's t-distribution";
        public string CHI_SQUARED_DISTRIBUTION = "Chi-squared distribution";
        /// <summary>
        /// The en dash in "Fisher–Snedecor" is a non-ASCII character, like the Σ, Π and the
        /// accented letters further down. The source file has to stay in a Unicode encoding such as
        /// UTF-8.
        /// </summary>
        public string SNEDECORS_F_DISTRIBUTION = "Fisher–Snedecor F-distribution";
        public string UNIFORM_CONTINUOUS_DISTRIBUTION = "Continuous uniform distribution";
        public string UNIFORM_DISCRETE_DISTRIBUTION = "Discrete uniform distribution";
        public string NORMAL_DISTRIBUTION = "Normal distribution";
        public string RANDOM_INTEGER = "Random integer";
        public string RANDOM_NATURAL_NUMBER = "Random natural number";
        /// <summary>
        /// This text adds 0 to the natural numbers, unlike RANDOM_NATURAL_NUMBER just above.
        /// </summary>
        public string RANDOM_NATURAL_NUMBER_INCLUDING_0 = "Random natural number including 0";
        public string SPECIAL_FUNCTION = "Special function";
        /// <summary>
        /// SEMI_MAJOR_AXIS is a caption. The planet texts below each add "semi-major axis of the
        /// orbit" in parentheses.
        /// </summary>
        public string SEMI_MAJOR_AXIS = "Semi-major axis";

        // Help: binary relations
        public string BINARY_RELATION_EQ = "Equality";
        /// <summary>
        /// These six relation names are captions with no period.
        /// </summary>
        public string BINARY_RELATION_NEQ = "Inequality";
        public string BINARY_RELATION_LT = "Less than";
        public string BINARY_RELATION_GT = "Greater than";
        public string BINARY_RELATION_LEQ = "Less than or equal";
        public string BINARY_RELATION_GEQ = "Greater than or equal";

        // Help: bitwise operators
        public string BITWISE_OPERATOR_COMPL = "Bitwise unary complement (NOT)";
        /// <summary>
        /// Worked bits for the texts below: 1100 AND 1010 is 1000, XOR gives 0110, and OR gives
        /// 1110. NAND, NOR and XNOR are the complements of those results.
        /// </summary>
        public string BITWISE_OPERATOR_AND = "Bitwise and (AND)";
        public string BITWISE_OPERATOR_XOR = "Bitwise exclusive or (XOR)";
        public string BITWISE_OPERATOR_OR = "Bitwise inclusive or (OR)";
        /// <summary>
        /// Both shifts are described as signed.
        /// </summary>
        public string BITWISE_OPERATOR_LEFT_SHIFT = "Signed left shift";
        public string BITWISE_OPERATOR_RIGHT_SHIFT = "Signed right shift";
        public string BITWISE_OPERATOR_NAND = "Bitwise negation of and (NAND)";
        public string BITWISE_OPERATOR_NOR = "Bitwise negation of inclusive or (NOR)";
        public string BITWISE_OPERATOR_XNOR = "Bitwise negation of exclusive or (XNOR)";

        // Help: boolean operators
        public string BOOLEAN_OPERATOR_AND = "Logical conjunction";
        /// <summary>
        /// As a worked case with inputs 1 and 0: conjunction gives 0, disjunction gives 1, and
        /// exclusive or gives 1.
        /// </summary>
        public string BOOLEAN_OPERATOR_OR = "Logical disjunction";
        public string BOOLEAN_OPERATOR_NEG = "Negation";
        /// <summary>
        /// The Sheffer stroke is NAND: it is 0 only when both inputs are 1. Peirce's arrow is NOR:
        /// it is 1 only when both inputs are 0.
        /// </summary>
        public string BOOLEAN_OPERATOR_NAND = "Sheffer stroke";
        public string BOOLEAN_OPERATOR_NOR = "Peirce's arrow (negation of disjunction)";
        public string BOOLEAN_OPERATOR_XOR = "Exclusive or";
        /// <summary>
        /// Implication p→q is 0 only for p=1 and q=0. Converse implication is 0 only for p=0 and
        /// q=1.
        /// </summary>
        public string BOOLEAN_OPERATOR_IMP = "Implication";
        public string BOOLEAN_OPERATOR_CIMP = "Converse implication";
        /// <summary>
        /// Material nonimplication is 1 only for p=1 and q=0, which is the negation of implication.
        /// Converse nonimplication is 1 only for p=0 and q=1.
        /// </summary>
        public string BOOLEAN_OPERATOR_NIMP = "Material nonimplication";
        public string BOOLEAN_OPERATOR_CNIMP = "Converse nonimplication";
        /// <summary>
        /// The biconditional is 1 when both inputs are equal: 1 for (0,0) and (1,1), and 0
        /// otherwise.
        /// </summary>
        public string BOOLEAN_OPERATOR_EQV = "Logical biconditional";

        // Help: calculus and statistical operators
        public string CALCULUS_OPERATOR_SUM = "Summation (Σ)";
        /// <summary>
        /// Σ and Π are non-ASCII symbols inside the texts. They need the same Unicode file encoding
        /// as the en dashes elsewhere.
        /// </summary>
        public string CALCULUS_OPERATOR_PROD = "Product (Π)";
        public string CALCULUS_OPERATOR_INT = "Definite integral";
        public string CALCULUS_OPERATOR_DER = "Derivative";
        public string CALCULUS_OPERATOR_DER_LEFT = "Left derivative";
        public string CALCULUS_OPERATOR_DER_RIGHT = "Right derivative";
        public string CALCULUS_OPERATOR_DERN = "n-th order derivative";
        /// <summary>
        /// The forward difference is f(x+h)−f(x) and the backward difference is f(x)−f(x−h).
        /// </summary>
        public string CALCULUS_OPERATOR_FORW_DIFF = "Forward difference";
        public string CALCULUS_OPERATOR_BACKW_DIFF = "Backward difference";
        public string CALCULUS_OPERATOR_AVG = "Average";
        /// <summary>
        /// Bias-corrected variance divides by n−1. For 1, 2, 3 the mean is 2, the squared
        /// deviations sum to 2, and 2/2 = 1, so the square root in the next text is also 1.
        /// </summary>
        public string CALCULUS_OPERATOR_VAR = "Bias-corrected sample variance";
        public string CALCULUS_OPERATOR_STD = "Square root of the bias-corrected sample variance";
        public string CALCULUS_OPERATOR_MIN = "Minimum value";
        public string CALCULUS_OPERATOR_MAX = "Maximum value";
        /// <summary>
        /// This text names root finding as the meaning of solving.
        /// </summary>
        public string CALCULUS_OPERATOR_SOLVE = "Equation solving (root finding)";

        // Help: mathematical constants
        public string CONSTANT_VALUE_PI = "Pi, Archimedes' or Ludolph's number";
        /// <summary>
        /// The golden ratio two lines down is (1+√5)/2, about 1.618.
        /// </summary>
        public string CONSTANT_VALUE_EULER = "Euler's or Napier's number (base of the natural logarithm)";
        /// <summary>
        /// "Euler–Mascheroni" uses an en dash. Many names in this group join two people the same
        /// way.
        /// </summary>
        public string CONSTANT_VALUE_EULER_MASCHERONI = "Euler–Mascheroni constant";
        public string CONSTANT_VALUE_GOLDEN_RATIO = "Golden ratio";
        public string CONSTANT_VALUE_PLASTIC = "Plastic number";
        public string CONSTANT_VALUE_EMBREE_TREFETHEN = "Embree–Trefethen constant";
        public string CONSTANT_VALUE_FEIGENBAUM_DELTA = "Feigenbaum delta constant";
        public string CONSTANT_VALUE_FEIGENBAUM_ALPHA = "Feigenbaum alpha constant";
        public string CONSTANT_VALUE_TWIN_PRIME = "Twin prime constant";
        public string CONSTANT_VALUE_MEISSEL_MERTEENS = "Meissel–Mertens constant";
        public string CONSTANT_VALUE_BRAUN_TWIN_PRIME = "Brun's constant for twin primes";
        public string CONSTANT_VALUE_BRAUN_PRIME_QUADR = "Brun's constant for prime quadruplets";
        public string CONSTANT_VALUE_BRUIJN_NEWMAN = "de Bruijn–Newman constant";
        public string CONSTANT_VALUE_CATALAN = "Catalan's constant";
        public string CONSTANT_VALUE_LANDAU_RAMANUJAN = "Landau–Ramanujan constant";
        public string CONSTANT_VALUE_VISWANATH = "Viswanath's constant";
        public string CONSTANT_VALUE_LEGENDRE = "Legendre's constant";
        public string CONSTANT_VALUE_RAMANUJAN_SOLDNER = "Ramanujan–Soldner constant";
        /// <summary>
        /// "Erdős" and "Sierpiński" below carry diacritics that need a Unicode file encoding.
        /// </summary>
        public string CONSTANT_VALUE_ERDOS_BORWEIN = "Erdős–Borwein constant";
        public string CONSTANT_VALUE_BERNSTEIN = "Bernstein's constant";
        public string CONSTANT_VALUE_GAUSS_KUZMIN_WIRSING = "Gauss–Kuzmin–Wirsing constant";
        public string CONSTANT_VALUE_HAFNER_SARNAK_MCCURLEY = "Hafner–Sarnak–McCurley constant";
        public string CONSTANT_VALUE_GOLOMB_DICKMAN = "Golomb–Dickman constant";
        public string CONSTANT_VALUE_CAHEN = "Cahen's constant";
        public string CONSTANT_VALUE_LAPLACE_LIMIT = "Laplace limit constant";
        public string CONSTANT_VALUE_ALLADI_GRINSTEAD = "Alladi–Grinstead constant";
        public string CONSTANT_VALUE_LENGYEL = "Lengyel's constant";
        public string CONSTANT_VALUE_LEVY = "Lévy's constant";
        public string CONSTANT_VALUE_APERY = "Apéry's constant";
        public string CONSTANT_VALUE_MILLS = "Mills' constant";
        public string CONSTANT_VALUE_BACKHOUSE = "Backhouse's constant";
        public string CONSTANT_VALUE_PORTER = "Porter's constant";
        public string CONSTANT_VALUE_LIEB_QUARE_ICE = "Lieb's square ice constant";
        public string CONSTANT_VALUE_NIVEN = "Niven's constant";
        public string CONSTANT_VALUE_SIERPINSKI = "Sierpiński's constant";
        public string CONSTANT_VALUE_KHINCHIN = "Khinchin's constant";
        public string CONSTANT_VALUE_FRANSEN_ROBINSON = "Fransén–Robinson constant";
        public string CONSTANT_VALUE_LANDAU = "Landau's constant";
        public string CONSTANT_VALUE_PARABOLIC = "Parabolic constant";
        /// <summary>
        /// The omega constant Ω satisfies Ω·e^Ω = 1, about 0.567. It is W0(1) for the principal
        /// Lambert branch described in FUNCTION_1_ARG_LAMBERT_W0.
        /// </summary>
        public string CONSTANT_VALUE_OMEGA = "Omega constant";
        public string CONSTANT_VALUE_MRB = "MRB constant";
        /// <summary>
        /// This is li(2), about 1.045, the logarithmic integral described by FUNCTION_1_ARG_LOG_INT
        /// evaluated at 2.
        /// </summary>
        public string CONSTANT_VALUE_LI2 = "Logarithmic integral at 2";
        public string CONSTANT_VALUE_GOMPERTZ = "Gompertz constant";

        // Help: physical constants
        public string CONSTANT_VALUE_LIGHT_SPEED = "Speed of light in vacuum";
        public string CONSTANT_VALUE_GRAVITATIONAL_CONSTANT = "Gravitational constant";
        public string CONSTANT_VALUE_GRAVIT_ACC_EARTH = "Gravitational acceleration on Earth";
        public string CONSTANT_VALUE_PLANCK_CONSTANT = "Planck constant";
        /// <summary>
        /// The reduced Planck constant is h/(2π), with h being the Planck constant of the previous
        /// text.
        /// </summary>
        public string CONSTANT_VALUE_PLANCK_CONSTANT_REDUCED = "Reduced Planck constant (Dirac constant)";
        public string CONSTANT_VALUE_PLANCK_LENGTH = "Planck length";
        public string CONSTANT_VALUE_PLANCK_MASS = "Planck mass";
        public string CONSTANT_VALUE_PLANCK_TIME = "Planck time";

        // Help: astronomical constants
        public string CONSTANT_VALUE_LIGHT_YEAR = "Light year";
        public string CONSTANT_VALUE_ASTRONOMICAL_UNIT = "Astronomical unit";
        public string CONSTANT_VALUE_PARSEC = "Parsec";
        /// <summary>
        /// One kiloparsec is 1000 parsecs by the kilo prefix.
        /// </summary>
        public string CONSTANT_VALUE_KILOPARSEC = "Kiloparsec";
        /// <summary>
        /// The Earth radius has three texts: equatorial, polar and mean.
        /// </summary>
        public string CONSTANT_VALUE_EARTH_RADIUS_EQUATORIAL = "Earth equatorial radius";
        public string CONSTANT_VALUE_EARTH_RADIUS_POLAR = "Earth polar radius";
        public string CONSTANT_VALUE_EARTH_RADIUS_MEAN = "Earth mean radius";
        public string CONSTANT_VALUE_EARTH_MASS = "Earth mass";
        /// <summary>
        /// The semi-major-axis texts name the body each distance is measured from: the Sun for
        /// planets and the Earth for the Moon.
        /// </summary>
        public string CONSTANT_VALUE_EARTH_SEMI_MAJOR_AXIS = "Earth-Sun distance (semi-major axis of the orbit)";
        public string CONSTANT_VALUE_MOON_RADIUS_MEAN = "Moon mean radius";
        public string CONSTANT_VALUE_MOON_MASS = "Moon mass";
        public string CONSTANT_VALUE_MOON_SEMI_MAJOR_AXIS = "Moon-Earth distance (semi-major axis of the orbit)";
        public string CONSTANT_VALUE_SOLAR_RADIUS = "Solar mean radius";
        public string CONSTANT_VALUE_SOLAR_MASS = "Solar mass";
        /// <summary>
        /// Each planet from Mercury to Neptune has the same three texts: mean radius, mass and Sun
        /// distance.
        /// </summary>
        public string CONSTANT_VALUE_MERCURY_RADIUS_MEAN = "Mercury mean radius";
        public string CONSTANT_VALUE_MERCURY_MASS = "Mercury mass";
        public string CONSTANT_VALUE_MERCURY_SEMI_MAJOR_AXIS = "Mercury-Sun distance (semi-major axis of the orbit)";
        public string CONSTANT_VALUE_VENUS_RADIUS_MEAN = "Venus mean radius";
        public string CONSTANT_VALUE_VENUS_MASS = "Venus mass";
        public string CONSTANT_VALUE_VENUS_SEMI_MAJOR_AXIS = "Venus-Sun distance (semi-major axis of the orbit)";
        public string CONSTANT_VALUE_MARS_RADIUS_MEAN = "Mars mean radius";
        public string CONSTANT_VALUE_MARS_MASS = "Mars mass";
        public string CONSTANT_VALUE_MARS_SEMI_MAJOR_AXIS = "Mars-Sun distance (semi-major axis of the orbit)";
        public string CONSTANT_VALUE_JUPITER_RADIUS_MEAN = "Jupiter mean radius";
        public string CONSTANT_VALUE_JUPITER_MASS = "Jupiter mass";
        public string CONSTANT_VALUE_JUPITER_SEMI_MAJOR_AXIS = "Jupiter-Sun distance (semi-major axis of the orbit)";
        public string CONSTANT_VALUE_SATURN_RADIUS_MEAN = "Saturn mean radius";
        public string CONSTANT_VALUE_SATURN_MASS = "Saturn mass";
        public string CONSTANT_VALUE_SATURN_SEMI_MAJOR_AXIS = "Saturn-Sun distance (semi-major axis of the orbit)";
        public string CONSTANT_VALUE_URANUS_RADIUS_MEAN = "Uranus mean radius";
        public string CONSTANT_VALUE_URANUS_MASS = "Uranus mass";
        public string CONSTANT_VALUE_URANUS_SEMI_MAJOR_AXIS = "Uranus-Sun distance (semi-major axis of the orbit)";
        public string CONSTANT_VALUE_NEPTUNE_RADIUS_MEAN = "Neptune mean radius";
        public string CONSTANT_VALUE_NEPTUNE_MASS = "Neptune mass";
        public string CONSTANT_VALUE_NEPTUNE_SEMI_MAJOR_AXIS = "Neptune-Sun distance (semi-major axis of the orbit)";

        // Help: boolean and parser constants
        public string CONSTANT_VALUE_TRUE = "Boolean True represented as 1";
        public string CONSTANT_VALUE_FALSE = "Boolean False represented as 0";
        /// <summary>
        /// NPAR gives a user-defined function's parameter count, while FUNCTION_1_ARG_PARAM gives a
        /// parameter's value by index.
        /// </summary>
        public string CONSTANT_VALUE_NPAR = "Automatically generated constant for user-defined functions, returns the number of given parameters";
        /// <summary>
        /// Not-a-Number is what COALESCE and the NaN-coalescing operator skip over.
        /// </summary>
        public string CONSTANT_VALUE_NAN = "Not-a-Number (NaN)";

        // Help: one-argument functions
        public string FUNCTION_1_ARG_SIN = "Sine";
        public string FUNCTION_1_ARG_COS = "Cosine";
        public string FUNCTION_1_ARG_TAN = "Tangent";
        /// <summary>
        /// The cotangent, secant and cosecant are 1/tan, 1/cos and 1/sin.
        /// </summary>
        public string FUNCTION_1_ARG_CTAN = "Cotangent";
        public string FUNCTION_1_ARG_SEC = "Secant";
        public string FUNCTION_1_ARG_COSEC = "Cosecant";
        public string FUNCTION_1_ARG_ASIN = "Arcsine";
        public string FUNCTION_1_ARG_ACOS = "Arccosine";
        public string FUNCTION_1_ARG_ATAN = "Arctangent";
        public string FUNCTION_1_ARG_ACTAN = "Arccotangent";
        public string FUNCTION_1_ARG_LN = "Natural logarithm (base e)";
        public string FUNCTION_1_ARG_LOG2 = "Binary logarithm (base 2)";
        public string FUNCTION_1_ARG_LOG10 = "Common logarithm (base 10)";
        /// <summary>
        /// The RAD and DEG conversions follow 180 degrees = π radians, so 90 degrees is π/2.
        /// </summary>
        public string FUNCTION_1_ARG_RAD = "Degrees to radians";
        public string FUNCTION_1_ARG_EXP = "Exponential";
        public string FUNCTION_1_ARG_SQRT = "Square root";
        public string FUNCTION_1_ARG_SINH = "Hyperbolic sine";
        public string FUNCTION_1_ARG_COSH = "Hyperbolic cosine";
        public string FUNCTION_1_ARG_TANH = "Hyperbolic tangent";
        public string FUNCTION_1_ARG_COTH = "Hyperbolic cotangent";
        public string FUNCTION_1_ARG_SECH = "Hyperbolic secant";
        public string FUNCTION_1_ARG_CSCH = "Hyperbolic cosecant";
        public string FUNCTION_1_ARG_DEG = "Radians to degrees";
        public string FUNCTION_1_ARG_ABS = "Absolute value";
        public string FUNCTION_1_ARG_SGN = "Signum";
        public string FUNCTION_1_ARG_FLOOR = "Floor";
        public string FUNCTION_1_ARG_CEIL = "Ceiling";
        /// <summary>
        /// The text is the same as BOOLEAN_OPERATOR_NEG, but it is kept as a separate field so a
        /// translation can word the two differently.
        /// </summary>
        public string FUNCTION_1_ARG_NOT = "Negation";
        public string FUNCTION_1_ARG_ARSINH = "Inverse hyperbolic sine";
        public string FUNCTION_1_ARG_ARCOSH = "Inverse hyperbolic cosine";
        public string FUNCTION_1_ARG_ARTANH = "Inverse hyperbolic tangent";
        public string FUNCTION_1_ARG_ARCOTH = "Inverse hyperbolic cotangent";
        public string FUNCTION_1_ARG_ARSECH = "Inverse hyperbolic secant";
        public string FUNCTION_1_ARG_ARCSCH = "Inverse hyperbolic cosecant";
        /// <summary>
        /// The normalized sinc is sin(πx)/(πx), which is 0 at every nonzero integer. The
        /// unnormalized sinc in the next text is sin(x)/x. Both are 1 at x = 0 as a limit.
        /// </summary>
        public string FUNCTION_1_ARG_SA = "Normalized sinc function";
        public string FUNCTION_1_ARG_SINC = "Unnormalized sinc function";
        /// <summary>
        /// For reference: Bell numbers start 1, 1, 2, 5, 15; Lucas numbers 2, 1, 3, 4, 7; Fibonacci
        /// numbers 0, 1, 1, 2, 3, 5.
        /// </summary>
        public string FUNCTION_1_ARG_BELL_NUMBER = "Bell number";
        public string FUNCTION_1_ARG_LUCAS_NUMBER = "Lucas number";
        public string FUNCTION_1_ARG_FIBONACCI_NUMBER = "Fibonacci number";
        /// <summary>
        /// The third harmonic number is 1 + 1/2 + 1/3 = 11/6.
        /// </summary>
        public string FUNCTION_1_ARG_HARMONIC_NUMBER = "Harmonic number";
        public string FUNCTION_1_ARG_IS_PRIME = "Prime number test";
        /// <summary>
        /// The prime-counting function at 10 is 4, counting 2, 3, 5 and 7.
        /// </summary>
        public string FUNCTION_1_ARG_PRIME_COUNT = "Prime-counting function";
        public string FUNCTION_1_ARG_EXP_INT = "Exponential integral";
        public string FUNCTION_1_ARG_LOG_INT = "Logarithmic integral";
        public string FUNCTION_1_ARG_OFF_LOG_INT = "Offset logarithmic integral";
        public string FUNCTION_1_ARG_GAUSS_ERF = "Gauss error function";
        /// <summary>
        /// erfc is 1 − erf. The two inverse texts below undo each of them.
        /// </summary>
        public string FUNCTION_1_ARG_GAUSS_ERFC = "Gauss complementary error function";
        public string FUNCTION_1_ARG_GAUSS_ERF_INV = "Inverse Gauss error function";
        public string FUNCTION_1_ARG_GAUSS_ERFC_INV = "Inverse Gauss complementary error function";
        public string FUNCTION_1_ARG_ULP = "Unit in the last place (ULP)";
        public string FUNCTION_1_ARG_ISNAN = "Returns true if the value is NaN, false otherwise";
        /// <summary>
        /// 345 has 3 decimal digits.
        /// </summary>
        public string FUNCTION_1_ARG_NDIG10 = "Number of digits of a number in base 10";
        /// <summary>
        /// 12 = 2²·3 has 2 distinct prime factors.
        /// </summary>
        public string FUNCTION_1_ARG_NFACT = "Number of distinct prime factors in the prime factorization";
        public string FUNCTION_1_ARG_ARCSEC = "Arcsecant";
        public string FUNCTION_1_ARG_ARCCSC = "Arccosecant";
        public string FUNCTION_1_ARG_GAMMA = "Gamma function";
        /// <summary>
        /// "Branch −1" in the next text uses a Unicode minus sign, not an ASCII hyphen.
        /// </summary>
        public string FUNCTION_1_ARG_LAMBERT_W0 = "Lambert W function, principal branch (0). Also called the omega function or product logarithm";
        public string FUNCTION_1_ARG_LAMBERT_W1 = "Lambert W function, branch −1. Also called the omega function or product logarithm";
        public string FUNCTION_1_ARG_SGN_GAMMA = "Sign of the gamma function";
        public string FUNCTION_1_ARG_LOG_GAMMA = "Logarithm of the gamma function";
        public string FUNCTION_1_ARG_DI_GAMMA = "Digamma function (logarithmic derivative of the gamma function)";
        /// <summary>
        /// The quoted 'i' stands for the index parameter, so it is written as a symbol rather than
        /// a word.
        /// </summary>
        public string FUNCTION_1_ARG_PARAM = "Automatically generated function for user-defined functions, returns the value of the parameter at index 'i'";

        // Help: two-argument functions
        public string FUNCTION_2_ARG_ATAN2 = "Two-argument arctangent";
        public string FUNCTION_2_ARG_LOG = "Logarithm";
        public string FUNCTION_2_ARG_MOD = "Modulo";
        /// <summary>
        /// There are 10 ways to choose 2 of 5 elements: 5·4/2 = 10.
        /// </summary>
        public string FUNCTION_2_ARG_BINOM_COEFF = "Binomial coefficient (number of k-combinations of n elements)";
        public string FUNCTION_2_ARG_BERNOULLI_NUMBER = "Bernoulli number";
        public string FUNCTION_2_ARG_STIRLING1_NUMBER = "Stirling number of the first kind";
        /// <summary>
        /// The Stirling number of the second kind S(4,2) is 7, the number of ways to split 4
        /// elements into 2 non-empty groups.
        /// </summary>
        public string FUNCTION_2_ARG_STIRLING2_NUMBER = "Stirling number of the second kind";
        public string FUNCTION_2_ARG_WORPITZKY_NUMBER = "Worpitzky number";
        public string FUNCTION_2_ARG_EULER_NUMBER = "Euler number";
        /// <summary>
        /// The Kronecker delta is 1 when its two inputs are equal and 0 otherwise.
        /// </summary>
        public string FUNCTION_2_ARG_KRONECKER_DELTA = "Kronecker delta";
        public string FUNCTION_2_ARG_EULER_POLYNOMIAL = "Euler polynomial";
        public string FUNCTION_2_ARG_HARMONIC_NUMBER = "Harmonic number";
        /// <summary>
        /// Under HALF_UP, 2.5 rounds to 3 and −2.5 rounds to −3. This differs from Math.Round's
        /// default in .NET, which rounds halves to even.
        /// </summary>
        public string FUNCTION_2_ARG_ROUND = "Round to the nearest value (exact halves away from zero, HALF_UP)";
        public string FUNCTION_2_ARG_NDIG = "Number of digits representing a number in a given numeral system";
        /// <summary>
        /// As worded, a three-digit number has n = 3. Positions then run 1 to 3 from the left and 0
        /// to −2 from the right.
        /// </summary>
        public string FUNCTION_2_ARG_DIGIT10 = "Digit at position 1 ... n (left) or 0 ... -(n-1) (right) in base 10";
        /// <summary>
        /// For 12 = 2²·3, there are 2 factors. Position 1 has value 2 and exponent 2, and position
        /// 2 has value 3 and exponent 1.
        /// </summary>
        public string FUNCTION_2_ARG_FACTVAL = "Prime factor value at position 1 ... nfact(n) in the prime factorization. Prime factors are sorted by ascending value";
        public string FUNCTION_2_ARG_FACTEXP = "Prime factor exponent (multiplicity) at position 1 ... nfact(n) in the prime factorization. Prime factors are sorted by ascending value";
        /// <summary>
        /// The 3rd-order root of 8 is 2.
        /// </summary>
        public string FUNCTION_2_ARG_ROOT = "N-th order root";
        public string FUNCTION_2_ARG_INC_GAMMA_LOWER = "Lower incomplete gamma function";
        public string FUNCTION_2_ARG_INC_GAMMA_UPPER = "Upper incomplete gamma function";
        /// <summary>
        /// The lower and upper regularized gamma functions P and Q add up to 1 for the same inputs.
        /// </summary>
        public string FUNCTION_2_ARG_REG_GAMMA_LOWER = "Lower regularized incomplete gamma function P";
        public string FUNCTION_2_ARG_REG_GAMMA_UPPER = "Upper regularized incomplete gamma function Q";
        /// <summary>
        /// There are 20 ordered selections of 2 from 5: 5·4 = 20. That is twice the binomial count,
        /// since order now counts.
        /// </summary>
        public string FUNCTION_2_ARG_PERMUTATIONS = "Number of k-permutations of n elements (ordered selections)";
        /// <summary>
        /// B(a,b) = Γ(a)Γ(b)/Γ(a+b), so B(1,1) = 1.
        /// </summary>
        public string FUNCTION_2_ARG_BETA = "Beta function (Euler integral of the first kind)";
        public string FUNCTION_2_ARG_LOG_BETA = "Logarithm of the beta function (logarithm of the Euler integral of the first kind)";

        // Help: three-argument functions
        public string FUNCTION_3_ARG_IF = "If function";
        /// <summary>
        /// At x = a, the four characteristic functions give 0 for (a,b), 1 for [a,b], 1 for [a,b),
        /// and 0 for (a,b].
        /// </summary>
        public string FUNCTION_3_ARG_CHI = "Characteristic function of x in the open interval (a,b)";
        public string FUNCTION_3_ARG_CHI_LR = "Characteristic function of x in the closed interval [a,b]";
        public string FUNCTION_3_ARG_CHI_L = "Characteristic function of x in the half-open interval [a,b)";
        public string FUNCTION_3_ARG_CHI_R = "Characteristic function of x in the half-open interval (a,b]";
        /// <summary>
        /// This is the base-10 digit text generalised with a numeral-system input. It uses the same
        /// position numbering.
        /// </summary>
        public string FUNCTION_3_ARG_DIGIT = "Digit at position 1 ... n (left) or 0 ... -(n-1) (right) in a given numeral system";
        public string FUNCTION_3_ARG_INC_BETA = "Incomplete beta function (incomplete Euler integral of the first kind)";
        /// <summary>
        /// The regularized incomplete beta divides the incomplete beta by the complete beta
        /// function B(a,b).
        /// </summary>
        public string FUNCTION_3_ARG_REG_BETA = "Regularized incomplete beta function (regularized incomplete Euler integral of the first kind)";

        // Help: variadic functions
        public string FUNCTION_VARIADIC_IFF = "If function";
        /// <summary>
        /// MIN and MAX return values, whereas ARGMIN and ARGMAX below return positions.
        /// </summary>
        public string FUNCTION_VARIADIC_MIN = "Minimum";
        public string FUNCTION_VARIADIC_MAX = "Maximum";
        /// <summary>
        /// As a worked case, the list 1, 2 read as a continued fraction is 1 + 1/2 = 1.5.
        /// </summary>
        public string FUNCTION_VARIADIC_CONT_FRAC = "Continued fraction";
        public string FUNCTION_VARIADIC_CONT_POL = "Continued polynomial (continuant)";
        /// <summary>
        /// gcd(12, 18) is 6 and lcm(4, 6) is 12.
        /// </summary>
        public string FUNCTION_VARIADIC_GCD = "Greatest common divisor";
        public string FUNCTION_VARIADIC_LCM = "Least common multiple";
        public string FUNCTION_VARIADIC_SUM = "Summation";
        public string FUNCTION_VARIADIC_PROD = "Multiplication";
        public string FUNCTION_VARIADIC_AVG = "Mean / average value";
        /// <summary>
        /// The text is the same as CALCULUS_OPERATOR_VAR. For 1, 2, 3 the result is 1.
        /// </summary>
        public string FUNCTION_VARIADIC_VAR = "Bias-corrected sample variance";
        public string FUNCTION_VARIADIC_STD = "Square root of the bias-corrected sample variance";
        public string FUNCTION_VARIADIC_RND_LIST = "Random number picked from the given list";
        /// <summary>
        /// For NaN, 3, 4 this gives 3, the first value that is not NaN.
        /// </summary>
        public string FUNCTION_VARIADIC_COALESCE = "Returns the first non-NaN value";
        public string FUNCTION_VARIADIC_OR = "Variadic logical disjunction (OR)";
        public string FUNCTION_VARIADIC_AND = "Variadic logical conjunction (AND)";
        public string FUNCTION_VARIADIC_XOR = "Variadic exclusive or (XOR)";
        /// <summary>
        /// For 4, 1, 1 the minimum 1 first appears at position 2, counting from 1.
        /// </summary>
        public string FUNCTION_VARIADIC_ARGMIN = "Position of the argument where the minimum first appears (counted from 1)";
        public string FUNCTION_VARIADIC_ARGMAX = "Position of the argument where the maximum first appears (counted from 1)";
        /// <summary>
        /// The median of 1, 3, 2 is 2. For an even count such as 1, 2, 3, 4, the usual sample
        /// median is 2.5, the mean of the two middle values.
        /// </summary>
        public string FUNCTION_VARIADIC_MEDIAN = "Sample median";
        /// <summary>
        /// For 1, 2, 2, 3 the mode is 2.
        /// </summary>
        public string FUNCTION_VARIADIC_MODE = "Mode (the most frequent value)";
        /// <summary>
        /// Digits 1, 0, 1 in base 2 stand for 1·4 + 0·2 + 1 = 5.
        /// </summary>
        public string FUNCTION_VARIADIC_BASE = "Returns the number represented by a list of digits in a given numeral system";
        /// <summary>
        /// 1, 2, 2 has 2 distinct values.
        /// </summary>
        public string FUNCTION_VARIADIC_NDIST = "Number of distinct values";

        // Help: operators
        public string OPERATOR_PLUS = "Addition";
        public string OPERATOR_MINUS = "Subtraction";
        public string OPERATOR_MULTIPLY = "Multiplication";
        public string OPERATOR_DIVIDE = "Division";
        /// <summary>
        /// An integer quotient of 7 by 2 is 3, with remainder 1 for the modulo text below.
        /// </summary>
        public string OPERATOR_DIVIDE_QUOTIENT = "Integer division (quotient)";
        /// <summary>
        /// This is the operator form of FUNCTION_VARIADIC_COALESCE.
        /// </summary>
        public string OPERATOR_NAN_COALESCE = "First non-NaN value";
        public string OPERATOR_POWER = "Exponentiation";
        /// <summary>
        /// 5 factorial is 120.
        /// </summary>
        public string OPERATOR_FACT = "Factorial";
        public string OPERATOR_MOD = "Modulo";
        public string OPERATOR_PERC = "Percentage";
        /// <summary>
        /// Tetration of 2 to height 3 is 2^(2^2) = 16.
        /// </summary>
        public string OPERATOR_TETRATION = "Tetration (hyper-4, power tower)";
        public string OPERATOR_SQUARE_ROOT = "Square root";
        /// <summary>
        /// The cube root of 27 is 3 and the fourth root of 16 is 2.
        /// </summary>
        public string OPERATOR_CUBE_ROOT = "Cube root";
        public string OPERATOR_FOURTH_ROOT = "Fourth root";

        // Help: parser symbols and number literals
        public string PARSER_SYMBOL_LEFT_PARENTHESES = "Left parentheses";
        public string PARSER_SYMBOL_RIGHT_PARENTHESES = "Right parentheses";
        /// <summary>
        /// Comma and semicolon are both described as function parameter separators.
        /// </summary>
        public string PARSER_SYMBOL_COMMA = "Comma (function parameter separator)";
        public string PARSER_SYMBOL_SEMI = "Semicolon (function parameter separator)";
        public string PARSER_SYMBOL_BLANK = "Blank (whitespace) character";
        public string PARSER_SYMBOL_NUMBER_INTEGER = "Integer";
        public string PARSER_SYMBOL_NUMBER_DECIMAL = "Decimal";
        public string PARSER_SYMBOL_NUMBER_LEADING_ZERO = "Leading zero";
        /// <summary>
        /// In scientific notation, 1.2 × 10^3 is 1200.
        /// </summary>
        public string PARSER_SYMBOL_NUMBER_SCI_NOTATION = "Scientific notation";
        public string PARSER_SYMBOL_NUMBER_NO_LEADING_ZERO = "No leading zero";
        public string PARSER_SYMBOL_NUMBER_FRACTIONS = "Fractions";
        /// <summary>
        /// The numeral-system idea here is also used by FUNCTION_VARIADIC_BASE and the NDIG and
        /// DIGIT texts.
        /// </summary>
        public string PARSER_SYMBOL_NUMBER_OTHER_NUMERAL_SYSTEMS = "Other numeral systems";
        /// <summary>A suffix: starts with a space and a hyphen.</summary>
        public string PARSER_SYMBOL_UNICODE_MATH = " - Unicode math symbol";

        // Help: dimensionless units and metric prefixes
        public string DIMENSIONLESS_UNIT_PERC = "Percentage";
        /// <summary>
        /// Per mille is 1/1000, so 5 per mille is 0.005. The percentage above gives 5% = 0.05.
        /// </summary>
        public string DIMENSIONLESS_UNIT_PERM = "Per mille";
        /// <summary>
        /// From Yotta down to Kilo, each prefix is 10^3 below the one before. Hecto, Deca, Deci and
        /// Centi then step by 10^1.
        /// </summary>
        public string DIMENSIONLESS_UNIT_YOTTA = "Yotta (10^24)";
        public string DIMENSIONLESS_UNIT_ZETTA = "Zetta (10^21)";
        public string DIMENSIONLESS_UNIT_EXA = "Exa (10^18)";
        public string DIMENSIONLESS_UNIT_PETA = "Peta (10^15)";
        public string DIMENSIONLESS_UNIT_TERA = "Tera (10^12)";
        public string DIMENSIONLESS_UNIT_GIGA = "Giga (10^9)";
        public string DIMENSIONLESS_UNIT_MEGA = "Mega (10^6)";
        /// <summary>
        /// Kilo times Milli is 10^3 · 10^−3 = 1.
        /// </summary>
        public string DIMENSIONLESS_UNIT_KILO = "Kilo (10^3)";
        public string DIMENSIONLESS_UNIT_HECTO = "Hecto (10^2)";
        public string DIMENSIONLESS_UNIT_DECA = "Deca (10^1)";
        public string DIMENSIONLESS_UNIT_DECI = "Deci (10^-1)";
        public string DIMENSIONLESS_UNIT_CENTI = "Centi (10^-2)";
        public string DIMENSIONLESS_UNIT_MILLI = "Milli (10^-3)";
        /// <summary>
        /// From Micro down to Yocto, each prefix is again 10^−3 apart.
        /// </summary>
        public string DIMENSIONLESS_UNIT_MICRO = "Micro (10^-6)";
        public string DIMENSIONLESS_UNIT_NANO = "Nano (10^-9)";
        public string DIMENSIONLESS_UNIT_PICO = "Pico (10^-12)";
        public string DIMENSIONLESS_UNIT_FEMTO = "Femto (10^-15)";
        public string DIMENSIONLESS_UNIT_ATTO = "Atto (10^-18)";
        public string DIMENSIONLESS_UNIT_ZEPTO = "Zepto (10^-21)";
        public string DIMENSIONLESS_UNIT_YOCTO = "Yocto (10^-24)";

        // Help: units of length
        public string UNIT_METRE = "Metre";
        /// <summary>
        /// By the prefixes, 1 kilometre is 1000 metres, and 1 metre is 100 centimetres or 1000
        /// millimetres.
        /// </summary>
        public string UNIT_KILOMETRE = "Kilometre";
        public string UNIT_CENTIMETRE = "Centimetre";
        public string UNIT_MILLIMETRE = "Millimetre";
        /// <summary>
        /// By definition, 1 inch is 2.54 cm exactly, 1 foot is 12 inches, and 1 yard is 3 feet.
        /// </summary>
        public string UNIT_INCH = "Inch";
        public string UNIT_YARD = "Yard";
        public string UNIT_FEET = "Feet";
        public string UNIT_MILE = "Mile";
        /// <summary>
        /// The international nautical mile is 1852 metres.
        /// </summary>
        public string UNIT_NAUTICAL_MILE = "Nautical mile";

        // Help: units of area and volume
        public string UNIT_METRE2 = "Square metre";
        public string UNIT_CENTIMETRE2 = "Square centimetre";
        public string UNIT_MILLIMETRE2 = "Square millimetre";
        /// <summary>
        /// An are is 100 m² and a hectare is 100 ares, or 10,000 m². A square kilometre is 100
        /// hectares.
        /// </summary>
        public string UNIT_ARE = "Are";
        public string UNIT_HECTARE = "Hectare";
        public string UNIT_ACRE = "Acre";
        public string UNIT_KILOMETRE2 = "Square kilometre";
        public string UNIT_MILLIMETRE3 = "Cubic millimetre";
        public string UNIT_CENTIMETRE3 = "Cubic centimetre";
        public string UNIT_METRE3 = "Cubic metre";
        public string UNIT_KILOMETRE3 = "Cubic kilometre";
        /// <summary>
        /// A millilitre is 1 cm³ and a litre is 1000 cm³, or 0.001 m³.
        /// </summary>
        public string UNIT_MILLILITRE = "Millilitre";
        public string UNIT_LITRE = "Litre";
        public string UNIT_GALLON = "Gallon";
        public string UNIT_PINT = "Pint";

        // Help: units of time
        public string UNIT_SECOND = "Second";
        public string UNIT_MILLISECOND = "Millisecond";
        /// <summary>
        /// A minute is 60 seconds, an hour 3600, a day 86,400, and a week 604,800.
        /// </summary>
        public string UNIT_MINUTE = "Minute";
        public string UNIT_HOUR = "Hour";
        public string UNIT_DAY = "Day";
        public string UNIT_WEEK = "Week";
        /// <summary>
        /// 365.25 days × 86,400 seconds per day is 31,557,600 seconds.
        /// </summary>
        public string UNIT_JULIAN_YEAR = "Julian year = 365.25 days";

        // Help: units of mass
        public string UNIT_KILOGRAM = "Kilogram";
        public string UNIT_GRAM = "Gram";
        public string UNIT_MILLIGRAM = "Milligram";
        public string UNIT_DECAGRAM = "Decagram";
        /// <summary>
        /// A tonne is 1000 kg and a decagram is 10 g.
        /// </summary>
        public string UNIT_TONNE = "Tonne";
        public string UNIT_OUNCE = "Ounce";
        public string UNIT_POUND = "Pound";

        // Help: units of information
        public string UNIT_BIT = "Bit";
        public string UNIT_KILOBIT = "Kilobit";
        public string UNIT_MEGABIT = "Megabit";
        public string UNIT_GIGABIT = "Gigabit";
        public string UNIT_TERABIT = "Terabit";
        public string UNIT_PETABIT = "Petabit";
        public string UNIT_EXABIT = "Exabit";
        public string UNIT_ZETTABIT = "Zettabit";
        public string UNIT_YOTTABIT = "Yottabit";
        /// <summary>
        /// A byte is 8 bits. The kilo-to-yotta names for bits and bytes use the same prefix list as
        /// the metric prefixes above.
        /// </summary>
        public string UNIT_BYTE = "Byte";
        public string UNIT_KILOBYTE = "Kilobyte";
        public string UNIT_MEGABYTE = "Megabyte";
        public string UNIT_GIGABYTE = "Gigabyte";
        public string UNIT_TERABYTE = "Terabyte";
        public string UNIT_PETABYTE = "Petabyte";
        public string UNIT_EXABYTE = "Exabyte";
        public string UNIT_ZETTABYTE = "Zettabyte";
        public string UNIT_YOTTABYTE = "Yottabyte";

        // Help: units of energy
        public string UNIT_JOULE = "Joule";
        public string UNIT_ELECTRONO_VOLT = "Electronvolt";
        /// <summary>
        /// The kilo-, mega-, giga- and tera-electronvolt texts apply the prefixes 10^3, 10^6, 10^9
        /// and 10^12 to the electronvolt.
        /// </summary>
        public string UNIT_KILO_ELECTRONO_VOLT = "Kiloelectronvolt";
        public string UNIT_MEGA_ELECTRONO_VOLT = "Megaelectronvolt";
        public string UNIT_GIGA_ELECTRONO_VOLT = "Gigaelectronvolt";
        public string UNIT_TERA_ELECTRONO_VOLT = "Teraelectronvolt";

        // Help: units of speed and acceleration
        public string UNIT_METRE_PER_SECOND = "Metre per second";
        /// <summary>
        /// 1 km/h is 1000/3600 m/s, about 0.278 m/s. A knot is 1852/3600 m/s, about 0.514 m/s.
        /// </summary>
        public string UNIT_KILOMETRE_PER_HOUR = "Kilometre per hour";
        public string UNIT_MILE_PER_HOUR = "Mile per hour";
        public string UNIT_KNOT = "Knot (nautical mile per hour)";
        public string UNIT_METRE_PER_SECOND2 = "Metre per second squared";
        /// <summary>
        /// 1 km/h² is 1000/3600² m/s², about 7.7 × 10^−5 m/s².
        /// </summary>
        public string UNIT_KILOMETRE_PER_HOUR2 = "Kilometre per hour squared";
        public string UNIT_MILE_PER_HOUR2 = "Mile per hour squared";

        // Help: units of angle
        public string UNIT_RADIAN_ARC = "Radian";
        /// <summary>
        /// A radian is 180/π degrees, about 57.296. A minute of arc is 1/60 of a degree, and a
        /// second of arc is 1/3600.
        /// </summary>
        public string UNIT_DEGREE_ARC = "Degree of arc";
        public string UNIT_MINUTE_ARC = "Minute of arc";
        public string UNIT_SECOND_ARC = "Second of arc";
    }
}
