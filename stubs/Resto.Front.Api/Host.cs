// The stand-in host's own log and operations, for the host API stand-in (Resto.Front.Api).
using System;
using System.IO;

namespace Resto.Front.Api
{
    /// <summary>
    /// Writes each entry as one line: its level, its message and the exception's message.
    /// </summary>
    public sealed class TextWriterLog : ILog
    {
        private readonly TextWriter _writer;

        public TextWriterLog(TextWriter writer)
        {
            _writer = writer;
        }

        public void Info(string message) => Write("Info", message, null);
        public void Warn(string message) => Write("Warn", message, null);
        public void Error(string message) => Write("Error", message, null);
        public void Error(string message, Exception exception) => Write("Error", message, exception);

        private void Write(string level, string message, Exception exception)
        {
            _writer.WriteLine(level + " " + message + (exception == null ? "" : " | " + exception.Message));
        }
    }

    /// <summary>
    /// Answers the terminal and restaurant it was given.
    /// </summary>
    public sealed class HostOperations : IOperationService
    {
        private readonly Terminal _terminal;
        private readonly Restaurant _restaurant;

        public HostOperations(Terminal terminal, Restaurant restaurant)
        {
            _terminal = terminal;
            _restaurant = restaurant;
        }

        public Terminal GetHostTerminal() => _terminal;
        public Restaurant GetHostRestaurant() => _restaurant;
    }
}
