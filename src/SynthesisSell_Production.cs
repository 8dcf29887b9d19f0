/*
 * Shows the result popup after costume synthesis. SetData writes the before and after stat labels
 * from two int arrays and creates AuctionItem icons for the base costume and for each material. It
 * also passes isEvolve to the animator as great_success to pick the success presentation. When
 * evolveCosId is positive, the after labels and a new icon come from that costume's master-data
 * initial bonuses instead of the after array.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 衣装合成完了演出.
/// </summary>
public class SynthesisSell_Production : MonoBehaviour {

	/// <summary>
	/// テキストパラメーター.
	/// </summary>
	private enum TextParam: int { 
		/// <summary>
		/// The order gives the index layout of the before and after arrays: 0 plus level, 1 score,
		/// 2 stamina, 3 power, 4 speed, 5 boost, 6 luck. paramMax is 7, the number of entries the
		/// arrays need.
		/// </summary>
		paramPlus = 0   // +レベル.
		,paramScore
		,paramStamina
		,paramPower
		,paramSpeed
		,paramBoost
		,paramLuck
		,paramMax
	};

	/// <summary>
	/// コスチューム名.
	/// </summary>
	[SerializeField]
	private Text textCostumeName;
	/// <summary>
	/// 進化先コスチューム名.
	/// </summary>
	[SerializeField]
	private Text textNewCostumeName;
	/// <summary>
	/// ターゲットアイテム.
	/// </summary>
	[SerializeField]
	private GameObject goTargetItem;
	/// <summary>
	/// 進化先アイテム.
	/// </summary>
	[SerializeField]
	private GameObject goNewItem;
	/// <summary>
	/// 選択中アイテムリスト.
	/// </summary>
	[SerializeField]
	private GameObject[] goSelectItem;
	[SerializeField]
	private AuctionItem prefabAuctionItem;		// 生成するプレハブ.:
	[SerializeField]
	private Text textPlusBefore;				// テキストコンポーネント：合成前・レベル.
	[SerializeField]
	private Text textScoreBefore;				// テキストコンポーネント：合成前・ボーナススコア.
	[SerializeField]
	private Text textStaminaBefore;				// テキストコンポーネント：合成前・ボーナススタミナ.
	[SerializeField]
	private Text textPowerBefore;				// テキストコンポーネント：合成前・ボーナスチャージパワー.
	[SerializeField]
	private Text textSpeedBefore;				// テキストコンポーネント：合成前・ボーナススピード.
	[SerializeField]
	private Text textBoostBefore;				// テキストコンポーネント：合成前・ボーナスブースト回復速度.
	[SerializeField]
	private Text textLuckBefore;				// テキストコンポーネント：合成前・ボーナスラック.
	[SerializeField]
	private Text textPlusAfter;					// テキストコンポーネント：合成後・レベル.
	[SerializeField]
	private Text textScoreAfter;					// テキストコンポーネント：合成後・ボーナススコア.
	[SerializeField]
	private Text textStaminaAfter;					// テキストコンポーネント：合成後・ボーナススタミナ.
	[SerializeField]
	private Text textPowerAfter;					// テキストコンポーネント：合成後・ボーナスチャージパワー.
	[SerializeField]
	private Text textSpeedAfter;					// テキストコンポーネント：合成後・ボーナススピード.
	[SerializeField]
	private Text textBoostAfter;					// テキストコンポーネント：合成後・ボーナスブースト回復速度.
	[SerializeField]
	private Text textLuckAfter;					// テキストコンポーネント：合成後・ボーナスラック.

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// データを設定
	/// </summary>
	public void SetData(string costumeName, userCostume costume, userCostume[] materialList, int[] before, int[] after,bool isEvolve,int evolveCosId)
	{
		// テキスト情報を更新
		this.SetTextData(costumeName, before, after,evolveCosId);
		
		// 合成前の衣装
		AuctionItem item = null;
		// Each icon is created under its anchor object; a null result skips setup without failing.
		item = zenlara.Utility.Instantiate( prefabAuctionItem, goTargetItem );
		if ( item != null ) {
			item.SetData (costume.costumeId, costume.plus);
			item.gameObject.SetActive (true);
		}
		// 素材のコスチューム
		for (int i = 0; i < materialList.Length; i++ ) {
			// goSelectItem needs at least as many slots as materialList has entries, or indexing
			// throws; the i-th material goes into the i-th slot.
			item = zenlara.Utility.Instantiate( prefabAuctionItem, goSelectItem[i]);
			if ( item != null ) {
				item.SetData (materialList[i].costumeId, materialList[i].plus);
				item.gameObject.SetActive (true);
			}
		}

		// 進化成功・失敗時の演出を切り替えするために、演出フラグを渡す
		Animator anim = this.GetComponent<Animator> ();
		// The animator reads this bool to branch between the evolve and the normal result
		// presentation.
		anim.SetBool("great_success", isEvolve);
	}

	/// <summary>
	/// テキスト情報を更新
	/// </summary>
	private void SetTextData(string costumeName, int[] before, int[] after,int evolveCosId)
	{
		// 衣装名
		this.textCostumeName.text = costumeName;
		
		// レベル
		this.textPlusBefore.text = before [(int)TextParam.paramPlus].ToString ();
		// スコア
		this.textScoreBefore.text = before [(int)TextParam.paramScore].ToString ();
		// スタミナ
		this.textStaminaBefore.text = before [(int)TextParam.paramStamina].ToString ();
		// チャージパワー
		this.textPowerBefore.text = before [(int)TextParam.paramPower].ToString ();
		// スピード
		this.textSpeedBefore.text = before [(int)TextParam.paramSpeed].ToString ();
		// ブースト回復速度
		this.textBoostBefore.text = before [(int)TextParam.paramBoost].ToString ();
		// ラック
		this.textLuckBefore.text = before [(int)TextParam.paramLuck].ToString ();

		Debug.Log (evolveCosId.ToString ());
		// 進化しない場合は、合成後のパラメーターを表示
		if (evolveCosId <= 0) {
			// レベル
			this.textPlusAfter.text = after [(int)TextParam.paramPlus].ToString ();
			// スコア
			this.textScoreAfter.text = after [(int)TextParam.paramScore].ToString ();
			// スタミナ
			this.textStaminaAfter.text = after [(int)TextParam.paramStamina].ToString ();
			// チャージパワー
			this.textPowerAfter.text = after [(int)TextParam.paramPower].ToString ();
			// スピード
			this.textSpeedAfter.text = after [(int)TextParam.paramSpeed].ToString ();
			// ブースト回復速度
			this.textBoostAfter.text = after [(int)TextParam.paramBoost].ToString ();
			// ラック
			this.textLuckAfter.text = after [(int)TextParam.paramLuck].ToString ();
		} else {
			// 進化後は別アイコン、名前、初期値ボーナスで表示
			mstCostume cos = MasterData.Instance.mstCostumeList.Find (o => o.costumeId == evolveCosId);
			// If no master entry matches, the after labels keep whatever text they already had;
			// the after array is never read in this branch. For example, evolveCosId 0 uses
			// after[0..6], while 25 uses master costume 25's initBonus values.
			if (cos != null) {
				SetEvolveCostume(cos);
			}
		}
	}

	/// <summary>
	/// 進化時に、新しい衣装情報を設定
	/// </summary>
	/// <param name="evolve">進化先の衣装.</param>
	private void SetEvolveCostume(mstCostume evolve)
	{
		// レベル表示を0に                
		this.textPlusAfter.text = "0";
		// The evolved costume's icon is shown at plus 0, which matches the "0" level label.
		AuctionItem item = null;
		item = zenlara.Utility.Instantiate( prefabAuctionItem, goNewItem);
		if ( item != null ) {
			item.SetData (evolve.costumeId, 0);
			item.gameObject.SetActive (true);
		}
		
		// 衣装名
		this.textNewCostumeName.text = evolve.costumeName;
		
		// スコア
		this.textScoreAfter.text = evolve.initBonusScore.ToString ();
		// スタミナ
		this.textStaminaAfter.text = evolve.initBonusStamina.ToString ();
		// チャージパワー
		this.textPowerAfter.text = evolve.initBonusPower.ToString ();
		// スピード
		this.textSpeedAfter.text = evolve.initBonusSpeed.ToString ();
		// ブースト回復速度
		this.textBoostAfter.text = evolve.initBonusBoost.ToString ();
		// ラック
		this.textLuckAfter.text = evolve.initBonusLuck.ToString ();
	}
	
	/// <summary>
	/// OKボタンが押された時
	/// </summary>
	public void OnClickOK()
	{
		// Closing only dismisses the popup; nothing is returned to a caller.
		MenuPopup.Instance.Close (this.gameObject);
	}
}
