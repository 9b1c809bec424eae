using UnityEngine;

/// <summary>
/// Pairs an object with the name of the animation to play on it, the same shape as AnimationObject.
/// </summary>
[System.Serializable]
public class FollowingAnimation{
	public GameObject AniObj; // 돌뿌수는 이미지,
	public string AniName; // 이미지 애니메이션 연결된 이름
}
