/*
 * Runs when the lobby loads. It destroys the login loading object, unloads the login and prologue
 * atlas textures and forces a garbage collection. It then starts the scenario tutorial, logging a
 * tutorial-start event, when tutorial step 1 is not clear; otherwise it requests town info.
 */
using UnityEngine;

public class LobbyBridge : MonoBehaviour
{
	void Awake()
	{
		if (Main.Instance)
		{
			if (Main.Instance.LoginLoadingObj)
			{
				Destroy (Main.Instance.LoginLoadingObj);
				Main.Instance.LoginLoadingObj = null;
			}
			
			// The textures are unloaded only when both atlases are set, and either one alone stays
			// loaded.
			if (Main.Instance.LoginAtlas && Main.Instance.PrologueAtlas)
			{
				Resources.UnloadAsset(Main.Instance.LoginAtlas.spriteMaterial.mainTexture);
				Main.Instance.LoginAtlas = null;
						
				Resources.UnloadAsset(Main.Instance.PrologueAtlas.spriteMaterial.mainTexture);
				Main.Instance.PrologueAtlas = null;
			}
		}
		

		System.GC.Collect(); 

		if (ScenarioTutorialManager.Instance)
		{
			// Only an unfinished first tutorial step starts the tutorial; a cleared one goes on to
			// town info.
			if (!ClientSocket.Instance.IsClearTutorialStep(1))
            {
                AsatPlugin.Event ("tutorialstart", 1);
				var adjustEvent = new com.adjust.sdk.AdjustEvent ("ADJUST_TUTORIAL_START_EVENT_TOKEN");										// Create event token.
				com.adjust.sdk.Adjust.trackEvent (adjustEvent);	
												
				ScenarioTutorialManager.Instance.PlayStart();
				
			}
            else
            {
                TownInfo.Instance.Send_C2S_TownInfo();
            }
        }
		else
		{
            // Without a tutorial manager, town info is requested directly.
            TownInfo.Instance.Send_C2S_TownInfo();
		}
	}
}
