/*
 * Drives one ExceptionLogger through a run of calls: plain messages at several levels, machine and
 * product details, an exception chain, a SOAP fault with a detail node, message-only errors, an
 * Error object with nested items and a fatal entry. The strings returned by the exception and
 * Error overloads are printed.
 */
using System;
using System.Collections;
using System.Web.Services.Protocols;
using System.Xml;
using Logger;

namespace Example
{
    /// <summary>
    /// Does a caller's part: creates the logger once and calls each of its jobs.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            // This name becomes the log4net logger name on the logged events, as the tests check.
            var logger = new ExceptionLogger("Example");

            logger.LogInformation("Example started");
            logger.LogWarning("Disk almost full");
            logger.LogDebug("Reading settings");
            logger.LogMachineDetails();
            logger.LogProductDetails("Example 1.0");

            Console.WriteLine(logger.LogError("Program", "Main", new InvalidOperationException("Order not saved", new TimeoutException("Database timed out"))));

            // The returned string joins this detail text to the fault message with ':Or:'.
            XmlNode detail = new XmlDocument().CreateElement("detail");
            detail.InnerText = "Customer id unknown";
            Console.WriteLine(logger.LogError("Program", "Main", new SoapException("Server was unable to process request", SoapException.ServerFaultCode, "OrderService", detail)));

            logger.LogError("Program", "Main", "Retrying the order");
            logger.LogError("Program", "Main", "Order failed twice", new ApplicationException("Giving up"));

            // InnerError may hold Error objects or exceptions; each is logged in turn after the
            // message and InnerException.
            var error = new Error
            {
                Message = "Batch had failures",
                InnerException = new ArgumentException("Bad quantity"),
                InnerError = new ArrayList { new Error { Message = "Line 2 rejected" }, new FormatException("Line 3 unreadable") },
                isMultiple = true
            };
            Console.WriteLine(logger.LogErrorObj("Program", "Main", error));
            logger.LogErrorObj("Program", "Main", "Batch 7", error);

            logger.LogFatal("Program", "Main", new OutOfMemoryException("Cache could not grow"));
        }
    }
}
