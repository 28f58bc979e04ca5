/*
 * Sways a UI element sideways around its starting x at 15 units per unscaled second, up to 10
 * either way, so it keeps moving even when timeScale is zero.
 */
using UnityEngine;

public class TutorialArrow : MonoBehaviour {

	private RectTransform rect;
	private float initialX;
	private float offsetX;
	private int direction;
	private float y;

	void OnEnable () {
		rect = (RectTransform) transform;
		initialX = rect.anchoredPosition.x;
		offsetX = 0f;
		direction = 1;
		y = rect.anchoredPosition.y;
	}

	void Update () {
		offsetX += direction * 15 * Time.unscaledDeltaTime;
		if(Mathf.Abs (offsetX) >= 10f) {
			offsetX = direction * 10f;
			direction *= -1;
		}

		rect.anchoredPosition = new Vector2(initialX + offsetX, y);
	}

	/// <summary>
	/// Puts the element back at its captured start so a later enable begins without an offset.
	/// </summary>
	void OnDisable () {
		rect.anchoredPosition = new Vector2(initialX, y);
	}
}
