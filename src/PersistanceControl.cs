/*
 * Saves the Game object to savegame.gd in the persistent data folder with BinaryFormatter and
 * reads it back. With no file, Load returns a new Game.
 */
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using UnityEngine;

public static class PersistanceControl
{
    public static void Save(Game game)
    {
		BinaryFormatter binaryFormatter = new BinaryFormatter();

		FileStream file = File.Create(Application.persistentDataPath + "/savegame.gd");

		binaryFormatter.Serialize(file, game);
		file.Close();
    }

    public static Game Load()
    {
		if (File.Exists(Application.persistentDataPath + "/savegame.gd"))
		{
			BinaryFormatter bf = new BinaryFormatter();
			FileStream file = File.Open(Application.persistentDataPath + "/savegame.gd", FileMode.Open);
			Game game = (Game) bf.Deserialize(file);
			file.Close();

			return game;
		}
		else
		{
			// Both keys start at 1, the same default MenuControl passes when it reads the last
			// played level.
			Game game = new Game();
            game.SetIntegerForKey(Game.PROGRESS_OVERALL, 1);
            game.SetIntegerForKey(Game.LAST_PLAYED_LEVEL, 1);

			return game;
		}
    }
}
