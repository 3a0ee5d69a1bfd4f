using System;
using Resto.Front.Api;

namespace Host
{
    /// <summary>
    /// Does the host's part: sets the context, creates the plug-in, and disposes it after a line of input.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            PluginContext.Log = new TextWriterLog(Console.Out);
            PluginContext.Operations = new HostOperations(new Terminal(Guid.NewGuid(), args[0]),
                new Restaurant(args[1], args[2]));
            var plugin = new Plugin.EntryPoint();
            Console.ReadLine();
            plugin.Dispose();
        }
    }
}
