using UnityEngine;
using Spine;
using Spine.Unity;

/// <summary>
/// On enable, plays the tween's show. When the show finishes, it reinitializes the UI or world
/// skeleton, chosen by isUI, and loops animName on track 0.
/// </summary>
public class TweenSpineController : MonoBehaviour {
	[SerializeField] TweenMe tweenMe;
	[SerializeField] bool isUI;
	[SerializeField] SkeletonGraphic skeletonGraphics;
	[SerializeField] SkeletonAnimation skeletonAnimation;
	[SerializeField, SpineAnimation] string animName;

	void OnEnable () {
		tweenMe.Show(() => {
			if(isUI) {
				skeletonGraphics.Initialize(true);
				skeletonGraphics.AnimationState.SetAnimation(0, animName, true);
			} else {
				skeletonAnimation.Initialize(true);
				skeletonAnimation.AnimationState.SetAnimation(0, animName, true);
			}
		});
	}
}
