/*
 * Builds scene 1 of The Stars and, through Ship, the ship that the menu puts in PlayerLibrary. The
 * shared game UI gains Victory and ShowNativeAd on its winning canvas and a preview in its intro
 * canvas. Three pickup prefabs are made once, then reused by every drop list and by the tutorials.
 * GameManager receives its labels, its UFO, portal and asteroid prefabs, and three tutorial roots,
 * which are left inactive. The rest of the scene is a ZoneManager with five zones laid out in a
 * plus shape, a hidden joystick canvas, debris particles, the camera that follows the player, and
 * TimeScale.
 */
using EpicToonFX;
using TeltaNix.CrossPlatformInput;
using TeltaNix.TheStars;
using TeltaNix.UI;
using UnityEngine;
using UnityEngine.UI;
using static TeltaNix.Host.Scenes;

namespace TeltaNix.Host
{
    /// <summary>
    /// Scene 1 of The Stars: the game UI, GameManager with its prefabs and tutorials, the zones,
    /// the joystick, the debris particles and the following camera.
    /// </summary>
    public static class TheStarsScene
    {
        public static void Build()
        {
            var ui = GameUI("THE_STAR");
            var win = ui.winningCanvas;
            win.Add<Victory>();
            win.Add<ShowNativeAd>();
            // The preview starts with two empty roots, one for the ship and one for the portal.
            var preview = Obj("Preview", ui.introCanvas).Add<Preview>();
            preview.shipRoot = Obj("PreviewShip", preview);
            preview.portalRoot = Obj("PreviewPortal", preview);

            // Each pickup type is built only once, so every reference to gem, core or power-up
            // points to the same prefab.
            Pickup gem = Pickup(PickupType.GEM), core = Pickup(PickupType.CORE), powerUp = Pickup(PickupType.POWERUP);
            var manager = Obj("GameManager").Add<GameManager>();
            manager.audioSource = manager.gameObject.Add<AudioSource>();
            manager.gemClip = Clip("Gem");
            manager.coreClip = Clip("Core");
            manager.powerupClip = Clip("PowerUp");
            manager.gameLevelIntroText = Label("LevelIntroText", ui.introCanvas);
            manager.gameLevelText = ui.gameLevelText;
            manager.gemText = Label("GemText", ui.gameCanvas);
            manager.coreText = Label("CoreText", ui.gameCanvas);
            manager.timeElaspedText = Label("TimeText", ui.gameCanvas);
            manager.gemTextWinning = Label("WinningGemText", win.transform);
            manager.coreTextWinning = Label("WinningCoreText", win.transform);
            // The UFO takes only gem and core, so it can never drop a power-up.
            manager.ufoPrefab = Ufo(gem, core);
            manager.portalPrefab = Portal();
            // The launched asteroid has no fragments. GetComponent returns the Rigidbody that
            // Asteroid added.
            manager.asteroidPrefab = Asteroid(gem, core, powerUp, null, launch: true).GetComponent<Rigidbody>();

            // The gems and portals of the tutorials lie off the ship's first heading, so it must be steered to them.
            manager.tutorial1 = Obj("Tutorial1");
            // The three gems and the portal all lie on the line x = z - 1, so a single diagonal
            // heading passes through all four.
            Place(gem, manager.tutorial1, 3, 4);
            Place(gem, manager.tutorial1, 5, 6);
            Place(gem, manager.tutorial1, 7, 8);
            // Each call to Portal builds a new prefab, so each tutorial gets its own portal,
            // separate from manager.portalPrefab.
            Place(Portal(), manager.tutorial1, 11, 12);
            manager.tutorial2 = Obj("Tutorial2");
            // This asteroid is neither launched nor fragmenting. It is placed twice straight
            // ahead, at z = 12 and z = 18, before a gem and a portal that bear off to the left.
            var target = Asteroid(gem, core, powerUp, null);
            Place(target, manager.tutorial2, 0, 12);
            Place(target, manager.tutorial2, 0, 18);
            Place(gem, manager.tutorial2, -4, 22);
            Place(Portal(), manager.tutorial2, -9, 27);
            manager.tutorial3 = Obj("Tutorial3");
            // All three tutorial roots start inactive, and Tutorial3 has no children.
            foreach (var tutorial in new[] { manager.tutorial1, manager.tutorial2, manager.tutorial3 })
            {
                tutorial.SetActive(false);
            }

            var zones = Obj("ZoneManager").Add<ZoneManager>();
            // The only asteroid in the zones' list is one that breaks into fragments.
            zones.asteriods = new Health[] { Asteroid(gem, core, powerUp, Fragments(gem)).GetComponent<Health>() };
            // The offsets are multiplied by zoneSize, whose value comes from ZoneManager itself
            // because it is not set here. For example, with a zoneSize of 50 the left zone sits at
            // (-50, 0, 0).
            zones.leftZone = Zone(zones, -1, 0);
            zones.topZone = Zone(zones, 0, 1);
            zones.centerZone = Zone(zones, 0, 0);
            zones.rightZone = Zone(zones, 1, 0);
            zones.downZone = Zone(zones, 0, -1);

            // With shown set to false, the pad's alpha is 0. That keeps any Text under the
            // joystick out of the output.
            var pad = Canvas<MobilePadCanvas>("PadCanvas", shown: false);
            var joystick = Canvas<Joystick>("Joystick", pad);
            joystick.vPad = Obj("Pad", joystick, 300, 400);
            joystick.handle = Obj("Handle", joystick.vPad.transform);
            Obj("Debris PS").Add<ParticleSystem>();
            // CameraFollowPlayer records its offset the first time it finds an object tagged
            // Player. With the player at the origin, that offset would be (0, 20, 0).
            Obj("Main Camera", null, 0, 20, 0).Add<UnityEngine.Camera>().gameObject.Add<CameraFollowPlayer>();
            Obj("TimeScale").Add<TimeScale>();
        }

        static void Place(Object prefab, GameObject parent, float x, float z)
        {
            // The prefab may be either a GameObject or a component. Any other kind of Object fails
            // the cast.
            var original = prefab as GameObject ?? ((Component)prefab).gameObject;
            // Copies are placed at y = 0 with the given x and z, relative to the parent.
            Object.Instantiate(original, parent.transform).transform.localPosition = new Vector3(x, 0, z);
        }

        static Zone Zone(ZoneManager manager, int x, int z)
        {
            // Each trigger box is exactly zoneSize wide and deep, with centres one zoneSize apart,
            // so neighbouring zones meet edge to edge.
            var zone = Obj("Zone", manager, x * manager.zoneSize, 0, z * manager.zoneSize);
            zone.Add<BoxCollider>(b => { b.isTrigger = true; b.size = new Vector3(manager.zoneSize, 4, manager.zoneSize); });
            return zone.Add<Zone>();
        }

        /// <summary>
        /// The ship that PlayerLibrary holds: it steers by the joystick and fires missiles.
        /// </summary>
        public static GameObject Ship()
        {
            var ship = Prefab("Ship");
            ship.tag = "Player";
            ship.layer = LayerMask.NameToLayer("Player");
            ship.Add<Rigidbody>();
            ship.Add<SphereCollider>();
            // The indicator sits half a unit below the ship and carries WontRotate.
            Obj("Indicator", ship.transform, 0, -0.5f, 0).Add<WontRotate>();
            ship.Add<PlayerController>(p =>
            {
                p.mainMesh = Obj("MainMesh", p);
                p.trailParticle = Particles("Trail", p);
                p.explosionParticle = Particles("Explosion", p);
                p.explosionClip = Clip("Explosion");
                p.muzzle = Obj("Muzzle", p, 0, 0, 1).transform;
                // Each call to Ship builds a new missile prefab, along with its impact, muzzle and
                // clips.
                p.missilePrefab = Missile();
            });
            return ship;
        }

        static Projectile Missile()
        {
            var missile = Prefab("Missile");
            // The smoke is attached to the missile, while the impact is a standalone prefab that
            // carries a light, a light fade, a sound source and a pitch randomizer.
            missile.layer = LayerMask.NameToLayer("Bullet");
            missile.Add<Rigidbody>();
            missile.Add<SphereCollider>(c => c.radius = 0.2f);
            Particles("Smoke", missile.transform);
            var impact = Particles("Impact");
            impact.gameObject.Add<Light>();
            impact.gameObject.Add<ETFXLightFade>();
            impact.gameObject.Add<AudioSource>();
            impact.gameObject.Add<ETFXPitchRandomizer>();
            return missile.Add<Projectile>(p =>
            {
                p.speed = 1000;
                p.muzzleParticle = Particles("MuzzleFlash");
                p.impactPrefab = impact;
                p.fireClip = Clip("Fire");
                p.impactClip = Clip("Impact");
            });
        }

        static Pickup Pickup(PickupType type)
        {
            // The prefab is named from the enum value, so PickupType.GEM gives a prefab named
            // "GEM".
            var pickup = Prefab(type.ToString());
            pickup.layer = LayerMask.NameToLayer("Pickup");
            pickup.Add<SphereCollider>(c => c.isTrigger = true);
            return pickup.Add<Pickup>(p => p.pickupType = type);
        }

        static DropWeight Drop(Pickup pickup, float weight, int count) => new DropWeight { prefab = pickup.gameObject, weight = weight, count = count };

        static Asteroid Asteroid(Pickup gem, Pickup core, Pickup powerUp, GameObject fragments, bool launch = false, string name = "Asteroid")
        {
            var asteroid = Prefab(name);
            asteroid.tag = "Asteroid";
            asteroid.layer = LayerMask.NameToLayer("Asteroid");
            asteroid.Add<Rigidbody>();
            asteroid.Add<SphereCollider>();
            asteroid.Add<MeshRenderer>();
            asteroid.Add<bl_Hud>();
            return asteroid.Add<Asteroid>(a =>
            {
                a.randomSize = true;
                a.launch = launch;
                a.fragments = fragments;
                // Only powerUp is checked. A null powerUp, as Fragments passes, gives the gem-only
                // list. Otherwise the asteroid drops gem with weight 5 and count 2, core with 2
                // and 1, and power-up with 1 and 1.
                a.dropList = powerUp == null
                    ? new[] { Drop(gem, 1, 1) }
                    : new[] { Drop(gem, 5, 2), Drop(core, 2, 1), Drop(powerUp, 1, 1) };
            });
        }

        static GameObject Fragments(Pickup gem)
        {
            var fragments = Prefab("Fragments");
            // A single Fragment prefab is copied three times, to x = -1, 0 and 1 at z = 0.
            var piece = Asteroid(gem, null, null, null, name: "Fragment");
            for (int i = 0; i < 3; i++)
            {
                Place(piece, fragments, i - 1, 0);
            }
            return fragments;
        }

        static UFO Ufo(Pickup gem, Pickup core)
        {
            var ufo = Prefab("UFO");
            // The UFO is tagged Enemy and drops gem with weight 2 and count 3, and core with
            // weight 1 and count 2.
            ufo.tag = "Enemy";
            ufo.layer = LayerMask.NameToLayer("UFO");
            ufo.Add<Rigidbody>();
            ufo.Add<SphereCollider>(c => c.radius = 1);
            ufo.Add<bl_Hud>();
            return ufo.Add<UFO>(u =>
            {
                u.mainMesh = Obj("MainMesh", u);
                u.shieldMesh = Obj("Shield", u);
                u.trailParticle = Particles("Trail", u);
                u.explosionParticle = Particles("Explosion", u);
                u.dropList = new[] { Drop(gem, 2, 3), Drop(core, 1, 2) };
            });
        }

        static GameObject Portal()
        {
            var portal = Prefab("Portal");
            portal.tag = "Portal";
            portal.Add<SphereCollider>(c => c.radius = 1.5f);
            // The portal's sphere collider is solid, not a trigger, and the portal turns about the
            // y axis.
            portal.Add<ETFXRotation>(r => r.rotateVector = new Vector3(0, 90, 0));
            return portal;
        }
    }
}
