/*
 * The secret bee level (Level_Bee_01_f, build index 86) and the letter A that puts its trigger
 * (BeeLevelTrigger) into a level. The bee level is a path along x -1: the start (z 0-3) with the
 * family ahead, then the path to the first savepoint (z 4-8) and the three stages (z 9-18, 19-28,
 * 29-32), which wait at y 10 until the family sequence or a warp-in trigger (savepoint) drops them.
 * BeeLevelManager puts the player at a saved stage's start (z 8, 18, 28); the finish is at z 32.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static class BeeScene
    {
        public static void Build()
        {
            Board.Letters.Clear();
            Transform level = Kit.Obj("BeeLevel").transform;
            Group(level, "Start", 0, 3, 0);
            Transform path = Group(level, "Path01", 4, 8, 10);
            Transform stage1 = Group(level, "Stage01", 9, 18, 10);
            Transform stage2 = Group(level, "Stage02", 19, 28, 10);
            Transform stage3 = Group(level, "Stage03", 29, 32, 10);

            // The player stands on the bee platform, so InitLevel can lift it out to the level.
            GameObject platform = Kit.Obj("BeePlatform", level);
            GameObject player = Common.Player(new Vector3(-1, 0.9f, 0));
            player.transform.parent.SetParent(platform.transform, true);
            CameraControl camera = Common.CameraRig("BeeLevel", player);
            Common.Light();

            BeeLevelManager manager = Kit.Obj("BeeLevelManager").AddComponent<BeeLevelManager>();
            manager.Player = player.transform.parent;
            manager.cam = camera.transform.parent.GetComponent<QBSmoothFollow>();
            manager.ToWarpIntStage01 = new[] { path, stage1 };
            manager.ToWarpIntStage02 = new[] { path, stage1, stage2 };
            manager.ToWarpIntStage03 = new[] { path, stage1, stage2, stage3 };
            Warp(level, 8, 1, stage1);
            Warp(level, 18, 2, stage2);
            Warp(level, 28, 3, stage3);

            GameObject familyObject = Kit.Obj("Family", level, new Vector3(-1, 0, 6));
            FamilyControler family = familyObject.AddComponent<FamilyControler>();
            family.state = 1;
            family.trigger = Kit.Obj("FamilyTrigger", familyObject.transform);
            family.wife = Member("Wife", familyObject.transform, -1);
            family.child = Member("Child", familyObject.transform, 0);
            family.baby = Member("Baby", familyObject.transform, 1);
            family.ToWarpIn = new[] { path };
            family.BeePlatformAnim = Kit.Animator(platform);
            family.player = player.GetComponent<TouchControl>();
            manager.Family = familyObject.transform;

            // A butterfly that starts flying with the family sequence, and a bee that moves in.
            GameObject butterfly = Kit.Obj("Butterfly", level, new Vector3(0, 2, 4));
            Kit.Animator(butterfly).enabled = false;
            ButterflyControl flight = butterfly.AddComponent<ButterflyControl>();
            flight.trigger = family.trigger;
            flight.Child = family.child;
            GameObject bee = Kit.Obj("Bee", level, new Vector3(-2, 2, 0));
            Kit.Animator(bee);
            bee.AddComponent<BeeLevelControler>().state = 1;
            SecretsManagerControl secrets = Kit.Obj("SecretsManager").AddComponent<SecretsManagerControl>();
            secrets.bees = new[] { bee, butterfly };
            secrets.beesPlatform = platform;
            secrets.beesPlatformTransition = Kit.Obj("BeePlatformTransition", level);

            Cam(level, "StartCamTrigger", 0, 1);
            // The start is a savepoint of progress 0: it makes this level the saved one and never
            // lowers a saved stage.
            Trigger(level, "Savepoint", 0).AddComponent<SavepointControl>();
            CamTrigger familyCam = Cam(level, "FamilyCamTrigger", 5, 2);
            familyCam.objectsToHide = new[] { family.trigger };
            // Reaches from z 3 to z 7, so the camera frames the family once the player is at z 3.
            familyCam.GetComponent<BoxCollider>().size = new Vector3(1, 1, 4.8f);
            Cam(level, "FinishCamTrigger", 31, 3);

            GameObject canvas = Kit.UI("BeeCanvas", null);
            BeeLevelMenu menu = Kit.Obj("BeeLevelMenu").AddComponent<BeeLevelMenu>();
            menu.ReloadBtn = Kit.Button("ReloadButton", canvas.transform, menu.levelRestart);
            FinalSequence final = Kit.Obj("FinalSequence").AddComponent<FinalSequence>();
            final.blende = Kit.Image("Blende", canvas.transform);
            final.blende.color = new Color(0, 0, 0, 0);
            final.text = Kit.Text("FinalText", canvas.transform, "THE END");
            final.text.color = new Color(1, 1, 1, 0);
            Trigger(level, "FinishTrigger", 32).AddComponent<FinishBeeLevelTrigger>().finalSequence = final;
        }

        /// <summary>Builds the bee trigger's letter; false for any other letter.</summary>
        public static bool BuildLetter(LevelContext ctx, char c, int x, int z)
        {
            if (c != 'A') return false;
            Common.Field(ctx.Container, x, z, '#');
            GameObject trigger = Kit.Obj("BeeLevelTrigger_" + x + "_" + z, ctx.Container, new Vector3(x, 1, z));
            Kit.Box(trigger, true);
            trigger.AddComponent<BeeLevelTrigger>();
            Board.Mark(trigger, 'A');
            return true;
        }

        /// <summary>A group at height y of plain fields along x -1, z from..to.</summary>
        static Transform Group(Transform level, string name, int from, int to, float y)
        {
            Transform group = Kit.Obj(name, level, new Vector3(0, y, 0)).transform;
            for (int z = from; z <= to; z++) Common.Field(group, -1, z, '#');
            return group;
        }

        /// <summary>A hidden trigger volume over the path at z.</summary>
        static GameObject Trigger(Transform level, string name, int z)
        {
            return Kit.Trigger(name, level, new Vector3(-1, 1, z));
        }

        static void Warp(Transform level, int z, int state, Transform stage)
        {
            // A savepoint also turns the camera to the player, who starts there after a restart.
            GameObject go = Cam(level, "WarpInTrigger" + state, z, 1).gameObject;
            WarpInTrigger warp = go.AddComponent<WarpInTrigger>();
            warp.ToWarpIn = new[] { stage };
            warp.isSavepoint = true;
            warp.savepointState = state;
        }

        static CamTrigger Cam(Transform level, string name, int z, int mode)
        {
            CamTrigger cam = Trigger(level, name, z).AddComponent<CamTrigger>();
            cam.followMode = mode;
            cam.objectsToHide = new GameObject[0];
            cam.objectsToShow = new GameObject[0];
            return cam;
        }

        static GameObject Member(string name, Transform family, int x)
        {
            GameObject member = Kit.Obj(name, family, new Vector3(x, 1, 0));
            Kit.Animator(member);
            return member;
        }
    }
}
