using Cytera.Core;
using UnityEngine;

/// <summary>
/// Sorts the device into a screen and a performance class and runs the device checks of the
/// start-up chain: blocked devices, the low-performance warning, the resource download warning and
/// the age gate. Each check calls onComplete when the chain may go on; a blocked device never does.
/// </summary>
public static class DeviceProfileManager
{
    public const string RESOURCES_PLAYER_PREF_KEY = "DEVICE_RESOURCES_ACCEPTED";
    public const string RESOURCES_DECLINED_PLAYER_PREF_KEY = "DEVICE_RESOURCES_DECLINED";
    public const int RESOURCES_PLAYER_PREF_VALUE = 1;
    public const string AGE_GATE_PREF_KEY = "DEVICE_AGE_GATE_AGE";
    public const string LOWPERF_PLAYER_PREF_KEY = "DEVICE_LOW_PERF_WARNED";

    /// <summary>
    /// Screens at least this many pixels high count as HD.
    /// </summary>
    private const int HD_MIN_SCREEN_HEIGHT = 720;

    /// <summary>
    /// Devices with fewer cores than this count as low performance.
    /// </summary>
    private const int MIN_PROCESSOR_COUNT = 2;

    private static DeviceScreenCategory _screenCategory = DeviceScreenCategory.HD;
    private static int _qualityLevel = 1;
    private static int _targetFPS = 60;

    public static DeviceScreenCategory CurrentScreenCategory
    {
        get { return _screenCategory; }
    }

    /// <summary>
    /// 0 on low-performance devices, 1 otherwise.
    /// </summary>
    public static int CurrentQualityLevel
    {
        get { return _qualityLevel; }
    }

    public static int CurrentTargetFPS
    {
        get { return _targetFPS; }
    }

    public static string GetDeviceType()
    {
        return Application.platform.ToString();
    }

    private static bool IsLowPerformanceDevice()
    {
        return SystemInfo.processorCount < MIN_PROCESSOR_COUNT;
    }

    public static void TestDeviceQuality()
    {
        _screenCategory = Screen.height >= HD_MIN_SCREEN_HEIGHT ? DeviceScreenCategory.HD : DeviceScreenCategory.SD;
        bool lowPerformance = IsLowPerformanceDevice();
        _qualityLevel = lowPerformance ? 0 : 1;
        _targetFPS = lowPerformance ? 30 : 60;
    }

    /// <summary>
    /// Tests again once the game data is in and caps the texture size for SD screens and
    /// low-performance devices before the resources are set up.
    /// </summary>
    public static void RetestDeviceQuality()
    {
        TestDeviceQuality();
        TextureResourceId.MaxAllowedSize = (_screenCategory == DeviceScreenCategory.SD || _qualityLevel == 0) ? TextureResourceId.Size.Small : TextureResourceId.Size.Normal;
    }

    public static void ReportSettings()
    {
        GameManager.ReportingManager.CheckSendLogToServer("INFO_THRESHOLD", ServerLogLevel.INFO,
            "ReportType", "DeviceProfile",
            "Screen", _screenCategory.ToString(),
            "Quality", _qualityLevel.ToString(),
            "TargetFPS", _targetFPS.ToString());
    }

    /// <summary>
    /// With DISABLE_LOW_PERF_DEVICES set, a low-performance device gets the unsupported device
    /// dialog, which cannot be closed, and the start-up goes no further.
    /// </summary>
    public static void TestBlockDevices(OnCompleteDelegate onComplete)
    {
        if (Configure.GetBool(ConfigConstants.DISABLE_LOW_PERF_DEVICES, false) && IsLowPerformanceDevice())
        {
            GameManager.DialogManager.ForceDialog<UnsupportedDeviceDialog>();
            return;
        }
        onComplete();
    }

    /// <summary>
    /// Warns a low-performance device once.
    /// </summary>
    public static void TestLowPerformanceDevice(OnCompleteDelegate onComplete)
    {
        if (IsLowPerformanceDevice() && PlayerPrefs.GetInt(LOWPERF_PLAYER_PREF_KEY, 0) == 0)
        {
            PlayerPrefs.SetInt(LOWPERF_PLAYER_PREF_KEY, 1);
            PlayerPrefs.Save();
            GameManager.DialogManager.ForceDialog<LowPerformanceDeviceDialog>().OnComplete = onComplete;
            return;
        }
        onComplete();
    }

    /// <summary>
    /// On Android, asks once whether the extra resources may be downloaded; declining quits.
    /// </summary>
    public static void TestAndroidResourceDialog(OnCompleteDelegate onComplete)
    {
        if (Application.platform == RuntimePlatform.Android && PlayerPrefs.GetInt(RESOURCES_PLAYER_PREF_KEY, 0) != RESOURCES_PLAYER_PREF_VALUE)
        {
            GameManager.DialogManager.ForceDialog<AndroidResourceWarningDialog>().OnComplete = onComplete;
            return;
        }
        onComplete();
    }

    /// <summary>
    /// Asks the player's age until one has been given. A dialog closed without an age leaves none,
    /// and the AgeGateManager then treats the player as a child.
    /// </summary>
    public static void TestAgeGateDialog(OnCompleteDelegate onComplete)
    {
        if (!PlayerPrefs.HasKey(AGE_GATE_PREF_KEY))
        {
            GameManager.DialogManager.ForceDialog<AgeGateDialog>().OnComplete = onComplete;
            return;
        }
        onComplete();
    }
}
