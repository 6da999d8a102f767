/*
 * Opens the help window at the configured help pair, or else at the tutorial entry.
 */
using UnityEngine;

public class HelpEnableObject : MonoBehaviour
{
    public HELPUI_HELPTYPE main_ID = 0;
    public HELPUI_HELPTYPE sub_ID = 0;

    public void PlayView()
    {
        if (0 < (int)main_ID && HelpUI.Instance != null)
        {
            // Sub must sit strictly between main and main + 100, so main 3 accepts sub 50 but not
            // sub 150.
            if (sub_ID > main_ID && main_ID + 100 > sub_ID)
            {
                HelpUI.Instance.Show((int)main_ID, (int)sub_ID);
            }
            else
            {
                HelpUI.Instance.Show((int)HELPUI_HELPTYPE.eTUTORIAL, (int)HELPUI_HELPTYPE.eHELP_SUBTYPE_001);
            }
        }
        else
        {
            HelpUI.Instance.Show((int)HELPUI_HELPTYPE.eTUTORIAL, (int)HELPUI_HELPTYPE.eHELP_SUBTYPE_001);
        }

    }
}
