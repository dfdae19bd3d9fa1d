/*
 * Disables saving and automatic or requested respawn on the shared player manager, then shows two
 * centred team-image buttons whenever there is no living character, freeing the mouse. A click
 * spawns through the PlayerConnector if one has been found, otherwise directly through the player
 * manager.
 */
using UnityEngine;

public class DeathMatchMod : MonoBehaviour {
	
	public Texture2D TeamA;
	public Texture2D TeamB;
	public GUISkin skin;
	
	private PlayerConnector playerConnector;
	
	void Awake() {
		
		// Respawning is left to the team buttons below.
		if(ZENLELIA.playerManager) {
			ZENLELIA.playerManager.SavePlayer = false;
			ZENLELIA.playerManager.AskForRespawn = false;
			ZENLELIA.playerManager.AutoRespawn = false;
		}
		
	}
	
	void Start() {
		
		StyleManager styleManager = (StyleManager) FindObjectOfType(typeof(StyleManager));
		if(!skin && styleManager)
			skin = styleManager.GetSkin(0);
		
	}
	
	void Update() {
		
	    if (ZENLELIA.playerManager == null)
			return;
		
		if(ZENLELIA.playerManager.PlayingCharacter == null || (ZENLELIA.playerManager.PlayingCharacter && !ZENLELIA.playerManager.PlayingCharacter.IsAlive))
			MouseLock.MouseLocked = false;
		
		// Searched every frame until found, so a connector created later is still picked up.
		if(playerConnector == null)
			playerConnector = (PlayerConnector) FindObjectOfType(typeof(PlayerConnector));
		
	}
	
	void OnGUI() {
		
	    if (ZENLELIA.playerManager == null)
			return;
		
		if(skin)
			GUI.skin = skin;
		
		if(!ZENLELIA.playerManager.PlayingCharacter || (ZENLELIA.playerManager.PlayingCharacter && !ZENLELIA.playerManager.PlayingCharacter.IsAlive)) {
			
			// The 800x400 group is centred, so at 1920x1080 its corner is (560, 340).
			GUI.BeginGroup(new Rect(Screen.width / 2 - 400, Screen.height / 2 - 200, 800.0f, 400.0f));
			
			if(GUI.Button(new Rect(50, 0, 300, 400), TeamA)) {
				
				// Without a connector, spawning uses the same arguments locally.
				if(playerConnector)
					playerConnector.RequestSpawnWithTeam(1, 0);
				else
					ZENLELIA.playerManager.Respawn(1, 0);
				
			}
			
			if(GUI.Button(new Rect(450, 0, 300, 400), TeamB)) {
				
				if(playerConnector)
					playerConnector.RequestSpawnWithTeam(2, 1);
				else
					ZENLELIA.playerManager.Respawn(2, 1);
				
			}
			
			GUI.EndGroup();
		
		}
		
	}
	
}
