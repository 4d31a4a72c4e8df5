/*
 * Deals continuous damage to up to MaxTarget enemies and draws a pooled laser sprite to each one
 * every frame. Start creates the lasers once as children. Each Update ranks the candidates, hides
 * all lasers, then re-enables and stretches one laser per chosen target. It then starts or stops
 * the animation and the looping sound.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CrystalBall : Tower {

	public int MaxTarget;
	public float HurtPreSecond;
	private tk2dSlicedSprite[] Lasers;
	private HashSet<GameObject> Targets = new HashSet<GameObject>();
	// Use this for initialization
	void Start () {
		base.Start();
		// The pool size fixes how many targets can be hit; Update only toggles and resizes these
		// sprites.
		Lasers = new tk2dSlicedSprite[MaxTarget];
		for(int i = 0;i < MaxTarget;i++)
		{
			GameObject laser = (GameObject)Instantiate(TowerBullet);

			laser.transform.parent = this.transform;
			laser.transform.localPosition = new Vector3(0, 0, laser.transform.localPosition.z);
			Lasers[i] = laser.GetComponent<tk2dSlicedSprite>();
		}
		this.gameObject.AddComponent<AudioSource>();
		this.audio.clip = Shot;
		this.audio.loop = true;
	}
	
	// Update is called once per frame
	void Update () {
		base.Update();
		Dictionary<GameObject,int> targetRank = new Dictionary<GameObject,int>();
		foreach(var t in InRangeTarget)
		{
			if(!t)
			{
				continue;
			}
			float distance = Vector2.Distance(this.transform.position, t.transform.position);
			if(distance<=FireRange)
			{
				// Rank keys sort ascending: the selected target gets -2, enemies beamed last frame
				// get -1, and the rest get their remaining road length. Current targets are
				// therefore kept before new ones are added.
				if(t==TargetHurtable)
				{
					targetRank.Add(t,-2);
				}
				else
				{
					if(t.tag!="Enemy")
					{
						continue;
					}
					if(Targets.Contains(t))
					{
						distance = -1;
					}
					else
					{
						Enemy enemy = t.GetComponent<Enemy>();
						int d = (int)Vector2.Distance(enemy.transform.position,new Vector2(enemy.Road[enemy.CurrentPoint].x,enemy.Road[enemy.CurrentPoint].y));
						for(int i = enemy.CurrentPoint;i<enemy.Road.Length-1;i++)
						{
							d+=(int)Vector2.Distance(new Vector2(enemy.Road[i].x,enemy.Road[i].y),new Vector2(enemy.Road[i+1].x,enemy.Road[i+1].y));
						}
						distance = d;
					}
					targetRank.Add(t,(int)distance);
				}
			}
		}
		IEnumerable<GameObject> OrderByTarget = 
			from pair in targetRank
				orderby pair.Value ascending
				select pair.Key;
		List<GameObject> currentInRangeTarget = new List<GameObject>(OrderByTarget);
		foreach(var laser in Lasers)
		{
			laser.gameObject.SetActive(false);
		}
		// Targets is cleared only after the ranking, so the ranking above still saw last frame's
		// choices.
		Targets.Clear();
		for(int i = 0;i<MaxTarget;i++)
		{
			if(i==currentInRangeTarget.Count)
			{
				break;
			}
			Targets.Add(currentInRangeTarget[i]);
			float Ratio = 1;
			for(int j = 0;j<this.transform.childCount;j++)
			{
				Transform c = this.transform.GetChild(j);
				if(c.tag=="FastAttackBuff")
				{
					Ratio = c.GetComponent<FastAttackBuff>().FastAttackRatio;
					break;
				}
			}

			Hurtable hurt = currentInRangeTarget[i].GetComponent<Hurtable>();
			// Damage scales with frame time and any fast-attack buff. For example, 50 per second
			// at deltaTime 0.02 with ratio 1.5 deals 1.5.
			hurt.Hurt(HurtPreSecond*Time.deltaTime*Ratio);
			Vector3 v1 = Vector3.up;
			v1.z = 0;
			Vector3 v2 = hurt.transform.position - this.transform.position;
			v2.z = 0;
			float A = Vector2.Angle(v1,v2);
			float C = Vector3.Cross(v1,v2).z;
			C = C<0 ? -1 : 1;
			Lasers[i].transform.rotation =Quaternion.Euler(new Vector3(0,0,A*C));
			float distance = v2.magnitude;
			Lasers[i].gameObject.SetActive(true);
			// The laser is rotated toward the enemy and its height is set to the flat distance to
			// it.
			Lasers[i].dimensions = new Vector2(Lasers[i].dimensions.x,distance);

		}
		// The animation and the looping audio start only when targets appear after none, and stop
		// only on the reverse.
		if(Targets.Count>0)
		{
			if(!Animator.Playing)
			{
				Animator.Play();
				this.audio.Play();
			}
		}
		else
		{
			if(Animator.Playing)
			{
				Animator.Stop();
				this.audio.Stop();
			}
		}
	}
}
