/*
 * StartScene: a small floor with the player, the camera rig and the main menu (start, level
 * select, about and settings buttons, last level text, the exit panel that Escape shows).
 */
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static class StartScene
    {
        /// <summary>
        /// Five rows of seven '#' fields; any other character leaves that spot empty.
        /// </summary>
        static readonly string[] Floor =
        {
            "#######",
            "#######",
            "#######",
            "#######",
            "#######",
        };

        public static void Build()
        {
            // Board.Letters is emptied first, so only this scene's fields are in it.
            Board.Letters.Clear();
            GameObject floor = Kit.Obj("Floor");
            // Row 0 is the top string and becomes the farthest line: z = Floor.Length - 1 - row,
            // so row 0 goes to z 4 and row 4 to z 0. The column index is used as x.
            for (int row = 0; row < Floor.Length; row++)
                for (int x = 0; x < Floor[row].Length; x++)
                    if (Floor[row][x] == '#') Common.Field(floor.transform, x, Floor.Length - 1 - row, '#');

            GameObject player = Common.Player(Vector3.zero);
            Common.CameraRig("Start", player);
            Common.Light();

            GameObject canvas = Kit.UI("MenuCanvas", null);
            GameObject menuObject = Kit.Obj("MainMenu");
            MainMenu menu = menuObject.AddComponent<MainMenu>();
            menu.player = player;
            menu.titleTransform = Kit.Text("Title", canvas.transform, "TITLE").rectTransform;
            menu.Holder = Kit.Group("MenuHolder", canvas.transform, 1f);
            Transform holder = menu.Holder.transform;
            Button start = Kit.Button("StartButton", holder, menu.StartGame);
            menu.StartButtonText = Kit.Text("StartButtonText", start.transform, "START");
            menu.LastLevelText = Kit.Text("LastLevelText", holder);
            // Each lambda hands LoadScene a fixed scene name. These names must match the names the
            // scenes are registered under.
            menu.LevelSelectButton = Kit.Button("LevelSelectButton", holder, () => menu.LoadScene("LevelSelectNew"));
            menu.AboutButton = Kit.Button("AboutButton", holder, () => menu.LoadScene("AboutScene"));
            menu.SettingsButton = Kit.Button("SettingsButton", holder, () => menu.LoadScene("SettingsScene"));
            // AndroidHolder is the exit panel, built with 0f. Its button calls ExitGame.
            menu.AndroidHolder = Kit.Group("ExitPanel", canvas.transform, 0f);
            Kit.Text("ExitQuestion", menu.AndroidHolder.transform, "EXIT GAME?");
            Kit.Button("ExitButton", menu.AndroidHolder.transform, menu.ExitGame);
            menu.HardcoreUI = Kit.UI("HardcoreUI", canvas.transform);
            // Permadeath.BuildArea gets the floor, the player, the canvas and the menu, so its
            // area is added to this same board and UI after the menu's fields are set.
            Permadeath.BuildArea(floor.transform, player, canvas.transform, menu);
            Extras.Decorate(0, player);
        }
    }
}
