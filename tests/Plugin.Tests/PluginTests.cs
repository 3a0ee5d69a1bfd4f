/*
 * Drives the plug-in's EntryPoint and the IikoSink against a host context whose log writes into a
 * StringWriter, then compares the written lines. The constructor resets that context for each
 * test, and Lines splits the captured text. The Sentry test records events in a scope processor
 * instead of sending them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Plugin.Extensions;
using Resto.Front.Api;
using Sentry;
using Serilog;
using Xunit;

namespace Plugin.Tests
{
    /// <summary>
    /// One class, so its tests run one at a time: the host context, Log.Logger and Sentry are static.
    /// </summary>
    public class PluginTests
    {
        /// <summary>
        /// Static, so every test's terminal shares one id, which the Sentry test compares against
        /// its TerminalId tag.
        /// </summary>
        private static readonly Guid TerminalId = Guid.NewGuid();
        /// <summary>
        /// xUnit builds a new instance per test, so each test starts with an empty host log.
        /// </summary>
        private readonly StringWriter _hostLog = new StringWriter();

        public PluginTests()
        {
            PluginContext.Log = new TextWriterLog(_hostLog);
            PluginContext.Operations = new HostOperations(new Terminal(TerminalId, "Bar 1"),
                new Restaurant("Cafe Central", "CC-01"));
        }

        /// <summary>
        /// TrimEnd drops the final newline, so the split yields no empty last line; with nothing
        /// written it yields one empty string.
        /// </summary>
        private string[] Lines => _hostLog.ToString().TrimEnd().Split(Environment.NewLine);

        [Fact]
        public void StartWritesRunAndStartLines()
        {
            using (new EntryPoint())
            {
                // Serilog renders string property values in quotes, hence the escaped quotes
                // around each value.
                Assert.Equal(new[]
                {
                    "Info Run project:\"iiko-sailplay\", version:\"10.11.1\", env:\"dev\", restaurant:\"Cafe Central\"",
                    "Warn Start project:\"iiko-sailplay\", version:\"10.11.1\", env:\"dev\""
                }, Lines);
            }
        }

        [Fact]
        public void StartFailureIsLoggedNotThrown()
        {
            // Both the message and the exception text are "No terminal", giving the level, the
            // message, then " | " and the exception's message.
            PluginContext.Operations = new FailingOperations();
            new EntryPoint();
            Assert.Contains("Error No terminal | No terminal", Lines);
        }

        [Fact]
        public void StopWritesStopLinesLast()
        {
            new EntryPoint().Dispose();
            // Skip(2) passes over the two start lines, so the stop lines must be the only ones
            // after them.
            Assert.Equal(new[] { "Info Stop project:\"iiko-sailplay\"", "Info Plugin stopped." }, Lines.Skip(2));
        }

        [Fact]
        public void SinkMapsLevelsAndFormatsWithProvider()
        {
            var logger = new LoggerConfiguration()
                .WriteTo.IikoSink(new NumberFormatInfo { NumberDecimalSeparator = "," })
                .CreateLogger();
            // With the comma separator, 1.5 renders as 1,5, and the exception's message follows
            // after " | ".
            logger.Error(new InvalidOperationException("bad"), "E1 {Value}", 1.5);
            logger.Error("E2");
            logger.Information("I");
            logger.Warning("W");
            logger.Fatal("F");
            // Fatal is expected as a Warn line.
            Assert.Equal(new[] { "Error E1 1,5 | bad", "Error E2", "Info I", "Warn W", "Warn F" }, Lines);
        }

        [Fact]
        public void WarningReachesSentryWithTagsAndBreadcrumbs()
        {
            var events = new List<SentryEvent>();
            using (new EntryPoint())
            {
                // Recording, then dropping each event keeps the test off the network.
                SentrySdk.ConfigureScope(scope => scope.AddEventProcessor(e =>
                {
                    events.Add(e);
                    return null;
                }));
                // Information is expected only as a breadcrumb on the later warning, not as its
                // own event.
                Log.Information("crumb");
                Log.Warning("warned");
            }

            var sentryEvent = Assert.Single(events);
            Assert.Equal(SentryLevel.Warning, sentryEvent.Level);
            Assert.Equal("warned", sentryEvent.Message.Message);
            Assert.Contains(sentryEvent.Breadcrumbs, b => b.Message == "crumb");
            var tags = new Dictionary<string, string>
            {
                { "ProjectName", "iiko-sailplay" }, { "SourceName", "plugin" }, { "ReleaseVersion", "10.11.1" },
                { "ReleaseType", "dev" }, { "TerminalId", TerminalId.ToString() }, { "TerminalName", "Bar 1" },
                { "RestaurantName", "Cafe Central" }, { "DepartmentCode", "CC-01" }
            };
            Assert.All(tags, tag => Assert.Equal(tag.Value, sentryEvent.Tags[tag.Key]));
        }

        private sealed class FailingOperations : IOperationService
        {
            public Terminal GetHostTerminal() => throw new InvalidOperationException("No terminal");
            public Restaurant GetHostRestaurant() => throw new InvalidOperationException("No restaurant");
        }
    }
}
