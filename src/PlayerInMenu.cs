/*
 * Shows the player's chosen character in a menu scene by dressing one customizer with costume ids
 * and, once it has loaded, hiding all others. Set picks the customizer, writes the ids, starts
 * UpdateChr and raises the updating flag. Update then polls that customizer's loaded flag,
 * switches visibility and puts its Animator into the menu pose. A voice set is kept per character
 * id for the level-up sound.
 */
using UnityEngine;

public class PlayerInMenu : MonoBehaviour {

	public chr_customize_script[] customizerList;
	private int current = 0;

	private bool updating = false;

	// Audio請求用.
	private AudioVoiceSet voice;
	/// <summary>
	/// Starts at -1 so the first Set call always loads a voice set.
	/// </summary>
	private int characterId = -1;

	void Awake () {
	}

	/// <summary>
	///　初期化.
	/// </summary>
	void Start () {
	}

	/// <summary>
	///　ロード毎にChrの更新.
	/// </summary>
	void Update () {
		if( updating == true ){
			bool flg=true;
			// While the chosen customizer is still loading, nothing changes and the previous model
			// stays visible.
			if( customizerList[current].loaded == false ){ flg=false; }
			if( flg == true ){
				// Cleared first so visibility and Animator settings run once per Set call.
				updating = false;
				for( int i=0; i<this.customizerList.Length; i++ ){
					this.customizerList[i].SetVisible( current == i );
				}

				// Menuシーン用Animatorパラメータ設定.
				if( this.customizerList[ current ].baseSkeleton != null ){
					Animator anim = this.customizerList[ current ].baseSkeleton.GetComponentInChildren<Animator>();
					if( anim != null ){
						anim.SetBool( "Menu_bool", true );
						anim.SetBool( "Grounded_bool", true );
						anim.SetFloat( "Forward_float", 0.0f );
						anim.SetFloat( "Rotate_float", 0.0f );
						anim.SetFloat( "Height_float", 0.0f );
					}
				}
			}
		}
	}

	/// <summary>
	///　指定キャラクターの服装を再現する.
	/// </summary>
	public void SetCurrentCharactor(){
		if (GameData.Instance._userInfo.userCharacterList != null) {
			long serialNo = GameData.Instance._userData.characterSerialNo;
			// If the list is null or no character has this serial number, the display is left
			// unchanged.
			userCharacter _userCharacter = GameData.Instance._userInfo.userCharacterList.FindBySerialNo(serialNo);
			if (_userCharacter != null) {
				var characterId = _userCharacter.characterId;
				// Costume slots 0, 1 and 2 are passed to Set as head, tops and bottoms.
				var headId = _userCharacter.GetCostumeId(0);
				var topsId = _userCharacter.GetCostumeId(1);
				var btmsId = _userCharacter.GetCostumeId(2);
				Set(characterId, headId, topsId, btmsId);
			}
		}
	}

	//--------------------------------------------------
	/// <summary>
	///　指定キャラクターの服装を再現する.
	/// </summary>
	public void Set( int characterId, int headId, int topsId, int btmsId ){
		var idString = characterId.ToString();
		
		// update current
		this.updating = true;
		// Kept only if no customizer's chrID matches below; it alternates between indexes 0 and 1,
		// for example 1 becomes 0.
		this.current = (current+1) & 1;
		
		// set chrID
		for( int i=0; i<this.customizerList.Length; i++ ){
			if( this.customizerList[ i ].chrID.Equals( idString ) ){
				this.current = i;
				break;
			}
		}

		//--------------------------------------------------
		// SE再生用にVoiceSetをロード.
		if( this.characterId != characterId ){
			this.characterId = characterId;

			this.voice = new AudioVoiceSet();
			this.voice.Load( idString );
		}

		//--------------------------------------------------
		// 服装情報を更新.
		this.customizerList[this.current].chrID = characterId.ToString();
		this.customizerList[this.current].currentHeadID = headId.ToString();
		this.customizerList[this.current].currentBodyID = topsId.ToString();
		this.customizerList[this.current].currentLegID = btmsId.ToString();

		this.customizerList[this.current].UpdateChr();
	}

	/// <summary>
	///　レベルアップ演出実行.
	/// </summary>
	public void OnLevelup(){
		if( this.customizerList[ current ].baseSkeleton != null ){
			Animator anim = this.customizerList[ current ].baseSkeleton.GetComponentInChildren<Animator>();
			if( anim != null ){
				anim.SetBool( "Menu_bool", true );
				anim.SetTrigger( "Menu_Chr_LevelUp_trigger" );
				// レベルアップ時SE再生.
				if( this.voice != null ){
					this.voice.Play( (int)AudioVoiceSet.kind.LEVELUP, 2.0f );
				}

			}
		}
	}
}
