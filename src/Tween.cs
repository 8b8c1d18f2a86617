/*
 * Starts the rotation or scale tween of an object, forward or in reverse; the object must carry
 * that tween component.
 */
using UnityEngine;

/// <summary>
/// 오브젝트의 트윈 재생
/// </summary>
public static class Tween
{
    public static void Rotation_PlayF(GameObject obj) { obj.GetComponent<TweenRotation>().PlayForward(); }
    public static void Scale_PlayF(GameObject obj) { obj.GetComponent<TweenScale>().PlayForward(); }
    public static void Scale_PlayR(GameObject obj) { obj.GetComponent<TweenScale>().PlayReverse(); }
}
