// Stand-in for Awesome.Iiko.ViewSession (not served), a view library for the host's windows:
// no view is shown here.
namespace Awesome.Iiko.ViewSession
{
    public static class ViewSession
    {
        public static void Initialize()
        {
        }

        public static void Shutdown()
        {
        }
    }
}
