/*
 * Water quality levels, where a higher number means higher quality: Low 0, Medium 1, High 2.
 */
namespace UnityStandardAssets.Water
{
    public enum WaterQuality
    {
        High = 2,
        Medium = 1,
        Low = 0,
    }
}
