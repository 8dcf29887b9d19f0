/*
 * Runs the gacha menu. Show builds the draw boxes once and refreshes them from master data.
 * DoGacha checks crystals and free costume-box space, then opens a confirmation popup that sends
 * the draw request. OnResultGacha turns the server's won-costume list into an effect followed by
 * result popups. The won list and showIndex are shared between OnResultGacha and ShowNextItem,
 * which is called again and again to step through a multi-draw before a summary. DoAnimator
 * toggles the "in" animator flag on the header and on this menu around requests and dialogs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using zenlara;

public class MenuGacha : MonoBehaviour
{
    private const string DIALOG_TITLE_JP = "ガチャ";

    public Gacha prefabGacha;
    public GachaConf prefabGachaConf;
    public GachaResultSingleItem prefabGachaResultSingleItem;
    public GachaResultMultiItem prefabGachaResultMultiItem;
    public GachaResult prefabGachaResult;

    public GameObject nodeGachaCenter;
    public GameObject nodeGachaFemale;
    public GameObject nodeGachaMale;
    /// <summary>
    /// Created on the first Show and kept; later Shows only refresh their data through
    /// UpdateContents.
    /// </summary>
    private Gacha gachaFemale;
    private Gacha gachaMale;

    public AudioClipInfo bgm;

    public event_trigger_script[] prefabProduction;
    /// <summary>
    /// Won costumes from the last successful draw; ShowNextItem indexes it with showIndex, so it
    /// must be set before that method is called.
    /// </summary>
    private List<zenlara.protocol.gacha.winCostume> winCostumeList;
    /// <summary>
    /// Position of the next multi-draw item to show; it is reset to 0 before each result sequence.
    /// </summary>
    private int showIndex = 0;

    /// <summary>
    /// Draw chosen by DoGacha(mstGacha); the parameterless DoGacha and the confirm callback both
    /// read it, so a repeated call uses the last choice.
    /// </summary>
    private mstGacha currentGacha;

    private readonly string GACHA_DESCRIPTION_URL = "http://help.example/app/zenlara/view/help/gacha.html";

    void Start()
    {
    }

    void Update()
    {
    }

    /// <summary>
    /// Playing BGM, building the boxes and refreshing them happen only when showing; hiding only
    /// deactivates. The object is activated last, after the contents and the first-time
    /// description.
    /// </summary>
    public void Show(bool b)
    {
        if(b)
        {
            AudioManager.Instance.PlayBGM(bgm.audioClipName);

            bool oneBox = false;
            if(oneBox)
            {
                if (gachaFemale == null)
                {
                    gachaFemale = Utility.Instantiate<Gacha>(prefabGacha, nodeGachaCenter);
                }
            }
            else
            {
                if (gachaFemale == null)
                {
                    gachaFemale = Utility.Instantiate<Gacha>(prefabGacha, nodeGachaFemale);
                }
                if (gachaMale == null)
                {
                    gachaMale = Utility.Instantiate<Gacha>(prefabGacha, nodeGachaMale);
                }
            }
            UpdateContents();
            FirstDescription();
        }
        gameObject.SetActive (b);
    }

    /// <summary>
    /// Opens the gacha help view only while the first-time flag is unset. The flag is set and saved
    /// even when no WebViewController is found, so later calls skip the help in that case too.
    /// </summary>
    private void FirstDescription()
    {
        if (!GameData.Instance.isFirst[(int)GameData.FirstDescription.description_Gacha])
        {
            WebViewController vc = GameObject.FindObjectOfType<WebViewController>();
            if (vc != null)
            {
                vc.Show(DIALOG_TITLE_JP, GACHA_DESCRIPTION_URL);
            }
            GameData.Instance.isFirst[(int)GameData.FirstDescription.description_Gacha] = true;
            GameData.Instance.SaveDescription((int)GameData.FirstDescription.description_Gacha);
        }
    }

    private void UpdateContents()
    {
        // Four master entries are looked up by two keys each; a null result is passed to SetData
        // without a check here.
        mstGacha mstFemale = MasterData.Instance.mstGachaList.FindBy(1, 1);
        mstGacha mstFemale10 = MasterData.Instance.mstGachaList.FindBy(1, 10);
        mstGacha mstMale = MasterData.Instance.mstGachaList.FindBy(2, 1);
        mstGacha mstMale10 = MasterData.Instance.mstGachaList.FindBy(2, 10);
        if (gachaFemale != null)
        {
            // The final flag is false for the box under nodeGachaFemale and true for the one under
            // nodeGachaMale.
            gachaFemale.SetData(mstFemale, mstFemale10, false);
        }
        if (gachaMale != null)
        {
            gachaMale.SetData(mstMale, mstMale10, true);
        }
    }

    public void OnBack()
    {
        AudioManager.Instance.PlayCancelSE();
        GameObject.FindObjectOfType<MenuSceneController>().SetScene(MenuSceneController.SCENE.HOME);
    }

    public void OnAboutGacha()
    {
        AudioManager.Instance.PlayButtonSE();
        MenuPopup.Instance.ShowAboutGacha();
    }

    /// <summary>
    /// Each call destroys the popup that called it (null on the first call) and shows the next won
    /// costume; once showIndex reaches the end, a summary of the whole list appears instead.
    /// Example with 3 costumes: the first three calls show items 0, 1 and 2, and the fourth call
    /// shows the summary.
    /// </summary>
    public void ShowNextItem(GachaResultMultiItem current)
    {
        if (current != null)
        {
            GameObject.Destroy(current.gameObject);
        }
        if (showIndex < winCostumeList.Count)
        {
            // 多連結果一件ずつ見せる.
            GachaResultMultiItem child = Utility.Instantiate<GachaResultMultiItem>(prefabGachaResultMultiItem, MenuPopup.Instance.gameObject);
            if (child != null)
            {
                child.SetData(winCostumeList[showIndex]);
            }
            showIndex++;
        }
        else
        {
            // 全部続けて見せたら、サマリー.
            GachaResult child = Utility.Instantiate<GachaResult>(prefabGachaResult, MenuPopup.Instance.gameObject);
            if (child != null)
            {
                child.SetData(winCostumeList);
            }
        }
    }

    public void DoGacha(mstGacha mst)
    {
        currentGacha = mst;
        DoGacha();
    }
    
    /// <summary>
    /// The checks run in order: crystals first, then free costume slots, then the confirmation
    /// popup. Each failing check opens a dialog and returns without sending anything.
    /// </summary>
    public void DoGacha()
    {
        if (currentGacha != null)
        {
			int cast = currentGacha.cost;
            int crystalBefore = GameData.Instance._userData.crystal;
            // Example: a cost of 50 with 30 crystals gives -20, which opens the shop prompt
            // instead of the draw.
            int crystalAfter = crystalBefore - cast;
            // 水晶をチェック.
            if (crystalAfter < 0)
            {
                MenuPopup.Instance.ShowDialogOKCancel(DIALOG_TITLE_JP, "水晶が不足しています。\nショップに行きますか？", (bool b) => {

                    // Whichever button is pressed, the animators are set back to "in" before any
                    // shop popup opens.
                    this.DoAnimator(true);

                    if (b)
                    {
                        MenuPopup.Instance.ShowShopCrystal();
                    }
                }, true);
				return;
			}
            int getCount = currentGacha.lotCnt;
            int costumeCount = GameData.Instance._userInfo.userCostumeList.Count;
            // A draw that would push the owned costume count over the box limit is refused; e.g.
            // 95 owned, a limit of 100 and a 10-draw give 105 > 100. Reaching the limit exactly is
            // allowed.
            if (costumeCount + getCount > GameData.Instance._userData.maxCostumeCnt)
            {
                MenuPopup.Instance.ShowDialogOKCancel(DIALOG_TITLE_JP, "衣装ボックスの空きがありません。\n合成・売却画面に行きますか？", (bool b) => {

                    this.DoAnimator(true);

                    if (b)
                    {
						// 合成・売却画面に遷移.
						GameObject.FindObjectOfType<MenuSceneController>().SetScene(MenuSceneController.SCENE.COSTUME);
					}
                }, true);
                return;
            }
            GachaConf child = MenuPopup.Instance.AddChild<GachaConf>(null, prefabGachaConf);
            if (child != null)
            {
                child.Show(cast, crystalBefore, crystalAfter, (bool b) => {
                    // The request is sent only on confirm. The animators go out and the indicator
                    // appears only if Client.Gacha returns true.
                    if (b && Client.Instance != null && Client.Instance.Gacha(currentGacha.gachaId, this.OnResultGacha))
                    {
                        this.DoAnimator(false);
                        Indicator.Show(false);
                    }
                    else if(!b)
                    {
                        // キャンセルを選択したら、アニメーションは元に戻す.
                        this.DoAnimator(true);
                    }
                });
            }
        }
    }

    /// <summary>
    /// Server callback for the draw. It hides the indicator and then, on success, stores the won
    /// list and plays an effect picked by the highest rarity; errors go to the API error dialog. A
    /// null or empty list shows nothing.
    /// </summary>
    void OnResultGacha(Client.RESULTTYPE result, zenlara.protocol.Protocol protocol)
    {
        Indicator.Hide();
        if (result == Client.RESULTTYPE.SUCCESS)
        {
            zenlara.protocol.gacha g = (zenlara.protocol.gacha)protocol;
            winCostumeList = g.winCostumeList;
            if (winCostumeList != null && winCostumeList.Count > 0)
            {
                // レア度の一番高いものを演出に利用する.
                int rarity = 2; // ★２.
                mstCostume winCostume = null;
                foreach (zenlara.protocol.gacha.winCostume w in winCostumeList)
                {
                    winCostume = MasterData.Instance.mstCostumeList.FindById(w.costumeId);
                    if (winCostume != null && rarity < winCostume.rarityType)
                    {
                        rarity = winCostume.rarityType;
                    }
                }
                Debug.Log("Gach rarity : " + rarity);
                // 演出を行い、その後、下段処理.
                event_trigger_script eventTrigger = Utility.Instantiate<event_trigger_script>(prefabProduction[rarity - 2], MenuPopup.Instance.gameObject);
                if (eventTrigger != null)
                {
                    // The result popups wait for the effect's completion callback; without an
                    // effect instance they are shown right away by the else branch.
                    eventTrigger.Show(true, () => {
                        showIndex = 0;
                        // More than one costume goes through ShowNextItem; exactly one costume
                        // gets the single-item popup.
                        if (winCostumeList.Count > 1)
                        {
                            // 多連.
                            this.ShowNextItem(null);
                        }
                        else
                        {
                            // 単発.
                            GachaResultSingleItem child = Utility.Instantiate<GachaResultSingleItem>(prefabGachaResultSingleItem, MenuPopup.Instance.gameObject);
                            if (child != null)
                            {
                                child.SetData(winCostumeList[0]);
                            }
                        }
                    });
                }
                else
                {
                    showIndex = 0;
                    if (winCostumeList.Count > 1)
                    {
                        // 多連.
                        this.ShowNextItem(null);
                    }
                    else
                    {
                        // 単発.
                        GachaResultSingleItem child = Utility.Instantiate<GachaResultSingleItem>(prefabGachaResultSingleItem, MenuPopup.Instance.gameObject);
                        if (child != null)
                        {
                            child.SetData(winCostumeList[0]);
                        }
                    }
                }
            }
        }
        else
        {
            MenuPopup.Instance.ShowAPIErrorDialog(result, protocol, null);
        }
	}

    /// <summary>
    /// b selects the direction. The header is changed only from its matching resting state: "stay"
    /// before going out, "stay_out" before coming in. In any other header state the method returns
    /// early, and this menu's animator is left unchanged as well.
    /// </summary>
    public void DoAnimator(bool b)
    {
        // メニューの.
        GameObject obj = GameObject.Find("MenuHeader");
        if (obj != null)
        {
            Animator animator = obj.GetComponent<Animator>();
            if (animator != null)
            {
                AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo(0);
                if(!b)
                {
                    if (!info.shortNameHash.Equals(Animator.StringToHash("stay")))
                    {
                        return;
                    }
                }
                else
                {
                    if (!info.shortNameHash.Equals(Animator.StringToHash("stay_out")))
                    {
                        return;
                    }
                }

                // Enabling the component makes the header's Animator evaluate the new flag even if
                // it had been switched off.
                animator.enabled = true;
                animator.SetBool("in", b);
            }
        }
        // このメニューの.
        Animator animatorThis = this.GetComponent<Animator>();
        if (animatorThis != null)
        {
            animatorThis.SetBool("in", b);
        }
    }
}
