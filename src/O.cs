/*
 * Short helpers that activate (N) or deactivate (FF) a GameObject, or the GameObject of a given
 * component.
 */
using UnityEngine;

/// <summary>
/// 오브젝트 켜기(N), 끄기(FF)
/// </summary>
public static class O
{
    public static void N(GameObject obj) { obj.SetActive(true); }
    public static void N(Component obj) { obj.gameObject.SetActive(true); }
    public static void FF(GameObject obj) { obj.SetActive(false); }
    public static void FF(Component obj) { obj.gameObject.SetActive(false); }
}
