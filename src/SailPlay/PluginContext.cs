using Resto.Front.Api;

namespace Plugin.SailPlay
{
    public static class PluginContext
    {
        public static IOperationService Operations { get; private set; }

        /// <summary>
        /// Keeps the host's operations as this part's own.
        /// </summary>
        public static void Initialize()
        {
            Operations = Resto.Front.Api.PluginContext.Operations;
        }
    }
}
