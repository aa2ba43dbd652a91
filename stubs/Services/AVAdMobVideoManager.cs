// Stand-in for the AdMob rewarded-video bridge (AVAdMobVideoManager): plays no videos; a test may raise its events.
using System;

public class AVAdMobVideoManager {
    static AVAdMobVideoManager s_Instance;
    public static AVAdMobVideoManager Instance { get { return s_Instance ?? (s_Instance = new AVAdMobVideoManager()); } }

    public event Action<string> OnVideoWatched;
    public event Action OnVideoShown;
    public event Action OnVideoDismissed;

    internal void RaiseVideoWatched(string zone) { OnVideoWatched?.Invoke(zone); }
    internal void RaiseVideoShown() { OnVideoShown?.Invoke(); }
    internal void RaiseVideoDismissed() { OnVideoDismissed?.Invoke(); }
}
