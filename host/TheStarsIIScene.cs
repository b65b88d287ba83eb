/*
 * Builds scene 1 of The Stars II. The route and its prefabs come first. Then the shared game UI is
 * built, followed by the player: a Spaceship object on the route's axis with its Ship child
 * RingRadius below it and a camera behind it. GameManager is then linked to the route, the player,
 * the sliders on the game canvas and the combo labels in the end canvases. The waypoint prefab
 * holds an asteroid prefab whose Point lies RingRadius from the asteroid's origin, the same
 * distance the ship lies from the player's.
 */
using TeltaNix.TheStarsII;
using UnityEngine;
using UnityEngine.UI;
using static TeltaNix.Host.Scenes;

namespace TeltaNix.Host
{
    /// <summary>
    /// Scene 1 of The Stars II: the game UI, GameManager, the player's ship off the route's axis,
    /// the route with its waypoint and terminal prefabs, the scenery and the shaking camera.
    /// </summary>
    public static class TheStarsIIScene
    {
        /// <summary>
        /// How far the asteroids' points and the ship sit from the route's axis.
        /// </summary>
        public const float RingRadius = 100f;

        public static void Build()
        {
            // Built first, so that its Start runs before GameUIController's raises GameInit.
            var route = Obj("Route").Add<Route>();
            route.waypointPrefab = Waypoint();
            var terminal = Prefab("Terminal");
            // The terminal's trigger is 400 by 400 across and 60 deep, the same size as the
            // waypoint's trigger.
            terminal.Add<BoxCollider>(b => { b.isTrigger = true; b.size = new Vector3(400, 400, 60); });
            route.terminalPrefab = terminal.Add<Terminal>();

            var ui = GameUI("THE_STAR_II");
            // The player starts 400 units back along z and has no parent.
            var player = Obj("Player", null, 0, 0, -400).Add<Spaceship>();
            player.tag = "Player";
            player.gameObject.Add<AudioSource>();
            player.messagePoint = Obj("MessagePoint", player).transform;
            player.comboPoint = Obj("ComboPoint", player, 0, 10, 50).transform;
            player.flares = new[] { Obj("Flare", player).Add<LensFlare>() };
            player.trailRenderer = Obj("Trail", player).Add<TrailRenderer>();
            player.generateRate = 0.25f;
            player.consumeRate = 0.1f;
            player.shieldUpClip = Clip("ShieldUp");
            player.shieldHitClip = Clip("ShieldHit");
            player.shieldDownClip = Clip("ShieldDown");
            // The ship sits at y = -100 under the player, while each Point sits at y = +100 under
            // its asteroid. Each is RingRadius from its own parent's origin.
            var ship = Obj("Ship", player, 0, -RingRadius, 0);
            // The ship is tagged PlayerShip, which is separate from the Player tag on its parent.
            // Its collider is a solid radius-1 sphere, while the Points are triggers.
            ship.tag = "PlayerShip";
            ship.Add<SphereCollider>(c => c.radius = 1);
            // The shield's renderer starts disabled, so the shield is not drawn at first.
            Obj("ForceShield", ship.transform).Add<MeshRenderer>(r => r.enabled = false).gameObject.Add<ForceShield>();
            // The camera is a child 20 up and 80 behind the player. ScreenShakeController shakes
            // it around its local position, so the shake always follows the ship.
            Obj("Main Camera", player, 0, 20, -80).Add<UnityEngine.Camera>().gameObject.Add<TeltaNix.Camera.ScreenShakeController>();

            var manager = Obj("GameManager").Add<GameManager>();
            manager.gameObject.Add<AudioSource>();
            manager.renderer = Obj("Background", manager).Add<MeshRenderer>();
            manager.route = route;
            // Both sliders sit under the game canvas, so they share its CanvasGroup.
            manager.routeSlider = Obj("RouteSlider", ui.gameCanvas).Add<Slider>();
            manager.energySlider = Obj("EnergySlider", ui.gameCanvas).Add<Slider>();
            manager.player = player;
            manager.turboSpeed = Particles("TurboSpeed", manager);
            // The combo labels are placed inside the winning and losing canvases, which start
            // inactive.
            manager.comboTextWinning = Label("WinningComboText", ui.winningCanvas.transform);
            manager.comboTextLosing = Label("LosingComboText", ui.losingCanvas.transform);
            manager.engineStartClip = Clip("EngineStart");
            manager.greatClip = Clip("Great");
            manager.perfectClip = Clip("Perfect");
            manager.comboClips = new[] { Clip("Combo2"), Clip("Combo3"), Clip("Combo4") };

            Obj("CentreCircle", null, 0, 0, 300).Add<CentreCircle>();
            var planet = Obj("Planet").Add<Planet>();
            // The two planet positions lie far down the route, at z = 3000 and z = 5000.
            planet.positions = new[] { Obj("Position1", planet, -300, 100, 3000).transform, Obj("Position2", planet, 300, -100, 5000).transform };
            planet.planets = new[] { Prefab("RedPlanet"), Prefab("BluePlanet"), Prefab("RingedPlanet") };
            Obj("Sun").Add<Light>().gameObject.Add<RandomSunLight>();
        }

        /// <summary>
        /// A waypoint: its trigger, the plane its first ray meets 10 units before its ring of asteroids.
        /// </summary>
        static Waypoint Waypoint()
        {
            // The asteroid prefab is made here once and shared by every waypoint through
            // asteroidPrefab.
            var asteroid = Prefab("Asteroid").Add<Asteroid>();
            var point = Obj("Point", asteroid, 0, RingRadius, 0);
            point.layer = LayerMask.NameToLayer("Asteroid");
            point.Add<SphereCollider>(c => c.isTrigger = true);
            point.Add<Point>();

            var waypoint = Prefab("Waypoint");
            waypoint.Add<BoxCollider>(b => { b.isTrigger = true; b.size = new Vector3(400, 400, 60); });
            var plane = Obj("Plane", waypoint.transform);
            plane.layer = LayerMask.NameToLayer("Waypoint");
            // The plane is a trigger only 0.1 thick and sits at the waypoint's origin, on its own
            // layer.
            plane.Add<BoxCollider>(b => { b.isTrigger = true; b.size = new Vector3(400, 400, 0.1f); });
            return waypoint.Add<Waypoint>(w =>
            {
                // Shifting 1 by the layer number gives a mask with only that layer's bit set. For
                // example, layer 8 would give 256.
                w.layerMask = 1 << plane.layer;
                w.layerMaskAsteroid = 1 << point.layer;
                w.asteroidPrefab = asteroid;
            });
        }
    }
}
