/*
 * Draws a five-bar countdown and a pulsing title sprite for cue timing. The owner sets the sprite
 * through SetTitle, moves the bars through renderState, and can change the title brightness
 * through TitleTargetAlpha, which Update turns into a pulse each frame.
 */
using UnityEngine;

public class TimerPoints : MonoBehaviour{
	public UIWidget[] barre;
	public UISprite title;
	private float targetAlpha = 0;

	public float TitleTargetAlpha { set { targetAlpha = value; } }

	// Update is called once per frame
	void Update () {
		// The title alpha pulses between targetAlpha and four times targetAlpha, three times a
		// second.
		title.alpha = Mathf.Abs(Mathf.Cos(Time.time * Mathf.PI * 3)) * targetAlpha * 3f + targetAlpha;
	}

	public void SetTitle(string spriteName, float alpha, bool immediate) {
		title.spriteName = spriteName;
		// A non-immediate title also plays an NGUIPop pop.
		targetAlpha = title.alpha = alpha;
		if (!immediate)
			NGUIPop.MakePop (title);
	}

	/// <summary>
	/// Needs at least five bars. At state 0 all bars are dim; as state rises toward 1, a bright bar
	/// moves right with fading bars behind it. Values of 1 or more, and negative ones, light the
	/// last bar.
	/// </summary>
	public void renderState(float state) {
		if (state == 0) {
			barre[0].alpha = 0.2f;
			barre[1].alpha = 0.2f;
			barre[2].alpha = 0.2f;
			barre[3].alpha = 0.2f;
			barre[4].alpha = 0.2f;
		} else if (state > 0 && state < 0.4f) {
			barre[0].alpha = 0.8f;
			barre[1].alpha = 0.2f;
			barre[2].alpha = 0.2f;
			barre[3].alpha = 0.2f;
			barre[4].alpha = 0.2f;	

		} else if (state >= 0.4f && state < 0.6f) {
			barre[0].alpha = 0.6f;
			barre[1].alpha = 0.8f;
			barre[2].alpha = 0.2f;
			barre[3].alpha = 0.2f;
			barre[4].alpha = 0.2f;	
		} else if (state >= 0.6f && state < 0.8f) {
			barre[0].alpha = 0.4f;
			barre[1].alpha = 0.6f;
			barre[2].alpha = 0.8f;
			barre[3].alpha = 0.2f;
			barre[4].alpha = 0.2f;	
		} else if (state >= 0.8f && state < 1f) {
			barre[0].alpha = 0.2f;
			barre[1].alpha = 0.4f;
			barre[2].alpha = 0.6f;
			barre[3].alpha = 0.8f;
			barre[4].alpha = 0.2f;	
		} else {
			barre[0].alpha = 0.2f;
			barre[1].alpha = 0.2f;
			barre[2].alpha = 0.4f;
			barre[3].alpha = 0.6f;
			barre[4].alpha = 0.8f;	
		}

	}
}
