/*
 * Parts that several scenes share: the player (PlayerContainer > Player with its animator events),
 * the camera rig (a follow parent with the Main Camera and CameraControl), plain floor fields and
 * the directional light.
 */
using UnityEngine;

namespace Example
{
    public static class Common
    {
        /// <summary>PlayerContainer > Player: TouchControl, Animator, BoxCollider, kinematic
        /// Rigidbody, layer 9.</summary>
        public static GameObject Player(Vector3 position, bool playIntro = true)
        {
            // The fourth argument is the tag; the container carries DefaultUndo, and the Player
            // child sits 0.1 above it.
            GameObject container = Kit.Obj("PlayerContainer", null, position, "PlayerContainer");
            container.AddComponent<DefaultUndo>();
            GameObject player = Kit.Obj("Player", container.transform, new Vector3(0, 0.1f, 0), "Player");
            // The player is put on layer 9; its tag "Player" is what Board.Draw searches for to
            // place the @.
            player.layer = 9;
            TouchControl touch = player.AddComponent<TouchControl>();
            touch.PlayIntro = playIntro;
            // The arguments come in groups of three: a name, a number and a method name. RotateX
            // appears twice with two different methods.
            Kit.Animator(player,
                "Intro", 1.0f, "EnableTouchAfterIntro",
                "RotateX", 0.3f, "PlayStepFromAnimation",
                "RotateX", 0.3f, "TrampolinFinished",
                "TriggerJump", 0.3f, "EnableTouchWithoutCheck",
                "PreventFalling", 0.3f, "EnableTouchWithoutCheck",
                "TrampolinJump", 0.6f, "TrampolinFinished",
                "TrampolinJumpToTrampolin", 0.6f, "TrampolinFinished",
                "TrampolinJumpToSpecial", 0.6f, "TrampolinFinished",
                "TrampolinJumpToDeath", 0.6f, "TrampolinFinished");
            Kit.Box(player, false, 0.9f);
            Rigidbody body = player.AddComponent<Rigidbody>();
            // Kinematic and without gravity, the body is not moved by the physics step.
            body.isKinematic = true;
            body.useGravity = false;
            player.AddComponent<PlayerAudioControl>();
            player.AddComponent<MeshRenderer>();
            return player;
        }

        /// <summary>The follow parent "CameraRig" with the child "Main Camera" (Camera,
        /// CameraControl).</summary>
        public static CameraControl CameraRig(string colorCode, GameObject player)
        {
            // The rig stands at (-3, 0, -2) and the camera child 10 above it; centeredPos is set
            // to that same local offset.
            GameObject rig = Kit.Obj("CameraRig", null, new Vector3(-3, 0, -2));
            QBSmoothFollow follow = rig.AddComponent<QBSmoothFollow>();
            follow.m_player = player;
            // The MainCamera tag is what makes this camera Camera.main, which `screen` reads for
            // the background colour.
            GameObject cam = Kit.Obj("Main Camera", rig.transform, new Vector3(0, 10, 0), "MainCamera");
            cam.AddComponent<Camera>();
            CameraControl control = cam.AddComponent<CameraControl>();
            control.ColorCode = colorCode;
            control.centeredPos = new Vector3(0, 10, 0);
            return control;
        }

        /// <summary>A plain field: a pivot at (x,0,z) with a child cube (collider, CubeControl,
        /// animator, renderer).</summary>
        public static GameObject Field(Transform parent, int x, int z, char letter, string tag = "RegularField")
        {
            // The pivot sits at whole-number x and z on the ground; the cube at its origin carries
            // the tag, which defaults to "RegularField" and is overridden by the special cubes.
            GameObject pivot = Kit.Obj("Field_" + x + "_" + z, parent, new Vector3(x, 0, z));
            GameObject cube = Kit.Obj("Cube_" + x + "_" + z, pivot.transform, Vector3.zero, tag);
            Kit.Box(cube);
            cube.AddComponent<CubeControl>();
            // Each group of three gives a name, a number and the method it ends in; both switcher
            // entries end in EnableTouch.
            Kit.Animator(cube,
                "SwitcherAnimationUp", 0.25f, "EnableTouch",
                "SwitcherAnimationDown", 0.25f, "EnableTouch",
                "MoveAnimation", 0.4f, "FinishMoveAnimation");
            cube.AddComponent<MeshRenderer>();
            // The board letter goes on the cube, not the pivot, so deactivating or destroying the
            // cube removes the field from the board.
            Board.Mark(cube, letter);
            return cube;
        }

        public static void Light()
        {
            GameObject light = Kit.Obj("Directional Light");
            light.AddComponent<Light>();
            // Only the ambient colour is set on the light's init script.
            light.AddComponent<LightInitControl>().ambientColor = Kit.Hex("#9A9A9AFF");
            Kit.Obj("Shadow", light.transform);
        }
    }
}
