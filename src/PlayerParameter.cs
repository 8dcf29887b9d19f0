/*
 * Holds a player's stats and derives speed and acceleration from them, while keeping the stamina
 * and magic gauges. Reset sets the gauge maxima from stamina and from master data for the
 * character's magic at magiclv; Update, called per tick, drains or refills the gauges and counts
 * down timeMagic. CanUseMagic must pass before UseMagic, which empties the gauge and starts
 * timeMagic, the value isMagicShieldActive reads.
 */
using UnityEngine;

[System.Serializable]
public class PlayerParameter
{
	// 装備中のおたから
	public int magicId;
	public int autoMagicId;

	public float stamina_now;
	public float stamina_max;

	public float magic_now;
	public float magic_max;
	
	public bool decreaseStamina;
	public bool recoverStamina;
	public bool recoverMagic;
	
	public mstCharacterMagic mstMagic;
	public mstCharacterMagic.level_ mstMagicLevel;
	public mstCharacterAutoMagic mstAutoMagic;
	
	public float timeMagic;


	[Header("PARAMETORS : ")]
	// 現在装備しているキャラクタＩＤ
	public int charactorId = 310000;

	// 現在装備してるコスチューム
	public int costumeIdHead = 210000;
	public int costumeIdTops = 220000;
	public int costumeIdBtms = 230000;
	
	// スコア
	public float score = 30.0f;
	
	// スタミナ
	public float stamina = 30.0f;

	// 攻撃力
	public float power = 30.0f;

	// 加速力
	public float speed = 10.0f;

	// ブースト時の最大加速力
	public float boost = 10.0f;

	// 運気
	public float luck = 30.0f;
	
	// あの装備のＬＶ
	public int magiclv = 1;
	
	[Header("CONFIGRATION : ")]
	// 初期速度（影響度パーセンテージ）
	public float speed_init_perc = 0.5f;
	
	// 加速度
	public float accelaration = 0.25f;

	
	PlayerParameter() {
		Reset();
	}
	
	public void Reset()
	{
		// For example, stamina 30 gives 30 / 6 + 50 = 55.
		stamina_now = stamina_max = stamina / 6f + 50f;
		
		magic_now = 0;
		// Stays 10 unless the master data yields a level, whose recharge then replaces it.
		magic_max = 10;
		
		mstCharacter charactors = MasterData.Instance.mstCharacterList.FindById(charactorId);
		if(charactors!=null) {
			magicId = charactors.magicId;
			autoMagicId = charactors.autoMagicId;
			mstMagic = MasterData.Instance.mstCharacterMagicList.FindById(magicId);
			if(mstMagic!=null) {
				mstMagicLevel = mstMagic.GetLevel(magiclv);
				if(mstMagicLevel!=null) {
					magic_max = mstMagicLevel.recharge;
				}
			}
			mstAutoMagic = MasterData.Instance.mstCharacterAutoMagicList.FindById(autoMagicId);
		}
	}
	
	public void ResetAtContinue()
	{
		stamina_now = stamina_max;
	}
	
	/// <summary>
	/// While active, stamina drains 1 per second (2 with the flag) and magic fills 1 per second;
	/// while inactive, each recovers at half rate only when its flag is set; both are clamped
	/// afterwards.
	/// </summary>
	public void Update(float deltaTime, bool active, bool activeAutoMagic410000)
	{
		if(active) {
			stamina_now -= deltaTime * (activeAutoMagic410000?2:1);
			magic_now += deltaTime;
		} else {
			if(recoverStamina) {
				stamina_now += deltaTime/2.0f;
			}
			if(recoverMagic) {
				magic_now += deltaTime/2.0f;
			}
		}
		stamina_now = Mathf.Clamp(stamina_now , 0.0f, stamina_max);
		magic_now = Mathf.Clamp(magic_now , 0.0f, magic_max);
		
		if(timeMagic>0f) {
			timeMagic -= deltaTime;
			if(timeMagic<0f) timeMagic = 0f;
		}
	}
	
	
	// 初速度
	public float GetInitSpeed()
	{
		return GetMaxSpeed() * speed_init_perc;
	}
	
	// 最高速度
	public float GetMaxSpeed()
	{
		// For speed 10: 300 / 310 squared is 0.9365, times 70 is 65.56, and 25 × 0.3444 gives
		// about 8.61; speed 0 gives 7.5, and the result approaches 25 as speed grows.
		return 25.0f * ((100.0f - (70.0f * Mathf.Pow(300.0f / (300.0f + speed), 2.0f))) * 0.01f);
	}
	
	// ブーストの制限
	public float GetBoostLimitSpeed()
	{
		float maxSpd = GetMaxSpeed();
		// For boost 10: 100 − 50 × 0.9365 = 53.17 percent, so a max of 8.61 gives a limit of about
		// 4.58.
		float limit = (100.0f - (50.0f * Mathf.Pow(300.0f / (300.0f + boost), 2.0f))) * 0.01f;
		return maxSpd * limit;
	}
	
	// 加速度
	public float GetAccelaration(float nowspd)
	{
		float accelaration = 0.0f;
		
		float maxSpd = GetMaxSpeed();
		if(nowspd < maxSpd) {
			
			float finallimit = GetBoostLimitSpeed();
			if(nowspd < finallimit) {
				// For boost 10 the divisor is 15 × 0.9755 = 14.63, so 4.58 / 14.63 gives about
				// 0.31; between the limit and the max, the configured 0.25 is used instead, and at
				// or above the max only the correction below remains.
				accelaration = finallimit / (15.0f * Mathf.Pow(800.0f / (800.0f + boost), 2.0f));
			} else {
				accelaration = this.accelaration;
			}
		}
		
		// 加速力補正
		accelaration += maxSpd / 100.0f;

		return accelaration;
	}
	
	
	public void AddMagic(float add)
	{
		magic_now += add;
		if(magic_now > magic_max) {
			magic_now = magic_max;
		}
	}
	/// <summary>
	/// Only the upper bound is enforced here.
	/// </summary>
	public void AddStamina(int add)
	{
		stamina_now += add;
		if(stamina_now > stamina_max) {
			stamina_now = stamina_max;
		}
	}
	
	/// <summary>
	/// Requires a full gauge, a level with a positive effect and no effect still counting down.
	/// </summary>
	public bool CanUseMagic()
	{
		if(magic_now < magic_max) return false;
		
		if(mstMagicLevel==null) return false;
		if(mstMagicLevel.effect<=0) return false;
		
		if(timeMagic>0f) return false;
		
		return true;
	}
	
	/// <summary>
	/// Relies on mstMagicLevel being set, so it belongs after a passing CanUseMagic.
	/// </summary>
	public void UseMagic()
	{
		magic_now = 0;
		timeMagic = mstMagicLevel.effect;
	}
	
	public bool isMagicShieldActive() {
		return ( (magicId == mstCharacterMagic.MAGICID_SHIELD) && (timeMagic > 0f));
	}
}
