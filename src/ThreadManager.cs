/*
 * Runs a task on a newly created background thread, then moves back to the game thread to hide the
 * loading indicator and call onComplete.
 */
using UnityEngine;
using System.Threading;

public class ThreadManager {

    public ThreadManager() { }

    public static ThreadManager instance {
        get {
            return SingletonContainer.GetInstance<ThreadManager>();
        }
    }

    public void RunAsync(System.Action task, System.Action onComplete, bool showLoading = true, ShieldLoadingType loadingType = ShieldLoadingType.Short, System.Threading.ThreadPriority threadPriority = System.Threading.ThreadPriority.Normal) {
        if (showLoading) {
            Beltelio.Singleton<LoadingManager>.Instance.ShowLoading(loadingType);
        }

        // A dedicated thread per call; exceptions from task are only logged, and onComplete still
        // runs from finally, so callers cannot tell failure from success.
        new Thread(() => {
            try {
                task.Call();
            }
            catch (System.Exception e) {
                DebugScreen.Log("subthread-" + e.ToString());
            }
            finally {
                // Queued onto the game thread because Unity objects such as the loading UI may
                // only be touched there.
                GooglePlayGames.OurUtils.PlayGamesHelperObject.RunOnGameThread(() => {
                    if (showLoading) {
                        Beltelio.Singleton<LoadingManager>.Instance.HideLoading(loadingType);
                    }
                    onComplete.Call();
                });
            }
        }) {
            Priority = threadPriority,
        }.Start();
    }
}
