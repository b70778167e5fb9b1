/*
 * Fills in the Korean text for every user-facing message and help label that the StringResources
 * base declares, all inside one constructor. The object has no logic of its own. Callers read the
 * assigned fields, so the output language depends only on which resource subclass gets
 * constructed. The messages cover LaTeX and MathJSON conversion, syntax checking, evaluation
 * limits, calculation-step reports, serialization and file-path problems. After them come help
 * captions and descriptions for operators, functions, constants and units. The base constructor
 * runs before these assignments, so any base field not assigned here keeps whatever value the base
 * gave it.
 */
namespace org.mariuszgromada.math.mxparser {
    /// <summary>
    /// Declared internal, so only code in the same assembly can name or construct it. It adds no
    /// members of its own: every name assigned below is a field it inherits from StringResources.
    /// </summary>
    internal class StringResourcesKorean : StringResources {
        /// <summary>
        /// Takes no arguments and does no I/O. Each assignment is a literal, or for the security
        /// warning a concatenation of literals with StringInvariant.NEW_LINE. Constructing a second
        /// instance simply repeats the same assignments into that new object.
        /// </summary>
        internal StringResourcesKorean() {
            // Holds the language's own name written in Korean, not an English label, so a language
            // list built from this field shows the native spelling.
            USER_LANGUAGE = "한국어";
            // This group covers LaTeX conversion. None of these texts has a placeholder, so each
            // is reported as a fixed sentence with no detail substituted in.
            LATEX_INVALID_ARGUMENT = "잘못된 LaTeX 변환 인수";
            LATEX_RESOURCE_LIMIT = "LaTeX 변환 리소스 한도 초과";
            LATEX_INVALID_MXPARSER_SOURCE = "LaTeX로 내보낼 mXparser 식이 잘못되었습니다";
            LATEX_INVALID_SYNTAX = "잘못된 LaTeX 구문";
            LATEX_UNSUPPORTED_NOTATION = "지원되지 않는 LaTeX 표기";
            LATEX_AMBIGUOUS_NOTATION = "여러 가지로 해석할 수 있는 LaTeX 표기";
            // This group covers MathJSON conversion. Several entries below carry a {0} slot in
            // .NET composite-format style, and a translation must keep that slot so the caller's
            // value still appears.
            MATHJSON_INVALID_ARGUMENT = "잘못된 MathJSON 변환 인수";
            MATHJSON_INVALID_JSON = "잘못된 JSON 구문";
            MATHJSON_INVALID_SHAPE = "잘못된 MathJSON 구조";
            MATHJSON_INPUT_ERROR_NODE = "MathJSON 입력의 루트가 Error 노드입니다";
            // The {0} slot comes after the colon, so the rejected name is printed at the end of
            // the Korean sentence.
            MATHJSON_INVALID_NAME = "잘못된 MathJSON 이름: {0}";
            MATHJSON_NAME_COLLISION = "MathJSON 변환 중 이름 충돌";
            // The label means there is no definition for the item. The unresolved name fills {0}
            // after the colon, just as the external-definition and extension messages that follow
            // place their names.
            MATHJSON_UNRESOLVED_REFERENCE = "정의가 없습니다: {0}";
            MATHJSON_EXTERNAL_DEFINITION = "식에 외부 정의가 필요합니다: {0}";
            MATHJSON_MXPARSER_EXTENSION = "mXparser 전용 연산 또는 참조: {0}";
            // Korean puts the possessive particle right after the slot, so {0} must stay at the
            // start: the substituted name reads as the owner of the wrong argument count.
            MATHJSON_WRONG_ARGUMENT_COUNT = "{0}의 인수 개수가 잘못되었습니다";
            MATHJSON_UNSUPPORTED_CONSTRUCT = "지원되지 않는 MathJSON 구문 요소";
            MATHJSON_UNSUPPORTED_NUMBER = "MathJSON 변환에서 지원되지 않는 수";
            MATHJSON_UNSUPPORTED_DEFINITION = "MathJSON 변환에서 지원되지 않는 정의 또는 바인딩";
            // Names the built-in whose notation is unavailable through {0}, placed at the end in
            // the same way as the other colon-terminated MathJSON messages.
            MATHJSON_BUILTIN_SPELLING_UNAVAILABLE = "기본 제공 요소의 표기를 사용할 수 없습니다: {0}";
            MATHJSON_INVALID_MXPARSER_SOURCE = "잘못된 mXparser 식";
            MATHJSON_EMISSION_MISMATCH = "MathJSON 변환에서 원래 식을 보존할 수 없습니다";
            // Here {0} sits inside parentheses after the sentence. Whatever identifies the
            // exceeded limit appears there, for example the text ending in (5) when the argument
            // is 5.
            MATHJSON_RESOURCE_LIMIT = "MathJSON 변환 한도를 초과했습니다({0})";
            // Reports that a physical quantity was converted to metres, which is the only unit
            // this text names.
            MATHJSON_UNIT_PROJECTED_TO_SCALAR = "물리량을 미터로 환산했습니다";
            // The syntax-check status texts start here. They are full sentences ending in a
            // period, or an ellipsis for the starting notice, so they can be shown as they are.
            STARTING_SYNTAX_CHECK = "구문 검사를 시작합니다...";
            NO_ERRORS_DETECTED = "오류가 발견되지 않았습니다.";
            NO_ERRORS_DETECTED_IN_ARGUMENT_DEFINITION = "인수 정의에서 오류가 발견되지 않았습니다.";
            NO_ERRORS_DETECTED_IN_RECURSIVE_ARGUMENT_DEFINITION = "재귀 인수 정의에서 오류가 발견되지 않았습니다.";
            NO_ERRORS_DETECTED_IN_FUNCTION_DEFINITION = "함수 정의에서 오류가 발견되지 않았습니다.";
            NO_ERRORS_DETECTED_IN_CONSTANT_DEFINITION = "상수 정의에서 오류가 발견되지 않았습니다.";
            // These separate the lexical-error case from the general errors-found case. They also
            // separate an expression already checked and found valid from one whose status is
            // unknown.
            LEXICAL_ERROR_HAS_BEEN_FOUND = "어휘 분석 오류가 발견되었습니다.";
            ERRORS_HAVE_BEEN_FOUND = "오류가 발견되었습니다.";
            ALREADY_CHECKED_NO_ERRORS = "이미 구문 검사를 마쳤으며 오류가 없었습니다.";
            SYNTAX_STATUS_UNKNOWN = "구문 검사 상태를 알 수 없습니다.";
            PROBLEM_WITH_EXPRESSION_SYNTAX = "식의 구문에 문제가 있습니다.";
            // ENCOUNTERED, AT_INDEX and the two expecting labels are bare fragments with no
            // placeholder and no period. Any token text or position they refer to must be supplied
            // by whoever builds the message.
            ENCOUNTERED = "발견된 토큰";
            AT_INDEX = "위치";
            WAS_EXPECTING = "예상한 토큰";
            WAS_EXPECTING_ONE_OF = "예상한 토큰은 다음 중 하나입니다";
            // Both unexpected-failure texts ask the user to report a possible parser error. The
            // second one names the lexical analyzer as the place where the failure happened.
            UNEXPECTED_EXCEPTION_WAS_ENCOUNTERED = "예기치 않은 예외가 발생했습니다. 파서 오류일 수 있으니 신고해 주세요.";
            UNEXPECTED_TOKEN_MANAGER_ERROR_WAS_ENCOUNTERED = "어휘 분석기에서 예기치 않은 오류가 발생했습니다. 파서 오류일 수 있으니 신고해 주세요.";
            EXPRESSION_STRING_IS_EMPTY = "식의 문자열이 비어 있습니다.";
            EXPRESSION_DOES_NOT_CONTAIN_ANY_TOKENS = "식에 토큰이 없습니다.";
            // Points the user to their own defined elements and mentions the option to override
            // built-in tokens as the way out of a keyword clash.
            DUPLICATED_KEYWORD = "중복된 키워드가 발견되었습니다. 사용자 정의 요소를 확인하세요. 기본 제공 토큰을 덮어쓰는 옵션을 사용할 수 있습니다.";
            ELEMENT = "요소";
            ERROR = "오류";
            EXCEPTION = "예외";
            TOKEN = "토큰";
            INDEX = "인덱스";
            INVALID_TOKEN = "잘못된 토큰입니다.";
            // Same advice as MULTIPLICATION_OPERATOR_MISSING_TRY_IMPLIED_MULTIPLICATION_MODE
            // below, but prefixed with the invalid-token sentence, so it can stand alone where no
            // separate invalid-token line is printed.
            INVALID_TOKEN_POSSIBLY_MISSING_MULTIPLICATION_OPERATOR = "잘못된 토큰입니다. 곱셈 연산자가 빠졌을 수 있습니다. 암시적 곱셈 모드를 사용해 보세요.";
            EXPRESSION_TOKENS = "식의 토큰";
            NULL_TOKENS_LIST = "토큰 목록이 null입니다";
            // Both extended-body texts state that no errors are assumed for such definitions,
            // instead of reporting the result of a check.
            FUNCTION_WITH_EXTENDED_BODY_NO_ERRORS = "확장 본문이 있는 사용자 정의 함수입니다. 오류가 없다고 가정합니다.";
            ARGUMENT_WITH_EXTENDED_BODY_NO_ERRORS = "확장 본문이 있는 사용자 정의 인수입니다. 오류가 없다고 가정합니다.";
            PROVIDED_EXTENSION_IS_NULL = "전달된 확장이 null입니다.";
            PROVIDED_STRING_IS_NULL = "전달된 문자열이 null입니다.";
            PROVIDED_ELEMENTS_ARE_NULL = "전달된 요소가 null입니다.";
            MULTIPLICATION_OPERATOR_MISSING_TRY_IMPLIED_MULTIPLICATION_MODE = "곱셈 연산자가 빠졌을 수 있습니다. 암시적 곱셈 모드를 사용해 보세요.";
            // These four announce which kind of user definition is being checked: dependent
            // argument, recursive argument, ordinary function or variadic function.
            STARTING_SYNTAX_CHECK_DEPENDENT_ARGUMENT = "사용자 정의 종속 인수의 구문을 검사합니다.";
            STARTING_SYNTAX_CHECK_RECURSIVE_ARGUMENT = "사용자 정의 재귀 인수의 구문을 검사합니다.";
            STARTING_SYNTAX_CHECK_USER_DEFINED_FUNCTION = "사용자 정의 함수의 구문을 검사합니다.";
            STARTING_SYNTAX_CHECK_VARIADIC_USER_DEFINED_FUNCTION = "사용자 정의 가변 인수 함수의 구문을 검사합니다.";
            ARGUMENT_WAS_EXPECTED = "사용자 정의 인수가 필요합니다.";
            RECURSIVE_ARGUMENT_EXPECTING_1_PARAMETER = "사용자 정의 재귀 인수에는 매개변수가 하나 필요합니다.";
            INCORRECT_NUMBER_OF_PARAMETERS_IN_USER_DEFINED_FUNCTION = "사용자 정의 함수의 매개변수 개수가 잘못되었습니다.";
            INCORRECT_NUMBER_OF_FUNCTION_PARAMETERS = "함수의 매개변수 개수가 잘못되었습니다.";
            // EXPECTED and PROVIDED translate as required count and supplied count. They are
            // labels for numbers shown next to them, not sentences.
            EXPECTED = "필요한 개수";
            PROVIDED = "전달된 개수";
            // Adds to the parameter-count message that at least one argument is needed, so a call
            // with zero arguments gets a concrete minimum.
            USER_DEFINED_FUNCTION_EXPECTING_AT_LEAST_ONE_ARGUMENT = "사용자 정의 함수의 매개변수 개수가 잘못되었습니다. 인수가 하나 이상 필요합니다.";
            EXPECTED_EVEN_NUMBER_OF_ARGUMENTS = "짝수 개의 인수가 필요합니다.";
            INVALID_FUNCTION_NAME = "잘못된 함수 이름입니다.";
            INVALID_ARGUMENT_NAME = "잘못된 인수 이름입니다.";
            INVALID_CONSTANT_NAME = "잘못된 상수 이름입니다.";
            INVALID_FUNCTION_DEFINITION = "잘못된 함수 정의입니다.";
            INVALID_ARGUMENT_DEFINITION = "잘못된 인수 정의입니다.";
            INVALID_CONSTANT_DEFINITION = "잘못된 상수 정의입니다.";
            PATTERN_DOES_NOT_MATCH = "패턴과 일치하지 않습니다.";
            PATTERN_EXAMPLES = "패턴 예";
            CONSTANT_WAS_EXPECTED = "상숫값이 필요합니다.";
            USER_CONSTANT_WAS_EXPECTED = "사용자 정의 상수가 필요합니다.";
            UNARY_FUNCTION_EXPECTS_1_PARAMETER = "단항 함수에는 매개변수가 1개 필요합니다.";
            BINARY_FUNCTION_EXPECTS_2_PARAMETERS = "이항 함수에는 매개변수가 2개 필요합니다.";
            TERNARY_FUNCTION_EXPECTS_3_PARAMETERS = "삼항 함수에는 매개변수가 3개 필요합니다.";
            // The accepted parameter counts are written into the text: 2, 3, 4 or 5 here, 3 or 5
            // for the nth-order derivative, 4 for integral and solve, 4 or 5 for iterated
            // operators, and 2 or 3 for differences.
            DERIVATIVE_OPERATOR_EXPECTS_2_OR_3_OR_4_OR_5_CALCULUS_PARAMETERS = "미분 연산자에는 매개변수가 2개, 3개, 4개 또는 5개 필요합니다.";
            ARGUMENT_WAS_EXPECTED_IN_A_DERIVATIVE_OPERATOR_INVOCATION = "미분 연산자 호출에는 인수가 필요합니다.";
            // Tells the user to check the operator's parameters when a keyword repeats inside a
            // calculus call. The next entry asks for a single token naming the argument or
            // unknown.
            DUPLICATED_KEYWORDS_WERE_FOUND_IN_THE_CALCULUS_OPERATOR_INVOCATION = "미적분 연산자 호출에서 중복된 키워드가 발견되었습니다. 연산자의 매개변수를 확인하세요.";
            ONE_TOKEN_WAS_EXPECTED_IN_THE_CALCULUS_OPERATOR_INVOCATION = "미적분 연산자 호출에는 인수 또는 미지수를 나타내는 토큰 하나가 필요합니다.";
            NTH_ORDER_DERIVATIVE_OPERATOR_EXPECTS_3_OR_5_CALCULUS_PARAMETERS = "n계 미분 연산자에는 매개변수가 3개 또는 5개 필요합니다.";
            INTEGRAL_SOLVE_OPERATOR_EXPECTS_4_CALCULUS_PARAMETERS = "적분 또는 방정식 풀이 연산자에는 매개변수가 4개 필요합니다.";
            ITERATED_OPERATOR_EXPECTS_4_OR_5_CALCULUS_PARAMETERS = "반복 연산자에는 매개변수가 4개 또는 5개 필요합니다.";
            FORWARD_BACKWARD_DIFFERENCE_EXPECTS_2_OR_3_PARAMETERS = "전진 또는 후진 차분 연산자에는 매개변수가 2개 또는 3개 필요합니다.";
            FORWARD_BACKWARD_DIFFERENCE_ARGUMENT_WAS_EXPECTED = "전진 또는 후진 차분 연산자 호출에는 인수가 필요합니다.";
            AT_LEAST_ONE_ARGUMENT_WAS_EXPECTED = "인수가 하나 이상 필요합니다.";
            // These evaluation-limit texts name different causes: recursion count, evaluation
            // depth, stack space, work amount and derivative order. A user can therefore tell
            // which ceiling stopped the calculation.
            ERROR_WHILE_EXECUTING_THE_CALCULATE = "계산 중 오류가 발생했습니다.";
            RECURSION_CALLS_COUNTER_EXCEEDED = "허용된 최대 재귀 호출 횟수를 초과했습니다.";
            EVALUATION_DEPTH_LIMIT_EXCEEDED = "최대 계산 깊이를 초과했습니다.";
            EVALUATION_STACK_OVERFLOW = "계산 중 스택 공간이 부족해졌습니다.";
            EVALUATION_WORK_LIMIT_EXCEEDED = "계산 작업량 한도를 초과했습니다.";
            DERIVATIVE_ORDER_LIMIT_EXCEEDED = "미분 차수가 허용된 상한을 초과합니다.";
            RECURSION_CALLS_COUNTER = "재귀 호출 횟수";
            STARTING_CALCULATION_LOOP = "계산 반복을 시작합니다.";
            // Covers three ways a calculation can end early: a cancel request, an unexpected token
            // level, and a token that cannot be handled. The last two again ask for a parser-error
            // report.
            CANCEL_REQUEST_FINISHING = "취소 요청을 받아 계산을 종료합니다.";
            INTERNAL_ERROR_STRANGE_TOKEN_LEVEL_FINISHING = "내부 오류로 계산을 종료합니다. 예상하지 못한 토큰 레벨입니다. 파서 오류일 수 있으니 신고해 주세요.";
            FATAL_ERROR_DO_NOT_KNOW_WHAT_TO_DO_WITH_THE_ENCOUNTERED_TOKEN = "치명적 오류로 발견된 토큰을 처리할 수 없습니다. 파서 오류일 수 있으니 신고해 주세요.";
            MAXIMUM_ERROR_MESSAGE_LENGTH_EXCEEDED = "오류 메시지의 최대 길이를 초과했습니다.";
            // Short labels used as captions, for example in status output and help tables. SINCE
            // means introduced-in version and heads a version column.
            STARTING = "시작하는 중...";
            PARSING = "구문 분석";
            FULLY_COMPILED = "컴파일 완료";
            CALCULATED_VALUE = "계산된 값";
            EXITING = "종료합니다.";
            DONE = "완료.";
            KEYWORD = "키워드";
            SYNTAX = "구문";
            NUMBER = "수";
            NUMBER_LITERAL = "숫자 리터럴";
            TYPE = "유형";
            SINCE = "도입 버전";
            DESCRIPTION = "설명";
            // The calculation-steps report texts. CALC_STEPS_REGISTER_FOR ends with a colon, so
            // the reported item follows it on the same line.
            CALC_STEPS_REGISTER_IS_EMPTY = "계산 단계 기록이 비어 있습니다.";
            CALC_STEPS_REGISTER_FOR = "계산 단계 기록:";
            ARGUMENT = "인수";
            FUNCTION = "함수";
            EXPRESSION = "식";
            RESULT = "결과";
            COMPUTING_TIME = "계산 시간";
            GROUP_SHORT = "그룹";
            NUMBER_SHORT = "번호";
            // FIRST and LAST are bare ordinal labels. Their layout depends on the step report that
            // uses them.
            FIRST = "첫째";
            LAST = "마지막";
            DESCRIPTION_SHORT = "설명";
            STEP = "단계";
            // Both serialization notices end with a colon, so whatever follows them completes the
            // line.
            SERIALIZATION_PERFORMED = "직렬화가 완료되었습니다:";
            DESERIALIZATION_PERFORMED = "역직렬화가 완료되었습니다:";
            // These texts reject bad inputs before any file work: a null object, a null path, an
            // empty path and null data. The next two end with a colon so the offending path can be
            // appended.
            NULL_OBJECT_PROVIDED = "객체로 null이 전달되었습니다.";
            NULL_FILE_PATH_PROVIDED = "파일 경로로 null이 전달되었습니다.";
            FILE_PATH_ZERO_LENGTH_PROVIDED = "파일 경로가 비어 있습니다.";
            FILE_PATH_IS_NOT_A_FILE = "이 경로는 파일을 가리키지 않습니다:";
            FILE_PATH_NOT_EXISTS = "파일 경로가 존재하지 않습니다:";
            NULL_DATA_PROVIDED = "데이터로 null이 전달되었습니다.";
            // The enabled and disabled notices are worded as a pair: one warns that the risk has
            // been accepted, the other says binary serialization can be switched on once the
            // security risk is understood.
            BINARY_SERIALIZATION_ENABLED = "바이너리 직렬화가 활성화되어 있습니다. 위험을 이해한 상태에서 필요한 경우에만 사용하세요.";
            BINARY_SERIALIZATION_DISABLED = "바이너리 직렬화가 비활성화되어 있습니다. 보안 위험을 이해한다면 활성화할 수 있습니다.";
            USER_DEFINED_EXPRESSION = "사용자 정의 식";
            USER_DEFINED_ARGUMENT = "사용자 정의 인수";
            USER_DEFINED_CONSTANT = "사용자 정의 상수";
            USER_DEFINED_FUNCTION = "사용자 정의 함수";
            USER_DEFINED_RECURSIVE_ARGUMENT = "사용자 정의 재귀 인수";
            HELP_CONTENT_LIMITED_TO_QUERY = "검색 조건과 일치하는 도움말";
            ALL_HELP_CONTENT = "전체 도움말.";
            CAPTION = "제목";
            // Joins eight sentences with StringInvariant.NEW_LINE, including one after the last.
            // The warning therefore ends with a line break, and it spans as many lines as NEW_LINE
            // produces between the sentences.
            WARNING_BINARY_SERIALIZATION_SECURITY_RISKS = "보안 경고:" + StringInvariant.NEW_LINE +
                "신뢰할 수 없는 출처의 데이터를 역직렬화하면 애플리케이션에 보안 취약점이 생길 수 있습니다." + StringInvariant.NEW_LINE +
                "역직렬화 설정에 따라 해당 데이터로 인해 임의 코드 실행이나 서비스 거부가 발생할 수 있습니다." + StringInvariant.NEW_LINE +
                "이러한 데이터는 네트워크 클라이언트 등 신뢰할 수 없는 출처에서 전달될 수 있습니다." + StringInvariant.NEW_LINE +
                "인증되지 않은 연결로 전송되는 동안 중간에서 변조되거나 로컬 저장소에서 조작될 수도 있습니다." + StringInvariant.NEW_LINE +
                "CyraTix.org-mXparser는 데이터의 진위를 확인하거나 변조를 막는 기능을 제공하지 않습니다." + StringInvariant.NEW_LINE +
                "역직렬화하기 전에 적절한 방법으로 데이터의 진위를 확인하세요." + StringInvariant.NEW_LINE +
                "신뢰할 수 없는 사용자 데이터를 역직렬화하여 피해를 입은 프로젝트, 기업, 직렬화 라이브러리 사용자가 많습니다." + StringInvariant.NEW_LINE;

            //help
            BINARY_RELATION = "이항 관계";
            // Category captions for the help listing. They group individual entries such as the
            // operator and constant descriptions that follow.
            BITWISE_OPERATOR = "비트 연산자";
            BOOLEAN_OPERATOR = "논리 연산자";
            CALCULUS_OPERATOR = "미적분 연산자";
            CONSTANT_VALUE = "상숫값";
            FUNCTION_1_ARG = "단항 함수";
            FUNCTION_2_ARG = "이항 함수";
            FUNCTION_3_ARG = "삼항 함수";
            FUNCTION_VARIADIC = "가변 인수 함수";
            OPERATOR = "연산자";
            PARSER_SYMBOL = "파서 기호";
            RANDOM_VARIABLE = "확률변수";
            UNIT = "단위";
            DIMENSIONLESS_UNIT = "무차원 단위";
            ITERATED_OPERATOR = "반복 연산자";
            RATIO_FRACTION = "비 / 분수";
            METRIC_PREFIX = "미터법 접두어";
            UNIT_OF_LENGTH = "길이 단위";
            UNIT_OF_AREA = "넓이 단위";
            UNIT_OF_VOLUME = "부피 단위";
            UNIT_OF_TIME = "시간 단위";
            UNIT_OF_MASS = "질량 단위";
            UNIT_OF_INFORMATION = "정보 단위";
            UNIT_OF_ENERGY = "에너지 단위";
            UNIT_OF_SPEED = "속력 단위";
            UNIT_OF_ACCELERATION = "가속도 단위";
            UNIT_OF_ANGLE = "각도 단위";
            PHYSICAL_CONSTANT = "물리 상수";
            ASTRONOMICAL_CONSTANT = "천문 상수";
            MATHEMATICAL_CONSTANT = "수학 상수";
            // PROBABILITY_DISTRIBUTION_FUNCTION is worded as probability density. The quantile
            // caption adds in parentheses that it is the inverse of the cumulative distribution
            // function.
            PROBABILITY_DISTRIBUTION_FUNCTION = "확률밀도";
            CUMULATIVE_DISTRIBUTION_FUNCTION = "누적분포함수";
            QUANTILE_FUNCTION = "분위수 함수(누적분포함수의 역함수)";
            STUDENTS_T_DISTRIBUTION = "스튜던트 t 분포";
            CHI_SQUARED_DISTRIBUTION = "카이제곱 분포";
            SNEDECORS_F_DISTRIBUTION = "피셔–스네데커 F 분포";
            UNIFORM_CONTINUOUS_DISTRIBUTION = "연속 균등분포";
            UNIFORM_DISCRETE_DISTRIBUTION = "이산 균등분포";
            NORMAL_DISTRIBUTION = "정규분포";
            RANDOM_INTEGER = "무작위 정수";
            RANDOM_NATURAL_NUMBER = "무작위 자연수";
            // Differs from RANDOM_NATURAL_NUMBER only in stating that 0 is included. That is the
            // only detail separating the two captions.
            RANDOM_NATURAL_NUMBER_INCLUDING_0 = "0을 포함하는 무작위 자연수";
            SPECIAL_FUNCTION = "특수함수";
            SEMI_MAJOR_AXIS = "장반경";
            // Descriptions for the six binary relations: equal, not equal, less, greater, less or
            // equal, greater or equal.
            BINARY_RELATION_EQ = "같음";
            BINARY_RELATION_NEQ = "같지 않음";
            BINARY_RELATION_LT = "작음";
            BINARY_RELATION_GT = "큼";
            BINARY_RELATION_LEQ = "작거나 같음";
            BINARY_RELATION_GEQ = "크거나 같음";
            // Each bitwise entry keeps the English mnemonic in parentheses, such as NOT or XOR.
            // The two shift entries instead say the shift is signed.
            BITWISE_OPERATOR_COMPL = "비트 보수(NOT)";
            BITWISE_OPERATOR_AND = "비트 논리곱(AND)";
            BITWISE_OPERATOR_XOR = "비트 배타적 논리합(XOR)";
            BITWISE_OPERATOR_OR = "비트 논리합(OR)";
            BITWISE_OPERATOR_LEFT_SHIFT = "부호 있는 왼쪽 비트 시프트";
            BITWISE_OPERATOR_RIGHT_SHIFT = "부호 있는 오른쪽 비트 시프트";
            BITWISE_OPERATOR_NAND = "비트 논리곱의 부정(NAND)";
            BITWISE_OPERATOR_NOR = "비트 논리합의 부정(NOR)";
            BITWISE_OPERATOR_XNOR = "비트 배타적 논리합의 부정(XNOR)";
            // The boolean descriptions use logic terms without mnemonics, except NOR, which adds
            // that it negates OR. Converse implication and the negated forms are listed
            // separately.
            BOOLEAN_OPERATOR_AND = "논리곱";
            BOOLEAN_OPERATOR_OR = "논리합";
            BOOLEAN_OPERATOR_NEG = "부정";
            BOOLEAN_OPERATOR_NAND = "셰퍼 획";
            BOOLEAN_OPERATOR_NOR = "피어스 화살표(논리합의 부정)";
            BOOLEAN_OPERATOR_XOR = "배타적 논리합";
            BOOLEAN_OPERATOR_IMP = "함의";
            BOOLEAN_OPERATOR_CIMP = "역함의";
            BOOLEAN_OPERATOR_NIMP = "함의의 부정";
            BOOLEAN_OPERATOR_CNIMP = "역함의의 부정";
            BOOLEAN_OPERATOR_EQV = "논리적 동치";
            // Calculus and statistical operators. VAR is described as unbiased variance, and STD
            // as the square root of that unbiased variance rather than by a separate name.
            CALCULUS_OPERATOR_SUM = "합(Σ)";
            CALCULUS_OPERATOR_PROD = "곱(Π)";
            CALCULUS_OPERATOR_INT = "정적분";
            CALCULUS_OPERATOR_DER = "미분";
            CALCULUS_OPERATOR_DER_LEFT = "좌미분";
            CALCULUS_OPERATOR_DER_RIGHT = "우미분";
            CALCULUS_OPERATOR_DERN = "n계 미분";
            CALCULUS_OPERATOR_FORW_DIFF = "전진 차분";
            CALCULUS_OPERATOR_BACKW_DIFF = "후진 차분";
            CALCULUS_OPERATOR_AVG = "산술평균";
            CALCULUS_OPERATOR_VAR = "불편분산";
            CALCULUS_OPERATOR_STD = "불편분산의 제곱근";
            CALCULUS_OPERATOR_MIN = "최솟값";
            CALCULUS_OPERATOR_MAX = "최댓값";
            // Describes the solve operator as root finding, which matches the four-parameter rule
            // given in INTEGRAL_SOLVE_OPERATOR_EXPECTS_4_CALCULUS_PARAMETERS above.
            CALCULUS_OPERATOR_SOLVE = "방정식 풀이(근 찾기)";
            // The mathematical constants. Names without a settled Korean form, such as
            // Embree–Trefethen, keep their Latin spelling. The others use Korean transliterations
            // joined by an en dash.
            CONSTANT_VALUE_PI = "원주율 π(아르키메데스 수 또는 루돌프 수)";
            CONSTANT_VALUE_EULER = "오일러 수 또는 네이피어 수(자연로그의 밑)";
            CONSTANT_VALUE_EULER_MASCHERONI = "오일러–마스케로니 상수";
            CONSTANT_VALUE_GOLDEN_RATIO = "황금비";
            CONSTANT_VALUE_PLASTIC = "플라스틱 수";
            CONSTANT_VALUE_EMBREE_TREFETHEN = "Embree–Trefethen 상수";
            CONSTANT_VALUE_FEIGENBAUM_DELTA = "파이겐바움 델타 상수";
            CONSTANT_VALUE_FEIGENBAUM_ALPHA = "파이겐바움 알파 상수";
            CONSTANT_VALUE_TWIN_PRIME = "쌍둥이 소수 상수";
            CONSTANT_VALUE_MEISSEL_MERTEENS = "Meissel–Mertens 상수";
            CONSTANT_VALUE_BRAUN_TWIN_PRIME = "쌍둥이 소수에 대한 브룬 상수";
            CONSTANT_VALUE_BRAUN_PRIME_QUADR = "네쌍둥이 소수에 대한 브룬 상수";
            CONSTANT_VALUE_BRUIJN_NEWMAN = "드 브라윈–뉴먼 상수";
            CONSTANT_VALUE_CATALAN = "카탈랑 상수";
            CONSTANT_VALUE_LANDAU_RAMANUJAN = "란다우–라마누잔 상수";
            CONSTANT_VALUE_VISWANATH = "Viswanath 상수";
            CONSTANT_VALUE_LEGENDRE = "르장드르 상수";
            CONSTANT_VALUE_RAMANUJAN_SOLDNER = "라마누잔–졸드너 상수";
            CONSTANT_VALUE_ERDOS_BORWEIN = "에르되시–보와인 상수";
            CONSTANT_VALUE_BERNSTEIN = "베른슈타인 상수";
            CONSTANT_VALUE_GAUSS_KUZMIN_WIRSING = "Gauss–Kuzmin–Wirsing 상수";
            CONSTANT_VALUE_HAFNER_SARNAK_MCCURLEY = "Hafner–Sarnak–McCurley 상수";
            CONSTANT_VALUE_GOLOMB_DICKMAN = "골롬–딕먼 상수";
            CONSTANT_VALUE_CAHEN = "Cahen 상수";
            CONSTANT_VALUE_LAPLACE_LIMIT = "라플라스 한계 상수";
            CONSTANT_VALUE_ALLADI_GRINSTEAD = "Alladi–Grinstead 상수";
            CONSTANT_VALUE_LENGYEL = "Lengyel 상수";
            CONSTANT_VALUE_LEVY = "레비 상수";
            CONSTANT_VALUE_APERY = "아페리 상수";
            CONSTANT_VALUE_MILLS = "밀스 상수";
            CONSTANT_VALUE_BACKHOUSE = "Backhouse 상수";
            CONSTANT_VALUE_PORTER = "Porter 상수";
            CONSTANT_VALUE_LIEB_QUARE_ICE = "리프의 정사각 얼음 상수";
            CONSTANT_VALUE_NIVEN = "니븐 상수";
            CONSTANT_VALUE_SIERPINSKI = "시에르핀스키 상수";
            CONSTANT_VALUE_KHINCHIN = "힌친 상수";
            CONSTANT_VALUE_FRANSEN_ROBINSON = "Fransen–Robinson 상수";
            CONSTANT_VALUE_LANDAU = "란다우 상수";
            CONSTANT_VALUE_PARABOLIC = "포물선 상수";
            CONSTANT_VALUE_OMEGA = "오메가 상수";
            CONSTANT_VALUE_MRB = "MRB 상수";
            CONSTANT_VALUE_LI2 = "2에서의 로그 적분";
            CONSTANT_VALUE_GOMPERTZ = "곰페르츠 상수";
            // The physical constants. The reduced Planck constant also gives its alternative name,
            // the Dirac constant, in parentheses.
            CONSTANT_VALUE_LIGHT_SPEED = "진공에서의 광속";
            CONSTANT_VALUE_GRAVITATIONAL_CONSTANT = "만유인력 상수";
            CONSTANT_VALUE_GRAVIT_ACC_EARTH = "지구의 중력 가속도";
            CONSTANT_VALUE_PLANCK_CONSTANT = "플랑크 상수";
            CONSTANT_VALUE_PLANCK_CONSTANT_REDUCED = "축약 플랑크 상수(디랙 상수)";
            CONSTANT_VALUE_PLANCK_LENGTH = "플랑크 길이";
            CONSTANT_VALUE_PLANCK_MASS = "플랑크 질량";
            CONSTANT_VALUE_PLANCK_TIME = "플랑크 시간";
            // Astronomical entries follow a fixed pattern for each body: mean radius, mass, and
            // for planets and the Moon a distance explained in parentheses as the orbit's
            // semi-major axis.
            CONSTANT_VALUE_LIGHT_YEAR = "광년";
            CONSTANT_VALUE_ASTRONOMICAL_UNIT = "천문 단위";
            CONSTANT_VALUE_PARSEC = "파섹";
            CONSTANT_VALUE_KILOPARSEC = "킬로파섹";
            CONSTANT_VALUE_EARTH_RADIUS_EQUATORIAL = "지구의 적도 반지름";
            CONSTANT_VALUE_EARTH_RADIUS_POLAR = "지구의 극반지름";
            CONSTANT_VALUE_EARTH_RADIUS_MEAN = "지구의 평균 반지름";
            CONSTANT_VALUE_EARTH_MASS = "지구의 질량";
            CONSTANT_VALUE_EARTH_SEMI_MAJOR_AXIS = "지구와 태양 사이의 거리(궤도의 장반경)";
            CONSTANT_VALUE_MOON_RADIUS_MEAN = "달의 평균 반지름";
            CONSTANT_VALUE_MOON_MASS = "달의 질량";
            CONSTANT_VALUE_MOON_SEMI_MAJOR_AXIS = "달과 지구 사이의 거리(궤도의 장반경)";
            CONSTANT_VALUE_SOLAR_RADIUS = "태양의 평균 반지름";
            CONSTANT_VALUE_SOLAR_MASS = "태양의 질량";
            CONSTANT_VALUE_MERCURY_RADIUS_MEAN = "수성의 평균 반지름";
            CONSTANT_VALUE_MERCURY_MASS = "수성의 질량";
            CONSTANT_VALUE_MERCURY_SEMI_MAJOR_AXIS = "수성과 태양 사이의 거리(궤도의 장반경)";
            CONSTANT_VALUE_VENUS_RADIUS_MEAN = "금성의 평균 반지름";
            CONSTANT_VALUE_VENUS_MASS = "금성의 질량";
            CONSTANT_VALUE_VENUS_SEMI_MAJOR_AXIS = "금성과 태양 사이의 거리(궤도의 장반경)";
            CONSTANT_VALUE_MARS_RADIUS_MEAN = "화성의 평균 반지름";
            CONSTANT_VALUE_MARS_MASS = "화성의 질량";
            CONSTANT_VALUE_MARS_SEMI_MAJOR_AXIS = "화성과 태양 사이의 거리(궤도의 장반경)";
            CONSTANT_VALUE_JUPITER_RADIUS_MEAN = "목성의 평균 반지름";
            CONSTANT_VALUE_JUPITER_MASS = "목성의 질량";
            CONSTANT_VALUE_JUPITER_SEMI_MAJOR_AXIS = "목성과 태양 사이의 거리(궤도의 장반경)";
            CONSTANT_VALUE_SATURN_RADIUS_MEAN = "토성의 평균 반지름";
            CONSTANT_VALUE_SATURN_MASS = "토성의 질량";
            CONSTANT_VALUE_SATURN_SEMI_MAJOR_AXIS = "토성과 태양 사이의 거리(궤도의 장반경)";
            CONSTANT_VALUE_URANUS_RADIUS_MEAN = "천왕성의 평균 반지름";
            CONSTANT_VALUE_URANUS_MASS = "천왕성의 질량";
            CONSTANT_VALUE_URANUS_SEMI_MAJOR_AXIS = "천왕성과 태양 사이의 거리(궤도의 장반경)";
            CONSTANT_VALUE_NEPTUNE_RADIUS_MEAN = "해왕성의 평균 반지름";
            CONSTANT_VALUE_NEPTUNE_MASS = "해왕성의 질량";
            CONSTANT_VALUE_NEPTUNE_SEMI_MAJOR_AXIS = "해왕성과 태양 사이의 거리(궤도의 장반경)";
            // The true and false descriptions state their numeric form: true is shown as 1 and
            // false as 0.
            CONSTANT_VALUE_TRUE = "1로 표시되는 논릿값 참";
            CONSTANT_VALUE_FALSE = "0으로 표시되는 논릿값 거짓";
            // Describes npar as a constant created automatically in user-defined functions that
            // returns how many parameters were passed. FUNCTION_1_ARG_PARAM below complements it.
            CONSTANT_VALUE_NPAR = "사용자 정의 함수에 자동으로 생성되며 전달된 매개변수 개수를 반환하는 상수";
            CONSTANT_VALUE_NAN = "수가 아닌 값(NaN)";
            // One-argument functions. The logarithm entries name their base in parentheses: e for
            // ln, 2 for log2, 10 for log10.
            FUNCTION_1_ARG_SIN = "사인";
            FUNCTION_1_ARG_COS = "코사인";
            FUNCTION_1_ARG_TAN = "탄젠트";
            FUNCTION_1_ARG_CTAN = "코탄젠트";
            FUNCTION_1_ARG_SEC = "시컨트";
            FUNCTION_1_ARG_COSEC = "코시컨트";
            FUNCTION_1_ARG_ASIN = "아크사인";
            FUNCTION_1_ARG_ACOS = "아크코사인";
            FUNCTION_1_ARG_ATAN = "아크탄젠트";
            FUNCTION_1_ARG_ACTAN = "아크코탄젠트";
            FUNCTION_1_ARG_LN = "자연로그(밑 e)";
            FUNCTION_1_ARG_LOG2 = "이진로그(밑 2)";
            FUNCTION_1_ARG_LOG10 = "상용로그(밑 10)";
            FUNCTION_1_ARG_RAD = "도를 라디안으로 변환";
            FUNCTION_1_ARG_EXP = "지수함수";
            FUNCTION_1_ARG_SQRT = "제곱근";
            FUNCTION_1_ARG_SINH = "쌍곡사인";
            FUNCTION_1_ARG_COSH = "쌍곡코사인";
            FUNCTION_1_ARG_TANH = "쌍곡탄젠트";
            FUNCTION_1_ARG_COTH = "쌍곡코탄젠트";
            FUNCTION_1_ARG_SECH = "쌍곡시컨트";
            FUNCTION_1_ARG_CSCH = "쌍곡코시컨트";
            FUNCTION_1_ARG_DEG = "라디안을 도로 변환";
            FUNCTION_1_ARG_ABS = "절댓값";
            FUNCTION_1_ARG_SGN = "부호 함수";
            FUNCTION_1_ARG_FLOOR = "내림";
            FUNCTION_1_ARG_CEIL = "올림";
            FUNCTION_1_ARG_NOT = "부정";
            FUNCTION_1_ARG_ARSINH = "역쌍곡사인";
            FUNCTION_1_ARG_ARCOSH = "역쌍곡코사인";
            FUNCTION_1_ARG_ARTANH = "역쌍곡탄젠트";
            FUNCTION_1_ARG_ARCOTH = "역쌍곡코탄젠트";
            FUNCTION_1_ARG_ARSECH = "역쌍곡시컨트";
            FUNCTION_1_ARG_ARCSCH = "역쌍곡코시컨트";
            // SA is described as the normalized sinc function and SINC as the unnormalized one.
            // Each description is fixed to its own field.
            FUNCTION_1_ARG_SA = "정규화된 sinc 함수";
            FUNCTION_1_ARG_SINC = "정규화하지 않은 sinc 함수";
            FUNCTION_1_ARG_BELL_NUMBER = "벨 수";
            FUNCTION_1_ARG_LUCAS_NUMBER = "뤼카 수";
            FUNCTION_1_ARG_FIBONACCI_NUMBER = "피보나치 수";
            FUNCTION_1_ARG_HARMONIC_NUMBER = "조화수";
            FUNCTION_1_ARG_IS_PRIME = "소수 판정";
            FUNCTION_1_ARG_PRIME_COUNT = "소수 개수 세기";
            FUNCTION_1_ARG_EXP_INT = "지수 적분";
            FUNCTION_1_ARG_LOG_INT = "로그 적분";
            FUNCTION_1_ARG_OFF_LOG_INT = "오프셋 로그 적분";
            FUNCTION_1_ARG_GAUSS_ERF = "가우스 오차 함수";
            FUNCTION_1_ARG_GAUSS_ERFC = "가우스 상보 오차 함수";
            FUNCTION_1_ARG_GAUSS_ERF_INV = "가우스 오차 함수의 역함수";
            FUNCTION_1_ARG_GAUSS_ERFC_INV = "가우스 상보 오차 함수의 역함수";
            FUNCTION_1_ARG_ULP = "최하위 자릿값 단위(ULP)";
            // States the result in words: true when the value is NaN, false otherwise. This
            // matches the 1 and 0 forms given for the boolean constants.
            FUNCTION_1_ARG_ISNAN = "값이 NaN이면 참, 그 외에는 거짓을 반환합니다";
            FUNCTION_1_ARG_NDIG10 = "10진법에서 수의 자릿수";
            FUNCTION_1_ARG_NFACT = "소인수분해에서 서로 다른 소인수의 개수";
            FUNCTION_1_ARG_ARCSEC = "아크시컨트";
            FUNCTION_1_ARG_ARCCSC = "아크코시컨트";
            FUNCTION_1_ARG_GAMMA = "감마 함수";
            // The two Lambert W entries differ only in the branch they name, the principal branch
            // 0 and branch −1. Both mention the omega function and product logarithm aliases.
            FUNCTION_1_ARG_LAMBERT_W0 = "람베르트 W 함수의 주가지(0). 오메가 함수 또는 곱의 로그라고도 합니다";
            FUNCTION_1_ARG_LAMBERT_W1 = "람베르트 W 함수의 −1번 가지. 오메가 함수 또는 곱의 로그라고도 합니다";
            FUNCTION_1_ARG_SGN_GAMMA = "감마 함수의 부호";
            FUNCTION_1_ARG_LOG_GAMMA = "감마 함수의 로그";
            FUNCTION_1_ARG_DI_GAMMA = "디감마 함수(감마 함수의 로그 도함수)";
            // Says param returns the value of the parameter at index 'i'. The quoted i is the
            // index name used in the text.
            FUNCTION_1_ARG_PARAM = "사용자 정의 함수에 자동으로 생성되며 인덱스 'i'에 있는 매개변수의 값을 반환하는 함수";
            FUNCTION_2_ARG_ATAN2 = "두 인수의 아크탄젠트";
            FUNCTION_2_ARG_LOG = "로그";
            FUNCTION_2_ARG_MOD = "나머지";
            FUNCTION_2_ARG_BINOM_COEFF = "이항계수(n개에서 k개를 고르는 조합의 수)";
            FUNCTION_2_ARG_BERNOULLI_NUMBER = "베르누이 수";
            FUNCTION_2_ARG_STIRLING1_NUMBER = "제1종 스털링 수";
            FUNCTION_2_ARG_STIRLING2_NUMBER = "제2종 스털링 수";
            FUNCTION_2_ARG_WORPITZKY_NUMBER = "Worpitzky 수";
            FUNCTION_2_ARG_EULER_NUMBER = "오일러 수";
            FUNCTION_2_ARG_KRONECKER_DELTA = "크로네커 델타";
            FUNCTION_2_ARG_EULER_POLYNOMIAL = "오일러 다항식";
            FUNCTION_2_ARG_HARMONIC_NUMBER = "조화수";
            // Rounding is to the nearest value, with exact halves going away from zero. Under that
            // rule 2.5 becomes 3 and -2.5 becomes -3.
            FUNCTION_2_ARG_ROUND = "가장 가까운 값으로 반올림(정확히 중간이면 0에서 멀어지는 쪽, HALF_UP)";
            FUNCTION_2_ARG_NDIG = "주어진 진법에서 수를 나타내는 자릿수";
            // Positions count from the left as 1 to n, or from the right as 0 down to -(n-1). For
            // 1234, with n = 4, position 1 gives 1, position 0 gives 4, and position -3 gives 1.
            FUNCTION_2_ARG_DIGIT10 = "10진법에서 왼쪽부터 1 ... n 또는 오른쪽부터 0 ... -(n-1) 위치의 숫자";
            // Positions run from 1 to nfact(n), with prime factors in ascending order. For 12 =
            // 2²·3, nfact gives 2, position 1 has value 2 and exponent 2, and position 2 has value
            // 3 and exponent 1.
            FUNCTION_2_ARG_FACTVAL = "소인수분해에서 1부터 nfact(n)까지 해당 위치의 소인수 값. 소인수는 값의 오름차순으로 정렬됩니다";
            FUNCTION_2_ARG_FACTEXP = "소인수분해에서 1부터 nfact(n)까지 해당 위치의 소인수 지수(중복도). 소인수는 값의 오름차순으로 정렬됩니다";
            FUNCTION_2_ARG_ROOT = "n제곱근";
            FUNCTION_2_ARG_INC_GAMMA_LOWER = "하부 불완전 감마 함수";
            FUNCTION_2_ARG_INC_GAMMA_UPPER = "상부 불완전 감마 함수";
            FUNCTION_2_ARG_REG_GAMMA_LOWER = "정규화된 하부 불완전 감마 함수 P";
            FUNCTION_2_ARG_REG_GAMMA_UPPER = "정규화된 상부 불완전 감마 함수 Q";
            FUNCTION_2_ARG_PERMUTATIONS = "n개에서 k개를 골라 순서대로 배열하는 순열의 수";
            FUNCTION_2_ARG_BETA = "베타 함수(제1종 오일러 적분)";
            FUNCTION_2_ARG_LOG_BETA = "베타 함수의 로그(제1종 오일러 적분의 로그)";
            FUNCTION_3_ARG_IF = "조건 함수";
            // The four chi variants differ only in which ends are included. With x equal to a, the
            // open (a,b) and (a,b] forms exclude it, while [a,b] and [a,b) include it.
            FUNCTION_3_ARG_CHI = "x가 열린 구간 (a,b)에 속하는지 나타내는 지시 함수";
            FUNCTION_3_ARG_CHI_LR = "x가 닫힌 구간 [a,b]에 속하는지 나타내는 지시 함수";
            FUNCTION_3_ARG_CHI_L = "x가 반열린 구간 [a,b)에 속하는지 나타내는 지시 함수";
            FUNCTION_3_ARG_CHI_R = "x가 반열린 구간 (a,b]에 속하는지 나타내는 지시 함수";
            // Same positioning rule as DIGIT10 above, but for a numeral system given as an
            // argument instead of base 10.
            FUNCTION_3_ARG_DIGIT = "주어진 진법에서 왼쪽부터 1 ... n 또는 오른쪽부터 0 ... -(n-1) 위치의 숫자";
            FUNCTION_3_ARG_INC_BETA = "불완전 베타 함수(제1종 불완전 오일러 적분)";
            FUNCTION_3_ARG_REG_BETA = "정규화된 불완전 베타 함수(정규화된 제1종 불완전 오일러 적분)";
            // Variadic functions. IFF reuses the conditional-function caption of the
            // three-argument IF.
            FUNCTION_VARIADIC_IFF = "조건 함수";
            FUNCTION_VARIADIC_MIN = "최솟값";
            FUNCTION_VARIADIC_MAX = "최댓값";
            FUNCTION_VARIADIC_CONT_FRAC = "연분수";
            FUNCTION_VARIADIC_CONT_POL = "연분수의 분자 다항식(continuant)";
            FUNCTION_VARIADIC_GCD = "최대공약수";
            FUNCTION_VARIADIC_LCM = "최소공배수";
            FUNCTION_VARIADIC_SUM = "합";
            FUNCTION_VARIADIC_PROD = "곱";
            FUNCTION_VARIADIC_AVG = "산술평균";
            FUNCTION_VARIADIC_VAR = "불편분산";
            FUNCTION_VARIADIC_STD = "불편분산의 제곱근";
            // Describes picking a random number from the given list. COALESCE returns the first
            // argument that is not NaN.
            FUNCTION_VARIADIC_RND_LIST = "주어진 목록에서 무작위로 고른 수";
            FUNCTION_VARIADIC_COALESCE = "NaN이 아닌 첫 값을 반환합니다";
            FUNCTION_VARIADIC_OR = "가변 인수 논리합(OR)";
            FUNCTION_VARIADIC_AND = "가변 인수 논리곱(AND)";
            FUNCTION_VARIADIC_XOR = "가변 인수 배타적 논리합(XOR)";
            // ARGMIN and ARGMAX return the 1-based position of the first extreme. For arguments 3,
            // 1, 1 the minimum first appears at position 2.
            FUNCTION_VARIADIC_ARGMIN = "최솟값이 처음 나타나는 인수의 위치(1부터 시작)";
            FUNCTION_VARIADIC_ARGMAX = "최댓값이 처음 나타나는 인수의 위치(1부터 시작)";
            FUNCTION_VARIADIC_MEDIAN = "표본의 중앙값";
            FUNCTION_VARIADIC_MODE = "최빈값(가장 자주 나타나는 값)";
            // BASE builds a number from a list of digits in a given numeral system. NDIST counts
            // how many distinct values appear.
            FUNCTION_VARIADIC_BASE = "주어진 진법에서 숫자 목록이 나타내는 수를 반환합니다";
            FUNCTION_VARIADIC_NDIST = "서로 다른 값의 개수";
            // Operator descriptions. DIVIDE_QUOTIENT is integer division returning the quotient,
            // and NAN_COALESCE repeats the first-non-NaN idea in operator form.
            OPERATOR_PLUS = "덧셈";
            OPERATOR_MINUS = "뺄셈";
            OPERATOR_MULTIPLY = "곱셈";
            OPERATOR_DIVIDE = "나눗셈";
            OPERATOR_DIVIDE_QUOTIENT = "정수 나눗셈(몫)";
            OPERATOR_NAN_COALESCE = "NaN이 아닌 첫 값";
            OPERATOR_POWER = "거듭제곱";
            OPERATOR_FACT = "팩토리얼";
            OPERATOR_MOD = "나머지";
            OPERATOR_PERC = "백분율";
            // Tetration is described as the fourth hyperoperation, a tower of powers. By that
            // description 2 tetrated to height 3 is 2^(2^2) = 16.
            OPERATOR_TETRATION = "테트레이션(4단계 하이퍼 연산, 거듭제곱 탑)";
            OPERATOR_SQUARE_ROOT = "제곱근";
            OPERATOR_CUBE_ROOT = "세제곱근";
            OPERATOR_FOURTH_ROOT = "네제곱근";
            // Parser symbols. Comma and semicolon are both described as separators for function
            // parameters.
            PARSER_SYMBOL_LEFT_PARENTHESES = "여는 괄호";
            PARSER_SYMBOL_RIGHT_PARENTHESES = "닫는 괄호";
            PARSER_SYMBOL_COMMA = "쉼표(함수 매개변수 구분)";
            PARSER_SYMBOL_SEMI = "세미콜론(함수 매개변수 구분)";
            PARSER_SYMBOL_BLANK = "공백 문자";
            // Captions for the kinds of number literal: integer, decimal, with or without a
            // leading zero, scientific notation, fractions and other numeral systems.
            PARSER_SYMBOL_NUMBER_INTEGER = "정수";
            PARSER_SYMBOL_NUMBER_DECIMAL = "십진수";
            PARSER_SYMBOL_NUMBER_LEADING_ZERO = "선행 0 있음";
            PARSER_SYMBOL_NUMBER_SCI_NOTATION = "과학적 표기법";
            PARSER_SYMBOL_NUMBER_NO_LEADING_ZERO = "선행 0 없음";
            PARSER_SYMBOL_NUMBER_FRACTIONS = "분수";
            PARSER_SYMBOL_NUMBER_OTHER_NUMERAL_SYSTEMS = "다른 진법";
            // Begins with a space and a hyphen, so it reads as a suffix appended to the caption in
            // front of it.
            PARSER_SYMBOL_UNICODE_MATH = " - 유니코드 수학 기호";
            // The dimensionless prefixes state their power of ten. Exponents go down by 3 from 24
            // to 3, then 2, 1, -1 and -2, then by 3 to -24. So kilo turns 5 into 5000 and milli
            // turns it into 0.005.
            DIMENSIONLESS_UNIT_PERC = "백분율";
            DIMENSIONLESS_UNIT_PERM = "천분율";
            DIMENSIONLESS_UNIT_YOTTA = "요타(10^24)";
            DIMENSIONLESS_UNIT_ZETTA = "제타(10^21)";
            DIMENSIONLESS_UNIT_EXA = "엑사(10^18)";
            DIMENSIONLESS_UNIT_PETA = "페타(10^15)";
            DIMENSIONLESS_UNIT_TERA = "테라(10^12)";
            DIMENSIONLESS_UNIT_GIGA = "기가(10^9)";
            DIMENSIONLESS_UNIT_MEGA = "메가(10^6)";
            DIMENSIONLESS_UNIT_KILO = "킬로(10^3)";
            DIMENSIONLESS_UNIT_HECTO = "헥토(10^2)";
            DIMENSIONLESS_UNIT_DECA = "데카(10^1)";
            DIMENSIONLESS_UNIT_DECI = "데시(10^-1)";
            DIMENSIONLESS_UNIT_CENTI = "센티(10^-2)";
            DIMENSIONLESS_UNIT_MILLI = "밀리(10^-3)";
            DIMENSIONLESS_UNIT_MICRO = "마이크로(10^-6)";
            DIMENSIONLESS_UNIT_NANO = "나노(10^-9)";
            DIMENSIONLESS_UNIT_PICO = "피코(10^-12)";
            DIMENSIONLESS_UNIT_FEMTO = "펨토(10^-15)";
            DIMENSIONLESS_UNIT_ATTO = "아토(10^-18)";
            DIMENSIONLESS_UNIT_ZEPTO = "젭토(10^-21)";
            DIMENSIONLESS_UNIT_YOCTO = "욕토(10^-24)";
            // Length units. Nautical mile is given its Korean name rather than a transliteration.
            UNIT_METRE = "미터";
            UNIT_KILOMETRE = "킬로미터";
            UNIT_CENTIMETRE = "센티미터";
            UNIT_MILLIMETRE = "밀리미터";
            UNIT_INCH = "인치";
            UNIT_YARD = "야드";
            UNIT_FEET = "피트";
            UNIT_MILE = "마일";
            UNIT_NAUTICAL_MILE = "해리";
            // Area and volume units. Squared and cubed forms put the power word before the base
            // unit name, as Korean word order requires.
            UNIT_METRE2 = "제곱미터";
            UNIT_CENTIMETRE2 = "제곱센티미터";
            UNIT_MILLIMETRE2 = "제곱밀리미터";
            UNIT_ARE = "아르";
            UNIT_HECTARE = "헥타르";
            UNIT_ACRE = "에이커";
            UNIT_KILOMETRE2 = "제곱킬로미터";
            UNIT_MILLIMETRE3 = "세제곱밀리미터";
            UNIT_CENTIMETRE3 = "세제곱센티미터";
            UNIT_METRE3 = "세제곱미터";
            UNIT_KILOMETRE3 = "세제곱킬로미터";
            UNIT_MILLILITRE = "밀리리터";
            UNIT_LITRE = "리터";
            UNIT_GALLON = "갤런";
            UNIT_PINT = "파인트";
            UNIT_SECOND = "초";
            UNIT_MILLISECOND = "밀리초";
            UNIT_MINUTE = "분";
            UNIT_HOUR = "시간";
            UNIT_DAY = "일";
            UNIT_WEEK = "주";
            // The Julian year spells out its length as 365.25 days. That equals 365.25·24·3600 =
            // 31,557,600 seconds.
            UNIT_JULIAN_YEAR = "율리우스년 = 365.25일";
            UNIT_KILOGRAM = "킬로그램";
            UNIT_GRAM = "그램";
            UNIT_MILLIGRAM = "밀리그램";
            UNIT_DECAGRAM = "데카그램";
            UNIT_TONNE = "톤";
            UNIT_OUNCE = "온스";
            UNIT_POUND = "파운드";
            // Information units, with every prefix from kilo to yotta listed for both bits and
            // bytes, each as a separate entry.
            UNIT_BIT = "비트";
            UNIT_KILOBIT = "킬로비트";
            UNIT_MEGABIT = "메가비트";
            UNIT_GIGABIT = "기가비트";
            UNIT_TERABIT = "테라비트";
            UNIT_PETABIT = "페타비트";
            UNIT_EXABIT = "엑사비트";
            UNIT_ZETTABIT = "제타비트";
            UNIT_YOTTABIT = "요타비트";
            UNIT_BYTE = "바이트";
            UNIT_KILOBYTE = "킬로바이트";
            UNIT_MEGABYTE = "메가바이트";
            UNIT_GIGABYTE = "기가바이트";
            UNIT_TERABYTE = "테라바이트";
            UNIT_PETABYTE = "페타바이트";
            UNIT_EXABYTE = "엑사바이트";
            UNIT_ZETTABYTE = "제타바이트";
            UNIT_YOTTABYTE = "요타바이트";
            // Energy units: the joule, the electronvolt and its kilo through tera multiples.
            UNIT_JOULE = "줄";
            UNIT_ELECTRONO_VOLT = "전자볼트";
            UNIT_KILO_ELECTRONO_VOLT = "킬로전자볼트";
            UNIT_MEGA_ELECTRONO_VOLT = "메가전자볼트";
            UNIT_GIGA_ELECTRONO_VOLT = "기가전자볼트";
            UNIT_TERA_ELECTRONO_VOLT = "테라전자볼트";
            // Speed units. The knot adds in parentheses that it means nautical miles per hour.
            UNIT_METRE_PER_SECOND = "초당 미터";
            UNIT_KILOMETRE_PER_HOUR = "시간당 킬로미터";
            UNIT_MILE_PER_HOUR = "시간당 마일";
            UNIT_KNOT = "노트(시간당 해리)";
            // Acceleration units are worded as distance per time squared. Hours squared are used
            // for the kilometre and mile forms.
            UNIT_METRE_PER_SECOND2 = "초 제곱당 미터";
            UNIT_KILOMETRE_PER_HOUR2 = "시간 제곱당 킬로미터";
            UNIT_MILE_PER_HOUR2 = "시간 제곱당 마일";
            UNIT_RADIAN_ARC = "라디안";
            UNIT_DEGREE_ARC = "도";
            // The arc minute and arc second use distinct words, so they are not confused with
            // UNIT_MINUTE and UNIT_SECOND among the time units above.
            UNIT_MINUTE_ARC = "각분";
            UNIT_SECOND_ARC = "각초";
        }
    }
}
