/*
 * Buff that each frame hurts its parent by HartValuePreSecond times the frame time, giving that
 * damage per second.
 */
using UnityEngine;
public class HurtDebuff : Buff
{
	public float HartValuePreSecond;
	
	private void Update()
	{
		base.Update();
		Hurtable Hurtable = transform.parent.GetComponent<Hurtable>();
		Hurtable.Hurt(HartValuePreSecond * Time.deltaTime);
	}
}
