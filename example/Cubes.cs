/*
 * The special cubes of the levels file (letters other than . # S F X E): each field cube gets its
 * letter's script and the children, prefabs and placeholder effects that script uses. Finish pairs
 * the portals in reading order and wires the gates (see the README's letter table). GateFade is
 * the host's own part: the gate's fade-out clip. LevelScene gives the keys the camera rig.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Example
{
    public static class Cubes
    {
        /// <summary>Builds the field of a special letter; false when the letter is unknown.</summary>
        public static bool Build(LevelContext ctx, char c, int x, int z)
        {
            // Every field is built under the level container, which Finish later searches for gate
            // triggers and keys.
            Transform parent = ctx.Container;
            GameObject cube;
            switch (c)
            {
                case 'W':
                    // The switcher's effect comes from a separate particle prefab, not a child of
                    // the cube.
                    Common.Field(parent, x, z, c, "Untagged").AddComponent<SwitcherControl>().effect = Emitter("SwitcherEffect").GetComponent<ParticleSystem>();
                    return true;
                case 'M':
                    Common.Field(parent, x, z, c, "Untagged").AddComponent<MoveCubeControl>();
                    return true;
                case 'T':
                    // Only this letter uses the "Trampolin" tag; the other special cubes are
                    // tagged here per letter.
                    Common.Field(parent, x, z, c, "Trampolin").AddComponent<TrampolinControl>();
                    return true;
                case 'L':
                    CubeDestroyerControl laser = Common.Field(parent, x, z, c, "Untagged").AddComponent<CubeDestroyerControl>();
                    // The out parameters fill the laser script's four public fields in one call.
                    Beam(laser.gameObject, out laser.laser, out laser.LaserImpactEmitter, out laser.LaserLightEffect, out laser.LaserOutput);
                    return true;
                case 'D':
                    Common.Field(parent, x, z, c, "Untagged").AddComponent<FieldDestroyerControl>();
                    return true;
                case 'B':
                    BrokenCubeControl broken = Common.Field(parent, x, z, c, "Untagged").AddComponent<BrokenCubeControl>();
                    broken.emitter = Emitter("BrokenEmitter");
                    broken.shatteredCube = Host.Prefab("ShatteredCube");
                    broken.shatteredCube.AddComponent<BrokenCubeShattered>();
                    for (int i = 0; i < 4; i++)
                    {
                        // The four pieces sit at the corners of a quarter-unit square: i % 2 gives
                        // 0,1,0,1 and integer i / 2 gives 0,0,1,1, so i = 0 lands at (-0.25, 0,
                        // -0.25) and i = 3 at (0.25, 0, 0.25).
                        GameObject piece = Kit.Obj("Piece" + i, broken.shatteredCube.transform, new Vector3(i % 2 - 0.5f, 0, i / 2 - 0.5f) * 0.5f);
                        piece.AddComponent<Rigidbody>();
                        piece.AddComponent<MeshRenderer>();
                    }
                    return true;
                case 'U':
                    // The stack (first child) holds a field destroyer on top and a trampoline below.
                    cube = Common.Field(parent, x, z, c, "Untagged");
                    cube.AddComponent<MulticubeControl>();
                    GameObject stack = Kit.Obj("Stack", cube.transform);
                    Kit.Obj("StackTop", stack.transform, new Vector3(0, 0.25f, 0)).AddComponent<FieldDestroyerControl>();
                    Kit.Obj("StackBottom", stack.transform, new Vector3(0, -0.25f, 0)).AddComponent<TrampolinControl>();
                    return true;
                case 'O':
                case 'V':
                    cube = Common.Field(parent, x, z, c, "Untagged");
                    PortalControl portal = cube.AddComponent<PortalControl>();
                    // V builds an inverse portal and O a normal one; everything else about them is
                    // the same.
                    portal.isInversePortal = c == 'V';
                    portal.shine = Kit.Obj("Shine", cube.transform, new Vector3(0, 0.5f, 0));
                    // The shine starts flattened to zero height, half a unit above the cube.
                    portal.shine.transform.localScale = new Vector3(1, 0, 1);
                    portal.shine.AddComponent<MeshRenderer>();
                    portal.effect = Kit.Obj("PortalEffect", cube.transform).AddComponent<ParticleSystem>();
                    // The trigger sits one unit above the cube with a size of 3, and is linked
                    // back to this portal; white and grey are its on and off colours.
                    portal.trigger = Kit.Trigger("PortalTrigger", cube.transform, Vector3.up, 3f).AddComponent<PortalTriggerControl>();
                    portal.trigger.portal = portal;
                    portal.trigger.portalOn = Color.white;
                    portal.trigger.portalOff = Color.grey;
                    // Portals are collected in build order, and Finish pairs them by that order.
                    ctx.Portals.Add(cube);
                    return true;
                case 'K':
                    // A camera trigger around the key makes the camera follow the player, the
                    // target Gate02Control returns the camera to.
                    cube = Common.Field(parent, x, z, c, "GateCube");
                    // Gate02Control's gate stays unset here; Finish assigns it.
                    cube.AddComponent<Gate02Control>();
                    CamTrigger follow = Kit.Trigger("KeyCamTrigger", cube.transform, Vector3.up, 3f).AddComponent<CamTrigger>();
                    follow.objectsToHide = follow.objectsToShow = new GameObject[0];
                    return true;
                case 'G':
                    // A plain # field lies under the gate, and the gate stands one unit higher, so
                    // Board.Draw, which lets higher objects win, shows G there until the gate is
                    // hidden.
                    Common.Field(parent, x, z, '#');
                    GameObject gate = Kit.Obj("Gate_" + x + "_" + z, parent, new Vector3(x, 1, z));
                    Kit.Box(gate);
                    gate.AddComponent<MeshRenderer>();
                    gate.AddComponent<GateFade>();
                    // Both clips end in FadedOut, which GateFade below handles by hiding the gate.
                    Kit.Animator(gate, "FadeOut", 1f, "FadedOut", "Trigger", 1f, "FadedOut");
                    Board.Mark(gate, 'G');
                    ctx.Gates.Add(gate);
                    return true;
                case 'Q':
                    Common.Field(parent, x, z, c);
                    // The Q field is marked on the board, but the 1.5-sized trigger above it is
                    // not.
                    Kit.Box(Kit.Obj("GateTrigger_" + x + "_" + z, parent, new Vector3(x, 1, z)), true, 1.5f).gameObject.AddComponent<GateControl>();
                    return true;
                case 'H':
                    cube = Common.Field(parent, x, z, c, "ShareCube");
                    ShareCubeControl share = cube.AddComponent<ShareCubeControl>();
                    cube.AddComponent<NativeShare>();
                    share.emitter = Kit.Obj("ShareEmitter", cube.transform);
                    share.emitter.AddComponent<ParticleSystem>();
                    GameObject canvas = Kit.UI("ShareCanvas", null);
                    canvas.AddComponent<Canvas>();
                    // Each H cube gets its own canvas; the panel group starts at alpha 0 but stays
                    // interactable, and its two buttons call the share script's StartShare and
                    // HideShare.
                    share.Holder = Kit.Group("SharePanel", canvas.transform, 0f);
                    share.Holder.interactable = true;
                    Kit.Button("ShareButton", share.Holder.transform, share.StartShare);
                    Kit.Button("HideShareButton", share.Holder.transform, share.HideShare);
                    return true;
                case 'Z':
                    cube = Common.Field(parent, x, z, c);
                    cube.name = "InvisibleCube_" + x + "_" + z;
                    // The cube is renamed to InvisibleCube_x_z and is its own topParent.
                    cube.AddComponent<InvisibleCubeControl>().topParent = cube;
                    return true;
                default:
                    // An unknown letter builds nothing and reports false, leaving the letter to
                    // other builders.
                    return false;
            }
        }

        /// <summary>Joins what needs the whole board (portal pairs, gates).</summary>
        public static void Finish(LevelContext ctx)
        {
            // Consecutive portals are linked both ways: with five portals, 0 and 1 and 2 and 3 are
            // paired, and portal 4 keeps whatever exit it had.
            for (int i = 0; i + 1 < ctx.Portals.Count; i += 2)
            {
                PortalControl a = ctx.Portals[i].GetComponent<PortalControl>(), b = ctx.Portals[i + 1].GetComponent<PortalControl>();
                a.exit = b;
                b.exit = a;
            }
            GateControl[] triggers = ctx.Container.GetComponentsInChildren<GateControl>();
            // A gate is free when no GateControl trigger is within 1.1 units; triggers and gates
            // both stand at y 1, so a gate next to a trigger (distance 1) is not free, while a
            // diagonal one (about 1.41) is.
            List<GameObject> free = ctx.Gates.Where(g => !triggers.Any(t => Vector3.Distance(g.transform.position, t.transform.position) < 1.1f)).ToList();
            Gate02Control[] keys = ctx.Container.GetComponentsInChildren<Gate02Control>();
            // Keys take free gates one each in the order found; keys beyond the number of free
            // gates get none.
            for (int i = 0; i < keys.Length && i < free.Count; i++) keys[i].gate = free[i];
            foreach (GateControl t in triggers)
            {
                // Each trigger gets the same list of the free gates left over after the keys: with
                // three free gates and one key, the key gets the first and every trigger gets the
                // other two.
                t.unspecificGates = free.Skip(keys.Length).ToArray();
                // Neighbours are looked up among all gates, free or not, one unit away along x or
                // z; with none there, the field is null.
                t.gateToTheLeft = GateAt(ctx, t, -1, 0);
                t.gateToTheRight = GateAt(ctx, t, 1, 0);
                t.gateToTheTop = GateAt(ctx, t, 0, 1);
                t.gateToTheBottom = GateAt(ctx, t, 0, -1);
            }
        }

        static GameObject GateAt(LevelContext ctx, GateControl t, int dx, int dz)
        {
            // Positions come from whole-number x and z, so Unity's Vector3 equality, which
            // tolerates tiny differences, matches neighbouring gates exactly.
            return ctx.Gates.FirstOrDefault(g => g.transform.position == t.transform.position + new Vector3(dx, 0, dz));
        }

        /// <summary>The children and prefab of a laser cube (beam, impact, light line, muzzle).</summary>
        public static void Beam(GameObject cube, out GameObject laser, out ParticleSystem impact, out LineRenderer light, out GameObject output)
        {
            // The beam is a prefab with a renderer and animator, while impact, light line and
            // muzzle are children of the cube; the line and the muzzle's renderer start disabled.
            laser = Host.Prefab("Laser");
            laser.AddComponent<MeshRenderer>();
            Kit.Animator(laser);
            impact = Kit.Obj("LaserImpact", cube.transform).AddComponent<ParticleSystem>();
            light = Kit.Obj("LaserLight", cube.transform).AddComponent<LineRenderer>();
            light.enabled = false;
            output = Kit.Obj("LaserOutput", cube.transform);
            output.AddComponent<MeshRenderer>().enabled = false;
        }

        /// <summary>A particle effect prefab (ParticleSystem and its renderer on the root).</summary>
        static GameObject Emitter(string name)
        {
            // The particle system and its renderer both go on the prefab's root.
            GameObject prefab = Host.Prefab(name);
            prefab.AddComponent<ParticleSystem>();
            prefab.AddComponent<ParticleSystemRenderer>();
            return prefab;
        }
    }

    /// <summary>The end of a gate's fade-out clip: the gate is gone and no longer blocks.</summary>
    public class GateFade : MonoBehaviour
    {
        public void FadedOut()
        {
            // Deactivating the gate also removes its G from the board, since Board.Draw skips
            // objects that are not active in the hierarchy.
            gameObject.SetActive(false);
        }
    }
}
