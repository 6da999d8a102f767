using System.Xml.Serialization;

//아이템 강화 레벨 정보 데이타 클래스
[XmlRoot("ItemUpTable")]
public class ItemUpTable : Table<ItemUpTableData>
{
    /// <summary>
    /// Element names are &lt;ItemUps&gt;&lt;ItemUp/&gt;.
    /// </summary>
    [XmlArray("ItemUps")]
    [XmlArrayItem("ItemUp")]
    public ItemUpTableData[] ItemUpList
    {
        get { return DataList; }
        set { DataList = value; }
    }
}

public class ItemUpTableData : BaseProperty
{
    [XmlAttribute("MainStep")]
    public int MainStep;


    [XmlAttribute("UseItemID")]
    public int UseItemID;                   // 사용 아이템 ID (강화시 필요한 아이템 ID)
    /// <summary>
    /// Seven slots here against five in PetUpTableData, so code shared between the two tables
    /// cannot assume one length.
    /// </summary>
    [XmlIgnore]
    public int[] UseItemNO = new int[7];    // 사용 아이템 개수 (강화시 필요한 아이템 개수)
    [XmlAttribute("UseItemNO_1")]
    public int UseItemNO_1                  // 사용 아이템 개수 (강화시 필요한 아이템 개수)
    {
        get { return UseItemNO[0]; }
        set { UseItemNO[0] = value; }
    }
    [XmlAttribute("UseItemNO_2")]
    public int UseItemNO_2                  // 사용 아이템 개수 (강화시 필요한 아이템 개수)
    {
        get { return UseItemNO[1]; }
        set { UseItemNO[1] = value; }
    }
    [XmlAttribute("UseItemNO_3")]
    public int UseItemNO_3                  // 사용 아이템 개수 (강화시 필요한 아이템 개수)
    {
        get { return UseItemNO[2]; }
        set { UseItemNO[2] = value; }
    }
    [XmlAttribute("UseItemNO_4")]
    public int UseItemNO_4                  // 사용 아이템 개수 (강화시 필요한 아이템 개수)
    {
        get { return UseItemNO[3]; }
        set { UseItemNO[3] = value; }
    }
    [XmlAttribute("UseItemNO_5")]
    public int UseItemNO_5                  // 사용 아이템 개수 (강화시 필요한 아이템 개수)
    {
        get { return UseItemNO[4]; }
        set { UseItemNO[4] = value; }
    }
    [XmlAttribute("UseItemNO_6")]
    public int UseItemNO_6                  // 사용 아이템 개수 (강화시 필요한 아이템 개수)
    {
        get { return UseItemNO[5]; }
        set { UseItemNO[5] = value; }
    }
    [XmlAttribute("UseItemNO_7")]
    public int UseItemNO_7                  // 사용 아이템 개수 (강화시 필요한 아이템 개수)
    {
        get { return UseItemNO[6]; }
        set { UseItemNO[6] = value; }
    }
    /// <summary>
    /// Backing store for ToolTip_1 to ToolTip_7. The length must stay 7 to match the properties.
    /// </summary>
    [XmlIgnore]
    public int[] ToolTip = new int[7];    // 툴팁 목록 (고블린 제련소)
    [XmlAttribute("ToolTip_1")]             // 툴팁 목록 (고블린 제련소)
    public int ToolTip_1
    {
        get { return ToolTip[0]; }
        set { ToolTip[0] = value; }
    }
    [XmlAttribute("ToolTip_2")]             // 툴팁 목록 (고블린 제련소)
    public int ToolTip_2
    {
        get { return ToolTip[1]; }
        set { ToolTip[1] = value; }
    }
    [XmlAttribute("ToolTip_3")]             // 툴팁 목록 (고블린 제련소)
    public int ToolTip_3
    {
        get { return ToolTip[2]; }
        set { ToolTip[2] = value; }
    }
    [XmlAttribute("ToolTip_4")]             // 툴팁 목록 (고블린 제련소)
    public int ToolTip_4
    {
        get { return ToolTip[3]; }
        set { ToolTip[3] = value; }
    }
    [XmlAttribute("ToolTip_5")]             // 툴팁 목록 (고블린 제련소)
    public int ToolTip_5
    {
        get { return ToolTip[4]; }
        set { ToolTip[4] = value; }
    }
    [XmlAttribute("ToolTip_6")]             // 툴팁 목록 (고블린 제련소)
    public int ToolTip_6
    {
        get { return ToolTip[5]; }
        set { ToolTip[5] = value; }
    }
    [XmlAttribute("ToolTip_7")]             // 툴팁 목록 (고블린 제련소)
    public int ToolTip_7
    {
        get { return ToolTip[6]; }
        set { ToolTip[6] = value; }
    }
}
