using Publisher.SDK;
using Xunit;

namespace PublisherSDK.Tests
{
    public class CommandLineParserTests
    {
        // An operator reply as the README gives it, with the target computer as the first pair.
        [Fact]
        public void TargetComputerFirstIsAccepted()
        {
            CommandLineParser parser = new CommandLineParser(new string[] {
                "-Targetcomputer", "pc1", "-Computer", "localhost", "-OPREPLY", "OR_OK", "-Job", "3", "-List", "jobs.txt" });

            Assert.True(parser.AreArgumentsValid);
            Assert.Equal("pc1", parser.TargetComputer);
        }
    }
}
