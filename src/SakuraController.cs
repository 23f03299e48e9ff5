/*
 * Scales a particle effect with a level value, growing particle lifetime and speed on each call
 * and setting the emission rate from the level, then restoring base values through Init at start
 * and on combo break.
 */
using UnityEngine;

public class SakuraController : MonoBehaviour {

	public ParticleSystem sakura;
	public float scalar = 0.01f;
	public float combo2Delay;
	public float combo2Rate;
	public float combo3Delay;
	public float combo3Rate;
	public float combo4Delay;
	public float combo4Rate;

	// Use this for initialization
	void Start () {
		Init ();
	}

	public void Init() {
		sakura.startLifetime = 1;
		sakura.startSpeed = 0.5f;
		changeEmissionRate (10);
	}

	/* 파티클의 생성 빈도를 바꾸는 함수 */
	void changeEmissionRate(float value) {
		ParticleSystem.EmissionModule emission = sakura.emission;
		ParticleSystem.MinMaxCurve rate = sakura.emission.rate;
		rate.constant = value;
		// The curve is a struct copy, so it has to be assigned back through the emission module to
		// take effect.
		emission.rate = rate;
	}

	public void EffectUp(int level) {
		// Once lifetime reaches 5, lifetime and speed are both held at 5 and stop growing.
		if (sakura.startLifetime >= 5)
		{
			sakura.startLifetime = 5;
			sakura.startSpeed = 5;
		}
		else
		{
			// With scalar 0.01 and level 100, each call adds 0.005 to lifetime and speed.
			sakura.startLifetime += (level * scalar) * 0.005f;
			sakura.startSpeed += (level * scalar) * 0.005f;	
		}
		
		
		/* 파티클의 생성 빈도는 레벨에 따라 변화 */
		float emissionRateTo = 10f;
		// The rate is rebuilt from 10 on every call rather than accumulated: level 100 with scalar
		// 0.01 gives 11.
		emissionRateTo += level * scalar;
		changeEmissionRate(emissionRateTo);
	}

	public void EffctUp2() {

	}

	public void EffctUp3() {

	}

	public void EffctUp4() {
		
	}

	public void OnComoboBreak() {
		Init ();
	}
}
