/// <summary>
/// Holds one magic crystal shop item read from JSON: a goods id, a separate string product id, a
/// name, a price, granted crystals and a bonus. A list type finds an item by goodsId. ParseJSON
/// reads all seven fields with no try/catch, so unlike mstShopCrystal a failed read throws to the
/// caller; it returns true when it completes.
/// </summary>
public class mstShopMagicCrystal : zenlara.IJsonBasedObject
{
	/// <summary>商品ＩＤ</summary>
	public int goodsId;
	/// <summary>プロダクトＩＤ</summary>
	public string productId;
	/// <summary>商品名</summary>
	public string goodsName;
	/// <summary>金額</summary>
	public int price;
	/// <summary>付与クリスタル</summary>
	public int distMagicCrystal;
	/// <summary>付与ボーナス</summary>
	public int distBonus;
	/// <summary>備考</summary>
    public string description;

    public mstShopMagicCrystal() { }

    public bool ParseJSON(JSONObject jo)
    {
        goodsId = (int)jo.GetField("goodsId").n;
        // productId is kept as a string apart from the numeric goodsId. FindById below matches
        // only goodsId, never productId.
        productId = jo.GetField("productId").str;
        goodsName = jo.GetField("goodsName").str;
        price = (int)jo.GetField("price").n;
        distMagicCrystal = (int)jo.GetField("distMagicCrystal").n;
        distBonus = (int)jo.GetField("distBonus").n;
        description = jo.GetField("description").str;
        return true;
    }

    /// <summary>
    /// The dump order differs from the field order: price is printed after distBonus, just before
    /// description.
    /// </summary>
    public override string ToString()
    {
        string str = "{ ";
        str += "goodsId = " + goodsId + ", ";
        str += "productId = " + productId + ", ";
        str += "goodsName = " + goodsName + ", ";
        str += "distMagicCrystal = " + distMagicCrystal + ", ";
        str += "distBonus = " + distBonus + ", ";
        str += "price = " + price + ", ";
        str += "description = " + description + ", ";
        str += "},\n";
        return str;
    }
};

//--------------------------------------------//

public class mstShopMagicCrystalList : zenlara.JSonBasedList<mstShopMagicCrystal>
{
    public mstShopMagicCrystalList()
        : base("mstShopMagicCrystalList")
    {
    }

    public mstShopMagicCrystal FindById(int goodsId)
    {
        return Find(delegate(mstShopMagicCrystal i)
        {
            return (i.goodsId == goodsId);
        });
    }
};
