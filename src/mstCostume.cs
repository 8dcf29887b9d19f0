/// <summary>
/// Holds one costume master record read from JSON, and a list type that looks costumes up by id.
/// ParseJSON copies each named JSON field into the public field of the same name, casting numbers
/// to int. ToString prints every field on one line. mstCostumeList keeps its storage in a zenlara
/// base list and adds FindById. The wear type and wear sex type constants name values that wearType
/// and wearSexType can hold.
/// </summary>
public class mstCostume : zenlara.IJsonBasedObject
{
    /// <summary>コスチュームID</summary>
    public int costumeId;
    /// <summary>名前</summary>
    public string costumeName;
    /// <summary>レアリティタイプ</summary>
    public int rarityType;
    /// <summary>衣装タイプ種別</summary>
    public int wearType;
    /// <summary>成長タイプ</summary>
    public int growthType;
    /// <summary>強化コスト</summary>
    public int costType;
    /// <summary>装備可能性別</summary>
	public int wearSexType;
    /// <summary>進化先アイテムID</summary>
    public int evolveCostumeId;
    /// <summary>進化条件所持率</summary>
    public int evolvePctg;
    /// <summary>売値（魔力）</summary>
    public int saleMagicPower;
    /// <summary>最大強化回数</summary>
    public int maxPlus;
    /// <summary>上限開放話数</summary>
    public int plusCap;
    /// <summary>初期スペック（SCORE）</summary>
	public int initBonusScore;
    /// <summary>初期スペック（STAMINA）</summary>
	public int initBonusStamina;
    /// <summary>初期スペック（POWER）</summary>
	public int initBonusPower;
    /// <summary>初期スペック（SPEED）</summary>
	public int initBonusSpeed;
    /// <summary>初期スペック（BOOST）</summary>
	public int initBonusBoost;
    /// <summary>初期スペック（LUCK）</summary>
	public int initBonusLuck;
    /// <summary>最大スペック（SCORE）</summary>
    public int maxBonusScore;
    /// <summary>最大スペック（STAMINA）</summary> 
    public int maxBonusStamina;
    /// <summary>最大スペック（POWER）</summary>
	public int maxBonusPower;
    /// <summary>最大スペック（SPEED）</summary>
	public int maxBonusSpeed;
    /// <summary>最大スペック（BOOST）</summary>
	public int maxBonusBoost;
    /// <summary>最大スペック（LUCK）</summary>
	public int maxBonusLuck;
    /// <summary>説明文</summary>
	public string description;

	/// <summary>コスチューム基本性能性別タイプ：男性</summary>
	public const int WEAR_SEX_TYPE_MALE = 1;
	/// <summary>コスチューム基本性能性別タイプ：女性</summary>
	public const int WEAR_SEX_TYPE_FEMALE = 2;
	/// <summary>コスチューム基本性能性別タイプ：中性</summary>
	public const int WEAR_SEX_TYPE_UNISEX = 3;
	/// <summary>コスチューム基本性能種別：頭</summary>
	public const int WEAR_TYPE_HEAD = 1;
	/// <summary>コスチューム基本性能種別：腹</summary>
	public const int WEAR_TYPE_TOPS = 2;
	/// <summary>コスチューム基本性能種別：腰</summary>
    public const int WEAR_TYPE_BTMS = 3;

    public mstCostume() { }

    /// <summary>
    /// Reads all twenty-five fields by name in declaration order and returns true once it finishes.
    /// There is no try/catch, so an exception from one field read reaches the caller, and the
    /// fields read before it keep their new values.
    /// </summary>
    public bool ParseJSON(JSONObject jo)
    {
        // Each numeric value is cast to int, which drops any fraction toward zero: 12.7 becomes 12
        // and -12.7 becomes -12.
        costumeId = (int)jo.GetField("costumeId").n;
        costumeName = jo.GetField("costumeName").str;
        rarityType = (int)jo.GetField("rarityType").n;
        wearType = (int)jo.GetField("wearType").n;
        growthType = (int)jo.GetField("growthType").n;
        costType = (int)jo.GetField("costType").n;
        // No check is made that wearSexType is one of the WEAR_SEX_TYPE constants (1, 2, 3) or
        // that wearType is one of the WEAR_TYPE constants. Any number in the data is stored as it
        // is.
        wearSexType = (int)jo.GetField("wearSexType").n;
        evolveCostumeId = (int)jo.GetField("evolveCostumeId").n;
        evolvePctg = (int)jo.GetField("evolvePctg").n;
        saleMagicPower = (int)jo.GetField("saleMagicPower").n;
        maxPlus = (int)jo.GetField("maxPlus").n;
        plusCap = (int)jo.GetField("plusCap").n;
        // The six initBonus values and the six maxBonus values are read independently, and nothing
        // here requires a max value to be at least its matching init value.
        initBonusScore = (int)jo.GetField("initBonusScore").n;
        initBonusStamina = (int)jo.GetField("initBonusStamina").n;
        initBonusPower = (int)jo.GetField("initBonusPower").n;
        initBonusSpeed = (int)jo.GetField("initBonusSpeed").n;
        initBonusBoost = (int)jo.GetField("initBonusBoost").n;
        initBonusLuck = (int)jo.GetField("initBonusLuck").n;
        maxBonusScore = (int)jo.GetField("maxBonusScore").n;
        maxBonusStamina = (int)jo.GetField("maxBonusStamina").n;
        maxBonusPower = (int)jo.GetField("maxBonusPower").n;
        maxBonusSpeed = (int)jo.GetField("maxBonusSpeed").n;
        maxBonusBoost = (int)jo.GetField("maxBonusBoost").n;
        maxBonusLuck = (int)jo.GetField("maxBonusLuck").n;
        description = jo.GetField("description").str;
        return true;
    }

    /// <summary>
    /// Builds a one-line dump such as { costumeId = 3, costumeName = Hat, ..., description = text,
    /// }, which ends with a comma and a newline. The fields appear in the same order ParseJSON
    /// reads them.
    /// </summary>
    public override string ToString()
    {
        string str = "{ ";
        str += "costumeId = " + costumeId + ", ";
        str += "costumeName = " + costumeName + ", ";
        str += "rarityType = " + rarityType + ", ";
        str += "wearType = " + wearType + ", ";
        str += "growthType = " + growthType + ", ";
        str += "costType = " + costType + ", ";
        str += "wearSexType = " + wearSexType + ", ";
        str += "evolveCostumeId = " + evolveCostumeId + ", ";
        str += "evolvePctg = " + evolvePctg + ", ";
        str += "saleMagicPower = " + saleMagicPower + ", ";
        str += "maxPlus = " + maxPlus + ", ";
        str += "plusCap = " + plusCap + ", ";
        str += "initBonusScore = " + initBonusScore + ", ";
        str += "initBonusStamina = " + initBonusStamina + ", ";
        str += "initBonusPower = " + initBonusPower + ", ";
        str += "initBonusSpeed = " + initBonusSpeed + ", ";
        str += "initBonusBoost = " + initBonusBoost + ", ";
        str += "initBonusLuck = " + initBonusLuck + ", ";
        str += "maxBonusScore = " + maxBonusScore + ", ";
        str += "maxBonusStamina = " + maxBonusStamina + ", ";
        str += "maxBonusPower = " + maxBonusPower + ", ";
        str += "maxBonusSpeed = " + maxBonusSpeed + ", ";
        str += "maxBonusBoost = " + maxBonusBoost + ", ";
        str += "maxBonusLuck = " + maxBonusLuck + ", ";
        str += "description = " + description + ", ";
        str += "},\n";
        return str;
    }
};

//--------------------------------------------//

public class mstCostumeList : zenlara.JSonBasedList<mstCostume>
{
    public mstCostumeList() : base("mstCostumeList")
    {
    }

    /// <summary>
    /// Hands a predicate on costumeId to the inherited Find. If two records share an id, that base
    /// Find decides which one comes back.
    /// </summary>
    public mstCostume FindById(int costumeId)
    {
        return Find(delegate(mstCostume i)
        {
            return (i.costumeId == costumeId);
        });
    }
};
