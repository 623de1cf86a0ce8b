/*
 * Lazily creates one plain-object GameModeManager that holds the current game mode, DEFAULT until
 * SetCurrentMode changes it. It is static and not a component, so the choice survives scene loads.
 */
using UnityEngine;

public class GameModeManager {

	private static GameModeManager instance = null;

	public enum GameMode
	{
		DEFAULT,
		PERMADEATH
	}
	private GameMode m_currentMode;

	private GameModeManager()
	{
		m_currentMode = GameMode.DEFAULT;
	}

	public static GameModeManager Get()
	{
		// if singleton ... create
		if (instance == null)
		{
			instance = new GameModeManager();
		}
		return instance;
	}

	public GameMode CurrentMode()
	{
		return m_currentMode;
	}

	public void SetCurrentMode(GameMode mode)
	{
		m_currentMode = mode;
	}


}
