// Stand-in for the MoPub ads SDK (an ad service, not rebuilt): it keeps the banners that it was
// asked for and reports to MoPubManager as the SDK would, on the main thread's next frame. No ad
// is fetched or shown.
using System;
using System.Collections.Generic;
using UnityEngine;

public class MoPubBase
{
    public enum AdPosition
    {
        BottomCenter
    }
}

public static class MoPubAndroid
{
    private static readonly HashSet<string> loadedAdUnits = new HashSet<string>();

    /// <summary>The banners on screen, by ad unit.</summary>
    public static HashSet<string> Banners { get; } = new HashSet<string>();

    private const float BANNER_HEIGHT = 50;

    public static void InitializeSdk(bool consent) => MoPubManager.Post(() => MoPubManager.OnSdkInitializedEvent?.Invoke(string.Empty));

    public static void LoadBannerPluginsForAdUnits(string[] adUnitIds) => loadedAdUnits.UnionWith(adUnitIds);

    public static void CreateBanner(string adUnitId, MoPubBase.AdPosition position)
    {
        if (!string.IsNullOrEmpty(adUnitId) && loadedAdUnits.Contains(adUnitId))
        {
            Banners.Add(adUnitId);
            MoPubManager.Post(() => MoPubManager.OnAdLoadedEvent?.Invoke(adUnitId, BANNER_HEIGHT));
        }
        else
        {
            MoPubManager.Post(() => MoPubManager.OnAdFailedEvent?.Invoke(adUnitId, "unknown ad unit"));
        }
    }

    public static void DestroyBanner(string adUnitId) => Banners.Remove(adUnitId);
}

/// <summary>
/// Receives the SDK's reports and raises them as events in its Update; the scene holds one.
/// </summary>
public class MoPubManager : MonoBehaviour
{
    private static readonly Queue<Action> reports = new Queue<Action>();

    public static Action<string> OnSdkInitializedEvent;
    public static Action<string, float> OnAdLoadedEvent;
    public static Action<string, string> OnAdFailedEvent;
    public static Action<string> OnAdClickedEvent;
    public static Action<string> OnAdExpandedEvent;
    public static Action<string> OnAdCollapsedEvent;

    internal static void Post(Action report) => reports.Enqueue(report);

    private void Update()
    {
        while (reports.Count > 0)
        {
            reports.Dequeue()();
        }
    }
}
