/*
 * Counts down from CountDownSeconds, shows whole seconds rounded up, hides numbered children as
 * tenths of the total pass, and flashes FlashRadLight near the end. CountDownObj points to the
 * last started instance.
 */
using UnityEngine;
using Gameplay;

public class CountDown : MonoBehaviour 
{
	public int CountDownSeconds;
	
	internal float CurrentSeconds;
	private tk2dSpriteAnimator[] TimeNumber;
	
	public static CountDown CountDownObj;

	void Start () 
	{
		CountDownObj = this;
		TimeNumber = new tk2dSpriteAnimator[3];
		Gameplay.Util.GetNumberAnimator(TimeNumber, transform, "TimeNumber");
		CurrentSeconds = CountDownSeconds;
	}

	void Update () 
	{
		if(CurrentSeconds <= 0)
		{
			Gameplay.Util.FillNumber(TimeNumber, 0, Gameplay.Util.FillType.AlignRight);
			transform.FindChild("0").gameObject.SetActive(false);
			transform.FindChild("FlashRadLight").GetComponent<tk2dSpriteAnimator>().Stop();
		}
		else
		{
			CurrentSeconds -= Time.deltaTime;
			// 4.3 seconds left shows 5, so 0 appears only once time runs out.
			int seconds = (int)CurrentSeconds + 1;
			Gameplay.Util.FillNumber(TimeNumber, seconds, Gameplay.Util.FillType.AlignRight);
			
			// The step is a tenth of the total. With 100 seconds, 95 left gives (95+10)/10 = 10,
			// which hides child "10". With 5 left it gives 1, which hides "1" and switches the
			// flash on.
			int num = (int)((seconds + CountDownSeconds/10.0f)/(CountDownSeconds/10.0f));

			Transform ChildTransform = transform.FindChild(num.ToString());
			if(ChildTransform != null)
				ChildTransform.gameObject.SetActive(false);
			
			if(num <= 1)
				transform.FindChild("FlashRadLight").gameObject.SetActive(true);
		}
	}
}
