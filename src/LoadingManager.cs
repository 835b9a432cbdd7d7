using UnityEngine;

/// <summary>
/// Runs the first scene: the publisher logo holds for publisherDuration, then the studio logo
/// shows, then the loading screen whose LoadingWindow loads "Main".
/// </summary>
public class LoadingManager : UnitySingletonPersistent<LoadingManager>
{
    // 出版社ロゴの表示時間(秒)
    public float publisherDuration = 3.0f;

    // スタジオロゴ(最初は非表示)
    public GameObject studioLogo;

    // ローディング画面(LoadingWindowがある、最初は非表示)
    public GameObject loadingWindow;

    /// <summary>
    /// Shows or hides the loading screen. StudioLogoFade starts its loading after showing it.
    /// </summary>
    public void ActiveLoadingScreen(bool _active)
    {
        loadingWindow.SetActive(_active);
    }
}
