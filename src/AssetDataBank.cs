/*
 * Supplies sprites for UI Images and SpriteRenderers from one instance that persists across
 * scenes. In Start, fallback icons and card costume sprites are loaded from Resources. Other icons
 * are fetched by folder and name through BundleManager and kept in a list that is searched by
 * sprite name. GetIcon maps an icon type and numeric id to a folder and a six-digit name. It
 * serves a cached sprite at once, and otherwise assigns either the loaded sprite or a fallback
 * when the load calls back. Each call that sets a target's sprite also activates its GameObject.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AssetDataBank : MonoBehaviour {
	#region enums
	/// <summary>
	/// Chooses the folder, name prefix and fallback in GetIcon; ITEM has no case there, so
	/// requesting it changes nothing.
	/// </summary>
	public enum ICON_TYPE{
		COSTUME,
		CHARACTOR,
		CHARACTOR_INSTATE,
		BOOSTER,
		SHOP_CRYSTAL,
		SHOP_MAGIC_CRYSTAL,
		GAME_MAGIC_GAUGE,
		ITEM,
		THUMB_CHARACTOR,
		DEFAULT_CRYSTAL,
		DEFAULT_MAGIC_CRYSTAL,
		DEFAULT_MAGIC
	}
	#endregion
	#region Inspector querry
	[Header("DefaultIcon :")]
	public Sprite iconQuestion;
	public Sprite iconDefaultCrystal;
	public Sprite iconDefaultMagicCrystal;
	public Sprite iconDefaultMagic;
	public Sprite iconDefaultCostume;
	public Sprite iconDefaultCharactor;
	public Sprite iconDefaultBooster;
	public Sprite thumbDefaultCharactor;
	public Sprite iconDefaultGameMagicGauge;

	/// <summary>
	/// The array lengths set in the inspector decide how many sprites Start loads into each of
	/// these arrays, and Start replaces their contents.
	/// </summary>
	[Header("CardCosBG :")]
	public Sprite[] iconBG;
	[Header("CardCostumeIcon :")]
	public Sprite[] iconCardCostume;
	[Header("WearIcon :")]
	public Sprite[] iconWear;
	#endregion

	#region DefaultPath
	/// <summary>
	/// These are Resources folder names, joined to a file name through the path format below; for
	/// example, DefaultIcon plus icon_question gives DefaultIcon/icon_question.
	/// </summary>
	private string DefaultPath = "DefaultIcon";
	private string CardCutumeBGPath	=	"CardCosutumeBG";
	private string CardCosutumeIconPath = "CardCosutumeIcon";
	private string CardCostumeWearIconPath = "CardCostumeWearIcon";

	/// <summary>
	/// These bundle folders are shared by every booster or shop icon, unlike costume and character
	/// icons, whose folder depends on the id.
	/// </summary>
	private string BoosterItemPath = "iconbooster";
	private string ShopItemPath = "iconshop";
	#endregion
	#region CostumeID
	private readonly string path = "{0}/{1}";
	private readonly string iconCostumePath = "costume_{0}";
	private readonly string iconCharactorPath = "charactor_{0}";
	#endregion

	/// <summary>
	/// Holds sprites fetched from bundles, searched by name with any (Clone) suffix removed; both
	/// LoadIcon overloads read this list and append to it.
	/// </summary>
	private List<Sprite> chache;

	private JSONObject iconcostumeJson;

	private static AssetDataBank _instance;
	/// <summary>
	/// Swaps in a new empty list; sprites already assigned to Images or renderers stay on them, and
	/// later requests fetch from bundles again.
	/// </summary>
	public void UnloadChache(){
		chache = new List<Sprite>();
	}

	public static AssetDataBank Instance{
		get{ return _instance; }
	}

	/// <summary>
	/// Keeps one instance alive across scene loads: a later copy destroys its own GameObject and
	/// returns before touching the cache, so the first instance's cache stays in place.
	/// </summary>
	void Awake(){
		if (_instance != null && _instance != this) {
			DestroyImmediate(this.transform.gameObject);
			return;
		}
		_instance = this;
		DontDestroyOnLoad(gameObject);
		chache = new List<Sprite>();
	}

	// Updateの前に呼ばれる
	void Start(){
		// Overwrites the inspector sprites with Resources loads; Resources.Load returns null when
		// no sprite exists at the path, so a missing file leaves the field null.
		LoadDefaultIcon(DefaultPath  , "icon_question"      , ref iconQuestion);
		LoadDefaultIcon(DefaultPath  , "icon_crystal"       , ref iconDefaultCrystal);
		LoadDefaultIcon(DefaultPath  , "icon_magic_crystal" , ref iconDefaultMagicCrystal);
		LoadDefaultIcon(DefaultPath  , "icon_magic" 				, ref iconDefaultMagic);
		LoadDefaultIcon(DefaultPath  , "icon_costume_210000", ref iconDefaultCostume);
		LoadDefaultIcon(DefaultPath  , "icon_character_310000", ref iconDefaultCharactor);
		LoadDefaultIcon(DefaultPath  , "icon_booster_700000", ref iconDefaultBooster);
		LoadDefaultIcon(DefaultPath  , "thumb_character_310000", ref thumbDefaultCharactor);
		LoadDefaultIcon(DefaultPath  , "game_magic_gauge_310000", ref iconDefaultGameMagicGauge);

		LoadDefaultIconBG();
		LoadDefaultCardCostumeIcon();
		LoadDefaultWearIcon();
	}

	/// <summary>
	/// D6 pads to at least six digits: id 42 gives costume_000042, while 1234567 keeps all seven
	/// digits.
	/// </summary>
	private string GetCostuemPath(int id){
		return string.Format(iconCostumePath, id.ToString("D6"));
	}

	private string GetCharactorPath(int id){
		return string.Format(iconCharactorPath, id.ToString("D6"));
	}

	/// <summary>
	/// DEFAULT_ types assign a preloaded sprite at once; the rest go through LoadIcon, which may
	/// set the sprite only when the bundle load calls back.
	/// </summary>
	public void GetIcon(ICON_TYPE type, int id, Image img){
		switch (type) {
		case ICON_TYPE.DEFAULT_CRYSTAL:
			img.sprite = iconDefaultCrystal; img.gameObject.SetActive(true);
			break;
		case ICON_TYPE.DEFAULT_MAGIC_CRYSTAL:
			img.sprite = iconDefaultMagicCrystal; img.gameObject.SetActive(true);
			break;
		case ICON_TYPE.DEFAULT_MAGIC:
			img.sprite = iconDefaultMagic; img.gameObject.SetActive(true);
			break;
        // Costume and character icons live in a per-id folder whose name repeats the padded id;
        // for example, id 42 reads icon_costume_000042 from costume_000042.
        case ICON_TYPE.COSTUME:
            LoadIcon(GetCostuemPath(id),
                     "icon_costume_" + id.ToString("D6"),
                     img, iconDefaultCostume);
            break;
        case ICON_TYPE.CHARACTOR:
            LoadIcon(GetCharactorPath(id),
                     "icon_character_" + id.ToString("D6"),
                     img, iconDefaultCharactor);
            break;
		// No fallback is passed here or for THUMB_CHARACTOR, so a failed load leaves the current
		// sprite in place but still activates the object.
		case ICON_TYPE.CHARACTOR_INSTATE:
			LoadIcon(GetCharactorPath(id), 
			         "cha_icon_bg_" + id.ToString("D6"), 
			         img);
			break;
		case ICON_TYPE.BOOSTER:
			LoadIcon(BoosterItemPath, 
			         "icon_booster_" + id.ToString("D6"),
			         img, iconDefaultBooster);
			break;
		// Both shop types request the same name from the same folder and so share one cached
		// sprite; they differ only in the fallback used on failure.
		case ICON_TYPE.SHOP_CRYSTAL:
			LoadIcon(ShopItemPath,
			         "icon_shop_" + id.ToString("D6"),
			         img, iconDefaultCrystal);
			break;
		case ICON_TYPE.SHOP_MAGIC_CRYSTAL:
			LoadIcon(ShopItemPath,
			         "icon_shop_" + id.ToString("D6"),
			         img ,iconDefaultMagicCrystal);
			break;
		case ICON_TYPE.THUMB_CHARACTOR:
			LoadIcon(GetCharactorPath(id),
			         "thumb_character_" + id.ToString("D6"),
			         img);
			break;
		case ICON_TYPE.GAME_MAGIC_GAUGE:
			LoadIcon(GetCharactorPath(id),
				"game_magic_gauge_" + id.ToString("D6"),
				img, iconDefaultGameMagicGauge);
			break;
		default: break;
		}
	}

	/// <summary>
	/// Uses the same type-to-folder mapping as the Image overload, applied to a SpriteRenderer.
	/// </summary>
	public void GetIcon(ICON_TYPE type, int id, SpriteRenderer spRendere){
		switch (type) {
		case ICON_TYPE.DEFAULT_CRYSTAL:
			spRendere.sprite = iconDefaultCrystal; spRendere.gameObject.SetActive(true);
			break;
		case ICON_TYPE.DEFAULT_MAGIC_CRYSTAL:
			spRendere.sprite = iconDefaultMagicCrystal; spRendere.gameObject.SetActive(true);
			break;
		case ICON_TYPE.DEFAULT_MAGIC:
			spRendere.sprite = iconDefaultMagic; spRendere.gameObject.SetActive(true);
			break;
		case ICON_TYPE.COSTUME:
			LoadIcon(GetCostuemPath(id),
				"icon_costume_" + id.ToString("D6"),
				spRendere, iconDefaultCostume);
			break;
		case ICON_TYPE.CHARACTOR:
			LoadIcon(GetCharactorPath(id),
				"icon_character_" + id.ToString("D6"),
				spRendere, iconDefaultCharactor);
			break;
		case ICON_TYPE.CHARACTOR_INSTATE:
			LoadIcon(GetCharactorPath(id), 
				"cha_icon_bg_" + id.ToString("D6"), 
				spRendere);
			break;
		case ICON_TYPE.BOOSTER:
			LoadIcon(BoosterItemPath, 
				"icon_booster_" + id.ToString("D6"),
				spRendere, iconDefaultBooster);
			break;
		case ICON_TYPE.SHOP_CRYSTAL:
			LoadIcon(ShopItemPath,
				"icon_shop_" + id.ToString("D6"),
				spRendere, iconDefaultCrystal);
			break;
		case ICON_TYPE.SHOP_MAGIC_CRYSTAL:
			LoadIcon(ShopItemPath,
				"icon_shop_" + id.ToString("D6"),
				spRendere ,iconDefaultMagicCrystal);
			break;
		case ICON_TYPE.THUMB_CHARACTOR:
			LoadIcon(GetCharactorPath(id),
				"thumb_character_" + id.ToString("D6"),
				spRendere);
			break;
		case ICON_TYPE.GAME_MAGIC_GAUGE:
			LoadIcon(GetCharactorPath(id),
				"game_magic_gauge_" + id.ToString("D6"),
				spRendere, iconDefaultGameMagicGauge);
			break;
		default: break;
		}
	}

	// Default
	private void LoadDefaultIcon(string folder, string icon, ref Sprite sp){
		// path joins folder and name with a slash, and the ref parameter writes the result
		// straight into the caller's field.
		sp = Resources.Load<Sprite>(string.Format(path, folder, icon));
	}

	private void LoadDefaultIconBG(){
		for (int i = 0; i < iconBG.Length; i++) {
			// Index i loads the file numbered i + 1; for example, iconBG[0] gets
			// CardCosutumeBG/card_costume_bg_r1.
			iconBG[i] = Resources.Load<Sprite>(string.Format(path, CardCutumeBGPath, "card_costume_bg_r" + (i + 1).ToString()));
		}
	}

	private void LoadDefaultCardCostumeIcon(){
		for (int i = 0; i < iconCardCostume.Length; i++) {
			iconCardCostume [i] = Resources.Load<Sprite>(string.Format(path, CardCosutumeIconPath, "card_costume_icon_r" + (i + 1).ToString()));
		}
	}

	private void LoadDefaultWearIcon(){
		for (int i = 0; i < iconWear.Length; i++) {
			// Index 0 and any index above 2 use head, index 1 uses body and index 2 uses leg, so
			// slots past the third repeat the head icon.
			string iconpos = "head"; 
			switch(i){
			case 1: iconpos = "body"; break;
			case 2:	iconpos = "leg" ; break;
			}
			iconWear [i] = Resources.Load<Sprite>(string.Format(path, CardCostumeWearIconPath, string.Format("card_costume_{0}_icon", iconpos)));
		}
	}

	/// <summary>
	/// Checks the cache first, so a sprite already fetched is reused without another bundle
	/// request.
	/// </summary>
	private void LoadIcon(string folder, string icon, Image img, Sprite notfound = null){
		var sp = chache.Find(o => o.name.Replace("(Clone)",string.Empty).Equals(icon));
		if (sp != null) {
			img.sprite = sp;
			img.gameObject.SetActive(true);
			return;
		}
		Debug.Log("bundle : " + folder + "  icon : " + icon);
        // The callback sets the sprite and caches it on success, or applies notfound on failure,
        // and activates the object in both cases.
        BundleManager.Instance.LoadAsset(folder, 
                                         icon, typeof(Sprite), obj => {
                if( obj != null) {
                    img.sprite = obj as Sprite;
                    chache.Add(obj as Sprite); 
                } else {
                    Debug.Log("error bundle : " + folder + 
                              "  icon : " + icon);
                    if (notfound != null) {
                        img.sprite = notfound;
                    }
                }
                img.gameObject.SetActive(true);
            });
	}

	/// <summary>
	/// Follows the same flow as the Image overload, but writes no log output.
	/// </summary>
	private void LoadIcon(string folder, string icon, SpriteRenderer spRenderer, Sprite notfound = null){
		var sp = chache.Find(o => o.name.Replace("(Clone)",string.Empty).Equals(icon));
		if (sp != null) {
			spRenderer.sprite = sp;
			spRenderer.gameObject.SetActive(true);
			return;
		}
			BundleManager.Instance.LoadAsset(folder, icon, typeof(Sprite), obj => {
			if( obj != null) {
				spRenderer.sprite = obj as Sprite; 
				chache.Add(obj as Sprite);
			}
			else if (notfound != null) {
				spRenderer.sprite = notfound;
			}
			spRenderer.gameObject.SetActive(true);
		});
	}

	// back IConBG
	public void LoadCardCostumeBG(int type, Image img){
		// An index outside the inspector array returns early without touching or activating the
		// target.
		if (type < 0 || type >= iconBG.Length)
			return;
		img.sprite = iconBG [type];
		img.gameObject.SetActive (true);
	}

	public void LoadCardCostumeBG(int type, SpriteRenderer spRenderer){
		if (type < 0 || type >= iconBG.Length)
			return;
		spRenderer.sprite = iconBG [type];
		spRenderer.gameObject.SetActive (true);
	}


	// Icon
	public void LoadCardCostumeIcon(int type, Image img){
		if (type < 0 || type >= iconCardCostume.Length)
			return;
		img.sprite = iconCardCostume [type];
		img.gameObject.SetActive (true);
	}

	public void LoadCardCostumeIcon(int type, SpriteRenderer spRenderer){
		if (type < 0 || type >= iconCardCostume.Length)
			return;
		spRenderer.sprite = iconCardCostume[type];
		spRenderer.gameObject.SetActive (true);
	}

	public void LoadCardCostumeWearIcon(int type, Image img){
		if (type < 0 || type >= iconWear.Length)
			return;
		img.sprite = iconWear [type];
		img.gameObject.SetActive (true);
	}

	public void LoadCardCostumeWearIcon(int type, SpriteRenderer spRenderer){
		if (type < 0 || type >= iconWear.Length)
			return;
		spRenderer.sprite = iconWear[type];
		spRenderer.gameObject.SetActive (true);
	}


	/// <summary>
	/// Does a linear search by exact sprite name; a null list or no match returns notfound.
	/// </summary>
	private Sprite Find(Sprite[] list, string assetname, Sprite notfound = null){
		if (list != null) {
			for (int i = 0; i < list.Length; i++) { 
				if (list [i].name.Equals (assetname)){
					return list [i];
				}
			}
		}
		return notfound;
	}
	
}
