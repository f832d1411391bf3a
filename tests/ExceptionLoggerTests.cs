/*
 * Checks ExceptionLogger with xUnit by comparing, in order, the level and message of each event in
 * the MemoryAppender, and the strings its LogError and LogErrorObj overloads return. Tests cover
 * exception chains, SOAP faults, null input, Error objects, fatal framing, machine details and
 * quoted plain messages.
 */
using System;
using System.Collections;
using System.Linq;
using System.Web.Services.Protocols;
using System.Xml;
using log4net;
using log4net.Appender;
using Xunit;

namespace Logger.Tests
{
    /// <summary>
    /// Each test constructs the logger, which configures log4net from App.config, and reads back
    /// the events of its MemoryAppender.
    /// </summary>
    public class ExceptionLoggerTests
    {
        /// <summary>
        /// Prefix of the stack-trace line; an exception that was never thrown gives exactly this
        /// line.
        /// </summary>
        private const string Stack = "ERROR Stack Strace :: ";
        /// <summary>
        /// Message of the NullReferenceException that the logger logs, rather than throws, when it
        /// is given a null exception.
        /// </summary>
        private const string NullFailure = "Object reference not set to an instance of an object";
        /// <summary>
        /// xUnit creates a new instance for each test, so this initializer runs before each one.
        /// </summary>
        private readonly ExceptionLogger logger = new ExceptionLogger("LoggerTests");

        /// <summary>Level and message of each event, after checking that all came from the test logger.</summary>
        private static string[] Logged()
        {
            // Single() fails the test unless exactly one MemoryAppender is configured.
            var events = LogManager.GetRepository().GetAppenders().OfType<MemoryAppender>().Single().GetEvents();
            Assert.All(events, e => Assert.Equal("LoggerTests", e.LoggerName));
            // A level renders as its name, which gives strings such as 'ERROR Cls -> Run() :
            // outer'.
            return events.Select(e => e.Level + " " + e.RenderedMessage).ToArray();
        }

        private static SoapException Soap(XmlNode detail)
        {
            return new SoapException("fault", SoapException.ClientFaultCode, "actor", detail);
        }

        [Fact]
        public void LogErrorWithException_LogsInnerChainAndReturnsNestedBlocks()
        {
            // Throwing gives the outer exception a stack trace that names this method; the inner
            // one is never thrown, so its stack line is the bare prefix.
            Exception thrown = null;
            try { throw new Exception("outer", new Exception("inner")); }
            catch (Exception ex) { thrown = ex; }

            Assert.Equal(" || outer ||  ||  || inner ||  || ", logger.LogError("Cls", "Run", thrown));
            var lines = Logged();
            Assert.Equal(new[] { "ERROR ", "ERROR Cls -> Run() : outer" }, lines.Take(2));
            Assert.StartsWith(Stack, lines[2]);
            Assert.Contains(nameof(LogErrorWithException_LogsInnerChainAndReturnsNestedBlocks), lines[2]);
            Assert.Equal(new[] { "ERROR ", "ERROR Cls -> Run() : inner", Stack }, lines.Skip(3));
        }

        [Fact]
        public void LogErrorWithNullException_ReturnsNullAndLogsFailure()
        {
            // The null failure is caught inside the logger and logged under the names
            // ExceptionLogger and LogError-1.
            Assert.Null(logger.LogError("Cls", "Run", (Exception)null));
            var lines = Logged();
            Assert.Equal(new[] { "ERROR ", "ERROR " }, lines.Take(2));
            Assert.StartsWith("ERROR ExceptionLogger -> LogError-1() : " + NullFailure, lines[2]);
            Assert.Equal(3, lines.Length);
        }

        [Fact]
        public void SoapFaults_LogDetailText()
        {
            var detail = new XmlDocument().CreateElement("detail");
            detail.InnerText = "why";

            // LogError quotes the detail text, ':Or:' and the message, while LogFatal logs the
            // detail text alone; with no detail, both use the message.
            Assert.Equal(" || 'why:Or:fault' || ", logger.LogError("Cls", "Run", Soap(detail)));
            logger.LogFatal("Cls", "Run", Soap(detail));
            logger.LogFatal("Cls", "Run", Soap(null));
            Assert.Equal(" || fault || ", logger.LogError("Cls", "Run", Soap(null)));

            var lines = Logged();
            Assert.Equal(new[] { "ERROR ", "ERROR Cls -> Run() : 'why:Or:fault'", Stack }, lines.Take(3));
            // The first error block fills indices 0 to 2, and each fatal entry takes four lines
            // with a bar on each side, so the fatal messages land at 4 and 8.
            Assert.Equal("FATAL Cls -> Run() : why", lines[4]);
            Assert.Equal(new[] { "FATAL Cls -> Run() : fault", "FATAL Stack Strace :: " }, lines.Skip(8).Take(2));
            Assert.Equal(new[] { "ERROR ", "ERROR Cls -> Run() : fault", Stack }, lines.Skip(11));
        }

        [Fact]
        public void LogErrorWithMessage_LogsMessageThenException()
        {
            logger.LogError("Cls", "Run", "plain");
            logger.LogError("Cls", "Run", "with", new Exception("boom"));

            // The message is logged as its own block, then the exception as a separate block with
            // a stack line.
            Assert.Equal(new[] { "ERROR ", "ERROR Cls -> Run() : plain",
                "ERROR ", "ERROR Cls -> Run() : with", "ERROR ", "ERROR Cls -> Run() : boom", Stack }, Logged());
        }

        [Fact]
        public void LogErrorObj_LogsEachPartAndReturnsThem()
        {
            var error = new Error
            {
                Message = "top",
                InnerException = new Exception("ie"),
                InnerError = new ArrayList { new Error { Message = "nested" }, new Exception("listed") }
            };

            logger.LogErrorObj("Cls", "Run", "first", error);
            // InnerException is logged under 'Run->InnerEx()'; the InnerError items follow, and
            // only the exception among them has a stack line.
            Assert.Equal(" || top ||  ||  || ie ||  ||  ||  || nested ||  ||  ||  || listed ||  || ", logger.LogErrorObj("Cls", "Run", error));

            var withMessage = new[] { "ERROR ", "ERROR Cls -> Run() : first", "ERROR ", "ERROR Cls -> Run() : top",
                "ERROR ", "ERROR Cls -> Run->InnerEx() : ie", Stack,
                "ERROR ", "ERROR Cls -> Run() : nested",
                "ERROR ", "ERROR Cls -> Run() : listed", Stack };
            // The plain call repeats the first call's lines, minus the leading two-line 'first'
            // block.
            Assert.Equal(withMessage.Concat(withMessage.Skip(2)), Logged());
        }

        [Fact]
        public void LogErrorObj_NullOrUnknownItem()
        {
            // Unlike LogError, a null Error logs nothing.
            Assert.Null(logger.LogErrorObj("Cls", "Run", null));
            Assert.Empty(Logged());

            var error = new Error { Message = "top", InnerError = new ArrayList { "text" } };
            Assert.Equal(" || top || ", logger.LogErrorObj("Cls", "Run", error));
            var lines = Logged();
            Assert.Equal(new[] { "ERROR ", "ERROR Cls -> Run() : top", "ERROR " }, lines.Take(3));
            // A string item fails the cast; that failure message is logged under the caller's
            // names and left out of the return.
            Assert.Equal("ERROR Cls -> Run() : " + new InvalidCastException().Message, lines[3]);
        }

        [Fact]
        public void LogFatal_WrapsMessageInFatalLines()
        {
            logger.LogFatal("Cls", "Run", new Exception("boom"));

            // Fatal entries are framed by this bar above and below.
            const string bar = "FATAL ----------------------FATAL--------------------";
            Assert.Equal(new[] { bar, "FATAL Cls -> Run() : boom", "FATAL Stack Strace :: ", bar }, Logged());
        }

        [Fact]
        public void MachineAndProductDetails_LoggedAtErrorLevel()
        {
            logger.LogMachineDetails();
            logger.LogProductDetails("Product 1.0");

            var lines = Logged();
            Assert.Equal("ERROR ****Machine Details****", lines[0]);
            // The header and six detail lines fill indices 0 to 6, followed by an asterisk line
            // and the product text.
            Assert.Equal(new[] { "ERROR **********************", "ERROR Product 1.0" }, lines.Skip(7));
            Assert.Contains("ERROR " + Environment.MachineName, lines.Take(7));
            Assert.Contains("ERROR " + Environment.UserName, lines.Take(7));
        }

        [Fact]
        public void WarningInformationDebug_QuotedAtTheirLevels()
        {
            logger.LogWarning("w");
            logger.LogInformation("i");
            logger.LogDebug(" d ");

            // Spaces survive the quoting, and log4net names the warning level WARN.
            Assert.Equal(new[] { "WARN 'w'", "INFO 'i'", "DEBUG ' d '" }, Logged());
        }
    }
}
