/*
 * Builds a customizable character out of a base skeleton plus separately loaded skin, head, body
 * and leg prefabs. Each Update, UpdateChr waits for ChrCustom_Table_Holder, then compares chrID
 * and the three costume IDs with the last values it acted on. A new chrID tears down the old
 * skeleton, instantiates a gendered one from Resources and requests the character skin. Each
 * changed costume ID requests its piece from BundleManager, falling back to the gender's default
 * ID when the table has no match. Load callbacks drop results whose ID is no longer current,
 * replace the previous piece, parent it under skinsNode and bind it to the skeleton through
 * cosplay_script.
 */
using UnityEngine;
using System;

public class chr_customize_script : MonoBehaviour {

	[Header("Character ID :")]
	public string chrID = "000000";	// character ID
	/// <summary>
	/// Last chrID acted on; it starts null, so the first pass after the tables load builds the
	/// character.
	/// </summary>
	private string pChrID;
	
	[Header("Costume :")]
	public string currentHeadID = "210000";
	public string currentBodyID = "220000";
	public string currentLegID = "230000";
	
	/// <summary>
	/// Costume IDs last requested; they are written when a load starts, not when it finishes, so a
	/// slot is requested once per change.
	/// </summary>
	private string previousHeadID = String.Empty;
	private string previousBodyID = String.Empty;
	private string previousLegID = String.Empty;
	
	public string defaultFemaleHeadID = "210000";
	public string defaultFemaleBodyID = "220000";
	public string defaultFemaleLegID = "230000";
	
	public string defaultMaleHeadID = "210500";
	public string defaultMaleBodyID = "220500";
	public string defaultMaleLegID = "230500";

	[Header("Base Model Skin Mesh :")]
	public bool showBaseMesh;
	private Mesh baseMesh;

	[Header("BaseSkin Instantiate Parent-Node :")]
	public GameObject instantiateTargetNode;
	/// <summary>
	/// The skeleton's "_base_joint" child, passed to each piece's cosplay_script as the bone
	/// hierarchy to bind to.
	/// </summary>
	[Space(20)]
	[HideInInspector]
	public Transform rootParent;

	[Header("Name for Instance Costume Skins :")]
	public string groupName;
	/// <summary>
	/// Created on the first UpdateChr and parent of every loaded piece, so it outlives skeleton
	/// rebuilds.
	/// </summary>
	private GameObject skinsNode;
	
	[NonSerialized]
	public GameObject baseSkeleton;
	[NonSerialized]
	public GameObject vis_ChrSkin;
	[NonSerialized]
	public GameObject vis_HeadSkin;
	[NonSerialized]
	public GameObject vis_BodySkin;
	[NonSerialized]
	public GameObject vis_LegSkin;
	
	public Attachment[] Attachments;
	
	[Serializable]
	public class Attachment{
		public GameObject obj;
		public string jointName;
	}	

	/// <summary>
	/// Set from the table's Gender field in baseSkinConstructor and used to pick fallback costume
	/// IDs.
	/// </summary>
	bool isGenderFemale;
	private bool isVisible = true;
	/// <summary>
	/// Raised after each load request and lowered in its callback, so it counts requests still
	/// waiting.
	/// </summary>
	private int loadingCount = 0;

	/// <summary>
	/// Also true before any load has been requested.
	/// </summary>
	public bool loaded {
		get { return loadingCount == 0; }
	}

	void Start() {

	}
	
	void Update() {
		UpdateChr();
	}

	public void UpdateChr() {
		if(skinsNode == null) {
			skinsNode = new GameObject(groupName);
			skinsNode.transform.parent = transform;
		}

		if(ChrCustom_Table_Holder.isLoaded){

			// Character Change
			if(pChrID != chrID) {

				// get prefab resources path : search ChrModel_Table by id
				var plyTableIndex = ChrCustom_Table_Holder.Chr_Table_List.plyPresetList.FindIndex(d => d.ID == chrID);

				// An ID missing from the table leaves pChrID unchanged, so the lookup repeats
				// every frame until chrID is valid.
				if(plyTableIndex > -1) {

					// destroy buffer character
					if(baseSkeleton != null) {
						// Pieces are unloaded before the skeleton is destroyed so their bones,
						// which cosplay_script parents into the skeleton, are handed back first;
						// attachments move back under this object so they survive the Destroy.
						if(vis_ChrSkin != null) {
							vis_ChrSkin.GetComponent<cosplay_script>().Unload();
						}
						if(vis_HeadSkin != null) {
							vis_HeadSkin.GetComponent<cosplay_script>().Unload();
						}
						if(vis_BodySkin != null) {
							vis_BodySkin.GetComponent<cosplay_script>().Unload();
						}
						if(vis_LegSkin != null) {
							vis_LegSkin.GetComponent<cosplay_script>().Unload();
						}
						playerStructUpdate(attach: false);
						Destroy(baseSkeleton);
						baseSkeleton = null;
					}

					// construct default skin
					baseSkinConstructor(plyTableIndex);

					// character construct
					charContruct(plyTableIndex);

					// default head ID
					previousHeadID = "x";
					// Together with the head marker above, this makes every costume slot differ
					// from its previous value, so all three pieces reload onto the new skeleton.
					previousBodyID = "x";
					previousLegID = "x";
					pChrID = chrID;
				}
			}

			if(baseSkeleton != null) {

				// Costume Head
				if(previousHeadID != currentHeadID){

					// get prefab resources path : search CostTable by head ID
					var costTableIndex = ChrCustom_Table_Holder.Chr_Table_List.costPresetList.FindIndex(d => d.headID == currentHeadID);
				
					// if not exist head ID default value
					if(costTableIndex < 0) {
						// The fallback overwrites currentHeadID; if the default is missing too,
						// nothing loads and previousHeadID stays as it was, so the lookup repeats
						// every frame.
						currentHeadID = isGenderFemale ? defaultFemaleHeadID : defaultMaleHeadID;
						costTableIndex = ChrCustom_Table_Holder.Chr_Table_List.costPresetList.FindIndex(d => d.headID == currentHeadID);
					}

					// costume construct
					if(costTableIndex >= 0) {
						// Only the head is passed; costumeConstruct skips the null slots.
						costumeConstruct(headID: ChrCustom_Table_Holder.Chr_Table_List.costPresetList[costTableIndex].headID, bodyID: null, legID: null, index: costTableIndex);
					}
					
				}

				// Costume Body
				if(previousBodyID != currentBodyID){

					// get prefab resources path : search CostTable by body ID
					var costTableIndex = ChrCustom_Table_Holder.Chr_Table_List.costPresetList.FindIndex(d => d.bodyID == currentBodyID);

					// if not exist body ID default value
					if(costTableIndex < 0) {
						currentBodyID = isGenderFemale ? defaultFemaleBodyID : defaultMaleBodyID;
						costTableIndex = ChrCustom_Table_Holder.Chr_Table_List.costPresetList.FindIndex(d => d.bodyID == currentBodyID);
					}
				
					// costume construct
					if(costTableIndex >= 0) {
						costumeConstruct(headID: null, bodyID: ChrCustom_Table_Holder.Chr_Table_List.costPresetList[costTableIndex].bodyID, legID: null, index: costTableIndex);
					}
				}
			
				// Costume Leg
				if(previousLegID != currentLegID){

					// get prefab resources path : search CostTable by Leg ID
					var costTableIndex = ChrCustom_Table_Holder.Chr_Table_List.costPresetList.FindIndex(d => d.legID == currentLegID);

					// if not exist leg ID default value
					if(costTableIndex < 0) {
						currentLegID = isGenderFemale ? defaultFemaleLegID : defaultMaleLegID;
						costTableIndex = ChrCustom_Table_Holder.Chr_Table_List.costPresetList.FindIndex(d => d.legID == currentLegID);
					}

					// costume construct
					if(costTableIndex > -1) {
						costumeConstruct(headID: null, bodyID: null, legID: ChrCustom_Table_Holder.Chr_Table_List.costPresetList[costTableIndex].legID, index: costTableIndex);
					}
				}
			}
		}
	}

	// original character
	void baseSkinConstructor(int index) {
		// Any Gender other than "f" gets the male base and the male defaults.
		isGenderFemale = (ChrCustom_Table_Holder.Chr_Table_List.plyPresetList[index].Gender == "f");
		baseSkeleton = Resources.Load<GameObject>( isGenderFemale ? "fem_base_skin" : "male_base_skin");
		
		if(baseSkeleton != null){
			// The prefab's local scale is kept because assigning a parent keeps the world
			// transform and would otherwise change the local scale.
			var tmp_scale = baseSkeleton.transform.localScale;
			baseSkeleton = Instantiate(baseSkeleton);
			baseSkeleton.tag = "Player_Skin";
			baseSkeleton.transform.parent = instantiateTargetNode.transform;
			baseSkeleton.transform.localPosition = Vector3.zero;
			baseSkeleton.transform.localScale = tmp_scale;
			baseSkeleton.transform.localRotation = Quaternion.identity;
			// The mesh is read before it may be cleared, so showBaseMesh only decides whether the
			// renderer keeps it.
			baseMesh = baseSkeleton.GetComponentInChildren<SkinnedMeshRenderer>().sharedMesh;
			rootParent = baseSkeleton.transform.Find("_base_joint");
			Player player = GetComponentInParent<Player>();
			if(player != null) {
				// The owning Player, if any, gets the new skeleton's CharactorAction.
				player.charactor = baseSkeleton.GetComponent<CharactorAction>();
			}
			playerStructUpdate(attach: true);

			if(showBaseMesh) {
				baseSkeleton.GetComponentInChildren<SkinnedMeshRenderer>().sharedMesh = baseMesh;
			} else {
				baseSkeleton.GetComponentInChildren<SkinnedMeshRenderer>().sharedMesh = null;
			}
		}
	}

	/// <summary>
	/// With attach true, each attachment is parented to the joint found by name under the skeleton
	/// with a zero local pose; with false it returns under this object. Entries with a null object
	/// or joint name are skipped.
	/// </summary>
	void playerStructUpdate(bool attach) {
		if(Attachments != null) {
			for(int i = 0; i < Attachments.Length; ++i) {
				if(Attachments[i].obj != null && Attachments[i].jointName != null) {
					if(attach) {
						Attachments[i].obj.transform.parent = baseSkeleton.transform.Find(Attachments[i].jointName).transform;
						Attachments[i].obj.transform.localPosition = Vector3.zero;
						Attachments[i].obj.transform.localRotation = Quaternion.identity;
					} else {
						Attachments[i].obj.transform.parent = transform;
					}
				}
			}
		}
	}

	void charContruct(int index){
		if( chrID != null ){
			
			// index is captured by the callback, which compares that row's ID with chrID at the
			// time the load completes.
			LoadCharactor(chrID,  ChrCustom_Table_Holder.Chr_Table_List.plyPresetList[index].pathName,
			              obj => {
				loadingCount--;
				// A load overtaken by a later ID change is dropped, so it cannot replace the newer piece.
				if(obj != null && ChrCustom_Table_Holder.Chr_Table_List.plyPresetList[index].ID != chrID) {
					Destroy(obj);
					obj = null;
				}
                if(obj != null) {
                	if(vis_ChrSkin != null) {
						vis_ChrSkin.GetComponent<cosplay_script>().Unload();
					}

					vis_ChrSkin = obj as GameObject;
					vis_ChrSkin.transform.parent = skinsNode.transform;
					vis_ChrSkin.SetActive(isVisible);
					zenlara.Utility.UpdateShader(vis_ChrSkin);

					cosplay_script cospScript = vis_ChrSkin.GetComponent<cosplay_script>();
					if(cospScript == null){
						cospScript = vis_ChrSkin.AddComponent<cosplay_script>();
					}
					// Init has to run before the piece's Start, which reads the stored root bone.
					cospScript.Init(rootParent);
				}
			});

			// The count rises after the request, so a callback that runs before LoadAsset returns
			// drops it to -1 briefly and then back to 0.
			loadingCount++;
		}
	}
	
	void LoadCharactor(string id, string prefabName, Action<UnityEngine.Object> callback) {
		// Only the part after the last slash is used as the asset name, e.g. "chars/fem01" becomes
		// "fem01"; a path with no slash is kept whole.
		prefabName = prefabName.Substring(prefabName.LastIndexOf('/') + 1);
		var key = "charactor_" + id;
		BundleManager.Instance.LoadAsset(key, prefabName, typeof(GameObject), callback);
	}

	void LoadCostume(string id, string prefabName, Action<UnityEngine.Object> callback) {
		prefabName = prefabName.Substring(prefabName.LastIndexOf('/') + 1);
		// Costume bundles use the key "costume_" plus the piece ID, beside "charactor_" for
		// characters.
		var key = "costume_" + id;
		BundleManager.Instance.LoadAsset(key, prefabName, typeof(GameObject), callback);
	}

	void costumeConstruct(string headID, string bodyID, string legID, int index) {
		if(headID != null){

			LoadCostume(headID, ChrCustom_Table_Holder.Chr_Table_List.costPresetList[index].headPathName,
			            obj => {
				loadingCount--;
				// A head whose ID was replaced while it loaded is destroyed instead of shown.
				if(obj != null && headID != currentHeadID) {
					Destroy(obj);
					obj = null;
				}
				if(obj != null) {
					if(vis_HeadSkin != null) {
						// The previous head is unloaded only once a replacement has arrived, so a
						// stale load leaves the old one in place.
						vis_HeadSkin.GetComponent<cosplay_script>().Unload();
					}

					vis_HeadSkin = obj as GameObject;
					vis_HeadSkin.transform.parent = skinsNode.transform;
					vis_HeadSkin.SetActive(isVisible);
					zenlara.Utility.UpdateShader(vis_HeadSkin);

					cosplay_script cospScript = vis_HeadSkin.GetComponent<cosplay_script>();
					if(cospScript == null){
						cospScript = vis_HeadSkin.AddComponent<cosplay_script>();
					}
					cospScript.Init(rootParent);
				}
			});

			previousHeadID = headID;
			loadingCount++;
		}
		
		if(bodyID != null){

			LoadCostume(bodyID, ChrCustom_Table_Holder.Chr_Table_List.costPresetList[index].bodyPathName,
			            obj => {
				loadingCount--;
				if(obj != null && bodyID != currentBodyID) {
					Destroy(obj);
					obj = null;
				}
				if(obj != null) {
					if(vis_BodySkin != null) {
						vis_BodySkin.GetComponent<cosplay_script>().Unload();
					}

					vis_BodySkin = obj as GameObject;
					vis_BodySkin.transform.parent = skinsNode.transform;
					vis_BodySkin.SetActive(isVisible);
					zenlara.Utility.UpdateShader(vis_BodySkin);

					cosplay_script cospScript = vis_BodySkin.GetComponent<cosplay_script>();
					if(cospScript == null){
						cospScript = vis_BodySkin.AddComponent<cosplay_script>();
					}
					cospScript.Init(rootParent);
				}
			});

			previousBodyID = bodyID;
			loadingCount++;
		}							
		
		if(legID != null){

			LoadCostume(legID, ChrCustom_Table_Holder.Chr_Table_List.costPresetList[index].legPathName,
					obj => {
				loadingCount--;
				if(obj != null && legID != currentLegID) {
					Destroy(obj);
					obj = null;
				}
				if(obj != null) {
					if(vis_LegSkin != null) {
						vis_LegSkin.GetComponent<cosplay_script>().Unload();
					}

					vis_LegSkin = obj as GameObject;
					vis_LegSkin.transform.parent = skinsNode.transform;
					vis_LegSkin.SetActive(isVisible);
					zenlara.Utility.UpdateShader(vis_LegSkin);

					cosplay_script cospScript = vis_LegSkin.GetComponent<cosplay_script>();
					if(cospScript == null){
						cospScript = vis_LegSkin.AddComponent<cosplay_script>();
					}
					cospScript.Init(rootParent);
				}
			});

			previousLegID = legID;
			loadingCount++;
		}
	}

	/// <summary>
	/// Stored so pieces that finish loading later take the same active state.
	/// </summary>
	public void SetVisible(bool b) {
		isVisible = b;

		if(vis_ChrSkin != null) {
			vis_ChrSkin.SetActive(isVisible);
		}
		
		if(vis_HeadSkin != null) {
			vis_HeadSkin.SetActive(isVisible);
		}
		
		if(vis_BodySkin != null) {
			vis_BodySkin.SetActive(isVisible);
		}
		
		if(vis_LegSkin != null) {
			vis_LegSkin.SetActive(isVisible);
		}
	}
	
}
