/*
 * Logs the plug-in part's start and stop through Serilog's static Log. Run reads the host
 * restaurant from this namespace's PluginContext, so PluginContext.Initialize must run first or
 * Operations is still null. Stop names Consts.ProjectName.
 */
using System;
using System.Collections.Generic;
using Serilog;

namespace Plugin.SailPlay
{
    public static class Main
    {
        /// <summary>
        /// Subscribes to nothing, so nothing is pushed on the stack.
        /// </summary>
        public static void Run(Stack<IDisposable> subscriptions, string projectName, string releaseType,
            string releaseVersion)
        {
            var restaurant = PluginContext.Operations.GetHostRestaurant();
            Log.Information("Run project:{ProjectName}, version:{ReleaseVersion}, env:{ReleaseType}, restaurant:{RestaurantName}",
                projectName, releaseVersion, releaseType, restaurant.Name);
        }

        public static void Stop()
        {
            Log.Information("Stop project:{ProjectName}", Consts.ProjectName);
        }
    }
}
