using System.Xml.Serialization;

//펫 강화 레벨 정보 데이타 클래스
[XmlRoot("PetUpTable")]
public class PetUpTable : Table<PetUpTableData>
{
    /// <summary>
    /// XmlArray and XmlArrayItem fix the element names to &lt;PetUps&gt;&lt;PetUp/&gt;, and
    /// renaming either breaks loading of existing files. Rows go into DataList, which
    /// Table&lt;T&gt; holds.
    /// </summary>
    [XmlArray("PetUps")]
    [XmlArrayItem("PetUp")]
    public PetUpTableData[] PetUpList
    {
        get { return DataList; }
        set { DataList = value; }
    }
}

public class PetUpTableData : BaseProperty
{
    [XmlAttribute("MainStep")]
    public int MainStep;
    [XmlAttribute("UseItemID")]
    public int UseItemID;
    /// <summary>
    /// Backing store for UseItemNO_1 to UseItemNO_5. A sixth column would need both a larger array
    /// and a new property.
    /// </summary>
    [XmlIgnore]
    public int[] UseItemNO = new int[5];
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
    /// <summary>
    /// Seven ToolTip slots against five UseItemNO slots; the two counts are independent of each
    /// other.
    /// </summary>
    [XmlIgnore]
    public int[] ToolTip = new int[7];    // 툴팁들 (고블린 제련소)
    [XmlAttribute("ToolTip_1")]             // 툴팁들 (고블린 제련소)
    public int ToolTip_1
    {
        get { return ToolTip[0]; }
        set { ToolTip[0] = value; }
    }
    [XmlAttribute("ToolTip_2")]             // 툴팁들 (고블린 제련소)
    public int ToolTip_2
    {
        get { return ToolTip[1]; }
        set { ToolTip[1] = value; }
    }
    [XmlAttribute("ToolTip_3")]             // 툴팁들 (고블린 제련소)
    public int ToolTip_3
    {
        get { return ToolTip[2]; }
        set { ToolTip[2] = value; }
    }
    [XmlAttribute("ToolTip_4")]             // 툴팁들 (고블린 제련소)
    public int ToolTip_4
    {
        get { return ToolTip[3]; }
        set { ToolTip[3] = value; }
    }
    [XmlAttribute("ToolTip_5")]             // 툴팁들 (고블린 제련소)
    public int ToolTip_5
    {
        get { return ToolTip[4]; }
        set { ToolTip[4] = value; }
    }
    [XmlAttribute("ToolTip_6")]             // 툴팁들 (고블린 제련소)
    public int ToolTip_6
    {
        get { return ToolTip[5]; }
        set { ToolTip[5] = value; }
    }
    [XmlAttribute("ToolTip_7")]             // 툴팁들 (고블린 제련소)
    public int ToolTip_7
    {
        get { return ToolTip[6]; }
        set { ToolTip[6] = value; }
    }
}
