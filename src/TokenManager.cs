using UnityEngine;

/// <summary>
/// 스테이지 입장 토큰, Singleton이 불러오고 저장합니다.
/// </summary>
public class TokenManager : MonoBehaviour
{
    public static int cntToken;
}
