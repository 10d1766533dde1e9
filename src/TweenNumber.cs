using UnityEngine;


/// <summary>
/// On enable, counts a positive integer text up from zero to its value.
/// </summary>
public class TweenNumber : WelrinorText {
	void OnEnable () {
		int point = 0;
		if(int.TryParse(Get(), out point)) {
			if(point > 0) { 
				LeanTween.value(gameObject, (float val) => { Set(((int)val).ToString()); }, 0, point, GetTweenTime(point));
			} 
		}
		
	}

	float GetTweenTime (int value) {
		// Duration is value / 7000, clamped to 2..4 seconds: for example, 21000 takes 3 seconds.
		return Mathf.Min(4, Mathf.Max(2, value/7000f));
	}
}
