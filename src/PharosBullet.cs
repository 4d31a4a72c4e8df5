/*
 * Stationary beam that lives LiveTime seconds, hurting each Hurtable once per collider entry,
 * while its alpha steps 0.2, 0.5, 1, 0.5, 0.2 at each fifth of the lifetime.
 */
using UnityEngine;

public class PharosBullet : Bullet
{
	public float LiveTime;
	private float CurrentTime = 0;
	private int Step = 0;
	private tk2dSlicedSprite Sprite;
	
	void Start()
	{
		Sprite = GetComponent<tk2dSlicedSprite>();
		Sprite.color = new Color(Sprite.color.r, Sprite.color.g, Sprite.color.b, 0.2f);
	}
	
	void Update()
	{
		CurrentTime += Time.deltaTime;
		if (CurrentTime >= LiveTime)
		{
			Destroy(this.gameObject);
		}
		else if (CurrentTime > (LiveTime * Step / 5))
		{
			switch (Step)
			{
				case 0:
				Sprite.color = new Color(Sprite.color.r, Sprite.color.g, Sprite.color.b, 0.2f);
				break;
				
				case 1:
				Sprite.color = new Color(Sprite.color.r, Sprite.color.g, Sprite.color.b, 0.5f);
				break;
				
				case 2:
				Sprite.color = new Color(Sprite.color.r, Sprite.color.g, Sprite.color.b, 1f);
				break;
				
				case 3:
				Sprite.color = new Color(Sprite.color.r, Sprite.color.g, Sprite.color.b, 0.5f);
				break;
				
				case 4:
				Sprite.color = new Color(Sprite.color.r, Sprite.color.g, Sprite.color.b, 0.2f);
				break;
			}
			Step++;
		}
	}
	
	private void OnTriggerEnter2D(Collider2D other)
	{
		Hurtable Hurtable = other.GetComponent<Hurtable>();
		if (Hurtable == null)
		{
			return;
		}
		Hurtable.Hurt(HurtValue);
	}
}
