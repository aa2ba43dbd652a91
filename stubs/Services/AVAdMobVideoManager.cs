// Stand-in for the AdMob rewarded-video bridge (AVAdMobVideoManager): plays no videos, so its events never come.
using System;

public class AVAdMobVideoManager
{
    static AVAdMobVideoManager s_Instance;
    public static AVAdMobVideoManager Instance { get { return s_Instance ?? (s_Instance = new AVAdMobVideoManager()); } }

    public event Action<string> OnVideoWatched;
    public event Action OnVideoShown;
    public event Action OnVideoDismissed;
}
