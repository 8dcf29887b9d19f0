/*
 * Runs a popup for picking copies of one costume to merge into a base costume, and shows the
 * predicted plus level, stats and magic cost. SetData reads the base costume's current values and
 * its master record, then builds a scrollable list of the player's costumes. Each selection toggle
 * in OnSelectItem reruns UpdateState, which recomputes the predicted values from the checked
 * items. OnOK opens a confirmation popup. Its callback opens a production popup with the before
 * and after values, closes this one and reports OK through the stored onFinish delegate.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using System.Linq;

using zenlara;

public class SynthesisSell_Select : MonoBehaviour
{
	/// <summary>
	/// Limit on checked materials, enforced in OnSelectItem and shown in the selected-count text.
	/// </summary>
	private const int MAX_SELECT = 10;
	
	public SynthesisSell_SynComf prefabSynthesisSell_SynComf;
	public CostumeList prefabCostumeList;
	public ScrollRect scrollRect;

	public Button buttonOK;

	public Color defaultCostColor;
	public Color shortCostColor;

	public Text textMagicCost;
	public Text textCostumeName;
	public Text textSelectedCount;
	public Text textItemCount;
	public Text textEmpty;
	public Text textPlusBefore;
	public Text textScoreBefore;
	public Text textStaminaBefore;
	public Text textPowerBefore;
	public Text textSpeedBefore;
	public Text textBoostBefore;
	public Text textLuckBefore;

	public Text textPlusAfter;
	public Text textScoreAfter;
	public Text textStaminaAfter;
	public Text textPowerAfter;
	public Text textSpeedAfter;
	public Text textBoostAfter;
	public Text textLuckAfter;
	public GameObject auctionItemNode;
	public AuctionItem prefabAuctionItem;

	[SerializeField]
	private SynthesisSell_Production prefabSynthesisSell_Production;

	private CostumeList costumeList;
	private userCostume cosutume;
	private mstCostume mstCostume;
	/// <summary>
	/// Recomputed by UpdateState and read every frame by Update to gate the OK button.
	/// </summary>
	private int magicCost;

	private int plusBefore;
	private int scoreBefore;
	private int staminaBefore;
	private int powerBefore;
	private int speedBefore;
	private int boostBefore;
	private int luckBefore;

	private int plusAfter;
	private int scoreAfter;
	private int staminaAfter;
	private int powerAfter;
	private int speedAfter;
	private int boostAfter;
	private int luckAfter;

	/// <summary>
	/// maxPlus scales stat growth in culcCostumeParam, while cappedMaxPlus is the smaller of
	/// maxPlus and plusCap and bounds the predicted plus level.
	/// </summary>
	private int maxPlus;
	private int cappedMaxPlus;

	private MenuPopup.OnFinishDelegate onFinish;

	void Awake ()
	{
		// Stays hidden until SetData has filled it in and activates it.
		gameObject.SetActive( false );
	}

	void Start()
	{

	}

	void Update()
	{
		// Runs every frame, so it overrides the selectedCount > 0 rule set in UpdateState: the
		// button needs a positive cost and enough magic power.
		buttonOK.interactable = ( magicCost > 0 && !( GameData.Instance._userData.magicPower < magicCost ) );
		textMagicCost.color =  GameData.Instance._userData.magicPower < magicCost ? shortCostColor : defaultCostColor;
	}

	void UpdateState()
	{
		// Set before the master-record check so the empty notice still updates when no master
		// record was found.
		textEmpty.gameObject.SetActive( costumeList == null || costumeList.itemCount <= 0 );

		if (mstCostume == null)
			return;

		int growthType = this.mstCostume.growthType;

		// Each checked material adds its own plus + 1 steps. Each step adds needMagicPower from
		// the row for the current predicted level and then raises that level. Example: base plus 2
		// with one plus-1 material gives two steps, charging the rows at 2 and 3 and ending at
		// plus 4 if the cap allows. A missing row adds no cost.
		magicCost = 0;
		plusAfter = plusBefore;
		foreach (CostumeList.DisplayItem displayItem in costumeList.displayList) {
			if (displayItem.isChecked) {
				int n = displayItem.costume.plus + 1;
				for (int i = 0; i < n; i++) {
					mstCostumePlus mstCostumePlus = MasterData.Instance.mstCostumePlusList.FindBy (this.mstCostume.costType, plusAfter);
					if (mstCostumePlus != null) {
						magicCost += mstCostumePlus.needMagicPower;
					}
					plusAfter++;
					if (plusAfter > cappedMaxPlus) {
						plusAfter = cappedMaxPlus;
					}
				}
			}
		}

		// Stats are scaled against the uncapped maxPlus, even though plusAfter was bounded by
		// cappedMaxPlus.
		scoreAfter = culcCostumeParam( growthType, maxPlus, plusAfter, this.mstCostume.initBonusScore, this.mstCostume.maxBonusScore );
		staminaAfter = culcCostumeParam( growthType, maxPlus, plusAfter, this.mstCostume.initBonusStamina, this.mstCostume.maxBonusStamina );
		powerAfter = culcCostumeParam( growthType, maxPlus, plusAfter, this.mstCostume.initBonusPower, this.mstCostume.maxBonusPower );
		speedAfter = culcCostumeParam( growthType, maxPlus, plusAfter, this.mstCostume.initBonusSpeed, this.mstCostume.maxBonusSpeed );
		boostAfter = culcCostumeParam( growthType, maxPlus, plusAfter, this.mstCostume.initBonusBoost, this.mstCostume.maxBonusBoost );
		luckAfter = culcCostumeParam( growthType, maxPlus, plusAfter, this.mstCostume.initBonusLuck, this.mstCostume.maxBonusLuck );

		textPlusBefore.text = plusBefore.ToString();
		textScoreBefore.text = scoreBefore.ToString();
		textStaminaBefore.text = staminaBefore.ToString();
		textPowerBefore.text = powerBefore.ToString();
		textSpeedBefore.text = speedBefore.ToString();
		textBoostBefore.text = boostBefore.ToString();
		textLuckBefore.text = luckBefore.ToString();

		textPlusAfter.text = plusAfter.ToString();
		textScoreAfter.text = scoreAfter.ToString();
		textStaminaAfter.text = staminaAfter.ToString();
		textPowerAfter.text = powerAfter.ToString();
		textSpeedAfter.text = speedAfter.ToString();
		textBoostAfter.text = boostAfter.ToString();
		textLuckAfter.text = luckAfter.ToString();

		// The "#,0" format inserts group separators.
		textMagicCost.text = magicCost.ToString( "#,0" );

		int selectedCount = 0;
		int itemCount = 0;
		if( costumeList != null )
		{
			itemCount = costumeList.itemCount;
			selectedCount = costumeList.selectedCount;
		}
		// Compares owned costumes against the player's costume capacity.
		textItemCount.text = itemCount + " / " + GameData.Instance._userData.maxCostumeCnt;
		textSelectedCount.text = selectedCount + " / " + MAX_SELECT;

		buttonOK.interactable = selectedCount > 0;
	}

	/// <summary>
	/// Plus 0 or below returns initParam unchanged, and higher values are clamped to maxPlus. The
	/// plus is turned into a 0–100 percentage that selects a growth-table row, whose paramFactor is
	/// read in units of 1/100000. Example: maxPlus 10, plus 5 gives lv 50; a factor of 50000 with
	/// init 100 and max 300 yields 100 + 200 × 50000 / 100000 = 200. With no matching row the
	/// factor stays 0 and initParam is returned.
	/// </summary>
	public int culcCostumeParam( int growthType, int maxPlus, int targetPlus, int initParam, int maxParam )
	{
		if( targetPlus <= 0 )
		{
			return initParam;
		}
		if( targetPlus > maxPlus )
		{
			targetPlus = maxPlus;
		}
		int factor = 0;
		int lv = targetPlus * 100 / maxPlus;
		mstCostumeGrowthType mstCostumeGrowthType = MasterData.Instance.mstCostumeGrowthTypeList.FindByType( growthType, lv );
		if( mstCostumeGrowthType != null )
		{
			factor = mstCostumeGrowthType.paramFactor;
		}
		return initParam + ( maxParam - initParam ) * factor / 100000;
	}

	public void SetData( userCostume cosutume , MenuPopup.OnFinishDelegate onFinish )
	{
		this.cosutume = cosutume;
		this.onFinish = onFinish;

		// Before and after start equal, so the display shows no change until something is checked.
		plusBefore = plusAfter = cosutume.plus;
		scoreBefore = scoreAfter = cosutume.bonusScore;
		staminaBefore = staminaAfter = cosutume.bonusStamina;
		powerBefore = powerAfter = cosutume.bonusPower;
		speedBefore = speedAfter = cosutume.bonusSpeed;
		boostBefore = boostAfter = cosutume.bonusBoost;
		luckBefore = luckAfter = cosutume.bonusLuck;

		mstCostume = MasterData.Instance.mstCostumeList.FindById( cosutume.costumeId );

		// Without a master record, maxPlus and cappedMaxPlus keep their earlier values and
		// UpdateState exits after the empty check.
		if( mstCostume != null )
		{
			textCostumeName.text = mstCostume.costumeName;
			maxPlus = mstCostume.maxPlus;
			cappedMaxPlus = Math.Min( maxPlus, mstCostume.plusCap );
		}

		// Shows the base costume as a preview item.
		AuctionItem item = Utility.Instantiate<AuctionItem>( prefabAuctionItem, auctionItemNode );
		if( item != null )
		{
			item.SetData( cosutume.costumeId, cosutume.plus , false, false, false, false,false);
			item.gameObject.SetActive( true );
		}

		costumeList = Utility.Instantiate<CostumeList>( prefabCostumeList, scrollRect.viewport.gameObject );
		if( costumeList != null )
		{
			costumeList.GetComponent<GridLayoutGroup>().spacing = new Vector2( 0, 5f );
			costumeList.SetParent( scrollRect, 4, OnSelectItem, null );

			// The list is filled with OnCheckStateDelegate deciding each item's flag and disabled
			// state.
			costumeList.UpdateList( OnCheckStateDelegate );
		}

		// Fills every label before the popup becomes visible.
		UpdateState();

		gameObject.SetActive( true );
	}

	private bool OnCheckStateDelegate( CostumeList.DisplayItem item )
	{
		bool selected = false;
		bool isDisable = false;

		// Returns true only for other copies of the same costume id, skipping the base itself by
		// serial number. Equipped or protected copies are marked disabled, and every other item is
		// explicitly re-enabled.
		if( item.costume.costumeSerialNo != cosutume.costumeSerialNo && item.costume.costumeId == cosutume.costumeId )
		{
			selected = true;
			isDisable = ( item.costume.isEquip | item.costume.isProtect );
		}

		item.isDisable = isDisable;

		return selected;
	}

	public void OnSelectItem( CostumeList list, CostumeList.DisplayItem item )
	{
		// Disabled items never toggle.
		if( item.isDisable )
			return;

		if (!item.isChecked) {
			// Once MAX_SELECT items are checked, further checks are ignored without a sound, but
			// the list and state are still refreshed below.
			if (list.selectedCount < MAX_SELECT) {
				AudioManager.Instance.PlayButtonSE ();
				item.isChecked = true;
			}
		} else {
			AudioManager.Instance.PlayCancelSE ();
			item.isChecked = false;
		}
		list.UpdateSelected();
		UpdateState();
	}

	public void Close()
	{
		MenuPopup.Instance.Close( gameObject );
	}

	public void OnOK()
	{
		AudioManager.Instance.PlayButtonSE();

		GameObject go = MenuPopup.Instance.AddChild( null, prefabSynthesisSell_SynComf.gameObject );
		if( go != null )
		{
			// Materials are gathered in display order from the checked items.
			List<userCostume> materialList = new List<userCostume>();
			foreach( CostumeList.DisplayItem item in costumeList.displayList )
			{
				if( item.isChecked )
				{
					materialList.Add( item.costume );
				}
			}
			int beforeMagicPower = GameData.Instance._userData.magicPower;
			// The post-merge magic power comes from the cost last computed by UpdateState.
			int afterMagicPower = beforeMagicPower - magicCost;
			
			go.GetComponent<SynthesisSell_SynComf>().SetData( cosutume, materialList.ToArray(), beforeMagicPower , afterMagicPower, 
				delegate(bool isEvolve, int evolveId) {

					GameObject go2 = MenuPopup.Instance.AddChild( null, prefabSynthesisSell_Production.gameObject );
					if( go2 != null )
					{
						// Index order is plus, score, stamina, power, speed, boost, luck for both
						// arrays.
						int[] before = new int[7];
						int[] after = new int[7];
						before[0] = plusBefore;
						before[1] = scoreBefore;
						before[2] = staminaBefore;
						before[3] = powerBefore;
						before[4] = speedBefore;
						before[5] = boostBefore;
						before[6] = luckBefore;
						
						after[0] = plusAfter;
						after[1] = scoreAfter;
						after[2] = staminaAfter;
						after[3] = powerAfter;
						after[4] = speedAfter;
						after[5] = boostAfter;
						after[6] = luckAfter;
						go2.GetComponent<SynthesisSell_Production>().SetData( textCostumeName.text, cosutume, materialList.ToArray(),before,after, isEvolve, evolveId);
					}

					// Runs only when the confirmation popup invokes this callback, so closing and
					// reporting OK happen after the player confirms.
					Close();
					onFinish( (int)MenuPopup.RESULT.OK );
				} );

		}

	}

	public void OnCancel()
	{
		// Closes first and then reports CANCEL to whoever opened the popup.
		AudioManager.Instance.PlayCancelSE();
		Close();
		onFinish( (int)MenuPopup.RESULT.CANCEL );
	}

}
