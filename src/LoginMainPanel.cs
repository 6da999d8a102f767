/*
 * Fills the login panel's six system labels with localized text when it starts, so the inspector
 * array must hold at least six labels in this order.
 */
using UnityEngine;

public class LoginMainPanel : MonoBehaviour
{

    public UILabel[] system_labels;

    void Start()
    {
        system_labels[0].text = InGameSystemMessage.GetPropertyFromLanguage("InputID");
        system_labels[1].text = InGameSystemMessage.GetPropertyFromLanguage("Login");
        system_labels[2].text = InGameSystemMessage.GetPropertyFromLanguage("kPleaseEnterNickname");
        system_labels[3].text = InGameSystemMessage.GetPropertyFromLanguage("Ok");
        system_labels[4].text = InGameSystemMessage.GetPropertyFromLanguage("MakeNickname");
        system_labels[5].text = InGameSystemMessage.GetPropertyFromLanguage("LoadingData");
    }
}
