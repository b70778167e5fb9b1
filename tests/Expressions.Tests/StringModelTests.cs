/*
 * The job of StringResourcesKorean: selecting Korean through StringModel switches keyword
 * descriptions and messages, and the restoring call brings English back. Tests share global
 * settings (language, degrees mode, token changes), so the assembly runs them one at a time.
 */
using org.mariuszgromada.math.mxparser;
using org.mariuszgromada.math.mxparser.parsertokens;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Expressions.Tests {
    public class StringModelTests {
        private static string description(string word) {
            return new Expression("").getKeyWords().Find(k => k.wordString == word).description;
        }

        [Fact]
        public void koreanSelectionSwitchesDescriptionsAndMessages() {
            try {
                StringModel.setLanguageKorean();
                Assert.Equal("사인", description("sin"));
                Assert.Equal("확률밀도 - 정규분포", description("pNor"));
                Assert.Equal("취소 요청을 받아 계산을 종료합니다.", StringModel.getStringResources().CANCEL_REQUEST_FINISHING);
                Assert.Same(StringModel.STRING_RESOURCES, StringModel.getStringResources());
            } finally {
                StringModel.setLanguageEnglish();
            }
            Assert.Equal("English", StringModel.getStringResources().USER_LANGUAGE);
            Assert.DoesNotContain("사", description("sin"));
        }
    }
}
