/*
 * Contract for an ad provider: set up, preload, check availability, show.
 */
using UnityEngine;

public interface AdInterface
{
    void Init();
    void ShowAd();
    void PreloadAd();

    bool AdAvailable();
}
