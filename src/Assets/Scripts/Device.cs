using System;
using UnityEngine;

/// <summary>
/// Questions about the device the game runs on: its platform, store and hardware class
/// </summary>
class Device
{
    /// <summary>
    /// Returns the folder where the game keeps its saves, settings and licenses
    /// </summary>
    public static string GetDocumentFolderPath()
    {
        return Application.persistentDataPath;
    }

    /// <summary>
    /// Returns true on any Android device (Google Play or Amazon)
    /// </summary>
    public static bool GetIsAndroid()
    {
        return Application.platform == RuntimePlatform.Android;
    }

    /// <summary>
    /// Returns true on an Amazon (Kindle) Android device
    /// </summary>
    public static bool GetIsAmazon()
    {
        return GetIsAndroid() && GetDeviceName().StartsWith("Amazon", StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Returns true on an Android device served by Google Play
    /// </summary>
    public static bool GetIsGoogle()
    {
        return GetIsAndroid() && !GetIsAmazon();
    }

    /// <summary>
    /// Returns true on an iPhone, iPad or iPod
    /// </summary>
    public static bool GetIsIphone()
    {
        return Application.platform == RuntimePlatform.IPhonePlayer;
    }

    /// <summary>
    /// Returns the processor class: 0 low, 1 medium, 2 high
    /// </summary>
    public static int GetCpuProfile()
    {
        if (SystemInfo.processorCount >= 4) return 2;
        if (SystemInfo.processorCount >= 2) return 1;
        return 0;
    }

    /// <summary>
    /// Returns the memory class: 0 low, 1 medium, 2 high
    /// </summary>
    public static int GetMemoryProfile()
    {
        if (SystemInfo.systemMemorySize >= 1024) return 2;
        if (SystemInfo.systemMemorySize >= 512) return 1;
        return 0;
    }

    /// <summary>
    /// Returns the scale of the interface against the 768 pixel high screen it was laid out for
    /// </summary>
    public static float GetScreenMultiplier()
    {
        return Screen.height / 768f;
    }

    /// <summary>
    /// Returns the model name of the device
    /// </summary>
    public static string GetDeviceName()
    {
        return SystemInfo.deviceModel;
    }
}
