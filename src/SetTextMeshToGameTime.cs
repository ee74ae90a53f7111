using UnityEngine;

public static class SetTextMeshToGameTime
{
    /// <summary>
    /// Whole seconds rounded up, as "m:ss" with minutes, or as plain seconds without. Example: 65.2
    /// gives "1:06".
    /// </summary>
    public static string TimeToDate(float timeLeft, bool withMinutes)
    {
        int seconds = Mathf.CeilToInt(timeLeft);
        if (!withMinutes)
        {
            return seconds.ToString();
        }
        return (seconds / 60).ToString() + ":" + (seconds % 60).ToString("00");
    }
}
