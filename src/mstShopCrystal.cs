/*
 * Holds one crystal shop item read from JSON: its id, name, granted crystals, bonus, price and
 * note. A list type finds an item by goodsId. Unlike most records here, ParseJSON catches any
 * failure while reading, logs it through Unity's Debug.Log, and reports it by returning false
 * instead of throwing.
 */
using System;
using UnityEngine;

public class mstShopCrystal : zenlara.IJsonBasedObject
{
	/// <summary>商品ID</summary>
	public int goodsId;
	/// <summary>商品名</summary>
    public string goodsName;
	/// <summary>付与クリスタル</summary>
	public int distCrystal;
	/// <summary>付与ボーナス</summary>
    public int distBonus;
	/// <summary>金額</summary>
    public int price;
	/// <summary>備考</summary>
    public string description;

    public mstShopCrystal() { }

    public bool ParseJSON(JSONObject jo)
    {
        // All six reads share one try block, so the first field that fails stops the rest. Fields
        // already read keep their new values, which means a false result can leave the object
        // partly updated.
        try
        {
            goodsId = (int)jo.GetField("goodsId").n;
            goodsName = jo.GetField("goodsName").str;
            distCrystal = (int)jo.GetField("distCrystal").n;
            distBonus = (int)jo.GetField("distBonus").n;
            // description is read before price. If reading price fails, description already holds
            // the new text while price keeps its old value.
            description = jo.GetField("description").str;
            price = (int)jo.GetField("price").n;
        }
        catch (System.Exception ex)
        {
            Debug.Log(ex);
            return false;
        }
        return true;
    }

    public override string ToString()
    {
        string str = "{ ";
        str += "goodsId = " + goodsId + ", ";
        str += "goodsName = " + goodsName + ", ";
        str += "distCrystal = " + distCrystal + ", ";
        str += "distBonus = " + distBonus + ", ";
        str += "price = " + price + ", ";
        str += "description = " + description + ", ";
        str += "},\n";
        return str;
    }
};

//--------------------------------------------//

public class mstShopCrystalList : zenlara.JSonBasedList<mstShopCrystal>
{
    public mstShopCrystalList()
        : base("mstShopCrystalList")
    {
    }

    /// <summary>
    /// Matches on goodsId. Returns null when no goods have that id.
    /// </summary>
    public mstShopCrystal FindById(int goodsId)
    {
        return Find(delegate(mstShopCrystal i)
        {
            return (i.goodsId == goodsId);
        });
    }
};
