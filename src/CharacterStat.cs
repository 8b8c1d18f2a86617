/*
 * Lazily located singleton. The first Instance read searches the scene with FindObjectOfType and
 * caches the result. If none exists it logs an error and returns null.
 */
using UnityEngine;

public class CharacterStat : MonoBehaviour
{
    private static CharacterStat _instance = null;

    public static CharacterStat Instance
    {
        get
        {
            if (null == _instance)
            {
                _instance = FindObjectOfType(typeof(CharacterStat)) as CharacterStat;

                if (null == _instance)
                {
                    Debug.LogError("There's no active StatusClass Object");
                }
            }
            return _instance;
        }
    }
}
