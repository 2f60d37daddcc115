using Xunit;

namespace FCproCL.Tests
{
    public class StartTests : Harness
    {
        [Fact]
        public void MissingSourceFileEndsWithMinusOneAndLogsIt()
        {
            string missing = Dir + "/nothere.doc";
            Assert.Equal(-1, Run("/src=" + missing));
            Assert.Contains("File not found: " + missing + " >> Error code: -1", Log);
        }

        [Theory]
        [InlineData("Url", -4, "Invalid web service URL")]
        [InlineData("UserName", -5, "Invalid user name")]
        [InlineData("Password", -6, "Invalid password")]
        public void EmptyConnectionSettingEndsWithItsCode(string setting, int code, string line)
        {
            Set(setting, " ");
            Assert.Equal(code, Run("/showLog"));
            Assert.Contains(line + " >> Error code: " + code, Log);
        }
    }
}
