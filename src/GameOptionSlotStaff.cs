/*
 * Fills a staff-credits slot with a title and staff names from StaffTableData and places it at the
 * table's ShowPosition height.
 */
using UnityEngine;

public class GameOptionSlotStaff : MonoBehaviour
{
    public int STAFF_ID { get; set; }
    public UILabel _lblTitle;
    public UILabel _lblstaffName;

    public void StaffSetting()
    {
        StaffTableData staff_data = Table<StaffTableData>.GetProperty(STAFF_ID);

        _lblTitle.text = staff_data.Name;
        _lblstaffName.text = staff_data.StaffList;

        gameObject.transform.localPosition = new Vector3(0, staff_data.ShowPosition, 0);
    }
}
