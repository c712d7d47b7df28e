/*
 * Runs a countdown shown on a UISlider. Init sets the full time, and each UpdateSlider call, which
 * the owner must make every frame, subtracts deltaTime and shows the remaining fraction.
 * SliderEmpty fires once when the countdown reaches zero.
 */
using UnityEngine;

public class KTSlider : MonoBehaviour {
	
	public delegate void KTSliderDelegate();
	public event KTSliderDelegate SliderEmpty;

	private UISlider slider;
	private bool canUpdateSlider;
	
	private float maxValue;
	private float changingVal;

	// Use this for initialization
	void Start () {
		AssignSlider();
	}

	private void AssignSlider(){
		if (slider == null) {
			slider = gameObject.GetComponent<UISlider>();
		}
	}

	public void Init(float val){
		maxValue = val;
		changingVal = val;
		if (slider == null) {
			slider = gameObject.GetComponent<UISlider>();
		}
		canUpdateSlider = true;
	}
	
	public void UpdateSlider(){
		if(canUpdateSlider){
			changingVal -= Time.deltaTime;
			slider.value = changingVal / maxValue;
			if(changingVal <= 0){
				canUpdateSlider = false;
				if(SliderEmpty != null){
					SliderEmpty();
				}
			}
		}
	}

	public void SetValue(int curValue, int maxValue){
		AssignSlider();
		// The float cast makes 3 of 10 give 0.3 instead of integer 0.
		float newValue = (float)curValue / maxValue;
		slider.value = newValue;
	}

	/// <summary>
	/// Cuts the remaining time at once, floored at 0; the event then fires on the next UpdateSlider
	/// call.
	/// </summary>
	public void UpdateSliderValue(float val){
		changingVal -= val;
		if (changingVal < 0) {
			changingVal = 0;
		}
	}

}
