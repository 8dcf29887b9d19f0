/*
 * A character image cell: SetData asks AssetDataBank to load the character icon for the given id
 * into imageCharactor.
 */
using UnityEngine;
using UnityEngine.UI;
using zenlara;



public class CharactorItem : MonoBehaviour {

    public Image imageCharactor;


    void Start()
    {

    }

    void Update()
    {
    }

    public void SetData(int charactorId)
    {
        AssetDataBank.Instance.GetIcon(AssetDataBank.ICON_TYPE.CHARACTOR, charactorId, imageCharactor);
    }

}
