// Stand-in for a platform helper: runs an asynchronous call to its end on the calling thread.
namespace FendaVia.Em2s;

public static class AsyncHelper
{
    public static T RunSynchronously<T>(Func<Task<T>> asyncCall) =>
        Task.Run(asyncCall).GetAwaiter().GetResult();

    public static void RunSynchronously(Func<Task> asyncCall) =>
        Task.Run(asyncCall).GetAwaiter().GetResult();
}
