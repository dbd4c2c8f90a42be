using System.Collections.Generic;
using System.Globalization;
using Cytera.Core;

/// <summary>
/// The settings given with --set KEY=VALUE, applied over the preset as the GameManager applies it (true/false as a
/// flag, a whole number as an int, a number with a point as a float, else text), and the log tags given with --log TAG,
/// heard as a preset's GameLog.Listen makes them heard.
/// </summary>
public class Settings : IConfigFile
{
    public static readonly Dictionary<string, object> Values = new Dictionary<string, object>();
    public static readonly List<string> Tags = new List<string>();

    private readonly IConfigFile _preset;

    public Settings(IConfigFile preset)
    {
        _preset = preset;
    }

    public override void Execute()
    {
        _preset.Execute();
        foreach (KeyValuePair<string, object> setting in Values)
        {
            Configure.Set(setting.Key, setting.Value);
        }
        if (Tags.Count > 0)
        {
            GameLog.Listen(Tags.ToArray());
        }
    }

    public static object Parse(string value)
    {
        bool flag;
        int whole;
        float number;
        if (bool.TryParse(value, out flag))
        {
            return flag;
        }
        if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out whole))
        {
            return whole;
        }
        if (value.Contains('.') && float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
        {
            return number;
        }
        return value;
    }
}
