/*
 * Holds the PlayerPrefs key names for panda level, growth value, luck charms, offline time and
 * next panda level; Map uses the same keys as string literals.
 */
using UnityEngine;
using LitJson;
public class PlayerData
{
    /// <summary>
    /// 当前熊猫等级
    /// </summary>
    public const string Level = "level";
    /// <summary>
    /// 当前成长值
    /// </summary>
    public const string GrowthValue = "GrowthValue";
    /// <summary>
    /// 当前幸运符
    /// </summary>
    public const string GoodLuckCharm = "GoodLuckCharm";
    /// <summary>
    /// 离线时间
    /// </summary>
    public const string OffLine = "Offline";
    /// <summary>
    /// 下次添加的熊猫等级
    /// </summary>
    public const string NextAdd = "NextAdd";
}
