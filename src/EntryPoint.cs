/*
 * Starts and stops the SailPlay plugin inside the iiko front host. The constructor sets up Serilog
 * with Sentry and host-log sinks, initializes the SailPlay context and the view session, then
 * passes a shared stack to Main.Run. Dispose reverses this: Main.Stop, popping and disposing the
 * stack, view session shutdown, then a Serilog flush. Failures in either phase are written to the
 * host log instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Awesome.Iiko.ViewSession;
using Plugin.Extensions;
using Plugin.LogEventSinks;
using Plugin.SailPlay;
using Resto.Front.Api;
using Resto.Front.Api.Attributes;
using Sentry.Serilog;
using Serilog;
using Serilog.Events;
using Main = Plugin.SailPlay.Main;
using PluginContext = Resto.Front.Api.PluginContext;

namespace Plugin
{
    [PluginLicenseModuleId(Consts.PluginLicenseModuleId)]
    public sealed class EntryPoint : IFrontPlugin, IDisposable
    {
        /// <summary>
        /// Passed to Main.Run and emptied by Dispose, which pops it so entries are released newest
        /// first.
        /// </summary>
        private readonly Stack<IDisposable> subscriptions;

        public EntryPoint()
        {
            subscriptions = new Stack<IDisposable>();
            try
            {
                // The logger is configured first so that anything the following steps log through
                // Serilog is delivered.
                InitializeComponents();
                ViewSession.Initialize();
                Main.Run(subscriptions, Consts.ProjectName, Consts.ReleaseType, Consts.ReleaseVersion);
                Log.Warning("Start project:{ProjectName}, version:{ReleaseVersion}, env:{ReleaseType}",
                    Consts.ProjectName, Consts.ReleaseVersion, Consts.ReleaseType);
            }
            catch (Exception ex)
            {
                // Uses the host log directly because the failure may come before Serilog is
                // configured; nothing is rethrown, so the constructor still completes.
                PluginContext.Log.Error(ex.Message, ex);
            }
        }

        private void InitializeComponents()
        {
            InitializeLogger();
            // This is the SailPlay PluginContext, not the Resto.Front.Api one aliased above and
            // used elsewhere in this file.
            SailPlay.PluginContext.Initialize();
        }

        private static void InitializeLogger()
        {
            Log.Logger = new LoggerConfiguration()
                .Enrich.WithProperty("ProjectName", Consts.ProjectName)
                .Enrich.WithProperty("SourceName", Consts.SourceName)
                .Enrich.WithProperty("ReleaseVersion", Consts.ReleaseVersion)
                .Enrich.WithProperty("ReleaseType", Consts.ReleaseType)
                .WriteTo.Sentry(item =>
                {
                    item.Dsn = Consts.SentryDsn;
                    item.SendDefaultPii = true;
                    item.StackTraceMode = Sentry.StackTraceMode.Enhanced;
                    item.MaxBreadcrumbs = 100;
                    item.Environment = Consts.ReleaseType;
                    item.Release = Consts.ReleaseVersion;
                    item.MinimumBreadcrumbLevel = LogEventLevel.Information;
                    // Information and above become breadcrumbs, while Warning and above are sent
                    // as Sentry events, so the startup Warning reaches Sentry.
                    item.MinimumEventLevel = LogEventLevel.Warning;
                    item.DefaultTags.Add(nameof(Consts.ProjectName), Consts.ProjectName);
                    item.DefaultTags.Add(nameof(Consts.SourceName), Consts.SourceName);
                    item.DefaultTags.Add(nameof(Consts.ReleaseVersion), Consts.ReleaseVersion);
                    item.DefaultTags.Add(nameof(Consts.ReleaseType), Consts.ReleaseType);
                    AddIikoTags(item);
                })
                .WriteTo.IikoSink()
                .CreateLogger();
        }

        private static void AddIikoTags(SentrySerilogOptions item)
        {
            var hostTerminal = PluginContext.Operations.GetHostTerminal();
            item.DefaultTags.Add("TerminalId", hostTerminal.Id.ToString());
            item.DefaultTags.Add("TerminalName", hostTerminal.Name);
            var hostRestaurant = PluginContext.Operations.GetHostRestaurant();
            item.DefaultTags.Add("RestaurantName", hostRestaurant.Name);
            item.DefaultTags.Add(nameof(hostRestaurant.DepartmentCode), hostRestaurant.DepartmentCode);
        }

        public void Dispose()
        {
            try
            {
                Main.Stop();
            }
            catch (InvalidComObjectException)
            {
            }
            catch (Exception e)
            {
                PluginContext.Log.Error(e.Message, e);
            }

            // Each item gets its own try block, so one failing subscription does not stop the rest
            // from being released.
            while (subscriptions.Any())
            {
                try
                {
                    subscriptions.Pop().Dispose();
                }
                catch (InvalidComObjectException)
                {
                }
                catch (Exception ex)
                {
                    PluginContext.Log.Error(ex.Message, ex);
                }
            }

            try
            {
                ViewSession.Shutdown();
            }
            catch (Exception e)
            {
                PluginContext.Log.Error(e.Message, e);
            }

            // Flushed last so events from the steps above are delivered; the final message uses
            // only the host log because Serilog is closed.
            Log.CloseAndFlush();
            PluginContext.Log.Info("Plugin stopped.");
        }
    }
}
